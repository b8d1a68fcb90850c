/*
 * Holds one AREDTLM row as a property bag for the framework's EntityObject mapping.
 * AttributeMapping ties ten properties to AREDTLM columns and four more to the table name
 * VARIABLE. The remaining properties carry screen and record state and have no mapping attribute.
 * UID02206BUI sends instances to the UID02206BM calls Retrieves, Default, Update, AddNew, Delete
 * and UserDefine. It then reads back DATA_STATUS_CODE and Exceptions to decide whether to commit
 * and whether to show the returned row.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Every field starts non-null: strings as empty, numbers as zero, and Exceptions as an empty
	/// list. A fresh instance sent to the model therefore carries empty values rather than nulls.
	/// </summary>
	public class UID02206BE : EntityObject
	{	
		/// <summary>
		/// The UI overwrites ARE_NO from the XARE_NO value stored for panel UID02206A before every
		/// retrieve.
		/// </summary>
		[AttributeMapping(TableName="AREDTLM",ColumnName="ARE_NO")]
        public string  ARE_NO
        {
            get {return _ARE_NO;}
            set {_ARE_NO = value;}
        }
		
		/// <summary>
		/// ARE_DT is the only value that goes into PK_DATA and the only one the UI's PICKUP event
		/// copies back into the entity. It is also the default lookup column.
		/// </summary>
		[AttributeMapping(TableName="AREDTLM",ColumnName="ARE_DT")]
        public string  ARE_DT
        {
            get {return _ARE_DT;}
            set {_ARE_DT = value;}
        }
		
		[AttributeMapping(TableName="AREDTLM",ColumnName="SERIAL_NO")]
        public int  SERIAL_NO
        {
            get {return _SERIAL_NO;}
            set {_SERIAL_NO = value;}
        }
		
		[AttributeMapping(TableName="AREDTLM",ColumnName="CCY_CODE")]
        public string  CCY_CODE
        {
            get {return _CCY_CODE;}
            set {_CCY_CODE = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="XCHG_RATE")]
        public decimal  XCHG_RATE
        {
            get {return _XCHG_RATE;}
            set {_XCHG_RATE = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ACC_CODE")]
        public string  ACC_CODE
        {
            get {return _ACC_CODE;}
            set {_ACC_CODE = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="SIGN_CODE")]
        public string  SIGN_CODE
        {
            get {return _SIGN_CODE;}
            set {_SIGN_CODE = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ARE_CCY_AMT")]
        public decimal  ARE_CCY_AMT
        {
            get {return _ARE_CCY_AMT;}
            set {_ARE_CCY_AMT = value;}
        }
		
		[AttributeMapping(TableName="AREDTLM",ColumnName="ARE_DET_AMT")]
        public decimal  ARE_DET_AMT
        {
            get {return _ARE_DET_AMT;}
            set {_ARE_DET_AMT = value;}
        }
		
		[AttributeMapping(TableName="AREDTLM",ColumnName="ARE_RMKS")]
        public string  ARE_RMKS
        {
            get {return _ARE_RMKS;}
            set {_ARE_RMKS = value;}
        }
		
		/// <summary>
		/// The UI treats an empty list on a returned entity as success and commits. It hands the
		/// list to the view whether or not it is empty. Each instance gets its own list.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _ARE_NO = "";
		private string _ARE_DT = "";
		private int _SERIAL_NO = 0;
		private string _CCY_CODE = "";
		private decimal _XCHG_RATE = 0;
		private string _ACC_CODE = "";
		private string _SIGN_CODE = "";
		private decimal _ARE_CCY_AMT = 0;
		private decimal _ARE_DET_AMT = 0;
		private string _ARE_RMKS = "";
		
		private string _DATA_ATVT_CODE = "" ;
		/// <summary>
		/// Starts as "Unproven". The UI puts a retrieved entity into the view only when this reads
		/// "Verified", so an entity returned still holding the default is not shown.
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven" ;
		private string _ATVT_CODE = "" ;
		private string _P_DATA = "";
		private Wxf _Wxf = new Wxf() ;
		private string _USECURITY_CODE1 = "";
		private string _USECURITY_CODE2 = "";
		private string _USECURITY_CODE3 = "";
		private string _USECURITY_CODE4 = "";
		private string _USECURITY_CODE5 = "";
		private string _USECURITY_CODE6 = "";
		private int _USECURITY_RIGHT = 50;
		string _UZADD_DATE = "";
		string _UZADD_USER = "";
		string _UZCHG_DATE = "";
		string _UZCHG_USER = "";
		
		private string _ACC_NAME01 = "";
		
		private decimal _ARE_DR_AMT = 0;
		private decimal _ARE_CR_AMT = 0;
		private decimal _DIFF_DET_AMT = 0;
		
		/// <summary>
		/// These four properties use the table name VARIABLE instead of AREDTLM.
		/// </summary>
		[AttributeMapping(TableName="VARIABLE",ColumnName="ACC_NAME01")]
	    public string  ACC_NAME01
	    {
	        get {return _ACC_NAME01;}
	        set {_ACC_NAME01 = value;}
	    }
		
		[AttributeMapping(TableName="VARIABLE",ColumnName="ARE_DR_AMT")]
	    public decimal  ARE_DR_AMT
	    {
	        get {return _ARE_DR_AMT;}
	        set {_ARE_DR_AMT = value;}
	    }
		
		[AttributeMapping(TableName="VARIABLE",ColumnName="ARE_CR_AMT")]
	    public decimal  ARE_CR_AMT
	    {
	        get {return _ARE_CR_AMT;}
	        set {_ARE_CR_AMT = value;}
	    }
		
		[AttributeMapping(TableName="VARIABLE",ColumnName="DIFF_DET_AMT")]
	    public decimal  DIFF_DET_AMT
	    {
	        get {return _DIFF_DET_AMT;}
	        set {_DIFF_DET_AMT = value;}
	    }
		public string  DATA_STATUS_CODE
    	{
        	get {return _DATA_STATUS_CODE;}
        	set {_DATA_STATUS_CODE = value;}
    	}
    	
	    public string  DATA_ATVT_CODE
	    {
	        get {return _DATA_ATVT_CODE;}
	        set {_DATA_ATVT_CODE = value;}
	    }

    	public string  ATVT_CODE
	    {
	        get {return _ATVT_CODE;}
	        set {_ATVT_CODE = value;}
	    }
		
		public string  P_DATA
	    {
	        get {return _P_DATA;}
	        set {_P_DATA = value;}
	    }
	    public Wxf  Wxf
	    {
	        get {return _Wxf;}
	        set {_Wxf = value;}
	    }
		
		/// <summary>
		/// Recomputed on every read from ARE_DT alone: the string "ARE_DT=" plus the ARE_DT value
		/// is passed to ZZGeneral.Base64Encoder. An entity with ARE_DT "A1" passes "ARE_DT=A1", and
		/// a fresh entity passes "ARE_DT=". No other field takes part, ARE_NO included. The key
		/// name matches the one the UI's PICKUP event reads.
		/// </summary>
		public string PK_DATA
		{
			get{
			  return ZZGeneral.Base64Encoder("ARE_DT=" + ARE_DT);  
			}
		}  	
		
		public string USECURITY_CODE1
	    {
	        get { return _USECURITY_CODE1; }
	        set { _USECURITY_CODE1 = value; }
	    }
		
		public string USECURITY_CODE2
	    {
	        get { return _USECURITY_CODE2; }
	        set { _USECURITY_CODE2 = value; }
	    }
		
		public string USECURITY_CODE3
	    {
	        get { return _USECURITY_CODE3; }
	        set { _USECURITY_CODE3 = value; }
	    }
		
		public string USECURITY_CODE4
	    {
	        get { return _USECURITY_CODE4; }
	        set { _USECURITY_CODE4 = value; }
	    }
		
		public string USECURITY_CODE5
	    {
	        get { return _USECURITY_CODE5; }
	        set { _USECURITY_CODE5 = value; }
	    }
		
		public string USECURITY_CODE6
	    {
	        get { return _USECURITY_CODE6; }
	        set { _USECURITY_CODE6 = value; }
	    }
		
		public int USECURITY_RIGHT
	    {
	        get { return _USECURITY_RIGHT; }
	        set { _USECURITY_RIGHT = value; }
	    }
		public string UZADD_DATE
    	{
        	get {return _UZADD_DATE;}
        	set {_UZADD_DATE = value;}
    	}
    	
    	public string UZADD_USER
    	{
        	get {return _UZADD_USER;}
        	set {_UZADD_USER = value;}
    	}
   	 	
   	 	public string  UZCHG_DATE
    	{
        	get {return _UZCHG_DATE;}
        	set {_UZCHG_DATE = value;}
    	}
    	
		public string UZCHG_USER
    	{
        	get {return _UZCHG_USER;}
        	set {_UZCHG_USER = value;}
    	}
   	 	
	}
	
}
