/*
 * Lists running Skybot jobs into an AutoMate dataset. The binder's parameter rows are turned into
 * a filter dictionary, which SkybotClient.GetListOfRunningJobs receives inside
 * ThreadExecution.Execute. After the same exception and Error checks used by the other Skybot
 * steps, each returned row fills the JobName, InstanceID and StartTime columns of the dataset
 * stored in RDataset.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.ListRunningSkybotJobActivity))]
    public class ListRunningSkybotJobRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            ListRunningSkybotJobBinder binder = (ListRunningSkybotJobBinder)args.Binder;
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // Session comes from the binder for a New connection, else from the named session; a
            // session of another type gives null.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);
            // The filter maps each expanded parameter name to its expanded value.
            Dictionary<string, string> theFilter = new Dictionary<string, string>();
            // The filter is built before the try block, so errors raised while building it are not
            // wrapped as session errors.
            foreach (ParametersBinder filterItem in binder.ParamBinder)
            {
                String variableName = filterItem.VariableNames;
                // Only the exact, case-sensitive name "Name" is renamed, and the rename happens
                // before expansion. For example, a row Name=Backup becomes job_name=Backup, while
                // "name" passes through unchanged.
                if (variableName.Equals("Name")) variableName = variableName.Replace("Name", "job_name");
                // Dictionary.Add throws if two rows end up with the same key after expansion.
                theFilter.Add(ExpandAutoMateString(variableName), ExpandAutoMateString(filterItem.VariableValues));
            }
            Log(R.ListSkybotJobActivity, new object[] { binder.RDataset });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    // The filter dictionary is captured by the delegate and is complete before the
                    // call runs.
                    theResult = new SkybotClient().GetListOfRunningJobs(theFilter, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Aborts are rethrown before the general catch can wrap them.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Other exceptions are reported as session-invalid, keeping their message.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }

            // The column order here must match the indexes read from each result row below.
            DataSet dataSet = new DataSet(new string[] { "JobName", "InstanceID", "StartTime" });
            // The cast requires Value to be a list of string lists; any other type throws
            // InvalidCastException.
            List<List<string>> resultList = (List<List<string>>)theResult.Value;
            // Each inner list needs at least three entries, mapped in order to name, instance and
            // start time; a shorter row throws ArgumentOutOfRangeException.
            foreach (List<string> item in resultList)
                dataSet.Rows.Add(dataSet.CreateRow(new object[] { item[0], item[1], item[2] }));

            //update variable
            CreateDataset(binder.RDataset, dataSet);

            //update task status
            Progress = 90;
        }

       
    }
}
