// Stand-in for the BestHTTP library: requests go out for real through System.Net.Http; each finished
// request's callback runs on the player loop's next frame, which waits for the requests in flight.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Cookies;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public byte[] Data { get; internal set; }
        public string DataAsText { get { return Data == null ? string.Empty : Encoding.UTF8.GetString(Data); } }
        public List<Cookie> Cookies { get; internal set; }
        /// <summary>
        /// Real BestHTTP also counts a 304 Not Modified reply as a success; here only a 2xx status
        /// does.
        /// </summary>
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
    }

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; private set; }
        public OnRequestFinishedDelegate Callback;
        public byte[] RawData;
        public List<Cookie> Cookies = new List<Cookie>();
        public bool DisableCache;
        public TimeSpan Timeout = TimeSpan.FromSeconds(60);
        /// <summary>
        /// ConnectTimeout is kept but not applied. Only Timeout, through the cancellation token
        /// made in Send, ends a request early, and that request then ends in the TimedOut state.
        /// </summary>
        public TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
        public HTTPRequestStates State { get; private set; }
        public Exception Exception { get; private set; }
        public HTTPResponse Response { get; private set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? string.Empty)); }
        public void AddHeader(string name, string value) { headers[name] = value; }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            if (RawData != null) message.Content = new ByteArrayContent(RawData);
            else if (fields.Count > 0) message.Content = new FormUrlEncodedContent(fields);
            foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            if (Cookies.Count > 0) message.Headers.TryAddWithoutValidation("Cookie", string.Join("; ", Cookies.Select(c => c.Name + "=" + c.Value)));
            var cts = new CancellationTokenSource(Timeout);
            var task = Run(message, cts.Token);
            Engine.Track(task);
            return this;
        }

        async Task Run(HttpRequestMessage message, CancellationToken token)
        {
            HTTPResponse response = null;
            try
            {
                using (var r = await client.SendAsync(message, token))
                {
                    response = new HTTPResponse { StatusCode = (int)r.StatusCode, Data = await r.Content.ReadAsByteArrayAsync() };
                    IEnumerable<string> set;
                    response.Cookies = r.Headers.TryGetValues("Set-Cookie", out set) ? set.Select(Cookie.Parse).ToList() : null;
                }
                State = HTTPRequestStates.Finished;
            }
            catch (OperationCanceledException) { State = HTTPRequestStates.TimedOut; }
            catch (Exception e) { Exception = e; State = HTTPRequestStates.Error; }
            Response = response;
            var cb = Callback;
            Engine.mainThread.Enqueue(() => { if (cb != null) cb(this, response); });
        }
    }
}

namespace BestHTTP.Cookies
{
    public class Cookie
    {
        public string Name;
        public string Value;
        public Cookie(string name, string value) { Name = name; Value = value; }
        internal static Cookie Parse(string header)
        {
            // Only the name=value pair before the first semicolon is kept. Attributes such as
            // path, domain and expiry are dropped, where BestHTTP parses them.
            var pair = header.Split(';')[0];
            int eq = pair.IndexOf('=');
            return eq < 0 ? new Cookie(pair.Trim(), string.Empty) : new Cookie(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim());
        }
        public override string ToString() { return Name + "=" + Value; }
    }
}
