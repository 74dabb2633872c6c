using System;
using System.Net;
using System.Net.Http;

namespace sitemap_maker
{
    /// <summary>
    /// Fetches one page for Checker.downloadFullURL. An HTTP error status (404, 500, ...) is a
    /// result; no response at all (refused, timed out) throws.
    /// </summary>
    public class CrawlerHTTPClient
    {
        public bool AllowAutoRedirect;
        public int TimeOutTimerInSec;

        public HttpStatusCode _statusCode;
        public string _HTTPStatusString;
        /// <summary>
        /// The final address, after any redirects.
        /// </summary>
        public string directedToPage;

        public string GetStringAndResponseStatusCode(string url, out HttpStatusCode status)
        {
            using (HttpClientHandler handler = new HttpClientHandler { AllowAutoRedirect = AllowAutoRedirect })
            using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(TimeOutTimerInSec) })
            using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
            {
                _statusCode = response.StatusCode;
                _HTTPStatusString = response.ReasonPhrase;
                directedToPage = response.RequestMessage.RequestUri.ToString();
                status = _statusCode;
                return response.Content.ReadAsStringAsync().Result;
            }
        }
    }
}
