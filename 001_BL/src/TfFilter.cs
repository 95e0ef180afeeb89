/*
 * Reads the filters linked to a transformation definition from the data layer: either as a list
 * for a transformation name, or as one entry for a transformation and filter definition name pair.
 */
using System.Collections.Generic;

namespace BL
{
    public abstract class TfFilter
    {
        public static List<DTO.TfFilter> GetByTransformationDefName(string transformationDefName)
        {
            return DAL.TfFilter.GetByTransformationDefName(transformationDefName);
        }

        public static DTO.TfFilter GetByTransformationAndFilterDefName(string transformationDefName, string filterDefName)
        {
            return DAL.TfFilter.GetByTransformationAndFilterDefName(transformationDefName, filterDefName);
        }
    }
}
