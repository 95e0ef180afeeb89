/*
 * Provides fixed name strings for the application, its service, manufacturer, product and event
 * log source.
 */
namespace MediaServerConstants
{
    public static class Constants
    {
        public static string ApplicationName { get => "Cylerio Media Server 4.7"; }
        public static string ServiceName { get => "Cylerio Media Server 4.7 - Service"; }
        public static string Manufacturer { get => "Cylerio"; }
        public static string ProductName { get => "Cylerio Media Server"; }
        /// <summary>
        /// The event log source reuses the same text as the product name.
        /// </summary>
        public static string EventlogSource { get => "Cylerio Media Server"; }

    }
}
