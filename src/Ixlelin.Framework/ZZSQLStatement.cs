/*
 * Turns a stored query into runnable SQL. Process loads the query text and parses its column list
 * into mappings. AddXWhereClause calls then add LIKE filters, and Make assembles SQLStatement,
 * which stays "" until Make runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	/// <summary>A stored query (ZZUSQL) of the form SELECT TABLE.COLUMN, ... FROM ... [ORDER BY ...]</summary>
	public class ZZSQLStatement
	{
		public StreamContext Trans;
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		/// <summary>Rows at most; 0, no limit</summary>
		public int Restrict = 0;
		public ZZQLite oZZQLite;

		public void Process(string cUSQL_CODE)
		{
			// Restrict is read here, so it must be set before Process.
			oZZQLite = new ZZQLite(Trans.Value("SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", cUSQL_CODE), Restrict);
		}
	}

	public class ZZQLite
	{
		private string _SQL;
		private int _Restrict;
		private List<string> _Where = new List<string>();
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement = "";

		public ZZQLite(string cSQL, int iRestrict)
		{
			_SQL = cSQL;
			_Restrict = iRestrict;
			// The column list is the text between "SELECT " (7 chars) and the first " FROM ".
			// "SELECT A.ID, A.NAME FROM A" gives (A,ID) and (A,NAME).
			foreach (string cColumn in cSQL.Substring(7, cSQL.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase) - 7).Split(','))
			{
				string[] cNames = cColumn.Trim().Split('.');
				AttributeMappings.Add(new AttributeMapping { TableName = cNames[0], ColumnName = cNames[1], Name = cNames[1] });
			}
		}

		/// <summary>ZZLOOKUP_ANY_COLUMN: any of the ';' columns contains the text; "": the column does. Only the query's columns count.</summary>
		public void AddXWhereClause(string cMode, string cColumns, string cText)
		{
			List<string> cTerms = new List<string>();
			// Mode ZZLOOKUP_ANY_COLUMN with "A.ID;A.NAME" tests both columns.
			foreach (string cColumn in cMode == "ZZLOOKUP_ANY_COLUMN" ? cColumns.Split(';') : new string[] { cColumns })
				if (cText != "" && AttributeMappings.Exists(a => a.TableName + "." + a.ColumnName == cColumn.Trim()))
					cTerms.Add(cColumn.Trim() + " LIKE '%" + cText.Replace("'", "''") + "%'");
			// Terms are joined by OR into one group, and Make joins the groups by AND. Empty text
			// or unknown columns add nothing.
			if (cTerms.Count > 0) _Where.Add("(" + string.Join(" OR ", cTerms) + ")");
		}

		public void Make()
		{
			int i = _SQL.IndexOf(" ORDER BY ", StringComparison.OrdinalIgnoreCase);
			if (i < 0) i = _SQL.Length;
			// "SELECT A.ID FROM A ORDER BY A.ID" with one filter and Restrict 50 becomes "SELECT
			// A.ID FROM A WHERE (A.ID LIKE '%x%') ORDER BY A.ID LIMIT 50".
			SQLStatement = _SQL.Substring(0, i) + (_Where.Count > 0 ? " WHERE " + string.Join(" AND ", _Where) : "")
				+ _SQL.Substring(i) + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
		}
	}
}
