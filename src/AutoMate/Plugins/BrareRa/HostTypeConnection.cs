namespace AutoMate.Plugins.BrareRa
{
    /// <summary>
    /// Where a step's connection to the scheduler comes from.
    /// </summary>
    public enum HostTypeConnection
    {
        /// <summary>The session opened earlier under the step's session name.</summary>
        Session = 0,

        /// <summary>A connection that the step makes itself from its own settings.</summary>
        New
    }
}
