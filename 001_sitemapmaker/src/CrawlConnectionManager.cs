using System;
using System.Threading;

namespace sitemap_maker
{
    public static class CrawlConnectionManager
    {
        public static DateTime LastConnectionTimeForCrawl;
        public static bool CanWeSentRequestYet()
        {
            do
            {
                Thread.Sleep(200);
            } while (LastConnectionTimeForCrawl.AddSeconds(Properties.Settings.Default.RequestDelayCount) > DateTime.UtcNow);

            LastConnectionTimeForCrawl = DateTime.UtcNow;
            return true;
        }
    }
}
