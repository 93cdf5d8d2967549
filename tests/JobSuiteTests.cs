namespace BrareRa.Tests
{
    using AutoMate.Plugins.BrareRa.Activities.Skybot;
    using AutoMate.Plugins.BrareRa.Binders.Skybot;
    using Xunit;

    public class JobSuiteTests : SchedulerTest
    {
        [Theory]
        [InlineData("Name", "MonthEndClose")]
        [InlineData("duration", "3")]
        public void ListSkybotJobSuiteListsTheMatchingSuites(string filter, string value)
        {
            var binder = Connect(new ListSkybotJobSuiteBinder { Dataset = "suites" });
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = filter, VariableValues = value });
            Run<ListSkybotJobSuiteActivity>(binder);
            Assert.Equal(new[] { "MonthEndClose" }, Rows("suites"));
        }

        [Theory]
        [InlineData("Name", "DailyMaintenance")]
        [InlineData("job_suite_name", "DailyMaintenance")]
        public void ListRunningSkybotJobSuiteListsTheRunningInstances(string filter, string value)
        {
            Run<RunSkybotJobSuiteActivity>(Connect(new RunSkybotJobSuiteBinder { JobSuiteName = "DailyMaintenance", Wait = true }));
            // Without a wait this instance stays Running for the suite's duration. Its id, kept in
            // the variable, marks the one row expected.
            Run<RunSkybotJobSuiteActivity>(Connect(new RunSkybotJobSuiteBinder { JobSuiteName = "DailyMaintenance", InstanceIDVariable = "id" }));
            // A running instance of another suite, which the name filter must drop.
            Run<RunSkybotJobSuiteActivity>(Connect(new RunSkybotJobSuiteBinder { JobSuiteName = "MonthEndClose" }));
            var binder = Connect(new ListRunningSkybotJobSuiteBinder { Dataset = "running" });
            binder.ParamBinder.Add(new ParametersBinder { VariableNames = filter, VariableValues = value });
            Run<ListRunningSkybotJobSuiteActivity>(binder);
            Assert.Equal(new[] { "JobSuiteName", "InstanceID", "StartTime" }, State.Datasets["running"].Columns);
            Assert.StartsWith("DailyMaintenance|" + State.Variables["id"] + "|20", Assert.Single(Rows("running")));
        }

        [Fact]
        public void GetSkybotJobSuiteWritesTheDefinition()
        {
            Run<GetSkybotJobSuiteActivity>(Connect(new GetSkybotJobSuiteBinder { JobSuiteName = "DailyMaintenance", ResultVariable = "def" }));
            Assert.Contains("\"jobs\":[\"CleanTempFiles\",\"ArchiveLogs\"]", State.Variables["def"]);
        }

        [Fact]
        public void RunSkybotJobSuitePutsTheInstanceIdIntoTheVariable()
        {
            Run<RunSkybotJobSuiteActivity>(Connect(new RunSkybotJobSuiteBinder { JobSuiteName = "DailyMaintenance", InstanceIDVariable = "id" }));
            // Fetch returns the body whatever the status, so a wrong id would show a not-found
            // message here rather than throw.
            Assert.Contains("\"job_suite_name\":\"DailyMaintenance\"", Fetch("job_suite_history/" + State.Variables["id"]));
        }

        [Fact]
        public void WaitSkybotJobSuiteWritesTheFinalStatus()
        {
            Run<RunSkybotJobSuiteActivity>(Connect(new RunSkybotJobSuiteBinder { JobSuiteName = "DailyMaintenance", InstanceIDVariable = "id" }));
            Run<WaitSkybotJobSuiteActivity>(Connect(new WaitSkybotJobSuiteBinder { InstanceID = "%id%", TimeOut = "", ResultVariable = "status" }));
            Assert.Equal("Completed", State.Variables["status"]);
        }

        [Fact]
        public void HoldSkybotJobSuiteHoldsTheSuite()
        {
            Run<HoldSkybotJobSuiteActivity>(Connect(new HoldSkybotJobSuiteBinder { JobSuiteName = "MonthEndClose" }));
            Assert.Contains("\"status\":\"held\"", Fetch("job_suites/MonthEndClose"));
        }

        [Fact]
        public void ReleaseSkybotJobSuiteReleasesTheSuite()
        {
            Fetch("job_suites/MonthEndClose/hold", "POST");
            Run<ReleaseSkybotJobSuiteActivity>(Connect(new ReleaseSkybotJobSuiteBinder { JobSuiteName = "MonthEndClose" }));
            Assert.Contains("\"status\":\"released\"", Fetch("job_suites/MonthEndClose"));
        }

        [Fact]
        public void CloneSkybotJobSuiteCopiesTheSuite()
        {
            Run<CloneSkybotJobSuiteActivity>(Connect(new CloneSkybotJobSuiteBinder { JobSuiteName = "MonthEndClose", JobSuiteNewName = "QuarterEndClose" }));
            // The clone is a deep copy under the new name, so its job list must equal the
            // source's.
            Assert.Contains("\"jobs\":[\"BackupDatabase\",\"NightlyReport\"]", Fetch("job_suites/QuarterEndClose"));
        }

        [Fact]
        public void DeleteSkybotJobSuiteDeletesTheSuite()
        {
            Run<DeleteSkybotJobSuiteActivity>(Connect(new DeleteSkybotJobSuiteBinder { JobSuiteName = "MonthEndClose" }));
            // After the delete, a GET answers 404 with this message, which Fetch returns as the
            // body.
            Assert.Contains("job suite MonthEndClose not found", Fetch("job_suites/MonthEndClose"));
        }
    }
}
