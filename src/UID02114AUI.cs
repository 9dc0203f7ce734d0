/*
 * Runs the UID02114A page by joining its view (_UID02114AV), its business object (_UID02114AM) and
 * the entity they exchange. OnInit must run first, because it copies DbName, event arguments,
 * status and logon id from the view. Process then opens a writable StreamContext on that DbName,
 * shares it with the business object and calls base.Process, rolling back on any exception and
 * closing the context at the end. The add, update, delete and default handlers commit only when
 * the result has no exceptions, and every handler passes the result's exception list to the view.
 */
#region Ixlelin Reservation Area
using System;
using System.Web;
using System.Web.UI;

using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Data;
using Ixlelin.Framework.Util;
using Dot.StreamObject;

#endregion

namespace Ixlelin.UserPanel
{
public class UID02114AUI : BaseAction
{
    #region Constants
    ///File name shown with an exception
    private const string ZFILE_NAME = "UID02114AC";
    private const string IXLELIN_EDITION = "MIN";
	#endregion

	#region Algorithm

    ///EventArgs
    private XEventArgs _XEventArgs = new XEventArgs();

    ///Business Object
    private UID02114AM _UID02114AM = new UID02114AM();

    ///Primitive Control
    private WebCellsPanel oWebWxfPanel = new WebCellsPanel();

    ///User-Define

    private UID02114AV _UID02114AV = new UID02114AV();
    #endregion

    #region Constructor
    public UID02114AUI()
    {
    }
    #endregion

    #region Main Logic
    /// <summary>
    /// Fills _XEventArgs according to cDefined_Code, retrieves with the view's entity, and moves
    /// the result into the view only when its status is "Verified". LOOKUP records the search text
    /// and column both in the event data and in the "UID02114A" panel slots, so that ACTIVETAB can
    /// restore them. PICKUP and ACTIVETAB set CTRY_CODE on the entity read from the view. Any other
    /// code, such as OnDelete's "NEXT", goes straight to retrieval.
    /// </summary>
    public override void OnRetrieve(string cDefined_Code)
    {
        _XEventArgs.UDEF_CODE = cDefined_Code;

        UID02114AE UE_Entity = _UID02114AV.Entity;  // Get Page Content as _Entity
        string       cOpts;
        Spliter      loOptSpl;

        if (cDefined_Code == "LOOKUP")
        {
            if (_UID02114AV.ZZWebOption != "")
            {
                if (_UID02114AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                {
                    _XEventArgs.Data["LOOKUP_DATA"]        = _UID02114AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02114AV.ZZWebOption;

                    _UID02114AV.ZZPanels["UID02114A", "lookup"] = _UID02114AV.ZZLookup;
                    _UID02114AV.ZZPanels["UID02114A", "column"] = _UID02114AV.ZZWebOption;
                }
                else
                {
                    // An any-column lookup sends ";CTRYTBM.CTRY_CODE;CTRYTBM.CTRY_NAME01", leading
                    // separator included, as the column list. The panel stores the marker
                    // "ZZLOOKUP_ANY_COLUMN" instead, so ACTIVETAB restores the option rather than
                    // the list.
                    cOpts      = "";
                    cOpts = cOpts + ";CTRYTBM.CTRY_CODE";
                    cOpts = cOpts + ";CTRYTBM.CTRY_NAME01";

                    _XEventArgs.Data["LOOKUP_DATA"]        = _UID02114AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cOpts;

                    _UID02114AV.ZZPanels["UID02114A", "lookup"] = _UID02114AV.ZZLookup;
                    _UID02114AV.ZZPanels["UID02114A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                }
            }
            else
            {
                // With no web option, the lookup column defaults to CTRY_CODE, while the panel
                // keeps the empty option, so a restore comes back to this same default.
                _XEventArgs.Data["LOOKUP_DATA"]        = _UID02114AV.ZZLookup;
                _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "CTRY_CODE";

                _UID02114AV.ZZPanels["UID02114A", "lookup"] = _UID02114AV.ZZLookup;
                _UID02114AV.ZZPanels["UID02114A", "column"] = _UID02114AV.ZZWebOption;
            }
        }
        else if (cDefined_Code == "PICKUP")
        {
            // ZZEventOpts is split into pairs on '|' and each pair into name and value on '=',
            // with base64 decoding on; only the CTRY_CODE value is used.
            loOptSpl = new Spliter(_UID02114AV.ZZEventOpts);
            loOptSpl.Separator   = '|';
            loOptSpl.Separatorb  = '=';
            loOptSpl.DecodeBase64= true;
            loOptSpl.Split();

            UE_Entity.CTRY_CODE = loOptSpl["CTRY_CODE"];
        }
        else if (cDefined_Code == "ACTIVETAB")
        {
            // Restores the lookup text, column, stage, view status and key saved under
            // "UID02114A".
            _UID02114AV.ZZLookup     = _UID02114AV.ZZPanels["UID02114A", "lookup"];
            _UID02114AV.ZZWebOption  = _UID02114AV.ZZPanels["UID02114A", "column"];
            _UID02114AV.ZZEventStage = _UID02114AV.ZZPanels["UID02114A", "stage"];

            oWebWxfPanel.VIEW_STATUS = _UID02114AV.ZZPanels.getVContexts("UID02114A", "view_status");

            UE_Entity.CTRY_CODE = _UID02114AV.ZZPanels["UID02114A", "XCTRY_CODE"];
        }

                ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");

        // _XEventArgs is a field, so Data entries set by an earlier LOOKUP on this instance are
        // still present on later calls, including OnUserDef.
        UID02114AE _Entity = _UID02114AM.Retrieves(_XEventArgs, UE_Entity);

                ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _Entity.DATA_STATUS_CODE);

        foreach (LogisticException le in _Entity.Exceptions)
        {
            ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);
        }

        ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + _Entity.Exceptions.Count);

                ZZTrace.Debug(ZFILE_NAME, _Entity.CTRY_CODE);

        // Both branches apply the same rule: any status other than "Verified" leaves the view's
        // current entity and status codes unchanged.
        if (cDefined_Code == "LOOKUP")
        {
            if (_Entity.DATA_STATUS_CODE == "Verified")
            {
                _UID02114AV.Entity           = _Entity;
                _UID02114AV.ZZVIEW_STATUS_CODE = _UID02114AV.ZZEventStatus;
                _UID02114AV.ZZVIEW_STAGEU_CODE = _UID02114AV.ZZEventStage;
            }
        }
        else
        {
            if (_Entity.DATA_STATUS_CODE == "Verified")
            {
                _UID02114AV.Entity           = _Entity;
                _UID02114AV.ZZVIEW_STATUS_CODE = _UID02114AV.ZZEventStatus;
                _UID02114AV.ZZVIEW_STAGEU_CODE = _UID02114AV.ZZEventStage;
            }
        }

        // This is set on every path, so messages reach the view even when the result was not
        // adopted.
        _UID02114AV.Exceptions = _Entity.Exceptions;
    }

