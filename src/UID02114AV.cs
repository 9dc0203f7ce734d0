/*
 * Builds and renders a web page for one record with a code and a name field (CTRY_CODE,
 * CTRY_NAME01), together with a column lookup and a paged grid. OnInit must run first. It reads
 * page state from the status store, opens the StreamContext, finds the logon id and language, and
 * then builds the tab panels, lookup options and form fields. The form fields are the fixed
 * fields, fields generated from CDF rows, audit captions shown only with access rights, and a
 * hidden folder field. setValue and getValue copy values between the form controls and the entity.
 * Render then adds toolbars, writes the view codes back to the status store, applies any lookup
 * filter to the grid and renders the whole window.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Dot.StreamObject;

namespace Ixlelin.UserPanel {
	/// <summary>
	/// All page parts live in fields. OnInit names these controls, adds them to the form and hands
	/// them the shared Trans, so Render and the value-copy methods depend on OnInit having run.
	/// </summary>
	public class UID02114AV {
		#region "Components"
		private const string ZFILE_NAME = "UID02114AV";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Render passes this list to the window by reference, so entries a caller adds before
		/// Render reach the rendered page.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private XForm oXForm;
		private StreamContext Trans;
		/// <summary>
		/// OnInit replaces this initial instance with the panels built by dbTab, and the ZZPanels
		/// setter can replace it again.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private XStatus _STATUS_DATA = new XStatus();
		private WebLookup _WebLookup = new WebLookup();
		private WebOption _WebOption = new WebOption();
		private Window oWindow = new Window();
		private WebBTNS objWebBTNS = new WebBTNS();
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
		/// <summary>
		/// The six security codes, the security right, the stage and the add/change audit captions
		/// are configured and attached only when AccessRight grants SECURITY_CODE in OnInit.
		/// </summary>
		private WebCaption objCTRYTBM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objCTRYTBM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objCTRYTBM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objCTRYTBM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objCTRYTBM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objCTRYTBM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objCTRYTBM_UZADD_DATE = new WebCaption();
		private WebCaption objCTRYTBM_UZADD_USER = new WebCaption();
		private WebCaption objCTRYTBM_UZCHG_DATE = new WebCaption();
		private WebCaption objCTRYTBM_UZCHG_USER = new WebCaption();
		private WebCaption objCTRYTBM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objCTRYTBM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Always added to the form, with STATUS_CODE "HIDDEN".
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objCTRYTBM_XUID_CODE = new WebCaption();
		private string _ATVT_CODE = "";
		private string UID_CODE = "UID02114A";
		private string _DbName = "";
		/// <summary>
		/// Exposed through the DATA_STATUS_CODE property; the toolbars in Render take the entity's
		/// DATA_STATUS_CODE instead.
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
		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();
		private UID02114AE _UID02114AEntity = new UID02114AE();
		/// <summary>
		/// Collects every control generated from CDF rows in OnInit, in the order the rows are
		/// returned.
		/// </summary>
		private List<AComponent> _ZZCDFElect = new List<AComponent>();
		private WebTextBox objCTRYTBM_CTRY_CODE = new WebTextBox();
		private WebTextBox objCTRYTBM_CTRY_NAME01 = new WebTextBox();
		#endregion
		public UID02114AV() {
		}

		#region "Object IO"
        /// <summary>
        /// Copies control text into the entity. On a first request only (IsPostBack empty), a
        /// non-empty request value "lnk_CTRYTBM_CTRY_CODE" replaces the typed code. For example,
        /// arriving with lnk_CTRYTBM_CTRY_CODE=AB sets CTRY_CODE to AB. The name field has no such
        /// override.
        /// </summary>
        public void setValue() {
            _UID02114AEntity.CTRY_CODE = _Convert.ToString(objCTRYTBM_CTRY_CODE.Text);
            if (_STATUS_DATA["IsPostBack"] == "") {
                if (ZZGeneral.XRequest("lnk_" + "CTRYTBM_CTRY_CODE") != "") {
                    _UID02114AEntity.CTRY_CODE = ZZGeneral.XRequest("lnk_" + "CTRYTBM_CTRY_CODE");
                }
            }
            _UID02114AEntity.CTRY_NAME01 = _Convert.ToString(objCTRYTBM_CTRY_NAME01.Text);
        }
        /// <summary>
        /// Copies the entity back into the controls and also stores the code in the panel slot
        /// XCTRY_CODE for this UID. The security and audit captions take the entity values as they
        /// are, without going through _Convert.
        /// </summary>
        public void getValue() {
            objWebPanels[UID_CODE, "XCTRY_CODE"] = _Convert.ToString(_UID02114AEntity.CTRY_CODE);
            objCTRYTBM_CTRY_CODE.Text = _Convert.ToString(_UID02114AEntity.CTRY_CODE);
            objCTRYTBM_CTRY_NAME01.Text = _Convert.ToString(_UID02114AEntity.CTRY_NAME01);
            this.objCTRYTBM_USECURITY_CODE1.Text = _UID02114AEntity.USECURITY_CODE1;
            this.objCTRYTBM_USECURITY_CODE2.Text = _UID02114AEntity.USECURITY_CODE2;
            this.objCTRYTBM_USECURITY_CODE3.Text = _UID02114AEntity.USECURITY_CODE3;
            this.objCTRYTBM_USECURITY_CODE4.Text = _UID02114AEntity.USECURITY_CODE4;
            this.objCTRYTBM_USECURITY_CODE5.Text = _UID02114AEntity.USECURITY_CODE5;
            this.objCTRYTBM_USECURITY_CODE6.Text = _UID02114AEntity.USECURITY_CODE6;
            this.objCTRYTBM_USECURITY_RIGHT.Text = _UID02114AEntity.USECURITY_RIGHT.ToString();
            this.objCTRYTBM_UZADD_DATE.Text = _UID02114AEntity.UZADD_DATE;
            this.objCTRYTBM_UZADD_USER.Text = _UID02114AEntity.UZADD_USER;
            this.objCTRYTBM_UZCHG_DATE.Text = _UID02114AEntity.UZCHG_DATE;
            this.objCTRYTBM_UZCHG_USER.Text = _UID02114AEntity.UZCHG_USER;
        }
		#endregion

        /// <summary>
        /// The order of steps matters. The status store must be initialised before its keys are
        /// read, and DbName must be set before the StreamContext is created. Trans must exist
        /// before it is handed to the converter, the tab, the lookup, the grid and the window. The
        /// window's own OnInit comes last, after every part has been added.
        /// </summary>
        public void OnInit(HttpContext objHttpContext) {
            UID_CODE = "UID02114A";
            DbName = ZZGeneral.DbName();
            _STATUS_DATA.OnInit(objHttpContext);

            // Writes the UID and SQL codes into the status store so that later consumers of the
            // store can see them.
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02114A";
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            XLiveManagement objLiveData = XLiveManagement.getInstance();
            objLiveData.DbName = DbName;
            // The logon id comes from the live-data block named by ZZLiveBlock; AccessRight uses
            // it further down.
            ZZLOGON_ID = objLiveData[ZZLiveBlock].getValue("LOGON_ID");
            // A language sent with the request wins; the live-data block supplies one only when
            // the request's value is empty.
            if (LOGON_LANG == "") {
                LOGON_LANG = objLiveData[ZZLiveBlock].getValue("LOGON_LANG");
            }
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;
            // The captions object is recreated and given DbName before LoadCaption runs below, and
            // every Caption call in OnInit happens after that load.
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            _DocsPermission.Trans = this.Trans;

            dbTab objTab = new dbTab();
            objTab.UID_CODE = UID_CODE;
            objTab.Trans = Trans;
            objTab.Create();
            // The panels built by the tab replace the field's initial instance before the window
            // receives them.
            objWebPanels = objTab.Panels;
            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = this.Trans;
            oWindow.ZZLiveBlock = this.ZZLiveBlock;
            oWindow.LOGON_LANG = this.LOGON_LANG;

            ZZSetting objSetting = new ZZSetting();
            objSetting.Trans = Trans;
            _Captions.LoadCaption();

            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            // The setting defaults to "YES". When it is true, the any-column entry is listed first
            // and the option's status codes switch to HIDDEN.
            bool bGrid_Search = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
            if(bGrid_Search){
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
            	_WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // These option values are the same column names that Render puts into the any-column
            // list.
            _WebOption.Add("CTRYTBM.CTRY_CODE", _Captions.Caption(UID_CODE, "lbl_CTRY_CODE"));
            _WebOption.Add("CTRYTBM.CTRY_NAME01", _Captions.Caption(UID_CODE, "lbl_CTRY_NAME01"));
            _WebLookup.UGET_CODE = "QDD02114A";
            _WebLookup.Trans = this.Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);
            XOption objXElects = new XOption();
            objXElects.UID_CODE = UID_CODE;
            objXElects.Trans = Trans;
            XDepend objDepend = new XDepend();
            objDepend.UID_CODE = UID_CODE;
            objDepend.Trans = Trans;
            ZZCDF objCDF = new ZZCDF();
            objCDF.UID_CODE = UID_CODE;
            objCDF.Trans = Trans;

            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;
            #region "XForm Components"
            objCTRYTBM_CTRY_CODE.Name = "Txt_CTRYTBM_CTRY_CODE";
            objCTRYTBM_CTRY_CODE.OnBlurEvents = "";
            // The code field allows 8 characters and the name field 40. The code's STATUS_CODE
            // holds only ADDNEW, while the name's holds ADDNEW,UPDATE.
            objCTRYTBM_CTRY_CODE.Length = 8;
            objCTRYTBM_CTRY_CODE.Height = 0;
            objCTRYTBM_CTRY_CODE.Decimal_Point = 0;
            objCTRYTBM_CTRY_CODE.STATUS_CODE = "ADDNEW";
            objCTRYTBM_CTRY_CODE.Compulsory = true;
            objCTRYTBM_CTRY_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_CTRY_CODE");
            objCTRYTBM_CTRY_CODE.COLSPAN = 1;
            objCTRYTBM_CTRY_CODE.ROWSPAN = 1;
            // Index values set the field order: code at 102000, the hidden folder box at 102002,
            // and the name at 103000. CDF fields use their own ORDINAL values.
            objCTRYTBM_CTRY_CODE.Index = 102000;
            objCTRYTBM_CTRY_CODE.NEW_LINE = true;
            objCTRYTBM_CTRY_CODE.NEW_CELL = true;
            objCTRYTBM_CTRY_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objCTRYTBM_CTRY_CODE);

            objCTRYTBM_CTRY_NAME01.Name = "Txt_CTRYTBM_CTRY_NAME01";
            objCTRYTBM_CTRY_NAME01.OnBlurEvents = "";
            objCTRYTBM_CTRY_NAME01.Length = 40;
            objCTRYTBM_CTRY_NAME01.Height = 0;
            objCTRYTBM_CTRY_NAME01.Decimal_Point = 0;
            objCTRYTBM_CTRY_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objCTRYTBM_CTRY_NAME01.Compulsory = true;
            objCTRYTBM_CTRY_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_CTRY_NAME01");
            objCTRYTBM_CTRY_NAME01.COLSPAN = 1;
            objCTRYTBM_CTRY_NAME01.ROWSPAN = 1;
            objCTRYTBM_CTRY_NAME01.Index = 103000;
            objCTRYTBM_CTRY_NAME01.NEW_LINE = true;
            objCTRYTBM_CTRY_NAME01.NEW_CELL = true;
            objCTRYTBM_CTRY_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objCTRYTBM_CTRY_NAME01);
            #endregion
            #region "XForm CDF"
            // Process must fill ZZCDFS before the loop. Each row's CDF_TP_CODE picks the control:
            // D gives a date box, L a check box and N a float box, and any other value gives a
            // text box.
            objCDF.Process();
            AComponent objAComponent;
            foreach(VContexts dr in objCDF.ZZCDFS){
                if (dr.getValue("CDF_TP_CODE") == "D") {
                    objAComponent = new WebDateBox();
                } else if (dr.getValue("CDF_TP_CODE") == "L") {
                    objAComponent = new WebCheckBox();
                } else if (dr.getValue("CDF_TP_CODE") == "N") {
                    objAComponent = new WebFloatBox();
                } else {
                    objAComponent = new WebTextBox();
                }
                // Control names take the form Txt_CDF_ followed by CDF_CODE, so each CDF_CODE
                // should be unique to keep the names unique.
                objAComponent.Name = "Txt_CDF_" + dr.getValue("CDF_CODE");
                objAComponent.Length = dr.getInteger("CDF_LENGTH");
                objAComponent.Height = 1;
                objAComponent.Decimal_Point = dr.getInteger("DECIMAL_POINT");
                objAComponent.STATUS_CODE = dr.getValue("STATUS_CODE");
                // A column marked nullable gives an optional field; any other column is
                // compulsory.
                objAComponent.Compulsory = !(dr.getBoolean("COLUMN_NULLABLE"));
                // A non-empty LABEL_ID is looked up as a caption key; otherwise the row's
                // CDF_NAME01 text is shown as it is.
                if(dr.getValue("LABEL_ID") != ""){
                    objAComponent.Caption = _Captions.Caption(UID_CODE, dr.getValue("LABEL_ID"));
                } else{
                    objAComponent.Caption = dr.getValue("CDF_NAME01");
                }
                objAComponent.COLSPAN = 1;
                objAComponent.ROWSPAN = 1;
                objAComponent.Index = dr.getInteger("ORDINAL");
                objAComponent.NEW_LINE = true;
                objAComponent.NEW_CELL = true;
                objAComponent.LINE_REVEAL = false;
				_ZZCDFElect.Add(objAComponent);
                oXForm.AddObject(objAComponent);
            }
            #endregion
            #region "XForm Security5"
            // These captions go in through AuthObject rather than AddObject. NEW_LINE is set on
            // the first of each pair, which places codes 1–2, 3–4 and 5–6 together, then the right
            // with the stage (stage NEW_LINE false), then the add date and user, then the change
            // date and user.
            if(_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE")){

                objCTRYTBM_USECURITY_CODE1.NEW_LINE = true;
                objCTRYTBM_USECURITY_CODE1.Name = "Txt_CTRYTBM_USECURITY_CODE1";
                objCTRYTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objCTRYTBM_USECURITY_CODE1);
                objCTRYTBM_USECURITY_CODE2.Name = "Txt_CTRYTBM_USECURITY_CODE2";
                objCTRYTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objCTRYTBM_USECURITY_CODE2);
                objCTRYTBM_USECURITY_CODE3.NEW_LINE = true;
                objCTRYTBM_USECURITY_CODE3.Name = "Txt_CTRYTBM_USECURITY_CODE3";
                objCTRYTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objCTRYTBM_USECURITY_CODE3);
                objCTRYTBM_USECURITY_CODE4.Name = "Txt_CTRYTBM_USECURITY_CODE4";
                objCTRYTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objCTRYTBM_USECURITY_CODE4);
                objCTRYTBM_USECURITY_CODE5.NEW_LINE = true;
                objCTRYTBM_USECURITY_CODE5.Name = "Txt_CTRYTBM_USECURITY_CODE5";
                objCTRYTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objCTRYTBM_USECURITY_CODE5);
                objCTRYTBM_USECURITY_CODE6.Name = "Txt_CTRYTBM_USECURITY_CODE6";
                objCTRYTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objCTRYTBM_USECURITY_CODE6);
                objCTRYTBM_USECURITY_RIGHT.NEW_LINE = true;
                objCTRYTBM_USECURITY_RIGHT.Name = "Txt_CTRYTBM_USECURITY_RIGHT";
                objCTRYTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objCTRYTBM_USECURITY_RIGHT);

                objCTRYTBM_USTAGE_CODE.NEW_LINE = false;
                objCTRYTBM_USTAGE_CODE.Name = "Txt_CTRYTBM_USTAGE_CODE";
                objCTRYTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objCTRYTBM_USTAGE_CODE);
                objCTRYTBM_UZADD_DATE.NEW_LINE = true;
                objCTRYTBM_UZADD_DATE.Name = "Txt_CTRYTBM_UZADD_DATE";
                objCTRYTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objCTRYTBM_UZADD_DATE);
                objCTRYTBM_UZADD_USER.Name = "Txt_CTRYTBM_UZADD_USER";
                objCTRYTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objCTRYTBM_UZADD_USER);
                objCTRYTBM_UZCHG_DATE.NEW_LINE = true;
                objCTRYTBM_UZCHG_DATE.Name = "Txt_CTRYTBM_UZCHG_DATE";
                objCTRYTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objCTRYTBM_UZCHG_DATE);
                objCTRYTBM_UZCHG_USER.Name = "Txt_CTRYTBM_UZCHG_USER";
                objCTRYTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objCTRYTBM_UZCHG_USER);
            }
            #endregion
            #region "XForm Folder"
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            #endregion
            // Added whatever the access right, with its text fixed to UID_CODE.
            objCTRYTBM_XUID_CODE.NEW_LINE = true;
            objCTRYTBM_XUID_CODE.Name = "Txt_CTRYTBM_XUID_CODE";
            objCTRYTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objCTRYTBM_XUID_CODE.Text = UID_CODE;
            oXForm.AuthObject(objCTRYTBM_XUID_CODE);

            // Dependencies are processed and attached only after every form object is in place.
            objDepend.Process();
            oXForm.AddXDepend(objDepend.Depends);
            #region "End Window"
            oWindow.AddWebForm(oXForm);
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02114A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            // The grid shows 15 rows per page. Its OnInit runs before WxfLook_Up is set, so that
            // flag is not yet set while the grid's OnInit runs.
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            // USQL_CODE was set to "QID02114A" a few lines earlier.
            if(_WebCellsPanel.USQL_CODE != ""){
            	oWindow.AddWxfPanel(_WebCellsPanel);
            }
            oWindow.DbName = DbName;
            oWindow.OnInit(objHttpContext);
            #endregion
        }

        /// <summary>
        /// Needs OnInit to have run, because Trans, oXForm and the window parts are created there.
        /// It adds toolbars, writes the state back, sets up and processes the grid, and then
        /// renders the window.
        /// </summary>
        public void Render(System.Web.UI.HtmlTextWriter objTextWriter) {
            // The grid's VIEW_STATUS and the stage code are stored in the panels for this UID.
            objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;

            // Three button sets are built and added in this order: the BASIC toolbar, the function
            // buttons (class FUNS) and the print buttons (class PRINT). Only the print set also
            // receives the view stage. All three take the entity's DATA_STATUS_CODE.
            dbToolbar objWebToolBar = new dbToolbar();
            objWebToolBar.BTNS_CODE = "BASIC;";
            objWebToolBar.UID_CODE = UID_CODE;
            objWebToolBar.Trans = Trans;
            objWebToolBar.DATA_STATUS_CODE = _UID02114AEntity.DATA_STATUS_CODE;
            objWebToolBar.Process();
            objWebBTNS = objWebToolBar.XWebBTNS;
            ZZBTNS objWebFUNS = new ZZBTNS();
            objWebFUNS.BTNS_CODE = "UID02114A_FUNS;Basic_VFS";
            objWebFUNS.UID_CODE = UID_CODE;
            objWebFUNS.BTN_CLASS_CODE = "FUNS";
            objWebFUNS.Trans = Trans;
            objWebFUNS.DATA_STATUS_CODE = _UID02114AEntity.DATA_STATUS_CODE;
            objWebFUNS.Process();
            ZZBTNS objWebPrint = new ZZBTNS();
            objWebPrint.BTNS_CODE = "ADVANCE;UID02114A";
            objWebPrint.UID_CODE = UID_CODE;
            objWebPrint.BTN_CLASS_CODE = "PRINT";
            objWebPrint.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objWebPrint.Trans = Trans;
            objWebPrint.DATA_STATUS_CODE = _UID02114AEntity.DATA_STATUS_CODE;
            objWebPrint.Process();
            oWindow.AddToolBar(objWebBTNS);
            oWindow.AddToolBar(objWebFUNS.XWebBTNS);
            oWindow.AddToolBar(objWebPrint.XWebBTNS);
            // The stage caption shows the current view stage. It is set on every render, even when
            // the security block left it unattached.
            objCTRYTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

            // Writing the view codes back to the status store lets the next request read them
            // again in OnInit.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // Points the grid at the current entity's primary key data.
            _WebCellsPanel.Pointer_Value = _UID02114AEntity.PK_DATA;
            if(_WebCellsPanel.USQL_CODE != ""){
                // Lookup
                if(_WebOption.Text != "" && _WebLookup.Text != ""){
                    // For the any-column case this builds
                    // ";CTRYTBM.CTRY_CODE;CTRYTBM.CTRY_NAME01", with a leading semicolon.
                    string zxWebOption = "";
                    zxWebOption = zxWebOption + ";" + "CTRYTBM.CTRY_CODE";
                    zxWebOption = zxWebOption + ";" + "CTRYTBM.CTRY_NAME01";
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // A filter is applied only when both the option and the lookup text are
                    // non-empty. Option text containing ";" is passed as a column list with the
                    // any-column flag. The exact text ZZLOOKUP_ANY_COLUMN is replaced by the built
                    // list. Any other text is a single column with an empty flag; for example,
                    // option CTRYTBM.CTRY_NAME01 with lookup "Fr" gives AddXWhereClause("",
                    // "CTRYTBM.CTRY_NAME01", "Fr").
                    if (_WebOption.Text.IndexOf(";") >= 0){
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    } else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", zxWebOption, _WebLookup.Text);
                    } else {
                        _WebCellsPanel.AddXWhereClause("" , _WebOption.Text, _WebLookup.Text);
                    }
                }
            }
            // Process runs after the where clause is added, so the filter takes effect in this
            // render.
            _WebCellsPanel.Process();
            // The window receives the status store, which now holds the updated view codes.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = UID_CODE;
            oWindow.Template = "";
            oWindow.Trans = this.Trans;
            oWindow.Exceptions = this.Exceptions;
            oWindow.Render(objTextWriter);

        }

		#region "Properties"
		/// <summary>
		/// Replacing the entity changes what setValue, getValue and Render read and write.
		/// </summary>
		public UID02114AE Entity {
			get {
				return _UID02114AEntity;
			}
			set {
				this._UID02114AEntity = value;
			}
		}
		/// <summary>
		/// The search text that Render pairs with ZZWebOption when filtering the grid.
		/// </summary>
		public string ZZLookup {
			get {
				return _WebLookup.Text;
			}
			set {
				this._WebLookup.Text = value;
			}
		}
		/// <summary>
		/// The selected lookup column or column list that Render inspects.
		/// </summary>
		public string ZZWebOption {
			get {
				return _WebOption.Text;
			}
			set {
				this._WebOption.Text = value;
			}
		}
		/// <summary>
		/// OnInit replaces the panels, so a value set before OnInit is overwritten.
		/// </summary>
		public WebPanels ZZPanels {
			get {
				return this.objWebPanels;
			}
			set {
				this.objWebPanels = value;
			}
		}
		/// <summary>
		/// OnInit overwrites this with ZZGeneral.DbName(), which then opens the StreamContext.
		/// </summary>
		public string DbName {
			get {
				return _DbName;
			}
			set {
				this._DbName = value;
			}
		}
		/// <summary>
		/// Set in OnInit from the status store; it picks the live-data block and is passed to the
		/// converter and the window.
		/// </summary>
		public string ZZLiveBlock {
			get {
				return _ZZLiveBlock;
			}
			set {
				this._ZZLiveBlock = value;
			}
		}
		/// <summary>
		/// Overwritten in OnInit from the live-data block; a value set earlier has no effect on the
		/// access check.
		/// </summary>
		public string ZZLOGON_ID {
			get {
				return _ZZLOGON_ID;
			}
			set {
				this._ZZLOGON_ID = value;
			}
		}
		/// <summary>
		/// Filled from the status store in OnInit.
		/// </summary>
		public string ZZEventOpts {
			get {
				return _ZZEventOpts;
			}
			set {
				this._ZZEventOpts = value;
			}
		}
		/// <summary>
		/// Read in OnInit and written back to the status store in Render.
		/// </summary>
		public string ZZVIEW_STATUS_CODE {
			get {
				return _ZZVIEW_STATUS_CODE;
			}
			set {
				this._ZZVIEW_STATUS_CODE = value;
			}
		}
		/// <summary>
		/// Read in OnInit; Render passes it to the window, the grid, the print buttons, the panels
		/// and the stage caption.
		/// </summary>
		public string ZZVIEW_STAGEU_CODE {
			get {
				return _ZZVIEW_STAGEU_CODE;
			}
			set {
				this._ZZVIEW_STAGEU_CODE = value;
			}
		}
		public string ZZEventStatus {
			get {
				return _ZZEventStatus;
			}
			set {
				this._ZZEventStatus = value;
			}
		}
		public string ZZEventStage {
			get {
				return _ZZEventStage;
			}
			set {
				this._ZZEventStage = value;
			}
		}
		/// <summary>
		/// Filled from the status store in OnInit and passed to the grid in Render.
		/// </summary>
		public string ZZEventArgs {
			get {
				return _ZZEventArgs;
			}
			set {
				this._ZZEventArgs = value;
			}
		}
		/// <summary>
		/// A non-empty request value is kept; otherwise OnInit takes the language from the
		/// live-data block and passes it to the window.
		/// </summary>
		public string LOGON_LANG {
			get {
				return _LOGON_LANG;
			}
			set {
				this._LOGON_LANG = value;
			}
		}
		public string ATVT_CODE {
			get {
				return _ATVT_CODE;
			}
			set {
				this._ATVT_CODE = value;
			}
		}
		public string DATA_STATUS_CODE {
			get {
				return _DATA_STATUS_CODE;
			}
			set {
				this._DATA_STATUS_CODE = value;
			}
		}
		#endregion
	}
}
