using System;
using System.Collections.Generic;

namespace Dot.StreamObject
{
	/// <summary>A row of a table; Verified once read from or saved to the database</summary>
	public class EntityObject
	{
		public bool Verified = false;
	}

	/// <summary>Maps an entity's property to TABLE.COLUMN</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; }
		public string ColumnName { get; set; }
		public string Name { get; set; }
	}

	/// <summary>A rule broken by a field: Logistic is the message code, Refx the value at fault</summary>
	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + " " + cLogistic)
		{
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string cFile, string cText)
		{
			if (IXLELIN_DEBUG_LOG) Error(cFile, cText);
		}

		public static void Error(string cFile, string cText)
		{
			Console.Error.WriteLine(DateTime.Now.ToString("s") + " " + cFile + " " + cText);
		}

		public static void Error(string cFile, Exception e)
		{
			Error(cFile, e.ToString());
		}
	}

	/// <summary>Named values; "" for a name not held</summary>
	public class VContexts : Dictionary<string, string>
	{
		public new string this[string cName]
		{
			get { return getValue(cName); }
			set { base[cName] = value ?? ""; }
		}

		public string getValue(string cName)
		{
			string cValue;
			return TryGetValue(cName, out cValue) ? cValue : "";
		}

		public int getInteger(string cName)
		{
			int iValue;
			int.TryParse(getValue(cName), out iValue);
			return iValue;
		}

		public bool getBoolean(string cName)
		{
			return ",1,Y,YES,TRUE,".Contains("," + getValue(cName).ToUpper() + ",");
		}
	}

	public static class Util
	{
		public static bool IsNullOrEmpty(string cText)
		{
			return string.IsNullOrEmpty(cText);
		}
	}
}
