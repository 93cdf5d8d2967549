/*
 * Sets a new value on a Skybot variable. The step resolves a session, logs the variable name, and
 * calls SkybotClient.UpdateVariable through ThreadExecution.Execute, expanding the binder's Value
 * inside the delegate. Exceptions other than aborts, and results flagged Error, end as a
 * session-invalid ActivityException. Progress is 60 before the call and 90 after success.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.UpdateSkybotVariableActivity))]
    public class UpdateSkybotVariableRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            UpdateSkybotVariableBinder binder = (UpdateSkybotVariableBinder)args.Binder;
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // For a New connection the binder supplies the session; otherwise the named session is
            // used, and the cast gives null if it is of another type.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);

            // The variable name is logged and later sent as it is; only Value goes through
            // ExpandAutoMateString.
            Log(R.UpdateSkybotVariableActivity, new object[] { binder.RVariableName });
            Progress = 60;
            try
            {

                // Because Value is expanded inside this delegate, an exception from expansion is
                // caught below and reported as a session error.
                ThreadExecution.Execute(delegate
                {
                    // binder.Value is expanded here, as the list steps expand their filter strings.
                    theResult = new SkybotClient().UpdateVariable(binder.RVariableName, ExpandAutoMateString(binder.Value), skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Aborts bypass the wrapping and are rethrown unchanged.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Other failures are raised under the session-invalid code with their original
                    // message.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            // A failure reported in the returned result is raised here with its ErrorMessage.
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
            Progress = 90;
        }
    }
}
