/*
 * Defines settings objects for polling jobs: a base job with source, destination, polling
 * interval, credentials and proxy details, plus derived jobs that add kind-specific options. Each
 * derived constructor copies every base setting from an existing job through the base constructor,
 * so a job can first exist as a base object and then be rebuilt as a specific kind. HtmlPageJob
 * and ExcelJob extend WebImageJob and can take its crop settings as well. The classes only store
 * and copy values; nothing is validated.
 */
using System;
using System.Drawing;

namespace DTO
{
    /// <summary>
    /// Plain mutable settings; the Type field records the job kind and every copy constructor
    /// carries it along unchanged.
    /// </summary>
    public class NewsfeedServerJob
    {
        private bool enabled;
        private Guid id;
        private string name;
        private string url;
        private string dst;
        private TimeSpan pollTime;
        private JobType type;
        private bool authentication;
        private string userName;
        private string password;
        private bool proxyEnabled;
        private string proxyAddress;
        private int proxyPort;
        private bool proxyAuthenticationEnabled;
        private string proxyUsername;
        private string proxyPassword;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Backed by the url field, as Destination is backed by dst and PollingInterval by
        /// pollTime.
        /// </summary>
        public string Source
        {
            get { return url; }
            set { url = value; }
        }

        public string Destination
        {
            get { return dst; }
            set { dst = value; }
        }

        public TimeSpan PollingInterval
        {
            get { return pollTime; }
            set { pollTime = value; }
        }

