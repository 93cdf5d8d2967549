namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that clones a job suite.
    /// </summary>
    public class CloneSkybotJobSuiteBinder : SessionBinder
    {
        /// <summary>The job suite's name, as entered.</summary>
        public string JobSuiteName { get; set; }

        /// <summary>The job suite's name, resolved.</summary>
        public string RJobSuiteName { get; set; }

        /// <summary>The copy's name, as entered.</summary>
        public string JobSuiteNewName { get; set; }

        /// <summary>The copy's name, resolved.</summary>
        public string RJobSuiteNewName { get; set; }
    }
}
