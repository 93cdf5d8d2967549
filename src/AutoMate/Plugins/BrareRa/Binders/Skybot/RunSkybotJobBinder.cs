namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that runs a job.
    /// </summary>
    public class RunSkybotJobBinder : SessionBinder
    {
        /// <summary>The job's name, as entered.</summary>
        public string JobName { get; set; }

        /// <summary>The job's name, resolved.</summary>
        public string RJobName { get; set; }

        /// <summary>Whether the step waits until the started instances finish.</summary>
        public bool Wait { get; set; }

        /// <summary>The task dataset that receives the instance ids, if set.</summary>
        public string InstanceIDsDataset { get; set; }
    }
}
