namespace AutoMate.Plugins.BrareRa.Actions
{
    using AutoMate.Plugins.BrareRa.Constructs;

    /// <summary>
    /// The connection settings of a scheduler session.
    /// </summary>
    public class SkybotSessionConstruct
    {
        /// <summary>The server's address.</summary>
        public string IP { get; set; }

        /// <summary>The server's port.</summary>
        public string Port { get; set; }

        /// <summary>The user name.</summary>
        public string UserName { get; set; }

        /// <summary>The password.</summary>
        public string Password { get; set; }

        /// <summary>Whether requests use https.</summary>
        public bool UseHttps { get; set; }

        /// <summary>The proxy requests go through.</summary>
        public ProxyConstruct Proxy { get; set; }
    }
}
