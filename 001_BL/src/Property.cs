/*
 * Copies a property DTO under a new id and filter id. Its definition names, value and definition
 * are carried over; Filter.Clone uses it with id 0 for each property.
 */
namespace BL
{
    public abstract class Property
    {
        internal static DTO.Property Clone(DTO.Property property, int id, int filterId, DTO.ChangeDetector changeDetector)
        {
            return new DTO.Property(changeDetector)
            {
                Id = id,
                FilterDefName = property.FilterDefName,
                PropertyDefName = property.PropertyDefName,
                FilterId = filterId,
                PropertyValue = property.PropertyValue,
                PropertyDef = property.PropertyDef
            };
        }
    }
}