    public override void OnDefault()
    {
        UID02114AE _Entity = _UID02114AM.Default(_UID02114AV.Entity);

        //...... Check Error
        if (_Entity.Exceptions.Count == 0)
        {
            //...... Commit data to database on success
            Trans.Commit();

            _UID02114AV.Entity           = _Entity;
            _UID02114AV.ZZVIEW_STATUS_CODE = _UID02114AV.ZZEventStatus;
            _UID02114AV.ZZVIEW_STAGEU_CODE = _UID02114AV.ZZEventStage;
        }

        _UID02114AV.Exceptions = _Entity.Exceptions;
    }

    public override void OnUpdate()
    {
        // Same flow as OnAddNew: call the business object, trace the status and each exception,
        // then commit and adopt the result only when none were raised.
        UID02114AE _Entity = _UID02114AM.Update(_UID02114AV.Entity);

                ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _Entity.DATA_STATUS_CODE);

        foreach (LogisticException le in _Entity.Exceptions)
        {
            ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);
        }

        ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + _Entity.Exceptions.Count);

        //...... Check Error
        if (_Entity.Exceptions.Count == 0)
        {
            //...... Commit data to database on success
            Trans.Commit();

            _UID02114AV.Entity           = _Entity;
            _UID02114AV.ZZVIEW_STATUS_CODE = _UID02114AV.ZZEventStatus;
            _UID02114AV.ZZVIEW_STAGEU_CODE = _UID02114AV.ZZEventStage;
        }

        _UID02114AV.Exceptions = _Entity.Exceptions;
    }

    public override void OnAddNew()
    {
        UID02114AE _Entity = _UID02114AM.AddNew(_UID02114AV.Entity);

                ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _Entity.DATA_STATUS_CODE);

        foreach (LogisticException le in _Entity.Exceptions)
        {
            ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);
        }

        ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + _Entity.Exceptions.Count);

        //...... Check Error
        if (_Entity.Exceptions.Count == 0)
        {
            //...... Commit data to database on success
            Trans.Commit();

            _UID02114AV.Entity           = _Entity;
            _UID02114AV.ZZVIEW_STATUS_CODE = _UID02114AV.ZZEventStatus;
            _UID02114AV.ZZVIEW_STAGEU_CODE = _UID02114AV.ZZEventStage;
        }

        _UID02114AV.Exceptions = _Entity.Exceptions;
    }

    public override void OnDelete()
    {
        UID02114AE _Entity = _UID02114AM.Delete(_UID02114AV.Entity);

        //...... Check Error
        if (_Entity.Exceptions.Count == 0)
        {
            //...... Commit data to database on success
            Trans.Commit();

            // The commit comes first, so the follow-up retrieval on the same context sees the
            // saved delete. OnRetrieve("NEXT") sets UDEF_CODE to "NEXT" and replaces the view's
            // entity only on "Verified", and the status codes are then set here again.
            OnRetrieve("NEXT");

            _UID02114AV.ZZVIEW_STATUS_CODE = _UID02114AV.ZZEventStatus;
            _UID02114AV.ZZVIEW_STAGEU_CODE = _UID02114AV.ZZEventStage;
        }

        _UID02114AV.Exceptions = _Entity.Exceptions;
    }

    /// <summary>
    /// Fills the event type, user code, current view status and sender "UID02114A" before calling
    /// UserDefine. Unlike the add, update, delete and default handlers, this one calls no Commit.
    /// </summary>
    public override void OnUserDef(string cAction_Code, string cDefined_Code)
    {
        _XEventArgs.UDEF_CODE     = cDefined_Code;
        _XEventArgs.Events        = cAction_Code;
        _XEventArgs.STATUS_CODE   = _UID02114AV.ZZVIEW_STATUS_CODE;
        _XEventArgs.Sender        = "UID02114A";

        UID02114AE _Entity = _UID02114AM.UserDefine(_XEventArgs, _UID02114AV.Entity);

        //...... Check Error
        if (_Entity.Exceptions.Count == 0)
        {
            _UID02114AV.Entity           = _Entity;
            _UID02114AV.ZZVIEW_STATUS_CODE = _UID02114AV.ZZEventStatus;
            _UID02114AV.ZZVIEW_STAGEU_CODE = _UID02114AV.ZZEventStage;
            ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
        }

        _UID02114AV.Exceptions = _Entity.Exceptions;
    }

    public override void Process()
    {
        try
        {
            #region CreateTransaction
            // The context is created, made writable and given to the business object before
            // Initialize and base.Process run, so the handlers' Trans.Commit and the business
            // object work on one transaction.
            Trans             = new StreamContext(this.DbName);
            Trans.Writeable   = true;
            _UID02114AM.Trans = Trans;

            #endregion

            _UID02114AM.ZZLiveBlock = _UID02114AV.ZZLiveBlock;
            _UID02114AM.Initialize();
            base.Process();
            ZZTrace.Debug(ZFILE_NAME,"Process");
        }
        catch (LogisticException le)
        {
            // A LogisticException goes into the view's list unchanged. A failing rollback is only
            // traced, so the original error stays the one reported.
            _UID02114AV.Exceptions.Add(le);
            ZZTrace.Error(ZFILE_NAME, le);

            try
            {
                Trans.RollBack();
            }
            catch (Exception ex)
            {
                ZZTrace.Error(ZFILE_NAME, ex);
            }
        }
        catch (Exception e)
        {
            _UID02114AV.Exceptions.Add(new LogisticException(ZFILE_NAME, e.Message, ""));
            ZZTrace.Error(ZFILE_NAME, e);

            try
            {
                Trans.RollBack();
            }
            catch (Exception ex)
            {
                ZZTrace.Error(ZFILE_NAME, ex);
            }
        }
        finally
        {
            // This runs on every path. If building the context throws, Trans is still unset here.
            if (Trans != null)
            {
                Trans.Close();
            }
            ZZTrace.Debug(ZFILE_NAME, "Finally");
        }
    }

    public override void OnInit(HttpContext objHttpContext)
    {
        // The view is initialised first because every value copied below comes from it; DbName is
        // what Process uses to open the transaction.
        _UID02114AV.OnInit(objHttpContext);

        //...... Initialize constant value - Action and View classes are inherited from BaseAction
        this.DbName             = _UID02114AV.DbName;
        this.ZZEventArgs        = _UID02114AV.ZZEventArgs;
        this.ZZVIEW_STATUS_CODE = _UID02114AV.ZZVIEW_STATUS_CODE;

        //...... Initialize constant value - Business Rule class property value synchronised with View is initialized at above statement.
        _UID02114AM.ZZLOGON_ID  = _UID02114AV.ZZLOGON_ID;

        _UID02114AV.setValue();
    }

    public override void Render(HtmlTextWriter objTextWriter)
    {
        // Pairs with setValue in OnInit: getValue runs just before the view writes its output to
        // objTextWriter.
        _UID02114AV.getValue();

        _UID02114AV.Render(objTextWriter);
    }

    #endregion
}
}
