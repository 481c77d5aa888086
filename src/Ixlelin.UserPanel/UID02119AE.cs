/*
 * Holds one BPNRTBM record as a plain entity: each mapped column sits in a string field that
 * starts as "" and is exposed through a property tagged with its table and column name. Beside
 * these mapped properties it carries state that has no mapping: record, stage and function status
 * codes, six security codes, a security right value, and the add and change stamps. The
 * UID02119AUI handler passes an instance to the model and reads one back. It takes the returned
 * Exceptions list and DATA_STATUS_CODE to decide whether the result is committed and shown.
 */
using System;
using System.Collections.Generic;

using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 實體物件
    /// </summary>
    public class UID02119AE : EntityObject
    {

        /// <summary>
        /// Every string field starts as "" rather than null, so a new entity returns empty text
        /// from each getter until a caller assigns something else.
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
        /// <summary>交貨條件</summary>
        private string _DELY_CODE = "";
        private string _CTRY_CODE = "";
        private string _REGN_CODE = "";

        /// <summary>
        /// Starts empty and is a public field, not a property. After each model call the UI handler
        /// commits and adopts the entity only when this list is still empty, and it copies the list
        /// into the view either way.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        /// <summary>關卡狀態</summary>
        private string _DATA_ATVT_CODE = "";
        /// <summary>紀錄狀態</summary>
        private string _DATA_STATUS_CODE = "Unproven";
        /// <summary>功能狀態</summary>
        private string _ATVT_CODE = "";
        /// <summary>加解密的Primary Key 值</summary>
        private string _P_DATA = "";
        /// <summary>
        /// A fresh instance is created per entity, so the Wxf getter returns an object, not null,
        /// unless a caller assigns null.
        /// </summary>
        private Wxf _Wxf = new Wxf();
        /// <summary>
        /// The six security codes have no AttributeMapping, so they are not tied to a BPNRTBM
        /// column by this class.
        /// </summary>
        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        /// <summary>
        /// Starts at 50; like the security codes it carries no column mapping.
        /// </summary>
        private int _USECURITY_RIGHT = 50;
        /// <summary>
        /// Add and change stamps are kept as strings, not DateTime, and are unmapped here.
        /// </summary>
        private string _UZADD_DATE = "";
        private string _UZADD_USER = "";
        private string _UZCHG_DATE = "";
        private string _UZCHG_USER = "";

        /// <summary>
        /// BPN_CODE is the value the UI fills from a PICKUP option string or from saved panel state
        /// before a retrieve, and the one PK_DATA is built from.
        /// </summary>
        [AttributeMapping(TableName = "BPNRTBM", ColumnName = "BPN_CODE")]
        public string BPN_CODE
        {
            // Plain pass-through accessors: no trimming, validation or change tracking happens in
            // any property of this class.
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
        /// <summary>交貨條件</summary>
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
        /// <summary>紀錄狀態</summary>
        public string DATA_STATUS_CODE
        {
            // Starts as "Unproven"; the UI handler adopts a retrieved entity only when the model
            // has set this to "Verified", and it has no column mapping.
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }
        /// <summary>關卡狀態</summary>
        public string DATA_ATVT_CODE
        {
            // This status property and the two that follow hold their values only in memory;
            // nothing here maps them to BPNRTBM.
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }
        /// <summary>功能狀態</summary>
        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
        /// <summary>加解密的Primary Key 值</summary>
        public string P_DATA
        {
            // Stored as given; unlike PK_DATA it is not derived from BPN_CODE.
            get { return _P_DATA; }
            set { this._P_DATA = value; }
        }
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { this._Wxf = value; }
        }
        /// <summary>
        /// Read-only and recomputed on every read from the current BPN_CODE. For BPN_CODE "A01" the
        /// text "BPN_CODE=A01" is passed to ZZGeneral.Base64Encoder. A null BPN_CODE concatenates
        /// as empty, giving "BPN_CODE=".
        /// </summary>
        public string PK_DATA
        {
            get
            {
                return Ixlelin.Framework.Util.ZZGeneral.Base64Encoder("BPN_CODE=" + this.BPN_CODE);
            }
        }
        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }
        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }
        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }
        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }
        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }
        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }
        /// <summary>
        /// An int, unlike the other unmapped members; the default of 50 applies until a caller sets
        /// it.
        /// </summary>
        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }
        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }
        /// <summary>
        /// Change stamps mirror the add stamps: plain strings with no mapping attribute.
        /// </summary>
        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }
        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
    }
}
