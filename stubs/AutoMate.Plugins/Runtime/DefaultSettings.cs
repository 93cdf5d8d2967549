// Stand-in for the automation host's plug-in SDK: only the members the plug-in calls.
namespace AutoMate.Plugins.Runtime
{
    /// <summary>
    /// The kinds of the host's global proxy setting.
    /// </summary>
    public enum Proxy
    {
        /// <summary>No proxy.</summary>
        None = 0,

        /// <summary>A proxy server given in the settings.</summary>
        Custom,

        /// <summary>The system's WinHTTP proxy list.</summary>
        WinHttpProxyList
    }

    /// <summary>
    /// The host's global proxy setting.
    /// </summary>
    public class ProxySettings
    {
        /// <summary>The kind of proxy.</summary>
        public Proxy Type { get; set; }

        /// <summary>The proxy's host name.</summary>
        public string Hostname { get; set; }

        /// <summary>The proxy's port.</summary>
        public int Port { get; set; }

        /// <summary>The proxy's user name.</summary>
        public string Username { get; set; }

        /// <summary>The proxy's password, as stored.</summary>
        public string Password { get; set; }
    }

    /// <summary>
    /// The host's global settings.
    /// </summary>
    public static class DefaultSettings
    {
        /// <summary>The global proxy setting.</summary>
        public static ProxySettings Proxy { get; } = new ProxySettings();
    }
}
