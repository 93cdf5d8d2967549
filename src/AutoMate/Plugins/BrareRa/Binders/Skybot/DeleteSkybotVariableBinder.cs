namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that deletes a scheduler variable.
    /// </summary>
    public class DeleteSkybotVariableBinder : SessionBinder
    {
        /// <summary>The scheduler variable's name, as entered.</summary>
        public string VariableName { get; set; }

        /// <summary>The scheduler variable's name, resolved.</summary>
        public string RVariableName { get; set; }
    }
}
