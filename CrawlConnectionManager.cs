using System;
using System.Threading;

namespace sitemap_maker
{
    public static class CrawlConnectionManager
    {
        public static DateTime LastConnectionTimeForCrawl;
        private static readonly object LastConnectionTimeLock = new object();
        public static bool CanWeSentRequestYet()
        {
            // LastConnectionTimeForCrawl starts as DateTime.MinValue, so the first request passes
            // after one 200 ms sleep. With the default delay of 0, any later time passes.
            // The check and the new time are taken under one lock, so only one task passes at a time.
            bool mustWait;
            do
            {
                Thread.Sleep(200);
                lock (LastConnectionTimeLock)
                {
                    mustWait = LastConnectionTimeForCrawl.AddSeconds(Properties.Settings.Default.RequestDelayCount) > DateTime.UtcNow;
                    if (!mustWait) LastConnectionTimeForCrawl = DateTime.UtcNow;
                }
            } while (mustWait);

            return true;
        }
    }
}
