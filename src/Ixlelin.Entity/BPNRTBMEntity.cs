/*
 * Maps the business partner table BPNRTBM for StreamContext. Each public property with
 * AttributeMapping is one column, read by reflection to build the INSERT, UPDATE, SELECT and
 * DELETE text and to fill rows back. New instances are not Verified, so their first SaveChanges
 * inserts; after a read or save, later saves update by key. Backing fields start at "",
 * DateTime.MinValue or 0, so an unset date is stored as NULL, and a NULL read back restores these
 * same defaults.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Business partner (BPNRTBM)
	/// </summary>
	public class BPNRTBMEntity : EntityObject
	{
		/// <summary>
		/// Every string field starts as "" rather than null, which is also what Fill sets when the
		/// column is NULL.
		/// </summary>
		private string _BPN_CODE = "";
		private string _COMP_CODE = "";
		private string _ABBR_NAME = "";
		private string _ALIAS_NAME = "";
		private string _BPN_NAME01 = "";
		private string _BPN_ADR01 = "";
		private string _BPN_ADR02 = "";
		private string _BPN_ADR03 = "";
		private string _BPN_ADR04 = "";
		private string _BPN_CONT = "";
		private string _BPN_TEL = "";
		private string _CUS_FAX = "";
		private string _DELY_CODE = "";
		private string _CTRY_CODE = "";
		private string _REGN_CODE = "";
		/// <summary>
		/// MinValue means no date: Param stores it as NULL, and Fill reads NULL back as MinValue.
		/// </summary>
		private DateTime _ZADD_DATE = DateTime.MinValue;
		private string _ZADD_USER = "";
		private DateTime _ZCHG_DATE = DateTime.MinValue;
		private string _ZCHG_USER = "";
		private string _ZSECURITY_CODE1 = "";
		private string _ZSECURITY_CODE2 = "";
		private string _ZSECURITY_CODE3 = "";
		private string _ZSECURITY_CODE4 = "";
		private string _ZSECURITY_CODE5 = "";
		private string _ZSECURITY_CODE6 = "";
		/// <summary>
		/// Fill sets 0 when the column is NULL.
		/// </summary>
		private int _ZSECURITY_RIGHT = 0;

		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_CODE")]
		public string BPN_CODE
		{
			get { return _BPN_CODE; }
			set { _BPN_CODE = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "COMP_CODE")]
		public string COMP_CODE
		{
			get { return _COMP_CODE; }
			set { _COMP_CODE = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ABBR_NAME")]
		public string ABBR_NAME
		{
			get { return _ABBR_NAME; }
			set { _ABBR_NAME = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ALIAS_NAME")]
		public string ALIAS_NAME
		{
			get { return _ALIAS_NAME; }
			set { _ALIAS_NAME = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_NAME01")]
		public string BPN_NAME01
		{
			get { return _BPN_NAME01; }
			set { _BPN_NAME01 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_ADR01")]
		public string BPN_ADR01
		{
			get { return _BPN_ADR01; }
			set { _BPN_ADR01 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_ADR02")]
		public string BPN_ADR02
		{
			get { return _BPN_ADR02; }
			set { _BPN_ADR02 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_ADR03")]
		public string BPN_ADR03
		{
			get { return _BPN_ADR03; }
			set { _BPN_ADR03 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_ADR04")]
		public string BPN_ADR04
		{
			get { return _BPN_ADR04; }
			set { _BPN_ADR04 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_CONT")]
		public string BPN_CONT
		{
			get { return _BPN_CONT; }
			set { _BPN_CONT = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_TEL")]
		public string BPN_TEL
		{
			get { return _BPN_TEL; }
			set { _BPN_TEL = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "CUS_FAX")]
		public string CUS_FAX
		{
			get { return _CUS_FAX; }
			set { _CUS_FAX = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "DELY_CODE")]
		public string DELY_CODE
		{
			get { return _DELY_CODE; }
			set { _DELY_CODE = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "CTRY_CODE")]
		public string CTRY_CODE
		{
			get { return _CTRY_CODE; }
			set { _CTRY_CODE = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "REGN_CODE")]
		public string REGN_CODE
		{
			get { return _REGN_CODE; }
			set { _REGN_CODE = value; }
		}
		/// <summary>
		/// Converted from the stored text by Convert.ChangeType with the invariant culture, and
		/// written back as text to the second.
		/// </summary>
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			get { return _ZADD_DATE; }
			set { _ZADD_DATE = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZADD_USER")]
		public string ZADD_USER
		{
			get { return _ZADD_USER; }
			set { _ZADD_USER = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get { return _ZCHG_DATE; }
			set { _ZCHG_DATE = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER
		{
			get { return _ZCHG_USER; }
			set { _ZCHG_USER = value; }
		}
		/// <summary>
		/// ZZDataPermission.AccessCondition adds an equality term on ZSECURITY_CODE1 to 6 for each
		/// code set in the user's ZZDATARIGHT row, so these columns are what that data-permission
		/// filter compares.
		/// </summary>
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1
		{
			get { return _ZSECURITY_CODE1; }
			set { _ZSECURITY_CODE1 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2
		{
			get { return _ZSECURITY_CODE2; }
			set { _ZSECURITY_CODE2 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3
		{
			get { return _ZSECURITY_CODE3; }
			set { _ZSECURITY_CODE3 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4
		{
			get { return _ZSECURITY_CODE4; }
			set { _ZSECURITY_CODE4 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5
		{
			get { return _ZSECURITY_CODE5; }
			set { _ZSECURITY_CODE5 = value; }
		}
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6
		{
			get { return _ZSECURITY_CODE6; }
			set { _ZSECURITY_CODE6 = value; }
		}
		/// <summary>
		/// The stored integer is converted to int by ChangeType, and NULL reads as 0.
		/// </summary>
		[AttributeMapping(TableName = "BPNRTBM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT
		{
			get { return _ZSECURITY_RIGHT; }
			set { _ZSECURITY_RIGHT = value; }
		}
	}
}
