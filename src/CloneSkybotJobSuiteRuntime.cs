/*
 * Clones a Skybot job suite. After resolving a session and logging the suite name, the step calls
 * SkybotClient.CloneJobSuite with the current and new suite names inside ThreadExecution.Execute.
 * Both an exception from that call and a result with Error set end in a session-invalid
 * ActivityException. Progress is 60 while the call runs and 90 once it succeeds.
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
    using AutoMate.Plugins.BrareRa;
    using AutoMate.Resources.Plugins.BrareRa;
    using System;

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.CloneSkybotJobSuiteActivity))]
    public class CloneSkybotJobSuiteRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            CloneSkybotJobSuiteBinder binder = (CloneSkybotJobSuiteBinder)args.Binder;
            // This initial value keeps theResult definitely assigned for the Error check, since
            // the compiler does not count the assignment made inside the delegate.
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // The session comes from the binder for a New connection, otherwise from the
            // named session; a session of another type becomes null.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);

            Log(R.CloneSkybotJobSuiteActivity, new object[] { binder.RJobSuiteName });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().CloneJobSuite(binder.RJobSuiteName, binder.RJobSuiteNewName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // An abort passes through untouched; because this catch comes first, the general
                // handler never wraps it.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Every other failure keeps its message but is reported under the
                    // session-invalid code.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            // A returned result can also carry a failure, which is raised here with its own
            // ErrorMessage.
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
            Progress = 90;
        }
    }
}
