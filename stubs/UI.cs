// Stand-in for the maker's web framework (namespace Ixlelin.Framework.UI), which cannot be had: the request
// protocol, the form, the toolbar and the grid of screen UID02206B, rendered as one plain HTML page. The
// framework's renderer and client scripts are not rebuilt: buttons post the form, so no script is needed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>A screen's action: Process runs the handler that ZZEventArgs (EVENT[:CODE[:CODE2]]) names.</summary>
    public abstract class BaseAction
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        public abstract void OnInit(HttpContext objHttpContext);
        public abstract void OnRetrieve(string cDefined_Code);
        public abstract void OnDefault();
        public abstract void OnAddNew();
        public abstract void OnUpdate();
        public abstract void OnDelete();
        public abstract void OnUserDef(string cAction_Code, string cDefined_Code);
        public abstract void Render(HtmlTextWriter objTextWriter);

        public virtual void Process()
        {
            string[] arrArgs = (ZZEventArgs ?? "").Split(':');
            string sCode = arrArgs.Length > 1 ? arrArgs[1] : "";
            switch (arrArgs[0])
            {
                case "":
                case "RETRIEVE": OnRetrieve(sCode); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                case "USERDEF": OnUserDef(sCode, arrArgs.Length > 2 ? arrArgs[2] : ""); break;
            }
        }
    }

    /// <summary>The request's status values, and those the view sets.</summary>
    public class XStatus
    {
        private static readonly string[] arrKeys = { "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage", "ZZLiveBlock",
            "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" };

        internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string sKey in arrKeys) Values[sKey] = ZZGeneral.Request(objHttpContext, sKey) ?? "";
        }

        public string this[string name]
        {
            get { string sValue; return Values.TryGetValue(name, out sValue) ? sValue : ""; }
            set { Values[name] = value ?? ""; }
        }
    }

    /// <summary>A form control: a cell with its caption and its input.</summary>
    public class AComponent
    {
        public string Name { get; set; } = "";
        public string Caption { get; set; } = "";
        public string Text { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string OnBlurEvents { get; set; } = "";
        public string UGET_CODE { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public int COLSPAN { get; set; } = 1;
        public int ROWSPAN { get; set; } = 1;
        public int Index { get; set; }
        public bool Compulsory { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }

        /// <summary>The input: editable, or readonly and still posted.</summary>
        internal virtual string Input(bool editable, StreamContext trans)
        {
            return "<input type=\"" + InputType + "\" name=\"" + Window.H(Name) + "\" value=\"" + Window.H(Shown) + "\"" + (editable ? "" : " readonly") + "/>";
        }

        internal virtual string InputType
        {
            get { return "text"; }
        }

        internal virtual string Shown
        {
            get { return Text; }
        }
    }

    /// <summary>A text box; with a Browser, it offers the distinct values of the Browser's ACTIVE_FIELD.</summary>
    public class WebTextBox : AComponent
    {
        public WebBrowser Browser { get; set; }

        internal override string Input(bool editable, StreamContext trans)
        {
            if (Browser == null) return base.Input(editable, trans);
            string[] arrField = Browser.ACTIVE_FIELD.Split('.');
            var objList = new StringBuilder("<datalist id=\"" + Window.H(Name) + "_list\">");
            foreach (var item in trans.Rows("SELECT DISTINCT " + arrField[1] + " AS VALUE FROM " + arrField[0] + " ORDER BY 1"))
            {
                objList.Append("<option value=\"" + Window.H(StreamContext.Text(item["VALUE"])) + "\"/>");
            }
            return base.Input(editable, trans).Replace("/>", " list=\"" + Window.H(Name) + "_list\"/>") + objList + "</datalist>";
        }
    }

    public class WebBrowser
    {
        public string UGET_CODE { get; set; } = "";
        public string Data_Viewer { get; set; } = "";
        public string ACTIVE_FIELD { get; set; } = "";
    }

    public class WebDigitBox : AComponent
    {
    }

    /// <summary>Shows a numeric Text with Decimal_Point decimals.</summary>
    public class WebFloatBox : AComponent
    {
        internal override string Shown
        {
            get
            {
                decimal dValue;
                return decimal.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue)
                    ? dValue.ToString("F" + Decimal_Point, CultureInfo.InvariantCulture) : Text;
            }
        }
    }

    public class WebMemoBox : AComponent
    {
        internal override string Input(bool editable, StreamContext trans)
        {
            return "<textarea name=\"" + Window.H(Name) + "\"" + (editable ? "" : " readonly") + ">" + Window.H(Text) + "</textarea>";
        }
    }

    public class WebDateBox : AComponent
    {
        internal override string InputType
        {
            get { return "date"; }
        }
    }

    public class WebCheckBox : AComponent
    {
        internal override string Input(bool editable, StreamContext trans)
        {
            return "<input type=\"checkbox\" name=\"" + Window.H(Name) + "\" value=\"Y\"" + (VContexts.IsTrue(Text) ? " checked" : "")
                + (editable ? "" : " onclick=\"return false\"") + "/>";
        }
    }

    /// <summary>Plain text, not posted.</summary>
    public class WebCaption : AComponent
    {
        internal override string Input(bool editable, StreamContext trans)
        {
            return "<span>" + Window.H(Text) + "</span>";
        }
    }

    public class WebHideBox : AComponent
    {
    }

    /// <summary>The form's controls: in Index order, then the AuthObjects.</summary>
    public class XForm
    {
        private List<AComponent> _Objects = new List<AComponent>();
        private List<AComponent> _AuthObjects = new List<AComponent>();

        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        internal List<string> Depends { get; private set; } = new List<string>();

        public void AddObject(AComponent objComponent)
        {
            _Objects.Add(objComponent);
        }

        public void AuthObject(AComponent objComponent)
        {
            _AuthObjects.Add(objComponent);
        }

        public void AddXDepend(List<string> depends)
        {
            Depends = depends;
        }

        internal IEnumerable<AComponent> Controls
        {
            get { return _Objects.OrderBy(c => c.Index).Concat(_AuthObjects); }
        }
    }

    /// <summary>The quick search's column choice.</summary>
    public class WebOption
    {
        internal List<KeyValuePair<string, string>> Items { get; } = new List<KeyValuePair<string, string>>();

        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";

        public void Add(string value, string caption)
        {
            Items.Add(new KeyValuePair<string, string>(value, caption));
        }
    }

    /// <summary>The quick search's text (request name Txt_Quick_Lookup).</summary>
    public class WebLookup
    {
        public string UGET_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public WebOption XWebOption { get; set; } = new WebOption();
        public string Text { get; set; } = "";
    }

    /// <summary>Values per (panel, name), posted back as ZZPanels$panel$name; VContexts last for the request only.</summary>
    public class WebPanels
    {
        private Dictionary<string, VContexts> _Contexts = new Dictionary<string, VContexts>();

        internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public string this[string panel, string name]
        {
            get { string sValue; return Values.TryGetValue(panel + "$" + name, out sValue) ? sValue : ""; }
            set { Values[panel + "$" + name] = value ?? ""; }
        }

        public void setValue(string panel, string name, VContexts value)
        {
            _Contexts[panel + "$" + name] = value;
        }

        public VContexts getVContexts(string panel, string name)
        {
            VContexts objValue;
            return _Contexts.TryGetValue(panel + "$" + name, out objValue) ? objValue : new VContexts();
        }
    }

    /// <summary>Fills Panels from the request keys ZZPanels$panel$name.</summary>
    public class dbTab : BLogic
    {
        public string UID_CODE { get; set; } = "";
        public WebPanels Panels { get; private set; } = new WebPanels();

        public void Create()
        {
            Panels = new WebPanels();
            foreach (string sKey in ZZGeneral.RequestKeys())
            {
                string[] arrKey = sKey.Split('$');
                if (arrKey.Length == 3 && arrKey[0] == "ZZPanels") Panels[arrKey[1], arrKey[2]] = ZZGeneral.XRequest(sKey);
            }
        }
    }

    /// <summary>Toolbar buttons, each a ZZBUTTON row.</summary>
    public class WebBTNS : List<VContexts>
    {
    }

    /// <summary>The ZZBUTTON rows of the ';' list BTNS_CODE, in ORDINAL order, for this DATA_STATUS_CODE.</summary>
    public class dbToolbar : BLogic
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public WebBTNS XWebBTNS { get; private set; } = new WebBTNS();

        public void Process()
        {
            XWebBTNS = new WebBTNS();
            foreach (string sCode in BTNS_CODE.Split(';').Where(c => c != ""))
            {
                XWebBTNS.AddRange(Trans.Rows("SELECT * FROM ZZBUTTON WHERE BTNS_CODE = @p0 ORDER BY ORDINAL", sCode)
                    .Select(r => new VContexts(r))
                    .Where(b => b.getValue("DATA_STATUS_CODE") == "" || b.getValue("DATA_STATUS_CODE") == DATA_STATUS_CODE));
            }
        }
    }

    /// <summary>A button set read as dbToolbar reads it; its buttons are not shown.</summary>
    public class ZZBTNS : dbToolbar
    {
        public string BTN_CLASS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
    }

    /// <summary>The grid: the rows of statement USQL_CODE with its where clauses, one page at a time.</summary>
    public class WebCellsPanel
    {
        private List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();

        public string ZZMUKI_EDITION { get; set; } = "";
        public string Name { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";
        public bool IsRender { get; set; }
        public bool WxfLook_Up { get; set; }
        public int PageSize { get; set; }
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public StreamContext Trans { get; set; }
        internal Wxf Cells { get; private set; } = new Wxf();
        internal List<Dictionary<string, string>> PageRows { get; private set; } = new List<Dictionary<string, string>>();
        internal int PageCount { get; private set; }

        /// <summary>Reads the page from request key Name_PAGE (default 1).</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            VIEW_STATUS = new VContexts();
            VIEW_STATUS["PAGE"] = ZZGeneral.Request(objHttpContext, Name + "_PAGE") ?? "1";
        }

        public void AddSimpleWhereClause(string table, string column, string value)
        {
            _Clauses.Add(q => q.AddSimpleWhereClause(table, column, value));
        }

        public void AddXWhereClause(string type, string column, string text)
        {
            _Clauses.Add(q => q.AddXWhereClause(type, column, text));
        }

        public void Process()
        {
            ZZSQLStatement objMake = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
            objMake.Process(USQL_CODE);
            ZZQLite objQLite = objMake.oZZQLite;
            foreach (var item in _Clauses) item(objQLite);
            objQLite.Make();

            QueryRows objRows = new QueryRows(Trans) { CommandText = objQLite.SQLStatement };
            objRows.Open();
            Cells = new Wxf();
            Cells.XDeclareStart();
            objQLite.AttributeMappings.ForEach(Cells.XDeclare);
            Cells.XDeclareFinal();
            ZZCOLUMN objZZ = new ZZCOLUMN { Trans = Trans };
            List<bool> objKeys = objQLite.AttributeMappings.Select(m => { objZZ.getDefault(m.TableName, m.ColumnName); return objZZ.PK_COLUMN_BIT; }).ToList();
            while (!objRows.EOF)
            {
                Cells.AddNew();
                var objPK = new List<string>();
                for (int i = 0; i < objQLite.AttributeMappings.Count; i++)
                {
                    AttributeMapping objItem = objQLite.AttributeMappings[i];
                    Cells[objItem.Name] = objRows[i];
                    if (objKeys[i]) objPK.Add(ZZGeneral.Base64Encoder(objItem.ColumnName + "=" + objRows[i]));
                }
                Cells.PK_DATA = string.Join("|", objPK);
                Cells.Update();
                objRows.MoveNext();
            }
            objRows.Close();

            int iSize = PageSize > 0 ? PageSize : Math.Max(1, Cells.Rows.Count);
            int iPage = Math.Max(1, VIEW_STATUS.getInteger("PAGE"));
            PageCount = (Cells.Rows.Count + iSize - 1) / iSize;
            PageRows = Cells.Rows.Skip((iPage - 1) * iSize).Take(iSize).ToList();
        }
    }

    /// <summary>The page: status values, toolbar, quick search, exceptions, form and grids in one posted form.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form = new XForm();
        private List<WebCellsPanel> _Grids = new List<WebCellsPanel>();
        private WebBTNS _Toolbar = new WebBTNS();

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string DbName { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels objPanels)
        {
            _Panels = objPanels;
        }

        public void AddLookUp(WebLookup objLookup)
        {
            _Lookup = objLookup;
        }

        public void AddWebForm(XForm objForm)
        {
            _Form = objForm;
        }

        public void AddWxfPanel(WebCellsPanel objPanel)
        {
            _Grids.Add(objPanel);
        }

        public void AddToolBar(WebBTNS objButtons)
        {
            _Toolbar = objButtons;
        }

        /// <summary>Sets Text, where the request has the key, on the form's controls and the quick search.</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            foreach (AComponent objControl in _Form.Controls)
            {
                objControl.Text = ZZGeneral.Request(objHttpContext, objControl.Name) ?? objControl.Text;
            }
            if (_Lookup != null)
            {
                _Lookup.XWebOption.Text = ZZGeneral.Request(objHttpContext, _Lookup.XWebOption.Name) ?? _Lookup.XWebOption.Text;
                _Lookup.Text = ZZGeneral.Request(objHttpContext, "Txt_Quick_Lookup") ?? _Lookup.Text;
            }
        }

        internal static string H(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "");
        }

        private static string Hidden(string name, string value)
        {
            return "<input type=\"hidden\" name=\"" + H(name) + "\" value=\"" + H(value) + "\"/>";
        }

        /// <summary>A submit button that posts the form with the given query values.</summary>
        private static string Button(string caption, params string[] pairs)
        {
            var objQuery = new List<string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) objQuery.Add(pairs[i] + "=" + HttpUtility.UrlEncode(pairs[i + 1]));
            return "<button type=\"submit\" formaction=\"?" + H(string.Join("&", objQuery)) + "\">" + H(caption) + "</button>";
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            string sStatus = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
            var objHtml = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><title>" + H(UID_CODE)
                + "</title></head><body><form method=\"post\">");
            foreach (var item in WindowsStatus.Values.Where(v => !v.Key.StartsWith("ZZEvent") && v.Key != "IsPostBack"))
            {
                objHtml.Append(Hidden(item.Key, item.Value));
            }
            objHtml.Append(Hidden("IsPostBack", "1"));
            foreach (var item in _Panels.Values) objHtml.Append(Hidden("ZZPanels$" + item.Key, item.Value));

            objHtml.Append("<div class=\"toolbar\">");
            foreach (VContexts objButton in _Toolbar.Where(b => b.getValue("VIEW_STATUS_CODE").Split(',').Contains(sStatus)))
            {
                objHtml.Append(Button(objButton.getValue("CAPTION"), "ZZEventArgs", objButton.getValue("EVENT_ARGS"), "ZZEventStatus", objButton.getValue("EVENT_STATUS")));
            }
            objHtml.Append("</div>");

            if (_Lookup != null)
            {
                WebOption objOption = _Lookup.XWebOption;
                objHtml.Append("<div class=\"search\">");
                if (objOption.STATUS_CODE == "HIDDEN")
                {
                    objHtml.Append(Hidden(objOption.Name, objOption.Items.Select(i => i.Key).FirstOrDefault()));
                }
                else
                {
                    objHtml.Append("<select name=\"" + H(objOption.Name) + "\">");
                    foreach (var item in objOption.Items)
                    {
                        objHtml.Append("<option value=\"" + H(item.Key) + "\"" + (item.Key == objOption.Text ? " selected" : "") + ">" + H(item.Value) + "</option>");
                    }
                    objHtml.Append("</select>");
                }
                objHtml.Append("<input type=\"text\" name=\"Txt_Quick_Lookup\" value=\"" + H(_Lookup.Text) + "\"/>" + Button("Find", "ZZEventArgs", "RETRIEVE:LOOKUP") + "</div>");
            }

            objHtml.Append("<ul class=\"exceptions\">");
            foreach (LogisticException objError in Exceptions)
            {
                objHtml.Append("<li>" + H(objError.Name) + " " + H(objError.Logistic) + " " + H(objError.Refx) + "</li>");
            }
            objHtml.Append("</ul>");

            foreach (AComponent objControl in _Form.Controls.Where(c => c.STATUS_CODE == "HIDDEN")) objHtml.Append(Hidden(objControl.Name, objControl.Text));
            objHtml.Append("<table class=\"form\"><tr>");
            bool bCells = false;
            foreach (AComponent objControl in _Form.Controls.Where(c => c.STATUS_CODE != "HIDDEN"))
            {
                if (objControl.NEW_LINE && bCells) objHtml.Append("</tr><tr>");
                bool bEditable = objControl.STATUS_CODE.Split(',').Contains(sStatus);
                objHtml.Append("<td colspan=\"" + objControl.COLSPAN + "\"><label>" + H(objControl.Caption) + (objControl.Compulsory ? " *" : "")
                    + "</label> " + objControl.Input(bEditable, Trans) + "</td>");
                bCells = true;
            }
            objHtml.Append("</tr></table>");

            foreach (WebCellsPanel objGrid in _Grids.Where(g => g.IsRender))
            {
                objHtml.Append("<table class=\"grid\" id=\"" + H(objGrid.Name) + "\"><tr><th></th>");
                foreach (AttributeMapping objColumn in objGrid.Cells.Columns) objHtml.Append("<th>" + H(objColumn.Name) + "</th>");
                objHtml.Append("</tr>");
                foreach (var objRow in objGrid.PageRows)
                {
                    objHtml.Append(objRow["PK_DATA"] == objGrid.Pointer_Value ? "<tr class=\"pointer\">" : "<tr>");
                    objHtml.Append("<td>" + Button("Pick", "ZZEventArgs", "RETRIEVE:PICKUP", "ZZEventOpts", objRow["PK_DATA"]) + "</td>");
                    foreach (AttributeMapping objColumn in objGrid.Cells.Columns) objHtml.Append("<td>" + H(objRow[objColumn.Name]) + "</td>");
                    objHtml.Append("</tr>");
                }
                objHtml.Append("</table>");
                for (int iPage = 1; objGrid.PageCount > 1 && iPage <= objGrid.PageCount; iPage++)
                {
                    objHtml.Append(Button(iPage.ToString(CultureInfo.InvariantCulture), objGrid.Name + "_PAGE", iPage.ToString(CultureInfo.InvariantCulture)));
                }
            }
            objHtml.Append("</form></body></html>");
            objTextWriter.Write(objHtml.ToString());
        }
    }
}
