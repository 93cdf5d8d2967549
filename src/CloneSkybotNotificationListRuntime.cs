/*
 * Clones a Skybot notification list under a new name. The session is chosen from the binder or
 * from a named session, the list name is logged, and SkybotClient.CloneNotificationList runs
 * inside ThreadExecution.Execute. Exceptions from the call and results with Error set both surface
 * as a session-invalid ActivityException. Progress goes to 60 before the call and to 90 after a
 * successful result.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.CloneSkybotNotificationListActivity))]
    public class CloneSkybotNotificationListRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            CloneSkybotNotificationListBinder binder = (CloneSkybotNotificationListBinder)args.Binder;
            // The result must be definitely assigned before the Error check, and the assignment
            // inside the delegate does not count toward that, so a default object is created here.
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // A New connection uses the binder's settings; otherwise the named session is
            // used, and a session that is not a SkybotSessionConstruct yields null.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);

            Log(R.CloneSkybotNotificationListNameActivity, new object[] { binder.RNotificationListName });
            // Progress is raised before the remote call, so a failure leaves it at 60.
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().CloneNotificationList(binder.RNotificationListName, binder.RNotificationListNewName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Abort exceptions skip the wrapping below and reach the caller as they are.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Other exceptions keep only their Message, reported under the session-invalid
                    // code through Muffle.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            // Failures reported in the result rather than thrown are raised here with the result's
            // ErrorMessage.
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
            Progress = 90;
        }
    }
}
