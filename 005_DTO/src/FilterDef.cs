/*
 * Describes a filter type: its name, label, description and the definitions of the properties it
 * offers, which start as an empty list.
 */
using System;
using System.Collections.Generic;
using DTO.Enums;

namespace DTO
{
    public class FilterDef
    {
        private List<PropertyDef> _propertyDefs = new List<PropertyDef>();
        public string FilterDefName { get; set; }

        /// <summary>
        /// Parsed on each read and throws for a null or unknown name.
        /// </summary>
        public FilterDefName FilterDefNameAsEnum => (FilterDefName)Enum.Parse(typeof(FilterDefName), FilterDefName);

        public string Label { get; set; }

        public string Description { get; set; }

        public List<PropertyDef> PropertyDefs
        {
            get => _propertyDefs;
            set => _propertyDefs = value;
        }
    }
}
