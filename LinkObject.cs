/*
 * One link found while crawling: source page, full destination and anchor text.
 */
namespace sitemap_maker
{
    public class LinkObject
    {
        public string sourceURL;
        public string destinationURL;
        public string anchorText;
    }
}
