/*
 * Runs the client context against a local social server that each test instance starts through
 * TestHelpers and disposes afterwards. Account builds a context with fixed local credentials that
 * differ only in the access token secret. With the right secret it connects and lists its rate
 * limits; with a wrong one it gets the server's authentication message, and the rate-limit query
 * throws.
 */
using System;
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
            _server = TestHelpers.StartSocialServer(out _);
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
                // The expected text is written with CRLF and turned into the platform's line break
                // before comparing.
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
