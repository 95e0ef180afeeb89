using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace CalvoMex.ApiStream
{
    /// <summary>
    /// Reads Twitter's filter stream for one account: the request is a signed POST of the filter
    /// parameters, the answer a never-ending body with one JSON object per line (blank lines keep the
    /// connection alive). Each object goes to the handler given to StartCollecting, or else to the
    /// result store, until StopCollecting. Failures go to the exception handler; after one the stream
    /// is opened again a few seconds later.
    /// </summary>
    public class StreamCollector
    {
        /// <summary>
        /// Address of the filter stream: environment variable TWITTER_STREAM_URL or appSettings key
        /// TwitterStreamUrl; by default the local Twitter stand-in.
        /// </summary>
        public static string StreamUrl =
            Environment.GetEnvironmentVariable("TWITTER_STREAM_URL") ?? ConfigurationManager.AppSettings["TwitterStreamUrl"] ?? "http://127.0.0.1:8181/1.1/statuses/filter.json";

        private readonly string _consumerKey;
        private readonly string _consumerSecret;
        private readonly string _accessToken;
        private readonly string _accessTokenSecret;
        private readonly string _parameters;
        private readonly IResultStore _resultStore;
        private readonly Action<Exception, CancellationToken> _handleException;
        private readonly ManualResetEvent _stopped = new ManualResetEvent(true);
        private CancellationTokenSource _cancellation;
        private HttpWebRequest _request;
        private Thread _thread;

        public StreamCollector(string consumerKey, string consumerSecret, string accessToken, string accessTokenSecret,
            string parameters, IResultStore resultStore, Action<Exception, CancellationToken> handleException)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
            _accessToken = accessToken;
            _accessTokenSecret = accessTokenSecret;
            _parameters = parameters ?? "";
            _resultStore = resultStore;
            _handleException = handleException;
        }

        private bool IsCollecting => !_stopped.WaitOne(0);

        /// <summary>
        /// Starts reading on a background thread. Without a handler each object is written to the
        /// result store and a returned error text is reported as an exception.
        /// </summary>
        public void StartCollecting(Action<JSONObject, CancellationToken> handleObject = null)
        {
            if (IsCollecting) return;
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            handleObject = handleObject ?? ((jsonObject, t) =>
            {
                var error = _resultStore.Write(jsonObject, t);
                if (!string.IsNullOrWhiteSpace(error)) _handleException(new ApplicationException(error), t);
            });
            _stopped.Reset();
            _thread = new Thread(() => Collect(handleObject, token)) { IsBackground = true, Name = "StreamCollector" };
            _thread.Start();
        }

        /// <summary>
        /// Ends the connection and waits for the reading thread to finish.
        /// </summary>
        public void StopCollecting()
        {
            if (_cancellation == null) return;
            _cancellation.Cancel();
            _request?.Abort();
            if (_thread != null && _thread != Thread.CurrentThread) _thread.Join();
        }

        /// <summary>
        /// Waits at most milliseconds, less if collecting ends or the token is cancelled; true when
        /// collecting has ended.
        /// </summary>
        public bool Wait(int milliseconds, CancellationToken token)
        {
            WaitHandle.WaitAny(new[] { _stopped, token.WaitHandle }, milliseconds);
            return !IsCollecting;
        }

        private void Collect(Action<JSONObject, CancellationToken> handleObject, CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        ReadStream(handleObject, token);
                        if (!token.IsCancellationRequested) throw new IOException("The Twitter stream was closed by the server");
                    }
                    catch (Exception exc)
                    {
                        if (token.IsCancellationRequested) break;
                        _handleException(exc, token);
                        token.WaitHandle.WaitOne(5000);
                    }
                }
            }
            finally
            {
                _stopped.Set();
            }
        }

        private void ReadStream(Action<JSONObject, CancellationToken> handleObject, CancellationToken token)
        {
            var request = (HttpWebRequest)WebRequest.Create(StreamUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = Timeout.Infinite;
            request.ReadWriteTimeout = 90000;   // Twitter sends a keep-alive line at least every 30 seconds
            request.Headers[HttpRequestHeader.Authorization] = TwitterAccess.GetAuthorizationHeader("POST", StreamUrl,
                TwitterAccess.ParseParameters(_parameters), _consumerKey, _consumerSecret, _accessToken, _accessTokenSecret);
            _request = request;
            if (token.IsCancellationRequested) return;
            var body = Encoding.ASCII.GetBytes(_parameters);
            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(body, 0, body.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string line;
                while (!token.IsCancellationRequested && (line = reader.ReadLine()) != null)
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    handleObject(new JSONObject(line), token);
                }
            }
        }
    }
}
