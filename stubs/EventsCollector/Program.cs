// Stand-in for the analytics events server (MicroAnalytics uploads), for local runs and tests.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace EventsCollector
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.Error.WriteLine("EventsCollector listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string line;
                int status = Check(context.Request.HttpMethod, body, out line) ? 200 : 400;
                Console.WriteLine(status + " " + line);
                Console.Out.Flush();
                context.Response.StatusCode = status;
                context.Response.Close();
            }
        }

        // Returns true for a well-formed pack; line is then the pack as one-line JSON,
        // otherwise the reason it was refused.
        private static bool Check(string method, string body, out string line)
        {
            if (method != "POST")
            {
                line = "method " + method + " is not POST";
                return false;
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(body);
            }
            catch (JsonException e)
            {
                line = "body is not JSON: " + e.Message.Replace('\n', ' ').Replace('\r', ' ');
                return false;
            }
            using (document)
            {
                JsonElement root = document.RootElement;
                line = CheckPack(root);
                if (line != null)
                {
                    return false;
                }
                line = JsonSerializer.Serialize(root);
                return true;
            }
        }

        // Returns null when the pack is well-formed, otherwise the reason it is not.
        private static string CheckPack(JsonElement root)
        {
            if (root.ValueKind != JsonValueKind.Object)
            {
                return "root is not an object";
            }
            foreach (string key in new[] { "userId", "gameId", "eventPackId" })
            {
                JsonElement value;
                if (!root.TryGetProperty(key, out value) || value.ValueKind != JsonValueKind.String || value.GetString().Length == 0)
                {
                    return key + " is missing or not a non-empty string";
                }
            }
            JsonElement pack;
            JsonElement events;
            if (!root.TryGetProperty("eventPack", out pack) || pack.ValueKind != JsonValueKind.Object
                || !pack.TryGetProperty("events", out events) || events.ValueKind != JsonValueKind.Array)
            {
                return "eventPack.events is missing or not an array";
            }
            int index = 0;
            foreach (JsonElement item in events.EnumerateArray())
            {
                JsonElement time;
                if (item.ValueKind != JsonValueKind.Object || !item.TryGetProperty("eventTime", out time))
                {
                    return "event " + index + " is not an object with an eventTime";
                }
                index++;
            }
            return null;
        }
    }
}
