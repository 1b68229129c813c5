namespace Almenix.Configuration
{
    /// <summary>
    /// App-wide values; the app sets them once at start, before any view model is created.
    /// </summary>
    public static class Constant
    {
        public static string AppFullName { get; set; }
        public static bool IsNotificationSupported { get; set; }
        public static string PhoneNumber { get; set; }
        public static string GooglePlayUrl { get; set; }
        public static string AppStoreUrl { get; set; }
        public static string GooglePlayId { get; set; }
        public static string AppStoreId { get; set; }
        public static string DestinationQueryString { get; set; }
        public static string ShareText { get; set; }
        public static int RatingAppInterval { get; set; } = 5;
    }
}
