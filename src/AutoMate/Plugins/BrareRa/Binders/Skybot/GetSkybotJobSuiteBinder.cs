namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that reads a job suite's definition.
    /// </summary>
    public class GetSkybotJobSuiteBinder : SessionBinder
    {
        /// <summary>The job suite's name, as entered.</summary>
        public string JobSuiteName { get; set; }

        /// <summary>The job suite's name, resolved.</summary>
        public string RJobSuiteName { get; set; }

        /// <summary>The task variable that receives the answer, as entered.</summary>
        public string ResultVariable { get; set; }

        /// <summary>The task variable that receives the answer, resolved.</summary>
        public string RResultVariable { get; set; }
    }
}
