/*
 * Builds the connection settings a Skybot activity uses when its binder asks for a new connection
 * rather than a named session. Address, port, user name and HTTPS flag come from the binder, and
 * the password goes through GetCredentialValue. The proxy comes either from the binder or from the
 * default settings, and is attached to the returned construct.
 */
namespace AutoMate.Plugins.BrareRa.Runtime.Activities.Skybot
{
    using AutoMate.Plugins.Runtime;
    using AutoMate.Plugins.BrareRa.Binders;
    using AutoMate.Plugins.BrareRa.Constructs;
    using AutoMate.Plugins.BrareRa.Actions;
    using System;

    /// <summary>
    /// The base runtime for Skybot activtities
    /// </summary>
    public abstract class SkybotRuntime : ActivityRuntime
    {
        #region Methods (1) 

        // Protected Methods (1) 

        /// <summary>
        /// Gets the skybot session.
        /// </summary>
        /// <param name="binder">The binder.</param>
        /// <returns>SkybotSessionConstruct.</returns>
        protected SkybotSessionConstruct GetSkybotSession(SessionBinder binder)
        {
            // Only a new-connection binder yields settings here; any other connection type returns
            // null, so callers with an existing session must look it up by name.
            if (binder.HostTypeConnection != HostTypeConnection.New)
                return null;

            var properties = new SkybotSessionConstruct
            {
                IP = binder.RIP,
                Port = binder.RPort,
                UserName = binder.RUserName,
                Password = GetCredentialValue(binder.Password),
                UseHttps = binder.UseHttps
            };

            var proxyConstruct = new ProxyConstruct {Type = binder.ProxyType};

            // For Default, a Custom global proxy has its host, port and user copied, and the type
            // is rewritten to Custom; otherwise the construct keeps type Default with no server.
            if (proxyConstruct.Type == ProxyType.Default)
            {
                if (DefaultSettings.Proxy.Type == Proxy.Custom)
                {
                    proxyConstruct.Type = ProxyType.Custom;
                    proxyConstruct.Server = DefaultSettings.Proxy.Hostname;
                    proxyConstruct.Port = DefaultSettings.Proxy.Port;
                    proxyConstruct.Username = DefaultSettings.Proxy.Username;
                    if (!string.IsNullOrWhiteSpace(DefaultSettings.Proxy.Password))
                        proxyConstruct.Password = GetCredentialValue(DefaultSettings.Proxy.Password);
                }
            }
            else if (proxyConstruct.Type == ProxyType.Custom)
            {
                proxyConstruct.Server = binder.ProxyServer;
                proxyConstruct.Port = Convert.ToInt32(binder.RProxyPort);
                // Credentials are attached only when both user and password are non-blank, so a
                // user given without a password sends neither.
                if (!string.IsNullOrWhiteSpace(binder.ProxyUser) && !string.IsNullOrWhiteSpace(binder.ProxyPassword))
                {
                    proxyConstruct.Username = binder.ProxyUser;
                    proxyConstruct.Password = GetCredentialValue(binder.ProxyPassword);
                }
            }

            properties.Proxy = proxyConstruct;

            return properties;
        }

        #endregion Methods
    }
}
