namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that clones a scheduler variable.
    /// </summary>
    public class CloneSkybotVariableBinder : SessionBinder
    {
        /// <summary>The scheduler variable's name, as entered.</summary>
        public string VariableName { get; set; }

        /// <summary>The scheduler variable's name, resolved.</summary>
        public string RVariableName { get; set; }

        /// <summary>The new name, as entered.</summary>
        public string VariableNewName { get; set; }

        /// <summary>The new name, resolved.</summary>
        public string RVariableNewName { get; set; }
    }
}
