/*
 * Talks to the scheduler's REST API, one synchronous HTTP request per call, with each public
 * method mapping to a path under "/api/" and a reader that turns a successful body into the
 * result's Value. Every request goes through Send, which builds the URL from the session's scheme,
 * IP and port, adds Basic authentication and the session's custom proxy, and turns a non-success
 * status into an Error result carrying the server's "message" or the status line. List methods
 * parse the JSON body into names or rows, and definition methods return the body text unchanged.
 * RunJob and RunJobSuite start a run and, when asked, hand each new instance id to WaitFor, which
 * polls that instance's history entry until its status leaves "Running" or the timeout passes.
 */
namespace AutoMate.Plugins.BrareRa.SkybotClient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Text.Json;
    using System.Threading;
    using AutoMate.Plugins.BrareRa.Actions;
    using AutoMate.Plugins.BrareRa.Constructs;

    /// <summary>
    /// The scheduler's REST client: each method sends one request on the session's connection and
    /// returns the answer's value, or Error with the server's message.
    /// </summary>
    public class SkybotClient
    {
        /// <summary>
        /// Pause between status polls in WaitFor, so a waited instance costs about four requests
        /// per second.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(250);

        /// <summary>The names of the jobs that match the filter.</summary>
        public SkybotResultConstruct GetListOfJobs(Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            // Names reads the body as an array of objects and keeps each one's "name" string; a
            // null filter throws in Query before any request is sent.
            return Send(session, HttpMethod.Get, "jobs" + Query(filter), null, Names);
        }

        /// <summary>The names of the job suites that match the filter.</summary>
        public SkybotResultConstruct GetListOfJobSuites(Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Get, "job_suites" + Query(filter), null, Names);
        }

        /// <summary>The names of the variables that match the filter.</summary>
        public SkybotResultConstruct GetListOfVariables(Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Get, "variables" + Query(filter), null, Names);
        }

        /// <summary>The names of the agents that match the filter.</summary>
        public SkybotResultConstruct GetListOfAgents(Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Get, "agents" + Query(filter), null, Names);
        }

        /// <summary>The names of the notification lists that match the filter.</summary>
        public SkybotResultConstruct GetListOfNotificationLists(Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Get, "notification_lists" + Query(filter), null, Names);
        }

        /// <summary>The running job instances that match the filter: job name, instance id, start time.</summary>
        public SkybotResultConstruct GetListOfRunningJobs(Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            return GetRunning("job_history", "job_name", filter, session);
        }

        /// <summary>The running job suite instances that match the filter: suite name, instance id, start time.</summary>
        public SkybotResultConstruct GetListOfRunningJobSuites(Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            return GetRunning("job_suite_history", "job_suite_name", filter, session);
        }

        /// <summary>The job's definition as JSON text.</summary>
        public SkybotResultConstruct GetJobDefinition(string name, SkybotSessionConstruct session)
        {
            // The identity reader returns the body text unchanged as the definition.
            return Send(session, HttpMethod.Get, "jobs/" + Segment(name), null, json => json);
        }

        /// <summary>The job suite's definition as JSON text.</summary>
        public SkybotResultConstruct GetJobSuiteDefinition(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Get, "job_suites/" + Segment(name), null, json => json);
        }

        /// <summary>The variable's definition as JSON text.</summary>
        public SkybotResultConstruct GetVariableDefinition(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Get, "variables/" + Segment(name), null, json => json);
        }

        /// <summary>The notification list's definition as JSON text.</summary>
        public SkybotResultConstruct GetNotificationListDefinition(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Get, "notification_lists/" + Segment(name), null, json => json);
        }

        /// <summary>Runs the job; the instance ids, after waiting for each when wait is set.</summary>
        public SkybotResultConstruct RunJob(string name, bool wait, int timeout, SkybotSessionConstruct session)
        {
            return Run("jobs", "job_history", name, wait, timeout, session);
        }

        /// <summary>Runs the job suite; the instance ids, after waiting for each when wait is set.</summary>
        public SkybotResultConstruct RunJobSuite(string name, bool wait, int timeout, SkybotSessionConstruct session)
        {
            return Run("job_suites", "job_suite_history", name, wait, timeout, session);
        }

        /// <summary>Waits until the job instance is no longer running; its final status.</summary>
        public SkybotResultConstruct WaitForJob(string instanceId, string timeout, SkybotSessionConstruct session)
        {
            return WaitFor("job_history", instanceId, timeout, session);
        }

        /// <summary>Waits until the job suite instance is no longer running; its final status.</summary>
        public SkybotResultConstruct WaitForJobSuite(string instanceId, string timeout, SkybotSessionConstruct session)
        {
            return WaitFor("job_suite_history", instanceId, timeout, session);
        }

        /// <summary>Holds the job.</summary>
        public SkybotResultConstruct HoldJob(string name, SkybotSessionConstruct session)
        {
            // With a null reader, a successful request yields Value null, so callers check only
            // Error.
            return Send(session, HttpMethod.Post, "jobs/" + Segment(name) + "/hold", null, null);
        }

        /// <summary>Releases the job.</summary>
        public SkybotResultConstruct ReleaseJob(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "jobs/" + Segment(name) + "/release", null, null);
        }

        /// <summary>Deletes the job.</summary>
        public SkybotResultConstruct DeleteJob(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Delete, "jobs/" + Segment(name), null, null);
        }

        /// <summary>Copies the job under a new name.</summary>
        public SkybotResultConstruct CloneJob(string name, string newName, SkybotSessionConstruct session)
        {
            // The anonymous object serializes to {"name":"<newName>"} as the request body.
            return Send(session, HttpMethod.Post, "jobs/" + Segment(name) + "/clone", new { name = newName }, null);
        }

        /// <summary>Holds the job suite.</summary>
        public SkybotResultConstruct HoldJobSuite(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "job_suites/" + Segment(name) + "/hold", null, null);
        }

        /// <summary>Releases the job suite.</summary>
        public SkybotResultConstruct ReleaseJobSuite(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "job_suites/" + Segment(name) + "/release", null, null);
        }

        /// <summary>Deletes the job suite.</summary>
        public SkybotResultConstruct DeleteJobSuite(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Delete, "job_suites/" + Segment(name), null, null);
        }

        /// <summary>Copies the job suite under a new name.</summary>
        public SkybotResultConstruct CloneJobSuite(string name, string newName, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "job_suites/" + Segment(name) + "/clone", new { name = newName }, null);
        }

        /// <summary>Copies the variable under a new name.</summary>
        public SkybotResultConstruct CloneVariable(string name, string newName, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "variables/" + Segment(name) + "/clone", new { name = newName }, null);
        }

        /// <summary>Gives the variable a new name.</summary>
        public SkybotResultConstruct RenameVariable(string name, string newName, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "variables/" + Segment(name) + "/rename", new { name = newName }, null);
        }

        /// <summary>Sets the variable's value.</summary>
        public SkybotResultConstruct UpdateVariable(string name, string value, SkybotSessionConstruct session)
        {
            // The body serializes as {"value":"<value>"}; a null value is sent as JSON null.
            return Send(session, HttpMethod.Put, "variables/" + Segment(name), new { value }, null);
        }

        /// <summary>Deletes the variable.</summary>
        public SkybotResultConstruct DeleteVariable(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Delete, "variables/" + Segment(name), null, null);
        }

        /// <summary>Copies the notification list under a new name.</summary>
        public SkybotResultConstruct CloneNotificationList(string name, string newName, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "notification_lists/" + Segment(name) + "/clone", new { name = newName }, null);
        }

        /// <summary>Deletes the notification list.</summary>
        public SkybotResultConstruct DeleteNotificationList(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Delete, "notification_lists/" + Segment(name), null, null);
        }

        /// <summary>Holds the agent's queue.</summary>
        public SkybotResultConstruct HoldAgentQueue(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "agents/" + Segment(name) + "/queue/hold", null, null);
        }

        /// <summary>Releases the agent's queue.</summary>
        public SkybotResultConstruct ReleaseAgentQueue(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "agents/" + Segment(name) + "/queue/release", null, null);
        }

        /// <summary>Enables the event monitor.</summary>
        public SkybotResultConstruct EnableEventMonitor(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "event_monitors/" + Segment(name) + "/enable", null, null);
        }

        /// <summary>Disables the event monitor.</summary>
        public SkybotResultConstruct DisableEventMonitor(string name, SkybotSessionConstruct session)
        {
            return Send(session, HttpMethod.Post, "event_monitors/" + Segment(name) + "/disable", null, null);
        }

        /// <summary>
        /// Shared by both running-instance lists, which differ only in the history collection and
        /// the field that holds the job or suite name.
        /// </summary>
        private SkybotResultConstruct GetRunning(string history, string nameField, Dictionary<string, string> filter, SkybotSessionConstruct session)
        {
            // Copies the filter so the caller's dictionary is left untouched, and sets status to
            // Running, overriding any status the caller supplied.
            var query = new Dictionary<string, string>(filter) { ["status"] = "Running" };
            // Each row is [name, instance_id, start_time] as strings; a missing field makes
            // GetProperty throw, and that exception leaves this method uncaught.
            return Send(session, HttpMethod.Get, history + Query(query), null, json => Parse(json).EnumerateArray()
                .Select(i => new List<string> { i.GetProperty(nameField).GetString(), i.GetProperty("instance_id").GetString(), i.GetProperty("start_time").GetString() })
                .ToList());
        }

        /// <summary>
        /// Returns the run's result, whose Value is the list of instance ids; waiting adds checks
        /// but never changes that value.
        /// </summary>
        private SkybotResultConstruct Run(string collection, string history, string name, bool wait, int timeout, SkybotSessionConstruct session)
        {
            var result = Send(session, HttpMethod.Post, collection + "/" + Segment(name) + "/run", null, json => Parse(json).GetProperty("instance_ids")
                .EnumerateArray().Select(i => i.GetString()).ToList());
            // Waiting happens only after a successful run; a failed run is returned as is.
            if (wait && !result.Error)
            {
                // Instances are waited for one after another, each with its own full timeout, so
                // three instances and a timeout of 60 may wait up to about 180 seconds.
                foreach (var instanceId in (List<string>)result.Value)
                {
                    // The int timeout becomes text so it goes through the same parsing as a
                    // timeout typed into a step; -1 becomes "-1" and means no limit.
                    var waited = WaitFor(history, instanceId, timeout.ToString(), session);
                    // The first failed or timed-out wait ends the loop, and any later instances
                    // are not waited for.
                    if (waited.Error)
                        return waited;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the instance's first status other than "Running", such as a final status, as
        /// Value, or an Error result when a request fails or time runs out.
        /// </summary>
        private SkybotResultConstruct WaitFor(string history, string instanceId, string timeout, SkybotSessionConstruct session)
        {
            // Empty or blank text means Timeout.Infinite (-1); "-1" parses to the same value,
            // while non-numeric text makes int.Parse throw FormatException.
            var seconds = string.IsNullOrWhiteSpace(timeout) ? Timeout.Infinite : int.Parse(timeout);
            // Started before the first poll, so time spent in requests counts toward the timeout.
            var clock = Stopwatch.StartNew();
            while (true)
            {
                // Fetches the instance's history entry and reads its "status" field as a string.
                var result = Send(session, HttpMethod.Get, history + "/" + Segment(instanceId), null, json => Parse(json).GetProperty("status").GetString());
                // Checked before the timeout, so an instance that has just finished is reported as
                // finished even if the limit has passed.
                if (result.Error || (string)result.Value != "Running")
                    return result;
                // Any negative limit disables the check; a limit of 0 still allows one poll and
                // then fails if the instance is still running.
                if (seconds >= 0 && clock.Elapsed.TotalSeconds >= seconds)
                    return new SkybotResultConstruct { Error = true, ErrorMessage = "instance " + instanceId + " did not finish within " + seconds + " seconds" };
                Thread.Sleep(PollInterval);
            }
        }

        /// <summary>
        /// The reader runs only on a success status and gets the full body text; its exceptions,
        /// like network failures in the request, are not caught here.
        /// </summary>
        private static SkybotResultConstruct Send(SkybotSessionConstruct session, HttpMethod method, string path, object body, Func<string, object> read)
        {
            // A missing session throws instead of returning an Error result.
            if (session == null)
                throw new ArgumentNullException(nameof(session), "no scheduler session");
            // A new handler and client per call means proxy settings come from this session alone;
            // with Default proxy the handler keeps its default system proxy.
            var handler = new HttpClientHandler();
            if (session.Proxy != null && session.Proxy.Type == ProxyType.Custom)
            {
                handler.Proxy = new WebProxy(session.Proxy.Server, session.Proxy.Port);
                // Credentials are set only when both user name and password are non-empty;
                // otherwise the custom proxy is used without them.
                if (!string.IsNullOrEmpty(session.Proxy.Username) && !string.IsNullOrEmpty(session.Proxy.Password))
                    handler.Proxy.Credentials = new NetworkCredential(session.Proxy.Username, session.Proxy.Password);
            }
            using (var client = new HttpClient(handler))
            using (var request = new HttpRequestMessage(method, (session.UseHttps ? "https" : "http") + "://" + session.IP + ":" + session.Port + "/api/" + path))
            {
                // Basic authentication is the base64 of the UTF-8 bytes of "user:password", sent
                // on every request.
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(session.UserName + ":" + session.Password)));
                // Only calls that pass a body send content, serialized as JSON with a UTF-8
                // application/json content type.
                if (body != null)
                    request.Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
                using (var response = client.Send(request))
                {
                    // The whole body is read as text before the status is checked, so error bodies
                    // can supply a message.
                    var text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    if (response.IsSuccessStatusCode)
                        return new SkybotResultConstruct { Value = read?.Invoke(text) };
                    // The server's message wins; otherwise the text is the status code and reason,
                    // such as "404 Not Found".
                    return new SkybotResultConstruct { Error = true, ErrorMessage = MessageOf(text) ?? (int)response.StatusCode + " " + response.ReasonPhrase };
                }
            }
        }

        /// <summary>
        /// Returns the "message" of a JSON object body, or null when the body is not JSON, not an
        /// object, or has no such property.
        /// </summary>
        private static string MessageOf(string text)
        {
            try
            {
                var root = Parse(text);
                // A JSON null message gives null here, so Send falls back to the status line.
                return root.ValueKind == JsonValueKind.Object && root.TryGetProperty("message", out var message) ? message.GetString() : null;
            }
            catch (JsonException)
            {
                // Only JSON parse failures are caught, so a non-JSON error page still yields the
                // status line.
                return null;
            }
        }

        private static List<string> Names(string json)
        {
            return Parse(json).EnumerateArray().Select(i => i.GetProperty("name").GetString()).ToList();
        }

        /// <summary>
        /// Clone copies the root element so it stays usable after the JsonDocument that owns its
        /// memory is disposed.
        /// </summary>
        private static JsonElement Parse(string json)
        {
            using (var document = JsonDocument.Parse(json))
                return document.RootElement.Clone();
        }

        private static string Query(Dictionary<string, string> filter)
        {
            // Keys and values are percent-escaped and null values become empty, for example
            // {"agent":"a b"} gives "?agent=a%20b"; an empty filter adds nothing.
            return filter.Count == 0 ? "" : "?" + string.Join("&", filter.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        private static string Segment(string name)
        {
            // Escaping keeps a name with "/" or spaces in one path segment; null becomes empty,
            // which leaves a path that ends at the collection, such as "jobs/".
            return Uri.EscapeDataString(name ?? "");
        }
    }
}
