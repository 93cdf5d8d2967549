namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    /// <summary>
    /// One filter row of a list step: a field name and the value it must have.
    /// </summary>
    public class ParametersBinder
    {
        /// <summary>The field's name.</summary>
        public string VariableNames { get; set; }

        /// <summary>The value the field must have.</summary>
        public string VariableValues { get; set; }
    }
}
