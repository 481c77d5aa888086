/*
 * Renders the screen controls as HTML and carries their posted state. Shown values pass through
 * Window.H, and buttons post through the page's ZZPost script with an event string that
 * BaseAction.Process routes. WebPanels packs panel values into one query-string-encoded hidden
 * field and unpacks them on the next request, and WebBTNS renders rows of ZZBTNS filtered by the
 * current view status.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	/// <summary>The code list of a text box: the values of its ACTIVE_FIELD (TABLE.COLUMN)</summary>
	public class WebBrowser
	{
		public string UGET_CODE = "";
		public string Data_Viewer = "";
		public string ACTIVE_FIELD = "";

		internal void Render(HtmlTextWriter w, StreamContext objTrans, string cId)
		{
			w.Write("<datalist id=\"" + cId + "\">");
			// One query lists the distinct values of TABLE.COLUMN, sorted by that column, taking
			// the table name from the part before the first dot.
			foreach (VContexts v in objTrans.Select("SELECT DISTINCT " + ACTIVE_FIELD + " AS CODE FROM " + ACTIVE_FIELD.Split('.')[0] + " ORDER BY 1"))
				w.Write("<option value=\"" + Window.H(v["CODE"]) + "\">");
			w.Write("</datalist>");
		}
	}

	/// <summary>The lookup box: its option (the column), the text and the button posting RETRIEVE;LOOKUP</summary>
	public class WebLookup
	{
		public string Name = "Txt_Quick_Search";
		public string UGET_CODE = "";
		public string DbName = "";
		public string Text = "";
		public StreamContext Trans;
		public WebOption XWebOption;

		internal void Render(HtmlTextWriter w, string cCaption)
		{
			w.Write("<div class=\"ZZLookUp\">");
			XWebOption.Render(w);
			// The button posts RETRIEVE;LOOKUP, which BaseAction.Process sends to OnRetrieve with
			// the code LOOKUP.
			w.Write("<input name=\"{0}\" value=\"{1}\"><input type=\"button\" value=\"{2}\" onclick=\"ZZPost('RETRIEVE;LOOKUP','VIEW',0)\"></div>",
				Name, Window.H(Text), Window.H(cCaption));
		}
	}

	/// <summary>A choice of values; HIDDEN posts its first value</summary>
	public class WebOption
	{
		public string Name = "";
		public string STATUS_CODE = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string Text = "";
		private List<string[]> _Options = new List<string[]>();

		public void Add(string cValue, string cCaption)
		{
			_Options.Add(new string[] { cValue, cCaption });
		}

		internal void Render(HtmlTextWriter w)
		{
			if (STATUS_CODE == "HIDDEN")
			{
				// With no options added, the hidden field posts an empty value.
				Window.Hidden(w, Name, _Options.Count > 0 ? _Options[0][0] : "");
				return;
			}
			w.Write("<select name=\"" + Name + "\">");
			foreach (string[] o in _Options)
				w.Write("<option value=\"{0}\"{1}>{2}</option>", Window.H(o[0]), o[0] == Text ? " selected" : "", Window.H(o[1]));
			w.Write("</select>");
		}
	}

	/// <summary>Values by panel and key, posted back in the hidden field ZZPanels</summary>
	public class WebPanels
	{
		internal VContexts Values = new VContexts();

		public string this[string cPanel, string cKey]
		{
			// Keys join panel and key with a dot, so panel "A" and key "B" share the entry "A.B".
			get { return Values[cPanel + "." + cKey]; }
			set { Values[cPanel + "." + cKey] = value; }
		}

		public void setValue(string cPanel, string cKey, VContexts objValues)
		{
			this[cPanel, cKey] = Encode(objValues);
		}

		public VContexts getVContexts(string cPanel, string cKey)
		{
			return Decode(this[cPanel, cKey]);
		}

		internal static string Encode(VContexts objValues)
		{
			// Both names and values are URL-encoded so that & and = inside them survive: a value
			// x&y is written x%26y.
			return string.Join("&", objValues.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)));
		}

		internal static VContexts Decode(string cText)
		{
			VContexts objValues = new VContexts();
			NameValueCollection objText = HttpUtility.ParseQueryString(cText);
			// ParseQueryString gives a null key for parts without '=', and those parts are
			// skipped.
			foreach (string cKey in objText.AllKeys.Where(k => k != null)) objValues[cKey] = objText[cKey];
			return objValues;
		}
	}

	/// <summary>Buttons (rows of ZZBTNS), each shown in the view statuses its VIEW_STATUS_CODE lists</summary>
	public class WebBTNS : List<VContexts>
	{
		internal void Render(HtmlTextWriter w, string cStatus)
		{
			w.Write("<div class=\"ZZToolBar\">");
			// Both the list and the status are wrapped in commas so that only whole entries match:
			// status EDIT matches VIEW,EDIT, but ED does not.
			foreach (VContexts b in this.Where(b => ("," + b["VIEW_STATUS_CODE"] + ",").Contains("," + cStatus + ",")))
				w.Write("<input type=\"button\" name=\"btn_{0}\" value=\"{1}\" onclick=\"ZZPost('{2}','{3}',{4})\">",
					b["BTN_CODE"], Window.H(b["CAPTION"]), b["EVENT_ARGS"], b["EVENT_STATUS"], b.getInteger("CLEAR_INPUTS"));
			w.Write("</div>");
		}
	}
}
