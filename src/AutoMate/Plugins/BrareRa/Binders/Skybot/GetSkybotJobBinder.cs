namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that reads a job's definition.
    /// </summary>
    public class GetSkybotJobBinder : SessionBinder
    {
        /// <summary>The job's name, as entered.</summary>
        public string JobName { get; set; }

        /// <summary>The job's name, resolved.</summary>
        public string RJobName { get; set; }

        /// <summary>The task variable that receives the answer, as entered.</summary>
        public string ResultVariable { get; set; }

        /// <summary>The task variable that receives the answer, resolved.</summary>
        public string RResultVariable { get; set; }
    }
}
