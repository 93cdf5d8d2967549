namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that reads a scheduler variable's definition.
    /// </summary>
    public class GetSkybotVariableBinder : SessionBinder
    {
        /// <summary>The scheduler variable's name, as entered.</summary>
        public string VariableName { get; set; }

        /// <summary>The scheduler variable's name, resolved.</summary>
        public string RVariableName { get; set; }

        /// <summary>The task variable that receives the answer, as entered.</summary>
        public string ResultVariable { get; set; }

        /// <summary>The task variable that receives the answer, resolved.</summary>
        public string RResultVariable { get; set; }
    }
}
