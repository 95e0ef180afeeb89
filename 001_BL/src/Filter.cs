/*
 * Builds a copy of a filter DTO that has a new id and transformation id. The definition, name and
 * sequence number are carried over. Each property is copied through Property.Clone and linked to
 * the new filter.
 */
using System.Collections.Generic;
using DTO;

namespace BL
{
    public abstract class Filter
    {
        internal static DTO.Filter Clone(DTO.Filter filter, int id, int transformationId, ChangeDetector changeDetector)
        {
            DTO.Filter clone = new DTO.Filter(changeDetector)
            {
                Id = id,
                FilterDefName = filter.FilterDefName,
                Properties = new List<DTO.Property>(),
                SequenceNumber = filter.SequenceNumber,
                TransformationId = transformationId
            };

            clone.FilterDef = filter.FilterDef;
            
            foreach (DTO.Property property in filter.Properties)
            {
                // Each copied property gets id 0 and the clone's id as its filter id, so clone.Id
                // must already be set by the initializer above.
                clone.Properties.Add(Property.Clone(property, 0, clone.Id, changeDetector));
            }
            return clone;
        }
    }
}
