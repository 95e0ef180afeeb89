using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalvoMex;
using CalvoMex.ApiStream;
using SocialService;
using Xunit;

namespace Tests
{
    public class SocialTests : IDisposable
    {
        readonly SocialServer _server;

        public SocialTests()
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            _server = new SocialServer(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.json")), url);
            Environment.SetEnvironmentVariable("TWITTER_API_URL", url);
            StreamCollector.StreamUrl = url + "1.1/statuses/filter.json";
        }

        public void Dispose() => _server.Dispose();

        static Context Account(string accessTokenSecret) =>
            new Context("local-consumer-key", "local-consumer-secret", "1001-local-access-token", accessTokenSecret);

        [Fact]
        public void GoodAccountConnectsAndReportsItsRateLimits()
        {
            using (var context = Account("local-access-token-secret"))
            {
                Assert.Equal("ok", context.CheckConnection());
                var info = context.GetRateLimitsInfo(true);
                Assert.Contains("Category: search", info);
                Assert.Contains("Resource: /search/tweets\r\n       Remaining: 179  / 180".Replace("\r\n", Environment.NewLine), info);
            }
        }

        [Fact]
        public void BadAccountIsRefused()
        {
            using (var context = Account("wrong-secret"))
            {
                Assert.Equal("Could not authenticate you.", context.CheckConnection());
                Assert.ThrowsAny<Exception>(() => context.GetRateLimitsInfo(true));
            }
        }

        class ListStore : IResultStore
        {
            public readonly List<string> Ids = new List<string>();
            public string Write(JSONObject jsonObject, CancellationToken token)
            {
                lock (Ids) Ids.Add(Utils.JsonToXml(jsonObject, "root").SelectSingleNode("/root/user/@screen_name").Value);
                return "";
            }
        }

        [Fact]
        public void StreamCollectorStoresTrackedTweetsUntilCancelled()
        {
            var store = new ListStore();
            var errors = new List<Exception>();
            var collector = new StreamCollector("local-consumer-key", "local-consumer-secret", "1001-local-access-token", "local-access-token-secret",
                "track=" + TwitterAccess.UrlEncode("test"), store, (exc, token) => errors.Add(exc));
            var cancel = new CancellationTokenSource(3000);
            collector.StartCollecting();
            while (!cancel.IsCancellationRequested) collector.Wait(500, cancel.Token);
            collector.StopCollecting();

            Assert.True(collector.Wait(0, CancellationToken.None));
            Assert.Empty(errors);
            Assert.Equal(new[] { "mediadesk", "skywatch" }, store.Ids);
        }
    }
}
