/*
 * Copies a Skybot variable to a new name. The step resolves the session, logs the source variable
 * name, and calls SkybotClient.CloneVariable inside ThreadExecution.Execute. Any thrown exception
 * other than an abort, and any result with Error set, becomes a session-invalid ActivityException.
 * Progress is 60 during the call and 90 after success.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.CloneSkybotVariableActivity))]
    public class CloneSkybotVariableRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            CloneSkybotVariableBinder binder = (CloneSkybotVariableBinder)args.Binder;
            // A default result gives the Error check a definitely assigned value, because the
            // delegate's assignment is invisible to the compiler's flow analysis.
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // A New connection builds the session from the binder; otherwise the named session is
            // looked up, and the "as" cast yields null if that session is of another type.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);

            Log(R.CloneSkybotVariableActivity, new object[] { binder.RVariableName });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().CloneVariable(binder.RVariableName, binder.RVariableNewName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Aborts are rethrown first so that the general catch cannot wrap them.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Any other exception is reported with its original message under the
                    // session-invalid code.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            // A normal return may still flag failure, which is raised with its ErrorMessage.
            if(theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
            Progress = 90;
        }
    }
}
