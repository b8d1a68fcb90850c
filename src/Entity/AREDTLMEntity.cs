/*
 * Holds one AREDTLM row as plain properties: the identifying values ARE_NO, ARE_DT and SERIAL_NO,
 * a currency and rate, an account and sign, two amounts, remarks, and the Z-prefixed add, change
 * and security columns. Each property only reads or writes its private field and carries an
 * AttributeMapping giving table and column. The class keeps no rule between values: it derives
 * nothing and checks nothing. Fields start at "", 0 or DateTime.MinValue, so a fresh instance
 * never holds a null string.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// One detail line of a receipt voucher (table AREDTLM).
	/// </summary>
	public class AREDTLMEntity : EntityObject
	{
		private string _ARE_NO = "";
		/// <summary>
		/// ARE_DT is kept as a string, unlike ZADD_DATE and ZCHG_DATE, so any parsing, format check
		/// or date ordering is left to the code that sets or reads it.
		/// </summary>
		private string _ARE_DT = "";
		/// <summary>
		/// Zero is both the starting value and a value that can be set, so a 0 here does not by
		/// itself show that the serial number was never assigned.
		/// </summary>
		private int _SERIAL_NO = 0;
		private string _CCY_CODE = "";
		/// <summary>
		/// Decimal keeps the rate and amounts exact in base ten; 0 is only the starting value, and
		/// the setters accept zero or negative numbers unchecked.
		/// </summary>
		private decimal _XCHG_RATE = 0;
		private string _ACC_CODE = "";
		private string _SIGN_CODE = "";
		private decimal _ARE_CCY_AMT = 0;
		private decimal _ARE_DET_AMT = 0;
		private string _ARE_RMKS = "";
		/// <summary>
		/// DateTime cannot be null, so DateTime.MinValue is the starting value here; code reading
		/// ZADD_DATE or ZCHG_DATE must compare against it rather than test for null.
		/// </summary>
		private DateTime _ZADD_DATE = DateTime.MinValue;
		private string _ZADD_USER = "";
		private DateTime _ZCHG_DATE = DateTime.MinValue;
		private string _ZCHG_USER = "";
		/// <summary>
		/// The six security codes and ZSECURITY_RIGHT are stored exactly as given; this class
		/// attaches no meaning to them and keeps no relation between them.
		/// </summary>
		private string _ZSECURITY_CODE1 = "";
		private string _ZSECURITY_CODE2 = "";
		private string _ZSECURITY_CODE3 = "";
		private string _ZSECURITY_CODE4 = "";
		private string _ZSECURITY_CODE5 = "";
		private string _ZSECURITY_CODE6 = "";
		private int _ZSECURITY_RIGHT = 0;

		/// <summary>
		/// Every mapping in this class names table AREDTLM, and the attribute's ColumnName states
		/// the column, so renaming a property alone does not change the column it is tied to.
		/// </summary>
		[AttributeMapping(TableName="AREDTLM",ColumnName="ARE_NO")]
        public string  ARE_NO
        {
            get {return _ARE_NO;}
            set {_ARE_NO = value;}
        }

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

		/// <summary>
		/// ARE_CCY_AMT and ARE_DET_AMT have independent setters: changing XCHG_RATE or CCY_CODE
		/// updates neither amount, and neither amount is computed from the other.
		/// </summary>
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

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZADD_DATE")]
        public DateTime  ZADD_DATE
        {
            get {return _ZADD_DATE;}
            set {_ZADD_DATE = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZADD_USER")]
        public string  ZADD_USER
        {
            get {return _ZADD_USER;}
            set {_ZADD_USER = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZCHG_DATE")]
        public DateTime  ZCHG_DATE
        {
            get {return _ZCHG_DATE;}
            set {_ZCHG_DATE = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZCHG_USER")]
        public string  ZCHG_USER
        {
            get {return _ZCHG_USER;}
            set {_ZCHG_USER = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZSECURITY_CODE1")]
        public string  ZSECURITY_CODE1
        {
            get {return _ZSECURITY_CODE1;}
            set {_ZSECURITY_CODE1 = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZSECURITY_CODE2")]
        public string  ZSECURITY_CODE2
        {
            get {return _ZSECURITY_CODE2;}
            set {_ZSECURITY_CODE2 = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZSECURITY_CODE3")]
        public string  ZSECURITY_CODE3
        {
            get {return _ZSECURITY_CODE3;}
            set {_ZSECURITY_CODE3 = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZSECURITY_CODE4")]
        public string  ZSECURITY_CODE4
        {
            get {return _ZSECURITY_CODE4;}
            set {_ZSECURITY_CODE4 = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZSECURITY_CODE5")]
        public string  ZSECURITY_CODE5
        {
            get {return _ZSECURITY_CODE5;}
            set {_ZSECURITY_CODE5 = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZSECURITY_CODE6")]
        public string  ZSECURITY_CODE6
        {
            get {return _ZSECURITY_CODE6;}
            set {_ZSECURITY_CODE6 = value;}
        }

		[AttributeMapping(TableName="AREDTLM",ColumnName="ZSECURITY_RIGHT")]
        public int  ZSECURITY_RIGHT
        {
            get {return _ZSECURITY_RIGHT;}
            set {_ZSECURITY_RIGHT = value;}
        }
	}
}
