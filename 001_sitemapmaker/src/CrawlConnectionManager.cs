using System;
using System.Threading;

namespace sitemap_maker
{
    public static class CrawlConnectionManager
    {
        public static DateTime LastConnectionTimeForCrawl;
        public static bool CanWeSentRequestYet()
        {
            // LastConnectionTimeForCrawl starts as DateTime.MinValue, so the first request passes
            // after one 200 ms sleep. With the default delay of 0, any later time passes.
            do
            {
                Thread.Sleep(200);
            } while (LastConnectionTimeForCrawl.AddSeconds(Properties.Settings.Default.RequestDelayCount) > DateTime.UtcNow);

            LastConnectionTimeForCrawl = DateTime.UtcNow;
            return true;
        }
    }
}
