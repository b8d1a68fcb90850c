/*
 * Base class for xUnit tests that drive screen UID02206B through its HTTP handler, against a
 * SQLite file that the constructor deletes and rebuilds from a seed script. Request fakes an
 * HttpContext, runs the handler and returns the rendered HTML. Open gives the first page, Button
 * pulls a button's query from it, and Post scrapes the page's fields with regexes and resubmits
 * them, so a test chains Open, Click, Click. Field, Exceptions, Grid and Buttons read results back
 * out of the HTML. Model and Writeable let a test call the model directly, and Dispose closes
 * those contexts. Parallel runs are turned off for the assembly because every test deletes and
 * rebuilds the same database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.Tests
{
    /// <summary>Each test starts on a fresh copy of db/ixlelin.sql and drives the screen as the page posts it.</summary>
    public abstract class Screen : IDisposable
    {
        /// <summary>
        /// Resolved once from the DbName appSetting; every test works on this one file.
        /// </summary>
        protected static readonly string DbName = ZZGeneral.DbName();
        private readonly List<StreamContext> _Contexts = new List<StreamContext>();

        protected Screen()
        {
            // Deleting the file first means the seed script runs on an empty database, so no rows
            // from an earlier test survive.
            if (File.Exists(DbName)) File.Delete(DbName);
            Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ixlelin.sql")));
        }

        /// <summary>Runs SQL on the test database; returns the first column of the first row.</summary>
        protected static string Sql(string sql)
        {
            using (var objConnection = new SqliteConnection("Data Source=" + DbName))
            {
                objConnection.Open();
                using (var objCommand = objConnection.CreateCommand())
                {
                    objCommand.CommandText = sql;
                    // Each call opens its own connection. Convert.ToString turns a null scalar, as
                    // a statement without rows gives, into "".
                    return Convert.ToString(objCommand.ExecuteScalar());
                }
            }
        }

        /// <summary>One request through the handler, with these request values; returns the page.</summary>
        protected static string Request(string query)
        {
            var objOutput = new StringWriter();
            // The values go in as the query string and the form stays empty. The URL is only a
            // name for the request; nothing connects to it.
            var objContext = new HttpContext(new HttpRequest("UID02206B.ashx", "http://127.0.0.1:8080/UID02206B.ashx", query), new HttpResponse(objOutput));
            // Code that reads HttpContext.Current sees this request during the call. It is cleared
            // afterwards, so code run later sees no request.
            HttpContext.Current = objContext;
            new UID02206BHandler().ProcessRequest(objContext);
            HttpContext.Current = null;
            return objOutput.ToString();
        }

        protected static string Open(string liveBlock = "DEMO", string voucher = "RV2612001")
        {
            return Request("ZZLiveBlock=" + liveBlock + "&ZZPanels$UID02206A$XARE_NO=" + voucher);
        }

        /// <summary>Posts the page's fields, with some changed, through a button's query values.</summary>
        protected static string Post(string page, string buttonQuery, params string[] changes)
        {
            // Groups 1 and 2 match a hidden, text or date input whose name comes before its value;
            // groups 3 and 4 match a textarea and its content. Only one pair is filled per match,
            // so joining them gives the name and the value. For example, <textarea name="NOTE"
            // rows="2">abc< gives ["NOTE","abc"]. Other inputs are not collected.
            var objFields = Regex.Matches(page, "<(?:input type=\"(?:hidden|text|date)\" name=\"([^\"]*)\" value=\"([^\"]*)\"|textarea name=\"([^\"]*)\"[^>]*>([^<]*)<)")
                .Cast<Match>().Select(m => new[] { Decode(m.Groups[1].Value + m.Groups[3].Value), Decode(m.Groups[2].Value + m.Groups[4].Value) }).ToList();
            foreach (string sChange in changes)
            {
                // Splitting at the first '=' only keeps later ones, so "X=a=b" sets X to "a=b".
                string[] arrChange = sChange.Split(new[] { '=' }, 2);
                // Removing every field of that name first makes a change replace a field, not
                // repeat it; a name that is not on the page is simply added.
                objFields.RemoveAll(f => f[0] == arrChange[0]);
                objFields.Add(arrChange);
            }
            // The button's query goes first, as decoded from the page. Field values are
            // URL-encoded, but names are not.
            return Request(buttonQuery + "&" + string.Join("&", objFields.Select(f => f[0] + "=" + HttpUtility.UrlEncode(f[1]))));
        }

        /// <summary>The query values of the button with this caption.</summary>
        protected static string Button(string page, string caption)
        {
            // The formaction must be followed directly by the caption text, so the caption has to
            // match the button's whole text.
            Match objButton = Regex.Match(page, "formaction=\"\\?([^\"]*)\">" + Regex.Escape(caption) + "</button>");
            Assert.True(objButton.Success, "no button " + caption);
            return Decode(objButton.Groups[1].Value);
        }

        protected static string Click(string page, string caption, params string[] changes)
        {
            return Post(page, Button(page, caption), changes);
        }

        protected static string Field(string page, string name)
        {
            // Matches either a value attribute right after the name or the content of a textarea.
            Match objField = Regex.Match(page, "name=\"" + Regex.Escape(name) + "\"(?: value=\"([^\"]*)\"|[^>]*>([^<]*)</textarea>)");
            Assert.True(objField.Success, "no field " + name);
            return Decode(objField.Groups[1].Value + objField.Groups[2].Value);
        }

        protected static List<string> Exceptions(string page)
        {
            return Regex.Matches(page, "<li>([^<]*)</li>").Cast<Match>().Select(m => Decode(m.Groups[1].Value).Trim()).ToList();
        }

        /// <summary>The ARE_DT of each grid row, "*" after the one marked as the pointer.</summary>
        protected static List<string> Grid(string page)
        {
            // A row marked pointer with "002" in its third cell gives "002*".
            return Regex.Matches(page, "<tr( class=\"pointer\")?><td><button[^<]*</button></td><td>[^<]*</td><td>([^<]*)</td>")
                .Cast<Match>().Select(m => m.Groups[2].Value + (m.Groups[1].Success ? "*" : "")).ToList();
        }

        protected static List<string> Buttons(string page)
        {
            // Gives the captions of the buttons in every toolbar div, in page order.
            return Regex.Matches(page, "<div class=\"toolbar\">(.*?)</div>").Cast<Match>()
                .SelectMany(t => Regex.Matches(t.Groups[1].Value, ">([^<]*)</button>").Cast<Match>().Select(m => m.Groups[1].Value)).ToList();
        }

        protected static string Decode(string text)
        {
            return HttpUtility.HtmlDecode(text);
        }

        /// <summary>The model as Process hands it on: a writeable context, the user, Initialize.</summary>
        protected static UID02206BM Model(StreamContext trans, string logon = "ADMIN")
        {
            // The live block and the user are set before Initialize runs.
            var objModel = new UID02206BM { Trans = trans, ZZLiveBlock = "TEST", ZZLOGON_ID = logon };
            objModel.Initialize();
            return objModel;
        }

        /// <summary>A writeable context, closed (what it did not commit rolled back) when the test ends.</summary>
        protected StreamContext Writeable()
        {
            var objTrans = new StreamContext(DbName) { Writeable = true };
            _Contexts.Add(objTrans);
            return objTrans;
        }

        public void Dispose()
        {
            _Contexts.ForEach(c => c.Close());
        }
    }
}
