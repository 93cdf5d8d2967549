// Stand-in for the automation host's plug-in SDK: only the members the plug-in calls.
namespace AutoMate.Plugins.Runtime
{
    using System;

    /// <summary>
    /// Marks the runtime class that executes an activity type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityRuntimeAttribute : Attribute
    {
        /// <summary>
        /// The activity type the runtime executes.
        /// </summary>
        public Type Executes { get; set; }
    }

    /// <summary>
    /// Ties a plug-in's runtime entry class to its definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        /// <summary>
        /// The plug-in's definition type.
        /// </summary>
        public Type DefinedBy { get; set; }
    }
}
