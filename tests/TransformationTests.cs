/*
 * Tests the database, picture, channel and send-data steps. Each test builds one transformation
 * with the shared helpers and runs it, then checks its status together with the output files,
 * database rows or HTTP requests it produced. Every test gets a rebuilt job database and its own
 * temporary folder. The database steps connect to that same test database through the parsed
 * connection string in Db.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using DTO.Enums;
using MySqlConnector;
using Xunit;
using static Tests.TestHelpers;

namespace Tests
{
    /// <summary>Database, picture, channel and send-data steps, each run by TransformationProcessor.</summary>
    public class TransformationTests : IDisposable
    {
        /// <summary>
        /// A Guid makes a separate folder for each test instance.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "transformationtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The connection string is parsed once. Its server, port, database, user and password fill
        /// the steps' connection settings.
        /// </summary>
        private static readonly MySqlConnectionStringBuilder Db = new MySqlConnectionStringBuilder(TestDb.ConnectionString);

        public TransformationTests()
        {
            TestDb.Fresh();
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // An IOException from a file still held open is ignored so cleanup never fails a test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Writes the text into the test folder and returns the full path for use as a source.
        /// </summary>
        private string Write(string name, string content)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// The source path is empty because the rows come from the database settings below rather
        /// than from a file.
        /// </summary>
        private DTO.Transformation DatabaseToXml(string sql, out DTO.Job job)
        {
            var tf = NewTf(out job, TransformationDefName.DatabaseToXml, Path.Combine(_dir, "out"), "news.xml", "");
            var source = tf.Sources[0];
            source.DatabaseType = DatabaseType.MySql.ToString();
            source.Server = Db.Server;
            // The builder's port is unsigned, so it is cast to the source's int.
            source.ServerPort = (int)Db.Port;
            source.Database = Db.Database;
            source.UserId = Db.UserID;
            source.PassWord = Db.Password;
            source.TimeoutSec = 30;
            // The table tag "news" is the element under which the written rows are expected.
            Set(tf, FilterDefName.ReadDatabase, (PropertyDefName.DbTableTag, "news"), (PropertyDefName.DbSqlSelect, sql));
            return tf;
        }

        [Fact]
        public void DatabaseToXml_WritesTheRowsUnderTheTableTag()
        {
            // Several statements in one text run in a single Execute call.
            TestDb.Execute("CREATE TABLE news (id INT, title VARCHAR(50)); INSERT INTO news VALUES (1, 'Rain'), (2, 'Sun');");
            var tf = DatabaseToXml("SELECT id, title FROM news ORDER BY id;", out var job);
            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            var xml = File.ReadAllText(Path.Combine(_dir, "out", "news.xml"));
            Assert.Contains("<news>", xml);
            // Rain must come before Sun, the order given by ORDER BY id.
            Assert.True(xml.IndexOf("<title>Rain</title>") < xml.IndexOf("<title>Sun</title>"));
        }

        [Fact]
        public void DatabaseToXml_BadSqlFailsTheStep()
        {
            var tf = DatabaseToXml("SELECT nothing FROM no_such_table", out var job);
            Run(job, tf);

            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
            // The database's error names the table, and that text reaches StatusInfo.
            Assert.Contains("no_such_table", tf.StatusInfo);
            Assert.False(File.Exists(Path.Combine(_dir, "out", "news.xml")));
        }

        [Fact]
        public void XmlToDatabase_InsertsNewRowsAndUpdatesKnownOnes()
        {
            // Row 2 exists before the run, so item 2 goes through the update query while item 1 is
            // inserted.
            TestDb.Execute("CREATE TABLE items (id INT PRIMARY KEY, name VARCHAR(50)); INSERT INTO items VALUES (2, 'Old');");
            // A backslash in a value is stored as it is.
            var source = Write("items.xml", @"<items><item><id>1</id><name>C:\temp\new</name></item><item><id>2</id><name>Two's</name></item></items>");
            // No file name is given because this step writes rows, not a file.
            var tf = NewTf(out var job, TransformationDefName.XmlToDatabase, Path.Combine(_dir, "out"), null, source);
            Set(tf, FilterDefName.DbConnection, (PropertyDefName.XdDbType, "MySQL"), (PropertyDefName.XdServer, Db.Server), (PropertyDefName.XdServerPort, Db.Port.ToString()),
                (PropertyDefName.XdDatabase, Db.Database), (PropertyDefName.XdUserId, Db.UserID), (PropertyDefName.XdPassword, Db.Password));
            Set(tf, FilterDefName.DbTable, (PropertyDefName.XdTableName, "items"), (PropertyDefName.XdRecordElement, "<item>"),
                (PropertyDefName.XdIdColumn, "[id]"), (PropertyDefName.XdIdElement, "<id>"), (PropertyDefName.XdIdDatatype, "numeric"));
            // The <name> placeholder sits inside quotes, and the expected "Two's" and backslash
            // path show the values reach the table unchanged.
            Set(tf, FilterDefName.DbInsertQuery, (PropertyDefName.XdInsertQuery, "INSERT INTO items (id, name) VALUES (<id>, '<name>')"));
            Set(tf, FilterDefName.DbUpdateQuery, (PropertyDefName.XdUpdateQuery, "UPDATE items SET name = '<name>'"));

            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            Assert.Equal(@"C:\temp\new|Two's", TestDb.Execute("SELECT GROUP_CONCAT(name ORDER BY id SEPARATOR '|') FROM items"));

            // With the INSERT query alone, known rows are left as they are.
            tf.Filters.RemoveAll(f => f.FilterDefNameAsEnum == FilterDefName.DbUpdateQuery);
            // Row 2 is changed directly first, so an unwanted update would be visible as "Two's"
            // again.
            TestDb.Execute("UPDATE items SET name = 'Kept' WHERE id = 2");
            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            // Row 1 keeps its value and appears once: id is the primary key, and the step still
            // ends Ready.
            Assert.Equal(@"C:\temp\new|Kept", TestDb.Execute("SELECT GROUP_CONCAT(name ORDER BY id SEPARATOR '|') FROM items"));
        }

        private DTO.Transformation PictureToPicture(string source, out DTO.Job job)
        {
            var tf = NewTf(out job, TransformationDefName.PictureToPicture, Path.Combine(_dir, "out"), "out.png", source);
            Set(tf, FilterDefName.Crop, (PropertyDefName.CropX, "10"), (PropertyDefName.CropY, "10"), (PropertyDefName.Width, "60"), (PropertyDefName.Height, "40"));
            Set(tf, FilterDefName.Resize, (PropertyDefName.Width, "120"), (PropertyDefName.Height, "80"), (PropertyDefName.AspectRatioEnabled, "False"));
            Set(tf, FilterDefName.Rotate, (PropertyDefName.RotateAngle, "90"), (PropertyDefName.RotateResizeMode, "Resize canvas"), (PropertyDefName.RotateColor, "Black"));
            Set(tf, FilterDefName.Border, (PropertyDefName.BorderThickness, "5"), (PropertyDefName.BorderColor, "Blue"));
            return tf;
        }

        [Fact]
        public void PictureToPicture_CropsResizesRotatesAndBorders()
        {
            var source = Path.Combine(_dir, "in.png");
            // A plain red 100x80 picture, so any pixel that is not red shows added border or
            // canvas.
            using (var bmp = new Bitmap(100, 80))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Red);
                bmp.Save(source, ImageFormat.Png);
            }
            var tf = PictureToPicture(source, out var job);
            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            using (var result = new Bitmap(Path.Combine(_dir, "out", "out.png")))
            {
                // 60x40 cut, stretched to 120x80, turned a quarter to 80x120, 5 pixels of border.
                Assert.Equal(new Size(90, 130), result.Size);
                // (1,1) lies inside the 5-pixel border.
                Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(1, 1).ToArgb());
                // (45,65) is the centre of the 90x130 result.
                Assert.Equal(Color.Red.ToArgb(), result.GetPixel(45, 65).ToArgb());
                // (5,5) is the first pixel inside the border, so the border is exactly 5 pixels
                // wide and the quarter turn added no black canvas there.
                Assert.Equal(Color.Red.ToArgb(), result.GetPixel(5, 5).ToArgb());
            }
        }

        [Fact]
        public void PictureToPicture_FileThatIsNoPictureFailsTheStep()
        {
            // A text file with a .png name.
            var tf = PictureToPicture(Write("in.png", "not a picture"), out var job);
            Run(job, tf);

            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
            Assert.False(File.Exists(Path.Combine(_dir, "out", "out.png")));
        }

        [Fact]
        public void XmlToChn_FillsTheTemplateSlidesAndCopiesItsFiles()
        {
            var templates = Directory.CreateDirectory(Path.Combine(_dir, "template")).FullName;
            // The lines after "[slide item]" are repeated for each item, with {{title}} and
            // {{enclosure/@url}} filled from that item.
            File.WriteAllText(Path.Combine(templates, "channeltemplate.chn"), "channel=News\n[slide item]\ntitle={{title}}\nimage={{enclosure/@url}}\n");
            // Other files of the template folder are expected to be copied next to the output.
            File.WriteAllText(Path.Combine(templates, "logo.png"), "logo");
            // The <ad> element between the items must not produce a slide.
            var source = Write("feed.xml", "<rss><item><title>Rain</title><enclosure url='a.jpg'/></item><ad>skip</ad><item><title>Sun</title><enclosure url='b.jpg'/></item></rss>");
            var tf = NewTf(out var job, TransformationDefName.XmlToChn, Path.Combine(_dir, "out"), "news.chn", source);
            Set(tf, FilterDefName.ChannelTemplate, (PropertyDefName.Directory, templates));

            Run(job, tf);

            Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
            var lines = File.ReadAllLines(Path.Combine(_dir, "out", "news.chn"));
            // The channel line appears once, followed by one slide per item in source order.
            Assert.Equal(new[] { "channel=News", "[slide item]", "title=Rain", "image=a.jpg", "[slide item]", "title=Sun", "image=b.jpg" }, lines);
            Assert.True(File.Exists(Path.Combine(_dir, "out", "logo.png")));
        }

        private DTO.Transformation SendData(string source, int port, out DTO.Job job)
        {
            // No file name is given because the data is sent, not written.
            var tf = NewTf(out job, TransformationDefName.SendData, Path.Combine(_dir, "out"), null, source);
            tf.SendData.ProtocolType = DTO.Enums.ProtocolType.Http;
            tf.SendData.TimeoutSec = 10;
            // The path /in/ matches the prefix of the test's listener.
            tf.SendData.RestApiData.Url = "http://127.0.0.1:" + port + "/in/";
            tf.SendData.RestApiData.Verb = "POST";
            return tf;
        }

        [Fact]
        public void SendData_PostsEachSelectedNode()
        {
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/in/");
            // The listener is started before the run, so the first POST is not refused.
            listener.Start();
            try
            {
                // The listener collects exactly two requests, answers each with 200 and joins them
                // as "verb body".
                var received = Task.Run(() =>
                {
                    var requests = new List<string>();
                    while (requests.Count < 2)
                    {
                        var context = listener.GetContext();
                        string body;
                        using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
                        context.Response.StatusCode = 200;
                        context.Response.Close();
                        requests.Add(context.Request.HttpMethod + " " + body);
                    }
                    return string.Join(", ", requests);
                });
                // Only items 2 and 3 carry send='yes'.
                var source = Write("items.xml", "<items><item><id>1</id></item><item send='yes'><id>2</id></item><item send='yes'><id>3</id></item></items>");
                var tf = SendData(source, port, out var job);
                // The XPath selects those two items, and each one must be sent as its own request.
                Set(tf, FilterDefName.DataSelection, (PropertyDefName.FindString, "/items/item[@send='yes']"), (PropertyDefName.ExecutionMode, "always"));

                Run(job, tf);

                Assert.Equal(TfStatus.Ready, tf.StatusAsEnum);
                Assert.True(received.Wait(10000));
                // Each POST body is the inner XML of one selected item, sent in document order.
                Assert.Equal("POST <id>2</id>, POST <id>3</id>", received.Result);
            }
            finally
            {
                // Closing the listener here also runs after a failed assert, which frees the port
                // and makes a pending GetContext throw.
                listener.Close();
            }
        }

        [Fact]
        public void SendData_RefusingEndpointFailsTheStep()
        {
            // Nothing listens on the fresh port, so the POST is refused.
            var tf = SendData(Write("data.txt", "hello"), FreePort(), out var job);
            Run(job, tf);

            Assert.Equal(TfStatus.Error, tf.StatusAsEnum);
        }
    }
}
