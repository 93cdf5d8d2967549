namespace AutoMate.Plugins.BrareRa.Activities.Skybot
{
    /// <summary>
    /// The activity that clones a job.
    /// </summary>
    public class CloneSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that clones a job suite.
    /// </summary>
    public class CloneSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that clones a notification list.
    /// </summary>
    public class CloneSkybotNotificationListActivity
    {
    }

    /// <summary>
    /// The activity that clones a scheduler variable.
    /// </summary>
    public class CloneSkybotVariableActivity
    {
    }

    /// <summary>
    /// The activity that opens a named session.
    /// </summary>
    public class CreateSkybotSessionActivity
    {
    }

    /// <summary>
    /// The activity that deletes a job.
    /// </summary>
    public class DeleteSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that deletes a job suite.
    /// </summary>
    public class DeleteSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that deletes a notification list.
    /// </summary>
    public class DeleteSkybotNotificationListActivity
    {
    }

    /// <summary>
    /// The activity that deletes a scheduler variable.
    /// </summary>
    public class DeleteSkybotVariableActivity
    {
    }

    /// <summary>
    /// The activity that disables an event monitor.
    /// </summary>
    public class DisableEventMonitorSkybotActivity
    {
    }

    /// <summary>
    /// The activity that enables an event monitor.
    /// </summary>
    public class EnableEventMonitorSkybotActivity
    {
    }

    /// <summary>
    /// The activity that closes a named session.
    /// </summary>
    public class EndSkybotSessionActivity
    {
    }

    /// <summary>
    /// The activity that reads a job's definition.
    /// </summary>
    public class GetSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that reads a job suite's definition.
    /// </summary>
    public class GetSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that reads a notification list's definition.
    /// </summary>
    public class GetSkybotNotificationListActivity
    {
    }

    /// <summary>
    /// The activity that reads a scheduler variable's definition.
    /// </summary>
    public class GetSkybotVariableActivity
    {
    }

    /// <summary>
    /// The activity that holds an agent's queue.
    /// </summary>
    public class HoldSkybotAgentQueueActivity
    {
    }

    /// <summary>
    /// The activity that holds a job.
    /// </summary>
    public class HoldSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that holds a job suite.
    /// </summary>
    public class HoldSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that lists the running job instances.
    /// </summary>
    public class ListRunningSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that lists the running job suite instances.
    /// </summary>
    public class ListRunningSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that lists agents.
    /// </summary>
    public class ListSkybotAgentActivity
    {
    }

    /// <summary>
    /// The activity that lists jobs.
    /// </summary>
    public class ListSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that lists job suites.
    /// </summary>
    public class ListSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that lists notification lists.
    /// </summary>
    public class ListSkybotNotificationListActivity
    {
    }

    /// <summary>
    /// The activity that lists scheduler variables.
    /// </summary>
    public class ListSkybotVariableActivity
    {
    }

    /// <summary>
    /// The activity that releases an agent's queue.
    /// </summary>
    public class ReleaseSkybotAgentQueueActivity
    {
    }

    /// <summary>
    /// The activity that releases a job.
    /// </summary>
    public class ReleaseSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that releases a job suite.
    /// </summary>
    public class ReleaseSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that renames a scheduler variable.
    /// </summary>
    public class RenameSkybotVariableActivity
    {
    }

    /// <summary>
    /// The activity that runs a job.
    /// </summary>
    public class RunSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that runs a job suite.
    /// </summary>
    public class RunSkybotJobSuiteActivity
    {
    }

    /// <summary>
    /// The activity that sets a scheduler variable's value.
    /// </summary>
    public class UpdateSkybotVariableActivity
    {
    }

    /// <summary>
    /// The activity that waits for a job instance.
    /// </summary>
    public class WaitSkybotJobActivity
    {
    }

    /// <summary>
    /// The activity that waits for a job suite instance.
    /// </summary>
    public class WaitSkybotJobSuiteActivity
    {
    }
}
