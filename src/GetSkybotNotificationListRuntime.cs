/*
 * Reads the definition of a named Skybot notification list into an AutoMate variable. The session
 * is resolved, the list name is logged, and SkybotClient.GetNotificationListDefinition runs inside
 * ThreadExecution.Execute. Thrown exceptions and results with Error set become a session-invalid
 * ActivityException. On success, Convert.ToString turns the result's Value into text for
 * RResultVariable, giving an empty string when Value is null.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.GetSkybotNotificationListActivity))]
    public class GetSkybotNotificationListRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            GetSkybotNotificationListBinder binder = (GetSkybotNotificationListBinder)args.Binder;
            // The compiler needs a definitely assigned value here, because it does not count the
            // assignment inside the delegate, and the later Error check reads it.
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // The binder supplies the session for a New connection; otherwise the named
            // session is used, and a wrong type becomes null.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);

            Log(R.GetSkybotNotificationListNameActivity, new object[] { binder.RNotificationListName });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().GetNotificationListDefinition(binder.RNotificationListName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Aborts are rethrown untouched so they are not recast as session errors.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Other failures keep their message and are raised under the session-invalid
                    // code.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            // Progress reaches 70 once the call returns, before the Error check, so a result
            // flagged Error leaves it at 70.
            Progress = 70;
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
            
            //GetOutput return value
            UpdateVariable(binder.RResultVariable, Convert.ToString(theResult.Value));

            // Progress moves to 90 only after the definition has been stored in the result
            // variable.
            Progress = 90;
        }
    }
}
