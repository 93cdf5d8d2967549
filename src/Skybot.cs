using System;
using System.Collections.Generic;
using AutoMate.Plugins.BrareRa.Actions;
using AutoMate.Plugins.BrareRa.Activities.Skybot;
using AutoMate.Plugins.BrareRa.Binders.Skybot;
using AutoMate.Plugins.BrareRa.Constructs;
using AutoMate.Plugins.BrareRa.SkybotClient;
using AutoMate.Plugins.Runtime;
using AutoMate.Plugins.Types;
using AutoMate.Resources.Plugins.BrareRa;
using System.Linq;
using System.Threading;


namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    /// <summary>
    ///     Runtime of the Activity "Skybot - List Job Suite"
    /// </summary>
    [ActivityRuntime(Executes = typeof(ListSkybotJobSuiteActivity))]
    public class ListSkybotJobSuiteRuntime : SkybotRuntime
    {
        /// <summary>
        /// Lists the job suites matching the filter pairs from the binder and writes one name per
        /// row into the table named by RDataset. The session comes from the binder's own connection
        /// settings when HostTypeConnection is New, and otherwise from the named shared
        /// session.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (ListSkybotJobSuiteBinder)args.Binder;
            // theResult is assigned before the try block because it is only set inside the lambda.
            // The compiler cannot prove that the lambda ran, so the later reads need a starting
            // value.
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            // Create Dictionary for the Variables and the corresponding Filter
            var theFilter = new Dictionary<string, string>();
            // Loop through Variable Names and corresponding Variable Values in Binder
            foreach (var parameterBinder in theBinder.ParamBinder)
            {
                // Emulate the typo of the native scripts
                var jsonName = parameterBinder.VariableNames;
                // Only the exact, case-sensitive key "Name" becomes "name"; every other key passes
                // through unchanged. The rename is applied before expansion, so a variable that
                // expands to "Name" is sent as written.
                if (jsonName.Equals("Name"))
                    jsonName = jsonName.Replace("Name", "name");

                // Get the Variable Name of the Variable and expected Variable Value to filted for
                theFilter.Add(ExpandAutoMateString(jsonName), ExpandAutoMateString(parameterBinder.VariableValues));
            }
            //Log the output
            Log(R.ListSkybotJobSuiteActivity, theBinder.RDataset);
            //Set the starting progress of the Activity
            Progress = 60;

            // Filter building runs outside this try block. If two pairs expand to the same key,
            // Dictionary.Add throws ArgumentException, and that exception reaches the caller
            // without being wrapped.
            try
            {
                // The client call runs through ThreadExecution with this runtime, so an abort of
                // the workflow surfaces as AmAbortException.
                ThreadExecution.Execute(() =>
                {
                    // Get the List of the Job Suites that machte the expected Dictionary translated into a Filter
                    theResult = new SkybotClient.SkybotClient().GetListOfJobSuites(theFilter, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                // Aborts are rethrown unchanged so that stopping the workflow is not reported as a
                // scheduler error.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped in an ActivityException that carries the original
                // message, and the wrapping is routed through Muffle.
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            // A failure reported by the client itself, rather than thrown, is raised directly and
            // does not pass through Muffle.
            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // The table has a single column. An empty result gives a table with the header and no
            // rows.
            var dataset = new DataSet(new[] { "JobSuiteName" });

            // Value must be a List<string> here. Any other type makes the cast throw
            // InvalidCastException.
            var resultList = (List<string>)theResult.Value;
            foreach (var resultItem in resultList)
                dataset.Rows.Add(dataset.CreateRow(resultItem));

            CreateDataset(theBinder.RDataset, dataset);
            
            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Release Job Suite"
    /// </summary>
    [ActivityRuntime(Executes = typeof(ReleaseSkybotJobSuiteActivity))]
    public class ReleaseSkybotJobSuiteRuntime : SkybotRuntime
    {
        /// <summary>
        /// Releases the job suite named by RJobSuiteName. The only output is success, or an
        /// exception that carries the client's error message.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (ReleaseSkybotJobSuiteBinder)args.Binder;
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.ReleaseSkybotJobSuiteActivity, theBinder.RJobSuiteName);
            //Set the starting progress of the Activity
            Progress = 60;

            try
            {
                ThreadExecution.Execute(() =>
                {
                    // Release the JobSuite
                    theResult = new SkybotClient.SkybotClient().ReleaseJobSuite(theBinder.RJobSuiteName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Run Job Suite"
    /// </summary>
    [ActivityRuntime(Executes = typeof(RunSkybotJobSuiteActivity))]
    public class RunSkybotJobSuiteRuntime : SkybotRuntime
    {
        /// <summary>
        /// Starts the job suite. Wait is passed through to the client, and only the first returned
        /// instance ID is kept.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (RunSkybotJobSuiteBinder)args.Binder;
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.RunSkybotJobSuiteActivity, theBinder.RJobSuiteName);
            //Set the starting progress of the Activity
            Progress = 60;


            try
            {
                ThreadExecution.Execute(() =>
                {
                    // Run the JobSuite
                    theResult = new SkybotClient.SkybotClient().RunJobSuite(
                                                                            theBinder.RJobSuiteName,
                                                                            theBinder.Wait,
                                                                            Timeout.Infinite,
                                                                            skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // When InstanceIDVariable is set, the list must hold at least one element. An empty
            // list makes the [0] index throw ArgumentOutOfRangeException, and any IDs after the
            // first are dropped.
            var instanceIdList = (List<string>)theResult.Value;

            // Updates the InstanceID Variable provided with the corresponding value from the Skybot Result
            if (!string.IsNullOrEmpty(theBinder.InstanceIDVariable))
                UpdateVariable(theBinder.InstanceIDVariable, instanceIdList[0]);

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - List Job"
    /// </summary>
    [ActivityRuntime(Executes = typeof(ListSkybotJobActivity))]
    public class ListSkybotJobRuntime : SkybotRuntime
    {
        /// <summary>
        /// Lists jobs by filter in the same way as the job suite listing, but with a wider key
        /// mapping.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (ListSkybotJobBinder)args.Binder;
            var theResult = new SkybotResultConstruct();
            
            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;
            
            // Create Dictionary for the Variables and the corresponding Filter
            var theFilter = new Dictionary<string, string>();
            // Loop through Variable Names and corresponding Variable Values in Binder
            foreach (var parameterBinder in theBinder.ParamBinder)
            {
                // Emulate the typo of the native scripts
                var jsonName = parameterBinder.VariableNames;
                // Each key is matched exactly and with case, then mapped to its snake-case form.
                // For example, "AgentGroupID" becomes "agent_group_id" and "AgentID" becomes
                // "agent_id". Keys that are not listed are sent as entered.
                if (jsonName.Equals("Name"))
                    jsonName = jsonName.Replace("Name", "name");
                else if (jsonName.Equals("AgentName"))
                    jsonName = jsonName.Replace("AgentName", "agent_name");
                else if (jsonName.Equals("AgentID"))
                    jsonName = jsonName.Replace("AgentID", "agent_id");
                else if (jsonName.Equals("AgentGroupName"))
                    jsonName = jsonName.Replace("AgentGroupName", "agent_group_name");
                else if (jsonName.Equals("AgentGroupID"))
                    jsonName = jsonName.Replace("AgentGroupID", "agent_group_id");

                // Get the Variable Name of the Variable and expected Variable Value to filted for
                theFilter.Add(ExpandAutoMateString(jsonName), ExpandAutoMateString(parameterBinder.VariableValues));
            }
            // Log the output
            Log(R.ListSkybotJobActivity, theBinder.RDataset);
            // Set the starting progress of the Activity
            Progress = 60;
            
            //Run the following code in a seperate thread to maintain usability in Automate
            try
            {
                ThreadExecution.Execute(() =>
                {
                     //Initialize the SkybotClient
                     theResult = new SkybotClient.SkybotClient().GetListOfJobs(theFilter, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // One "JobName" column, with one row per returned string.
            var dataset = new DataSet(new[] { "JobName" });

            var resultList = (List<string>)theResult.Value;
            foreach (var resultItem in resultList)
                dataset.Rows.Add(dataset.CreateRow(resultItem));

            CreateDataset(theBinder.RDataset, dataset);

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Release Job"
    /// </summary>
    [ActivityRuntime(Executes = typeof(ReleaseSkybotJobActivity))]
    public class ReleaseSkybotJobRuntime : SkybotRuntime
    {
        /// <summary>
        /// Releases the job named by RJobName. Nothing is written back to the workflow.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (ReleaseSkybotJobBinder)args.Binder;
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.ReleaseSkybotJobActivity, theBinder.RJobName);
            //Set the starting progress of the Activity
            Progress = 60;

            // Start a new thread to avoid blocking the Automate Thread
            try
            {
                ThreadExecution.Execute(() =>
                {
                    // Create a new instance of the SkybotClient with the corresponding Session
                    theResult = new SkybotClient.SkybotClient().ReleaseJob(theBinder.RJobName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Hold Job"
    /// </summary>
    [ActivityRuntime(Executes = typeof(HoldSkybotJobActivity))]
    public class HoldSkybotJobRuntime : SkybotRuntime
    {
        /// <summary>
        /// Places the job named by RJobName on hold. Nothing is written back to the workflow.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (HoldSkybotJobBinder)args.Binder;
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.HoldSkybotJobActivity, theBinder.RJobName);
            //Set the starting progress of the Activity
            Progress = 60;

            // Start a new thread to avoid blocking the Automate Thread
            try
            {
                ThreadExecution.Execute(() =>
                {
                    // Create a new instance of the SkybotClient with the corresponding Session
                    theResult = new SkybotClient.SkybotClient().HoldJob(theBinder.RJobName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Delete Job"
    /// </summary>
    [ActivityRuntime(Executes = typeof(DeleteSkybotJobActivity))]
    public class DeleteSkybotJobRuntime : SkybotRuntime
    {
        /// <summary>
        /// Deletes the job named by RJobName. Nothing is written back to the workflow.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (DeleteSkybotJobBinder)args.Binder;
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.DeleteSkybotJobActivity, theBinder.RJobName);
            //Set the starting progress of the Activity
            Progress = 60;

            // Start a new thread to avoid blocking the Automate Thread
            try
            {
                ThreadExecution.Execute(() =>
                {
                    // Create a new instance of the SkybotClient with the corresponding Session
                    theResult = new SkybotClient.SkybotClient().DeleteJob(theBinder.RJobName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Wait Job"
    /// </summary>
    [ActivityRuntime(Executes = typeof(WaitSkybotJobActivity))]
    public class WaitSkybotJobRuntime : SkybotRuntime
    {
        /// <summary>
        /// Waits on the instance RInstanceID, with RTimeOut passed to the client. The log line
        /// shows InstanceID, but the request uses the resolved RInstanceID.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (WaitSkybotJobBinder)args.Binder;
            var theResult = new SkybotResultConstruct();


            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.RunSkybotWaitActivity, theBinder.InstanceID);
            //Set the starting progress of the Activity
            Progress = 60;

            try
            {
                ThreadExecution.Execute(() =>
                {
                    // Wait for the Job to finish and get the corresponding Job State
                    theResult = new SkybotClient.SkybotClient().WaitForJob(theBinder.RInstanceID, theBinder.RTimeOut, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            // After this check, Value is turned into text with Convert.ToString, so a null Value
            // stores an empty string in RResultVariable.
            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            
            // Updates the Result Variable provided with the corresponding value from the Skybot Result
            UpdateVariable(theBinder.RResultVariable, Convert.ToString(theResult.Value));

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Get Job"
    /// </summary>
    [ActivityRuntime(Executes = typeof(GetSkybotJobActivity))]
    public class GetSkybotJobRuntime : SkybotRuntime
    {
        /// <summary>
        /// Fetches the definition of the job named by RJobName and stores it as text in
        /// RResultVariable.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (GetSkybotJobBinder)args.Binder;
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.GetSkybotJobActivity, theBinder.RJobName);
            //Set the starting progress of the Activity
            Progress = 60;

            try
            {
                ThreadExecution.Execute(() =>
                {
                    // Get the corresponding Job Definition of the given job
                    theResult = new SkybotClient.SkybotClient().GetJobDefinition(theBinder.RJobName, skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            // Set the intermediate progress of the Activity
            Progress = 70;
            
            // Progress is already 70 when this check runs, so a failed lookup still shows 70.
            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);
            

            // Updates the Result Variable provided with the corresponding value from the Skybot Result
            UpdateVariable(theBinder.RResultVariable, Convert.ToString(theResult.Value));


            // Set the final progress of the Activity
            Progress = 90;
        }
    }
    
    /// <summary>
    ///     Runtime of the Activity "Skybot - Run Job"
    /// </summary>
    [ActivityRuntime(Executes = typeof(RunSkybotJobActivity))]
    public class RunSkybotJobRuntime : SkybotRuntime
    {
        /// <summary>
        /// Starts the job with Wait passed through. The returned instance IDs are only kept when a
        /// table name is given.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (RunSkybotJobBinder)args.Binder;
            var theResult = new SkybotResultConstruct();

            // Create the new Skybot Session with the information provided at the Session Binder
            var skybotSession = theBinder.HostTypeConnection == HostTypeConnection.New ? GetSkybotSession(theBinder) : GetSession(args.SessionName) as SkybotSessionConstruct;

            //Log the output
            Log(R.RunSkybotJobActivity, theBinder.RJobName);
            //Set the starting progress of the Activity
            Progress = 60;


            // Start a new thread to avoid blocking the Automate Thread
            try
            {
                ThreadExecution.Execute(() =>
                {
                    //Run the Job
                    theResult = new SkybotClient.SkybotClient().RunJob(
                                                                       theBinder.RJobName,
                                                                       theBinder.Wait,
                                                                       Timeout.Infinite,
                                                                       skybotSession);
                }, this);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            if (theResult.Error)
                throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, theResult.ErrorMessage);

            // Checks if the return values should be added to a DataSet
            if (!string.IsNullOrEmpty(theBinder.InstanceIDsDataset))
            {
                // This block runs only when InstanceIDsDataset is non-empty. Without a table name,
                // the returned IDs are not stored anywhere.
                var dataset = new DataSet(new[] { "InstanceIDs" });

                var resultList = (List<string>)theResult.Value;
                foreach (var resultItem in resultList)
                    dataset.Rows.Add(dataset.CreateRow(resultItem));

                CreateDataset(theBinder.InstanceIDsDataset, dataset);
            }

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - Create Skybot Session"
    /// </summary>
    [ActivityRuntime(Executes = typeof(CreateSkybotSessionActivity))]
    public class CreateSkybotSessionRuntime : ActivityRuntime
    {
        /// <summary>
        /// Builds the session settings and registers them under the session name. Later steps read
        /// them back through GetSession, and no request is sent to the scheduler here.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var theBinder = (CreateSkybotSessionBinder)args.Binder;

            //Log the output
            Log(R.ConnectSkybotActivity, theBinder.RIP, theBinder.RPort);
            //Set the starting progress of the Activity
            Progress = 60;

            // The try block also covers the proxy port conversion, so a bad port is reported as an
            // ActivityException like any other failure.
            try
            {


                // Create a Skybot Session and save the information for the later requests
                var theSkybotSession = new SkybotSessionConstruct
                {
                    IP = theBinder.RIP,
                    Port = theBinder.RPort,
                    UserName = theBinder.RUserName,
                    Password = GetCredentialValue(theBinder.Password),
                    UseHttps = theBinder.UseHttps
                };
                var theProxy = new ProxyConstruct();
                theProxy.Type = theBinder.ProxyType;
                // Default selects the global setting. Only a WinHttp proxy list is copied, and
                // it is copied as Custom so that later requests see an explicit server and port.
                // Any other global type leaves Type at Default with no server set.
                if (theProxy.Type == ProxyType.Default) // Global proxy
                {
                    //Automate Proxy (WinHttp List)
                    if (DefaultSettings.Proxy.Type == Proxy.WinHttpProxyList)
                    {
                        theProxy.Type = ProxyType.Custom;
                        theProxy.Server = DefaultSettings.Proxy.Hostname;
                        theProxy.Port = DefaultSettings.Proxy.Port;
                        theProxy.Username = DefaultSettings.Proxy.Username;
                        // The stored proxy password is only resolved when it is not blank, which
                        // leaves Password unset for an anonymous proxy.
                        if (!string.IsNullOrWhiteSpace(DefaultSettings.Proxy.Password))
                            theProxy.Password = GetCredentialValue(DefaultSettings.Proxy.Password);
                    }
                    //else if nothing is known just act as if there is no proxy prepared
                }
                else if (theProxy.Type == ProxyType.Custom) // Custom Proxy
                {
                    theProxy.Server = theBinder.ProxyServer;
                    // Convert.ToInt32 turns null into 0 and throws FormatException or
                    // OverflowException for non-numeric or out-of-range text. Those exceptions are
                    // caught below and wrapped.
                    theProxy.Port = Convert.ToInt32(theBinder.RProxyPort);
                    // Credentials are applied only when both the user and the password are
                    // non-blank. A user without a password, or a password without a user, is
                    // ignored.
                    if (!String.IsNullOrWhiteSpace(theBinder.ProxyUser) && !String.IsNullOrWhiteSpace(theBinder.ProxyPassword))
                    {
                        theProxy.Username = theBinder.ProxyUser;
                        theProxy.Password = GetCredentialValue(theBinder.ProxyPassword);
                    }
                }
                // The proxy is attached in every case, even when no proxy fields were filled in.
                theSkybotSession.Proxy = theProxy;

                // If construction or the port conversion threw before this point, no session is
                // registered.
                AddSession(args.SessionName, theSkybotSession, false);
            }
            catch (AmAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Muffle(() => { throw new ActivityException(SkybotError.ErrorCreatingSession, R.ErrorSessionNotValid_f, ex.Message); });
            }

            // Set the final progress of the Activity
            Progress = 90;
        }
    }

    /// <summary>
    ///     Runtime of the Activity "Skybot - End Skybot Session"
    /// </summary>
    [ActivityRuntime(Executes = typeof(EndSkybotSessionActivity))]
    public class EndSkybotSessionRuntime : ActivityRuntime
    {
        /// <summary>
        /// Only removes the named session from the workflow. No request is made to the scheduler
        /// here.
        /// </summary>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            //Log the output
            Log(R.CloseSkybotActivity, args.SessionName);
            //Set the starting progress of the Activity
            Progress = 60;

            // End the corresponding Skybot Session
            RemoveSession(args.SessionName);

            // Set the final progress of the Activity
            Progress = 90;
        }
    }
}
