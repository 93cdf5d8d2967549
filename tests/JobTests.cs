namespace BrareRa.Tests
{
    using AutoMate.Plugins.BrareRa.Activities.Skybot;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using AutoMate.Plugins.Runtime;
    using Xunit;

    public class JobTests : SchedulerTest
    {
        [Theory]
        [InlineData("Name", "CleanTempFiles", "CleanTempFiles")]
        [InlineData("AgentName", "LinuxAgent01", "CleanTempFiles")]
        [InlineData("AgentID", "A1", "BackupDatabase")]
        [InlineData("AgentGroupName", "LinuxServers", "NightlyReport")]
        [InlineData("AgentGroupID", "G2", "ArchiveLogs")]
        [InlineData("command", "report.sh", "NightlyReport")]
        public void ListSkybotJobMapsEachFilterNameToItsField(string filter, string value, string job)
        {
            var binder = Connect(new ListSkybotJobBinder { Dataset = "jobs" });
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = filter, VariableValues = value });
            Run<ListSkybotJobActivity>(binder);
            Assert.Equal(new[] { job }, Rows("jobs"));
        }

        [Theory]
        [InlineData("Name", "CleanTempFiles")]
        [InlineData("job_name", "CleanTempFiles")]
        public void ListRunningSkybotJobListsTheRunningInstances(string filter, string value)
        {
            Run<RunSkybotJobActivity>(Connect(new RunSkybotJobBinder { JobName = "CleanTempFiles", Wait = true }));
            // This instance stays Running. Its id, the only row of the ids dataset, must be the
            // listed instance.
            Run<RunSkybotJobActivity>(Connect(new RunSkybotJobBinder { JobName = "CleanTempFiles", InstanceIDsDataset = "ids" }));
            // Another job's running instance, removed by the name filter.
            Run<RunSkybotJobActivity>(Connect(new RunSkybotJobBinder { JobName = "BackupDatabase" }));
            var binder = Connect(new ListRunningSkybotJobBinder { Dataset = "running" });
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = filter, VariableValues = value });
            Run<ListRunningSkybotJobActivity>(binder);
            Assert.Equal(new[] { "JobName", "InstanceID", "StartTime" }, State.Datasets["running"].Columns);
            // The row is name, id and start time joined by '|'. The start time is in ISO
            // round-trip form, so it begins with the year's digits.
            Assert.StartsWith("CleanTempFiles|" + Rows("ids")[0] + "|20", Assert.Single(Rows("running")));
        }

        [Fact]
        public void GetSkybotJobWritesTheDefinition()
        {
            Run<GetSkybotJobActivity>(Connect(new GetSkybotJobBinder { JobName = "NightlyReport", ResultVariable = "def" }));
            // The definition is written as compact JSON, so the key and value appear with no space
            // between them.
            Assert.Contains("\"agent_group_name\":\"LinuxServers\"", State.Variables["def"]);
        }

        [Fact]
        public void RunSkybotJobWithWaitReturnsOnceTheInstanceCompleted()
        {
            Run<RunSkybotJobActivity>(Connect(new RunSkybotJobBinder { JobName = "CleanTempFiles", Wait = true, InstanceIDsDataset = "ids" }));
            Assert.Contains("\"status\":\"Completed\"", Fetch("job_history/" + Assert.Single(Rows("ids"))));
        }

        [Fact]
        public void WaitSkybotJobWritesTheFinalStatus()
        {
            Run<RunSkybotJobActivity>(Connect(new RunSkybotJobBinder { JobName = "CleanTempFiles", InstanceIDsDataset = "ids" }));
            // A TimeOut of -1 must still let the step return, writing Completed once the instance
            // ends.
            Run<WaitSkybotJobActivity>(Connect(new WaitSkybotJobBinder { InstanceID = Rows("ids")[0], TimeOut = "-1", ResultVariable = "status" }));
            Assert.Equal("Completed", State.Variables["status"]);
        }

        [Fact]
        public void WaitSkybotJobFailsPastItsTimeout()
        {
            // This relies on BackupDatabase running for longer than the one-second limit given
            // below.
            Run<RunSkybotJobActivity>(Connect(new RunSkybotJobBinder { JobName = "BackupDatabase", InstanceIDsDataset = "ids" }));
            var binder = Connect(new WaitSkybotJobBinder { InstanceID = Rows("ids")[0], TimeOut = "1", ResultVariable = "status" });
            var error = Assert.Throws<ActivityException>(() => Run<WaitSkybotJobActivity>(binder));
            Assert.Contains("did not finish within 1 seconds", error.Message);
            // The timeout fails the step before the result is written, so the variable stays
            // unset.
            Assert.False(State.Variables.ContainsKey("status"));
        }

        [Fact]
        public void HoldSkybotJobHoldsTheJob()
        {
            Run<HoldSkybotJobActivity>(Connect(new HoldSkybotJobBinder { JobName = "NightlyReport" }));
            Assert.Contains("\"status\":\"held\"", Fetch("jobs/NightlyReport"));
        }

        [Fact]
        public void ReleaseSkybotJobReleasesTheJob()
        {
            Run<ReleaseSkybotJobActivity>(Connect(new ReleaseSkybotJobBinder { JobName = "ArchiveLogs" }));
            Assert.Contains("\"status\":\"released\"", Fetch("jobs/ArchiveLogs"));
        }

        [Fact]
        public void CloneSkybotJobCopiesTheJob()
        {
            Run<CloneSkybotJobActivity>(Connect(new CloneSkybotJobBinder { JobName = "NightlyReport", JobNewName = "NightlyReport2" }));
            // The clone deep-copies every field, so the source's command must appear under the new
            // name.
            Assert.Contains("\"command\":\"report.sh\"", Fetch("jobs/NightlyReport2"));
        }

        [Fact]
        public void DeleteSkybotJobDeletesTheJob()
        {
            Run<DeleteSkybotJobActivity>(Connect(new DeleteSkybotJobBinder { JobName = "NightlyReport" }));
            // After the delete, a GET answers 404 with this message, which Fetch returns as the
            // body.
            Assert.Contains("job NightlyReport not found", Fetch("jobs/NightlyReport"));
        }
    }
}
