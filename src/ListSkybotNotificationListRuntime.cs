/*
 * Lists Skybot notification lists that match filter pairs from the binder's parameter rows and
 * saves their names as a one-column dataset. Unlike the agent listing, filter names are passed
 * through without renaming. Errors from the call or its result become an ActivityException before
 * any dataset is created.
 */
using System;
using AutoMate.Plugins.BrareRa.Actions;
using AutoMate.Plugins.BrareRa.Activities.Skybot;
using AutoMate.Plugins.BrareRa.Binders.Skybot;
using AutoMate.Plugins.Runtime;
using AutoMate.Plugins.Types;
using System.Collections.Generic;
using R = AutoMate.Resources.Plugins.BrareRa.R;

namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    [ActivityRuntime(Executes = typeof(ListSkybotNotificationListActivity))]
    public class ListSkybotNotificationListRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var binder = (ListSkybotNotificationListBinder)args.Binder;
            var theResult = new SkybotResultConstruct();
            // A New connection builds the session from this binder. Otherwise the named session is
            // used, or null if it is not a Skybot session.
            var skybotSession = binder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(binder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            Dictionary<string, string> theFilter = new Dictionary<string, string>();
            foreach (var Parameters in binder.ParamBinder)
                theFilter.Add(ExpandAutoMateString(Parameters.VariableNames), ExpandAutoMateString(Parameters.VariableValues));
            Log(R.ListSkybotNotificationListActivity, binder.RDataset);
            Progress = 60;
            try { ThreadExecution.Execute(() => { theResult = new SkybotClient.SkybotClient().GetListOfNotificationLists(theFilter, skybotSession); }, this); }
            catch (AmAbortException) { throw; }
            catch (Exception e)
            {
                Muffle(() => { throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, e.Message); });
            }
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            }
            var list = new Types.DataSet("NotificationName");
            // Value is expected to be a List<string>. Each entry becomes a row in the
            // NotificationName column, and an empty list produces an empty dataset.
            var stringList = (List<string>)theResult.Value;
            foreach (var strItem in stringList)
                list.Rows.Add(list.CreateRow(strItem));
            CreateDataset(binder.RDataset, list);
            Progress = 90;
        }
    }
}
