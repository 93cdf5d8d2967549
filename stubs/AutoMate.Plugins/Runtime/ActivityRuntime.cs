// Stand-in for the automation host's plug-in SDK: only the members the plug-in calls, doing what the
// host does in the plainest way, so that the plug-in's runtimes can run without the host.
namespace AutoMate.Plugins.Runtime
{
    using System;
    using System.Text.RegularExpressions;
    using AutoMate.Plugins.Types;

    /// <summary>
    /// Base of every activity runtime: runs one step of a task against the task's shared state.
    /// </summary>
    public abstract class ActivityRuntime
    {
        private ExecuteArgs current;

        /// <summary>
        /// The step's progress in percent.
        /// </summary>
        public int Progress { get; set; }

        /// <summary>
        /// Runs the step as the host does: fills each resolved property R&lt;X&gt; of the binder by
        /// expanding its plain property &lt;X&gt;, then calls <see cref="ExecuteStep"/>.
        /// </summary>
        public void Execute(ExecuteArgs args)
        {
            current = args;
            if (args.Binder != null)
            {
                foreach (var resolved in args.Binder.GetType().GetProperties())
                {
                    var plain = resolved.Name.StartsWith("R") ? args.Binder.GetType().GetProperty(resolved.Name.Substring(1)) : null;
                    if (plain != null && plain.PropertyType == typeof(string) && resolved.PropertyType == typeof(string))
                        resolved.SetValue(args.Binder, ExpandAutoMateString((string)plain.GetValue(args.Binder)));
                }
            }
            ExecuteStep(args);
        }

        /// <summary>
        /// Runs the step itself.
        /// </summary>
        protected abstract void ExecuteStep(ExecuteArgs args);

        /// <summary>
        /// Replaces each %name% with the value of the task variable of that name; unknown names stay.
        /// </summary>
        protected string ExpandAutoMateString(string text)
        {
            if (text == null)
                return null;
            return Regex.Replace(text, "%([^%]+)%", m => current.State.Variables.TryGetValue(m.Groups[1].Value, out var value) ? value : m.Value);
        }

        /// <summary>
        /// Sets a task variable, creating it when absent.
        /// </summary>
        protected void UpdateVariable(string name, string value)
        {
            current.State.Variables[name] = value;
        }

        /// <summary>
        /// Creates or replaces a task dataset.
        /// </summary>
        protected void CreateDataset(string name, DataSet dataset)
        {
            current.State.Datasets[name] = dataset;
        }

        /// <summary>
        /// Registers a session under a name; an existing one is replaced only when overwrite is set.
        /// </summary>
        protected void AddSession(string name, object session, bool overwrite)
        {
            if (!overwrite && current.State.Sessions.ContainsKey(name))
                throw new InvalidOperationException("session " + name + " already exists");
            current.State.Sessions[name] = session;
        }

        /// <summary>
        /// The session registered under the name, or null.
        /// </summary>
        protected object GetSession(string name)
        {
            return name != null && current.State.Sessions.TryGetValue(name, out var session) ? session : null;
        }

        /// <summary>
        /// Removes the session registered under the name.
        /// </summary>
        protected void RemoveSession(string name)
        {
            current.State.Sessions.Remove(name);
        }

        /// <summary>
        /// Writes a formatted line to the task's log.
        /// </summary>
        protected void Log(string format, params object[] args)
        {
            current.State.Log?.Invoke(string.Format(format, args));
        }

        /// <summary>
        /// The value of a credential as entered (the real host decrypts stored credentials here).
        /// </summary>
        protected string GetCredentialValue(string credential)
        {
            return credential;
        }

        /// <summary>
        /// Runs the action and lets its exception through.
        /// </summary>
        protected void Muffle(Action action)
        {
            action();
        }
    }
}
