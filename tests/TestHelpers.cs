/*
 * Helpers shared by the test classes. They build jobs and transformations, fill filter properties,
 * run a transformation with its results logged to the database and read that log back. They also
 * start local HTTP servers on free ports, reach members by reflection and write a small workbook.
 * Most helpers work on the job database, so a test class calls TestDb.Fresh before SetSetting,
 * NewTf, Run or ResultLog. A test usually goes NewTf, then Set, then Run, then its assertions on
 * status, files or ResultLog.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BL.Enums;
using DTO.Enums;
using SocialService;

namespace Tests
{
    /// <summary>What several test classes use: jobs to run, local servers, reflection into forms.</summary>
    public static class TestHelpers
    {
        /// <summary>A port the system gives as free; a random one may be in use.</summary>
        public static int FreePort()
        {
            // Port 0 lets the system pick a port that is free at that moment.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The port is released so the caller can bind it, which means another listener could
            // take it in the meantime.
            listener.Stop();
            return port;
        }

        /// <summary>The local Twitter/Facebook stand-in with its sample data, the Twitter library pointed at it.</summary>
        public static SocialServer StartSocialServer(out string url)
        {
            // The url ends in '/' so callers can append paths such as "1.1/statuses/filter.json".
            url = "http://127.0.0.1:" + FreePort() + "/";
            // sample-data.json is read from the test output folder, so it must be copied there.
            var server = new SocialServer(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.json")), url);
            // The environment variable belongs to the whole process and stays set after the server
            // is disposed.
            Environment.SetEnvironmentVariable("TWITTER_API_URL", url);
            return server;
        }

        /// <summary>A local web server answering every request with the status and body after the delay.</summary>
        public static HttpListener Serve(string body, int delayMs, out string url, int status = 200)
        {
            int port = FreePort();
            url = "http://127.0.0.1:" + port + "/data.json";
            var listener = new HttpListener();
            // The prefix covers the whole port, so every path is answered, and the data.json in
            // the returned url is just one of them.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The loop runs on a pool thread and handles one request at a time, so with a delay of
            // 500 ms two requests sent together get their answers after about 500 and 1000 ms.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Once the caller disposes the listener, GetContext throws and the loop ends.
                    try { context = listener.GetContext(); } catch { return; }
                    Thread.Sleep(delayMs);
                    // {0} and {1} in the body become the request's verb and body.
                    string request = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // For example, a body of "{0}:{1}" and a POST of "x" give "POST:x". The verb
                    // is put in first, so a "{0}" inside the request's own text is not replaced.
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body.Replace("{0}", context.Request.HttpMethod).Replace("{1}", request));
                    context.Response.StatusCode = status;
                    // Errors while writing the answer, such as a client that has gone, are ignored
                    // so the loop keeps serving.
                    try { context.Response.OutputStream.Write(bytes, 0, bytes.Length); context.Response.Close(); } catch { }
                }
            });
            // The caller owns the listener and stops the server by disposing it.
            return listener;
        }

        /// <summary>Stores a setting of the job database.</summary>
        public static void SetSetting(MainConfigKey key, string value)
        {
            // The setting is read first and then written back, so the key must already exist in
            // the database.
            var setting = BL.MainConfiguration.GetByKeyAsEnum(key);
            setting.Value = value;
            BL.MainConfiguration.UpdateValue(setting);
        }

        /// <summary>An enabled job whose transformations write to the folder.</summary>
        public static DTO.Job NewJob(string destination)
        {
            return new DTO.Job { JobName = "Job", DefaultDestinationDirectory = destination, Enabled = true };
        }

        /// <summary>Adds a transformation of the kind to the job, one source a path.</summary>
        public static DTO.Transformation AddTf(DTO.Job job, TransformationDefName kind, string fileName, params string[] sourcePaths)
        {
            // The definition is looked up by the enum's name as a string.
            var tf = BL.Job.AddNewTransformation(job, DAL.TransformationDef.GetByTransformationDefName(kind.ToString()), job.DataChangedDetector, true);
            tf.FileName = fileName;
            // If there are more paths than sources, extra sources are copied from the first one
            // and inherit its settings. For example, three paths on a transformation with one
            // source give sources 1 and 2 as copies. With no paths the loop does not run and the
            // sources keep their default paths.
            for (int i = 0; i < sourcePaths.Length; i++)
            {
                if (i >= tf.Sources.Count) BL.Transformation.AddSourceAsCopy(tf, tf.Sources[0]);
                tf.Sources[i].SourcePath = sourcePaths[i];
            }
            return tf;
        }

        /// <summary>A new job with one transformation of the kind.</summary>
        public static DTO.Transformation NewTf(out DTO.Job job, TransformationDefName kind, string destination, string fileName, params string[] sourcePaths)
        {
            job = NewJob(destination);
            return AddTf(job, kind, fileName, sourcePaths);
        }

        /// <summary>Sets the properties of the transformation's filter, adding the filter when it has none.</summary>
        public static void Set(DTO.Transformation tf, FilterDefName name, params (PropertyDefName property, string value)[] values)
        {
            // Filters are matched by name, so calling Set again for the same filter changes its
            // properties instead of adding a second filter.
            var filter = tf.Filters.Find(f => f.FilterDefName == name.ToString())
                         ?? BL.Transformation.AddFilter(tf, BL.FilterDef.GetByFilterDefName(name.ToString()), tf.DataChangedDetector);
            foreach (var v in values)
                filter.GetPropertyByEnum(v.property).PropertyValue = v.value;
        }

        /// <summary>Runs one transformation as the scheduler does, its results going to the result log.</summary>
        public static void Run(DTO.Job job, DTO.Transformation tf, CancellationToken token = default)
        {
            // A new processor is made for each call. Its results go to a database LogWriter, which
            // fills the ResultLog table that ResultLog reads.
            var processor = new BL.TransformationProcessor(job, tf);
            processor.OnResultready += new BL.LogWriter(LogMode.Database).WriteMessage;
            // The tests check the status as soon as this call returns. Only a token that gets
            // cancelled, as in the stream test, stops a step that would otherwise keep running.
            processor.StartExecute(token);
        }

        public static string ResultLog(DTO.Transformation tf)
        {
            // With no rows, GROUP_CONCAT gives NULL, which comes back as DBNull, so "as string"
            // yields null and the method returns "".
            return TestDb.Execute("SELECT GROUP_CONCAT(Info ORDER BY Id SEPARATOR '|') FROM ResultLog WHERE TransformationId = @p0", tf.Id) as string ?? "";
        }

        /// <summary>Calls a method of the object, public or not.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            // Only instance methods are searched. An unknown name gives a null method, and the
            // Invoke call then throws.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            // Only non-public instance fields of the runtime type are found, so a public field or
            // a private field of a base class gives null.
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>A one-sheet workbook (sheet "Data": Name/Count, Apples/3).</summary>
        public static void WriteWorkbook(string path)
        {
            // An .xlsx file is a zip of XML parts, and File.Create overwrites a file that already
            // exists.
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                // Each entry is written and closed before the next is created, because a zip in
                // Create mode allows only one open entry at a time.
                void Add(string name, string xml)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                        writer.Write(xml);
                }
                const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                // The content types register the workbook and sheet parts, with defaults for .rels
                // and .xml files.
                Add("[Content_Types].xml", "<Types xmlns='http://schemas.openxmlformats.org/package/2006/content-types'><Default Extension='rels' ContentType='application/vnd.openxmlformats-package.relationships+xml'/><Default Extension='xml' ContentType='application/xml'/><Override PartName='/xl/workbook.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml'/><Override PartName='/xl/worksheets/sheet1.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml'/></Types>");
                // The relationships chain the package to xl/workbook.xml, and the next two lines
                // link the workbook's rId1 to the sheet.
                Add("_rels/.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='" + rel + "/officeDocument' Target='xl/workbook.xml'/></Relationships>");
                Add("xl/workbook.xml", "<workbook xmlns='" + main + "' xmlns:r='" + rel + "'><sheets><sheet name='Data' sheetId='1' r:id='rId1'/></sheets></workbook>");
                Add("xl/_rels/workbook.xml.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='" + rel + "/worksheet' Target='worksheets/sheet1.xml'/></Relationships>");
                // Inline strings keep the text in the sheet itself, so no shared-strings part is
                // needed. B2 holds the number 3.
                Add("xl/worksheets/sheet1.xml", "<worksheet xmlns='" + main + "'><sheetData><row r='1'><c r='A1' t='inlineStr'><is><t>Name</t></is></c><c r='B1' t='inlineStr'><is><t>Count</t></is></c></row><row r='2'><c r='A2' t='inlineStr'><is><t>Apples</t></is></c><c r='B2'><v>3</v></c></row></sheetData></worksheet>");
            }
        }
    }
}
