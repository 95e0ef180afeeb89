/*
 * Base for change-tracked DTOs: each instance holds a ChangeDetector, either its own or one passed
 * in and shared with related objects, and subclasses call SetChanged from setters and
 * NotifyPropertyChanged for bindings.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DTO
{
    public abstract class DtoBase : INotifyPropertyChanged
    {
        private ChangeDetector _dataChangedDetector;

        /// <summary>
        /// Excluded from XML and JSON so serialized data carries no tracking state; the setter also
        /// accepts null, which SetChanged, HasChanges and AcceptChanges tolerate (HasChanges then
        /// reports false).
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public ChangeDetector DataChangedDetector
        {
            get => _dataChangedDetector;
            set => _dataChangedDetector = value;
        }

        [XmlIgnore]
        [JsonIgnore]
        public bool AllowSetChanged { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public void SetChanged()
        {
            if (_dataChangedDetector != null)
                DataChangedDetector.SetChanged();
        }

        public bool HasChanges()
        {
            return DataChangedDetector != null && DataChangedDetector.HasChanges;
        }

        public void AcceptChanges()
        {
            if (DataChangedDetector != null)
                DataChangedDetector.AcceptChanges();
        }

        protected DtoBase()
        {
            AllowSetChanged = true;
            _dataChangedDetector = new ChangeDetector(this);
        }

        protected DtoBase(ChangeDetector dataChangedDetector)
        {
            AllowSetChanged = true;
            // Passing null yields a private detector, so the instance still tracks changes but no
            // longer shares them with others.
            _dataChangedDetector = dataChangedDetector ?? new ChangeDetector(this);
        }

        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
