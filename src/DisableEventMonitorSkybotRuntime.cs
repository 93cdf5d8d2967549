/*
 * Disables the Skybot event monitor named in the binder. It picks a Skybot session, logs the
 * monitor name and runs the client call through ThreadExecution.Execute. Failures surface as an
 * ActivityException, whether they come from an exception or from the returned result.
 */
using System;
using AutoMate.Plugins.BrareRa.Actions;
using AutoMate.Plugins.BrareRa.Activities.Skybot;
using AutoMate.Plugins.BrareRa.Binders.Skybot;
using AutoMate.Plugins.Runtime;
using R = AutoMate.Resources.Plugins.BrareRa.R;

namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    [ActivityRuntime(Executes = typeof(DisableEventMonitorSkybotActivity))]
    public class DisableEventMonitorSkybotRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var binder = (DisableEventMonitorSkybotBinder)args.Binder;
            // Initialized before the call so the later Error check reads an object even when the
            // delegate throws first.
            var theResult = new SkybotResultConstruct();
            // A New connection uses a session built from this binder; otherwise the named session is
            // used, or null if it is not a Skybot session.
            var skybotSession = binder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(binder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            Log(R.DisableEventMonitorSkybotActivity, binder.REventMonitorName);
            Progress = 60;
            try { ThreadExecution.Execute(() => { theResult = new SkybotClient.SkybotClient().DisableEventMonitor(binder.REventMonitorName, skybotSession); }, this); }
            catch (AmAbortException) { throw; }
            catch (Exception e)
            {
                Muffle(() => { throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, e.Message); });
            }
            if (theResult.Error)
            {
                // The client can report failure without throwing. In that case the result's
                // ErrorMessage is raised with the same error code used for thrown failures.
                throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            }
            Progress = 90;
        }
    }
}
