/*
 * Hosts the page handler in-process against a throwaway SQLite database and plays the browser's
 * part. The constructor points the app domain at the web root, makes a new temp directory as
 * DataDirectory and runs the SQL script into ixlelin.db there. Open builds an HttpContext for one
 * GET and returns the handler's output; Post scrapes a page's form values, overlays the given ones
 * and reopens with all of them as the query; Click finds a toolbar button's ZZPost arguments and
 * posts them. The static readers pull values, messages and grid codes out of the HTML with regular
 * expressions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Mono.Data.Sqlite;
using Xunit;
using Ixlelin.UserPanel;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace UID02119A.Tests
{
	/// <summary>
	/// A fresh database from the SQL script, the web root's web.config, and the page as the handler serves it:
	/// Open sends a first request, Post sends back a page's fields as the browser does, with the event's.
	/// </summary>
	public class Screen
	{
		/// <summary>
		/// Resolved from the test binary's directory up to the source web root, which holds
		/// web.config and App_Data.
		/// </summary>
		private static readonly string Web = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src/DOT-Web/"));
		private string _Db;

		public Screen()
		{
			AppDomain.CurrentDomain.SetData(".appPath", Web);
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
			// A GUID-named directory for each Screen keeps every test's database apart.
			string cDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(cDir);
			AppDomain.CurrentDomain.SetData("DataDirectory", cDir);
			_Db = cDir + "ixlelin.db";
			Sql(File.ReadAllText(Web + "App_Data/ixlelin.sql"));
			// Gives HttpContext.Current a value between construction and the first Open.
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
		}

		/// <summary>Runs the SQL; the first value it reads</summary>
		public string Sql(string cSQL)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + _Db))
			{
				c.Open();
				// ExecuteScalar runs the whole script and returns the first column of the first
				// row; Convert.ToString turns null or DBNull into "".
				return Convert.ToString(new SqliteCommand(cSQL, c).ExecuteScalar());
			}
		}

		public string Open(string cQuery)
		{
			StringWriter w = new StringWriter();
			// Every field goes on the query string of a GET, so Post's values reach the handler
			// that way.
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02119A.aspx", cQuery), new HttpResponse(w));
			new UID02119AUI().ProcessRequest(HttpContext.Current);
			return w.ToString();
		}

		/// <summary>The page's inputs, checked boxes and selects, then the NAME=value fields given</summary>
		public string Post(string cPage, params string[] cFields)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			// Matches only inputs with type, name and value in this order; buttons and unchecked
			// checkboxes are skipped as a browser skips them, and values are HTML-decoded.
			foreach (Match m in Regex.Matches(cPage, "<input (?:type=\"(\\w+)\" )?name=\"([^\"]+)\" value=\"([^\"]*)\"([^>]*)>"))
				if (m.Groups[1].Value != "button" && (m.Groups[1].Value != "checkbox" || m.Groups[4].Value.Contains(" checked")))
					f[m.Groups[2].Value] = HttpUtility.HtmlDecode(m.Groups[3].Value);
			foreach (Match m in Regex.Matches(cPage, "<select name=\"([^\"]+)\">(.*?)</select>"))
			{
				// A select sends its selected option, else its first option, as a browser does.
				Match o = Regex.Match(m.Groups[2].Value, "value=\"([^\"]*)\" selected");
				f[m.Groups[1].Value] = (o.Success ? o : Regex.Match(m.Groups[2].Value, "value=\"([^\"]*)\"")).Groups[1].Value;
			}
			// Given fields override scraped ones; splitting at the first '=' lets a value hold
			// '=', so "A=b=c" sets A to "b=c".
			foreach (string c in cFields)
				f[c.Substring(0, c.IndexOf('='))] = c.Substring(c.IndexOf('=') + 1);
			return Open(string.Join("&", f.Select(p => p.Key + "=" + HttpUtility.UrlEncode(p.Value))));
		}

		/// <summary>Posts the toolbar button's event</summary>
		public string Click(string cPage, string cButton, params string[] cFields)
		{
			// Captures event, status and a one-digit flag from the button's ZZPost call, e.g.
			// ZZPost('RETRIEVE;PICKUP','VIEW',0,...) gives RETRIEVE;PICKUP, VIEW and 0.
			Match m = Regex.Match(cPage, "name=\"btn_" + cButton + "\" value=\"[^\"]*\" onclick=\"ZZPost\\('([^']*)','([^']*)',(\\d)");
			Assert.True(m.Success, cButton + " is not on the toolbar");
			// Flag 1 blanks every ZZInput field before posting; the caller's fields come later and
			// win.
			IEnumerable<string> cCleared = m.Groups[3].Value == "1"
				? Regex.Matches(cPage, "name=\"([^\"]+)\" value=\"[^\"]*\" class=\"ZZInput\"").Cast<Match>().Select(i => i.Groups[1].Value + "=")
				: new string[0];
			// Order counts: cleared fields first, then the event, then the caller's fields, so the
			// caller can override any of them.
			return Post(cPage, cCleared.Concat(new[] { "ZZEventArgs=" + m.Groups[1].Value, "ZZEventStatus=" + m.Groups[2].Value }).Concat(cFields).ToArray());
		}

		public static string Value(string cPage, string cName)
		{
			// Takes the first match only; when there is none the failed group yields "".
			return HttpUtility.HtmlDecode(Regex.Match(cPage, "name=\"" + cName + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}

		public static string[] Messages(string cPage)
		{
			return Regex.Matches(cPage, "<div class=\"ZZMsg\">([^<]*)</div>").Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
		}

		/// <summary>The partner codes the grid lists</summary>
		public static string[] Grid(string cPage)
		{
			// Takes each row's first cell when it is a plain td, so header rows with th are not
			// listed.
			return Regex.Matches(cPage, "<tr[^>]*><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}
	}
}
