/*
 * Fetches property definitions from the data layer: either all of those for one filter definition
 * name, or the single one matching both a filter and a property definition name.
 */
using System.Collections.Generic;

namespace BL
{
    public abstract class PropertyDef
    {
        public static List<DTO.PropertyDef> GetByFilterDefName(string filterDefName)
        {
            return DAL.PropertyDef.GetByFilterDefName(filterDefName);
        }

        public static DTO.PropertyDef GetByDefNames(string filterDefName, string propertyDefName)
        {
            return DAL.PropertyDef.GetByDefNames(filterDefName, propertyDefName);
        }
    }
}
