namespace AutoMate.Plugins.BrareRa.Binders
{
    using AutoMate.Plugins.BrareRa.Constructs;

    /// <summary>
    /// The connection settings every scheduler step has. An R-prefixed property is the resolved form
    /// of the plain property of the same name, filled by the host before the step runs.
    /// </summary>
    public class SessionBinder
    {
        /// <summary>Whether the step uses the named session or makes its own connection.</summary>
        public HostTypeConnection HostTypeConnection { get; set; }

        /// <summary>The server's address, as entered.</summary>
        public string IP { get; set; }

        /// <summary>The server's address, resolved.</summary>
        public string RIP { get; set; }

        /// <summary>The server's port, as entered.</summary>
        public string Port { get; set; }

        /// <summary>The server's port, resolved.</summary>
        public string RPort { get; set; }

        /// <summary>The user name, as entered.</summary>
        public string UserName { get; set; }

        /// <summary>The user name, resolved.</summary>
        public string RUserName { get; set; }

        /// <summary>The password credential.</summary>
        public string Password { get; set; }

        /// <summary>Whether requests use https.</summary>
        public bool UseHttps { get; set; }

        /// <summary>The kind of proxy.</summary>
        public ProxyType ProxyType { get; set; }

        /// <summary>The custom proxy's host name.</summary>
        public string ProxyServer { get; set; }

        /// <summary>The custom proxy's port, as entered.</summary>
        public string ProxyPort { get; set; }

        /// <summary>The custom proxy's port, resolved.</summary>
        public string RProxyPort { get; set; }

        /// <summary>The custom proxy's user name.</summary>
        public string ProxyUser { get; set; }

        /// <summary>The custom proxy's password credential.</summary>
        public string ProxyPassword { get; set; }
    }
}
