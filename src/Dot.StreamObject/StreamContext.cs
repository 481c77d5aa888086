/*
 * Maps classes whose properties carry AttributeMapping onto SQLite tables and runs parameterized
 * SQL for the screens. Every statement goes through Run. When Writeable is set, Run opens one
 * shared connection and transaction on first use and keeps them until Commit, RollBack or Close;
 * otherwise each call opens and closes its own connection. Select returns rows as VContexts of
 * invariant strings, while the entity methods build SQL by reflection and Condition.ToSQL and fill
 * properties back through Fill. Parameters are named @p0, @p1 and so on by their place in one
 * argument list, so the SQL text and that list must be built in step.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	/// <summary>
	/// The database named by a connectionStrings entry. Writeable: one connection whose writes run in one
	/// transaction that Commit ends; else each read opens and closes its own connection.
	/// </summary>
	public class StreamContext
	{
		private string _ConnectionString;
		/// <summary>
		/// Set only in Writeable mode, and shared by every Run until Close.
		/// </summary>
		private SqliteConnection _Connection;
		/// <summary>
		/// Begun by the first Run after a Commit or RollBack, so each batch of writes gets a fresh
		/// transaction.
		/// </summary>
		private SqliteTransaction _Transaction;
		public bool Writeable = false;

		public StreamContext(string cDbName)
		{
			// An entry name missing from the configuration makes the indexer return null, so the
			// constructor throws.
			_ConnectionString = ConfigurationManager.ConnectionStrings[cDbName].ConnectionString;
		}

		internal void Run(string cSQL, object[] oArgs, Action<IDataRecord> each)
		{
			// The connection must exist before a transaction can begin on it, hence this order.
			if (Writeable && _Connection == null) _Connection = Open();
			if (Writeable && _Transaction == null) _Transaction = _Connection.BeginTransaction();
			SqliteConnection objConnection = Writeable ? _Connection : Open();
			try
			{
				using (SqliteCommand objCommand = new SqliteCommand(cSQL, objConnection, _Transaction))
				{
					// The value at index i binds to @pi, and Param turns DateTime values into text
					// or NULL first.
					for (int i = 0; i < oArgs.Length; i++) objCommand.Parameters.AddWithValue("@p" + i, Param(oArgs[i]));
					// Writes also go through ExecuteReader; their callers pass null for each, and
					// the loop still reads to the end.
					using (IDataReader objReader = objCommand.ExecuteReader())
						while (objReader.Read()) if (each != null) each(objReader);
				}
			}
			finally
			{
				// Only a connection opened for this call is closed here; the shared one stays open
				// for its transaction.
				if (!Writeable) objConnection.Close();
			}
		}

		private SqliteConnection Open()
		{
			SqliteConnection objConnection = new SqliteConnection(_ConnectionString);
			objConnection.Open();
			return objConnection;
		}

		internal List<VContexts> Select(string cSQL, params object[] oArgs)
		{
			List<VContexts> objRows = new List<VContexts>();
			Run(cSQL, oArgs, r =>
			{
				VContexts objRow = new VContexts();
				// Every value becomes an invariant-culture string, with SQL NULL becoming "". When
				// two columns share one name, the later value is kept.
				for (int i = 0; i < r.FieldCount; i++) objRow[r.GetName(i)] = Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture);
				objRows.Add(objRow);
			});
			return objRows;
		}

		/// <summary>The first column of the first row, null when there is none</summary>
		internal string Value(string cSQL, params object[] oArgs)
		{
			VContexts objRow = Select(cSQL, oArgs).FirstOrDefault();
			// A matched row holding SQL NULL yields "", because Select has already converted it,
			// so null means only that no row matched.
			return objRow == null ? null : objRow.Values.First();
		}

		/// <summary>The table's key columns, from its own table info</summary>
		internal List<string> Keys(string cTable)
		{
			// pk is the column's 1-based place in the primary key and 0 for other columns, so this
			// lists the key columns in order. A table with no declared key gives an empty list.
			return Select("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", cTable).Select(v => v["name"]).ToList();
		}

		internal static object Param(object oValue)
		{
			if (!(oValue is DateTime)) return oValue;
			// DateTime.MinValue, the entities' unset date, is stored as NULL. Other dates are
			// stored as year-month-day and 24-hour time to the second, and non-dates pass
			// unchanged.
			return (DateTime)oValue == DateTime.MinValue ? (object)DBNull.Value : ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm:ss");
		}

		private static List<PropertyInfo> Mapped(Type t)
		{
			// Only public properties carrying AttributeMapping take part in any generated SQL.
			return t.GetProperties().Where(p => p.IsDefined(typeof(AttributeMapping), false)).ToList();
		}

		private static AttributeMapping Map(PropertyInfo p)
		{
			return (AttributeMapping)p.GetCustomAttributes(typeof(AttributeMapping), false)[0];
		}

		private static string Table(Type t)
		{
			// Every mapping of an entity names the same table, so the first mapped property
			// supplies it; a type with none throws here.
			return Map(Mapped(t)[0]).TableName;
		}

		private static EntityObject Fill(EntityObject e, IDataRecord r)
		{
			foreach (PropertyInfo p in Mapped(e.GetType()))
			{
				object oValue = r[Map(p).ColumnName];
				// NULL becomes "" for strings and the type's default for value types, such as 0
				// for int or DateTime.MinValue, which Param writes back as NULL.
				if (oValue is DBNull) oValue = p.PropertyType == typeof(string) ? "" : Activator.CreateInstance(p.PropertyType);
				// ChangeType turns the stored value, such as SQLite's 64-bit integer or date text,
				// into the property's type.
				p.SetValue(e, Convert.ChangeType(oValue, p.PropertyType, CultureInfo.InvariantCulture));
			}
			// Marks the entity as read, so a later SaveChanges updates its row instead of
			// inserting one.
			e.Verified = true;
			return e;
		}

		private Condition KeyCondition(EntityObject e)
		{
			Condition objCondition = new Condition();
			// Each key column is paired with the mapped property of that column name and its
			// current value. Changing a key property before saving therefore makes the UPDATE
			// target the row of the new key.
			foreach (string cKey in Keys(Table(e.GetType())))
				objCondition.Equals(cKey, Mapped(e.GetType()).First(p => Map(p).ColumnName == cKey).GetValue(e));
			return objCondition;
		}

		private void Query(Type t, Condition objCondition, string cOrder, int iTop, Action<IDataRecord> each)
		{
			List<object> oArgs = new List<object>();
			string cWhere = objCondition.ToSQL(oArgs);
			// cOrder already begins with a space, and a Top of 0 or less adds no LIMIT.
			Run("SELECT * FROM " + Table(t) + (cWhere == "" ? "" : " WHERE " + cWhere) + cOrder + (iTop > 0 ? " LIMIT " + iTop : ""), oArgs.ToArray(), each);
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve objCriteria)
		{
			List<EntityObject> objEntitys = new List<EntityObject>();
			Query(objCriteria.EntityType, objCriteria.Root, objCriteria.Order, objCriteria.Top,
				r => objEntitys.Add(Fill((EntityObject)Activator.CreateInstance(objCriteria.EntityType), r)));
			return objEntitys;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria)
		{
			return RetrieveEntitys(objCriteria).Cast<T>().ToList();
		}

		/// <summary>The first match, or null</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
		{
			// All matching rows are read before the first is taken; set Top to 1 to read only one
			// row.
			return RetrieveEntitys(objCriteria).FirstOrDefault();
		}

		/// <summary>Reads the row of the entity's key into it; Verified tells whether there was one</summary>
		public void RetrieveEntity(EntityObject e)
		{
			// Cleared first so that it stays false when no row matches, since only Fill sets it.
			e.Verified = false;
			Query(e.GetType(), KeyCondition(e), "", 1, r => Fill(e, r));
		}

		/// <summary>Inserts an entity not Verified, else updates its row by key</summary>
		public void SaveChanges(EntityObject e)
		{
			List<PropertyInfo> objProperties = Mapped(e.GetType());
			// Values and column names come from the same property list in the same order, so
			// column i binds to @pi.
			List<object> oArgs = objProperties.Select(p => p.GetValue(e)).ToList();
			string[] cColumns = objProperties.Select(p => Map(p).ColumnName).ToArray();
			string cSQL;
			if (!e.Verified)
			{
				cSQL = "INSERT INTO " + Table(e.GetType()) + " (" + string.Join(", ", cColumns) + ") VALUES ("
					+ string.Join(", ", cColumns.Select((c, i) => "@p" + i)) + ")";
			}
			else
			{
				// The key terms continue numbering after the SET values: with the 26 mapped
				// columns of BPNRTBMEntity, they take @p26 onward.
				cSQL = "UPDATE " + Table(e.GetType()) + " SET " + string.Join(", ", cColumns.Select((c, i) => c + " = @p" + i))
					+ " WHERE " + KeyCondition(e).ToSQL(oArgs);
			}
			Run(cSQL, oArgs.ToArray(), null);
			// After a successful insert or update, the next save of this entity is an update.
			e.Verified = true;
		}

		public void DeleteEntity(EntityObject e)
		{
			List<object> oArgs = new List<object>();
			Run("DELETE FROM " + Table(e.GetType()) + " WHERE " + KeyCondition(e).ToSQL(oArgs), oArgs.ToArray(), null);
			e.Verified = false;
		}

		public void Commit()
		{
			// Committing leaves the connection open, and the next write begins a new transaction.
			if (_Transaction != null) _Transaction.Commit();
			_Transaction = null;
		}

		public void RollBack()
		{
			if (_Transaction != null) _Transaction.Rollback();
			_Transaction = null;
		}

		/// <summary>Ends the connection; what was not committed is rolled back</summary>
		public void Close()
		{
			// Rolls back first so that nothing left uncommitted is kept; call Commit before Close
			// to keep the writes.
			RollBack();
			if (_Connection != null) _Connection.Close();
			_Connection = null;
		}
	}

	public class CriteriaRetrieve
	{
		internal Type EntityType;
		internal Condition Root = new Condition();
		internal string Order = "";
		/// <summary>Rows at most; 0, no limit</summary>
		public int Top = 0;

		public CriteriaRetrieve(Type t)
		{
			EntityType = t;
		}

		/// <summary>
		/// Returns the same root each time, so repeated calls add to one condition.
		/// </summary>
		public Condition NewCondition()
		{
			return Root;
		}

		public void OrderBy(string cColumn, bool bAsc)
		{
			// For example, OrderBy("BPN_CODE", true) then OrderBy("a.b", false) gives ORDER BY
			// "BPN_CODE" ASC, "a"."b" DESC.
			Order += (Order == "" ? " ORDER BY " : ", ") + Condition.Quote(cColumn) + (bAsc ? " ASC" : " DESC");
		}
	}

	/// <summary>Terms ANDed; the children form one OR group, ANDed with them</summary>
	public class Condition
	{
		/// <summary>
		/// _Terms and _Values stay index-aligned, and each term keeps {0} until ToSQL fills in its
		/// parameter name.
		/// </summary>
		private List<string> _Terms = new List<string>();
		private List<object> _Values = new List<object>();
		private List<Condition> _Conditions = new List<Condition>();

		public void Equals(string cColumn, object oValue)
		{
			Add(cColumn, " = {0}", oValue);
		}

		public void GreaterThan(string cColumn, object oValue)
		{
			Add(cColumn, " > {0}", oValue);
		}

		public void LessThan(string cColumn, object oValue)
		{
			Add(cColumn, " < {0}", oValue);
		}

		/// <summary>The column contains the text; an empty column adds nothing</summary>
		public void Expression(string cColumn, string cText)
		{
			// The text is bound as a parameter and wrapped in % on both sides in SQL, so it
			// matches anywhere in the column.
			if (cColumn.Trim() != "") Add(cColumn, " LIKE '%' || {0} || '%'", cText);
		}

		public Condition NewCondition()
		{
			Condition objCondition = new Condition();
			_Conditions.Add(objCondition);
			return objCondition;
		}

		private void Add(string cColumn, string cOperator, object oValue)
		{
			_Terms.Add(Quote(cColumn) + cOperator);
			_Values.Add(oValue);
		}

		internal static string Quote(string cColumn)
		{
			// The whole name is trimmed, then each dot-separated part is double-quoted with inner
			// quotes doubled: " t.col " becomes "t"."col".
			return string.Join(".", cColumn.Trim().Split('.').Select(c => "\"" + c.Replace("\"", "\"\"") + "\""));
		}

		internal string ToSQL(List<object> oArgs)
		{
			List<string> cTerms = new List<string>();
			for (int i = 0; i < _Terms.Count; i++)
			{
				oArgs.Add(_Values[i]);
				// Numbering continues from what oArgs already holds, so a condition appended after
				// other arguments still binds correctly.
				cTerms.Add(string.Format(_Terms[i], "@p" + (oArgs.Count - 1)));
			}
			List<string> cGroup = _Conditions.Select(c => c.ToSQL(oArgs)).Where(c => c != "").ToList();
			// For example, Equals("A",1) with children Equals("B",2) and Equals("C",3) gives "A" =
			// @p0 AND (("B" = @p1) OR ("C" = @p2)). Children that produce nothing are dropped, and
			// an empty condition gives "".
			if (cGroup.Count > 0) cTerms.Add("((" + string.Join(") OR (", cGroup) + "))");
			return string.Join(" AND ", cTerms);
		}
	}

	/// <summary>Rows of a query text, read one by one</summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _Index = 0;
		public string CommandText = "";
		public int Top = 0;

		public QueryRows(StreamContext objTrans)
		{
			_Trans = objTrans;
		}

		public void Open()
		{
			_Rows.Clear();
			_Index = 0;
			// Runs CommandText with no parameters and copies each row's values into memory, so
			// Open must come before reading; calling it again rereads the rows.
			_Trans.Run(CommandText, new object[0], r =>
			{
				object[] oValues = new object[r.FieldCount];
				r.GetValues(oValues);
				// Every row is still read; Top only limits how many are kept.
				if (Top == 0 || _Rows.Count < Top) _Rows.Add(oValues);
			});
		}

		public bool EOF
		{
			get { return _Index >= _Rows.Count; }
		}

		public void MoveNext()
		{
			_Index++;
		}

		public object this[int i]
		{
			// Reads column i of the current row; check EOF first, because past the end there is no
			// row.
			get { return _Rows[_Index][i]; }
		}

		public void Close()
		{
			_Rows.Clear();
		}
	}

	/// <summary>Rows of a query by column name, each with its PK_DATA</summary>
	public class Wxf
	{
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<VContexts> Rows = new List<VContexts>();
		private VContexts _Row = new VContexts();

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping objAttributeMapping)
		{
			Columns.Add(objAttributeMapping);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new VContexts();
		}

		public object this[string cName]
		{
			// Values are stored as invariant-culture strings, and VContexts turns null into "".
			set { _Row[cName] = Convert.ToString(value, CultureInfo.InvariantCulture); }
		}

		public string PK_DATA
		{
			get { return _Row["PK_DATA"]; }
			set { _Row["PK_DATA"] = value; }
		}

		public void Update()
		{
			// Adds the current row object itself, so AddNew must come before filling the next row,
			// or later sets will change a row already in Rows.
			Rows.Add(_Row);
		}
	}
}
