// A stand-in for the scheduler server, for running the plug-in without the real one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace SkybotServer
{
    /// <summary>
    /// An in-memory scheduler REST server on loopback, seeded from a JSON file.
    /// </summary>
    public sealed class SchedulerServer : IDisposable
    {
        private static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>
        {
            { "jobs", "job" }, { "job_suites", "job suite" }, { "variables", "variable" },
            { "notification_lists", "notification list" }, { "agents", "agent" }, { "event_monitors", "event monitor" },
            { "job_history", "instance" }, { "job_suite_history", "instance" },
        };

        private readonly object gate = new object();
        private readonly JsonObject state;
        private readonly Dictionary<JsonNode, DateTime> ends = new Dictionary<JsonNode, DateTime>();
        private HttpListener listener;
        private int counter = 1000;

        /// <summary>
        /// Loads the in-memory state from the JSON seed file.
        /// </summary>
        public SchedulerServer(string seedFile)
        {
            state = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
            foreach (string key in Kinds.Keys.Append("users"))
            {
                if (!(state[key] is JsonArray))
                {
                    state[key] = new JsonArray();
                }
            }
        }

        /// <summary>
        /// Starts serving http://127.0.0.1:{port}/api/ (a free port when 0) and returns the port.
        /// </summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            HttpListener http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/api/");
            http.Start();
            listener = http;
            new Thread(() => Serve(http)) { IsBackground = true }.Start();
            return port;
        }

        /// <summary>
        /// Stops the listener.
        /// </summary>
        public void Dispose()
        {
            listener?.Close();
        }

        private void Serve(HttpListener http)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            int status;
            string json;
            try
            {
                string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (gate)
                {
                    Authorize(context.Request.Headers["Authorization"]);
                    JsonNode body;
                    (status, body) = Route(context.Request.HttpMethod, context.Request.Url, text);
                    json = body.ToJsonString();
                }
            }
            catch (Exception e)
            {
                status = e is ApiException api ? api.Status : 500;
                json = new JsonObject { ["message"] = e.Message }.ToJsonString();
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away or the server stopped.
            }
        }

        private void Authorize(string header)
        {
            string pair = null;
            try
            {
                if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                {
                    pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                }
            }
            catch (Exception)
            {
            }
            if (!state["users"].AsArray().Any(u => pair == Text(u["name"]) + ":" + Text(u["password"])))
            {
                throw new ApiException(401, "invalid user or password");
            }
        }

        private (int, JsonNode) Route(string method, Uri url, string text)
        {
            string[] segments = url.AbsolutePath.Trim('/').Split('/').Skip(1).Select(Uri.UnescapeDataString).ToArray();
            string collection = segments.Length > 0 ? segments[0] : "";
            string action = method + " " + string.Join("/", segments.Skip(2));
            bool runnable = collection == "jobs" || collection == "job_suites";
            bool core = runnable || collection == "variables" || collection == "notification_lists" || collection == "agents";
            bool known = Kinds.TryGetValue(collection, out string kind) && (segments.Length == 1 ? method == "GET" : action switch
            {
                "GET " => true,
                "DELETE " => core,
                "PUT " => collection == "variables",
                "POST clone" => core && collection != "agents",
                "POST rename" => collection == "variables",
                "POST hold" or "POST release" or "POST run" => runnable,
                "POST queue/hold" or "POST queue/release" => collection == "agents",
                "POST enable" or "POST disable" => collection == "event_monitors",
                _ => false,
            });
            if (!known)
            {
                throw new ApiException(404, $"no route for {method} {url.AbsolutePath}");
            }
            JsonArray items = state[collection].AsArray();
            string key = kind == "instance" ? "instance_id" : "name";
            foreach (JsonObject item in items.OfType<JsonObject>().Where(ends.ContainsKey))
            {
                item["status"] = DateTime.UtcNow < ends[item] ? "Running" : "Completed";
            }
            if (segments.Length == 1)
            {
                string[][] filter = url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Split('=', 2).Select(s => Uri.UnescapeDataString(s.Replace('+', ' '))).ToArray()).ToArray();
                return (200, new JsonArray(items.OfType<JsonObject>()
                    .Where(o => filter.All(f => o.TryGetPropertyValue(f[0], out JsonNode v) && Text(v) == (f.Length > 1 ? f[1] : "")))
                    .Select(o => o.DeepClone()).ToArray()));
            }
            string name = segments[1];
            JsonObject found = Find(items, key, name) ?? throw new ApiException(404, $"{kind} {name} not found");
            switch (action)
            {
                case "GET ":
                    return (200, found);
                case "DELETE ":
                    items.Remove(found);
                    return (200, new JsonObject());
                case "PUT ":
                    found["value"] = (Body(text)["value"] ?? throw new ApiException(400, "value is required")).DeepClone();
                    return (200, found);
                case "POST clone":
                    JsonObject copy = found.DeepClone().AsObject();
                    copy["name"] = NewName(text, items, kind);
                    items.Add(copy);
                    return (201, copy);
                case "POST rename":
                    found["name"] = NewName(text, items, kind);
                    return (200, found);
                case "POST run":
                    if (Text(found["status"]) == "held")
                    {
                        throw new ApiException(409, $"{kind} {name} is held");
                    }
                    string id = (++counter).ToString(CultureInfo.InvariantCulture);
                    double.TryParse(Text(found["duration"]), NumberStyles.Float, CultureInfo.InvariantCulture, out double duration);
                    DateTime start = DateTime.UtcNow;
                    string prefix = collection == "jobs" ? "job" : "job_suite";
                    JsonObject instance = new JsonObject
                    {
                        ["instance_id"] = id, [prefix + "_name"] = name, ["start_time"] = start.ToString("o"), ["status"] = "Running",
                    };
                    ends[instance] = start.AddSeconds(duration);
                    state[prefix + "_history"].AsArray().Add(instance);
                    return (201, new JsonObject { ["instance_ids"] = new JsonArray(JsonValue.Create(id)) });
                default:
                    string verb = segments[segments.Length - 1];
                    if (collection == "event_monitors")
                    {
                        found["enabled"] = verb == "enable";
                    }
                    else
                    {
                        found[collection == "agents" ? "queue_status" : "status"] = verb == "hold" ? "held" : "released";
                    }
                    return (200, found);
            }
        }

        private static string NewName(string text, JsonArray items, string kind)
        {
            string name = Text(Body(text)["name"]) ?? throw new ApiException(400, "name is required");
            if (Find(items, "name", name) != null)
            {
                throw new ApiException(409, $"{kind} {name} already exists");
            }
            return name;
        }

        private static JsonObject Body(string text)
        {
            try
            {
                return JsonNode.Parse(text) as JsonObject ?? new JsonObject();
            }
            catch (JsonException)
            {
                throw new ApiException(400, "invalid JSON body");
            }
        }

        private static JsonObject Find(JsonArray items, string key, string value)
        {
            return items.OfType<JsonObject>().FirstOrDefault(o => Text(o[key]) == value);
        }

        private static string Text(JsonNode node)
        {
            return node == null ? null : node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }

        private sealed class ApiException : Exception
        {
            public ApiException(int status, string message)
                : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }
    }
}
