namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that runs a job suite.
    /// </summary>
    public class RunSkybotJobSuiteBinder : SessionBinder
    {
        /// <summary>The job suite's name, as entered.</summary>
        public string JobSuiteName { get; set; }

        /// <summary>The job suite's name, resolved.</summary>
        public string RJobSuiteName { get; set; }

        /// <summary>Whether the step waits until the started instances finish.</summary>
        public bool Wait { get; set; }

        /// <summary>The task variable that receives the first instance id, if set.</summary>
        public string InstanceIDVariable { get; set; }
    }
}
