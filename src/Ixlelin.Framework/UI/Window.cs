/*
 * Builds the whole HTML page of a screen from the parts attached through the Add methods. OnInit
 * copies posted values into the form's components and the lookup. Render then writes the head with
 * inline style and script, the status fields, the panel state, the tabs, the toolbar, the lookup,
 * the messages, the form and the optional grid, in that order. OnInit and Render use _Form and
 * _LookUp without checks, so AddWebForm and AddLookUp must be called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The page of a screen: one form posting the hidden event fields that ZZPost sets (ZZEventArgs,
	/// ZZEventOpts, ZZEventStatus), the status fields, the panels, the tab, toolbar, lookup, messages,
	/// form and grid.
	/// </summary>
	public class Window
	{
		private const string STYLE = "body{font-family:sans-serif;font-size:14px}.ZZTab{display:inline-block;border:1px solid #889;"
			+ "border-bottom:0;padding:4px 16px;background:#dde}.ZZToolBar,.ZZLookUp{margin:6px 0}.ZZMsg{color:#b00}"
			+ ".ZZForm th{text-align:right;font-weight:normal}.ZZForm b{color:#b00}.ZZGrid{border-collapse:collapse;margin:8px 0}"
			+ ".ZZGrid td,.ZZGrid th{border:1px solid #ccc;padding:2px 6px}.ZZGrid tr[onclick]{cursor:pointer}.ZZPointer{background:#ffd}";
		/// <summary>
		/// ZZPost sets the event fields, using "" when there are no options. When c is truthy it
		/// first blanks every ZZInput and unchecks checkboxes. RefreshData colours an input pink
		/// when it has a value that matches none of its datalist's options.
		/// </summary>
		private const string SCRIPT = "function ZZPost(a,s,c,o){var f=document.forms[0];if(c)f.querySelectorAll('.ZZInput').forEach("
			+ "function(e){if(e.type=='checkbox')e.checked=false;else e.value=''});f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;"
			+ "f.ZZEventOpts.value=o||'';f.submit()}"
			+ "function ZZPage(n,p){document.forms[0][n+'_PAGE'].value=p;ZZPost('RETRIEVE;ACTIVETAB','VIEW',0)}"
			+ "function RefreshData(u,m,n){var e=document.forms[0][n],l=e.list,k=!e.value;"
			+ "for(var i=0;l&&i<l.options.length;i++)k=k||l.options[i].value==e.value;e.style.background=k?'':'#fcc'}";

		public StreamContext Trans;
		public string DbName = "";
		public string ZZLiveBlock = "";
		public string LOGON_LANG = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string UID_CODE = "";
		/// <summary>"": the plain layout</summary>
		public string Template = "";
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private WebPanels _Panels = new WebPanels();
		private WebLookup _LookUp;
		private XForm _Form;
		private WebCellsPanel _WxfPanel;
		private WebBTNS _ToolBar = new WebBTNS();

		/// <summary>
		/// Convert.ToString turns null into "", so every caller gets encoded text; Window's writers
		/// and the other UI classes use this for text and attribute values.
		/// </summary>
		internal static string H(object oText)
		{
			return HttpUtility.HtmlEncode(Convert.ToString(oText));
		}

		internal static void Hidden(HtmlTextWriter w, string cName, string cValue)
		{
			// Only the value is encoded; names come from code.
			w.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", cName, H(cValue));
		}

		public void AddPanels(WebPanels objPanels)
		{
			_Panels = objPanels;
		}

		public void AddLookUp(WebLookup objLookUp)
		{
			_LookUp = objLookUp;
		}

		public void AddWebForm(XForm objForm)
		{
			_Form = objForm;
		}

		public void AddWxfPanel(WebCellsPanel objWxfPanel)
		{
			_WxfPanel = objWxfPanel;
		}

		public void AddToolBar(WebBTNS objBTNS)
		{
			_ToolBar = objBTNS;
		}

		/// <summary>Fills the form's inputs, the lookup and its option with the posted values</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			// Each component's Text is replaced, becoming "" when the post lacks its name.
			foreach (AComponent o in _Form.Objects) o.Text = ZZGeneral.XRequest(o.Name);
			_LookUp.Text = ZZGeneral.XRequest(_LookUp.Name);
			_LookUp.XWebOption.Text = ZZGeneral.XRequest(_LookUp.XWebOption.Name);
		}

		public void Render(HtmlTextWriter w)
		{
			ZZCaptions objCaptions = new ZZCaptions();
			objCaptions.DbName = DbName;
			objCaptions.LoadCaption();

			w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + H(objCaptions.Caption(UID_CODE, "lbl_" + UID_CODE))
				+ "</title><style>" + STYLE + "</style><script>" + SCRIPT + "</script></head><body><form method=\"post\">");
			// This is set before the fields are written, so the next request posts "1".
			WindowsStatus["IsPostBack"] = "1";
			// ZZEvent fields are always written empty, so an event is not repeated unless ZZPost
			// sets it again; other fields echo their values.
			foreach (KeyValuePair<string, string> s in WindowsStatus) Hidden(w, s.Key, s.Key.StartsWith("ZZEvent") ? "" : s.Value);
			// Panel values round-trip through this one hidden field.
			Hidden(w, "ZZPanels", WebPanels.Encode(_Panels.Values));
			// There is one tab per distinct prefix before the first '.': keys "MAIN.A", "MAIN.B"
			// and "DETAIL.X" give the tabs MAIN and DETAIL.
			foreach (string cPanel in _Panels.Values.Keys.Select(k => k.Split('.')[0]).Distinct())
				w.Write("<div class=\"ZZTab\">" + H(objCaptions.Caption(UID_CODE, "lbl_" + cPanel)) + "</div>");
			// The toolbar gets "VIEW" when no view status is set.
			_ToolBar.Render(w, VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE);
			_LookUp.Render(w, objCaptions.Caption(UID_CODE, "lbl_LOOKUP"));
			// Each message is the caption of lbl_Name, then the caption of Logistic, plus Refx in
			// parentheses when it is non-empty and differs from Logistic; the whole text is
			// encoded.
			foreach (LogisticException e in Exceptions)
				w.Write("<div class=\"ZZMsg\">" + H(objCaptions.Caption(UID_CODE, "lbl_" + e.Name) + ": " + objCaptions.Caption(UID_CODE, e.Logistic)
					+ (e.Refx != "" && e.Refx != e.Logistic ? " (" + e.Refx + ")" : "")) + "</div>");
			_Form.Render(w, VIEW_STATUS_CODE, Trans);
			// The grid is optional, unlike the form and the lookup.
			if (_WxfPanel != null) _WxfPanel.Render(w, objCaptions);
			w.Write("</form></body></html>");
		}
	}
}
