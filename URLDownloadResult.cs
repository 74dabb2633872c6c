/*
 * Carries one download's outcome: error flag and details, HTML, HTTP code as text, timing and
 * redirect URLs.
 */
namespace sitemap_maker
{
    public class URLDownloadResult
    {
        public bool error;
        public string html;
        public string httpCode;
        public string errorType;
        public string details;
        public double downloadTime;
        public string directedTo;
        public string URLBeforeRedirect;
    }
}
