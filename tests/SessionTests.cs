/*
 * Checks how the plug-in's session steps build, store and remove a scheduler session in the task
 * state. It also checks how other steps choose between a stored session and the connection on
 * their own binder. Failures are covered too: server messages, unreachable hosts and bad proxy
 * ports come back as ActivityException, while a repeated filter key comes back as a bare
 * ArgumentException.
 */
namespace BrareRa.Tests
{
    using System;
    using AutoMate.Plugins.BrareRa.Actions;
    using AutoMate.Plugins.BrareRa.Activities.Skybot;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using AutoMate.Plugins.BrareRa.Constructs;
    using AutoMate.Plugins.Runtime;
    using Xunit;

    public class SessionTests : SchedulerTest
    {
        [Fact]
        public void CreateSkybotSessionRegistersTheConnectionSettings()
        {
            // Run uses the session name "s", so the session is stored under that key, and its
            // fields must match what Connect filled.
            Run<CreateSkybotSessionActivity>(Connect(new CreateSkybotSessionBinder { UseHttps = true }));
            var session = Assert.IsType<SkybotSessionConstruct>(State.Sessions["s"]);
            Assert.Equal(new[] { "127.0.0.1", Port, "admin", "secret" }, new[] { session.IP, session.Port, session.UserName, session.Password });
            Assert.True(session.UseHttps);
            // A binder with no proxy settings leaves the session's proxy at Default.
            Assert.Equal(ProxyType.Default, session.Proxy.Type);
        }

        [Fact]
        public void EndSkybotSessionRemovesTheSession()
        {
            Run<CreateSkybotSessionActivity>(Connect(new CreateSkybotSessionBinder()));
            // Ending needs no settings, so a null binder is passed and the session is found by the
            // name "s" alone.
            Run<EndSkybotSessionActivity>(null);
            Assert.Empty(State.Sessions);
        }

        [Fact]
        public void NewBuildsTheSessionFromTheBinderWhileTheDefaultUsesTheNamedSession()
        {
            // Without Connect the binder keeps its default connection type, which uses the named
            // session. None exists yet, so the step fails.
            Assert.Throws<ActivityException>(() => Run<GetSkybotVariableActivity>(new GetSkybotVariableBinder { VariableName = "RetryCount", ResultVariable = "def" }));
            Run<CreateSkybotSessionActivity>(Connect(new CreateSkybotSessionBinder()));
            Run<GetSkybotVariableActivity>(new GetSkybotVariableBinder { VariableName = "RetryCount", ResultVariable = "def", Password = "wrong" });
            Assert.Contains("RetryCount", State.Variables["def"]);
            var binder = Connect(new GetSkybotVariableBinder { VariableName = "RetryCount", ResultVariable = "def" });
            binder.Password = "wrong";
            var error = Assert.Throws<ActivityException>(() => Run<GetSkybotVariableActivity>(binder));
            Assert.Equal("The scheduler request failed: invalid user or password", error.Message);
        }

        /// <summary>
        /// Proxy credentials are kept only as a pair. A password of one space counts as blank, as
        /// does an empty user, and either blank drops both to null.
        /// </summary>
        [Theory]
        [InlineData("proxyuser", "proxypass", "proxyuser", "proxypass")]
        [InlineData("proxyuser", " ", null, null)]
        [InlineData("", "proxypass", null, null)]
        public void CreateSkybotSessionCopiesACustomProxyWithCredentialsOnlyAsAPair(string user, string password, string expectedUser, string expectedPassword)
        {
            // The port text "3128" must come through as the number 3128.
            var binder = Connect(new CreateSkybotSessionBinder { ProxyType = ProxyType.Custom, ProxyServer = "proxy.local", ProxyPort = "3128" });
            binder.ProxyUser = user;
            binder.ProxyPassword = password;
            Run<CreateSkybotSessionActivity>(binder);
            var proxy = ((SkybotSessionConstruct)State.Sessions["s"]).Proxy;
            Assert.Equal((ProxyType.Custom, "proxy.local", 3128), (proxy.Type, proxy.Server, proxy.Port));
            Assert.Equal((expectedUser, expectedPassword), (proxy.Username, proxy.Password));
        }

        [Fact]
        public void CreateSkybotSessionWithANonNumericProxyPortFailsAndRegistersNoSession()
        {
            var binder = Connect(new CreateSkybotSessionBinder { ProxyType = ProxyType.Custom, ProxyServer = "proxy.local", ProxyPort = "http" });
            Assert.Throws<ActivityException>(() => Run<CreateSkybotSessionActivity>(binder));
            // The parse failure happens before the session is registered, so none is left behind.
            Assert.Empty(State.Sessions);
        }

        [Fact]
        public void AServerFailureRaisesActivityExceptionWithTheServersMessage()
        {
            var error = Assert.Throws<ActivityException>(() => Run<GetSkybotJobActivity>(Connect(new GetSkybotJobBinder { JobName = "Missing", ResultVariable = "def" })));
            Assert.Equal("The scheduler request failed: job Missing not found", error.Message);
            Assert.False(State.Variables.ContainsKey("def"));
        }

        [Fact]
        public void AnUnreachableServerOrProxyRaisesActivityException()
        {
            var binder = Connect(new ListSkybotAgentBinder { Dataset = "agents" });
            // Nothing is expected to listen on loopback port 1, so the connection fails.
            binder.Port = "1";
            Assert.Throws<ActivityException>(() => Run<ListSkybotAgentActivity>(binder));
            // Here the scheduler port is right but the proxy at port 1 cannot be reached, which
            // must fail the same way.
            binder = Connect(new ListSkybotAgentBinder { Dataset = "agents", ProxyType = ProxyType.Custom, ProxyServer = "127.0.0.1", ProxyPort = "1" });
            Assert.Throws<ActivityException>(() => Run<ListSkybotAgentActivity>(binder));
            // Neither failed listing creates the dataset.
            Assert.Empty(State.Datasets);
        }

        [Fact]
        public void ARepeatedFilterKeyThrowsArgumentExceptionUnwrapped()
        {
            var binder = Connect(new ListSkybotJobSuiteBinder { Dataset = "suites" });
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = "Name", VariableValues = "MonthEndClose" });
            // This key differs from the first only in letter case and still counts as a repeat.
            // The test expects the ArgumentException itself, not one wrapped in ActivityException.
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = "name", VariableValues = "DailyMaintenance" });
            Assert.Throws<ArgumentException>(() => Run<ListSkybotJobSuiteActivity>(binder));
        }
    }
}
