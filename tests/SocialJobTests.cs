/*
 * Tests the Twitter and Facebook jobs against a local SocialServer that is filled from sample data
 * and started on a free port for each test. The constructor rebuilds the job database and points
 * the stream collector at the server. It then writes the consumer key and secret and FacebookUrl
 * into MainConfiguration and clears the cached settings so the new values are read. NewTf and
 * TwitterSearch build a transformation with or without a saved Twitter account, and the account's
 * secret decides whether the server accepts the job. Dispose stops the server, clears the cache
 * again and removes the folder.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using CalvoMex.ApiStream;
using DTO.Enums;
using MySqlConnector;
using SocialService;
using Xunit;
using static Tests.TestHelpers;

namespace Tests
{
    /// <summary>TwitterToXml, TwitterToDatabase and FacebookToXml jobs against the local Twitter/Facebook stand-in.</summary>
    public class SocialJobTests : IDisposable
    {
        /// <summary>
        /// Each test instance starts its own server, and Dispose stops it.
        /// </summary>
        private readonly SocialServer _server;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "socialjobtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The connection string is parsed once and gives the DbConnection filter the same server,
        /// port, database and user, so the job writes into the test database.
        /// </summary>
        private static readonly MySqlConnectionStringBuilder Db = new MySqlConnectionStringBuilder(TestDb.ConnectionString);

        public SocialJobTests()
        {
            TestDb.Fresh();
            _server = StartSocialServer(out var url);
            // StreamUrl is static, so this value stays set after the test and must be assigned
            // before any job runs.
            StreamCollector.StreamUrl = url + "1.1/statuses/filter.json";
            // The CASE gives the two Twitter keys fixed values and sends every other matched key,
            // which is only FacebookUrl, to the ELSE branch with the server's url as @p0. The
            // WHERE clause leaves all other settings untouched.
            TestDb.Execute("UPDATE MainConfiguration SET `Value` = CASE `Key` WHEN 'TwitterConsumerKey' THEN 'local-consumer-key' " +
                           "WHEN 'TwitterConsumerSecret' THEN 'local-consumer-secret' ELSE @p0 END " +
                           "WHERE `Key` IN ('TwitterConsumerKey', 'TwitterConsumerSecret', 'FacebookUrl')", url);
            // Without this step the program would keep the settings it read before the UPDATE
            // above.
            BL.MainConfiguration.ClearCachedValues();
        }

        public void Dispose()
        {
            _server.Dispose();
            BL.MainConfiguration.ClearCachedValues();
            // An IOException from a file still held open is swallowed, so cleanup cannot fail a
            // test that passed.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// A null secret means no account is saved, which leaves TwitterAccountId unset.
        /// </summary>
        private DTO.Transformation NewTf(TransformationDefName kind, string accessTokenSecret, out DTO.Job job)
        {
            // The class name is needed because this class's own NewTf hides the one brought in by
            // using static.
            var tf = TestHelpers.NewTf(out job, kind, _dir, "out.xml");
            if (accessTokenSecret != null)
            {
                // The account is saved before its Id is read into the source.
                var account = new DTO.TwitterAccount { AccountName = "mediadesk", AccessToken = "1001-local-access-token", AccessTokenSecret = accessTokenSecret };
                BL.TwitterAccount.Save(account);
                tf.Sources[0].TwitterAccountId = account.Id;
            }
            return tf;
        }

        private DTO.Transformation TwitterSearch(string accessTokenSecret, out DTO.Job job)
        {
            var tf = NewTf(TransformationDefName.TwitterToXml, accessTokenSecret, out job);
            Set(tf, FilterDefName.TwitterSearch, (PropertyDefName.TwitterAllWords, "weather"), (PropertyDefName.TwitterRetweets, "False"), (PropertyDefName.TwitterReplies, "False"));
            return tf;
        }

        [Fact]
        public void TwitterToXml_WritesTheMatchingTweetsInEachOutputFormat()
        {
            var tf = TwitterSearch("local-access-token-secret", out var job);
            // The same transformation runs three times, and Set finds the existing TwitterSearch
            // filter, so each round changes only the output format and keeps the search words.
            foreach (var format in new[] { "json", "rss", "atom" })
            {
                Set(tf, FilterDefName.TwitterSearch, (PropertyDefName.TwitterOutputFormat, format));
                Run(job, tf);

                Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
                // Each round overwrites out.xml, so every format is checked on its own file.
                var xml = File.ReadAllText(Path.Combine(_dir, "out.xml"));
                Assert.Contains("Weather test: sunny spells", xml);
                Assert.DoesNotContain("#MediaServer", xml);
                // A marker of each format: "<result" for json, "<rss" for rss and "<entry" for
                // atom.
                Assert.Contains(format == "json" ? "<result" : format == "rss" ? "<rss" : "<entry", xml);
            }
        }

        [Fact]
        public void TwitterToXml_RefusedCredentialsOrNoAccountFailTheStep()
        {
            // The server refuses this secret, and its message reaches StatusInfo.
            var tf = TwitterSearch("wrong-secret", out var job);
            Run(job, tf);

            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
            Assert.Contains("Could not authenticate you.", tf.StatusInfo);
            Assert.False(File.Exists(Path.Combine(_dir, "out.xml")));

            // The job variable is reused for a second job, whose source has no account.
            var noAccount = TwitterSearch(null, out job);
            Run(job, noAccount);

            Assert.Equal(TfStatus.Error, noAccount.StatusAsEnum);
            Assert.Contains("No Twitter account specified", noAccount.StatusInfo);
        }

        [Fact]
        public void TwitterToDatabase_StoresTrackedTweetsUntilCancelled()
        {
            // The table is created in the test database, which is the same database the
            // DbConnection filter below points at.
            TestDb.Execute("CREATE TABLE tweets (id BIGINT PRIMARY KEY, screen_name VARCHAR(50), full_text VARCHAR(300))");
            var tf = NewTf(TransformationDefName.TwitterToDatabase, "local-access-token-secret", out var job);
            Set(tf, FilterDefName.TwitterStreamParameters, (PropertyDefName.TwitterStreamTrack, "test"), (PropertyDefName.TwitterStreamLanguage, "en"));
            Set(tf, FilterDefName.DbConnection, (PropertyDefName.XdDbType, "MySQL"), (PropertyDefName.XdServer, Db.Server), (PropertyDefName.XdServerPort, Db.Port.ToString()),
                (PropertyDefName.XdDatabase, Db.Database), (PropertyDefName.XdUserId, Db.UserID), (PropertyDefName.XdPassword, Db.Password));
            Set(tf, FilterDefName.TdTable, (PropertyDefName.XdTableName, "tweets"), (PropertyDefName.XdIdColumn, "[id]"), (PropertyDefName.XdIdElement, "<id>"), (PropertyDefName.XdIdDatatype, "numeric"));
            Set(tf, FilterDefName.TdInsertQuery, (PropertyDefName.TdInsertQuery, "INSERT INTO tweets (id, screen_name, full_text) VALUES (<id>, <user@screen_name>, <full_text>)"));

            using (var cancel = new CancellationTokenSource())
            {
                // Run blocks while the stream is read, so it runs on a pool thread and gets the
                // token that ends it.
                var run = Task.Run(() => Run(job, tf, cancel.Token));
                Thread.Sleep(3000);
                // Three seconds later the step must still be running, because it keeps reading the
                // stream until it is cancelled.
                Assert.False(run.IsCompleted);
                cancel.Cancel();
                // Wait returns false after five seconds, so a step that ignores cancellation fails
                // the test instead of hanging it.
                Assert.True(run.Wait(5000));
            }

            // Both rows are joined in id order, so the expected text checks which tracked tweets
            // were stored and the order of their ids.
            Assert.Equal("mediadesk|skywatch", TestDb.Execute("SELECT GROUP_CONCAT(screen_name ORDER BY id SEPARATOR '|') FROM tweets"));
        }

        [Fact]
        public void FacebookToXml_WritesTheGraphAnswerAsXmlEveryRound()
        {
            // A null secret is passed because no Twitter account is needed: the Facebook step
            // reads the FacebookUrl set in the constructor.
            var tf = NewTf(TransformationDefName.FacebookToXml, null, out var job);
            Set(tf, FilterDefName.FacebookGraphApi, (PropertyDefName.FacebookGraphParameter, "2001?fields=name&access_token=EAAlocal-user-token"));
            // The step is run three times on the same transformation, and each round must end
            // Ready and rewrite out.xml.
            for (int round = 0; round < 3; round++)
            {
                Run(job, tf);
                Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            }
            var doc = new XmlDocument();
            doc.Load(Path.Combine(_dir, "out.xml"));
            Assert.Equal("Media Editor", doc.SelectSingleNode("/root/name").InnerText);
            // The request asks only for fields=name, so no email element is expected.
            Assert.Null(doc.SelectSingleNode("/root/email"));
        }
    }
}
