// Stand-in for the automation host's plug-in SDK: only the members the plug-in calls.
namespace AutoMate.Plugins.Runtime
{
    using System;
    using System.Collections.Generic;
    using AutoMate.Plugins.Types;

    /// <summary>
    /// What one step gets: its binder, its session name, and the state the steps of one task share.
    /// </summary>
    public class ExecuteArgs
    {
        /// <summary>
        /// Creates the arguments of one step.
        /// </summary>
        public ExecuteArgs(object binder, string sessionName, TaskState state)
        {
            Binder = binder;
            SessionName = sessionName;
            State = state;
        }

        /// <summary>
        /// The step's settings.
        /// </summary>
        public object Binder { get; }

        /// <summary>
        /// The name of the session the step opens, uses or closes.
        /// </summary>
        public string SessionName { get; }

        /// <summary>
        /// The task's state.
        /// </summary>
        public TaskState State { get; }
    }

    /// <summary>
    /// The state that the steps of one task run share.
    /// </summary>
    public class TaskState
    {
        /// <summary>
        /// The task's variables by name.
        /// </summary>
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The task's datasets by name.
        /// </summary>
        public Dictionary<string, DataSet> Datasets { get; } = new Dictionary<string, DataSet>();

        /// <summary>
        /// The task's open sessions by name.
        /// </summary>
        public Dictionary<string, object> Sessions { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Receives each log line as it is written.
        /// </summary>
        public Action<string> Log { get; set; }
    }
}
