/*
 * One filter within a transformation, holding its definition name, ordering and property list;
 * each scalar setter flags the ChangeDetector before storing a different value, and only
 * SequenceNumber, FilterDefName and Properties go to XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DTO.Enums;

namespace DTO
{

    public class Filter : DtoBase
    {
        private int _id;
        private int _transformationId;
        private int _sequenceNumber;
        private string _filterDefName;

        public Filter()
        {
        }

        /// <summary>
        /// Sharing changeLog lets a parent and its filters report changes through one flag.
        /// </summary>
        public Filter(ChangeDetector changeLog) : base(changeLog)
        {
        }

        [XmlIgnore()]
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

        [XmlIgnore()]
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

        public string FilterDefName
        {
            get { return _filterDefName; }
            set
            {
                if (value == _filterDefName)
                    return;

                SetChanged();
                _filterDefName = value;
            }
        }

        [XmlIgnore()]
        public FilterDefName FilterDefNameAsEnum
        {
            // Enum.Parse runs on every read and throws when the stored name is null or no member
            // matches.
            get { return (FilterDefName)Enum.Parse(typeof(FilterDefName), _filterDefName); }
        }

        /// <summary>
        /// Not initialized here; replacing the list or editing its items does not flag a change.
        /// </summary>
        public List<Property> Properties { get; set; }

        [XmlIgnore()]
        public FilterDef FilterDef { get; set; }

        /// <summary>
        /// Requires FilterDef to be assigned first, otherwise the read throws
        /// NullReferenceException.
        /// </summary>
        [XmlIgnore()]
        public string FilterDefLabel => FilterDef.Label;

        public Property GetPropertyByEnum(PropertyDefName propertyDefName)
        {
            // Returns the first match or null; properties whose names do not parse report a null
            // enum and so never match.
            return Properties.Find(p => p.PropertyDefNameAsEnum == propertyDefName);
        }

        [XmlIgnore()]
        public bool Expanded { get; set; }
    }
}
