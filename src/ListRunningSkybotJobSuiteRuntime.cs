/*
 * Lists running Skybot job suites into an AutoMate dataset. The parameter rows from the binder
 * become an expanded filter dictionary, which SkybotClient.GetListOfRunningJobSuites receives
 * through ThreadExecution.Execute. Thrown failures and results flagged Error become
 * session-invalid ActivityExceptions. Otherwise each returned row fills JobSuiteName, InstanceID
 * and StartTime in the dataset written to RDataset.
 */
namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    using AutoMate.Plugins.BrareRa.SkybotClient;
    using AutoMate.Plugins;
    using AutoMate.Plugins.BrareRa.Actions;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using AutoMate.Plugins.BrareRa.Runtime;
    using AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot;
    using AutoMate.Plugins.Runtime;
    using AutoMate.Plugins.Types;
    using AutoMate.Plugins.BrareRa;
    using AutoMate.Resources.Plugins.BrareRa;
    using System;
    using System.Collections.Generic;

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.ListRunningSkybotJobSuiteActivity))]
    public class ListRunningSkybotJobSuiteRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            ListRunningSkybotJobSuiteBinder binder = (ListRunningSkybotJobSuiteBinder)args.Binder;
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // A New connection takes the session from the binder; otherwise the named session is
            // used, and null results if that session is of another type.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);
            // Keys and values are both expanded before they are added, so the client only receives
            // resolved text.
            Dictionary<string, string> theFilter = new Dictionary<string, string>();
            foreach (ParametersBinder filterItem in binder.ParamBinder)
            {
                String variableName = filterItem.VariableNames;
                // Only the literal "Name" is mapped, and only before expansion. For example,
                // Name=Nightly is sent as job_suite_name=Nightly.
                if (variableName.Equals("Name")) variableName = variableName.Replace("Name", "job_suite_name");
                // Add throws on a duplicate expanded key; this happens outside the try block, so
                // the exception is not rewrapped.
                theFilter.Add(ExpandAutoMateString(variableName), ExpandAutoMateString(filterItem.VariableValues));
            }
            Log(R.ListSkybotJobSuiteActivity, new object[] { binder.RDataset });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().GetListOfRunningJobSuites(theFilter, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Aborts are passed on unchanged.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Any other exception becomes a session-invalid error carrying the original
                    // message.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }

            // The columns match, in order, the three indexes read from each row below.
            DataSet dataSet = new DataSet(new string[] { "JobSuiteName", "InstanceID", "StartTime" });
            // Value must be a List<List<string>>; otherwise the cast throws.
            List<List<string>> resultList = (List<List<string>>)theResult.Value;
            // Every row needs at least three strings, or the indexer throws.
            foreach (List<string> item in resultList)
                dataSet.Rows.Add(dataSet.CreateRow(new object[] { item[0], item[1], item[2] }));

            //update variable
            CreateDataset(binder.RDataset, dataSet);

            //update task status
            Progress = 90;
        }
    }
}
