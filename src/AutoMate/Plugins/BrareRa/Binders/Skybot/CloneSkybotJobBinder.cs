namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that clones a job.
    /// </summary>
    public class CloneSkybotJobBinder : SessionBinder
    {
        /// <summary>The job's name, as entered.</summary>
        public string JobName { get; set; }

        /// <summary>The job's name, resolved.</summary>
        public string RJobName { get; set; }

        /// <summary>The copy's name, as entered.</summary>
        public string JobNewName { get; set; }

        /// <summary>The copy's name, resolved.</summary>
        public string RJobNewName { get; set; }
    }
}
