/*
 * Exercises the scheduler plugin's activities for variables, notification lists, agent queues and
 * event monitors. Each test builds a binder, passes it through Connect and executes the matching
 * activity with Run. It then checks the outcome in the shared State, as a result variable or a
 * dataset, or by reading the resource back with Fetch. The mutating tests rely on existing data:
 * the variables BackupPath, Environment and RetryCount, the lists Operators and Managers, and the
 * named agents and monitors.
 */
namespace BrareRa.Tests
{
    using AutoMate.Plugins.BrareRa.Activities.Skybot;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using Xunit;

    public class VariableTests : SchedulerTest
    {
        [Fact]
        public void ListSkybotVariableListsTheMatchingVariables()
        {
            var binder = Connect(new ListSkybotVariableBinder { Dataset = "vars" });
            // The filter pair of field value and 3 narrows the listing, and RetryCount is expected
            // to be the only matching variable, so it is the single row in the vars dataset.
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = "value", VariableValues = "3" });
            Run<ListSkybotVariableActivity>(binder);
            Assert.Equal(new[] { "RetryCount" }, Rows("vars"));
        }

        [Fact]
        public void GetSkybotVariableWritesTheDefinition()
        {
            Run<GetSkybotVariableActivity>(Connect(new GetSkybotVariableBinder { VariableName = "BackupPath", ResultVariable = "def" }));
            // This is an exact string match against compact JSON, so it depends on the name key
            // coming before the value key and on the absence of whitespace.
            Assert.Equal("{\"name\":\"BackupPath\",\"value\":\"/var/backups\"}", State.Variables["def"]);
        }

        [Fact]
        public void UpdateSkybotVariableSetsTheValue()
        {
            // The value set below contains %stage%, which is expected to be expanded from State
            // before it is sent, so %stage% 2 becomes Staging 2, the text the read-back must
            // contain.
            State.Variables["stage"] = "Staging";
            Run<UpdateSkybotVariableActivity>(Connect(new UpdateSkybotVariableBinder { VariableName = "Environment", Value = "%stage% 2" }));
            Assert.Contains("\"value\":\"Staging 2\"", Fetch("variables/Environment"));
        }

        [Fact]
        public void RenameSkybotVariableRenamesIt()
        {
            Run<RenameSkybotVariableActivity>(Connect(new RenameSkybotVariableBinder { VariableName = "Environment", VariableNewName = "Stage" }));
            // After the rename, the old value Production must be reachable under the new name
            // Stage, while a fetch of the old name returns the not-found message.
            Assert.Contains("\"value\":\"Production\"", Fetch("variables/Stage"));
            Assert.Contains("variable Environment not found", Fetch("variables/Environment"));
        }

        [Fact]
        public void CloneSkybotVariableCopiesIt()
        {
            Run<CloneSkybotVariableActivity>(Connect(new CloneSkybotVariableBinder { VariableName = "BackupPath", VariableNewName = "BackupPath2" }));
            // Only the copied value is checked on the clone; the source variable is not re-read.
            Assert.Contains("\"value\":\"/var/backups\"", Fetch("variables/BackupPath2"));
        }

        [Fact]
        public void DeleteSkybotVariableDeletesIt()
        {
            Run<DeleteSkybotVariableActivity>(Connect(new DeleteSkybotVariableBinder { VariableName = "RetryCount" }));
            Assert.Contains("variable RetryCount not found", Fetch("variables/RetryCount"));
        }
    }

    public class NotificationListTests : SchedulerTest
    {
        [Fact]
        public void ListSkybotNotificationListListsAllWithoutFilter()
        {
            Run<ListSkybotNotificationListActivity>(Connect(new ListSkybotNotificationListBinder { Dataset = "lists" }));
            // With no parameter filter every list is returned, in a dataset with one column,
            // NotificationName, and rows in the order Operators then Managers.
            Assert.Equal(new[] { "NotificationName" }, State.Datasets["lists"].Columns);
            Assert.Equal(new[] { "Operators", "Managers" }, Rows("lists"));
        }

        [Fact]
        public void GetSkybotNotificationListWritesTheDefinition()
        {
            Run<GetSkybotNotificationListActivity>(Connect(new GetSkybotNotificationListBinder { NotificationListName = "Managers", ResultVariable = "def" }));
            Assert.Contains("\"recipients\":[\"manager@example.com\"]", State.Variables["def"]);
        }

        [Fact]
        public void CloneSkybotNotificationListCopiesIt()
        {
            Run<CloneSkybotNotificationListActivity>(Connect(new CloneSkybotNotificationListBinder { NotificationListName = "Managers", NotificationListNewName = "Directors" }));
            // The new list must carry the same recipients array as its source, Managers.
            Assert.Contains("\"recipients\":[\"manager@example.com\"]", Fetch("notification_lists/Directors"));
        }

        [Fact]
        public void DeleteSkybotNotificationListDeletesIt()
        {
            Run<DeleteSkybotNotificationListActivity>(Connect(new DeleteSkybotNotificationListBinder { NotificationListName = "Operators" }));
            Assert.Contains("notification list Operators not found", Fetch("notification_lists/Operators"));
        }
    }

    public class AgentAndMonitorTests : SchedulerTest
    {
        [Theory]
        [InlineData("Name", "WinAgent01", new[] { "WinAgent01" })]
        [InlineData("OperatingSystem", "Linux", new[] { "LinuxAgent01", "LinuxAgent02" })]
        [InlineData("agent_id", "A3", new[] { "LinuxAgent02" })]
        public void ListSkybotAgentMapsItsFilterNames(string filter, string value, string[] agents)
        {
            var binder = Connect(new ListSkybotAgentBinder { Dataset = "agents" });
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = filter, VariableValues = value });
            Run<ListSkybotAgentActivity>(binder);
            Assert.Equal(agents, Rows("agents"));
        }

        [Fact]
        public void HoldSkybotAgentQueueHoldsTheQueue()
        {
            Run<HoldSkybotAgentQueueActivity>(Connect(new HoldSkybotAgentQueueBinder { AgentName = "LinuxAgent01" }));
            Assert.Contains("\"queue_status\":\"held\"", Fetch("agents/LinuxAgent01"));
        }

        [Fact]
        public void ReleaseSkybotAgentQueueReleasesTheQueue()
        {
            // The queue is first held through a direct POST so that the release below has a held
            // state to change. Without it, the assertion could pass even if the activity did
            // nothing.
            Fetch("agents/LinuxAgent01/queue/hold", "POST");
            Run<ReleaseSkybotAgentQueueActivity>(Connect(new ReleaseSkybotAgentQueueBinder { AgentName = "LinuxAgent01" }));
            Assert.Contains("\"queue_status\":\"released\"", Fetch("agents/LinuxAgent01"));
        }

        [Fact]
        public void EnableEventMonitorSkybotEnablesIt()
        {
            Run<EnableEventMonitorSkybotActivity>(Connect(new EnableEventMonitorSkybotBinder { EventMonitorName = "ServiceDownMonitor" }));
            Assert.Contains("\"enabled\":true", Fetch("event_monitors/ServiceDownMonitor"));
        }

        [Fact]
        public void DisableEventMonitorSkybotDisablesIt()
        {
            Run<DisableEventMonitorSkybotActivity>(Connect(new DisableEventMonitorSkybotBinder { EventMonitorName = "FileArrivalMonitor" }));
            Assert.Contains("\"enabled\":false", Fetch("event_monitors/FileArrivalMonitor"));
        }
    }
}
