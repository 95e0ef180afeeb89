/*
 * Describes one input of a transformation: its name, path and kind, ESI settings, credentials,
 * proxy, timeout and database connection values, plus a nested RestApiData. Each tracked setter
 * ignores an equal value; otherwise it calls SetChanged before storing and, for most properties,
 * raises a property-changed notification. String setters turn null into an empty string and cap
 * the length. XmlIgnore properties hold ids and runtime state that XmlSerializer skips. Clone
 * copies the persisted settings into a new Source bound to a given ChangeDetector, and
 * SourceKindConvertor maps text to a SourceKind.
 */
#region

using System;
using System.Xml.Serialization;

using DTO.Enums;

using Cylerio.CommonLibrary.Extensions;

using static DTO.Enums.DatabaseType;
using static DTO.SourceKind;

#endregion

namespace DTO
{
    public class Source : DtoBase
    {
        private int _id;
        private int _transformationId;

        private int _sequenceNumber;
        private string _sourceName;
        private string _sourcePath;
        /// <summary>
        /// Starts as Legacy, the zero member, until a constructor assigns General.
        /// </summary>
        private SourceKind _kind;

        private bool _autoLink;
        private bool _esi;
        private string _esiXpath;
        private string _esiRegexp;
        private string _esiNaming;
        private bool _authenticationEnabled;
        private string _userId;
        private string _passWord;
        private bool _proxyEnabled;
        private string _proxyAddress;
        private int? _proxyPort;
        private bool _proxyAuthenticationEnabled;
        private string _proxyUserName;
        private string _proxyPassword;
        private int _timeOutSec;
        private DateTime? _lastFetched;
        private string _server;
        private int? _serverPort;
        private string _database;
        private string _databasePassword;
        private string _workgroupfile;
        /// <summary>
        /// Kept as text. DatabaseTypeAsEnum converts it on each read.
        /// </summary>
        private string _databaseType;
        private int? _twitterAccountId;

        public Source()
        {
            // Setting Kind here goes through its setter. Changing from Legacy to General counts as
            // a change, so SetChanged runs during construction.
            Kind = General;
            RestApiData = new RestApiData();
            IsTemporary = false;
        }

        public Source(ChangeDetector changeLog) : base(changeLog)
        {
            Kind = General;
            // The nested RestApiData receives the same ChangeDetector as this Source.
            RestApiData = new RestApiData(changeLog);
            IsTemporary = false;
        }

        /// <summary>
        /// Id and TransformationId are absent from serialized XML. Clone takes new values for both
        /// as parameters instead of copying them.
        /// </summary>
        [XmlIgnore]
        public int Id
        {
            get { return _id; }
            set
            {
                if (value == _id)
                    return;
                // In this class SetChanged runs before the field is assigned, here and in every
                // tracked setter below.
                SetChanged();
                _id = value;
            }
        }

        [XmlIgnore]
        public int TransformationId
        {
            get { return _transformationId; }
            set
            {
                if (value == _transformationId)
                    return;
                SetChanged();
                _transformationId = value;
            }
        }

        public int SequenceNumber
        {
            get { return _sequenceNumber; }
            set
            {
                if (value == _sequenceNumber)
                    return;
                SetChanged();
                _sequenceNumber = value;
            }
        }

        [MaxLength(50)]
        public string SourceName
        {
            get { return _sourceName; }
            set
            {
                // The comparison uses the raw value, before null becomes empty. Assigning null
                // when the field already holds an empty string still calls SetChanged and
                // notifies, although the stored text stays empty.
                if (value == _sourceName)
                    return;
                SetChanged();
                // Null is replaced by an empty string first, so CutOff never receives null.
                _sourceName = (value ?? "").CutOff(50);
                NotifyPropertyChanged("SourceName");
            }
        }

        [MaxLength(65535)]
        public string SourcePath
        {
            get { return _sourcePath; }
            set
            {
                if (value == _sourcePath)
                    return;
                SetChanged();
                _sourcePath = (value ?? "").WithMaxLength(65535);
                NotifyPropertyChanged("SourcePath");
            }
        }

        public SourceKind Kind
        {
            get { return _kind; }
            set
            {
                // Kind, like Id, TransformationId and SequenceNumber, only calls SetChanged and
                // raises no property-changed notification.
                if (value == _kind)
                    return;
                SetChanged();
                _kind = value;
            }
        }

        public bool AutoLink
        {
            get { return _autoLink; }
            set
            {
                if (value == _autoLink)
                    return;
                SetChanged();
                _autoLink = value;
                NotifyPropertyChanged("AutoLink");
            }
        }

        public bool Esi
        {
            get { return _esi; }
            set
            {
                if (value == _esi)
                    return;
                SetChanged();
                _esi = value;
                NotifyPropertyChanged("Esi");
            }
        }

        [MaxLength(255)]
        public string EsiXpath
        {
            get { return _esiXpath; }
            set
            {
                if (value == _esiXpath)
                    return;
                SetChanged();
                _esiXpath = (value ?? "").WithMaxLength(260);
                NotifyPropertyChanged("EsiXpath");
            }
        }

