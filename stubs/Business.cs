// Stand-in for the maker's business services (namespace Ixlelin.Framework.Business), which cannot be had:
// each reads its table in db/ixlelin.sql, with every value as a parameter. XLiveManagement stands in for
// sign-in, which is not rebuilt: it only reads the ZZLIVE rows that the seed holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    /// <summary>What every model and service is handed: the live block, the context and the user.</summary>
    public class BLogic
    {
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; } = "";

        /// <summary>The first row of a query as VContexts, empty when there is none.</summary>
        internal static VContexts Row(StreamContext trans, string sql, params object[] values)
        {
            var objRows = trans.Rows(sql, values);
            return objRows.Count > 0 ? new VContexts(objRows[0]) : new VContexts();
        }
    }

    /// <summary>Invariant conversions between screen text and values; bad text reads 0.</summary>
    public class XConvert : BLogic
    {
        private static readonly CultureInfo objInvariant = CultureInfo.InvariantCulture;

        public string ToString(string value)
        {
            return value ?? "";
        }

        public string ToString(int value)
        {
            return value.ToString(objInvariant);
        }

        public string ToString(decimal value)
        {
            return value.ToString(objInvariant);
        }

        public int ToInt(string value)
        {
            int iValue;
            return int.TryParse(value, NumberStyles.Integer, objInvariant, out iValue) ? iValue : 0;
        }

        public decimal ToDecimal(string value)
        {
            decimal dValue;
            return decimal.TryParse(value, NumberStyles.Float, objInvariant, out dValue) ? dValue : 0;
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", objInvariant);
        }
    }

    /// <summary>Configured field defaults of a screen (ZZDEFAULT).</summary>
    public class ZZDefault : BLogic
    {
        private XConvert _Convert = new XConvert();

        public string UID_CODE { get; set; } = "";

        private VContexts Find(string field)
        {
            return Row(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND FIELD_NAME = @p1", UID_CODE, field);
        }

        public string getDefault(string field, string value)
        {
            VContexts objRow = Find(field);
            return objRow.Count > 0 ? objRow.getValue("DEFAULT_VALUE") : value;
        }

        public int getDefault(string field, int value)
        {
            VContexts objRow = Find(field);
            return objRow.Count > 0 ? _Convert.ToInt(objRow.getValue("DEFAULT_VALUE")) : value;
        }

        public decimal getDefault(string field, decimal value)
        {
            VContexts objRow = Find(field);
            return objRow.Count > 0 ? _Convert.ToDecimal(objRow.getValue("DEFAULT_VALUE")) : value;
        }
    }

    /// <summary>The user's security codes on a table (ZZDATARIGHT), and the conditions they set.</summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; } = "";
        public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

        private VContexts Right()
        {
            return Row(Trans, "SELECT * FROM ZZDATARIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
        }

        public void DataAccessRight()
        {
            ACCESS_AUTH = Right();
        }

        private void Narrow(Condition condition)
        {
            VContexts objRight = Right();
            for (int i = 1; i <= 6; i++)
            {
                string sCode = objRight.getValue("SECURITY_CODE" + i);
                if (sCode != "") condition.Equals("ZSECURITY_CODE" + i, sCode);
            }
        }

        public void AccessCondition(Condition condition)
        {
            Narrow(condition);
        }

        public void UpdateCondition(Condition condition)
        {
            Narrow(condition);
        }

        public void DeleteCondition(Condition condition)
        {
            Narrow(condition);
        }
    }

    /// <summary>Screen rights (ZZDOCSRIGHT).</summary>
    public class ZZDocsPermission : BLogic
    {
        public bool AccessRight(string uid, string logon, string right)
        {
            return Row(Trans, "SELECT 1 AS FOUND FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
                uid, logon, right).Count > 0;
        }
    }

    /// <summary>Settings (ZZSETTING).</summary>
    public class ZZSetting : BLogic
    {
        public bool getBoolean(string code, string dflt)
        {
            VContexts objRow = Row(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", code);
            return VContexts.IsTrue(objRow.Count > 0 ? objRow.getValue("SETTING_VALUE") : dflt);
        }
    }

    /// <summary>Status rules (ZZSTATUSCHK): a matching row refuses the activity with its caption.</summary>
    public class ZZStatusCheck : BLogic
    {
        public string Caption { get; private set; } = "";

        public bool Validate(string group, string status, string activity)
        {
            VContexts objRow = Row(Trans, "SELECT CAPTION FROM ZZSTATUSCHK WHERE STATUS_GROUP = @p0 AND STATUS_CODE = @p1 AND ATVT_CODE = @p2",
                group, status, activity);
            Caption = objRow.getValue("CAPTION");
            return objRow.Count == 0;
        }
    }

    /// <summary>Serial keys per prefix, table and link value (ZZHDKEY), in the caller's Trans.</summary>
    public class ZZHDKeyLib : BLogic
    {
        public string PREFIX_CODE { get; set; } = "";
        public string LNK_COLUMN_VALUE { get; set; } = "";
        public int LAST_NO { get; private set; }
        public string DT_NO { get; private set; } = "";

        public void LNK_COLUMN(string column, string value)
        {
            LNK_COLUMN_VALUE = value;
        }

        public void getSerial(string table)
        {
            VContexts objRow = Row(Trans, "SELECT LAST_NO FROM ZZHDKEY WHERE PREFIX_CODE = @p0 AND TABLE_NAME = @p1 AND LNK_VALUE = @p2",
                PREFIX_CODE, table, LNK_COLUMN_VALUE);
            LAST_NO = objRow.getInteger("LAST_NO") + 1;
            Trans.Execute(objRow.Count > 0
                ? "UPDATE ZZHDKEY SET LAST_NO = @p3 WHERE PREFIX_CODE = @p0 AND TABLE_NAME = @p1 AND LNK_VALUE = @p2"
                : "INSERT INTO ZZHDKEY (PREFIX_CODE, TABLE_NAME, LNK_VALUE, LAST_NO) VALUES (@p0, @p1, @p2, @p3)",
                PREFIX_CODE, table, LNK_COLUMN_VALUE, LAST_NO);
            DT_NO = LNK_COLUMN_VALUE + LAST_NO.ToString("000", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Whether a column is part of its table's primary key.</summary>
    public class ZZCOLUMN : BLogic
    {
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Row(Trans, "SELECT pk FROM pragma_table_info(@p0) WHERE name = @p1", table, column).getInteger("pk") > 0;
        }
    }

    /// <summary>A stored statement (ZZUSQL) made ready as a ZZQLite.</summary>
    public class ZZSQLStatement : BLogic
    {
        public string UID_CODE { get; set; } = "";
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string code)
        {
            VContexts objRow = Row(Trans, "SELECT SELECT_TEXT, ORDER_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", code);
            oZZQLite = new ZZQLite(Trans, objRow.getValue("SELECT_TEXT"), objRow.getValue("ORDER_TEXT"), Restrict);
        }
    }

    /// <summary>A statement with where clauses added; Make writes it with its values as the Trans's parameters.</summary>
    public class ZZQLite
    {
        private StreamContext _Trans;
        private string _Select;
        private string _Order;
        private int _Restrict;
        private List<string> _Clauses = new List<string>();
        private List<object> _Values = new List<object>();

        public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();
        public string SQLStatement { get; private set; } = "";

        internal ZZQLite(StreamContext trans, string select, string order, int restrict)
        {
            _Trans = trans;
            _Select = select;
            _Order = order;
            _Restrict = restrict;
            int iFrom = select.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
            string sList = iFrom < 0 ? "" : select.Substring(0, iFrom).Trim();
            if (sList.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase)) sList = sList.Substring(7);
            foreach (string sItem in sList.Split(',').Select(s => s.Trim()).Where(s => s != ""))
            {
                string[] arrItem = sItem.Split('.');
                string sColumn = arrItem[arrItem.Length - 1];
                AttributeMappings.Add(new AttributeMapping { Name = sColumn, ColumnName = sColumn, TableName = arrItem.Length > 1 ? arrItem[0] : "" });
            }
        }

        private string Value(object value)
        {
            _Values.Add(value);
            return "{" + (_Values.Count - 1) + "}";
        }

        /// <summary>column LIKE '%text%'; for ZZLOOKUP_ANY_COLUMN, column is a ';' list OR-ed over.</summary>
        public void AddXWhereClause(string type, string column, string text)
        {
            if (string.IsNullOrEmpty(column) || string.IsNullOrEmpty(text)) return;
            IEnumerable<string> objColumns = type == "ZZLOOKUP_ANY_COLUMN" ? column.Split(';').Where(c => c != "") : new[] { column };
            _Clauses.Add("(" + string.Join(" OR ", objColumns.Select(c => c + " LIKE " + Value("%" + text + "%"))) + ")");
        }

        /// <summary>table.column = value, also when value is "".</summary>
        internal void AddSimpleWhereClause(string table, string column, string value)
        {
            _Clauses.Add(table + "." + column + " = " + Value(value ?? ""));
        }

        public void Make()
        {
            var objNames = new List<object>();
            foreach (object objValue in _Values)
            {
                string sName = "@zq" + _Trans.Parameters.Count;
                _Trans.Parameters[sName] = objValue;
                objNames.Add(sName);
            }
            string sSql = _Select;
            if (_Clauses.Count > 0) sSql += " WHERE " + string.Format(string.Join(" AND ", _Clauses), objNames.ToArray());
            if (_Order != "") sSql += " ORDER BY " + _Order;
            if (_Restrict > 0) sSql += " LIMIT " + _Restrict;
            SQLStatement = sSql;
        }
    }

    /// <summary>Captions of labels (ZZCAPTION); an unknown label shows as itself.</summary>
    public class ZZCaptions
    {
        private Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public string DbName { get; set; } = "";

        public void LoadCaption()
        {
            foreach (var item in new StreamContext(DbName).Rows("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
            {
                _Captions[StreamContext.Text(item["UID_CODE"]) + "\n" + StreamContext.Text(item["LABEL_ID"])] = StreamContext.Text(item["CAPTION"]);
            }
        }

        public string Caption(string uid, string label)
        {
            string sCaption;
            return _Captions.TryGetValue(uid + "\n" + label, out sCaption) ? sCaption : label;
        }
    }

    /// <summary>Sign-in stand-in: the user and language of a live block (ZZLIVE); sign-in itself is not rebuilt.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement objInstance = new XLiveManagement();

        public string DbName { get; set; } = "";

        public static XLiveManagement getInstance()
        {
            return objInstance;
        }

        public VContexts this[string liveBlock]
        {
            get { return BLogic.Row(new StreamContext(DbName), "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", liveBlock); }
        }
    }

    /// <summary>Custom fields of a screen (ZZCDF), by ORDINAL.</summary>
    public class ZZCDF : BLogic
    {
        public string UID_CODE { get; set; } = "";
        public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = Trans.Rows("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE).Select(r => new VContexts(r)).ToList();
        }
    }

    /// <summary>Plain stand-in for the client scripts' field options; they are not rebuilt.</summary>
    public class XOption : BLogic
    {
        public string UID_CODE { get; set; } = "";
    }

    /// <summary>Plain stand-in for the client scripts' field dependencies: Process leaves Depends empty.</summary>
    public class XDepend : BLogic
    {
        public string UID_CODE { get; set; } = "";
        public List<string> Depends { get; private set; } = new List<string>();

        public void Process()
        {
            Depends = new List<string>();
        }
    }
}
