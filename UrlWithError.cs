/*
 * One failing page for the results grid; Type holds labels such as 404 or Time-Out.
 */
using System;

namespace sitemap_maker
{
    public class UrlWithError
    {
        public string Type { get; set; }
        public int URLID { get; set; }
        public string URLAddress { get; set; }
    }
}
