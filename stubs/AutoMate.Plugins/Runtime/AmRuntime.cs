// Stand-in for the automation host's plug-in SDK: only the members the plug-in calls.
namespace AutoMate.Plugins.Runtime
{
    using System;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Base of a plug-in's entry class: finds and creates the runtimes of its activities.
    /// </summary>
    public abstract class AmRuntime
    {
        /// <summary>
        /// Creates the runtime, in the entry class's own assembly, that executes the activity type.
        /// </summary>
        public ActivityRuntime CreateRuntime(Type activityType)
        {
            var runtimeType = GetType().Assembly.GetTypes()
                .FirstOrDefault(t => t.GetCustomAttribute<ActivityRuntimeAttribute>()?.Executes == activityType);
            if (runtimeType == null)
                throw new ArgumentException("no runtime executes " + activityType.FullName);
            return (ActivityRuntime)Activator.CreateInstance(runtimeType);
        }
    }
}
