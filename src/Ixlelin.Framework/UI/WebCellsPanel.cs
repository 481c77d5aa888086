/*
 * Loads the rows of a stored query into an in-memory table and writes them as a paged HTML grid.
 * OnInit reads the posted page number and AddXWhereClause queues filters. Process must run before
 * Render: it builds the SQL, applies the queued filters, finds which columns are keys, and copies
 * each row into _Wxf along with a PK_DATA key string. Render clamps the page, then writes the
 * hidden page field, the header, the current page's rows and the page links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The grid: the rows of the stored query USQL_CODE, PageSize a page, its page (VIEW_STATUS PAGE) posted
	/// back in NAME_PAGE. In its STATUS_CODE a row posts RETRIEVE;PICKUP with its PK_DATA (WxfLook_Up).
	/// </summary>
	public class WebCellsPanel
	{
		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string STATUS_CODE = "";
		public string DbName = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public string ZZMUKI_EDITION = "";
		public bool IsRender = true;
		public bool WxfLook_Up = false;
		public int PageSize = 15;
		public StreamContext Trans;
		public VContexts VIEW_STATUS = new VContexts();
		/// <summary>
		/// Filters wait here until Process runs; each entry holds mode, columns and text in that
		/// order.
		/// </summary>
		private List<string[]> _Clauses = new List<string[]>();
		private Wxf _Wxf = new Wxf();

		public void OnInit(HttpContext objHttpContext)
		{
			// ZZPage in Window's script sets this field; Render clamps whatever getInteger returns
			// into the valid page range.
			VIEW_STATUS["PAGE"] = ZZGeneral.XRequest(Name + "_PAGE");
		}

		public void AddXWhereClause(string cMode, string cColumns, string cText)
		{
			_Clauses.Add(new string[] { cMode, cColumns, cText });
		}

		public void Process()
		{
			ZZSQLStatement objStatement = new ZZSQLStatement();
			objStatement.Trans = Trans;
			objStatement.UID_CODE = UID_CODE;
			objStatement.Process(USQL_CODE);
			ZZQLite objQLite = objStatement.oZZQLite;
			// Filters must be added before Make, because Make reads them once into SQLStatement.
			foreach (string[] c in _Clauses) objQLite.AddXWhereClause(c[0], c[1], c[2]);
			objQLite.Make();

			ZZCOLUMN objColumn = new ZZCOLUMN();
			objColumn.Trans = Trans;
			// There is one flag per mapping, in query order. The shared objColumn is read right
			// after each getDefault call, and ToList runs the lazy Select immediately.
			List<bool> bKeys = objQLite.AttributeMappings.Select(a => { objColumn.getDefault(a.TableName, a.ColumnName); return objColumn.PK_COLUMN_BIT; }).ToList();
			QueryRows objRows = new QueryRows(Trans);
			objRows.CommandText = objQLite.SQLStatement;
			objRows.Open();
			_Wxf.XDeclareStart();
			// Columns are declared between XDeclareStart and XDeclareFinal before any AddNew.
			foreach (AttributeMapping a in objQLite.AttributeMappings) _Wxf.XDeclare(a);
			_Wxf.XDeclareFinal();
			for (; !objRows.EOF; objRows.MoveNext())
			{
				string cPK_DATA = "";
				_Wxf.AddNew();
				for (int i = 0; i < bKeys.Count; i++)
				{
					_Wxf[objQLite.AttributeMappings[i].Name] = objRows[i];
					// Keys ID=7 and LINE=2 give base64("ID=7")|base64("LINE=2"). A Spliter with
					// DecodeBase64 reads this back, and base64 keeps '|' out of each part.
					if (bKeys[i]) cPK_DATA += (cPK_DATA == "" ? "" : "|") + ZZGeneral.Base64Encoder(objQLite.AttributeMappings[i].ColumnName + "=" + objRows[i]);
				}
				_Wxf.PK_DATA = cPK_DATA;
				_Wxf.Update();
			}
			objRows.Close();
		}

		internal void Render(HtmlTextWriter w, ZZCaptions objCaptions)
		{
			if (!IsRender) return;
			// This is ceiling division: 31 rows at 15 per page gives (31+14)/15 = 3 pages. Zero
			// rows still gives 1 page.
			int iPages = Math.Max(1, (_Wxf.Rows.Count + PageSize - 1) / PageSize);
			// With 3 pages, a posted 0 becomes 1 and a posted 9 becomes 3.
			int iPage = Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), iPages);
			// The commas wrapping both sides stop "ADD" from matching "ADDNEW": STATUS_CODE
			// "VIEW,UPDATE" with view status "VIEW" tests ",VIEW,UPDATE," for ",VIEW,".
			bool bActive = VIEW_STATUS_CODE == "" || ("," + STATUS_CODE + ",").Contains("," + VIEW_STATUS_CODE + ",");
			// This field is written even when the grid is inactive, so the page survives
			// postbacks.
			Window.Hidden(w, Name + "_PAGE", iPage.ToString());
			w.Write("<table class=\"ZZGrid\" id=\"" + Name + "\"><tr>");
			foreach (AttributeMapping a in _Wxf.Columns) w.Write("<th>" + Window.H(objCaptions.Caption(UID_CODE, "lbl_" + a.Name)) + "</th>");
			// Page 2 skips (2-1)*15 = 15 rows.
			foreach (VContexts r in _Wxf.Rows.Skip((iPage - 1) * PageSize).Take(PageSize))
			{
				// The row whose key equals Pointer_Value is highlighted. A click posts status VIEW
				// without clearing inputs and sends PK_DATA as the options.
				w.Write("<tr{0}{1}>", r["PK_DATA"] == Pointer_Value ? " class=\"ZZPointer\"" : "",
					bActive && WxfLook_Up ? " onclick=\"ZZPost('RETRIEVE;PICKUP','VIEW',0,'" + r["PK_DATA"] + "')\"" : "");
				foreach (AttributeMapping a in _Wxf.Columns) w.Write("<td>" + Window.H(r[a.Name]) + "</td>");
			}
			w.Write("</table>");
			// Links appear only when the grid is active and has more than one page; each link
			// calls ZZPage, which posts RETRIEVE;ACTIVETAB.
			for (int i = 1; bActive && iPages > 1 && i <= iPages; i++)
				w.Write(i == iPage ? "<b>{1}</b> " : "<a href=\"javascript:ZZPage('{0}',{1})\">{1}</a> ", Name, i);
		}
	}
}
