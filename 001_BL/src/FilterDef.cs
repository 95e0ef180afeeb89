/*
 * Looks up a filter definition by name through the data layer. The enum overload passes the enum
 * member's name as the lookup string.
 */
using DAL;
using DTO.Enums;

namespace BL
{
    public abstract class FilterDef
    {

        public static DTO.FilterDef GetByFilterDefName(string filterDefName)
        {
            return DAL.FilterDef.GetByFilterDefName(filterDefName);
        }

        public static DTO.FilterDef GetByFilterDefNameAsEnum(FilterDefName filterDefName)
        {
            return DAL.FilterDef.GetByFilterDefName(filterDefName.ToString());
        }
    }
}
