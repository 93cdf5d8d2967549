namespace AutoMate.Plugins.BrareRa.Constructs
{
    /// <summary>
    /// The kinds of proxy a step can choose.
    /// </summary>
    public enum ProxyType
    {
        /// <summary>The host's global proxy setting.</summary>
        Default = 0,

        /// <summary>The proxy given in the step's settings.</summary>
        Custom
    }
}
