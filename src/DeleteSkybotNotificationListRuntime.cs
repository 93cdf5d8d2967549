/*
 * Deletes the Skybot notification list named in the binder. It resolves a Skybot session, logs the
 * list name and calls the client through ThreadExecution.Execute. Both a thrown exception and an
 * error reported in the result are raised as an ActivityException with the same error code.
 */
using System;
using AutoMate.Plugins.BrareRa.Actions;
using AutoMate.Plugins.BrareRa.Activities.Skybot;
using AutoMate.Plugins.BrareRa.Binders.Skybot;
using AutoMate.Plugins.Runtime;
using R = AutoMate.Resources.Plugins.BrareRa.R;

namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    [ActivityRuntime(Executes = typeof(DeleteSkybotNotificationListActivity))]
    public class DeleteSkybotNotificationListRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var binder = (DeleteSkybotNotificationListBinder)args.Binder;
            // Starts as a fresh construct so the Error check below still has an object to read if
            // the delegate never assigns it.
            var theResult = new SkybotResultConstruct();
            // A New connection builds the session from this step's settings; otherwise the named
            // session is fetched, and a session of another kind becomes null through the "as"
            // cast.
            var skybotSession = binder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(binder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            Log(R.DeleteSkybotNotificationListNameActivity, binder.RNotificationListName);
            Progress = 60;
            try { ThreadExecution.Execute(() => { theResult = new SkybotClient.SkybotClient().DeleteNotificationList(binder.RNotificationListName, skybotSession); }, this); }
            catch (AmAbortException) { throw; }
            catch (Exception e)
            {
                Muffle(() => { throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, e.Message); });
            }
            if (theResult.Error)
            {
                // A call that returns normally but flags Error is reported with the same code and
                // resource as a thrown failure, carrying the result's ErrorMessage instead of an
                // exception message.
                throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            }
            Progress = 90;
        }
    }
}
