/*
 * Holds a screen's input components and writes them as an HTML table. Window.OnInit fills each
 * component's Text from the post, and Window.Render calls Render with the view status. Each
 * component writes its own markup through the virtual Render and InputType, receiving whether it
 * is editable and any extra attributes. The subclasses change only the input type or the markup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The form: its components by Index, then the security and audit captions, in rows (NEW_LINE) of
	/// captioned cells (NEW_CELL). In ADDNEW or UPDATE a component is editable when its STATUS_CODE lists
	/// that status; HIDDEN ones are hidden inputs.
	/// </summary>
	public class XForm
	{
		public string UID_CODE = "";
		public string DbName = "";
		private List<AComponent> _Objects = new List<AComponent>();
		/// <summary>
		/// These come after the sorted components, in the order they were added, and each opens a
		/// new cell.
		/// </summary>
		private List<AComponent> _AuthObjects = new List<AComponent>();
		/// <summary>
		/// Each row links DEPEND_NAME to a FIELD_NAME to clear. AddXDepend replaces the whole list.
		/// </summary>
		private List<VContexts> _Depends = new List<VContexts>();

		internal List<AComponent> Objects
		{
			get { return _Objects; }
		}

		public void AddObject(AComponent objComponent)
		{
			_Objects.Add(objComponent);
		}

		public void AuthObject(AComponent objComponent)
		{
			// Forcing NEW_CELL gives every such component its own caption and cell.
			objComponent.NEW_CELL = true;
			_AuthObjects.Add(objComponent);
		}

		public void AddXDepend(List<VContexts> objDepends)
		{
			_Depends = objDepends;
		}

		internal void Render(HtmlTextWriter w, string cStatus, StreamContext objTrans)
		{
			w.Write("<table class=\"ZZForm\"><tr>");
			// OrderBy is stable, so components with equal Index keep the order they were added in.
			foreach (AComponent o in _Objects.OrderBy(o => o.Index).Concat(_AuthObjects))
			{
				// Hidden components skip row and cell handling. They keep the ZZInput class, so
				// ZZPost's clearing blanks them too.
				if (o.STATUS_CODE == "HIDDEN")
				{
					w.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\" class=\"ZZInput\">", o.Name, Window.H(o.Text));
					continue;
				}
				if (o.NEW_LINE) w.Write("<tr>");
				// A component without NEW_CELL is written into the previous cell. A compulsory one
				// gets a bold asterisk.
				if (o.NEW_CELL)
					w.Write("<th>{0}{1}</th><td colspan=\"{2}\" rowspan=\"{3}\">", Window.H(o.Caption), o.Compulsory ? "<b>*</b>" : "", o.COLSPAN, o.ROWSPAN);
				// The row {DEPEND_NAME=COUNTRY, FIELD_NAME=CITY} makes a change to COUNTRY blank
				// CITY. With no matching rows, no onchange is added.
				string cClear = string.Join("", _Depends.Where(d => d["DEPEND_NAME"] == o.Name).Select(d => "this.form['" + d["FIELD_NAME"] + "'].value='';"));
				// A component with STATUS_CODE "ADDNEW,UPDATE" is editable in both statuses. One
				// with "ADDNEW" is readonly under UPDATE, and every component is readonly under
				// VIEW.
				o.Render(w, (cStatus == "ADDNEW" || cStatus == "UPDATE") && ("," + o.STATUS_CODE + ",").Contains("," + cStatus + ","),
					objTrans, cClear == "" ? "" : " onchange=\"" + cClear + "\"");
			}
			w.Write("</table>");
		}
	}

	public class AComponent
	{
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public string STATUS_CODE = "";
		public int Length = 0;
		public int Height = 0;
		public int Decimal_Point = 0;
		public int COLSPAN = 1;
		public int ROWSPAN = 1;
		public int Index = 0;
		public bool Compulsory = false;
		public bool NEW_LINE = false;
		public bool NEW_CELL = false;
		public bool LINE_REVEAL = false;

		internal virtual string InputType
		{
			get { return "text"; }
		}

		internal virtual void Render(HtmlTextWriter w, bool bEditable, StreamContext objTrans, string cAttributes)
		{
			// A Length above 0 sets both the visible width and the maximum characters. Readonly
			// inputs are still posted.
			w.Write("<input type=\"{0}\" name=\"{1}\" value=\"{2}\" class=\"ZZInput\"{3}{4}{5}>", InputType, Name, Window.H(Text),
				Length > 0 ? " size=\"" + Length + "\" maxlength=\"" + Length + "\"" : "", cAttributes, bEditable ? "" : " readonly");
		}
	}

	public class WebTextBox : AComponent
	{
		public string OnBlurEvents = "";
		public string UGET_CODE = "";
		public WebBrowser Browser;

		internal override void Render(HtmlTextWriter w, bool bEditable, StreamContext objTrans, string cAttributes)
		{
			// The handler text is attribute-encoded.
			if (OnBlurEvents != "") cAttributes += " onblur=\"" + Window.H(OnBlurEvents) + "\"";
			if (Browser != null)
			{
				// The datalist id links the input to the list Browser writes just before it;
				// RefreshData reads it through e.list.
				cAttributes += " list=\"lst_" + Name + "\"";
				Browser.Render(w, objTrans, "lst_" + Name);
			}
			base.Render(w, bEditable, objTrans, cAttributes);
		}
	}

	public class WebDateBox : AComponent
	{
		internal override string InputType
		{
			get { return "date"; }
		}
	}

	public class WebFloatBox : AComponent
	{
		internal override string InputType
		{
			get { return "number"; }
		}

		internal override void Render(HtmlTextWriter w, bool bEditable, StreamContext objTrans, string cAttributes)
		{
			// The step is 10 to the power -Decimal_Point: 2 gives "0.01" and 0 gives "1". The
			// invariant culture keeps '.' as the decimal mark.
			base.Render(w, bEditable, objTrans, cAttributes + " step=\"" + Math.Pow(10, -Decimal_Point).ToString(CultureInfo.InvariantCulture) + "\"");
		}
	}

	public class WebCheckBox : AComponent
	{
		internal override void Render(HtmlTextWriter w, bool bEditable, StreamContext objTrans, string cAttributes)
		{
			// A checked box posts "Y", and an unchecked one posts nothing, which XRequest turns
			// into "". When read-only, onclick returns false so it cannot toggle, and cAttributes
			// is dropped.
			w.Write("<input type=\"checkbox\" name=\"{0}\" value=\"Y\" class=\"ZZInput\"{1}{2}>", Name, Text == "Y" ? " checked" : "",
				bEditable ? cAttributes : " onclick=\"return false\"");
		}
	}

	public class WebCaption : AComponent
	{
		internal override void Render(HtmlTextWriter w, bool bEditable, StreamContext objTrans, string cAttributes)
		{
			// This writes text only, so nothing is posted for it.
			w.Write("<span id=\"{0}\">{1}</span>", Name, Window.H(Text));
		}
	}

	public class WebHideBox : AComponent
	{
		public WebHideBox()
		{
			// XForm.Render writes a component with this status as a hidden input.
			STATUS_CODE = "HIDDEN";
		}
	}
}
