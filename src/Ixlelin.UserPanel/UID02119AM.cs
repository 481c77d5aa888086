/*
 * Business logic for the UID02119A screen, working on BPNRTBM records keyed by BPN_CODE through a
 * UID02119AE entity that carries field values, an Exceptions list and a DATA_STATUS_CODE.
 * Initialize must run first: it hands Trans, ZZLiveBlock and ZZLOGON_ID to the helper objects that
 * every other method uses. AddNew and Update run Verify, which checks required fields and lookup
 * codes, and stop if it added any exception; Retrieves and Search read records and Delete removes
 * one. Each public operation except Default, Verify and UserDefine first checks a document right
 * through _DocsPermission. Errors are reported by adding LogisticException entries to the entity
 * rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Each operation returns the entity it was given, changed in place, so callers read both data
	/// and errors from the return value.
	/// </summary>
	public class UID02119AM : BLogic
	{
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Supplies per-field defaults in Default; its UID_CODE is set in the constructor and its
		/// context in Initialize.
		/// </summary>
		private ZZDefault           objDefault    = new ZZDefault();
        /// <summary>
        /// Shared by every lookup and save: TABLE_NAME is reassigned before each use, because
        /// Verify points it at ZNCOMPTM, DELYTBM, CTRYTBM or REGNCDM and leaves it there.
        /// </summary>
        private ZZDataPermission    _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Answers the document-level right checks ("ACCESS", "ADDNEW", "UPDATE", "DELETE") made at
        /// the top of the public operations.
        /// </summary>
        private ZZDocsPermission    _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Read only in Retrieves, for the ZZOrderByAsc flag that sets the paging direction.
        /// </summary>
        private ZZSetting           _Setting      = new ZZSetting();
        /// <summary>
        /// Turns entity date values into the strings placed in the UZADD_DATE and UZCHG_DATE
        /// fields.
        /// </summary>
        private XConvert 			_Convert 	= new XConvert();
		/// <summary>
		/// Scratch query state reused across methods; each method builds a new criteria object and
		/// condition, so nothing carries over between calls.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity;
		/// <summary>
		/// Holds the latest lookup result in Verify; only its first element is ever read.
		/// </summary>
		private List<EntityObject> objEntityContainer;
        private Condition objCondition;
		/// <summary>
		/// Tag passed to ZZTrace.Debug so the trace lines from Retrieves name this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02119AM";

		/// <summary>
		/// Only the UID code is set here; the helpers get their transaction and logon context
		/// later, in Initialize.
		/// </summary>
		public UID02119AM()
		{
            objDefault.UID_CODE = "UID02119A";
        }

        /// <summary>
        /// Must be called after this object's Trans, ZZLiveBlock and ZZLOGON_ID are set and before
        /// any other method, since the helpers read those copies rather than the live properties.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock  = this.ZZLiveBlock;
            objDefault.Trans        = this.Trans;
            objDefault.ZZLOGON_ID    = this.ZZLOGON_ID;

            _Convert.ZZLiveBlock    = this.ZZLiveBlock;
            _Convert.Trans          = this.Trans;

            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans       = this.Trans;
            _DataPermission.TABLE_NAME  = "BPNRTBM";
            _DataPermission.ZZLOGON_ID   = this.ZZLOGON_ID;
            // Computes the access rights for BPNRTBM once; AddNew calls it again because Verify
            // may have moved TABLE_NAME to another table.
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans       = this.Trans;

            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;

        }

        #region BusinessLogic - Verify
        /// <summary>
        /// Adds one exception per failed rule and never stops early, so a caller sees every problem
        /// at once. For example, an entity with an empty ABBR_NAME and an unknown CTRY_CODE ends
        /// with two exceptions.
        /// </summary>
        public UID02119AE Verify(UID02119AE _Entity)
        {
            // BPN_CODE is trimmed before the emptiness check, so a code of only spaces counts as
            // missing.
            _Entity.BPN_CODE = _Entity.BPN_CODE.Trim();
			// BPN_CODE, ABBR_NAME and BPN_NAME01 are the required fields; the four code fields
			// below are optional and only checked when filled in.
			if (Util.IsNullOrEmpty(_Entity.BPN_CODE))
			{
				_Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataMiss", ""));
			}

			if (Util.IsNullOrEmpty(_Entity.ABBR_NAME))
			{
				_Entity.Exceptions.Add(new LogisticException("ABBR_NAME", "DataMiss", ""));
			}

			if (Util.IsNullOrEmpty(_Entity.BPN_NAME01))
			{
				_Entity.Exceptions.Add(new LogisticException("BPN_NAME01", "DataMiss", ""));
			}

			// Each optional code must match a row the user may see: the lookup takes at most one
			// row and goes through AccessCondition for that row's table.
			if (!Util.IsNullOrEmpty(_Entity.COMP_CODE))
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCOMPTMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
                // TABLE_NAME has to be set before AccessCondition so the permission terms added to
                // the condition belong to the table being queried.
                _DataPermission.TABLE_NAME = "ZNCOMPTM";
                _DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				// A missing row and a row whose Verified flag is false both give DataNotFd, with
				// the entered code as the exception's value.
				if (objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
				}
				else
				{
					ZNCOMPTMEntity objZNCOMPTMEntity = (ZNCOMPTMEntity)objEntityContainer[0];
					if (objZNCOMPTMEntity.Verified)
					{
						// On success the stored code replaces the entered one, so the entity
						// carries the value exactly as kept in ZNCOMPTM.
						_Entity.COMP_CODE = objZNCOMPTMEntity.COMP_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
					}
				}
			}

			// Same lookup pattern as COMP_CODE, against DELYTBM.
			if (!Util.IsNullOrEmpty(_Entity.DELY_CODE))
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(DELYTBMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("DELY_CODE", _Entity.DELY_CODE);
                _DataPermission.TABLE_NAME = "DELYTBM";
                _DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if (objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("DELY_CODE", "DataNotFd", _Entity.DELY_CODE));
				}
				else
				{
					DELYTBMEntity objDELYTBMEntity = (DELYTBMEntity)objEntityContainer[0];
					if (objDELYTBMEntity.Verified)
					{
						_Entity.DELY_CODE = objDELYTBMEntity.DELY_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("DELY_CODE", "DataNotFd", _Entity.DELY_CODE));
					}
				}
			}

			// Same lookup pattern, against CTRYTBM.
			if (!Util.IsNullOrEmpty(_Entity.CTRY_CODE))
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(CTRYTBMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("CTRY_CODE", _Entity.CTRY_CODE);
                _DataPermission.TABLE_NAME = "CTRYTBM";
                _DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if (objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataNotFd", _Entity.CTRY_CODE));
				}
				else
				{
					CTRYTBMEntity objCTRYTBMEntity = (CTRYTBMEntity)objEntityContainer[0];
					if (objCTRYTBMEntity.Verified)
					{
						_Entity.CTRY_CODE = objCTRYTBMEntity.CTRY_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataNotFd", _Entity.CTRY_CODE));
					}
				}
			}

			// Same lookup pattern, against REGNCDM.
			if (!Util.IsNullOrEmpty(_Entity.REGN_CODE))
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(REGNCDMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("REGN_CODE", _Entity.REGN_CODE);
                _DataPermission.TABLE_NAME = "REGNCDM";
                _DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				
				if (objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("REGN_CODE", "DataNotFd", _Entity.REGN_CODE));
				}
				else
				{
					REGNCDMEntity objREGNCDMEntity = (REGNCDMEntity)objEntityContainer[0];
					if (objREGNCDMEntity.Verified)
					{
						_Entity.REGN_CODE = objREGNCDMEntity.REGN_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("REGN_CODE", "DataNotFd", _Entity.REGN_CODE));
					}
				}
			}
			
			// Returns the same object it received, now carrying any exceptions and the stored
			// forms of the codes.
			return _Entity;
        }

        /// <summary>
        /// The single-entity Verify changes and returns its argument, so the new list holds the
        /// input objects in input order; an empty input gives an empty list.
        /// </summary>
        public List<UID02119AE> Verify(List<UID02119AE> _Entitys)
        {
            List<UID02119AE> _ProcessedEntitys = new List<UID02119AE>();
            foreach(UID02119AE objEntity in _Entitys)
            {
                _ProcessedEntitys.Add(Verify(objEntity));
            }
            return _ProcessedEntitys;
        }
        #endregion
		
		#region BusinessLogic - Default
        /// <summary>
        /// Every field is passed through objDefault.getDefault keyed by its own name together with
        /// its current value, and the result is written back, so whether a filled-in value survives
        /// depends on getDefault.
        /// </summary>
        public UID02119AE Default(UID02119AE _Entity)
        {
			_Entity.BPN_CODE = objDefault.getDefault("BPN_CODE", _Entity.BPN_CODE);
			_Entity.COMP_CODE = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);
			_Entity.ABBR_NAME = objDefault.getDefault("ABBR_NAME", _Entity.ABBR_NAME);
			_Entity.ALIAS_NAME = objDefault.getDefault("ALIAS_NAME", _Entity.ALIAS_NAME);
			_Entity.BPN_NAME01 = objDefault.getDefault("BPN_NAME01", _Entity.BPN_NAME01);
			_Entity.BPN_ADR01 = objDefault.getDefault("BPN_ADR01", _Entity.BPN_ADR01);
			_Entity.BPN_ADR02 = objDefault.getDefault("BPN_ADR02", _Entity.BPN_ADR02);
			_Entity.BPN_ADR03 = objDefault.getDefault("BPN_ADR03", _Entity.BPN_ADR03);
			_Entity.BPN_ADR04 = objDefault.getDefault("BPN_ADR04", _Entity.BPN_ADR04);
			_Entity.BPN_CONT = objDefault.getDefault("BPN_CONT", _Entity.BPN_CONT);
			_Entity.BPN_TEL = objDefault.getDefault("BPN_TEL", _Entity.BPN_TEL);
			_Entity.CUS_FAX = objDefault.getDefault("CUS_FAX", _Entity.CUS_FAX);
			_Entity.DELY_CODE = objDefault.getDefault("DELY_CODE", _Entity.DELY_CODE);
			_Entity.CTRY_CODE = objDefault.getDefault("CTRY_CODE", _Entity.CTRY_CODE);
			_Entity.REGN_CODE = objDefault.getDefault("REGN_CODE", _Entity.REGN_CODE);
			return _Entity;
        }
        /// <summary>
        /// Like the list form of Verify: a new list holding the same objects, each passed through
        /// Default.
        /// </summary>
        public List<UID02119AE> Default(List<UID02119AE> _Entitys)
        {
            List<UID02119AE> _ProcessedEntitys = new List<UID02119AE>();
            foreach(UID02119AE objEntity in _Entitys)
            {
                _ProcessedEntitys.Add(Default(objEntity));
            }
            return _ProcessedEntitys;
        }
        #endregion
		
		#region BusinessLogic - Search
        /// <summary>
        /// Builds a result grid in Wxf from the query QID02119A with three caller-supplied filters,
        /// and stores it on the entity.
        /// </summary>
        public UID02119AE Search(XEventArgs objEventArgs, UID02119AE _Entity)
        {
            // Without the ACCESS right the entity returns with NotAccessRight and no Wxf.
            if (!_DocsPermission.AccessRight("UID02119A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02119A", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objZZSQLStatement        = new ZZSQLStatement();
            objZZSQLStatement.Trans                 = Trans;
            objZZSQLStatement.UID_CODE              = "UID02119A";
            objZZSQLStatement.ZZLiveBlock           = ZZLiveBlock;
            // One row more than objEventArgs.Top is requested, and the same limit is handed to
            // QueryRows below. For example, Top = 50 allows up to 51 rows.
            objZZSQLStatement.Restrict              = objEventArgs.Top + 1;
            objZZSQLStatement.Process("QID02119A");
            ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;

            // The filters come in pairs, T1/V1 to T3/V3 from objEventArgs.Data; Make must run
            // after all three are added, because SQLStatement is read only after it.
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            objZZQLite.Make();

            QueryRows objClientQuery    = new QueryRows(Trans);
            objClientQuery.CommandText  = objZZQLite.SQLStatement;
            objClientQuery.Top          = objZZSQLStatement.Restrict;
            objClientQuery.Open();
			
            // The grid columns are declared from AttributeMappings in their list order, which must
            // match the column order of the query, since rows are filled by position.
            Wxf objWxf = new Wxf();
            objWxf.XDeclareStart();
            foreach(AttributeMapping objAttMap in objZZQLite.AttributeMappings)
            {
                objWxf.XDeclare(objAttMap);
            }
            objWxf.XDeclareFinal();   
            
            // Asked once per column of every row whether that column is a key column.
            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = Trans;
            String Pkdata;
            object data;
            int index;
            // The iterator part runs after each row's body: it stores that row's key string in
            // PK_DATA, commits the row with Update, then moves the cursor.
            for(; !objClientQuery.EOF; objWxf.PK_DATA = Pkdata, objWxf.Update(), objClientQuery.MoveNext())
            {
                Pkdata = "";
                objWxf.AddNew();
                index = 0;
                foreach(AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
                {
                    // Column values are read by ordinal, so index must advance in step with the
                    // mapping loop.
                    data = objClientQuery[index];
                    objWxf[objAttributeMapping.Name] = data;
                    // getDefault loads this table and column's settings into objColumn, and
                    // PK_COLUMN_BIT is read from it straight after.
                    objColumn.getDefault(objAttributeMapping.TableName, objAttributeMapping.ColumnName);
                    if (objColumn.PK_COLUMN_BIT)
                    {
                        if (Pkdata != "")
                        {
                            Pkdata += "|";    
                        }
                        // Each key column adds "COLUMN=value" passed through
                        // ZZGeneral.Base64Encoder, joined with "|". For example, key columns A = 1
                        // and B = x give Encoder("A=1") + "|" + Encoder("B=x"); a row with no key
                        // columns gets "".
                        Pkdata += ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + data);
                    }
                    index++;
                }   
            }       
            objClientQuery.Close();
            _Entity.Wxf = objWxf;
            return _Entity;
        }
        #endregion
		
		#region BusinessLogic - Retrieves
        /// <summary>
        /// Fetches one BPNRTBM record for navigation or lookup, chosen by objEventArgs.UDEF_CODE,
        /// and copies the first row found into the entity.
        /// </summary>
        public UID02119AE Retrieves(XEventArgs objEventArgs, UID02119AE _Entity)
        {  
            if (!_DocsPermission.AccessRight("UID02119A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02119A", "NotAccessRight", ""));
                return _Entity;
            }

            // Top comes from the caller, but only the first row returned is ever used.
            objRetrieveEntity = new CriteriaRetrieve(typeof(BPNRTBMEntity));
            objRetrieveEntity.Top = objEventArgs.Top;
            objCondition = objRetrieveEntity.NewCondition();

            // The direction flag flips every comparison and sort below. With codes A, B, C, the
            // current code B and ascending order, NEXT finds C and PREV finds A; with descending
            // order they swap.
            bool ZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
            string Columns;
            string LOOKUP_DATA;
            switch(objEventArgs.UDEF_CODE)
            {
                case "FIRST" :
                    objRetrieveEntity.OrderBy("BPN_CODE", ZZOrderByAsc);
                    break;
                // LAST sorts against the configured direction, so the first row returned is the
                // final record in that direction.
                case "LAST"  :
                    objRetrieveEntity.OrderBy("BPN_CODE", !ZZOrderByAsc);
                    break;
                case "NEXT"  :
                    // P_DATA, when not empty, takes the place of BPN_CODE as the point to move on
                    // from.
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc)
                        {
                            objCondition.GreaterThan("BPN_CODE", _Entity.BPN_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("BPN_CODE", _Entity.BPN_CODE);
                        }    
                    }
                    else
                    {
                            if (ZZOrderByAsc)
                            {
                                objCondition.GreaterThan("BPN_CODE", _Entity.P_DATA);
                            }
                            else
                            {
                                objCondition.LessThan("BPN_CODE", _Entity.P_DATA);
                            }
                    }
                    objRetrieveEntity.OrderBy("BPN_CODE", ZZOrderByAsc);
                    break;
                // PREV uses the opposite comparison and the reversed sort, so the first row
                // returned is the nearest record before the current one.
                case "PREV"  :

                    if (ZZOrderByAsc)
                    {
					    objCondition.LessThan("BPN_CODE", _Entity.BPN_CODE); 
                    }
                    else
                    {
					    objCondition.GreaterThan("BPN_CODE", _Entity.BPN_CODE); 
                    }

                    objRetrieveEntity.OrderBy("BPN_CODE", !ZZOrderByAsc);
                    break;
                // CANCEL adds no filter and takes the first record in the configured order.
                case "CANCEL"  :
                    objRetrieveEntity.OrderBy("BPN_CODE", ZZOrderByAsc);
                    break;
                case "LOOKUP"         :
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    Columns = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
                    // The trailing ';' means the split always ends with an empty entry. Blank
                    // entries pass the filter below without the IsLookupColumn test and still
                    // reach Expression.
                    Columns = Columns + ";";
                    foreach(string Column in Columns.Split(';'))
                    {
                        // Named columns that do not match a BPNRTBMEntity property are skipped.
                        // For example, "T.ABBR_NAME;XYZ" keeps T.ABBR_NAME and drops XYZ.
                        if (Column.Trim() != "" && !IsLookupColumn(Column))
                        {
                            continue;
                        }
                        // When Data holds more than one entry, each column's expression goes into
                        // its own condition made from objCondition; otherwise the expressions are
                        // added directly to objCondition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition objConditionA;
                            objConditionA = objCondition.NewCondition();
                            objConditionA.Expression(Column, LOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(Column, LOOKUP_DATA);
                        }
                    }
                    objRetrieveEntity.OrderBy("BPN_CODE", ZZOrderByAsc);
                    break;
                // ACTIVETAB and the default case filter on the exact BPN_CODE only when one is
                // given; with an empty code they return the first record in order.
                case "ACTIVETAB" :
                    if (_Entity.BPN_CODE != "")
                    {
                        objCondition.Equals("BPN_CODE", _Entity.BPN_CODE);
                    }
                    objRetrieveEntity.OrderBy("BPN_CODE", ZZOrderByAsc);
                    break;
                default :
                    if (_Entity.BPN_CODE != "")
                    {
                        objCondition.Equals("BPN_CODE", _Entity.BPN_CODE);
                    }
                    objRetrieveEntity.OrderBy("BPN_CODE", ZZOrderByAsc);
                    break;
            }

            // Reset here because Verify may have left TABLE_NAME on another table; the permission
            // terms are merged into whatever condition the switch built.
            _DataPermission.TABLE_NAME = "BPNRTBM";
            _DataPermission.AccessCondition(objCondition);
            List<BPNRTBMEntity> objBPNRTBMEntitys = Trans.RetrieveEntitys<BPNRTBMEntity>(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456..." + "[" + objBPNRTBMEntitys.Count);
            
            // Empty results map to DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST or
            // LAST; LOOKUP and ACTIVETAB return with no exception; CANCEL only sets
            // DATA_STATUS_CODE; any other code leaves the entity as it was.
            if ((objBPNRTBMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "NEXT"))
            {    
                _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if ((objBPNRTBMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "PREV"))
            {    
                _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if ((objBPNRTBMEntitys.Count == 0) && ((objEventArgs.UDEF_CODE == "FIRST") || (objEventArgs.UDEF_CODE == "LAST")))
            {
                _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataBlank", "DataBlank"));
                return _Entity; 
            }
            else if ((objBPNRTBMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "LOOKUP"))
            {
            }
            else if ((objBPNRTBMEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "ACTIVETAB"))
            {
            }
            else if (objBPNRTBMEntitys.Count == 0)
            {
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // Copies the first row into the entity, along with audit dates as strings and the
                // six security codes, then marks it Verified.
                var objBPNRTBMEntity = objBPNRTBMEntitys[0];
				ZZTrace.IXLELIN_DEBUG_LOG = true;
				_Entity.BPN_CODE = objBPNRTBMEntity.BPN_CODE;
				_Entity.COMP_CODE = objBPNRTBMEntity.COMP_CODE;
				_Entity.ABBR_NAME = objBPNRTBMEntity.ABBR_NAME;
				_Entity.ALIAS_NAME = objBPNRTBMEntity.ALIAS_NAME;
				_Entity.BPN_NAME01 = objBPNRTBMEntity.BPN_NAME01;
				_Entity.BPN_ADR01 = objBPNRTBMEntity.BPN_ADR01;
				_Entity.BPN_ADR02 = objBPNRTBMEntity.BPN_ADR02;
				_Entity.BPN_ADR03 = objBPNRTBMEntity.BPN_ADR03;
				_Entity.BPN_ADR04 = objBPNRTBMEntity.BPN_ADR04;
				_Entity.BPN_CONT = objBPNRTBMEntity.BPN_CONT;
				_Entity.BPN_TEL = objBPNRTBMEntity.BPN_TEL;
				_Entity.CUS_FAX = objBPNRTBMEntity.CUS_FAX;
				_Entity.DELY_CODE = objBPNRTBMEntity.DELY_CODE;
				_Entity.CTRY_CODE = objBPNRTBMEntity.CTRY_CODE;
				_Entity.REGN_CODE = objBPNRTBMEntity.REGN_CODE;
				_Entity.UZADD_DATE = _Convert.ToDateTimeString( objBPNRTBMEntity.ZADD_DATE );
				_Entity.UZADD_USER = objBPNRTBMEntity.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString( objBPNRTBMEntity.ZCHG_DATE );
				_Entity.UZCHG_USER = objBPNRTBMEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1 = objBPNRTBMEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = objBPNRTBMEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = objBPNRTBMEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = objBPNRTBMEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = objBPNRTBMEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = objBPNRTBMEntity.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE = "Verified";
            }
            
            return _Entity;
        }
        #endregion
		
		#region BusinessLogic - AddNew
        /// <summary>
        /// Inserts a new BPNRTBM record. It stops at the first failure: missing right, any Verify
        /// exception, or a code that already exists.
        /// </summary>
        public UID02119AE AddNew(UID02119AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02119A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02119A", "NotAddnewRight", ""));
                return _Entity;
            }
			
			// ATVT_CODE is set before Verify runs, so the entity carries it during verification.
			_Entity.ATVT_CODE = "ADDNEW";
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            BPNRTBMEntity objBPNRTBMEntity = new BPNRTBMEntity();
            ZZHDKeyLib objZZHDKeyLib = new ZZHDKeyLib();
            objZZHDKeyLib.Trans = Trans;

			// The existence check loads by key alone, without the data-permission condition, so a
			// code held by a record the user cannot see still gives DataExist.
			objBPNRTBMEntity.BPN_CODE = _Entity.BPN_CODE;
            Trans.RetrieveEntity(objBPNRTBMEntity);
            if (objBPNRTBMEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataExist", _Entity.BPN_CODE));
                return _Entity;
            }

            // Sets only the creation stamp; ZCHG_DATE and ZCHG_USER are left as the new entity has
            // them.
            objBPNRTBMEntity.ZADD_DATE = DateTime.Now;
            objBPNRTBMEntity.ZADD_USER = ZZLOGON_ID;
            // DataAccessRight is run again for BPNRTBM so ACCESS_AUTH holds that table's security
            // values; Verify may have moved TABLE_NAME elsewhere.
            _DataPermission.TABLE_NAME = "BPNRTBM";
            _DataPermission.DataAccessRight();
            objBPNRTBMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objBPNRTBMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objBPNRTBMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objBPNRTBMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objBPNRTBMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objBPNRTBMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objBPNRTBMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			// The audit and security fields are echoed back to the caller before the save.
			_Entity.UZADD_DATE = _Convert.ToDateTimeString( objBPNRTBMEntity.ZADD_DATE );
			_Entity.UZADD_USER = objBPNRTBMEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString( objBPNRTBMEntity.ZCHG_DATE );
			_Entity.UZCHG_USER = objBPNRTBMEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = objBPNRTBMEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objBPNRTBMEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objBPNRTBMEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objBPNRTBMEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objBPNRTBMEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objBPNRTBMEntity.ZSECURITY_CODE6;

			// BPN_CODE is written again together with the rest of the business fields; after
			// Verify it holds the trimmed code.
			objBPNRTBMEntity.BPN_CODE = _Entity.BPN_CODE;
			objBPNRTBMEntity.COMP_CODE = _Entity.COMP_CODE;
			objBPNRTBMEntity.ABBR_NAME = _Entity.ABBR_NAME;
			objBPNRTBMEntity.ALIAS_NAME = _Entity.ALIAS_NAME;
			objBPNRTBMEntity.BPN_NAME01 = _Entity.BPN_NAME01;
			objBPNRTBMEntity.BPN_ADR01 = _Entity.BPN_ADR01;
			objBPNRTBMEntity.BPN_ADR02 = _Entity.BPN_ADR02;
			objBPNRTBMEntity.BPN_ADR03 = _Entity.BPN_ADR03;
			objBPNRTBMEntity.BPN_ADR04 = _Entity.BPN_ADR04;
			objBPNRTBMEntity.BPN_CONT = _Entity.BPN_CONT;
			objBPNRTBMEntity.BPN_TEL = _Entity.BPN_TEL;
			objBPNRTBMEntity.CUS_FAX = _Entity.CUS_FAX;
			objBPNRTBMEntity.DELY_CODE = _Entity.DELY_CODE;
			objBPNRTBMEntity.CTRY_CODE = _Entity.CTRY_CODE;
			objBPNRTBMEntity.REGN_CODE = _Entity.REGN_CODE;
			
            // Only after a successful save is the entity marked Verified.
            Trans.SaveChanges(objBPNRTBMEntity);            

            _Entity.DATA_STATUS_CODE = "Verified";
            
            return _Entity;
        }
        #endregion
		
		#region BusinessLogic - Update
        /// <summary>
        /// Overwrites the business fields of an existing BPNRTBM record and updates its change
        /// stamp; the creation stamp and security codes are left alone.
        /// </summary>
        public UID02119AE Update(UID02119AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02119A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02119A", "NotUpdateRight", ""));
                return _Entity;
            }

			_Entity.ATVT_CODE = "UPDATE";

            // This check runs before Verify, which also reports an empty BPN_CODE after trimming,
            // so both checks can add DataMiss.
            if (_Entity.BPN_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataMiss", ""));
            }
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

			// The record is found through UpdateCondition, so a row the user may not update counts
			// the same as a missing one.
			objRetrieveEntity = new CriteriaRetrieve(typeof(BPNRTBMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("BPN_CODE", _Entity.BPN_CODE); 
            _DataPermission.TABLE_NAME = "BPNRTBM";
            _DataPermission.UpdateCondition(objCondition);
			EntityObject objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);

            // A null result and a row whose Verified flag is false both give DataNotFd.
            if (objEntityObject != null)
            {

                BPNRTBMEntity objBPNRTBMEntity = (BPNRTBMEntity)objEntityObject;

                if (objBPNRTBMEntity.Verified)
                {					
                    // ZCHG_DATE and ZCHG_USER are set before SaveChanges, so the values echoed
                    // back below include this change.
                    objBPNRTBMEntity.ZCHG_DATE = System.DateTime.Now;
                    objBPNRTBMEntity.ZCHG_USER = ZZLOGON_ID;
					objBPNRTBMEntity.BPN_CODE = _Entity.BPN_CODE;
					objBPNRTBMEntity.COMP_CODE = _Entity.COMP_CODE;
					objBPNRTBMEntity.ABBR_NAME = _Entity.ABBR_NAME;
					objBPNRTBMEntity.ALIAS_NAME = _Entity.ALIAS_NAME;
					objBPNRTBMEntity.BPN_NAME01 = _Entity.BPN_NAME01;
					objBPNRTBMEntity.BPN_ADR01 = _Entity.BPN_ADR01;
					objBPNRTBMEntity.BPN_ADR02 = _Entity.BPN_ADR02;
					objBPNRTBMEntity.BPN_ADR03 = _Entity.BPN_ADR03;
					objBPNRTBMEntity.BPN_ADR04 = _Entity.BPN_ADR04;
					objBPNRTBMEntity.BPN_CONT = _Entity.BPN_CONT;
					objBPNRTBMEntity.BPN_TEL = _Entity.BPN_TEL;
					objBPNRTBMEntity.CUS_FAX = _Entity.CUS_FAX;
					objBPNRTBMEntity.DELY_CODE = _Entity.DELY_CODE;
					objBPNRTBMEntity.CTRY_CODE = _Entity.CTRY_CODE;
					objBPNRTBMEntity.REGN_CODE = _Entity.REGN_CODE;
                    Trans.SaveChanges(objBPNRTBMEntity);
					// The echoed audit and security values come from the stored record, not from
					// what the caller sent.
					_Entity.UZADD_DATE = _Convert.ToDateTimeString( objBPNRTBMEntity.ZADD_DATE );
					_Entity.UZADD_USER = objBPNRTBMEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString( objBPNRTBMEntity.ZCHG_DATE );
					_Entity.UZCHG_USER = objBPNRTBMEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = objBPNRTBMEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = objBPNRTBMEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = objBPNRTBMEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = objBPNRTBMEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = objBPNRTBMEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = objBPNRTBMEntity.ZSECURITY_CODE6;

                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataNotFd", ""));
                }
            }
            else
            {   
                _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataNotFd", ""));
            }

            return _Entity;       
        }
        #endregion
		
		#region BusinessLogic - Delete
        /// <summary>
        /// Deletes one BPNRTBM record by BPN_CODE, without running Verify.
        /// </summary>
        public UID02119AE Delete(UID02119AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02119A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02119A", "NotDeleteRight", ""));
                return _Entity;
            }
			
			_Entity.ATVT_CODE = "DELETE";

            // Only an exactly empty code is rejected here; the code is not trimmed first.
            if (_Entity.BPN_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataMiss", ""));
				return _Entity;
            }

			objRetrieveEntity = new CriteriaRetrieve(typeof(BPNRTBMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("BPN_CODE", _Entity.BPN_CODE); 
            _DataPermission.TABLE_NAME = "BPNRTBM";
            // DeleteCondition limits the match to rows the user may delete, so a row outside those
            // rights gives DataNotFd.
            _DataPermission.DeleteCondition(objCondition);
			EntityObject objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);

            // As in Update, a null result or a row whose Verified flag is false both give
            // DataNotFd.
            if (objEntityObject != null)
            {
                if (objEntityObject.Verified)
                {
                    Trans.DeleteEntity(objEntityObject);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("BPN_CODE", "DataNotFd", ""));
            }

            return _Entity;        
        }
        #endregion
		
        #region BusinessLogic - UserDefine
        /// <summary>
        /// Returns the entity untouched; objEventArgs is not read.
        /// </summary>
        public UID02119AE UserDefine(XEventArgs objEventArgs, UID02119AE _Entity)
        {   

			return _Entity;
        }
        #endregion

        /// <summary>
        /// Keeps a lookup column only when the text after its first '.' names a public instance
        /// property of BPNRTBMEntity, ignoring case.
        /// </summary>
        private static bool IsLookupColumn(string column)
        {
            // For example, " t.abbr_name " is trimmed, IndexOf gives 1, and Substring(2) leaves
            // "abbr_name"; with no dot, IndexOf gives -1 and the whole trimmed name is kept. With
            // two dots only the first prefix is removed, so "a.b.c" leaves "b.c".
            string name = column.Trim().Substring(column.Trim().IndexOf('.') + 1);
            return typeof(BPNRTBMEntity).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null;
        }
		
	}
}
