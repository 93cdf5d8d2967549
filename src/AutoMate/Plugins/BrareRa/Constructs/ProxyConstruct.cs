namespace AutoMate.Plugins.BrareRa.Constructs
{
    /// <summary>
    /// The proxy of a scheduler session.
    /// </summary>
    public class ProxyConstruct
    {
        /// <summary>The kind of proxy.</summary>
        public ProxyType Type { get; set; }

        /// <summary>The proxy server's host name.</summary>
        public string Server { get; set; }

        /// <summary>The proxy server's port.</summary>
        public int Port { get; set; }

        /// <summary>The proxy's user name.</summary>
        public string Username { get; set; }

        /// <summary>The proxy's password.</summary>
        public string Password { get; set; }
    }
}
