namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that deletes a job.
    /// </summary>
    public class DeleteSkybotJobBinder : SessionBinder
    {
        /// <summary>The job's name, as entered.</summary>
        public string JobName { get; set; }

        /// <summary>The job's name, resolved.</summary>
        public string RJobName { get; set; }
    }
}
