/*
 * Runs the wait-for-job-suite activity. It resolves Skybot connection settings, has a SkybotClient
 * wait for the binder's instance within its timeout, and writes the returned value into the result
 * variable. Progress is set to 60 before the wait and 90 after it.
 */
namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    using AutoMate.Plugins.Runtime;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using AutoMate.Plugins.BrareRa.Activities.Skybot;
    using AutoMate.Plugins.BrareRa.SkybotClient;
    using AutoMate.Plugins.BrareRa.Actions;
    using AutoMate.Resources.Plugins.BrareRa;
    using System;

    /// <summary>
    /// Activity runtime for <see cref="WaitSkybotJobSuiteActivity"/>
    /// </summary>
    [ActivityRuntime(Executes = typeof(WaitSkybotJobSuiteActivity))]
    public class WaitSkybotJobSuiteRuntime : SkybotRuntime
    {
        #region Methods (1) 

        // Protected Methods (1) 

        /// <summary>
        /// Executes the step.
        /// </summary>
        /// <param name="args">The args.</param>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            WaitSkybotJobSuiteBinder binder = (WaitSkybotJobSuiteBinder)args.Binder;
            
            var skybotResult = new SkybotResultConstruct();
            // A new-connection binder builds settings through GetSkybotSession; otherwise the
            // named session is fetched, and the as-cast yields null if that session is not a
            // SkybotSessionConstruct.
            var skybotProperties = (binder.HostTypeConnection == HostTypeConnection.New)
                                       ? GetSkybotSession(binder)
                                       : GetSession(args.SessionName) as SkybotSessionConstruct;

            Log(R.RunSkybotWaitActivity, binder.InstanceID);
            Progress = 60;
            
            try
            {
                ThreadExecution.Execute(() => { skybotResult = new SkybotClient().WaitForJobSuite(binder.RInstanceID, binder.RTimeOut, skybotProperties); },
                                        this);
            }
            catch (AmAbortException)
            {
                // Aborts are rethrown unchanged so the general handler below does not wrap them as
                // activity errors.
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.SkybotWaitJobSuiteFailed, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (skybotResult.Error)
            {
                // Errors reported inside the result rather than thrown are raised here with the
                // same error code as a thrown failure.
                throw new ActivityException(SkybotError.SkybotWaitJobSuiteFailed, R.ErrorSessionNotValid_f, skybotResult.ErrorMessage);
            }

            // The result value is stored as text in the variable named by the binder.
            UpdateVariable(binder.RResultVariable, Convert.ToString(skybotResult.Value));

            Progress = 90;
        }

        #endregion Methods
    }
}
