/*
 * Fetches the definition of a named Skybot job suite and stores it as text in the binder's result
 * variable. Progress moves through 60, 70 and 90 as it calls the client, checks the result and
 * writes the variable.
 */
using System;
using AutoMate.Plugins.BrareRa.Actions;
using AutoMate.Plugins.BrareRa.Activities.Skybot;
using AutoMate.Plugins.BrareRa.Binders.Skybot;
using AutoMate.Plugins.Runtime;
using R = AutoMate.Resources.Plugins.BrareRa.R;

namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    [ActivityRuntime(Executes = typeof(GetSkybotJobSuiteActivity))]
    public class GetSkybotJobSuiteRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var binder = (GetSkybotJobSuiteBinder)args.Binder;
            var theResult = new SkybotResultConstruct();
            // A New connection builds the session from this binder. Otherwise the named session is
            // used, and it becomes null through "as" if it is of another kind.
            var skybotSession = binder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(binder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            Log(R.GetSkybotJobSuiteActivity, binder.RJobSuiteName);
            Progress = 60;
            try { ThreadExecution.Execute(() => { theResult = new SkybotClient.SkybotClient().GetJobSuiteDefinition(binder.RJobSuiteName, skybotSession); }, this); }
            catch (AmAbortException) { throw; }
            catch (Exception e)
            {
                Muffle(() => { throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, e.Message); });
            }
            Progress = 70;
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.SkybotSessionError, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            }
            // Runs only after both error paths pass. Convert.ToString turns a null Value into an
            // empty string rather than failing.
            UpdateVariable(binder.RResultVariable, Convert.ToString(theResult.Value));
            Progress = 90;
        }
    }
}
