namespace BrareRa.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using AutoMate.Plugins.BrareRa;
    using AutoMate.Plugins.BrareRa.Binders;
    using AutoMate.Plugins.BrareRa.Runtime;
    using AutoMate.Plugins.Runtime;
    using AutoMate.Plugins.Types;
    using SkybotServer;

    /// <summary>
    /// Base of the tests: a scheduler stand-in of its own on a free loopback port, seeded afresh for each
    /// test, and a task state that the steps run through the plug-in's entry class share.
    /// </summary>
    public abstract class SchedulerTest : IDisposable
    {
        private readonly SchedulerServer server = new SchedulerServer(Path.Combine(AppContext.BaseDirectory, "skybot.json"));

        protected SchedulerTest()
        {
            Port = server.Start(0).ToString();
        }

        protected string Port { get; }

        protected TaskState State { get; } = new TaskState();

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>Fills the binder's own connection to the stand-in as the seed's admin.</summary>
        protected T Connect<T>(T binder) where T : SessionBinder
        {
            binder.HostTypeConnection = HostTypeConnection.New;
            binder.IP = "127.0.0.1";
            binder.Port = Port;
            binder.UserName = "admin";
            binder.Password = "secret";
            return binder;
        }

        /// <summary>Runs one step as the host does, with the session name "s".</summary>
        protected void Run<TActivity>(object binder)
        {
            new BrareRaPluginRuntime().CreateRuntime(typeof(TActivity)).Execute(new ExecuteArgs(binder, "s", State));
        }

        /// <summary>The dataset's rows, each one value a column, joined by '|'.</summary>
        protected string[] Rows(string dataset)
        {
            return State.Datasets[dataset].Rows.Select(r => string.Join("|", r)).ToArray();
        }

        /// <summary>The stand-in's answer body to a request on /api/path, as the seed's admin.</summary>
        protected string Fetch(string path, string method = "GET")
        {
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(new HttpMethod(method), "http://127.0.0.1:" + Port + "/api/" + path))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:secret")));
                return client.Send(request).Content.ReadAsStringAsync().Result;
            }
        }
    }
}
