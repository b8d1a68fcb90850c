// Stand-in for the maker's framework helpers (namespaces Ixlelin.Framework.Util and Ixlelin.Framework.File),
// which cannot be had: only the members that screen UID02206B calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace Ixlelin.Framework.Util
{
    /// <summary>Name -> string values; a missing name reads "".</summary>
    public class VContexts
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public VContexts()
        {
        }

        internal VContexts(IDictionary<string, object> row)
        {
            foreach (var item in row) _Values[item.Key] = Dot.StreamObject.StreamContext.Text(item.Value);
        }

        public string this[string name]
        {
            get { return getValue(name); }
            set { _Values[name] = value ?? ""; }
        }

        public int Count
        {
            get { return _Values.Count; }
        }

        public string getValue(string name)
        {
            string sValue;
            return _Values.TryGetValue(name, out sValue) ? sValue : "";
        }

        public int getInteger(string name)
        {
            return new Business.XConvert().ToInt(getValue(name));
        }

        public bool getBoolean(string name)
        {
            return IsTrue(getValue(name));
        }

        /// <summary>YES, Y, TRUE and 1 are true, in any case.</summary>
        internal static bool IsTrue(string value)
        {
            return new[] { "YES", "Y", "TRUE", "1" }.Contains(value.Trim().ToUpperInvariant());
        }
    }

    /// <summary>A business rule's refusal: the field, the reason and a reference value.</summary>
    public class LogisticException : Exception
    {
        public string Name { get; }
        public string Logistic { get; }
        public string Refx { get; }

        public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }
    }

    /// <summary>What an event hands to the model; Top 0 is no limit.</summary>
    public class XEventArgs
    {
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
        public int Top { get; set; }
        public VContexts Data { get; set; } = new VContexts();
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrEmpty(decimal value)
        {
            return value == 0;
        }
    }

    /// <summary>Debug lines go to stderr while IXLELIN_DEBUG_LOG is on; errors always do.</summary>
    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, string message)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + " " + message);
        }

        public static void Error(string file, string message)
        {
            Console.Error.WriteLine(file + " " + message);
        }

        public static void Error(string file, Exception error)
        {
            Error(file, error.ToString());
        }
    }

    public static class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>A request value from the query string, else the form; null when the request has no such key.</summary>
        internal static string Request(HttpContext context, string name)
        {
            return context.Request.QueryString[name] ?? context.Request.Form[name];
        }

        /// <summary>The names of the request's query string and form values.</summary>
        internal static IEnumerable<string> RequestKeys()
        {
            HttpRequest objRequest = HttpContext.Current.Request;
            return objRequest.QueryString.AllKeys.Concat(objRequest.Form.AllKeys).Where(k => k != null).Distinct();
        }

        public static string XRequest(string name)
        {
            return HttpContext.Current == null ? "" : Request(HttpContext.Current, name) ?? "";
        }

        private static readonly Lazy<string> objDbName = new Lazy<string>(() =>
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DbName"] ?? ""));

        /// <summary>The appSetting DbName, resolved against the application's base folder; read once.</summary>
        public static string DbName()
        {
            return objDbName.Value;
        }
    }
}

namespace Ixlelin.Framework.File
{
    /// <summary>Cuts a text at Separator into parts, each a name and a value cut at Separatorb.</summary>
    public class Spliter
    {
        private string _Text;
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; }

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public void Split()
        {
            foreach (string sPart in _Text.Split(Separator).Where(p => p != ""))
            {
                string sItem = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(sPart)) : sPart;
                int iAt = sItem.IndexOf(Separatorb);
                _Values[iAt < 0 ? sItem : sItem.Substring(0, iAt)] = iAt < 0 ? "" : sItem.Substring(iAt + 1);
            }
        }

        public string this[string name]
        {
            get { string sValue; return _Values.TryGetValue(name, out sValue) ? sValue : ""; }
        }
    }
}
