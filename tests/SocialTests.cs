using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CalvoMex;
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
    }
}
