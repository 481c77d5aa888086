/*
 * Builds and renders a data-entry window for BPNRTBM records, with a form of text boxes, a lookup
 * bar and a paged grid panel. OnInit must run first for each request: it reads request status,
 * opens the StreamContext `Trans` shared by every helper, configures each field control, and wires
 * the form, lookup, grid and panels into one Window. setValue copies control text into the
 * UID02119AE entity, and getValue copies entity values back into the controls. Render then builds
 * the toolbar, turns the lookup text into a where clause on the grid, saves view status for the
 * next request, and writes the Window HTML. The entity, the status store and `Trans` are the state
 * these steps share.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Holds every control as a field, so the same instances configured in OnInit are the ones read
	/// by setValue, filled by getValue and drawn by Render.
	/// </summary>
	public class UID02119AV {
		/// <summary>
		/// Tag passed to ZZTrace so this class's trace lines can be told apart.
		/// </summary>
		private const string ZFILE_NAME = "UID02119AV";
		/// <summary>
		/// Handed to the grid panel as its ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";
		
		/// <summary>
		/// Stays null until OnInit creates it, so no form method can be used before OnInit has run.
		/// </summary>
		private XForm    				oXForm             = null;
		/// <summary>
		/// Created once in OnInit from DbName and then assigned to every helper that touches data,
		/// so they all work through this one context.
		/// </summary>
		private StreamContext			Trans;

		/// <summary>
		/// The instance created here is replaced in OnInit by the panels that dbTab builds for this
		/// UID code.
		/// </summary>
		private WebPanels				objWebPanels				= new WebPanels();
		private XEventArgs				objXEventArgs				= new XEventArgs();
		private ZZDocsPermission		_DocsPermission				= new ZZDocsPermission();

		/// <summary>
		/// Per-request status store filled by its own OnInit from the HttpContext; keys such as
		/// ZZEventArgs and ZZVIEW_STAGEU_CODE are read from it in OnInit and written back to it in
		/// Render.
		/// </summary>
		private XStatus					_STATUS_DATA				= new XStatus();
		private WebLookup				_WebLookup					= new WebLookup();
		private WebOption				_WebOption					= new WebOption();
		private Window					oWindow						= new Window();
		/// <summary>
		/// Replaced in Render by the buttons dbToolbar produces.
		/// </summary>
		private WebBTNS					objWebBTNS					= new WebBTNS();
	
		/// <summary>
		/// Grid of records for query QID02119A; configured in OnInit and filtered and processed in
		/// Render.
		/// </summary>
		private WebCellsPanel			_WebCellsPanel				= new WebCellsPanel();
		private	WebCaption				objBPNRTBM_USECURITY_CODE1			= new WebCaption();
		private	WebCaption				objBPNRTBM_USECURITY_CODE2			= new WebCaption();
		private	WebCaption				objBPNRTBM_USECURITY_CODE3			= new WebCaption();
		private	WebCaption				objBPNRTBM_USECURITY_CODE4			= new WebCaption();
		private	WebCaption				objBPNRTBM_USECURITY_CODE5			= new WebCaption();
		private	WebCaption				objBPNRTBM_USECURITY_CODE6			= new WebCaption();
		private	WebCaption				objBPNRTBM_UZADD_DATE			= new WebCaption();
		private	WebCaption				objBPNRTBM_UZADD_USER			= new WebCaption();
		private	WebCaption				objBPNRTBM_UZCHG_DATE			= new WebCaption();
		private	WebCaption				objBPNRTBM_UZCHG_USER			= new WebCaption();
		private	WebCaption				objBPNRTBM_USECURITY_RIGHT			= new WebCaption();
		private	WebCaption				objBPNRTBM_USTAGE_CODE			= new WebCaption();
		/// <summary>
		/// Hidden box that is given HIDDEN status in OnInit rather than shown as a field.
		/// </summary>
		private	WebHideBox				objDATA_VFS_UXDIR_CODE			= new WebHideBox();
		private	WebCaption				objBPNRTBM_XUID_CODE			= new WebCaption();
		/// <summary>
		/// Collects the controls created for each ZZCDF definition, in the order they are added to
		/// the form.
		/// </summary>
		private	List<AComponent>		_ZZCDFElect					= new List<AComponent>();
		

		/// <summary>
		/// Public so a caller can add errors before Render; Render hands this same list to the
		/// Window.
		/// </summary>
		public	List<LogisticException>	Exceptions					= new List<LogisticException>();
		private string _ATVT_CODE = "";
		private string 		UID_CODE			= "UID02119A";
		private string		_DbName				= "";	
		/// <summary>
		/// Backs the DATA_STATUS_CODE property; the toolbars in Render read the entity's own
		/// DATA_STATUS_CODE, not this field.
		/// </summary>
		private string			_DATA_STATUS_CODE	= "NONE";
		private string			_LOGON_LANG			= "";
		private string 		_ZZLiveBlock		= "";
		private string		_ZZEventOpts		= "";
		private string		_ZZVIEW_STATUS_CODE 		= "";
		private string		_ZZVIEW_STAGEU_CODE 			= "";
		private string			_ZZEventStatus		= "";
		private string			_ZZEventStage		= "";
		private string			_ZZEventArgs		= "";
	
		private string			_ZZLOGON_ID		= "";
		
		
		private XConvert				_Convert			= new XConvert();
		private ZZCaptions				_Captions			= new ZZCaptions();
		
		
		/// <summary>
		/// Record shared by setValue, getValue and Render; replaceable through the Entity property.
		/// </summary>
		private	UID02119AE 		_UID02119AEntity		= new UID02119AE();
		private	WebTextBox				objBPNRTBM_BPN_CODE			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_COMP_CODE			= new WebTextBox();
		private	WebBrowser				objBPNRTBM_COMP_CODEBrw				= new WebBrowser();
		private	WebTextBox				objBPNRTBM_ABBR_NAME			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_ALIAS_NAME			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_BPN_NAME01			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_BPN_ADR01			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_BPN_ADR02			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_BPN_ADR03			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_BPN_ADR04			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_BPN_CONT			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_BPN_TEL			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_CUS_FAX			= new WebTextBox();
		private	WebTextBox				objBPNRTBM_DELY_CODE			= new WebTextBox();
		private	WebBrowser				objBPNRTBM_DELY_CODEBrw				= new WebBrowser();
		private	WebTextBox				objBPNRTBM_CTRY_CODE			= new WebTextBox();
		private	WebBrowser				objBPNRTBM_CTRY_CODEBrw				= new WebBrowser();
		private	WebTextBox				objBPNRTBM_REGN_CODE			= new WebTextBox();
		private	WebBrowser				objBPNRTBM_REGN_CODEBrw				= new WebBrowser();
		
		
		#region Constructor members

		#endregion
		/// <summary>
		/// Copies the 15 editable text boxes into the entity, each passed through
		/// XConvert.ToString. The security and audit captions filled by getValue are not copied
		/// back.
		/// </summary>
		public void setValue() {
			_UID02119AEntity.BPN_CODE	= _Convert.ToString(objBPNRTBM_BPN_CODE.Text);
			// Only on a first load, when the status store reports an empty IsPostBack, can a
			// non-empty lnk_BPNRTBM_BPN_CODE request value override the text box. For example, a
			// link carrying lnk_BPNRTBM_BPN_CODE=A1 opens with BPN_CODE A1, while on a postback
			// the typed value always wins.
			if (_STATUS_DATA["IsPostBack"] == "") {
				if (ZZGeneral.XRequest("lnk_BPNRTBM_BPN_CODE")  != "") {
					_UID02119AEntity.BPN_CODE 		= ZZGeneral.XRequest("lnk_BPNRTBM_BPN_CODE");
				}
			}
			_UID02119AEntity.COMP_CODE		= _Convert.ToString(objBPNRTBM_COMP_CODE.Text);
			_UID02119AEntity.ABBR_NAME		= _Convert.ToString(objBPNRTBM_ABBR_NAME.Text);
			_UID02119AEntity.ALIAS_NAME		= _Convert.ToString(objBPNRTBM_ALIAS_NAME.Text);
			_UID02119AEntity.BPN_NAME01		= _Convert.ToString(objBPNRTBM_BPN_NAME01.Text);
			_UID02119AEntity.BPN_ADR01		= _Convert.ToString(objBPNRTBM_BPN_ADR01.Text);
			_UID02119AEntity.BPN_ADR02		= _Convert.ToString(objBPNRTBM_BPN_ADR02.Text);
			_UID02119AEntity.BPN_ADR03		= _Convert.ToString(objBPNRTBM_BPN_ADR03.Text);
			_UID02119AEntity.BPN_ADR04		= _Convert.ToString(objBPNRTBM_BPN_ADR04.Text);
			_UID02119AEntity.BPN_CONT		= _Convert.ToString(objBPNRTBM_BPN_CONT.Text);
			_UID02119AEntity.BPN_TEL		= _Convert.ToString(objBPNRTBM_BPN_TEL.Text);
			_UID02119AEntity.CUS_FAX		= _Convert.ToString(objBPNRTBM_CUS_FAX.Text);
			_UID02119AEntity.DELY_CODE		= _Convert.ToString(objBPNRTBM_DELY_CODE.Text);
			_UID02119AEntity.CTRY_CODE		= _Convert.ToString(objBPNRTBM_CTRY_CODE.Text);
			_UID02119AEntity.REGN_CODE		= _Convert.ToString(objBPNRTBM_REGN_CODE.Text);
		}
		
		/// <summary>
		/// Reverse of setValue: pushes entity values into the controls, then fills the read-only
		/// security, right and audit captions, which have no matching step in setValue.
		/// </summary>
		public void getValue() {
			// Also stores the code in the panels under key XBPN_CODE for panel UID02119A, so the
			// panels see the current record's code.
			objWebPanels["UID02119A", "XBPN_CODE"] = _Convert.ToString(_UID02119AEntity.BPN_CODE);			objBPNRTBM_BPN_CODE.Text	= _Convert.ToString(_UID02119AEntity.BPN_CODE);
			objBPNRTBM_COMP_CODE.Text	= _Convert.ToString(_UID02119AEntity.COMP_CODE);
			objBPNRTBM_ABBR_NAME.Text	= _Convert.ToString(_UID02119AEntity.ABBR_NAME);
			objBPNRTBM_ALIAS_NAME.Text	= _Convert.ToString(_UID02119AEntity.ALIAS_NAME);
			objBPNRTBM_BPN_NAME01.Text	= _Convert.ToString(_UID02119AEntity.BPN_NAME01);
			objBPNRTBM_BPN_ADR01.Text	= _Convert.ToString(_UID02119AEntity.BPN_ADR01);
			objBPNRTBM_BPN_ADR02.Text	= _Convert.ToString(_UID02119AEntity.BPN_ADR02);
			objBPNRTBM_BPN_ADR03.Text	= _Convert.ToString(_UID02119AEntity.BPN_ADR03);
			objBPNRTBM_BPN_ADR04.Text	= _Convert.ToString(_UID02119AEntity.BPN_ADR04);
			objBPNRTBM_BPN_CONT.Text	= _Convert.ToString(_UID02119AEntity.BPN_CONT);
			objBPNRTBM_BPN_TEL.Text	= _Convert.ToString(_UID02119AEntity.BPN_TEL);
			objBPNRTBM_CUS_FAX.Text	= _Convert.ToString(_UID02119AEntity.CUS_FAX);
			objBPNRTBM_DELY_CODE.Text	= _Convert.ToString(_UID02119AEntity.DELY_CODE);
			objBPNRTBM_CTRY_CODE.Text	= _Convert.ToString(_UID02119AEntity.CTRY_CODE);
			objBPNRTBM_REGN_CODE.Text	= _Convert.ToString(_UID02119AEntity.REGN_CODE);
			// These captions are registered on the form only when the security access check in
			// OnInit passes, but their Text is set here in every case.
			objBPNRTBM_USECURITY_CODE1.Text		=  _UID02119AEntity.USECURITY_CODE1;
			objBPNRTBM_USECURITY_CODE2.Text		=  _UID02119AEntity.USECURITY_CODE2;
			objBPNRTBM_USECURITY_CODE3.Text		=  _UID02119AEntity.USECURITY_CODE3;
			objBPNRTBM_USECURITY_CODE4.Text		=  _UID02119AEntity.USECURITY_CODE4;
			objBPNRTBM_USECURITY_CODE5.Text		=  _UID02119AEntity.USECURITY_CODE5;
			objBPNRTBM_USECURITY_CODE6.Text		=  _UID02119AEntity.USECURITY_CODE6;
			// USECURITY_RIGHT is converted with ToString(), unlike the string fields assigned
			// directly around it.
			objBPNRTBM_USECURITY_RIGHT.Text		=  _UID02119AEntity.USECURITY_RIGHT.ToString();
			objBPNRTBM_UZADD_DATE.Text		=  _UID02119AEntity.UZADD_DATE;
			objBPNRTBM_UZADD_USER.Text		=  _UID02119AEntity.UZADD_USER;
			objBPNRTBM_UZCHG_DATE.Text		=  _UID02119AEntity.UZCHG_DATE;
			objBPNRTBM_UZCHG_USER.Text		=  _UID02119AEntity.UZCHG_USER;
		}

		#region OnInit
		/// <summary>
		/// Order matters: the database name and the status store come first, then Trans, then the
		/// live-block values, then captions, and only after those the controls, form, grid and
		/// Window. Every Caption call below depends on LoadCaption having already run.
		/// </summary>
		public void OnInit(HttpContext objHttpContext) 
		{
			UID_CODE			= "UID02119A";
		
			// Sets DbName through the property so that the StreamContext, captions, lookup, form,
			// grid and Window all receive the same name.
			DbName				= ZZGeneral.DbName();
			_STATUS_DATA.OnInit(objHttpContext);
			// Records this screen's UID code and query code in the status store; the grid later
			// uses the same QID02119A code.
			_STATUS_DATA["ZZXUID_CODE"]	= UID_CODE;	_STATUS_DATA["ZZUSQL_CODE"]	= "QID02119A";

			// Loads the event and view values carried in the status store into this object's
			// properties, where Render later reads them.
			ZZEventOpts	= _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock	= _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG	= _STATUS_DATA["LOGON_LANG"];
			
			ZZEventStatus	= _STATUS_DATA["ZZEventStatus"];
			ZZEventStage	= _STATUS_DATA["ZZEventStage"];
			ZZEventArgs		= _STATUS_DATA["ZZEventArgs"];
			
			ZZVIEW_STATUS_CODE	= _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE		= _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

			// Trans must exist before the helpers below are given it; every later `.Trans =`
			// assignment shares this single instance.
			Trans				= new StreamContext(DbName);
			
			
			ZZTrace.Debug(ZFILE_NAME, "...123456...---"+ZZLiveBlock);

			XLiveManagement XLiveBlocks	= XLiveManagement.getInstance();
			XLiveBlocks.DbName			= DbName;
			
			// The logon id comes from the live block named by ZZLiveBlock and is later used for
			// the security access check.
			ZZLOGON_ID		= XLiveBlocks[ZZLiveBlock].getValue("LOGON_ID");

			// The logon language from the status store wins; the live block is only used when that
			// value is empty.
			if (LOGON_LANG == "") {
				LOGON_LANG	= XLiveBlocks[ZZLiveBlock].getValue("LOGON_LANG");
			}

			_Convert.ZZLiveBlock	= ZZLiveBlock;
			_Convert.Trans			= Trans;
			
			// A fresh ZZCaptions replaces the field instance, gets DbName, and is loaded at the
			// LoadCaption call below before any caption is requested.
			_Captions				= new ZZCaptions();
			_Captions.DbName		= DbName;

			_DocsPermission.Trans	= Trans;
			
			// dbTab builds the panel set for this UID code; those panels replace objWebPanels and
			// are attached to the Window.
			dbTab	objTab			= new dbTab();
			objTab.UID_CODE			= UID_CODE;
			objTab.Trans			= Trans;
			objTab.Create();
			objWebPanels			= objTab.Panels;
			oWindow.AddPanels(objWebPanels);
			
			oWindow.Trans			= Trans;
			oWindow.ZZLiveBlock		= ZZLiveBlock;
			oWindow.LOGON_LANG		= LOGON_LANG;
			
			ZZSetting			objSetting	= new ZZSetting();
			objSetting.Trans						= Trans;
			
			_Captions.LoadCaption();

			// Option list for the quick lookup bar; each entry maps a column name to its caption.
			_WebOption.Name				= "Txt_Quick_Field";
			_WebOption.STATUS_CODE		= "VIEW";					
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			
			// When the ZZLOOKUP_ANY_COLUMN setting is true, an any-column entry is added ahead of
			// the column entries, and the option control's STATUS_CODE changes from VIEW to
			// HIDDEN.
			bool bZZLOOKUP_ANY_COLUMN	= objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (bZZLOOKUP_ANY_COLUMN) {
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN",						_Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE = "HIDDEN";					
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";	
			}
			
			// One entry for each of the 15 editable columns; Render's default any-column list
			// names the same 15 columns.
			_WebOption.Add("BPNRTBM.BPN_CODE",	_Captions.Caption(UID_CODE, "lbl_BPN_CODE"));
			_WebOption.Add("BPNRTBM.COMP_CODE",	_Captions.Caption(UID_CODE, "lbl_COMP_CODE"));
			_WebOption.Add("BPNRTBM.ABBR_NAME",	_Captions.Caption(UID_CODE, "lbl_ABBR_NAME"));
			_WebOption.Add("BPNRTBM.ALIAS_NAME",	_Captions.Caption(UID_CODE, "lbl_ALIAS_NAME"));
			_WebOption.Add("BPNRTBM.BPN_NAME01",	_Captions.Caption(UID_CODE, "lbl_BPN_NAME01"));
			_WebOption.Add("BPNRTBM.BPN_ADR01",	_Captions.Caption(UID_CODE, "lbl_BPN_ADR01"));
			_WebOption.Add("BPNRTBM.BPN_ADR02",	_Captions.Caption(UID_CODE, "lbl_BPN_ADR02"));
			_WebOption.Add("BPNRTBM.BPN_ADR03",	_Captions.Caption(UID_CODE, "lbl_BPN_ADR03"));
			_WebOption.Add("BPNRTBM.BPN_ADR04",	_Captions.Caption(UID_CODE, "lbl_BPN_ADR04"));
			_WebOption.Add("BPNRTBM.BPN_CONT",	_Captions.Caption(UID_CODE, "lbl_BPN_CONT"));
			_WebOption.Add("BPNRTBM.BPN_TEL",	_Captions.Caption(UID_CODE, "lbl_BPN_TEL"));
			_WebOption.Add("BPNRTBM.CUS_FAX",	_Captions.Caption(UID_CODE, "lbl_CUS_FAX"));
			_WebOption.Add("BPNRTBM.DELY_CODE",	_Captions.Caption(UID_CODE, "lbl_DELY_CODE"));
			_WebOption.Add("BPNRTBM.CTRY_CODE",	_Captions.Caption(UID_CODE, "lbl_CTRY_CODE"));
			_WebOption.Add("BPNRTBM.REGN_CODE",	_Captions.Caption(UID_CODE, "lbl_REGN_CODE"));
			// Lookup box using UGET code QDD02119A, with the option list above as its column
			// chooser.
			_WebLookup.UGET_CODE		= "QDD02119A";
			_WebLookup.Trans			= Trans;
			_WebLookup.DbName			= DbName;
			_WebLookup.XWebOption		= _WebOption;
			oWindow.AddLookUp(_WebLookup);
			
			// XOption, XDepend and ZZCDF are each given the UID code and Trans; XDepend and ZZCDF
			// are processed further down.
			XOption		XOPTIONS		= new XOption();
			XOPTIONS.UID_CODE			= UID_CODE;
			XOPTIONS.Trans				= Trans;

			XDepend		objXDepend		= new XDepend();
			objXDepend.UID_CODE			= UID_CODE;
			objXDepend.Trans			= Trans;

			ZZCDF		objZZCDF		= new ZZCDF();
			objZZCDF.UID_CODE			= UID_CODE;
			objZZCDF.Trans				= Trans;

			// The form collects every field control; it is handed to the Window only after all
			// AddObject and AuthObject calls are done.
			oXForm						= new XForm();
			oXForm.UID_CODE				= UID_CODE;

			oXForm.DbName															= DbName;
			
			
			// Each field below follows the same pattern: control name, width, status list,
			// compulsory flag, caption, span, ordering Index and line/cell flags, and then
			// AddObject.
			objBPNRTBM_BPN_CODE.Name			= "Txt_BPNRTBM_BPN_CODE";
			objBPNRTBM_BPN_CODE.OnBlurEvents	= "";
			objBPNRTBM_BPN_CODE.Length			= 8;
			objBPNRTBM_BPN_CODE.Height			= 0;
			objBPNRTBM_BPN_CODE.Decimal_Point	= 0;
			// Unlike the other editable fields, its status list is ADDNEW alone, without UPDATE.
			objBPNRTBM_BPN_CODE.STATUS_CODE		= "ADDNEW";
			objBPNRTBM_BPN_CODE.Compulsory		= true;
			objBPNRTBM_BPN_CODE.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_CODE");
			objBPNRTBM_BPN_CODE.COLSPAN			= 1;
			objBPNRTBM_BPN_CODE.ROWSPAN			= 1;
			// Index values set the field order: 102000 for this code, 103000 for COMP_CODE, up to
			// 126000 for REGN_CODE.
			objBPNRTBM_BPN_CODE.Index			= 102000;
			objBPNRTBM_BPN_CODE.NEW_LINE		= true;
			objBPNRTBM_BPN_CODE.NEW_CELL		= true;
			objBPNRTBM_BPN_CODE.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_CODE);
			objBPNRTBM_COMP_CODE.Name			= "Txt_BPNRTBM_COMP_CODE";
			objBPNRTBM_COMP_CODE.OnBlurEvents	= "";
			objBPNRTBM_COMP_CODE.Length			= 8;
			objBPNRTBM_COMP_CODE.Height			= 0;
			objBPNRTBM_COMP_CODE.Decimal_Point	= 0;
			objBPNRTBM_COMP_CODE.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_COMP_CODE.Compulsory		= false;
			objBPNRTBM_COMP_CODE.Caption			= _Captions.Caption(UID_CODE, "lbl_COMP_CODE");
			objBPNRTBM_COMP_CODE.COLSPAN			= 1;
			objBPNRTBM_COMP_CODE.ROWSPAN			= 1;
			objBPNRTBM_COMP_CODE.Index			= 103000;
			// NEW_LINE false, where BPN_CODE has true: it is the field that does not begin a new
			// line.
			objBPNRTBM_COMP_CODE.NEW_LINE		= false;
			objBPNRTBM_COMP_CODE.NEW_CELL		= true;
			objBPNRTBM_COMP_CODE.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_COMP_CODE);
			// Attaches a browse control whose ACTIVE_FIELD is ZNCOMPTM.COMP_CODE; DELY_CODE,
			// CTRY_CODE and REGN_CODE are wired the same way below.
			objBPNRTBM_COMP_CODE.Browser					= objBPNRTBM_COMP_CODEBrw;
			objBPNRTBM_COMP_CODEBrw.UGET_CODE				= "COMP_CODE";
			objBPNRTBM_COMP_CODEBrw.Data_Viewer				= "";
			objBPNRTBM_COMP_CODEBrw.ACTIVE_FIELD	= "ZNCOMPTM.COMP_CODE";
			// This assignment replaces the empty OnBlurEvents set earlier: leaving the box calls
			// RefreshData with the UGET code, XREF and this control's name.
			objBPNRTBM_COMP_CODE.OnBlurEvents				= "RefreshData('COMP_CODE','XREF','Txt_BPNRTBM_COMP_CODE');";
			objBPNRTBM_COMP_CODE.UGET_CODE					= "COMP_CODE";
			objBPNRTBM_ABBR_NAME.Name			= "Txt_BPNRTBM_ABBR_NAME";
			objBPNRTBM_ABBR_NAME.OnBlurEvents	= "";
			objBPNRTBM_ABBR_NAME.Length			= 12;
			objBPNRTBM_ABBR_NAME.Height			= 0;
			objBPNRTBM_ABBR_NAME.Decimal_Point	= 0;
			objBPNRTBM_ABBR_NAME.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_ABBR_NAME.Compulsory		= true;
			objBPNRTBM_ABBR_NAME.Caption			= _Captions.Caption(UID_CODE, "lbl_ABBR_NAME");
			objBPNRTBM_ABBR_NAME.COLSPAN			= 1;
			objBPNRTBM_ABBR_NAME.ROWSPAN			= 1;
			objBPNRTBM_ABBR_NAME.Index			= 104000;
			objBPNRTBM_ABBR_NAME.NEW_LINE		= true;
			objBPNRTBM_ABBR_NAME.NEW_CELL		= true;
			objBPNRTBM_ABBR_NAME.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_ABBR_NAME);
			objBPNRTBM_ALIAS_NAME.Name			= "Txt_BPNRTBM_ALIAS_NAME";
			objBPNRTBM_ALIAS_NAME.OnBlurEvents	= "";
			objBPNRTBM_ALIAS_NAME.Length			= 20;
			objBPNRTBM_ALIAS_NAME.Height			= 0;
			objBPNRTBM_ALIAS_NAME.Decimal_Point	= 0;
			objBPNRTBM_ALIAS_NAME.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_ALIAS_NAME.Compulsory		= false;
			objBPNRTBM_ALIAS_NAME.Caption			= _Captions.Caption(UID_CODE, "lbl_ALIAS_NAME");
			objBPNRTBM_ALIAS_NAME.COLSPAN			= 1;
			objBPNRTBM_ALIAS_NAME.ROWSPAN			= 1;
			objBPNRTBM_ALIAS_NAME.Index			= 105000;
			objBPNRTBM_ALIAS_NAME.NEW_LINE		= false;
			objBPNRTBM_ALIAS_NAME.NEW_CELL		= true;
			objBPNRTBM_ALIAS_NAME.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_ALIAS_NAME);
			objBPNRTBM_BPN_NAME01.Name			= "Txt_BPNRTBM_BPN_NAME01";
			objBPNRTBM_BPN_NAME01.OnBlurEvents	= "";
			objBPNRTBM_BPN_NAME01.Length			= 40;
			objBPNRTBM_BPN_NAME01.Height			= 0;
			objBPNRTBM_BPN_NAME01.Decimal_Point	= 0;
			objBPNRTBM_BPN_NAME01.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_BPN_NAME01.Compulsory		= true;
			objBPNRTBM_BPN_NAME01.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_NAME01");
			// BPN_NAME01 and the four address lines span 4 columns, while the other fields span 1.
			objBPNRTBM_BPN_NAME01.COLSPAN			= 4;
			objBPNRTBM_BPN_NAME01.ROWSPAN			= 1;
			objBPNRTBM_BPN_NAME01.Index			= 106000;
			objBPNRTBM_BPN_NAME01.NEW_LINE		= true;
			objBPNRTBM_BPN_NAME01.NEW_CELL		= true;
			objBPNRTBM_BPN_NAME01.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_NAME01);
			objBPNRTBM_BPN_ADR01.Name			= "Txt_BPNRTBM_BPN_ADR01";
			objBPNRTBM_BPN_ADR01.OnBlurEvents	= "";
			objBPNRTBM_BPN_ADR01.Length			= 40;
			objBPNRTBM_BPN_ADR01.Height			= 0;
			objBPNRTBM_BPN_ADR01.Decimal_Point	= 0;
			objBPNRTBM_BPN_ADR01.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_BPN_ADR01.Compulsory		= false;
			objBPNRTBM_BPN_ADR01.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_ADR01");
			objBPNRTBM_BPN_ADR01.COLSPAN			= 4;
			objBPNRTBM_BPN_ADR01.ROWSPAN			= 1;
			objBPNRTBM_BPN_ADR01.Index			= 110000;
			objBPNRTBM_BPN_ADR01.NEW_LINE		= true;
			objBPNRTBM_BPN_ADR01.NEW_CELL		= true;
			objBPNRTBM_BPN_ADR01.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_ADR01);
			objBPNRTBM_BPN_ADR02.Name			= "Txt_BPNRTBM_BPN_ADR02";
			objBPNRTBM_BPN_ADR02.OnBlurEvents	= "";
			objBPNRTBM_BPN_ADR02.Length			= 40;
			objBPNRTBM_BPN_ADR02.Height			= 0;
			objBPNRTBM_BPN_ADR02.Decimal_Point	= 0;
			objBPNRTBM_BPN_ADR02.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_BPN_ADR02.Compulsory		= false;
			objBPNRTBM_BPN_ADR02.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_ADR02");
			objBPNRTBM_BPN_ADR02.COLSPAN			= 4;
			objBPNRTBM_BPN_ADR02.ROWSPAN			= 1;
			objBPNRTBM_BPN_ADR02.Index			= 111000;
			objBPNRTBM_BPN_ADR02.NEW_LINE		= true;
			objBPNRTBM_BPN_ADR02.NEW_CELL		= true;
			objBPNRTBM_BPN_ADR02.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_ADR02);
			objBPNRTBM_BPN_ADR03.Name			= "Txt_BPNRTBM_BPN_ADR03";
			objBPNRTBM_BPN_ADR03.OnBlurEvents	= "";
			objBPNRTBM_BPN_ADR03.Length			= 40;
			objBPNRTBM_BPN_ADR03.Height			= 0;
			objBPNRTBM_BPN_ADR03.Decimal_Point	= 0;
			objBPNRTBM_BPN_ADR03.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_BPN_ADR03.Compulsory		= false;
			objBPNRTBM_BPN_ADR03.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_ADR03");
			objBPNRTBM_BPN_ADR03.COLSPAN			= 4;
			objBPNRTBM_BPN_ADR03.ROWSPAN			= 1;
			objBPNRTBM_BPN_ADR03.Index			= 112000;
			objBPNRTBM_BPN_ADR03.NEW_LINE		= true;
			objBPNRTBM_BPN_ADR03.NEW_CELL		= true;
			objBPNRTBM_BPN_ADR03.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_ADR03);
			objBPNRTBM_BPN_ADR04.Name			= "Txt_BPNRTBM_BPN_ADR04";
			objBPNRTBM_BPN_ADR04.OnBlurEvents	= "";
			objBPNRTBM_BPN_ADR04.Length			= 40;
			objBPNRTBM_BPN_ADR04.Height			= 0;
			objBPNRTBM_BPN_ADR04.Decimal_Point	= 0;
			objBPNRTBM_BPN_ADR04.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_BPN_ADR04.Compulsory		= false;
			objBPNRTBM_BPN_ADR04.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_ADR04");
			objBPNRTBM_BPN_ADR04.COLSPAN			= 4;
			objBPNRTBM_BPN_ADR04.ROWSPAN			= 1;
			objBPNRTBM_BPN_ADR04.Index			= 113000;
			objBPNRTBM_BPN_ADR04.NEW_LINE		= true;
			objBPNRTBM_BPN_ADR04.NEW_CELL		= true;
			objBPNRTBM_BPN_ADR04.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_ADR04);
			objBPNRTBM_BPN_CONT.Name			= "Txt_BPNRTBM_BPN_CONT";
			objBPNRTBM_BPN_CONT.OnBlurEvents	= "";
			objBPNRTBM_BPN_CONT.Length			= 20;
			objBPNRTBM_BPN_CONT.Height			= 0;
			objBPNRTBM_BPN_CONT.Decimal_Point	= 0;
			objBPNRTBM_BPN_CONT.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_BPN_CONT.Compulsory		= false;
			objBPNRTBM_BPN_CONT.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_CONT");
			objBPNRTBM_BPN_CONT.COLSPAN			= 1;
			objBPNRTBM_BPN_CONT.ROWSPAN			= 1;
			objBPNRTBM_BPN_CONT.Index			= 114000;
			objBPNRTBM_BPN_CONT.NEW_LINE		= true;
			objBPNRTBM_BPN_CONT.NEW_CELL		= true;
			objBPNRTBM_BPN_CONT.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_CONT);
			objBPNRTBM_BPN_TEL.Name			= "Txt_BPNRTBM_BPN_TEL";
			objBPNRTBM_BPN_TEL.OnBlurEvents	= "";
			objBPNRTBM_BPN_TEL.Length			= 20;
			objBPNRTBM_BPN_TEL.Height			= 0;
			objBPNRTBM_BPN_TEL.Decimal_Point	= 0;
			objBPNRTBM_BPN_TEL.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_BPN_TEL.Compulsory		= false;
			objBPNRTBM_BPN_TEL.Caption			= _Captions.Caption(UID_CODE, "lbl_BPN_TEL");
			objBPNRTBM_BPN_TEL.COLSPAN			= 1;
			objBPNRTBM_BPN_TEL.ROWSPAN			= 1;
			objBPNRTBM_BPN_TEL.Index			= 115000;
			objBPNRTBM_BPN_TEL.NEW_LINE		= false;
			objBPNRTBM_BPN_TEL.NEW_CELL		= true;
			objBPNRTBM_BPN_TEL.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_BPN_TEL);
			objBPNRTBM_CUS_FAX.Name			= "Txt_BPNRTBM_CUS_FAX";
			objBPNRTBM_CUS_FAX.OnBlurEvents	= "";
			objBPNRTBM_CUS_FAX.Length			= 20;
			objBPNRTBM_CUS_FAX.Height			= 0;
			objBPNRTBM_CUS_FAX.Decimal_Point	= 0;
			objBPNRTBM_CUS_FAX.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_CUS_FAX.Compulsory		= false;
			objBPNRTBM_CUS_FAX.Caption			= _Captions.Caption(UID_CODE, "lbl_CUS_FAX");
			objBPNRTBM_CUS_FAX.COLSPAN			= 1;
			objBPNRTBM_CUS_FAX.ROWSPAN			= 1;
			objBPNRTBM_CUS_FAX.Index			= 121000;
			objBPNRTBM_CUS_FAX.NEW_LINE		= true;
			objBPNRTBM_CUS_FAX.NEW_CELL		= true;
			objBPNRTBM_CUS_FAX.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_CUS_FAX);
			objBPNRTBM_DELY_CODE.Name			= "Txt_BPNRTBM_DELY_CODE";
			objBPNRTBM_DELY_CODE.OnBlurEvents	= "";
			objBPNRTBM_DELY_CODE.Length			= 8;
			objBPNRTBM_DELY_CODE.Height			= 0;
			objBPNRTBM_DELY_CODE.Decimal_Point	= 0;
			objBPNRTBM_DELY_CODE.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_DELY_CODE.Compulsory		= false;
			objBPNRTBM_DELY_CODE.Caption			= _Captions.Caption(UID_CODE, "lbl_DELY_CODE");
			objBPNRTBM_DELY_CODE.COLSPAN			= 1;
			objBPNRTBM_DELY_CODE.ROWSPAN			= 1;
			objBPNRTBM_DELY_CODE.Index			= 122000;
			objBPNRTBM_DELY_CODE.NEW_LINE		= false;
			objBPNRTBM_DELY_CODE.NEW_CELL		= true;
			objBPNRTBM_DELY_CODE.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_DELY_CODE);
			objBPNRTBM_DELY_CODE.Browser					= objBPNRTBM_DELY_CODEBrw;
			objBPNRTBM_DELY_CODEBrw.UGET_CODE				= "DELY_CODE";
			objBPNRTBM_DELY_CODEBrw.Data_Viewer				= "";
			objBPNRTBM_DELY_CODEBrw.ACTIVE_FIELD	= "DELYTBM.DELY_CODE";
			objBPNRTBM_DELY_CODE.OnBlurEvents				= "RefreshData('DELY_CODE','XREF','Txt_BPNRTBM_DELY_CODE');";
			objBPNRTBM_DELY_CODE.UGET_CODE					= "DELY_CODE";
			objBPNRTBM_CTRY_CODE.Name			= "Txt_BPNRTBM_CTRY_CODE";
			objBPNRTBM_CTRY_CODE.OnBlurEvents	= "";
			objBPNRTBM_CTRY_CODE.Length			= 8;
			objBPNRTBM_CTRY_CODE.Height			= 0;
			objBPNRTBM_CTRY_CODE.Decimal_Point	= 0;
			objBPNRTBM_CTRY_CODE.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_CTRY_CODE.Compulsory		= false;
			objBPNRTBM_CTRY_CODE.Caption			= _Captions.Caption(UID_CODE, "lbl_CTRY_CODE");
			objBPNRTBM_CTRY_CODE.COLSPAN			= 1;
			objBPNRTBM_CTRY_CODE.ROWSPAN			= 1;
			objBPNRTBM_CTRY_CODE.Index			= 123000;
			objBPNRTBM_CTRY_CODE.NEW_LINE		= true;
			objBPNRTBM_CTRY_CODE.NEW_CELL		= true;
			objBPNRTBM_CTRY_CODE.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_CTRY_CODE);
			objBPNRTBM_CTRY_CODE.Browser					= objBPNRTBM_CTRY_CODEBrw;
			objBPNRTBM_CTRY_CODEBrw.UGET_CODE				= "CTRY_CODE";
			objBPNRTBM_CTRY_CODEBrw.Data_Viewer				= "";
			objBPNRTBM_CTRY_CODEBrw.ACTIVE_FIELD	= "CTRYTBM.CTRY_CODE";
			objBPNRTBM_CTRY_CODE.OnBlurEvents				= "RefreshData('CTRY_CODE','XREF','Txt_BPNRTBM_CTRY_CODE');";
			objBPNRTBM_CTRY_CODE.UGET_CODE					= "CTRY_CODE";
			objBPNRTBM_REGN_CODE.Name			= "Txt_BPNRTBM_REGN_CODE";
			objBPNRTBM_REGN_CODE.OnBlurEvents	= "";
			objBPNRTBM_REGN_CODE.Length			= 8;
			objBPNRTBM_REGN_CODE.Height			= 0;
			objBPNRTBM_REGN_CODE.Decimal_Point	= 0;
			objBPNRTBM_REGN_CODE.STATUS_CODE		= "ADDNEW,UPDATE";
			objBPNRTBM_REGN_CODE.Compulsory		= false;
			objBPNRTBM_REGN_CODE.Caption			= _Captions.Caption(UID_CODE, "lbl_REGN_CODE");
			objBPNRTBM_REGN_CODE.COLSPAN			= 1;
			objBPNRTBM_REGN_CODE.ROWSPAN			= 1;
			objBPNRTBM_REGN_CODE.Index			= 126000;
			objBPNRTBM_REGN_CODE.NEW_LINE		= false;
			objBPNRTBM_REGN_CODE.NEW_CELL		= true;
			objBPNRTBM_REGN_CODE.LINE_REVEAL		= false;
			oXForm.AddObject(objBPNRTBM_REGN_CODE);
			objBPNRTBM_REGN_CODE.Browser					= objBPNRTBM_REGN_CODEBrw;
			objBPNRTBM_REGN_CODEBrw.UGET_CODE				= "REGN_CODE";
			objBPNRTBM_REGN_CODEBrw.Data_Viewer				= "";
			objBPNRTBM_REGN_CODEBrw.ACTIVE_FIELD	= "REGNCDM.REGN_CODE";
			objBPNRTBM_REGN_CODE.OnBlurEvents				= "RefreshData('REGN_CODE','XREF','Txt_BPNRTBM_REGN_CODE');";
			objBPNRTBM_REGN_CODE.UGET_CODE					= "REGN_CODE";
			// Process loads the ZZCDF definitions for this UID code; each one becomes a control
			// that is added after the fixed fields.
			objZZCDF.Process();
			foreach(VContexts xzzcdf in objZZCDF.ZZCDFS) {
				AComponent	objCDF;
				// CDF_TP_CODE picks the control type: D makes a date box, L a check box, N a float
				// box, and any other value, including an empty one, a text box.
				if (xzzcdf.getValue("CDF_TP_CODE") == "D") {
					objCDF	= new WebDateBox();
				} else
				if (xzzcdf.getValue("CDF_TP_CODE") == "L") {
					objCDF	= new WebCheckBox();
				} else
				if (xzzcdf.getValue("CDF_TP_CODE") == "N") {
					objCDF	= new WebFloatBox();
				} else {
					objCDF	= new WebTextBox();
				}
	                // The control name is Txt_CDF_ followed by the CDF code, so it differs from
	                // the fixed Txt_BPNRTBM_ fields.
	                objCDF.Name			= "Txt_CDF_"+xzzcdf.getValue("CDF_CODE");
                objCDF.Length		= xzzcdf.getInteger("CDF_LENGTH");
				objCDF.Height		= 1;
                objCDF.Decimal_Point= xzzcdf.getInteger("DECIMAL_POINT");
                objCDF.STATUS_CODE	= xzzcdf.getValue("STATUS_CODE");
                // The field is compulsory exactly when the definition's COLUMN_NULLABLE is false.
                objCDF.Compulsory	= !xzzcdf.getBoolean("COLUMN_NULLABLE");
                // A non-empty LABEL_ID is looked up through the caption table; otherwise
                // CDF_NAME01 is used as the caption as it stands.
                if (xzzcdf.getValue("LABEL_ID") != "") {
                	objCDF.Caption	= _Captions.Caption(UID_CODE, xzzcdf.getValue("LABEL_ID"));
                } else {
                	objCDF.Caption	= xzzcdf.getValue("CDF_NAME01");
                }
                objCDF.COLSPAN		= 1;
                objCDF.ROWSPAN		= 1;
                // ORDINAL from the definition is the Index, so it decides where this field falls
                // among the fixed fields' 102000 to 126000 values.
                objCDF.Index		= xzzcdf.getInteger("ORDINAL");
                objCDF.NEW_LINE		= true;
                objCDF.NEW_CELL		= true;
                objCDF.LINE_REVEAL	= false;
				_ZZCDFElect.Add(objCDF);				
				oXForm.AddObject(objCDF);
			}

			// The six security codes, the right, the stage and the four audit captions are
			// registered only when AccessRight returns true for SECURITY_CODE for the current
			// logon id.
			if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE")) {
				
				// The captions go in pairs: only the first of each pair sets NEW_LINE true, except
				// USTAGE_CODE, which sets it to false.
				objBPNRTBM_USECURITY_CODE1.NEW_LINE	= true;
				objBPNRTBM_USECURITY_CODE1.Name = "Txt_BPNRTBM_USECURITY_CODE1";
				objBPNRTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				// AuthObject is used for these read-only captions; the editable fields above use
				// AddObject.
				oXForm.AuthObject(objBPNRTBM_USECURITY_CODE1);

				objBPNRTBM_USECURITY_CODE2.Name = "Txt_BPNRTBM_USECURITY_CODE2";
				objBPNRTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(objBPNRTBM_USECURITY_CODE2);

				objBPNRTBM_USECURITY_CODE3.NEW_LINE	= true;
				objBPNRTBM_USECURITY_CODE3.Name = "Txt_BPNRTBM_USECURITY_CODE3";
				objBPNRTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(objBPNRTBM_USECURITY_CODE3);
				
				objBPNRTBM_USECURITY_CODE4.Name = "Txt_BPNRTBM_USECURITY_CODE4";
				objBPNRTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(objBPNRTBM_USECURITY_CODE4);
				
				objBPNRTBM_USECURITY_CODE5.NEW_LINE	= true;
				objBPNRTBM_USECURITY_CODE5.Name = "Txt_BPNRTBM_USECURITY_CODE5";
				objBPNRTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(objBPNRTBM_USECURITY_CODE5);
				
				objBPNRTBM_USECURITY_CODE6.Name = "Txt_BPNRTBM_USECURITY_CODE6";
				objBPNRTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(objBPNRTBM_USECURITY_CODE6);
				
				objBPNRTBM_USECURITY_RIGHT.NEW_LINE	= true;
				objBPNRTBM_USECURITY_RIGHT.Name = "Txt_BPNRTBM_USECURITY_RIGHT";
				objBPNRTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objBPNRTBM_USECURITY_RIGHT);
				
				objBPNRTBM_USTAGE_CODE.NEW_LINE	= false;
				objBPNRTBM_USTAGE_CODE.Name = "Txt_BPNRTBM_USTAGE_CODE";
				objBPNRTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(objBPNRTBM_USTAGE_CODE);
				
				objBPNRTBM_UZADD_DATE.NEW_LINE	= true;
				objBPNRTBM_UZADD_DATE.Name = "Txt_BPNRTBM_UZADD_DATE";
				objBPNRTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(objBPNRTBM_UZADD_DATE);

				objBPNRTBM_UZADD_USER.Name = "Txt_BPNRTBM_UZADD_USER";
				objBPNRTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(objBPNRTBM_UZADD_USER);
				
				objBPNRTBM_UZCHG_DATE.NEW_LINE	= true;
				objBPNRTBM_UZCHG_DATE.Name = "Txt_BPNRTBM_UZCHG_DATE";
				objBPNRTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(objBPNRTBM_UZCHG_DATE);

				objBPNRTBM_UZCHG_USER.Name = "Txt_BPNRTBM_UZCHG_USER";
				objBPNRTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(objBPNRTBM_UZCHG_USER);
			}

			// The hidden box takes Index 102002, which places it between BPN_CODE (102000) and
			// COMP_CODE (103000).
			objDATA_VFS_UXDIR_CODE.Name			= "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption		= _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL		= true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE		= true;
			objDATA_VFS_UXDIR_CODE.Index		= 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE	= "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

			// Its text is fixed to the UID code, and it is registered through AuthObject whatever
			// the outcome of the access check.
			objBPNRTBM_XUID_CODE.NEW_LINE	= true;
			objBPNRTBM_XUID_CODE.Name = "Txt_BPNRTBM_XUID_CODE";
			objBPNRTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			objBPNRTBM_XUID_CODE.Text	= "UID02119A";	oXForm.AuthObject(objBPNRTBM_XUID_CODE);
			_Captions.Caption(UID_CODE, "lbl_XUID_CODE");

			// Dependencies are loaded and added to the form before the form is handed to the
			// Window.
			objXDepend.Process();
			oXForm.AddXDepend(objXDepend.Depends);			

			oWindow.AddWebForm(oXForm);

			// The grid reads query QID02119A in view mode, 15 rows per page.
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name				= "Wxf";
			_WebCellsPanel.UID_CODE			= UID_CODE;
			_WebCellsPanel.USQL_CODE		= "QID02119A";
			_WebCellsPanel.STATUS_CODE		= "VIEW";
			_WebCellsPanel.IsRender			= true;
			_WebCellsPanel.DbName			= DbName;
			_WebCellsPanel.PageSize			= 15;
			
			// The grid's OnInit runs before WxfLook_Up is set, and the grid is added to the Window
			// only if its USQL_CODE is not empty after that call.
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up				= true;
			if (_WebCellsPanel.USQL_CODE != "") {
				oWindow.AddWxfPanel(_WebCellsPanel);
			}
			

			oWindow.DbName	= DbName;
			// The Window's OnInit comes last, after its panels, lookup, form and grid have all
			// been added.
			oWindow.OnInit(objHttpContext);
			
		}
		#endregion
		#region Render
		/// <summary>
		/// Expects OnInit to have run in the same request, since it relies on Trans, the grid and
		/// the Window set up there. The ZZLookup and ZZWebOption values must be set before this
		/// call to filter the grid.
		/// </summary>
		public void Render(HtmlTextWriter objTextWriter)
		{
			// Copies the grid's VIEW_STATUS and the current view stage into panel UID02119A.
			objWebPanels.setValue("UID02119A", "view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02119A", "stage"] = ZZVIEW_STAGEU_CODE;

			// Builds the BASIC toolbar buttons; the set depends on the entity's DATA_STATUS_CODE,
			// so the entity should be filled before Render.
			dbToolbar	objToolbar	= new dbToolbar();
			objToolbar.BTNS_CODE				= "BASIC;";
			objToolbar.UID_CODE					= UID_CODE;
			objToolbar.Trans					= Trans;
			objToolbar.DATA_STATUS_CODE	= _UID02119AEntity.DATA_STATUS_CODE;
			objToolbar.Process();
			objWebBTNS	= objToolbar.XWebBTNS;
			
			// Asks for button codes UID02119A_FUNS and Basic_VFS of class FUNS.
			ZZBTNS		objFUNS	= new ZZBTNS();
			objFUNS.BTNS_CODE					= UID_CODE+"_FUNS;Basic_VFS";
			objFUNS.UID_CODE					= UID_CODE;
			objFUNS.BTN_CLASS_CODE				= "FUNS";
			objFUNS.Trans						= Trans;
			objFUNS.DATA_STATUS_CODE	= _UID02119AEntity.DATA_STATUS_CODE;
			objFUNS.Process();
			if (objFUNS.BTNS != null) {
			}
			
			// Asks for print buttons with codes ADVANCE and UID02119A, filtered by the current
			// view stage.
			ZZBTNS		objPRINT				= new ZZBTNS();
			objPRINT.BTNS_CODE					= "ADVANCE;"+UID_CODE;
			objPRINT.UID_CODE					= UID_CODE;
			objPRINT.BTN_CLASS_CODE				= "PRINT";
			objPRINT.VIEW_STAGEU_CODE				= ZZVIEW_STAGEU_CODE;
			objPRINT.Trans						= Trans;
			objPRINT.DATA_STATUS_CODE	= _UID02119AEntity.DATA_STATUS_CODE;
			objPRINT.Process();
			if (objPRINT.BTNS != null) {
			}
			
			// Only the basic toolbar buttons are handed to the Window here.
			oWindow.AddToolBar(objWebBTNS);

			// The stage caption shows the current view stage code.
			objBPNRTBM_USTAGE_CODE.Text					= ZZVIEW_STAGEU_CODE;

			// Writes the view status and stage back to the status store, which OnInit reads on the
			// next request.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"]	= ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"]		= ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE	= ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE		= ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.Trans						= Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE		= ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs				= ZZEventArgs;
			// Gives the grid the entity's PK_DATA as its pointer value.
			_WebCellsPanel.Pointer_Value = _UID02119AEntity.PK_DATA;
						
			
			// A where clause is added only when both a column choice and a lookup text are
			// present; otherwise the grid is processed unfiltered.
			if (_WebCellsPanel.USQL_CODE != "") {
				if (_WebOption.Text != "" && _WebLookup.Text != "") {
						// Default column list for the any-column choice: each column is prefixed
						// with a semicolon, so it reads ";BPNRTBM.BPN_CODE;BPNRTBM.COMP_CODE;..."
						// with a leading separator.
						string	cDefaultLookupColumnName	= "";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_CODE";
						cDefaultLookupColumnName	+= ";BPNRTBM.COMP_CODE";
						cDefaultLookupColumnName	+= ";BPNRTBM.ABBR_NAME";
						cDefaultLookupColumnName	+= ";BPNRTBM.ALIAS_NAME";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_NAME01";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_ADR01";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_ADR02";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_ADR03";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_ADR04";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_CONT";
						cDefaultLookupColumnName	+= ";BPNRTBM.BPN_TEL";
						cDefaultLookupColumnName	+= ";BPNRTBM.CUS_FAX";
						cDefaultLookupColumnName	+= ";BPNRTBM.DELY_CODE";
						cDefaultLookupColumnName	+= ";BPNRTBM.CTRY_CODE";
						cDefaultLookupColumnName	+= ";BPNRTBM.REGN_CODE";
ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx"+_WebOption.Text);						
						// An option text that already holds a semicolon is taken as a column list
						// and searched in any-column mode as it stands.
						if (_WebOption.Text.IndexOf(";") >= 0) {
							_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
						} else
						if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
							_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", cDefaultLookupColumnName, _WebLookup.Text);
						} else {
							// Any other option text is one column. For example, option
							// BPNRTBM.BPN_NAME01 with lookup ABC gives AddXWhereClause("",
							// "BPNRTBM.BPN_NAME01", "ABC").
							_WebCellsPanel.AddXWhereClause("",_WebOption.Text, _WebLookup.Text);
						}
				}
			}
			
			// Process runs after the where clause is added, so the filter applies to the rows it
			// loads.
			_WebCellsPanel.Process();

			// The Window receives the status store that now holds this request's view values,
			// together with the Exceptions list, before it renders.
			oWindow.WindowsStatus					= _STATUS_DATA;
			oWindow.UID_CODE						= UID_CODE;
			oWindow.Template						= "";
			oWindow.Trans							= Trans;
			oWindow.Exceptions						= Exceptions;
			oWindow.Render(objTextWriter);
		}
		#endregion
		#region Members

		/// <summary>
		/// The record read and written by setValue and getValue; setting it replaces the instance
		/// those methods and Render use.
		/// </summary>
		public	UID02119AE Entity {
			get { return _UID02119AEntity; }
			set { _UID02119AEntity = value; }
		}
		/// <summary>
		/// Pass-through to the lookup box text, which Render uses as the search value.
		/// </summary>
		public	string ZZLookup {
			get { return _WebLookup.Text;  }
			set { _WebLookup.Text		= value; }
		}
		
		/// <summary>
		/// Pass-through to the selected option, which Render uses to choose between single-column
		/// and any-column search.
		/// </summary>
		public	string ZZWebOption {
			get { return _WebOption.Text;  }
			set { _WebOption.Text		= value; }
		}
		
		/// <summary>
		/// Replaced in OnInit, so a value set before OnInit does not survive it.
		/// </summary>
		public	WebPanels ZZPanels {
			get { return objWebPanels;  }
			set { objWebPanels		= value; }
		}
		
		/// <summary>
		/// Set in OnInit from ZZGeneral.DbName; a value set before OnInit is overwritten.
		/// </summary>
		public string DbName
		{
			get { return _DbName; }
			set { _DbName = value; }
		}
		
		/// <summary>
		/// Names the live block from which OnInit reads LOGON_ID and, if needed, LOGON_LANG.
		/// </summary>
		public string ZZLiveBlock 
		{
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}

		public string ZZLOGON_ID 
		{
			get { return _ZZLOGON_ID; }
			set { _ZZLOGON_ID = value; }
		}
		
		
		/// <summary>
		/// This and the following event and view properties are loaded from the status store in
		/// OnInit; Render writes only the two view values back.
		/// </summary>
		public string ZZEventOpts 
		{
			get { return _ZZEventOpts; }
			set { _ZZEventOpts = value; }
		}

		public string ZZVIEW_STATUS_CODE 
		{
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}

		public string ZZVIEW_STAGEU_CODE 
		{
			get { return _ZZVIEW_STAGEU_CODE; }
			set { _ZZVIEW_STAGEU_CODE = value; }
		}

		public string ZZEventStatus 
		{
			get { return _ZZEventStatus; }
			set { _ZZEventStatus = value; }
		}
		
		public string ZZEventStage 
		{
			get { return _ZZEventStage; }
			set { _ZZEventStage = value; }
		}

		public string ZZEventArgs 
		{
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}

		public string LOGON_LANG 
		{
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}

		public string ATVT_CODE 
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		/// <summary>
		/// Separate from the entity's DATA_STATUS_CODE, which the toolbars in Render use.
		/// </summary>
		public string DATA_STATUS_CODE {
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE	= value; }
		}
		#endregion
	}
}
