/*
 * Handles the UID02119A page's actions by passing one UID02119AE entity between a UID02119AV view
 * and a UID02119AM model. OnInit must run first: it initializes the view and copies its database
 * name, event arguments and status into the base class. Process then opens a writeable
 * StreamContext, hands it to the model, initializes the model and calls base.Process, and the
 * action overrides run inside that call. Each action sends the view's entity to the model and
 * commits or adopts the returned entity only under a condition: an empty Exceptions list, or
 * "Verified" status for a retrieve. It always copies the returned exceptions back into the view.
 * Any thrown exception is recorded in the view, the transaction is rolled back, and it is always
 * closed. Render reads the view's values before drawing it.
 */
using System;
using System.Web;

using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 用戶介面邏輯處理
    /// </summary>
    public class UID02119AUI : Ixlelin.Framework.Business.BaseAction
    {
        /// <summary>
        /// 檔名 Filename
        /// </summary>
        const string ZFILE_NAME = "UID02119AC";
        const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// One instance is shared by OnRetrieve and OnUserDef. It carries the defined code, lookup
        /// data and column names to the model, so values set by an earlier call stay in it unless
        /// they are overwritten.
        /// </summary>
        private Ixlelin.Framework.Business.XEventArgs
            _XEventArgs = new Ixlelin.Framework.Business.XEventArgs();
        /// <summary>
        /// The model gets its transaction and live block only in Process, so its action methods
        /// rely on Process having run Initialize first.
        /// </summary>
        private UID02119AM _UID02119AM = new UID02119AM();

        private Ixlelin.Framework.UI.WebLookup objWebLookup = new Ixlelin.Framework.UI.WebLookup();
        private Ixlelin.Framework.UI.WebOption objWebOption = new Ixlelin.Framework.UI.WebOption();

        /// <summary>
        /// Only its VIEW_STATUS is touched here, restored from panel state on ACTIVETAB.
        /// </summary>
        private Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel = new Ixlelin.Framework.UI.WebCellsPanel();
        private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();

        /// <summary>
        /// The view owns the current entity, the saved per-panel state (ZZPanels), the event status
        /// and stage, and the exception list shown to the user.
        /// </summary>
        private UID02119AV _UID02119AV = new UID02119AV();

        public UID02119AUI()
        {
        }

        /// <summary>
        /// cDefined_Code chooses how the search criteria are gathered. LOOKUP fills lookup data and
        /// a column, PICKUP takes the key from the option string, and ACTIVETAB restores saved
        /// panel state. Any other code, such as "NEXT" from OnDelete, reaches the model with the
        /// view's entity unchanged.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;

            UID02119AE ue = this._UID02119AV.Entity;

            if (cDefined_Code == "LOOKUP")
            {
                // An empty web option falls to the else branch and searches BPN_CODE. A named
                // option other than ZZLOOKUP_ANY_COLUMN is passed as the single column name.
                if (this._UID02119AV.ZZWebOption != "")
                {
                    if (this._UID02119AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        this._XEventArgs.Data["LOOKUP_DATA"] = this._UID02119AV.ZZLookup;
                        this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = this._UID02119AV.ZZWebOption;

                        // Saving the lookup text and column under "UID02119A" lets a later
                        // ACTIVETAB call restore them.
                        this._UID02119AV.ZZPanels["UID02119A", "lookup"] = this._UID02119AV.ZZLookup;
                        this._UID02119AV.ZZPanels["UID02119A", "column"] = this._UID02119AV.ZZWebOption;
                    }
                    else
                    {
                        // For ZZLOOKUP_ANY_COLUMN the column list is built with a leading ';' on
                        // each entry, giving
                        // ";BPNRTBM.BPN_CODE;BPNRTBM.COMP_CODE;…;BPNRTBM.REGN_CODE" across 15
                        // columns. The panel stores the marker instead of the list, so a restore
                        // re-enters this branch.
                        string cDefaultLookupColumnName = "";

                        cDefaultLookupColumnName += ";BPNRTBM.BPN_CODE";
                        cDefaultLookupColumnName += ";BPNRTBM.COMP_CODE";
                        cDefaultLookupColumnName += ";BPNRTBM.ABBR_NAME";
                        cDefaultLookupColumnName += ";BPNRTBM.ALIAS_NAME";
                        cDefaultLookupColumnName += ";BPNRTBM.BPN_NAME01";

                        cDefaultLookupColumnName += ";BPNRTBM.BPN_ADR01";
                        cDefaultLookupColumnName += ";BPNRTBM.BPN_ADR02";
                        cDefaultLookupColumnName += ";BPNRTBM.BPN_ADR03";
                        cDefaultLookupColumnName += ";BPNRTBM.BPN_ADR04";
                        cDefaultLookupColumnName += ";BPNRTBM.BPN_CONT";

                        cDefaultLookupColumnName += ";BPNRTBM.BPN_TEL";
                        cDefaultLookupColumnName += ";BPNRTBM.CUS_FAX";
                        cDefaultLookupColumnName += ";BPNRTBM.DELY_CODE";
                        cDefaultLookupColumnName += ";BPNRTBM.CTRY_CODE";
                        cDefaultLookupColumnName += ";BPNRTBM.REGN_CODE";
   
                        this._XEventArgs.Data["LOOKUP_DATA"] = this._UID02119AV.ZZLookup;
                        this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cDefaultLookupColumnName;

                        this._UID02119AV.ZZPanels["UID02119A", "lookup"] = this._UID02119AV.ZZLookup;
                        this._UID02119AV.ZZPanels["UID02119A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    this._XEventArgs.Data["LOOKUP_DATA"] = this._UID02119AV.ZZLookup;
                    this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "BPN_CODE";

                    this._UID02119AV.ZZPanels["UID02119A", "lookup"] = this._UID02119AV.ZZLookup;
                    this._UID02119AV.ZZPanels["UID02119A", "column"] = "BPN_CODE";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts is split on '|' into entries and on '=' into key and value, with
                // DecodeBase64 set. Only the BPN_CODE entry is used, and that key=value shape is
                // the text PK_DATA builds before encoding.
                Spliter objSpliter;

                objSpliter = new Spliter(this._UID02119AV.ZZEventOpts);
                objSpliter.Separator = '|';
                objSpliter.Separatorb = '=';
                objSpliter.DecodeBase64 = true;

                objSpliter.Split();

    	        ue.BPN_CODE = objSpliter["BPN_CODE"];
    	    }
    	    else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores the lookup, column, stage, view status and key saved under "UID02119A",
                // so the retrieve below repeats the panel's last search.
                this._UID02119AV.ZZLookup = this._UID02119AV.ZZPanels["UID02119A", "lookup"];
                this._UID02119AV.ZZWebOption = this._UID02119AV.ZZPanels["UID02119A", "column"];
                this._UID02119AV.ZZEventStage = this._UID02119AV.ZZPanels["UID02119A", "stage"];
                this.oWebWxfPanel.VIEW_STATUS =
                    this._UID02119AV.ZZPanels.getVContexts("UID02119A", "view_status");

                ue.BPN_CODE = this._UID02119AV.ZZPanels["UID02119A", "XBPN_CODE"];
            }

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
            // The model receives the shared event arguments plus the entity carrying any key set
            // above, and returns a separate result entity whose status and exceptions are checked
            // below.
            UID02119AE ae = this._UID02119AM.Retrieves(this._XEventArgs, ue);
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + ae.DATA_STATUS_CODE);

            foreach (Dot.StreamObject.LogisticException d in ae.Exceptions)
            {
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "
                    + d.Name + " - " + d.Logistic + " - " + d.Refx);
            }

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + ae.Exceptions.Count);
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, ae.BPN_CODE);

            if (cDefined_Code == "LOOKUP")
            {
                // In both branches the view takes the result, with event status and stage, only
                // when the model reports "Verified". Otherwise the previously shown entity stays.
                if (ae.DATA_STATUS_CODE == "Verified")
                {
                    this._UID02119AV.Entity = ae;
                    this._UID02119AV.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZEventStatus;
                    this._UID02119AV.ZZVIEW_STAGEU_CODE = this._UID02119AV.ZZEventStage;
    	        }
            }
            else
            {
                if (ae.DATA_STATUS_CODE == "Verified")
                {
                    this._UID02119AV.Entity = ae;
                    this._UID02119AV.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZEventStatus;
                    this._UID02119AV.ZZVIEW_STAGEU_CODE = this._UID02119AV.ZZEventStage;
    	        }
            }

            // Exceptions reach the view even when the entity was not adopted, so a failed retrieve
            // still reports why.
            this._UID02119AV.Exceptions = ae.Exceptions;
        }

        public override void OnDefault()
        {
            // Default follows the same rule as the write actions: commit and show the result only
            // when no exceptions came back.
            UID02119AE ae = this._UID02119AM.Default(this._UID02119AV.Entity);

            /* Check Exceptions ?*/
            if (ae.Exceptions.Count == 0)
            {
                // Commit happens before the view takes the entity. With exceptions present no
                // commit is issued here, and Process's finally block closes the transaction.
                base.Trans.Commit();

                this._UID02119AV.Entity = ae;
                this._UID02119AV.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZEventStatus;
                this._UID02119AV.ZZVIEW_STAGEU_CODE = this._UID02119AV.ZZEventStage;
            }

            this._UID02119AV.Exceptions = ae.Exceptions;
        }

        public override void OnUpdate()
        {
            // The view's edited entity goes to the model. The trace lines below only log the
            // returned status and each exception's name, logistic text and reference.
            UID02119AE ae = this._UID02119AM.Update(this._UID02119AV.Entity);

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + ae.DATA_STATUS_CODE);

            foreach (Dot.StreamObject.LogisticException d in ae.Exceptions)
            {
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "
                    + d.Name + " - " + d.Logistic + " - " + d.Refx);
            }

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + ae.Exceptions.Count);
            

            /* Check Exceptions ?*/
            if (ae.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                this._UID02119AV.Entity = ae;
                this._UID02119AV.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZEventStatus;
                this._UID02119AV.ZZVIEW_STAGEU_CODE = this._UID02119AV.ZZEventStage;
            }

            this._UID02119AV.Exceptions = ae.Exceptions;
        }

        public override void OnAddNew()
        {
            // Mirrors OnUpdate: the model inserts the view's entity, and the transaction is
            // committed only when no exceptions come back.
            UID02119AE ae = this._UID02119AM.AddNew(this._UID02119AV.Entity);

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + ae.DATA_STATUS_CODE);

            foreach (Dot.StreamObject.LogisticException d in ae.Exceptions)
            {
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions "
                    + d.Name + " - " + d.Logistic + " - " + d.Refx);
            }

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + ae.Exceptions.Count);


            /* Check Exceptions ?*/
            if (ae.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                this._UID02119AV.Entity = ae;
                this._UID02119AV.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZEventStatus;
                this._UID02119AV.ZZVIEW_STAGEU_CODE = this._UID02119AV.ZZEventStage;
            }

            this._UID02119AV.Exceptions = ae.Exceptions;
        }

        public override void OnDelete()
        {
            // After a committed delete the removed record cannot stay on screen, so
            // OnRetrieve("NEXT") loads another using the current entity. The delete's own
            // exceptions then replace whatever that retrieve left in the view.
            UID02119AE ae = this._UID02119AM.Delete(this._UID02119AV.Entity);

            /* Check Exceptions ?*/
            if (ae.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                this.OnRetrieve("NEXT");

                // Set after the retrieve whether or not it reported "Verified".
                this._UID02119AV.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZEventStatus;
                this._UID02119AV.ZZVIEW_STAGEU_CODE = this._UID02119AV.ZZEventStage;
            }

            this._UID02119AV.Exceptions = ae.Exceptions;
        }

        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            // The model sees the action, the defined code, the view's current status and the
            // sender name "UID02119A" in the shared event arguments.
            this._XEventArgs.UDEF_CODE = cDefined_Code;
            this._XEventArgs.Events = cAction_Code;
            this._XEventArgs.STATUS_CODE = this._UID02119AV.ZZVIEW_STATUS_CODE;
            this._XEventArgs.Sender = "UID02119A";

            UID02119AE ae = this._UID02119AM.UserDefine(this._XEventArgs, this._UID02119AV.Entity);

            // Unlike the other actions, no commit is issued here; on success only the view's
            // entity, status and stage change.
            if (ae.Exceptions.Count == 0)
            {
                this._UID02119AV.Entity = ae;

                this._UID02119AV.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZEventStatus;
                this._UID02119AV.ZZVIEW_STAGEU_CODE = this._UID02119AV.ZZEventStage;

                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }

            this._UID02119AV.Exceptions = ae.Exceptions;
        }

        public override void Process()
        {
            // Order matters: the context is built from the DbName set in OnInit. It is made
            // writeable and given to the model together with the live block, and the model is
            // initialized before base.Process runs any action.
            try
            {
                // All actions must open connection before process
                // Your can start a transaction here or begin transaction in model layer, but
                // MUST open conneciton here or the connection will be closed unexpectedly
                base.Trans = new Dot.StreamObject.StreamContext(base.DbName);
                base.Trans.Writeable = true; // Write Access
                // Inject Model attributes from UI
                this._UID02119AM.Trans = base.Trans; // Inject transaction
                this._UID02119AM.ZZLiveBlock = this._UID02119AV.ZZLiveBlock;
                // Connect database now
                this._UID02119AM.Initialize();
                // Process generate action, see: overwrite methods.
                base.Process();

                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (Dot.StreamObject.LogisticException lex)
            {
                // Logistic errors reach the view as thrown. A rollback that itself fails is traced
                // so it cannot hide the original error.
                this._UID02119AV.Exceptions.Add(lex);
                Dot.StreamObject.ZZTrace.Error(ZFILE_NAME, lex);

                try { base.Trans.RollBack(); }
                catch (Exception e1) { Dot.StreamObject.ZZTrace.Error(ZFILE_NAME, e1); }
            }
            catch (Exception e)
            {
                // Any other exception becomes a LogisticException named "UID02119A" with kind
                // "SystemError" and the message text. A failing rollback here is ignored without
                // tracing.
                this._UID02119AV.Exceptions.Add(new Dot.StreamObject.LogisticException("UID02119A", "SystemError", e.Message));
                Dot.StreamObject.ZZTrace.Error(ZFILE_NAME, e);

                try { base.Trans.RollBack(); }
                catch (Exception) { }
            }
            finally
            {
                // This statement must do!
                base.Trans.Close();

                // Traced after Close, so it appears on both success and error paths.
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }

        public override void OnInit(HttpContext objHttpContext)
        {
            // The view is initialized first because every assignment below reads values it has
            // just loaded from the HTTP context. setValue runs last, once the model has its logon
            // id.
            this._UID02119AV.OnInit(objHttpContext);

            base.DbName = this._UID02119AV.DbName;
            base.DbName = this._UID02119AV.DbName;
            base.ZZEventArgs = this._UID02119AV.ZZEventArgs;
            base.ZZVIEW_STATUS_CODE = this._UID02119AV.ZZVIEW_STATUS_CODE;
            this._UID02119AM.ZZLOGON_ID = this._UID02119AV.ZZLOGON_ID;
            this._UID02119AV.setValue();
        }
        /// <summary>
        /// To display your content ,you need to override this method. 
        /// </summary>
        public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {
            // getValue runs before Render so the view draws from its current state after the
            // action has run.
            this._UID02119AV.getValue();
		    this._UID02119AV.Render(objTextWriter);
		}
    }
}
