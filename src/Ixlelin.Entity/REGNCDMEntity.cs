/*
 * Holds one region row whose single property, REGN_CODE, is bound by AttributeMapping to the
 * REGNCDM.REGN_CODE column.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Region (REGNCDM)
	/// </summary>
	public class REGNCDMEntity : EntityObject
	{
		private string _REGN_CODE = "";

		[AttributeMapping(TableName = "REGNCDM", ColumnName = "REGN_CODE")]
		public string REGN_CODE
		{
			get { return _REGN_CODE; }
			set { _REGN_CODE = value; }
		}
	}
}
