namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that releases an agent's queue.
    /// </summary>
    public class ReleaseSkybotAgentQueueBinder : SessionBinder
    {
        /// <summary>The agent's name, as entered.</summary>
        public string AgentName { get; set; }

        /// <summary>The agent's name, resolved.</summary>
        public string RAgentName { get; set; }
    }
}