        public bool Authentication
        {
            get { return authentication; }
            set { authentication = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public bool ProxyEnabled
        {
            get { return proxyEnabled; }
            set { proxyEnabled = value; }
        }

        public string ProxyAddress
        {
            get { return proxyAddress; }
            set { proxyAddress = value; }
        }

        public int ProxyPort
        {
            get { return proxyPort; }
            set { proxyPort = value; }
        }

        public bool ProxyAuthenticationEnabled
        {
            get { return proxyAuthenticationEnabled; }
            set { proxyAuthenticationEnabled = value; }
        }

        public string ProxyUsername
        {
            get { return proxyUsername; }
            set { proxyUsername = value; }
        }

        public string ProxyPassword
        {
            get { return proxyPassword; }
            set { proxyPassword = value; }
        }

        public JobType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Nested in NewsfeedServerJob, so outside code names it NewsfeedServerJob.JobType.
        /// </summary>
        public enum JobType
        {
            RssFeedJob,
            HtmlPageJob,
            WebImageJob,
            ChannelJob,
            ExcelJob,
        }

        /// <summary>
        /// Leaves every field at its default: null strings, port 0, an empty Guid and a zero
        /// interval.
        /// </summary>
        public NewsfeedServerJob() { }

        /// <summary>
        /// Only the first seven arguments are required; the authentication and proxy ones default
        /// to false, empty strings and port 0, so a job built from just those seven has no
        /// credentials and no proxy.
        /// </summary>
        public NewsfeedServerJob(bool enabled, Guid id, string name, string source, string destination, TimeSpan pollingInterval, JobType type, bool authentication = false, string userName = "", string password = "", bool proxyEnabled = false, string proxyAddress = "", int proxyPort = 0, bool proxyAuthentication = false, string proxyUsername = "", string proxyPassword = "")
        {
            this.enabled = enabled;
            this.id = id;
            this.name = name;
            this.url = source;
            this.dst = destination;
            this.pollTime = pollingInterval;
            this.type = type;
            this.authentication = authentication;
            this.userName = userName;
            this.password = password;
            this.proxyEnabled = proxyEnabled;
            this.proxyAddress = proxyAddress;
            this.proxyPort = proxyPort;
            this.proxyAuthenticationEnabled = proxyAuthentication;
            this.proxyUsername = proxyUsername;
            this.proxyPassword = proxyPassword;
        }
    }

    /// <summary>
    /// Adds a template string to the base settings.
    /// </summary>
    public class RssFeedJob : NewsfeedServerJob
    {
        private string template;

        public string Template
        {
            get { return template; }
            set { template = value; }
        }

        public RssFeedJob() { }
        /// <summary>
        /// Copies all sixteen base values from nfsJob, including its Type, so the new job's Type is
        /// whatever nfsJob held rather than being set to RssFeedJob here.
        /// </summary>
        public RssFeedJob(NewsfeedServerJob nfsJob, string template)
            : base(nfsJob.Enabled, nfsJob.Id, nfsJob.Name, nfsJob.Source, nfsJob.Destination, nfsJob.PollingInterval, nfsJob.Type, nfsJob.Authentication, nfsJob.UserName, nfsJob.Password, nfsJob.ProxyEnabled, nfsJob.ProxyAddress, nfsJob.ProxyPort, nfsJob.ProxyAuthenticationEnabled, nfsJob.ProxyUsername, nfsJob.ProxyPassword)
        {
            this.template = template;
        }

    }

    /// <summary>
    /// Adds an optional crop: CutImage switches it on and Rectangle, a System.Drawing value type,
    /// holds the area.
    /// </summary>
    public class WebImageJob : NewsfeedServerJob
    {
        private bool cutImage;
        private Rectangle rect;

        public bool CutImage { get { return cutImage; } set { cutImage = value; } }
        public Rectangle Rectangle { get { return rect; } set { rect = value; } }

        public WebImageJob() { }
        /// <summary>
        /// The new job shares no mutable state with nfsJob: strings are immutable and the Guid,
        /// TimeSpan and Rectangle are value types.
        /// </summary>
        public WebImageJob(NewsfeedServerJob nfsJob, bool cutImage, Rectangle rectangle)
            : base(nfsJob.Enabled, nfsJob.Id, nfsJob.Name, nfsJob.Source, nfsJob.Destination, nfsJob.PollingInterval, nfsJob.Type, nfsJob.Authentication, nfsJob.UserName, nfsJob.Password, nfsJob.ProxyEnabled, nfsJob.ProxyAddress, nfsJob.ProxyPort, nfsJob.ProxyAuthenticationEnabled, nfsJob.ProxyUsername, nfsJob.ProxyPassword)
        {
            this.cutImage = cutImage;
            this.rect = rectangle;
        }
    }

    /// <summary>
    /// Extends the image options with a scale flag, browser width and height and a wait time, all
    /// stored as given.
    /// </summary>
    public class HtmlPageJob : WebImageJob
    {
        private bool scaleImage;
        private int browserWidth;
        private int browserHeight;
        private int waitTime;

        public bool ScaleImage { get { return scaleImage; } set { scaleImage = value; } }
        public int BrowserWidth { get { return browserWidth; } set { browserWidth = value; } }
        public int BrowserHeight { get { return browserHeight; } set { browserHeight = value; } }
        public int WaitTime { get { return waitTime; } set { waitTime = value; } }

        public HtmlPageJob() { }
        /// <summary>
        /// Takes CutImage and Rectangle from nfsJob itself, so all image and base settings come
        /// from one WebImageJob.
        /// </summary>
        public HtmlPageJob(WebImageJob nfsJob, bool scaleImage, int browserWidth, int browserHeight, int waitTime)
            : base(nfsJob, nfsJob.CutImage, nfsJob.Rectangle)
        {
            this.scaleImage = scaleImage;
            this.browserWidth = browserWidth;
            this.browserHeight = browserHeight;
            this.waitTime = waitTime;
        }
        /// <summary>
        /// For a source that is only a base job, with the crop settings supplied separately.
        /// </summary>
        public HtmlPageJob(NewsfeedServerJob nfsJob, bool cutImage, Rectangle rectangle, bool scaleImage, int browserWidth, int browserHeight, int waitTime)
            : base(nfsJob, cutImage, rectangle)
        {
            this.scaleImage = scaleImage;
            this.browserWidth = browserWidth;
            this.browserHeight = browserHeight;
            this.waitTime = waitTime;
        }
    }

    /// <summary>
    /// Adds a sheet name plus a minimum and maximum kept as unparsed strings.
    /// </summary>
    public class ExcelJob : WebImageJob
    {
        private string sheetName;
        private string minimum;
        private string maximum;

        public string SheetName { get { return sheetName; } set { sheetName = value; } }
        public string Minimum { get { return minimum; } set { minimum = value; } }
        public string Maximum { get { return maximum; } set { maximum = value; } }

        public ExcelJob() { }
        /// <summary>
        /// Like HtmlPageJob, offers one constructor copying crop settings from a WebImageJob and
        /// one taking them explicitly.
        /// </summary>
        public ExcelJob(WebImageJob nfsJob, string sheetName, string minimum, string maximum)
            : base(nfsJob, nfsJob.CutImage, nfsJob.Rectangle)
        {
            this.sheetName = sheetName;
            this.minimum = minimum;
            this.maximum = maximum;
        }
        public ExcelJob(NewsfeedServerJob nfsJob, bool cutImage, Rectangle rectangle, string sheetName, string minimum, string maximum)
            : base(nfsJob, cutImage, rectangle)
        {
            this.sheetName = sheetName;
            this.minimum = minimum;
            this.maximum = maximum;
        }
    }
}
