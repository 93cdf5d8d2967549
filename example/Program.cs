// The host's part, for trying the plug-in: runs a task file, one step a line, through the plug-in's
// runtimes as the host would, and prints the log, then the task's variables and datasets.
namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using AutoMate.Plugins.BrareRa;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using AutoMate.Plugins.BrareRa.Runtime;
    using AutoMate.Plugins.Runtime;

    /// <summary>
    /// Runs a task file: one step a line, "ActivityName Key=Value ... +Filter=Value ...", # starts a comment.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the task file named by the first argument; exits 1 on the first failing step.
        /// </summary>
        public static int Main(string[] args)
        {
            var state = new TaskState { Log = Console.WriteLine };
            var plugin = new BrareRaPluginRuntime();
            var assembly = typeof(BrareRaPlugin).Assembly;
            try
            {
                foreach (var line in File.ReadAllLines(args[0]))
                {
                    var words = Regex.Matches(line, "#.*|(?:[^\\s\"#]+|\"[^\"]*\")+").Select(m => m.Value).TakeWhile(w => !w.StartsWith("#")).ToList();
                    if (words.Count == 0)
                        continue;
                    var activity = assembly.GetType("AutoMate.Plugins.BrareRa.Activities.Skybot." + words[0] + "Activity", true);
                    var binderType = assembly.GetType("AutoMate.Plugins.BrareRa.Binders.Skybot." + words[0] + "Binder");
                    var binder = binderType == null ? null : Activator.CreateInstance(binderType);
                    string sessionName = null;
                    foreach (var word in words.Skip(1))
                    {
                        var key = word.Substring(0, word.IndexOf('='));
                        var value = word.Substring(key.Length + 1).Replace("\"", "");
                        if (key == "SessionName")
                            sessionName = value;
                        else if (key.StartsWith("+"))
                            ((List<ParametersBinder>)binderType.GetProperty("ParamBinder").GetValue(binder)).Add(new ParametersBinder { VariableNames = key.Substring(1), VariableValues = value });
                        else
                        {
                            var property = binderType.GetProperty(key) ?? throw new ArgumentException(words[0] + " has no setting " + key);
                            property.SetValue(binder, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value) : Convert.ChangeType(value, property.PropertyType));
                        }
                    }
                    plugin.CreateRuntime(activity).Execute(new ExecuteArgs(binder, sessionName, state));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error: " + ex.Message);
                return 1;
            }
            foreach (var variable in state.Variables)
                Console.WriteLine(variable.Key + " = " + variable.Value);
            foreach (var dataset in state.Datasets)
            {
                Console.WriteLine(dataset.Key + ": " + string.Join(" | ", dataset.Value.Columns));
                foreach (var row in dataset.Value.Rows)
                    Console.WriteLine("  " + string.Join(" | ", row));
            }
            return 0;
        }
    }
}
