namespace AutoMate.Plugins.BrareRa.Actions
{
    /// <summary>
    /// The answer of a scheduler request: a value, or the server's error.
    /// </summary>
    public class SkybotResultConstruct
    {
        /// <summary>Whether the server reported a failure.</summary>
        public bool Error { get; set; }

        /// <summary>The server's message when it failed.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>The answer's value.</summary>
        public object Value { get; set; }
    }
}
