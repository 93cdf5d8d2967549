/*
 * Lists Skybot variable names into an AutoMate dataset. Every parameter row is expanded and added,
 * without renaming, to a filter dictionary passed to SkybotClient.GetListOfVariables inside
 * ThreadExecution.Execute. After the shared checks for thrown exceptions and results flagged
 * Error, each returned name becomes one row in the single-column dataset written to RDataset.
 * Progress is 60 during the call and 90 after the dataset is created.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.ListSkybotVariableActivity))]
    public class ListSkybotVariableRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            ListSkybotVariableBinder binder = (ListSkybotVariableBinder)args.Binder;
            // A starting value is required here because the delegate's assignment does not count
            // for definite assignment.
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // A New connection uses the binder's session fields; otherwise the named
            // session, null if it is of another type.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);
            // Unlike the running-job lists, parameter names are passed on as entered, with no
            // rename of "Name".
            Dictionary<string, string> theFilter = new Dictionary<string, string>();
            // Both name and value are expanded before Add, and Add throws if two rows expand to
            // the same name.
            foreach (ParametersBinder filterItem in binder.ParamBinder) theFilter.Add(ExpandAutoMateString(filterItem.VariableNames), ExpandAutoMateString(filterItem.VariableValues));

            Log(R.ListSkybotVariableActivity, new object[] { binder.RDataset });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().GetListOfVariables(theFilter, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // An abort is rethrown before the general handler can wrap it.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Other failures keep their message under the session-invalid code.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }           
            if(theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }

            // A single VariableName column holds one returned name per row.
            DataSet dataSet = new DataSet(new string[] { "VariableName" });
            // Here Value must be a flat List<string>, not the nested list used by the running-job
            // steps; any other type makes the cast throw.
            List<string> resultList = (List<string>)theResult.Value;
            // An empty list still yields a dataset with the column and no rows.
            foreach (string item in resultList)
                dataSet.Rows.Add(dataSet.CreateRow(new object[] { item }));

            //update variable
            CreateDataset(binder.RDataset, dataSet);
            
            //update task status
            Progress = 90;
        }
    }
}
