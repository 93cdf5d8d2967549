/*
 * Holds the Skybot job suite named in the binder. It obtains a Skybot session, logs the suite name
 * and runs the client call within ThreadExecution.Execute. Any failure, thrown or reported in the
 * result, ends as an ActivityException.
 */
using System;
using AutoMate.Plugins.BrareRa.Actions;
using AutoMate.Plugins.BrareRa.Activities.Skybot;
using AutoMate.Plugins.BrareRa.Binders.Skybot;
using AutoMate.Plugins.Runtime;
using R = AutoMate.Resources.Plugins.BrareRa.R;

namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    [ActivityRuntime(Executes = typeof(HoldSkybotJobSuiteActivity))]
    public class HoldSkybotJobSuiteRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var binder = (HoldSkybotJobSuiteBinder)args.Binder;
            // Set here so theResult is not null for the Error check, even when the client call
            // throws before assignment.
            var theResult = new SkybotResultConstruct();
            // A New connection builds the session from this binder; otherwise the named session is
            // used, becoming null through "as" if it is of another kind.
            var skybotSession = binder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(binder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            Log(R.HoldSkybotJobSuiteActivity, binder.RJobSuiteName);
            Progress = 60;
            try { ThreadExecution.Execute(() => { theResult = new SkybotClient.SkybotClient().HoldJobSuite(binder.RJobSuiteName, skybotSession); }, this); }
            catch (AmAbortException) { throw; }
            catch (Exception e)
            {
                Muffle(() => { throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, e.Message); });
            }
            if (theResult.Error)
            {
                // Handles failures the client reports instead of throwing. The result's
                // ErrorMessage goes out under the same error code as exceptions.
                throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            }
            Progress = 90;
        }
    }
}
