// Stand-in for the game's server (login, logic, pay and chat servers in one): a console program on
// 127.0.0.1 that answers http://HOST:PORT/<subAddress>/ the way the game's handlers read a reply: a
// 4-digit status (1000 = success) followed by JSON. The reply for a request is read from
// <subAddress>.json in the first of its replies folders that has it (replies/ by default), an object
// keyed by the request's "module" ("" for requests without one); a request that also names an "exc" is
// answered from the key "module/exc" where the file has one.
// A reply's "_status" sets its status. "$host" in a reply's string becomes the address the request was
// sent to, "$now" the server's clock (Unix seconds), and "$a.b" the request's value at that path; a key
// "$a.b" becomes that value too, and its entry is left out when the request has none. It keeps no game
// rules and decides nothing.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    public sealed class GameServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string[] repliesDirs;
        public int Port { get; private set; }

        public GameServer(int port, params string[] repliesDirs)
        {
            Port = port;
            this.repliesDirs = repliesDirs;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>A free port on this machine.</summary>
        public static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The replies folder beside this source file, found upwards from the program.</summary>
        public static string DefaultRepliesDir()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string dir = Path.Combine(d.FullName, "stubs", "server", "replies");
                    if (Directory.Exists(dir)) return dir;
                }
            return Path.Combine(Directory.GetCurrentDirectory(), "replies");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string text;
            int httpStatus = 200;
            try
            {
                string sub = ctx.Request.Url.AbsolutePath.Trim('/').Split('/')[0];
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject request = ReadRequest(body, ctx.Request.ContentType);
                string module = request.Value<string>("module") ?? string.Empty;
                string exc = request.Value<string>("exc");
                JToken reply = FindReply(sub, module, exc);
                if (reply == null)
                {
                    httpStatus = 404;
                    text = "<!DOCTYPE html><html><body>No reply for " + sub + "/" + module + "</body></html>";
                }
                else
                {
                    reply = Fill(reply.DeepClone(), request, ctx.Request.UserHostName);
                    int status = 1000;
                    var obj = reply as JObject;
                    if (obj != null && obj["_status"] != null)
                    {
                        status = obj.Value<int>("_status");
                        obj.Remove("_status");
                    }
                    text = status.ToString("0000") + reply.ToString(Formatting.None);
                }
                Console.Out.WriteLine("[server] " + sub + (module.Length > 0 ? "/" + module : "") + " -> " + text.Substring(0, Math.Min(4, text.Length)));
            }
            catch (Exception e)
            {
                httpStatus = 500;
                text = "<!DOCTYPE html><html><body>" + WebUtility.HtmlEncode(e.Message) + "</body></html>";
            }
            var bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = httpStatus;
            ctx.Response.ContentType = httpStatus == 200 ? "text/plain; charset=utf-8" : "text/html; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>A JSON body as it is, or form fields as an object of strings.</summary>
        static JObject ReadRequest(string body, string contentType)
        {
            string t = body.TrimStart();
            if (t.StartsWith("{")) return JObject.Parse(t);
            var obj = new JObject();
            var form = HttpUtility.ParseQueryString(body);
            foreach (string key in form.AllKeys.Where(k => k != null)) obj[key] = form[key];
            return obj;
        }

        JToken FindReply(string sub, string module, string exc)
        {
            string file = repliesDirs.Select(d => Path.Combine(d, sub + ".json")).FirstOrDefault(File.Exists);
            if (file == null) return null;
            var replies = JObject.Parse(File.ReadAllText(file));
            return (string.IsNullOrEmpty(exc) ? null : replies[module + "/" + exc]) ?? replies[module];
        }

        static JToken Fill(JToken token, JObject request, string host)
        {
            if (token.Type == JTokenType.String)
            {
                string s = token.Value<string>();
                if (s.Contains("$host")) return s.Replace("$host", host);
                if (s == "$now") return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                if (s.StartsWith("$") && s.Length > 1) return request.SelectToken(s.Substring(1))?.DeepClone() ?? JValue.CreateNull();
                return token;
            }
            if (token is JContainer c)
                foreach (var child in c.Children().ToList())
                {
                    if (child is JProperty p)
                    {
                        p.Value = Fill(p.Value, request, host);
                        if (!p.Name.StartsWith("$") || p.Name.Length < 2) continue;
                        string key = request.SelectToken(p.Name.Substring(1))?.ToString();
                        if (string.IsNullOrEmpty(key)) p.Remove();
                        else p.Replace(new JProperty(key, p.Value));
                    }
                    else ((JArray)c)[((JArray)c).IndexOf(child)] = Fill(child, request, host);
                }
            return token;
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            string[] dirs = args.Length > 1 ? args.Skip(1).ToArray() : new[] { DefaultRepliesDir() };
            using (var server = new GameServer(port, dirs))
            {
                server.Start();
                Console.Out.WriteLine("[server] listening on 127.0.0.1:" + port + ", replies from " + string.Join(", ", dirs));
                Console.Out.Flush();
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
