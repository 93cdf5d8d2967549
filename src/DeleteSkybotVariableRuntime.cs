using System;
using AutoMate.Plugins.BrareRa.Actions;
using AutoMate.Plugins.BrareRa.Activities.Skybot;
using AutoMate.Plugins.BrareRa.Binders.Skybot;
using AutoMate.Plugins.Runtime;
using R = AutoMate.Resources.Plugins.BrareRa.R;

namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    [ActivityRuntime(Executes = typeof(DeleteSkybotVariableActivity))]
    public class DeleteSkybotVariableRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var binder = (DeleteSkybotVariableBinder)args.Binder;
            var theResult = new SkybotResultConstruct();
            // A New connection builds a session from the binder's own settings; any other choice looks
            // up a named session, and the "as" cast leaves null when that session is not a Skybot
            // session.
            var skybotSession = binder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(binder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            Log(R.DeleteSkybotVariableActivity, binder.RVariableName);
            Progress = 60;
            // The client call runs through ThreadExecution so an abort can interrupt it; the
            // lambda replaces theResult, which stays the empty construct if the call throws.
            try { ThreadExecution.Execute(() => { theResult = new SkybotClient.SkybotClient().DeleteVariable(binder.RVariableName, skybotSession); }, this); }
            catch (AmAbortException) { throw; }
            catch (Exception e)
            {
                // Any failure other than an abort is reported as a session error carrying the
                // exception message, passed through Muffle rather than thrown directly.
                Muffle(() => { throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, e.Message); });
            }
            if (theResult.Error)
            {
                // A call that completes but reports Error is raised as the same session error,
                // using the message the client returned.
                throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            }
            Progress = 90;
        }
    }
}
