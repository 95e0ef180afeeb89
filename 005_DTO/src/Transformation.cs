/*
 * Holds one transformation of a job: its sources, filters, destination, definition name,
 * scheduling and dependency settings, credentials and a nested SendData, plus runtime state for
 * status, execution level and diagram position. Persisted setters skip equal values and otherwise
 * call SetChanged before storing. The XmlIgnore runtime properties such as Status, LastExecuted
 * and ExecLevel store without calling it. Two NotNullable wrappers let callers use a plain
 * DateTime and int, mapping a midnight time or zero to null. The AutoLink checks read Sources and
 * the separately assigned TransformationDef.
 */
#region

using DTO.Enums;

using Cylerio.CommonLibrary.Extensions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

#endregion

namespace DTO
{
    public class Transformation : DtoBase
    {
        private int _id;
        private int _jobId;
        private List<Source> _sources = new List<Source>();

        private string _destinationDirectory;
        private int _sequenceNumber;
        private bool _autoLink;
        private List<Filter> _filters = new List<Filter>();

        /// <summary>
        /// TransformationDefName starts with this literal placeholder. TransformationName starts as
        /// (none), the same text its getter returns for a blank name.
        /// </summary>
        private string _transformationDefName = "<transformation name>";
        private string _transformationName = "(none)";

        private string _description;
        private string _fileName;
        /// <summary>
        /// Status starts as the string Idle, and StatusAsEnum parses this string on each read.
        /// </summary>
        private string _status = "Idle";

        /// <summary>
        /// The schedule and the dependency are nullable. The NotNullable properties below give
        /// DateTime and int views of them.
        /// </summary>
        private DateTime? _pollingInterval;
        private int? _dependentTransformationId;

        private string _statusInfo;
        private string _dependentTransformationName;
        private TransformationDef _transformationDef;
        private DateTime? _lastExecuted;
        private int _execLevel;
        private bool _authenticationEnabled;
        private string _userId;
        private string _passWord;
        private bool _checkSourceTimestamp;

        public Transformation()
        {
            // SendData is created here. The ChangeDetector overload passes its detector to the
            // nested SendData.
            SendData = new SendData();
        }

        public Transformation(ChangeDetector changeLog)
            : base(changeLog)
        {
            SendData = new SendData(changeLog);
        }

        public int Id
        {
            get { return _id; }
            set
            {
                if (value == _id)
                    return;
                SetChanged();
                _id = value;
            }
        }

        [XmlIgnore]
        public int JobId
        {
            get { return _jobId; }
            set
            {
                if (value == _jobId)
                    return;
                SetChanged();
                _jobId = value;
            }
        }

        public List<Source> Sources
        {
            get { return _sources; }
            set
            {
                // This is a reference check. A different list holding the same sources still
                // counts as a change, as it does for Filters below.
                if (_sources == value)
                    return;
                SetChanged();
                _sources = value;
            }
        }

        public List<Filter> Filters
        {
            get { return _filters; }
            set
            {
                if (_filters == value)
                    return;
                SetChanged();
                _filters = value;
            }
        }

        [MaxLength(65535)]
        public string DestinationDirectory
        {
            get { return _destinationDirectory; }
            set
            {
                if (value == _destinationDirectory)
                    return;
                SetChanged();
                // Null becomes empty, and trailing backslashes are removed, so D:\out\ is stored
                // as D:\out. The check above compares the untrimmed value, so assigning D:\out\
                // when D:\out is stored still calls SetChanged.
                _destinationDirectory = (value ?? "").TrimEnd('\\');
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

        public bool AutoLink
        {
            get { return _autoLink; }
            set
            {
                if (value == _autoLink)
                    return;
                SetChanged();
                _autoLink = value;
            }
        }

        public string TransformationDefName
        {
            get { return _transformationDefName; }
            set
            {
                if (value == _transformationDefName)
                    return;
                SetChanged();
                _transformationDefName = value;
            }
        }

        [MaxLength(50)]
        public string TransformationName
        {
            get
            {
                // When IsNullOrBlanc holds for the stored name, the getter returns (none). The
                // setter compares against the raw field, so assigning (none) over a blank field
                // still counts as a change.
                return _transformationName.IsNullOrBlanc()
                    ? "(none)"
                    : _transformationName;
            }
            set
            {
                if (value == _transformationName)
                    return;
                SetChanged();
                _transformationName = (value ?? "").CutOff(50);
                NotifyPropertyChanged("TransformationName");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (value == _description)
                    return;
                SetChanged();
                _description = value;
            }
        }

        [MaxLength(65535)]
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (value == _fileName)
                    return;
                SetChanged();
                // Null is stored as an empty string.
                _fileName = value ?? "";
            }
        }

        public DateTime? PollingInterval
        {
            get { return _pollingInterval; }
            set
            {
                if (value == _pollingInterval)
                    return;
                SetChanged();
                _pollingInterval = value;
            }
        }

