// Stand-in for the automation host's plug-in SDK: only the members the plug-in calls.
namespace AutoMate.Plugins.Runtime
{
    using System;

    /// <summary>
    /// Raised when the task is aborted while a step runs.
    /// </summary>
    public class AmAbortException : Exception
    {
    }

    /// <summary>
    /// A step's failure: an error code and a formatted message.
    /// </summary>
    public class ActivityException : Exception
    {
        /// <summary>
        /// Creates the failure with its code and the message formatted from its arguments.
        /// </summary>
        public ActivityException(Enum code, string format, params object[] args)
            : base(string.Format(format, args))
        {
            Code = code;
        }

        /// <summary>
        /// The error code.
        /// </summary>
        public Enum Code { get; }
    }

    /// <summary>
    /// Runs a step's work for the host (the real host runs it on a worker thread that an abort stops).
    /// </summary>
    public static class ThreadExecution
    {
        /// <summary>
        /// Runs the action and lets its exception through.
        /// </summary>
        public static void Execute(Action action, ActivityRuntime runtime)
        {
            action();
        }
    }
}
