namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that sets a scheduler variable's value.
    /// </summary>
    public class UpdateSkybotVariableBinder : SessionBinder
    {
        /// <summary>The scheduler variable's name, as entered.</summary>
        public string VariableName { get; set; }

        /// <summary>The scheduler variable's name, resolved.</summary>
        public string RVariableName { get; set; }

        /// <summary>The new value, as entered.</summary>
        public string Value { get; set; }
    }
}
