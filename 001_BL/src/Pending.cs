using System;
using System.Threading;

// Placeholders for classes of issue 8 whose files are still out of BL's build (see
// BL.csproj): each ends its transformation with an error saying so. Whoever brings a file
// into the build removes its class here.
namespace BL.Transformations
{
    internal static class Twitter2Xml
    {
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget) { throw new ApplicationException("Twitter to XML is not in this build yet (issue 8)."); }
        internal static string Validate(DTO.Transformation transformation) { return ""; }
    }

    internal static class Twitter2Database
    {
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget) { throw new ApplicationException("Twitter to database is not in this build yet (issue 8)."); }
        internal static string Validate(DTO.Transformation transformation) { return ""; }
    }

    internal static class Facebook2Xml
    {
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, CancellationToken token, bool overwriteTarget) { throw new ApplicationException("Facebook to XML is not in this build yet (issue 8)."); }
        internal static string Validate(DTO.Transformation transformation) { return ""; }
    }
}

namespace BL.Filters
{
    internal static class FacebookFilters
    {
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, CancellationToken token) { throw new ApplicationException("Facebook to XML is not in this build yet (issue 8)."); }
    }

    internal static class TwitterFilters
    {
        internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, CancellationToken token) { throw new ApplicationException("Twitter to XML is not in this build yet (issue 8)."); }
    }
}
