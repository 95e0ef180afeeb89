/*
 * One stored value of a filter property, keyed by its filter and property definition names;
 * setters flag the ChangeDetector on real changes, and typed views expose the name as an enum and
 * the value as a bool.
 */
using DTO.Enums;
using System;
using System.Xml.Serialization;

namespace DTO
{
    public class Property : DtoBase
    {
        private int _id;
        private int _filterId;
        private string _filterDefName;
        private string _propertyDefName;
        private string _propertyValue;

        public Property()
        {
        }

        public Property(ChangeDetector changeLog) : base(changeLog)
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

        public string PropertyDefName
        {
            get { return _propertyDefName; }
            set
            {
                if (value == _propertyDefName)
                    return;

                SetChanged();
                _propertyDefName = value;
            }
        }

        /// <summary>
        /// Any parse failure, including a null or unknown name, is swallowed and yields null
        /// instead of throwing, unlike FilterDefNameAsEnum in Filter.
        /// </summary>
        [XmlIgnore()]
        public PropertyDefName? PropertyDefNameAsEnum
        {
            get
            {
                PropertyDefName? propertyDefName = null;

                try
                {
                    propertyDefName = (PropertyDefName)Enum.Parse(typeof(PropertyDefName), _propertyDefName);
                }
                catch (Exception)
                {
                }

                return propertyDefName;
            }
        }

        [XmlIgnore()]
        public int FilterId
        {
            get { return _filterId; }
            set
            {
                if (value == _filterId)
                    return;

                SetChanged();
                _filterId = value;
            }
        }

        public string PropertyValue
        {
            get { return _propertyValue; }
            set
            {
                if (value == _propertyValue)
                    return;

                SetChanged();
                _propertyValue = value;
            }
        }

        /// <summary>
        /// Among this class's own properties, only PropertyDefName and PropertyValue reach XML; Id,
        /// FilterDefName, FilterId and the derived views are ignored.
        /// </summary>
        [XmlIgnore()]
        public PropertyDef PropertyDef { get; set; }

        [XmlIgnore()]
        public bool PropertyValueAsBool
        {
            // Case-insensitive compare, so "True" and "true" both give true and anything else,
            // such as "1" or "yes", gives false; PropertyValue must not be null.
            get { return PropertyValue.Equals("True", StringComparison.InvariantCultureIgnoreCase); }
            // bool.ToString writes "True" or "False", so a value set here reads back unchanged,
            // and going through PropertyValue's setter flags a change.
            set { PropertyValue = value.ToString(); }
        }

    }
}
