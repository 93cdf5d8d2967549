/*
 * Lists Skybot agents that match filter pairs from the binder's parameter rows and stores their
 * names as a one-column dataset. The filter dictionary is built first, outside the try block, then
 * passed to the client. The returned names become rows of the dataset named in the binder.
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
    [ActivityRuntime(Executes = typeof(ListSkybotAgentActivity))]
    public class ListSkybotAgentRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var binder = (ListSkybotAgentBinder)args.Binder;
            var theResult = new SkybotResultConstruct();
            // A New connection builds the session from this binder. Otherwise the named session is
            // used, and it becomes null through "as" if it is not a Skybot session.
            var skybotSession = binder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(binder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            Dictionary<string, string> theFilter = new Dictionary<string, string>();
            foreach (var Parameters in binder.ParamBinder)
            {
                var usedVariableName = Parameters.VariableNames;
                // Renames only exact, case-sensitive matches, before any expansion. For example,
                // "Name" becomes "name" and "OperatingSystem" becomes "operating_system", while
                // "name" or "Status" pass unchanged.
                if (usedVariableName.Equals("Name"))
                    usedVariableName = usedVariableName.Replace("Name", "name");
                else if (usedVariableName.Equals("OperatingSystem"))
                    usedVariableName = usedVariableName.Replace("OperatingSystem", "operating_system");
                // Both key and value are expanded before insertion. Two rows expanding to the same
                // key make Add throw, and because this is outside the try block that exception is
                // not wrapped.
                theFilter.Add(ExpandAutoMateString(usedVariableName), ExpandAutoMateString(Parameters.VariableValues));
            }
            Log(R.ListSkybotAgentActivity, binder.RDataset);
            Progress = 60;
            try { ThreadExecution.Execute(() => { theResult = new SkybotClient.SkybotClient().GetListOfAgents(theFilter, skybotSession); }, this); }
            catch (AmAbortException) { throw; }
            catch (Exception e)
            {
                Muffle(() => { throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, e.Message); });
            }
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            }
            var list = new Types.DataSet("AgentName");
            // The cast expects Value to hold a List<string> of agent names. Each name becomes one
            // row under the AgentName column, and an empty list yields a dataset with no rows.
            var stringList = (List<string>)theResult.Value;
            foreach (var strItem in stringList)
                list.Rows.Add(list.CreateRow(strItem));
            CreateDataset(binder.RDataset, list);
            Progress = 90;
        }
    }
}
