/*
 * Holds one job and its list of transformations as a serializable data object built on DtoBase.
 * Each setter returns early when the new value equals the stored one; otherwise it stores the
 * value and calls SetChanged, so only real edits are reported to the tracking inherited from
 * DtoBase. JobName is the only setter that also raises a property-changed notification.
 * ChangeCount and Expanded carry XmlIgnore, so XmlSerializer leaves them out, and ChangeCount's
 * setter does not call SetChanged.
 */
#region

using System.Collections.Generic;
using System.Xml.Serialization;

using Cylerio.CommonLibrary.Extensions;


#endregion

namespace DTO
{
    public class Job : DtoBase
    {
        private int _id;
        private string _jobName;
        private string _description;
        private string _defaultDestinationDirectory;
        private bool _enabled;
        private int _changeCount;
        /// <summary>
        /// Starts as an empty list, so a new Job does not return null from Transformations unless
        /// null is assigned.
        /// </summary>
        private List<Transformation> _transformations = new List<Transformation>();

        public Job()
        {
        }

        public Job(ChangeDetector changeLog)
            : base(changeLog)
        {
        }

        public List<Transformation> Transformations
        {
            get { return _transformations; }
            set
            {
                // This is a reference comparison. Assigning the same list instance does nothing,
                // while a different list with identical contents still counts as a change.
                if (value == _transformations)
                    return;
                _transformations = value;
                SetChanged();
            }
        }

        [MaxLength(65535)]
        public string DefaultDestinationDirectory
        {
            get { return _defaultDestinationDirectory; }
            set
            {
                // The incoming value is trimmed before the comparison, so assigning C:\out\ when
                // C:\out is stored causes no change and no SetChanged call.
                if (value.TrimEnd('\\') == _defaultDestinationDirectory)
                    return;
                _defaultDestinationDirectory = value.TrimEnd('\\').WithMaxLength(65535);
                SetChanged();
            }
        }

        [MaxLength(80)]
        public string JobName
        {
            get { return _jobName; }
            set
            {
                if (value == _jobName)
                    return;
                // CutOff(80) pairs with the MaxLength(80) attribute. The equality check above uses
                // the incoming text before CutOff, not the text that ends up stored.
                _jobName = value.CutOff(80);
                SetChanged();
                NotifyPropertyChanged("JobName");
            }
        }

        public int Id
        {
            get { return _id; }
            set
            {
                if (value == _id)
                    return;
                _id = value;
                SetChanged();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (value == _description)
                    return;
                _description = value;
                SetChanged();
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled)
                    return;
                _enabled = value;
                SetChanged();
            }
        }

        [XmlIgnore]
        public int ChangeCount
        {
            get { return _changeCount; }
            set
            {
                if (value == _changeCount)
                    return;
                _changeCount = value;
            }
        }

        [XmlIgnore]
        public bool Expanded { get; set; }
    }
}
