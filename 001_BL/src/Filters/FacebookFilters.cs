using System.IO;
using System.Threading;
using DTO.Enums;

namespace BL.Filters
{
    public static class FacebookFilters
    {
        /// <summary>
        /// Calls the Graph API parameter of the transformation's (only) filter through the Facebook
        /// connect address (setting FacebookUrl) and saves the answer as XML.
        /// </summary>
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var filter = dtoTransformation.Filters[0];
            var targetPath = Path.Combine(Transformation.IsDestinationFolderDirectAccessible(dtoTransformation) ?
                                     dtoTransformation.DestinationDirectory :
                                     MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value, dtoTransformation.FileName);

            MelbeVan.Common.CallGraphApi(MainConfiguration.GetByKeyAsEnum(MainConfigKey.FacebookUrl).Value,
                filter.GetPropertyByEnum(PropertyDefName.FacebookGraphParameter).PropertyValue).Save(targetPath);
            targetPath = Transformation.MoveToDestinationFolder(dtoTransformation, targetPath, dtoTransformation.FileName);
            return targetPath;
        }
    }
}
