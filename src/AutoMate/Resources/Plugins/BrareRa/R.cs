namespace AutoMate.Resources.Plugins.BrareRa
{
    /// <summary>
    /// The plug-in's texts: the log line of each step and the error message format.
    /// </summary>
    public static class R
    {
        /// <summary>The message of a failed step; {0} is the cause.</summary>
        public const string ErrorSessionNotValid_f = "The scheduler request failed: {0}";

        /// <summary>Log line; {0} is the server's address, {1} its port.</summary>
        public const string ConnectSkybotActivity = "Opening a scheduler session on {0}:{1}";

        /// <summary>Log line; {0} is the session's name.</summary>
        public const string CloseSkybotActivity = "Closing the scheduler session {0}";

        /// <summary>Log line; {0} is the dataset's name.</summary>
        public const string ListSkybotJobActivity = "Listing jobs into dataset {0}";

        /// <summary>Log line; {0} is the dataset's name.</summary>
        public const string ListSkybotJobSuiteActivity = "Listing job suites into dataset {0}";

        /// <summary>Log line; {0} is the dataset's name.</summary>
        public const string ListSkybotVariableActivity = "Listing variables into dataset {0}";

        /// <summary>Log line; {0} is the dataset's name.</summary>
        public const string ListSkybotNotificationListActivity = "Listing notification lists into dataset {0}";

        /// <summary>Log line; {0} is the dataset's name.</summary>
        public const string ListSkybotAgentActivity = "Listing agents into dataset {0}";

        /// <summary>Log line; {0} is the job's name.</summary>
        public const string GetSkybotJobActivity = "Getting job {0}";

        /// <summary>Log line; {0} is the job's name.</summary>
        public const string RunSkybotJobActivity = "Running job {0}";

        /// <summary>Log line; {0} is the job's name.</summary>
        public const string HoldSkybotJobActivity = "Holding job {0}";

        /// <summary>Log line; {0} is the job's name.</summary>
        public const string ReleaseSkybotJobActivity = "Releasing job {0}";

        /// <summary>Log line; {0} is the job's name.</summary>
        public const string CloneSkybotJobActivity = "Cloning job {0}";

        /// <summary>Log line; {0} is the job's name.</summary>
        public const string DeleteSkybotJobActivity = "Deleting job {0}";

        /// <summary>Log line; {0} is the instance's id.</summary>
        public const string RunSkybotWaitActivity = "Waiting for instance {0}";

        /// <summary>Log line; {0} is the job suite's name.</summary>
        public const string GetSkybotJobSuiteActivity = "Getting job suite {0}";

        /// <summary>Log line; {0} is the job suite's name.</summary>
        public const string RunSkybotJobSuiteActivity = "Running job suite {0}";

        /// <summary>Log line; {0} is the job suite's name.</summary>
        public const string HoldSkybotJobSuiteActivity = "Holding job suite {0}";

        /// <summary>Log line; {0} is the job suite's name.</summary>
        public const string ReleaseSkybotJobSuiteActivity = "Releasing job suite {0}";

        /// <summary>Log line; {0} is the job suite's name.</summary>
        public const string CloneSkybotJobSuiteActivity = "Cloning job suite {0}";

        /// <summary>Log line; {0} is the job suite's name.</summary>
        public const string DeleteSkybotJobSuiteActivity = "Deleting job suite {0}";

        /// <summary>Log line; {0} is the variable's name.</summary>
        public const string GetSkybotVariableActivity = "Getting variable {0}";

        /// <summary>Log line; {0} is the variable's name.</summary>
        public const string UpdateSkybotVariableActivity = "Updating variable {0}";

        /// <summary>Log line; {0} is the variable's name.</summary>
        public const string RenameSkybotVariableActivity = "Renaming variable {0}";

        /// <summary>Log line; {0} is the variable's name.</summary>
        public const string CloneSkybotVariableActivity = "Cloning variable {0}";

        /// <summary>Log line; {0} is the variable's name.</summary>
        public const string DeleteSkybotVariableActivity = "Deleting variable {0}";

        /// <summary>Log line; {0} is the notification list's name.</summary>
        public const string GetSkybotNotificationListNameActivity = "Getting notification list {0}";

        /// <summary>Log line; {0} is the notification list's name.</summary>
        public const string CloneSkybotNotificationListNameActivity = "Cloning notification list {0}";

        /// <summary>Log line; {0} is the notification list's name.</summary>
        public const string DeleteSkybotNotificationListNameActivity = "Deleting notification list {0}";

        /// <summary>Log line; {0} is the agent's name.</summary>
        public const string HoldSkybotAgentQueueActivity = "Holding the queue of agent {0}";

        /// <summary>Log line; {0} is the agent's name.</summary>
        public const string ReleaseSkybotAgentQueueActivity = "Releasing the queue of agent {0}";

        /// <summary>Log line; {0} is the event monitor's name.</summary>
        public const string EnableEventMonitorSkybotActivity = "Enabling event monitor {0}";

        /// <summary>Log line; {0} is the event monitor's name.</summary>
        public const string DisableEventMonitorSkybotActivity = "Disabling event monitor {0}";
    }
}