        [MaxLength(255)]
        public string EsiRegexp
        {
            get { return _esiRegexp; }
            set
            {
                if (value == _esiRegexp)
                    return;
                SetChanged();
                _esiRegexp = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("EsiRegexp");
            }
        }

        [MaxLength(255)]
        public string EsiNaming
        {
            get { return _esiNaming; }
            set
            {
                if (value == _esiNaming)
                    return;
                SetChanged();
                _esiNaming = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("EsiNaming");
            }
        }

        public bool AuthenticationEnabled
        {
            get => _authenticationEnabled;
            set
            {
                if (value == _authenticationEnabled)
                    return;
                SetChanged();
                _authenticationEnabled = value;
                NotifyPropertyChanged("AuthenticationEnabled");
            }
        }

        [MaxLength(255)]
        public string UserId
        {
            get => _userId;
            set
            {
                if (value == _userId)
                    return;
                SetChanged();
                _userId = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("UserId");
            }
        }

        [MaxLength(255)]
        public string PassWord
        {
            get => _passWord;
            set
            {
                if (value == _passWord)
                    return;
                SetChanged();
                _passWord = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("PassWord");
            }
        }

        public bool ProxyEnabled
        {
            get => _proxyEnabled;
            set
            {
                if (value == _proxyEnabled)
                    return;
                SetChanged();
                _proxyEnabled = value;
                NotifyPropertyChanged("ProxyEnabled");
            }
        }

        [MaxLength(255)]
        public string ProxyAddress
        {
            get => _proxyAddress;
            set
            {
                if (value == _proxyAddress)
                    return;
                SetChanged();
                _proxyAddress = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("ProxyAddress");
            }
        }

        public int? ProxyPort
        {
            get => _proxyPort;
            set
            {
                // Nullable comparison: null equals null, and null differs from any number.
                // Clearing a port, or setting one where none was stored, counts as a change.
                if (value == _proxyPort)
                    return;
                SetChanged();
                _proxyPort = value;
                NotifyPropertyChanged("ProxyPort");
            }
        }

        public bool ProxyAuthenticationEnabled
        {
            get => _proxyAuthenticationEnabled;
            set
            {
                if (value == _proxyAuthenticationEnabled)
                    return;
                SetChanged();
                _proxyAuthenticationEnabled = value;
                NotifyPropertyChanged("ProxyAuthenticationEnabled");
            }
        }

        [MaxLength(255)]
        public string ProxyUserName
        {
            get => _proxyUserName;
            set
            {
                if (value == _proxyUserName)
                    return;
                SetChanged();
                _proxyUserName = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("ProxyUserName");
            }
        }

        [MaxLength(255)]
        public string ProxyPassword
        {
            get => _proxyPassword;
            set
            {
                if (value == _proxyPassword)
                    return;
                SetChanged();
                _proxyPassword = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("ProxyPassword");
            }
        }

        public int TimeoutSec
        {
            get { return _timeOutSec; }
            set
            {
                if (value == _timeOutSec)
                    return;
                SetChanged();
                _timeOutSec = value;
                NotifyPropertyChanged("TimeoutSec");
            }
        }

        [XmlIgnore]
        public DateTime? LastFetched
        {
            get { return _lastFetched; }
            set
            {
                if (value == _lastFetched)
                    return;
                // Recording a fetch time is neither reported through SetChanged nor notified, and
                // the value is excluded from XML.
                _lastFetched = value;
            }
        }

        [MaxLength(255)]
        public string Server
        {
            get { return _server; }
            set
            {
                if (value == _server)
                    return;
                SetChanged();
                _server = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("Server");
            }
        }

        public int? ServerPort
        {
            get { return _serverPort; }
            set
            {
                if (value == _serverPort)
                    return;
                SetChanged();
                _serverPort = value;
                NotifyPropertyChanged("ServerPort");
            }
        }

        [MaxLength(255)]
        public string Database
        {
            get { return _database; }
            set
            {
                if (value == _database)
                    return;
                SetChanged();
                _database = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("Database");
            }
        }

        [MaxLength(255)]
        public string DatabasePassword
        {
            get { return _databasePassword; }
            set
            {
                if (value == _databasePassword)
                    return;
                SetChanged();
                _databasePassword = (value ?? "").WithMaxLength(255);
                NotifyPropertyChanged("DatabasePassword");
            }
        }

        [MaxLength(255)]
        public string Workgroupfile
        {
            get { return _workgroupfile; }
            set
            {
                if (value == _workgroupfile)
                    return;
                SetChanged();
                _workgroupfile = (value ?? "").WithMaxLength(260);
                NotifyPropertyChanged("Workgroupfile");
            }
        }

