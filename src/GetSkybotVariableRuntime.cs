/*
 * Reads the definition of a Skybot variable into an AutoMate variable. The step resolves a
 * session, logs the variable name, and calls SkybotClient.GetVariableDefinition through
 * ThreadExecution.Execute. Exceptions other than aborts, and results flagged Error, both become a
 * session-invalid ActivityException. Progress goes to 60 before the call, 70 after it returns, and
 * 90 once Value has been written to RResultVariable as text.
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

    [ActivityRuntime(Executes=typeof(AutoMate.Plugins.BrareRa.Activities.Skybot.GetSkybotVariableActivity))]
    public class GetSkybotVariableRuntime : SkybotRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            GetSkybotVariableBinder binder = (GetSkybotVariableBinder)args.Binder;
            // The result is pre-assigned because the assignment inside the delegate does not make
            // it definitely assigned for the code that follows.
            SkybotResultConstruct theResult = new SkybotResultConstruct();
            // A New connection takes the session from the binder; otherwise the named
            // session, which is null if of another type.
            SkybotSessionConstruct skybotSession = (binder.HostTypeConnection == HostTypeConnection.New) ? GetSkybotSession(binder) : (GetSession(args.SessionName) as SkybotSessionConstruct);

            Log(R.GetSkybotVariableActivity, new object[] { binder.RVariableName });
            Progress = 60;
            try
            {
                ThreadExecution.Execute(delegate
                {
                    theResult = new SkybotClient().GetVariableDefinition(binder.RVariableName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // An abort is passed on as it is, ahead of the general catch.
                throw;
            }
            catch (Exception e)
            {
                Muffle(delegate
                {
                    // Any other exception is rewrapped under the session-invalid code, keeping its
                    // message.
                    throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { e.Message });
                });
            }
            Progress = 70;
            // Progress is already 70 here, so a failed result stops the step at 70; a null Value
            // would reach the variable as an empty string.
            if (theResult.Error)
            {
                throw new ActivityException(SkybotError.CSKY0001_SessionInvalid, R.ErrorSessionNotValid_f, new object[] { theResult.ErrorMessage });
            }
           
            //GetOutput return value
            UpdateVariable(binder.RResultVariable, Convert.ToString(theResult.Value));
            Progress = 90;
        }
    }
}
