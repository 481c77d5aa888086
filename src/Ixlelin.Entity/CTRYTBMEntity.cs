/*
 * Maps the single column CTRY_CODE of CTRYTBM, so an entity read or saved through StreamContext
 * carries only this value.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Country (CTRYTBM)
	/// </summary>
	public class CTRYTBMEntity : EntityObject
	{
		private string _CTRY_CODE = "";

		[AttributeMapping(TableName = "CTRYTBM", ColumnName = "CTRY_CODE")]
		public string CTRY_CODE
		{
			get { return _CTRY_CODE; }
			set { _CTRY_CODE = value; }
		}
	}
}