        [MaxLength(50)]
        public string DatabaseType
        {
            get { return _databaseType; }
            set
            {
                if (value == _databaseType)
                    return;
                SetChanged();
                _databaseType = (value ?? "").WithMaxLength(50);
                NotifyPropertyChanged("DatabaseType");
            }
        }

        /// <summary>
        /// This value is left out of XML, yet it still calls SetChanged and notifies, and Clone
        /// copies it.
        /// </summary>
        [XmlIgnore]
        public int? TwitterAccountId
        {
            get { return _twitterAccountId; }
            set
            {
                if (value == _twitterAccountId)
                    return;
                SetChanged();
                _twitterAccountId = value;
                NotifyPropertyChanged("TwitterAccountId");
            }
        }

        /// <summary>
        /// Each read builds a new Authentication from the current three values, so changing the
        /// returned object leaves this Source unchanged.
        /// </summary>
        [XmlIgnore]
        public Authentication DtoAuthentication => new Authentication
        {
            AuthenticationEnabled = AuthenticationEnabled,
            PassWord = PassWord,
            UserId = UserId
        };

        /// <summary>
        /// This is also rebuilt on every read and copies the six proxy values. Edits to the result
        /// do not flow back.
        /// </summary>
        [XmlIgnore]
        public Proxy DtoProxy => new Proxy
        {
            ProxyAddress =  ProxyAddress,
            ProxyAuthenticationEnabled = ProxyAuthenticationEnabled,
            ProxyEnabled = ProxyEnabled,
            ProxyPassword = ProxyPassword ,
            ProxyPort = ProxyPort ,
            ProxyUserName = ProxyUserName
        };

        /// <summary>
        /// Blank or whitespace text yields null. Otherwise Enum.Parse runs case-sensitively on
        /// member names, so MsSql parses, while the description text Microsoft SQL Server or mssql
        /// throws ArgumentException.
        /// </summary>
        [XmlIgnore]
        public DatabaseType? DatabaseTypeAsEnum =>
            string.IsNullOrWhiteSpace(_databaseType)
                ? (DatabaseType?) null
                : (DatabaseType) System.Enum.Parse(typeof(DatabaseType), _databaseType);


        [XmlIgnore]
        public bool Expanded { get; set; }

        /// <summary>
        /// The auto-property setter has no change tracking, so replacing RestApiData does not call
        /// SetChanged.
        /// </summary>
        public RestApiData RestApiData { get; set; }

        [XmlIgnore]
        public bool IsDownloaded { get; set; }

        [XmlIgnore]
        public string CachedFileName { get; set; }

        /// <summary>
        /// Both constructors reset this to false, and Clone does not copy it, so a clone starts
        /// non-temporary.
        /// </summary>
        [XmlIgnore]
        public bool IsTemporary { get; set; }

        /// <summary>
        /// Copies persisted settings under new ids into a new detector. AutoLink is not copied and
        /// keeps its default, and runtime fields start fresh.
        /// </summary>
        public virtual Source Clone(int id, int transformationId, ChangeDetector changeDetector)
        {
            // The initializer assignments run through the setters after the constructor, so every
            // copied string is normalized again and each differing value calls SetChanged on the
            // new object. Kind first becomes General in the constructor and then takes this
            // source's kind. RestApiData.Clone receives the same detector as the new Source.
            return new Source(changeDetector)
            {
                Id = id,
                TransformationId = transformationId,
                SequenceNumber = SequenceNumber,
                SourceName = SourceName,
                SourcePath = SourcePath,
                Esi = Esi,
                EsiXpath = EsiXpath,
                EsiRegexp = EsiRegexp,
                EsiNaming = EsiNaming,
                AuthenticationEnabled = AuthenticationEnabled,
                UserId = UserId,
                PassWord = PassWord,
                ProxyEnabled = ProxyEnabled,
                ProxyAddress = ProxyAddress,
                ProxyPort = ProxyPort,
                ProxyAuthenticationEnabled = ProxyAuthenticationEnabled,
                ProxyUserName = ProxyUserName,
                ProxyPassword = ProxyPassword,
                TimeoutSec = TimeoutSec,
                Server = Server,
                ServerPort = ServerPort,
                Database = Database,
                DatabasePassword = DatabasePassword,
                Workgroupfile = Workgroupfile,
                DatabaseType = DatabaseType,
                TwitterAccountId = TwitterAccountId,
                Kind = Kind,
                RestApiData = RestApiData.Clone(changeDetector)
            };
        }
    }


    public static class SourceKindConvertor
    {
        /// <summary>
        /// The input is lowercased before matching, so RestApi and RESTAPI both give RestApi. A
        /// null argument throws when ToLower is called on it.
        /// </summary>
        public static SourceKind ConvertToEnum(string strKind)
        {
            switch (strKind.ToLower())
            {
                case "general":
                    return General;
                case "restapi":
                    return RestApi;
                case "oauth2":
                    return OAuth2;
                // Any other string, including legacy, database and unrecognized text, returns
                // Legacy instead of throwing.
                default:
                    return Legacy;
            }
        }
    }
}
