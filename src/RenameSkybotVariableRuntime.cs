/*
 * Renames a Skybot variable. The step resolves the session, logs the current variable name, and
 * calls SkybotClient.RenameVariable with the old and new names inside ThreadExecution.Execute. Any
 * exception other than an abort, and any result with Error set, is raised as a session-invalid
 * ActivityException carrying the relevant message. Progress stands at 60 during the call and
 * reaches 90 only on success.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.RenameSkybotVariableActivity))]
    public class RenameSkybotVariableRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            RenameSkybotVariableBinder binder = (RenameSkybotVariableBinder)args.Binder;
            // Pre-assigned so the Error check reads a definitely assigned value, since the
            // compiler ignores the delegate's assignment.
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // Session comes from the binder for a New connection, else from the named
            // session, which is null if of another type.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);

            Log(R.RenameSkybotVariableActivity, new object[] { binder.RVariableName });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().RenameVariable(binder.RVariableName, binder.RVariableNewName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Aborts go straight to the caller.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Any other exception is rewrapped under the session-invalid code.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            // A returned failure is raised with its ErrorMessage.
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
            Progress = 90;
        }
    }
}
