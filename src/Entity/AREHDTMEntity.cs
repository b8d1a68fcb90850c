using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A receipt voucher header (table AREHDTM); its ODTP_STATUS decides what its lines allow.
	/// </summary>
	public class AREHDTMEntity : EntityObject
	{
		private string _ARE_NO = "";
		private string _ODTP_STATUS = "";

		[AttributeMapping(TableName="AREHDTM",ColumnName="ARE_NO")]
        public string  ARE_NO
        {
            get {return _ARE_NO;}
            set {_ARE_NO = value;}
        }

		[AttributeMapping(TableName="AREHDTM",ColumnName="ODTP_STATUS")]
        public string  ODTP_STATUS
        {
            get {return _ODTP_STATUS;}
            set {_ODTP_STATUS = value;}
        }
	}
}
