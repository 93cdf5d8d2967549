namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that enables an event monitor.
    /// </summary>
    public class EnableEventMonitorSkybotBinder : SessionBinder
    {
        /// <summary>The event monitor's name, as entered.</summary>
        public string EventMonitorName { get; set; }

        /// <summary>The event monitor's name, resolved.</summary>
        public string REventMonitorName { get; set; }
    }
}
