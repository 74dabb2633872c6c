/*
 * Carries one page check's result from the crawler back to its caller.
 */
using System.Collections.Generic;

namespace sitemap_maker
{
    public class URLCheckResultObject
    {
        public int URLID { get; set; }
        public string URLAddress { get; set; }
        public string Host;
        public List<LinkObject> NewListOFURLSToCheck = new List<LinkObject>();
        public int Checkcounter;
        /// <summary>
        /// Stays true unless the page answered with status 200.
        /// </summary>
        public bool didErrorOccur;
    }
}