        [XmlIgnore]
        public DateTime PollingIntervalNotNullable
        {
            // A null interval reads as the fixed midnight DateTime built here, which the setter
            // maps back to null.
            get { return _pollingInterval ?? new DateTime(2000, 1, 1, 0, 0, 0); }
            set
            {
                // Only the time of day is tested. Any value at 00:00:00, on any date, clears the
                // interval. For example, 00:15:00 is stored, while a midnight value becomes null.
                if (value.Hour == 0
                    && value.Minute == 0
                    && value.Second == 0)
                {
                    if (PollingInterval == null)
                        return;
                    // SetChanged is called here and again inside the PollingInterval setter.
                    SetChanged();
                    PollingInterval = null;
                }
                else if (PollingInterval != value)
                {
                    // This comparison includes the date part, so the same time of day on a
                    // different date still counts as a change.
                    SetChanged();
                    PollingInterval = value;
                }
            }
        }

        public int? DependentTransformationId
        {
            get { return _dependentTransformationId; }
            set
            {
                if (value == _dependentTransformationId)
                    return;
                SetChanged();
                _dependentTransformationId = value;
                NotifyPropertyChanged("DependentTransformationId");
            }
        }

        [XmlIgnore]
        public int DependentTransformationIdNotNullable
        {
            get { return _dependentTransformationId ?? 0; }
            set
            {
                // Zero means no dependency: it clears the nullable id, and the getter reads a null
                // id back as 0. Any nonzero value is stored as given.
                if (value == 0)
                {
                    if (DependentTransformationId == null)
                        return;
                    SetChanged();
                    DependentTransformationId = null;
                }
                else if (DependentTransformationId != value)
                {
                    SetChanged();
                    DependentTransformationId = value;
                }
            }
        }

        [XmlIgnore]
        public string Status
        {
            get { return _status; }
            // There is no SetChanged call and no notification. Status is runtime state kept out of
            // the serialized XML.
            set { _status = value; }
        }

        [XmlIgnore]
        public TfStatus StatusAsEnum
        {
            // The status string is parsed case-insensitively. A string that is not a TfStatus name
            // reads as TfStatus.Unknown instead of throwing.
            get { return Enum.TryParse(Status, true, out TfStatus value) ? value : TfStatus.Unknown; }
            set { Status = value.ToString(); }
        }

        [XmlIgnore]
        public string StatusInfo
        {
            get { return _statusInfo; }
            // The value goes straight to CutOff(255), without the null-to-empty step that the
            // persisted string setters use.
            set { _statusInfo = value.CutOff(255); }
        }


        [XmlIgnore]
        public string DependentTransformationName
        {
            get { return _dependentTransformationName; }
            set { _dependentTransformationName = value; }
        }


        [XmlIgnore]
        public TransformationDef TransformationDef
        {
            get { return _transformationDef; }
            set { _transformationDef = value; }
        }


        [XmlIgnore]
        public DateTime? LastExecuted
        {
            get { return _lastExecuted; }
            set { _lastExecuted = value; }
        }


        [XmlIgnore]
        public int ExecLevel
        {
            get { return _execLevel; }
            set
            {
                if (value == _execLevel)
                    return;
                // Execution level is assigned at run time and is not reported through SetChanged.
                _execLevel = value;
            }
        }

        [XmlIgnore]
        public int DiagramPosX { get; set; }

        [XmlIgnore]
        public int DiagramPosY { get; set; }

        [XmlIgnore]
        public bool Expanded { get; set; }


        public bool AuthenticationEnabled
        {
            get => _authenticationEnabled;
            set
            {
                if (value == _authenticationEnabled)
                    return;
                SetChanged();
                _authenticationEnabled = value;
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
            }
        }

        public bool CheckSourceTimestamp
        {
            get => _checkSourceTimestamp;
            set
            {
                if (value == _checkSourceTimestamp)
                    return;
                SetChanged();
                _checkSourceTimestamp = value;
            }
        }

        /// <summary>
        /// The auto-property setter has no change tracking, so replacing SendData does not call
        /// SetChanged.
        /// </summary>
        public SendData SendData { get; set; }

        /// <summary>
        /// This is true when no source has kind RestApi or OAuth2. An empty Sources list also gives
        /// true, because All holds for an empty sequence.
        /// </summary>
        public bool AutoLinkAllowedAsSource =>
            Sources.All(source => source.Kind != SourceKind.RestApi && source.Kind != SourceKind.OAuth2);

        /// <summary>
        /// Reads TransformationDef, which neither constructor sets, so it must be assigned first or
        /// the read throws NullReferenceException. The definition name is then parsed through
        /// TransformationDefNameAsEnum.
        /// </summary>
        public bool AutoLinkAllowedAsDestination =>
            TransformationDef.TransformationDefNameAsEnum != DTO.Enums.TransformationDefName.SendData;
    }

}
