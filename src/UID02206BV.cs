/*
 * Builds a web screen for AREDTLM detail rows: an edit form, a quick-search box and a paged grid,
 * all placed in one window and written out as HTML. OnInit must run first, because it reads the
 * request's status values, opens the StreamContext that every helper shares, and adds the fields,
 * custom fields, audit captions and grid to the window. setValue copies control text into the
 * UID02206BE entity and getValue copies it back, while Render builds the toolbar, filters the grid
 * and writes the window. The grid is tied to a header panel by the ARE_NO value stored under
 * "UID02206A".
 */
#region NameSpaces
using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.IO;
using System.Data.Common;
using System.Collections.Generic;
using Dot.StreamObject;

using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
#endregion

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Holds one control per entity field plus the window parts built around them; state lives in
	/// fields, so one instance serves one request cycle of OnInit, the value copies and Render.
	/// </summary>
	public class UID02206BV
	{
		/// <summary>
		/// Passed as the source tag to every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME="UID02206BV";
		/// <summary>
		/// Passed to the grid panel as ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Created in OnInit; the fields, custom fields and dependencies are added to it before it
		/// joins the window.
		/// </summary>
		private XForm oXForm = null;
		/// <summary>
		/// Stays null until OnInit opens it on DbName, and Render hands it to the toolbar builders,
		/// so Render must not run before OnInit.
		/// </summary>
		private StreamContext Trans = null;

		/// <summary>
		/// OnInit replaces this instance with dbTab.Panels, so values written into it before OnInit
		/// are lost. getValue stores XARE_DT here and Render reads the header's XARE_NO from it.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();

		private XEventArgs objXEventArgs = new XEventArgs();
		/// <summary>
		/// Checked in OnInit to decide whether the audit captions are added to the form.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		/// <summary>
		/// Request status bag loaded in OnInit; event and view codes are read from it there and
		/// written back in Render, and setValue reads its IsPostBack entry.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();

		/// <summary>
		/// Holds the quick-search text; Render uses it only when _WebOption also has a selection.
		/// </summary>
		private WebLookup
			_WebLookup = new WebLookup();
		/// <summary>
		/// Lists the columns offered for quick search; its Text is the chosen column or column
		/// list.
		/// </summary>
		private WebOption
			_WebOption = new WebOption();
		/// <summary>
		/// Collects panels, lookup, form, grid and toolbar; OnInit initialises it after they are
		/// added and Render writes it out last.
		/// </summary>
		private Window oWindow = new Window();

		/// <summary>
		/// Replaced in Render by the button set that dbToolbar builds.
		/// </summary>
		private WebBTNS objWebBTNS = new WebBTNS();

		/// <summary>
		/// Grid listing rows of query QID02206B, 15 per page, filtered in Render.
		/// </summary>
		private WebCellsPanel
			_WebCellsPanel = new WebCellsPanel();

        #region Authorized Objects
        /// <summary>
        /// These captions get names and labels, and join the form, only when the user has
        /// SECURITY_CODE access; getValue fills their text in either case.
        /// </summary>
        private WebCaption objAREDTLM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objAREDTLM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objAREDTLM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objAREDTLM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objAREDTLM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objAREDTLM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objAREDTLM_UZADD_DATE = new WebCaption();
        private WebCaption objAREDTLM_UZADD_USER = new WebCaption();
        private WebCaption objAREDTLM_UZCHG_DATE = new WebCaption();
        private WebCaption objAREDTLM_UZCHG_USER = new WebCaption();
        private WebCaption objAREDTLM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objAREDTLM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Added to the form on every OnInit, outside the permission check, with a HIDDEN status.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        /// <summary>
        /// Always added, with its text set to the screen code.
        /// </summary>
        private WebCaption objAREDTLM_XUID_CODE = new WebCaption();
        #endregion

		/// <summary>
		/// Filled in OnInit with one control for each custom field row returned by ZZCDF.
		/// </summary>
		private List<AComponent>
			_ZZCDFObjects =new List<AComponent>();

		/// <summary>
		/// Handed to the window just before it renders.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		private string _ATVT_CODE="";
		/// <summary>
		/// Key for captions, panels, permissions, options and toolbars; OnInit sets it again to the
		/// same value.
		/// </summary>
		private string UID_CODE="UID02206B";
		private string _DbName = "";
		/// <summary>
		/// Starts as "NONE"; the toolbars in Render take the entity's DATA_STATUS_CODE, not this
		/// one.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";

		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";

		/// <summary>
		/// Gets the live block and transaction in OnInit before any value conversion runs.
		/// </summary>
		private XConvert _Convert = new XConvert();

		private ZZCaptions _Captions = new ZZCaptions();
		/// <summary>
		/// Record shown on the form; setValue and getValue copy between it and the controls below.
		/// </summary>
		private UID02206BE _UID02206BEntity = new UID02206BE();
		/// <summary>
		/// Each control is named "Txt_" plus its table or variable field in OnInit and is copied to
		/// and from the entity by setValue and getValue.
		/// </summary>
		private WebTextBox objAREDTLM_ARE_NO=new WebTextBox();
		private WebTextBox objAREDTLM_ARE_DT=new WebTextBox();
		private WebDigitBox objAREDTLM_SERIAL_NO=new WebDigitBox();
		private WebTextBox objAREDTLM_CCY_CODE=new WebTextBox();
		private WebBrowser objAREDTLM_CCY_CODEBrw=new WebBrowser();
		private WebFloatBox objAREDTLM_XCHG_RATE = new WebFloatBox();
		private WebTextBox objAREDTLM_ACC_CODE=new WebTextBox();
		private WebBrowser objAREDTLM_ACC_CODEBrw=new WebBrowser();
		private WebTextBox objVARIABLE_ACC_NAME01=new WebTextBox();
		private WebTextBox objAREDTLM_SIGN_CODE=new WebTextBox();
		private WebFloatBox objAREDTLM_ARE_CCY_AMT = new WebFloatBox();
		private WebFloatBox objAREDTLM_ARE_DET_AMT = new WebFloatBox();
		private WebMemoBox objAREDTLM_ARE_RMKS = new WebMemoBox();
		private WebFloatBox objVARIABLE_ARE_DR_AMT = new WebFloatBox();
		private WebFloatBox objVARIABLE_ARE_CR_AMT = new WebFloatBox();
		private WebFloatBox objVARIABLE_DIFF_DET_AMT = new WebFloatBox();

		public UID02206BV()
		{
		}

		/// <summary>
		/// Copies every control's text into the entity, turning SERIAL_NO into an int and the rate
		/// and amount fields into decimals through _Convert. The audit fields are not copied back.
		/// </summary>
		public void setValue()
		{
			_UID02206BEntity.ARE_NO = _Convert.ToString(objAREDTLM_ARE_NO.Text);
			_UID02206BEntity.ARE_DT = _Convert.ToString(objAREDTLM_ARE_DT.Text);
			// ARE_DT is first taken from its text box; only when the IsPostBack status entry is
			// empty can a request value replace it.
			if (_STATUS_DATA["IsPostBack"] == "")
			{
				// An empty request value keeps the text box value. For example, with IsPostBack
				// empty and lnk_AREDTLM_ARE_DT set, the entity takes the request value even though
				// the hidden box is blank.
				if (ZZGeneral.XRequest("lnk_AREDTLM_ARE_DT") != "")
				{ 
					_UID02206BEntity.ARE_DT = ZZGeneral.XRequest("lnk_AREDTLM_ARE_DT");
				}
			}
			_UID02206BEntity.SERIAL_NO = _Convert.ToInt(objAREDTLM_SERIAL_NO.Text);
			_UID02206BEntity.CCY_CODE = _Convert.ToString(objAREDTLM_CCY_CODE.Text);
			_UID02206BEntity.XCHG_RATE = _Convert.ToDecimal(objAREDTLM_XCHG_RATE.Text);
			_UID02206BEntity.ACC_CODE = _Convert.ToString(objAREDTLM_ACC_CODE.Text);
			_UID02206BEntity.ACC_NAME01 = _Convert.ToString(objVARIABLE_ACC_NAME01.Text);
			_UID02206BEntity.SIGN_CODE = _Convert.ToString(objAREDTLM_SIGN_CODE.Text);
			_UID02206BEntity.ARE_CCY_AMT = _Convert.ToDecimal(objAREDTLM_ARE_CCY_AMT.Text);
			_UID02206BEntity.ARE_DET_AMT = _Convert.ToDecimal(objAREDTLM_ARE_DET_AMT.Text);
			_UID02206BEntity.ARE_RMKS = _Convert.ToString(objAREDTLM_ARE_RMKS.Text);
			_UID02206BEntity.ARE_DR_AMT = _Convert.ToDecimal(objVARIABLE_ARE_DR_AMT.Text);
			_UID02206BEntity.ARE_CR_AMT = _Convert.ToDecimal(objVARIABLE_ARE_CR_AMT.Text);
			_UID02206BEntity.DIFF_DET_AMT = _Convert.ToDecimal(objVARIABLE_DIFF_DET_AMT.Text);
		}

		/// <summary>
		/// Writes the entity back into the controls as text, then copies the audit values without
		/// conversion.
		/// </summary>
		public void getValue()
		{
			// ARE_DT is also published in the panel set under XARE_DT; called before OnInit, this
			// would write into the panel set that OnInit later replaces.
			objWebPanels["UID02206B", "XARE_DT"]=_Convert.ToString(_UID02206BEntity.ARE_DT);
			objAREDTLM_ARE_NO.Text = _Convert.ToString(_UID02206BEntity.ARE_NO);
			objAREDTLM_ARE_DT.Text = _Convert.ToString(_UID02206BEntity.ARE_DT);
			objAREDTLM_SERIAL_NO.Text = _Convert.ToString(_UID02206BEntity.SERIAL_NO);
			objAREDTLM_CCY_CODE.Text = _Convert.ToString(_UID02206BEntity.CCY_CODE);
			objAREDTLM_XCHG_RATE.Text = _Convert.ToString(_UID02206BEntity.XCHG_RATE);
			objAREDTLM_ACC_CODE.Text = _Convert.ToString(_UID02206BEntity.ACC_CODE);
			objVARIABLE_ACC_NAME01.Text = _Convert.ToString(_UID02206BEntity.ACC_NAME01);
			objAREDTLM_SIGN_CODE.Text = _Convert.ToString(_UID02206BEntity.SIGN_CODE);
			objAREDTLM_ARE_CCY_AMT.Text = _Convert.ToString(_UID02206BEntity.ARE_CCY_AMT);
			objAREDTLM_ARE_DET_AMT.Text = _Convert.ToString(_UID02206BEntity.ARE_DET_AMT);
			objAREDTLM_ARE_RMKS.Text = _Convert.ToString(_UID02206BEntity.ARE_RMKS);
			objVARIABLE_ARE_DR_AMT.Text = _Convert.ToString(_UID02206BEntity.ARE_DR_AMT);
			objVARIABLE_ARE_CR_AMT.Text = _Convert.ToString(_UID02206BEntity.ARE_CR_AMT);
			objVARIABLE_DIFF_DET_AMT.Text = _Convert.ToString(_UID02206BEntity.DIFF_DET_AMT);
            #region Authorized Data
            this.objAREDTLM_USECURITY_CODE1.Text = _UID02206BEntity.USECURITY_CODE1;
            this.objAREDTLM_USECURITY_CODE2.Text = _UID02206BEntity.USECURITY_CODE2;
            this.objAREDTLM_USECURITY_CODE3.Text = _UID02206BEntity.USECURITY_CODE3;
            this.objAREDTLM_USECURITY_CODE4.Text = _UID02206BEntity.USECURITY_CODE4;
            this.objAREDTLM_USECURITY_CODE5.Text = _UID02206BEntity.USECURITY_CODE5;
            this.objAREDTLM_USECURITY_CODE6.Text = _UID02206BEntity.USECURITY_CODE6;
            // USECURITY_RIGHT is the only audit value converted with ToString; the others are
            // assigned as they stand.
            this.objAREDTLM_USECURITY_RIGHT.Text = _UID02206BEntity.USECURITY_RIGHT.ToString();
            this.objAREDTLM_UZADD_DATE.Text = _UID02206BEntity.UZADD_DATE;
            this.objAREDTLM_UZADD_USER.Text = _UID02206BEntity.UZADD_USER;
            this.objAREDTLM_UZCHG_DATE.Text = _UID02206BEntity.UZCHG_DATE;
            this.objAREDTLM_UZCHG_USER.Text = _UID02206BEntity.UZCHG_USER;
            #endregion
		}

		/// <summary>
		/// Builds the whole screen in a fixed order. It reads status, opens the transaction, builds
		/// the panels and captions, then the quick-search options, fields, custom fields, audit
		/// captions and dependencies, then the grid, and initialises the window last.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			UID_CODE = "UID02206B";
			DbName = ZZGeneral.DbName();
			_STATUS_DATA.OnInit(objHttpContext);
			// The screen and query codes are stored in the status bag before the event and view
			// values are copied out of it.
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02206B";
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

			// One transaction serves the converter, permissions, panels, window, lookup, settings,
			// dependencies, custom fields and toolbars, and it opens after DbName is set.
			Trans = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456...---"+ZZLiveBlock);
			// The shared live manager is pointed at this database before the logon values are read
			// for this live block.
			XLiveManagement objXLiveManagement = XLiveManagement.getInstance();
			objXLiveManagement.DbName = DbName;
			ZZLOGON_ID=objXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
			// The language from the status bag wins; only when it is empty is the live block's
			// LOGON_LANG used.
			if (LOGON_LANG=="")
			{
				LOGON_LANG=objXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
			}
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			// A fresh caption store is created here and loaded below; every Caption call after
			// LoadCaption depends on that load.
			this._Captions = new ZZCaptions();
			this._Captions.DbName = DbName;

			_DocsPermission.Trans = Trans;

			// Builds this screen's panel set and replaces objWebPanels with it, so panel keys read
			// later refer to this set.
			dbTab objdbTab = new dbTab();
			objdbTab.UID_CODE = UID_CODE;
			objdbTab.Trans=Trans;
			objdbTab.Create();
			objWebPanels = objdbTab.Panels;
			oWindow.AddPanels(objWebPanels);
            this.oWindow.Trans = this.Trans;
            this.oWindow.ZZLiveBlock = this.ZZLiveBlock;
            this.oWindow.LOGON_LANG = this.LOGON_LANG;

			ZZSetting objZZSetting = new ZZSetting();
			objZZSetting.Trans = Trans;
			// Must stay before the first Caption call below.
			_Captions.LoadCaption();

			// The option list starts with VIEW status and changes only if any-column search is
			// allowed.
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE ="VIEW";
			_WebOption.VIEW_STATUS_CODE ="VIEW";

			// The setting defaults to "YES", so without a stored value the any-column choice is
			// offered.
			bool BSearchAny = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
			if(BSearchAny)
			{
				// The any-column choice is added first, ahead of the single columns, and the
				// option control's STATUS_CODE and VIEW_STAGEU_CODE become HIDDEN.
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN",_Captions.Caption(UID_CODE,"lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE ="HIDDEN";
				_WebOption.VIEW_STAGEU_CODE ="HIDDEN";
			}
			// These six columns match the list that Render builds for any-column search; change
			// both together.
			_WebOption.Add("AREDTLM.ARE_NO",_Captions.Caption(UID_CODE,"lbl_ARE_NO"));
			_WebOption.Add("AREDTLM.ARE_DT",_Captions.Caption(UID_CODE,"lbl_ARE_DT"));
			_WebOption.Add("AREDTLM.CCY_CODE",_Captions.Caption(UID_CODE,"lbl_CCY_CODE"));
			_WebOption.Add("AREDTLM.ACC_CODE",_Captions.Caption(UID_CODE,"lbl_ACC_CODE"));
			_WebOption.Add("AREDTLM.SIGN_CODE",_Captions.Caption(UID_CODE,"lbl_SIGN_CODE"));
			_WebOption.Add("AREDTLM.ARE_RMKS",_Captions.Caption(UID_CODE,"lbl_ARE_RMKS"));
            // The lookup uses query QDD02206B and reads its column choice from _WebOption.
            _WebLookup.UGET_CODE = "QDD02206B";
            _WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);

			XOption objXOption = new XOption();
			objXOption.UID_CODE = UID_CODE;
			objXOption.Trans=Trans;

			// Processed only after every field is on the form.
			XDepend objDepends = new XDepend();
			objDepends.UID_CODE = UID_CODE;
			objDepends.Trans = Trans;

			// Processed at the start of the custom field loop, after the fixed fields.
			ZZCDF objZZCDF = new ZZCDF();
			objZZCDF.UID_CODE = UID_CODE;
			objZZCDF.Trans = Trans;

			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;
			#region Load Fields
			// Fixed fields use Index values that rise by 1000 from 102000; custom fields take
			// theirs from ORDINAL.
			objAREDTLM_ARE_NO.Name="Txt_AREDTLM_ARE_NO";
			objAREDTLM_ARE_NO.OnBlurEvents = "";
			objAREDTLM_ARE_NO.Length=12;
			objAREDTLM_ARE_NO.Height=0;
			objAREDTLM_ARE_NO.Decimal_Point=0;
			objAREDTLM_ARE_NO.STATUS_CODE="";
			objAREDTLM_ARE_NO.Compulsory=false;
			objAREDTLM_ARE_NO.Caption=_Captions.Caption(UID_CODE,"lbl_ARE_NO");
			objAREDTLM_ARE_NO.COLSPAN=1;
			objAREDTLM_ARE_NO.ROWSPAN=1;
			objAREDTLM_ARE_NO.Index=102000;
			objAREDTLM_ARE_NO.NEW_LINE =true;
			objAREDTLM_ARE_NO.NEW_CELL =true;
			objAREDTLM_ARE_NO.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_ARE_NO);

			objAREDTLM_ARE_DT.Name="Txt_AREDTLM_ARE_DT";
			objAREDTLM_ARE_DT.OnBlurEvents = "";
			objAREDTLM_ARE_DT.Length=15;
			objAREDTLM_ARE_DT.Height=0;
			objAREDTLM_ARE_DT.Decimal_Point=0;
			// Hidden; its value comes from the entity, or from the request on a first load in
			// setValue.
			objAREDTLM_ARE_DT.STATUS_CODE="HIDDEN";
			objAREDTLM_ARE_DT.Compulsory=false;
			objAREDTLM_ARE_DT.Caption=_Captions.Caption(UID_CODE,"lbl_ARE_DT");
			objAREDTLM_ARE_DT.COLSPAN=1;
			objAREDTLM_ARE_DT.ROWSPAN=1;
			objAREDTLM_ARE_DT.Index=103000;
			objAREDTLM_ARE_DT.NEW_LINE =true;
			objAREDTLM_ARE_DT.NEW_CELL =true;
			objAREDTLM_ARE_DT.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_ARE_DT);

			objAREDTLM_SERIAL_NO.Name="Txt_AREDTLM_SERIAL_NO";
			objAREDTLM_SERIAL_NO.OnBlurEvents = "";
			objAREDTLM_SERIAL_NO.Length=10;
			objAREDTLM_SERIAL_NO.Height=0;
			objAREDTLM_SERIAL_NO.Decimal_Point=0;
			objAREDTLM_SERIAL_NO.STATUS_CODE="";
			objAREDTLM_SERIAL_NO.Compulsory=false;
			objAREDTLM_SERIAL_NO.Caption=_Captions.Caption(UID_CODE,"lbl_SERIAL_NO");
			objAREDTLM_SERIAL_NO.COLSPAN=1;
			objAREDTLM_SERIAL_NO.ROWSPAN=1;
			objAREDTLM_SERIAL_NO.Index=104000;
			objAREDTLM_SERIAL_NO.NEW_LINE =false;
			objAREDTLM_SERIAL_NO.NEW_CELL =true;
			objAREDTLM_SERIAL_NO.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_SERIAL_NO);

			objAREDTLM_CCY_CODE.Name="Txt_AREDTLM_CCY_CODE";
			objAREDTLM_CCY_CODE.OnBlurEvents = "";
			objAREDTLM_CCY_CODE.Length=3;
			objAREDTLM_CCY_CODE.Height=0;
			objAREDTLM_CCY_CODE.Decimal_Point=0;
			// The fields marked "ADDNEW,UPDATE" are also the compulsory ones, apart from the
			// remarks.
			objAREDTLM_CCY_CODE.STATUS_CODE="ADDNEW,UPDATE";
			objAREDTLM_CCY_CODE.Compulsory=true;
			objAREDTLM_CCY_CODE.Caption=_Captions.Caption(UID_CODE,"lbl_CCY_CODE");
			objAREDTLM_CCY_CODE.COLSPAN=1;
			objAREDTLM_CCY_CODE.ROWSPAN=1;
			objAREDTLM_CCY_CODE.Index=105000;
			objAREDTLM_CCY_CODE.NEW_LINE =true;
			objAREDTLM_CCY_CODE.NEW_CELL =true;
			objAREDTLM_CCY_CODE.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_CCY_CODE);
			// The browser picks currency codes through UGET0090A with CCYRTBM.CCY_CODE as the
			// active field.
			objAREDTLM_CCY_CODE.Browser=objAREDTLM_CCY_CODEBrw;
			objAREDTLM_CCY_CODEBrw.UGET_CODE="UGET0090A";
			objAREDTLM_CCY_CODEBrw.Data_Viewer="";
			objAREDTLM_CCY_CODEBrw.ACTIVE_FIELD="CCYRTBM.CCY_CODE";
			// The next line replaces this value, so the blur handler left on the field is the VIEW
			// refresh.
			objAREDTLM_CCY_CODE.OnBlurEvents = "RefreshData('UGET0090A','XREF','Txt_AREDTLM_CCY_CODE');";
			objAREDTLM_CCY_CODE.OnBlurEvents = "RefreshData('UGET0090A','VIEW','Txt_AREDTLM_CCY_CODE');";
			objAREDTLM_CCY_CODE.UGET_CODE = "UGET0090A";

			objAREDTLM_XCHG_RATE.Name="Txt_AREDTLM_XCHG_RATE";
			objAREDTLM_XCHG_RATE.OnBlurEvents = "";
			objAREDTLM_XCHG_RATE.Length=18;
			objAREDTLM_XCHG_RATE.Height=0;
			// The exchange rate keeps five decimals; the amounts below keep two.
			objAREDTLM_XCHG_RATE.Decimal_Point=5;
			objAREDTLM_XCHG_RATE.STATUS_CODE="ADDNEW,UPDATE";
			objAREDTLM_XCHG_RATE.Compulsory=true;
			objAREDTLM_XCHG_RATE.Caption=_Captions.Caption(UID_CODE,"lbl_XCHG_RATE");
			objAREDTLM_XCHG_RATE.COLSPAN=1;
			objAREDTLM_XCHG_RATE.ROWSPAN=1;
			objAREDTLM_XCHG_RATE.Index=106000;
			objAREDTLM_XCHG_RATE.NEW_LINE =false;
			objAREDTLM_XCHG_RATE.NEW_CELL =true;
			objAREDTLM_XCHG_RATE.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_XCHG_RATE);

			objAREDTLM_ACC_CODE.Name="Txt_AREDTLM_ACC_CODE";
			objAREDTLM_ACC_CODE.OnBlurEvents = "";
			objAREDTLM_ACC_CODE.Length=18;
			objAREDTLM_ACC_CODE.Height=0;
			objAREDTLM_ACC_CODE.Decimal_Point=0;
			objAREDTLM_ACC_CODE.STATUS_CODE="ADDNEW,UPDATE";
			objAREDTLM_ACC_CODE.Compulsory=true;
			objAREDTLM_ACC_CODE.Caption=_Captions.Caption(UID_CODE,"lbl_ACC_CODE");
			objAREDTLM_ACC_CODE.COLSPAN=1;
			objAREDTLM_ACC_CODE.ROWSPAN=1;
			objAREDTLM_ACC_CODE.Index=107000;
			objAREDTLM_ACC_CODE.NEW_LINE =true;
			objAREDTLM_ACC_CODE.NEW_CELL =true;
			objAREDTLM_ACC_CODE.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_ACC_CODE);
			// The account browser uses UGET0104A with ACCDTBM.ACC_CODE as its active field.
			objAREDTLM_ACC_CODE.Browser=objAREDTLM_ACC_CODEBrw;
			objAREDTLM_ACC_CODEBrw.UGET_CODE="UGET0104A";
			objAREDTLM_ACC_CODEBrw.Data_Viewer="";
			objAREDTLM_ACC_CODEBrw.ACTIVE_FIELD="ACCDTBM.ACC_CODE";
			// As with the currency, the VIEW refresh on the next line replaces this blur handler.
			objAREDTLM_ACC_CODE.OnBlurEvents = "RefreshData('UGET0104A','XREF','Txt_AREDTLM_ACC_CODE');";
			objAREDTLM_ACC_CODE.OnBlurEvents = "RefreshData('UGET0104A','VIEW','Txt_AREDTLM_ACC_CODE');";
			objAREDTLM_ACC_CODE.UGET_CODE = "UGET0104A";

			objVARIABLE_ACC_NAME01.Name="Txt_VARIABLE_ACC_NAME01";
			objVARIABLE_ACC_NAME01.OnBlurEvents = "";
			objVARIABLE_ACC_NAME01.Length=40;
			objVARIABLE_ACC_NAME01.Height=0;
			objVARIABLE_ACC_NAME01.Decimal_Point=0;
			objVARIABLE_ACC_NAME01.STATUS_CODE="";
			objVARIABLE_ACC_NAME01.Compulsory=false;
			objVARIABLE_ACC_NAME01.Caption=_Captions.Caption(UID_CODE,"lbl_ACC_NAME01");
			// NEW_LINE is false, so the name sits on the account code's row and spans four
			// columns.
			objVARIABLE_ACC_NAME01.COLSPAN=4;
			objVARIABLE_ACC_NAME01.ROWSPAN=1;
			objVARIABLE_ACC_NAME01.Index=108000;
			objVARIABLE_ACC_NAME01.NEW_LINE =false;
			objVARIABLE_ACC_NAME01.NEW_CELL =true;
			objVARIABLE_ACC_NAME01.LINE_REVEAL =false;
			oXForm.AddObject(objVARIABLE_ACC_NAME01);

			objAREDTLM_SIGN_CODE.Name="Txt_AREDTLM_SIGN_CODE";
			objAREDTLM_SIGN_CODE.OnBlurEvents = "";
			objAREDTLM_SIGN_CODE.Length=2;
			objAREDTLM_SIGN_CODE.Height=0;
			objAREDTLM_SIGN_CODE.Decimal_Point=0;
			objAREDTLM_SIGN_CODE.STATUS_CODE="ADDNEW,UPDATE";
			objAREDTLM_SIGN_CODE.Compulsory=true;
			objAREDTLM_SIGN_CODE.Caption=_Captions.Caption(UID_CODE,"lbl_SIGN_CODE");
			objAREDTLM_SIGN_CODE.COLSPAN=1;
			objAREDTLM_SIGN_CODE.ROWSPAN=1;
			objAREDTLM_SIGN_CODE.Index=109000;
			objAREDTLM_SIGN_CODE.NEW_LINE =true;
			objAREDTLM_SIGN_CODE.NEW_CELL =true;
			objAREDTLM_SIGN_CODE.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_SIGN_CODE);
			// No browser is attached; the UGET code is the literal list {D,C} used by the XREF
			// refresh.
			objAREDTLM_SIGN_CODE.OnBlurEvents = "RefreshData('{D,C}','XREF','Txt_AREDTLM_SIGN_CODE');";
			objAREDTLM_SIGN_CODE.UGET_CODE = "{D,C}";

			objAREDTLM_ARE_CCY_AMT.Name="Txt_AREDTLM_ARE_CCY_AMT";
			objAREDTLM_ARE_CCY_AMT.OnBlurEvents = "";
			objAREDTLM_ARE_CCY_AMT.Length=18;
			objAREDTLM_ARE_CCY_AMT.Height=0;
			objAREDTLM_ARE_CCY_AMT.Decimal_Point=2;
			objAREDTLM_ARE_CCY_AMT.STATUS_CODE="ADDNEW,UPDATE";
			objAREDTLM_ARE_CCY_AMT.Compulsory=true;
			objAREDTLM_ARE_CCY_AMT.Caption=_Captions.Caption(UID_CODE,"lbl_ARE_CCY_AMT");
			objAREDTLM_ARE_CCY_AMT.COLSPAN=1;
			objAREDTLM_ARE_CCY_AMT.ROWSPAN=1;
			objAREDTLM_ARE_CCY_AMT.Index=110000;
			objAREDTLM_ARE_CCY_AMT.NEW_LINE =false;
			objAREDTLM_ARE_CCY_AMT.NEW_CELL =true;
			objAREDTLM_ARE_CCY_AMT.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_ARE_CCY_AMT);

			objAREDTLM_ARE_DET_AMT.Name="Txt_AREDTLM_ARE_DET_AMT";
			objAREDTLM_ARE_DET_AMT.OnBlurEvents = "";
			objAREDTLM_ARE_DET_AMT.Length=18;
			objAREDTLM_ARE_DET_AMT.Height=0;
			objAREDTLM_ARE_DET_AMT.Decimal_Point=2;
			objAREDTLM_ARE_DET_AMT.STATUS_CODE="";
			objAREDTLM_ARE_DET_AMT.Compulsory=false;
			objAREDTLM_ARE_DET_AMT.Caption=_Captions.Caption(UID_CODE,"lbl_ARE_DET_AMT");
			objAREDTLM_ARE_DET_AMT.COLSPAN=1;
			objAREDTLM_ARE_DET_AMT.ROWSPAN=1;
			objAREDTLM_ARE_DET_AMT.Index=111000;
			objAREDTLM_ARE_DET_AMT.NEW_LINE =false;
			objAREDTLM_ARE_DET_AMT.NEW_CELL =true;
			objAREDTLM_ARE_DET_AMT.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_ARE_DET_AMT);

			objAREDTLM_ARE_RMKS.Name="Txt_AREDTLM_ARE_RMKS";
			objAREDTLM_ARE_RMKS.OnBlurEvents = "";
			objAREDTLM_ARE_RMKS.Length=80;
			objAREDTLM_ARE_RMKS.Height=0;
			objAREDTLM_ARE_RMKS.Decimal_Point=0;
			objAREDTLM_ARE_RMKS.STATUS_CODE="ADDNEW,UPDATE";
			objAREDTLM_ARE_RMKS.Compulsory=false;
			objAREDTLM_ARE_RMKS.Caption=_Captions.Caption(UID_CODE,"lbl_ARE_RMKS");
			// Spans eight columns on its own line.
			objAREDTLM_ARE_RMKS.COLSPAN=8;
			objAREDTLM_ARE_RMKS.ROWSPAN=1;
			objAREDTLM_ARE_RMKS.Index=119000;
			objAREDTLM_ARE_RMKS.NEW_LINE =true;
			objAREDTLM_ARE_RMKS.NEW_CELL =true;
			objAREDTLM_ARE_RMKS.LINE_REVEAL =false;
			oXForm.AddObject(objAREDTLM_ARE_RMKS);

			objVARIABLE_ARE_DR_AMT.Name="Txt_VARIABLE_ARE_DR_AMT";
			objVARIABLE_ARE_DR_AMT.OnBlurEvents = "";
			objVARIABLE_ARE_DR_AMT.Length=10;
			objVARIABLE_ARE_DR_AMT.Height=0;
			objVARIABLE_ARE_DR_AMT.Decimal_Point=2;
			objVARIABLE_ARE_DR_AMT.STATUS_CODE="";
			objVARIABLE_ARE_DR_AMT.Compulsory=false;
			objVARIABLE_ARE_DR_AMT.Caption=_Captions.Caption(UID_CODE,"lbl_ARE_DR_AMT");
			objVARIABLE_ARE_DR_AMT.COLSPAN=1;
			objVARIABLE_ARE_DR_AMT.ROWSPAN=1;
			objVARIABLE_ARE_DR_AMT.Index=120000;
			objVARIABLE_ARE_DR_AMT.NEW_LINE =true;
			objVARIABLE_ARE_DR_AMT.NEW_CELL =true;
			// Only this field sets LINE_REVEAL to true.
			objVARIABLE_ARE_DR_AMT.LINE_REVEAL =true;
			oXForm.AddObject(objVARIABLE_ARE_DR_AMT);

			objVARIABLE_ARE_CR_AMT.Name="Txt_VARIABLE_ARE_CR_AMT";
			objVARIABLE_ARE_CR_AMT.OnBlurEvents = "";
			objVARIABLE_ARE_CR_AMT.Length=10;
			objVARIABLE_ARE_CR_AMT.Height=0;
			objVARIABLE_ARE_CR_AMT.Decimal_Point=2;
			objVARIABLE_ARE_CR_AMT.STATUS_CODE="";
			objVARIABLE_ARE_CR_AMT.Compulsory=false;
			objVARIABLE_ARE_CR_AMT.Caption=_Captions.Caption(UID_CODE,"lbl_ARE_CR_AMT");
			objVARIABLE_ARE_CR_AMT.COLSPAN=1;
			objVARIABLE_ARE_CR_AMT.ROWSPAN=1;
			objVARIABLE_ARE_CR_AMT.Index=121000;
			objVARIABLE_ARE_CR_AMT.NEW_LINE =false;
			objVARIABLE_ARE_CR_AMT.NEW_CELL =true;
			objVARIABLE_ARE_CR_AMT.LINE_REVEAL =false;
			oXForm.AddObject(objVARIABLE_ARE_CR_AMT);

			objVARIABLE_DIFF_DET_AMT.Name="Txt_VARIABLE_DIFF_DET_AMT";
			objVARIABLE_DIFF_DET_AMT.OnBlurEvents = "";
			objVARIABLE_DIFF_DET_AMT.Length=10;
			objVARIABLE_DIFF_DET_AMT.Height=0;
			objVARIABLE_DIFF_DET_AMT.Decimal_Point=2;
			objVARIABLE_DIFF_DET_AMT.STATUS_CODE="";
			objVARIABLE_DIFF_DET_AMT.Compulsory=false;
			objVARIABLE_DIFF_DET_AMT.Caption=_Captions.Caption(UID_CODE,"lbl_DIFF_DET_AMT");
			objVARIABLE_DIFF_DET_AMT.COLSPAN=1;
			objVARIABLE_DIFF_DET_AMT.ROWSPAN=1;
			objVARIABLE_DIFF_DET_AMT.Index=122000;
			objVARIABLE_DIFF_DET_AMT.NEW_LINE =false;
			objVARIABLE_DIFF_DET_AMT.NEW_CELL =true;
			objVARIABLE_DIFF_DET_AMT.LINE_REVEAL =false;
			oXForm.AddObject(objVARIABLE_DIFF_DET_AMT);

			// Each custom field row gets a control by CDF_TP_CODE: "D" date box, "L" check box,
			// "N" float box, any other code a text box. A row with type "N" and code X1 becomes a
			// WebFloatBox named Txt_CDF_X1.
			objZZCDF.Process();
			foreach (VContexts objZZCDF_Field in objZZCDF.ZZCDFS)
			{
				AComponent objzcdf_object;
				if (objZZCDF_Field.getValue("CDF_TP_CODE")=="D")
				{
					objzcdf_object = new WebDateBox();
				}
				else if (objZZCDF_Field.getValue("CDF_TP_CODE")=="L")
				{
					objzcdf_object = new WebCheckBox();
				}
				else if (objZZCDF_Field.getValue("CDF_TP_CODE")=="N")
				{
					objzcdf_object = new WebFloatBox();
				}
				else
				{
					objzcdf_object = new WebTextBox();
				}
				objzcdf_object.Name="Txt_CDF_"+objZZCDF_Field.getValue("CDF_CODE");
				objzcdf_object.Length=objZZCDF_Field.getInteger("CDF_LENGTH");
				// Custom fields use height 1, while the fixed fields use 0.
				objzcdf_object.Height=1;
				objzcdf_object.Decimal_Point=objZZCDF_Field.getInteger("DECIMAL_POINT");
				objzcdf_object.STATUS_CODE=objZZCDF_Field.getValue("STATUS_CODE");
				// A nullable column gives a field that is not compulsory, and a non-nullable one a
				// compulsory field.
				objzcdf_object.Compulsory=!(objZZCDF_Field.getBoolean("COLUMN_NULLABLE"));
				// A LABEL_ID is looked up through the caption store; without one, CDF_NAME01 is
				// shown as it stands.
				if (objZZCDF_Field.getValue("LABEL_ID")!="")
				{
					objzcdf_object.Caption=_Captions.Caption(UID_CODE,objZZCDF_Field.getValue("LABEL_ID"));
				}
				else
				{
					objzcdf_object.Caption=objZZCDF_Field.getValue("CDF_NAME01");
				}
				objzcdf_object.COLSPAN=1;
				objzcdf_object.ROWSPAN=1;
				// ORDINAL places the custom field among the fixed fields' Index values.
				objzcdf_object.Index=objZZCDF_Field.getInteger("ORDINAL");
				objzcdf_object.NEW_LINE =true;
				objzcdf_object.NEW_CELL =true;
				objzcdf_object.LINE_REVEAL = false;
				// Custom field controls are kept in _ZZCDFObjects as well as on the form.
				_ZZCDFObjects.Add(objzcdf_object);
				oXForm.AddObject(objzcdf_object);
			}
            #region Authorized Objects
            // Audit and security captions are added only when this logon has the SECURITY_CODE
            // right on this screen.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
			{
				// NEW_LINE pairs the captions two per row; USTAGE_CODE is set false so it sits
				// beside USECURITY_RIGHT.
				objAREDTLM_USECURITY_CODE1.NEW_LINE = true;
				this.objAREDTLM_USECURITY_CODE1.Name = "Txt_AREDTLM_USECURITY_CODE1";
				this.objAREDTLM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject(this.objAREDTLM_USECURITY_CODE1);
				this.objAREDTLM_USECURITY_CODE2.Name = "Txt_AREDTLM_USECURITY_CODE2";
				this.objAREDTLM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(this.objAREDTLM_USECURITY_CODE2);
				objAREDTLM_USECURITY_CODE3.NEW_LINE = true;
				this.objAREDTLM_USECURITY_CODE3.Name = "Txt_AREDTLM_USECURITY_CODE3";
				this.objAREDTLM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(this.objAREDTLM_USECURITY_CODE3);
				this.objAREDTLM_USECURITY_CODE4.Name = "Txt_AREDTLM_USECURITY_CODE4";
				this.objAREDTLM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(this.objAREDTLM_USECURITY_CODE4);
				objAREDTLM_USECURITY_CODE5.NEW_LINE = true;
				this.objAREDTLM_USECURITY_CODE5.Name = "Txt_AREDTLM_USECURITY_CODE5";
				this.objAREDTLM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(this.objAREDTLM_USECURITY_CODE5);
				this.objAREDTLM_USECURITY_CODE6.Name = "Txt_AREDTLM_USECURITY_CODE6";
				this.objAREDTLM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(this.objAREDTLM_USECURITY_CODE6);
				objAREDTLM_USECURITY_RIGHT.NEW_LINE = true;
				this.objAREDTLM_USECURITY_RIGHT.Name = "Txt_AREDTLM_USECURITY_RIGHT";
				this.objAREDTLM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(this.objAREDTLM_USECURITY_RIGHT);
				this.objAREDTLM_USTAGE_CODE.NEW_LINE = false;
				this.objAREDTLM_USTAGE_CODE.Name = "Txt_AREDTLM_USTAGE_CODE";
				this.objAREDTLM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(this.objAREDTLM_USTAGE_CODE);
				this.objAREDTLM_UZADD_DATE.NEW_LINE = true;
				this.objAREDTLM_UZADD_DATE.Name = "Txt_AREDTLM_UZADD_DATE";
				this.objAREDTLM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(this.objAREDTLM_UZADD_DATE);
				this.objAREDTLM_UZADD_USER.Name = "Txt_AREDTLM_UZADD_USER";
				this.objAREDTLM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(this.objAREDTLM_UZADD_USER);
				objAREDTLM_UZCHG_DATE.NEW_LINE = true;
				this.objAREDTLM_UZCHG_DATE.Name = "Txt_AREDTLM_UZCHG_DATE";
				this.objAREDTLM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(this.objAREDTLM_UZCHG_DATE);
				this.objAREDTLM_UZCHG_USER.Name = "Txt_AREDTLM_UZCHG_USER";
				this.objAREDTLM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(this.objAREDTLM_UZCHG_USER);
			}
            #endregion
			// The hidden directory box has Index 102002, between ARE_NO (102000) and ARE_DT
			// (103000).
			objDATA_VFS_UXDIR_CODE.Name="Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption=_Captions.Caption(UID_CODE,"lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL=true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE=true;
			objDATA_VFS_UXDIR_CODE.Index=102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE="HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
			objAREDTLM_XUID_CODE.NEW_LINE = true;
			this.objAREDTLM_XUID_CODE.Name = "Txt_AREDTLM_XUID_CODE";
			this.objAREDTLM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			this.objAREDTLM_XUID_CODE.Text = UID_CODE;
			oXForm.AuthObject(this.objAREDTLM_XUID_CODE);
			_Captions.Caption(UID_CODE,"lbl_XUID_CODE");

			// Dependencies are attached after all fixed and custom fields exist on the form.
			objDepends.Process();
			oXForm.AddXDepend(objDepends.Depends);
			// The form joins the window only once it is complete.
			oWindow.AddWebForm(oXForm);
			#endregion

			#region Panel Render
			// Grid set up for QID02206B in VIEW status, 15 rows per page.
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
                _WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02206B";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            // The grid's OnInit runs before WxfLook_Up is set to true.
            _WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			// USQL_CODE was just set to a non-empty value, so the grid is added here; Render
			// repeats the same test.
			if (_WebCellsPanel.USQL_CODE != "")
			{
                oWindow.AddWxfPanel(_WebCellsPanel);
            }
			#endregion
			
			// The window is initialised last, after its panels, lookup, form and grid are added.
			oWindow.DbName = DbName;
			oWindow.OnInit(objHttpContext);
		}

		/// <summary>
		/// Renders the screen. It stores the grid's view status and the stage in the panel set,
		/// builds the buttons, writes the view codes back to the status bag, filters and processes
		/// the grid, then writes the window.
		/// </summary>
		public void Render(HtmlTextWriter objTextWriter)
		{
			objWebPanels.setValue("UID02206B", "view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02206B", "stage"]= ZZVIEW_STAGEU_CODE;

			// The basic toolbar is built from the entity's DATA_STATUS_CODE and is the only button
			// set added to the window.
			dbToolbar objdbToolbar = new dbToolbar();
			objdbToolbar.BTNS_CODE= "BASIC;";
			objdbToolbar.UID_CODE = UID_CODE;
			objdbToolbar.Trans=Trans;
			objdbToolbar.DATA_STATUS_CODE = _UID02206BEntity.DATA_STATUS_CODE;
			objdbToolbar.Process();
			objWebBTNS = objdbToolbar.XWebBTNS;

			// The function and print button sets are built with their own BTNS_CODE and button
			// class; only the print set gets the stage code.
			ZZBTNS objItemBtns = new ZZBTNS();
			objItemBtns.BTNS_CODE="UID02206B_FUNS;Basic_VFS";
			objItemBtns.UID_CODE = UID_CODE;
			objItemBtns.BTN_CLASS_CODE="FUNS";
			objItemBtns.Trans=Trans;
			objItemBtns.DATA_STATUS_CODE = _UID02206BEntity.DATA_STATUS_CODE;
			objItemBtns.Process();

			ZZBTNS objPrintBtns = new ZZBTNS();
			objPrintBtns.BTNS_CODE="ADVANCE;UID02206B";
			objPrintBtns.UID_CODE = UID_CODE;
			objPrintBtns.BTN_CLASS_CODE="PRINT";
			objPrintBtns.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			objPrintBtns.Trans=Trans;
			objPrintBtns.DATA_STATUS_CODE = _UID02206BEntity.DATA_STATUS_CODE;
			objPrintBtns.Process();
			
			oWindow.AddToolBar(objWebBTNS);

			#region Assign ReadOnly Fields
			// The stage caption takes its text here from the view stage, not in getValue.
			this.objAREDTLM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			#endregion
			// The view codes go back into the status bag so they carry over to the next request.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"]=ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"]=ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE=ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE=ZZVIEW_STAGEU_CODE;

			_WebCellsPanel.Trans = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			// The grid pointer is set to the current entity's key.
			_WebCellsPanel.Pointer_Value = _UID02206BEntity.PK_DATA;
			if (_WebCellsPanel.USQL_CODE != "")
			{
				// Limits the grid to rows whose ARE_NO equals the header panel's XARE_NO.
				_WebCellsPanel.AddSimpleWhereClause("AREDTLM", "ARE_NO", objWebPanels["UID02206A", "XARE_NO"]);
                // The quick search applies only when both a column choice and search text are
                // present.
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    // Builds a list that starts with a semicolon, for example
                    // ";AREDTLM.ARE_NO;AREDTLM.ARE_DT;…;AREDTLM.ARE_RMKS".
                    string _LOOKUP_COLUMN = "";
                    _LOOKUP_COLUMN += ";"+"AREDTLM.ARE_NO";
                    _LOOKUP_COLUMN += ";"+"AREDTLM.ARE_DT";
                    _LOOKUP_COLUMN += ";"+"AREDTLM.CCY_CODE";
                    _LOOKUP_COLUMN += ";"+"AREDTLM.ACC_CODE";
                    _LOOKUP_COLUMN += ";"+"AREDTLM.SIGN_CODE";
                    _LOOKUP_COLUMN += ";"+"AREDTLM.ARE_RMKS";
                    ZZTrace.Error(ZFILE_NAME,"lookup_xxxxxx"+_WebOption.Text);
                    // With option "AREDTLM.CCY_CODE" and text "USD", the last branch filters that
                    // one column. "ZZLOOKUP_ANY_COLUMN" searches the six-column list, and any
                    // option text that already holds a ";" is passed on as the column list.
                    if (_WebOption.Text.IndexOf(";") >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",_WebOption.Text,_WebLookup.Text);
                    }
                    else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",_LOOKUP_COLUMN,_WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("",_WebOption.Text,_WebLookup.Text);
                    }
                }
			}
			// Runs after all where clauses are added, so the filters apply to this pass.
			_WebCellsPanel.Process();
			
			#region Render Xform.
			// The window gets the status bag, screen code, transaction and exceptions before it
			// renders.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = UID_CODE;
			oWindow.Template = "";
            oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
			oWindow.Render(objTextWriter);
			#endregion
		}
		
		#region Data Properties
		/// <summary>
		/// Setting this replaces the record that setValue and getValue use.
		/// </summary>
		public UID02206BE Entity
		{
			get { return _UID02206BEntity;}
			set { _UID02206BEntity = value;}
		}

		/// <summary>
		/// Passes through to the lookup's text; set it before Render for the quick search to apply.
		/// </summary>
		public string ZZLookup
		{
			get { return _WebLookup.Text;}
			set { _WebLookup.Text = value;}
		}
		
		/// <summary>
		/// Passes through to the option's selected text, which Render uses to pick the search
		/// branch.
		/// </summary>
		public string ZZWebOption
		{
			get { return _WebOption.Text;}
			set { _WebOption.Text = value;}
		}
		
		/// <summary>
		/// OnInit replaces whatever panel set was assigned before it.
		/// </summary>
		public WebPanels ZZPanels
		{
			get { return objWebPanels;}
			set { objWebPanels = value;}
		}
		
		/// <summary>
		/// OnInit overwrites this with ZZGeneral.DbName().
		/// </summary>
		public string DbName
		{
			get { return _DbName;}
			set { _DbName = value;}
		}			

		/// <summary>
		/// Set from the status bag in OnInit and used as the key into the live manager.
		/// </summary>
		public string ZZLiveBlock
		{
			get { return _ZZLiveBlock;}
			set { _ZZLiveBlock = value;}
		}			

		/// <summary>
		/// Read from the live block in OnInit and used in the SECURITY_CODE permission check.
		/// </summary>
		public string ZZLOGON_ID
		{
			get { return _ZZLOGON_ID;}
			set { _ZZLOGON_ID = value;}
		}			

		public string ZZEventOpts
		{
			get { return _ZZEventOpts;}
			set { _ZZEventOpts = value;}
		}			

		/// <summary>
		/// Read in OnInit and written back to the status bag and window in Render.
		/// </summary>
		public string ZZVIEW_STATUS_CODE
		{
			get { return _ZZVIEW_STATUS_CODE;}
			set { _ZZVIEW_STATUS_CODE = value;}
		}			

		/// <summary>
		/// Also shown as the stage caption's text and passed to the print buttons.
		/// </summary>
		public string ZZVIEW_STAGEU_CODE
		{
			get { return _ZZVIEW_STAGEU_CODE;}
			set { _ZZVIEW_STAGEU_CODE = value;}
		}			
		
		public string ZZEventStatus
		{
			get { return _ZZEventStatus;}
			set { _ZZEventStatus = value;}
		}			
		
		public string ZZEventStage
		{
			get { return _ZZEventStage;}
			set { _ZZEventStage = value;}
		}			
		
		public string ZZEventArgs
		{
			get { return _ZZEventArgs;}
			set { _ZZEventArgs = value;}
		}			

		/// <summary>
		/// Filled from the status bag in OnInit, with the live block as the fallback.
		/// </summary>
		public string LOGON_LANG{
			get { return _LOGON_LANG;}
			set { _LOGON_LANG=value;}
		}
			
		public string ATVT_CODE{
			get { return _ATVT_CODE;}
			set { _ATVT_CODE=value;}
		}
			
		/// <summary>
		/// Defaults to "NONE"; Render reads the entity's code instead of this one.
		/// </summary>
		public string DATA_STATUS_CODE{
			get { return _DATA_STATUS_CODE;}
			set { _DATA_STATUS_CODE=value;}
		}
		#endregion
		
	}
}
