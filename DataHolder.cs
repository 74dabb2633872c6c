/*
 * Keeps the sitemap text and crawl counters in static fields shared across the process.
 */
namespace sitemap_maker
{
    public static class DataHolder
    {
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public static string SiteMapData = "";
        public static int PagesCrawledCounter = 0;
        public static int PagesCrawledWith4Errors = 0;
        public static int PagesCrawledWith5Errors = 0;
        public static int PagesCrawledWithConnectionErrors = 0;
        public static int NumberOfErrors = 0;
    }
}
