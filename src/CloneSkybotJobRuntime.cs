/*
 * Clones a Skybot job. The step resolves a session, logs the source job name, and runs
 * SkybotClient.CloneJob with the old and new names through ThreadExecution.Execute. A thrown
 * exception or a result flagged Error is turned into an ActivityException with the session-invalid
 * code. Progress is set to 60 before the call and moves to 90 only after both checks pass.
 */
namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    using AutoMate.Plugins.BrareRa.SkybotClient;
    using AutoMate.Plugins;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using AutoMate.Plugins.BrareRa.Runtime;
    using AutoMate.Plugins.Runtime;
    using AutoMate.Plugins.BrareRa;
    using AutoMate.Resources.Plugins.BrareRa;
    using System;

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.CloneSkybotJobActivity))]
    public class CloneSkybotJobRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            CloneSkybotJobBinder binder = (CloneSkybotJobBinder)args.Binder;
            // A fresh result is assigned up front because the compiler cannot see the delegate's
            // assignment, and the Error check below needs a definitely assigned value.
            AutoMate.Plugins.BrareRa.Actions.SkybotResultConstruct theResult = new AutoMate.Plugins.BrareRa.Actions.SkybotResultConstruct();
            // A New connection builds its session from the binder's own fields; any other
            // connection looks up a named session, and the "as" cast gives null when that session
            // is not a SkybotSessionConstruct.
            AutoMate.Plugins.BrareRa.Actions.SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as AutoMate.Plugins.BrareRa.Actions.SkybotSessionConstruct);
           
            Log(R.CloneSkybotJobActivity, new object[] { binder.RJobName });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().CloneJob(binder.RJobName, binder.RJobNewName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // An abort is rethrown unchanged, so the general catch below does not turn it into
                // a session error.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is wrapped as a session-invalid ActivityException that
                // carries the original message and is passed to Muffle.
                Muffle(delegate
                    {
                        throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                    });
            }
             
            // The call can return normally and still report failure; in that case its ErrorMessage
            // is raised under the same code.
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
            
            Progress = 90;
        }
    }
}
