/*
 * Describes one property a filter definition offers: data type, order, label, tooltip, default,
 * items and visibility, all stored as given.
 */
using DTO.Enums;
using System;

namespace DTO
{
    public class PropertyDef
    {
        public string FilterDefName { get; set; }

        public string PropertyDefName { get; set; }

        public string DataType { get; set; }

        /// <summary>
        /// Parsed on each read; throws when DataType is null or no enum member matches.
        /// </summary>
        public DataType DataTypeAsEnum => (DataType)Enum.Parse(typeof(DataType), DataType);

        public int SequenceNumber { get; set; }

        public string Label { get; set; }

        public string Tooltip { get; set; }

        public string DefaultValue { get; set; }

        public string Items { get; set; }

        public bool Visible { get; set; }
        
    }
}
