namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that holds a job suite.
    /// </summary>
    public class HoldSkybotJobSuiteBinder : SessionBinder
    {
        /// <summary>The job suite's name, as entered.</summary>
        public string JobSuiteName { get; set; }

        /// <summary>The job suite's name, resolved.</summary>
        public string RJobSuiteName { get; set; }
    }
}
