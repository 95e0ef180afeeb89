/*
 * Holds four download mode names as static string fields, which, unlike const values, can be
 * reassigned at run time.
 */
namespace DTO.Constants
{
    public class DownloadModeConstants
    {
        public DownloadModeConstants() { }

        public static string RestApi = "restapi";
        public static string RestApiJson = "restapi-json";
        public static string Simple = "simple";
        public static string Parameter = "parameter";
    }
}
