/*
 * Helpers for request values, configuration and base64, plus Spliter, which parses key strings
 * such as the grid's PK_DATA.
 */
using System;
using System.Configuration;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	public static class ZZGeneral
	{
		/// <summary>The request's posted or query value, "" when none</summary>
		public static string XRequest(string cName)
		{
			HttpRequest objRequest = HttpContext.Current.Request;
			// A posted form value takes precedence over a query-string value of the same name.
			return objRequest.Form[cName] ?? objRequest.QueryString[cName] ?? "";
		}

		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"];
		}

		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}
	}

	/// <summary>Reads NAME=value parts joined by Separator, each part base64 when DecodeBase64</summary>
	public class Spliter
	{
		private string _Text;
		private VContexts _Values = new VContexts();
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64 = false;

		public Spliter(string cText)
		{
			_Text = cText;
		}

		public void Split()
		{
			foreach (string cPart in _Text.Split(Separator))
			{
				// Each part is decoded before the '=' search, so padding '=' in base64 does not
				// confuse it.
				string cText = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
				int i = cText.IndexOf(Separatorb);
				// Parts with no '=' or an empty name are skipped. The value runs from the first
				// '=', so later '=' stay in it.
				if (i > 0) _Values[cText.Substring(0, i)] = cText.Substring(i + 1);
			}
		}

		public string this[string cName]
		{
			get { return _Values[cName]; }
		}
	}
}
