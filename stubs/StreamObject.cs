// Stand-in for the maker's data layer (namespace Dot.StreamObject), which cannot be had: a small working
// replacement over SQLite (Mono.Data.Sqlite) with only the members that screen UID02206B calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    /// <summary>Maps an entity property to a table column; also an item of ZZQLite.AttributeMappings.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string Name { get; set; } = "";
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
    }

    /// <summary>A row of a table; Verified once it was read from or saved to that table.</summary>
    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    /// <summary>One SQLite file; when Writeable, one connection and a transaction begun at first use.</summary>
    public class StreamContext
    {
        private static readonly CultureInfo objInvariant = CultureInfo.InvariantCulture;
        private string _DbName;
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;

        public bool Writeable { get; set; }
        /// <summary>Named statement parameters that ZZQLite adds and QueryRows binds.</summary>
        internal Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

        public StreamContext(string dbName)
        {
            _DbName = dbName;
        }

        public void Commit()
        {
            if (_Transaction != null) _Transaction.Commit();
            _Transaction = null;
        }

        public void RollBack()
        {
            if (_Transaction != null) _Transaction.Rollback();
            _Transaction = null;
        }

        public void Close()
        {
            RollBack();
            if (_Connection != null) _Connection.Close();
            _Connection = null;
        }

        /// <summary>Runs one statement with its named values on this context's connection.</summary>
        private T Run<T>(string sql, IDictionary<string, object> values, Func<SqliteCommand, T> work)
        {
            SqliteConnection objConnection = _Connection;
            if (objConnection == null)
            {
                objConnection = new SqliteConnection("Data Source=" + _DbName);
                objConnection.Open();
                if (Writeable) _Connection = objConnection;
            }
            try
            {
                if (Writeable && _Transaction == null) _Transaction = objConnection.BeginTransaction();
                using (SqliteCommand objCommand = objConnection.CreateCommand())
                {
                    objCommand.CommandText = sql;
                    objCommand.Transaction = _Transaction;
                    foreach (var item in values)
                    {
                        objCommand.Parameters.Add(new SqliteParameter(item.Key, ToDb(item.Value)));
                    }
                    return work(objCommand);
                }
            }
            finally
            {
                if (!Writeable) objConnection.Close();
            }
        }

        private static Dictionary<string, object> Numbered(object[] values)
        {
            var objValues = new Dictionary<string, object>();
            for (int i = 0; i < values.Length; i++) objValues["@p" + i] = values[i];
            return objValues;
        }

        /// <summary>All rows of a query, values as read (null for NULL); names gets the column order.</summary>
        internal List<Dictionary<string, object>> Rows(string sql, IDictionary<string, object> values, List<string> names = null)
        {
            return Run(sql, values, objCommand =>
            {
                var objRows = new List<Dictionary<string, object>>();
                using (SqliteDataReader objReader = objCommand.ExecuteReader())
                {
                    for (int i = 0; names != null && i < objReader.FieldCount; i++) names.Add(objReader.GetName(i));
                    while (objReader.Read())
                    {
                        var objRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < objReader.FieldCount; i++)
                        {
                            object objValue = objReader.GetValue(i);
                            objRow[objReader.GetName(i)] = objValue is DBNull ? null : objValue;
                        }
                        objRows.Add(objRow);
                    }
                }
                return objRows;
            });
        }

        internal List<Dictionary<string, object>> Rows(string sql, params object[] values)
        {
            return Rows(sql, Numbered(values));
        }

        internal int Execute(string sql, params object[] values)
        {
            return Run(sql, Numbered(values), objCommand => objCommand.ExecuteNonQuery());
        }

        internal static string Text(object value)
        {
            return Convert.ToString(value, objInvariant) ?? "";
        }

        private static object ToDb(object value)
        {
            if (value is DateTime)
            {
                DateTime dValue = (DateTime)value;
                return dValue == DateTime.MinValue ? (object)DBNull.Value : dValue.ToString("yyyy-MM-dd HH:mm:ss", objInvariant);
            }
            return value ?? DBNull.Value;
        }

        private static object FromDb(object value, Type type)
        {
            if (value == null) return type == typeof(string) ? "" : type == typeof(DateTime) ? DateTime.MinValue : Activator.CreateInstance(type);
            if (type == typeof(DateTime) && !(value is DateTime)) return DateTime.Parse(Text(value), objInvariant);
            return Convert.ChangeType(value, type, objInvariant);
        }

        /// <summary>The mapped properties of an entity type, and the table they belong to.</summary>
        internal static string TableOf(Type type, out List<KeyValuePair<PropertyInfo, AttributeMapping>> columns)
        {
            columns = type.GetProperties()
                .Select(p => new KeyValuePair<PropertyInfo, AttributeMapping>(p, p.GetCustomAttribute<AttributeMapping>()))
                .Where(p => p.Value != null).ToList();
            return columns.Count > 0 ? columns[0].Value.TableName : "";
        }

        private List<string> KeysOf(string table)
        {
            return Rows("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", table)
                .Select(r => Text(r["name"])).ToList();
        }

        private EntityObject Fill(EntityObject entity, Dictionary<string, object> row)
        {
            List<KeyValuePair<PropertyInfo, AttributeMapping>> objColumns;
            TableOf(entity.GetType(), out objColumns);
            foreach (var item in objColumns)
            {
                object objValue;
                if (row.TryGetValue(item.Value.ColumnName, out objValue)) item.Key.SetValue(entity, FromDb(objValue, item.Key.PropertyType));
            }
            entity.Verified = true;
            return entity;
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve cr)
        {
            var objValues = new Dictionary<string, object>();
            string sSql = cr.Statement(objValues);
            return Rows(sSql, objValues).Select(r => Fill((EntityObject)Activator.CreateInstance(cr.EntityType), r)).ToList();
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve cr) where T : EntityObject
        {
            return RetrieveEntitys(cr).Cast<T>().ToList();
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve cr)
        {
            return RetrieveEntitys(cr).FirstOrDefault();
        }

        /// <summary>Reads the row with the entity's key values into it; Verified tells whether it was found.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            string sTable;
            Dictionary<string, object> objValues;
            string sWhere = KeyWhere(entity, out sTable, out objValues);
            var objRows = Rows("SELECT * FROM " + sTable + " WHERE " + sWhere, objValues);
            if (objRows.Count > 0) Fill(entity, objRows[0]);
            else entity.Verified = false;
        }

        /// <summary>UPDATE by key when the entity is Verified, else INSERT; then Verified.</summary>
        public void SaveChanges(EntityObject entity)
        {
            List<KeyValuePair<PropertyInfo, AttributeMapping>> objColumns;
            string sTable = TableOf(entity.GetType(), out objColumns);
            List<string> objKeys = KeysOf(sTable);
            var objValues = new Dictionary<string, object>();
            foreach (var item in objColumns) objValues["@" + item.Value.ColumnName] = item.Key.GetValue(entity);
            string sSql;
            if (entity.Verified)
            {
                sSql = "UPDATE " + sTable + " SET "
                    + string.Join(", ", objColumns.Where(c => !objKeys.Contains(c.Value.ColumnName)).Select(c => c.Value.ColumnName + " = @" + c.Value.ColumnName))
                    + " WHERE " + string.Join(" AND ", objKeys.Select(k => k + " = @" + k));
            }
            else
            {
                sSql = "INSERT INTO " + sTable + " (" + string.Join(", ", objColumns.Select(c => c.Value.ColumnName))
                    + ") VALUES (" + string.Join(", ", objColumns.Select(c => "@" + c.Value.ColumnName)) + ")";
            }
            Run(sSql, objValues, objCommand => objCommand.ExecuteNonQuery());
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            string sTable;
            Dictionary<string, object> objValues;
            string sWhere = KeyWhere(entity, out sTable, out objValues);
            Run("DELETE FROM " + sTable + " WHERE " + sWhere, objValues, objCommand => objCommand.ExecuteNonQuery());
        }

        /// <summary>The key condition of the entity's row; table and its key values come with it.</summary>
        private string KeyWhere(EntityObject entity, out string table, out Dictionary<string, object> values)
        {
            List<KeyValuePair<PropertyInfo, AttributeMapping>> objColumns;
            table = TableOf(entity.GetType(), out objColumns);
            List<string> objKeys = KeysOf(table);
            values = objColumns.Where(c => objKeys.Contains(c.Value.ColumnName))
                .ToDictionary(c => "@" + c.Value.ColumnName, c => c.Key.GetValue(entity));
            return string.Join(" AND ", objKeys.Select(k => k + " = @" + k));
        }
    }

    /// <summary>A query on the table of an entity type: its condition, order and row limit.</summary>
    public class CriteriaRetrieve
    {
        private Condition _Condition = new Condition();
        private List<string> _OrderBy = new List<string>();

        internal Type EntityType { get; }
        public int Top { get; set; }

        public CriteriaRetrieve(Type type)
        {
            EntityType = type;
        }

        public Condition NewCondition()
        {
            return _Condition;
        }

        public void OrderBy(string column, bool asc)
        {
            _OrderBy.Add(column + (asc ? " ASC" : " DESC"));
        }

        internal string Statement(Dictionary<string, object> values)
        {
            List<KeyValuePair<PropertyInfo, AttributeMapping>> objColumns;
            string sSql = "SELECT * FROM " + StreamContext.TableOf(EntityType, out objColumns);
            string sWhere = _Condition.Statement(values);
            if (sWhere != "") sSql += " WHERE " + sWhere;
            if (_OrderBy.Count > 0) sSql += " ORDER BY " + string.Join(", ", _OrderBy);
            if (Top > 0) sSql += " LIMIT " + Top;
            return sSql;
        }
    }

    /// <summary>AND-ed terms; the child conditions that hold terms are OR-ed together as one more term.</summary>
    public class Condition
    {
        private List<Tuple<string, string, object>> _Terms = new List<Tuple<string, string, object>>();
        private List<Condition> _Children = new List<Condition>();

        public void Equals(string column, object value)
        {
            _Terms.Add(Tuple.Create(column, "=", value));
        }

        public void GreaterThan(string column, object value)
        {
            _Terms.Add(Tuple.Create(column, ">", value));
        }

        public void LessThan(string column, object value)
        {
            _Terms.Add(Tuple.Create(column, "<", value));
        }

        /// <summary>column LIKE '%text%'; nothing when column is "".</summary>
        public void Expression(string column, string text)
        {
            if (column != "") _Terms.Add(Tuple.Create(column, "LIKE", (object)("%" + text + "%")));
        }

        public Condition NewCondition()
        {
            var objChild = new Condition();
            _Children.Add(objChild);
            return objChild;
        }

        internal string Statement(Dictionary<string, object> values)
        {
            var objParts = new List<string>();
            foreach (var item in _Terms)
            {
                string sName = "@c" + values.Count;
                values[sName] = item.Item3;
                objParts.Add(item.Item1 + " " + item.Item2 + " " + sName);
            }
            List<string> objGroup = _Children.Select(c => c.Statement(values)).Where(s => s != "").ToList();
            if (objGroup.Count > 0) objParts.Add("((" + string.Join(") OR (", objGroup) + "))");
            return string.Join(" AND ", objParts);
        }
    }

    /// <summary>Reads the rows of a given statement, binding the context's parameters it names.</summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private List<Dictionary<string, object>> _Rows = new List<Dictionary<string, object>>();
        private List<string> _Names = new List<string>();
        private int _Position;

        public string CommandText { get; set; } = "";
        public int Top { get; set; }

        public QueryRows(StreamContext trans)
        {
            _Trans = trans;
        }

        public void Open()
        {
            var objValues = _Trans.Parameters
                .Where(p => Regex.IsMatch(CommandText, Regex.Escape(p.Key) + @"\b"))
                .ToDictionary(p => p.Key, p => p.Value);
            _Names.Clear();
            _Rows = _Trans.Rows(CommandText, objValues, _Names);
            if (Top > 0 && _Rows.Count > Top) _Rows = _Rows.Take(Top).ToList();
            _Position = 0;
        }

        public bool EOF
        {
            get { return _Position >= _Rows.Count; }
        }

        public void MoveNext()
        {
            _Position++;
        }

        public string getValue(string column)
        {
            object objValue;
            return _Rows[_Position].TryGetValue(column, out objValue) ? StreamContext.Text(objValue) : "";
        }

        public decimal getDecimal(string column)
        {
            decimal dValue;
            return decimal.TryParse(getValue(column), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
        }

        public string this[int index]
        {
            get { return getValue(_Names[index]); }
        }

        public void Close()
        {
            _Rows = new List<Dictionary<string, object>>();
        }
    }

    /// <summary>Rows of declared columns; each row keeps its values by column name and its PK_DATA.</summary>
    public class Wxf
    {
        private Dictionary<string, string> _Row = new Dictionary<string, string>();

        public List<AttributeMapping> Columns { get; } = new List<AttributeMapping>();
        public List<Dictionary<string, string>> Rows { get; private set; } = new List<Dictionary<string, string>>();
        public string PK_DATA { get; set; } = "";

        public void XDeclareStart()
        {
            Columns.Clear();
        }

        public void XDeclare(AttributeMapping mapping)
        {
            Columns.Add(mapping);
        }

        public void XDeclareFinal()
        {
            Rows = new List<Dictionary<string, string>>();
        }

        public void AddNew()
        {
            _Row = new Dictionary<string, string>();
            PK_DATA = "";
        }

        public string this[string name]
        {
            get { string sValue; return _Row.TryGetValue(name, out sValue) ? sValue : ""; }
            set { _Row[name] = value ?? ""; }
        }

        public void Update()
        {
            _Row["PK_DATA"] = PK_DATA;
            Rows.Add(_Row);
        }
    }
}
