using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;

namespace sitemap_maker
{
    /// <summary>
    /// Fetches one page at a time, records any failure in the grid and counters, and extracts
    /// same-site links from successful pages.
    /// </summary>
    public class Checker
    {
        /// <summary>
        /// Blocks the calling thread until the request delay has passed. Only a 200 response yields
        /// new links. Every other outcome returns with didErrorOccur true and an empty link list.
        /// </summary>
        public URLCheckResultObject PerformCheckOnURL(URLsToCheckObject URL, MainWindow mainWindow)
        {
            // CanWeSentRequestYet waits out the request delay in 200 ms steps and records this
            // request's time in LastConnectionTimeForCrawl, so requests are spaced by the delay.
            while (!CrawlConnectionManager.CanWeSentRequestYet())
            {
                System.Threading.Thread.Sleep(700);
            }

            // Counted before the download, so failing pages are included in the total.
            DataHolder.PagesCrawledCounter = DataHolder.PagesCrawledCounter + 1;
            Logger.AddToActivityLog(URL.URLAddress);

            mainWindow.UpdateCheckCounterOnFrontEnd();

            URLCheckResultObject CheckResult = new URLCheckResultObject();
            CheckResult.Host = URL.Host;
            CheckResult.URLAddress = URL.URLAddress;
            CheckResult.URLID = -1;
            CheckResult.NewListOFURLSToCheck = new List<LinkObject>();
            // Defaults to true so that every early return reports a failure.
            CheckResult.didErrorOccur = true;
            URLDownloadResult URLDownloadResult = downloadFullURL(URL.URLAddress);


            // An empty code comes only from the catch in downloadFullURL, meaning no response was
            // received at all.
            if (URLDownloadResult.httpCode == "")
            {
                CheckResult.didErrorOccur = true;
                UrlWithError UrlWithError = new UrlWithError();
                UrlWithError.URLAddress = URL.URLAddress;
                UrlWithError.Type = "Connection-Error";
                GUIManager.InsertURLntoDataGrid(UrlWithError);
                DataHolder.PagesCrawledWithConnectionErrors = DataHolder.PagesCrawledWithConnectionErrors + 1;
                return CheckResult;
            }
            else
            {
                // Only "200" falls through to link extraction. The client follows redirects, so
                // this is the final page's code.
                if (URLDownloadResult.httpCode == "200")
                {
                    CheckResult.didErrorOccur = false;
                }
                else if (URLDownloadResult.httpCode == "404")
                {
                    UrlWithError UrlWithError = new UrlWithError();
                    UrlWithError.URLAddress = URL.URLAddress;
                    UrlWithError.Type = "404";
                    GUIManager.InsertURLntoDataGrid(UrlWithError);
                    DataHolder.PagesCrawledWith4Errors = DataHolder.PagesCrawledWith4Errors + 1;
                    CheckResult.didErrorOccur = true;
                    return CheckResult;
                }
                else if (URLDownloadResult.httpCode == "TimeOut")
                {
                    UrlWithError UrlWithError = new UrlWithError();
                    UrlWithError.URLAddress = URL.URLAddress;
                    UrlWithError.Type = "Time-Out";
                    GUIManager.InsertURLntoDataGrid(UrlWithError);
                    CheckResult.didErrorOccur = true;
                    return CheckResult;
                }
                else if (URLDownloadResult.httpCode == "500")
                {
                    UrlWithError UrlWithError = new UrlWithError();
                    UrlWithError.URLAddress = URL.URLAddress;
                    UrlWithError.Type = "500";
                    GUIManager.InsertURLntoDataGrid(UrlWithError);
                    DataHolder.PagesCrawledWith5Errors = DataHolder.PagesCrawledWith5Errors + 1;
                    CheckResult.didErrorOccur = true;
                    return CheckResult;
                }
                else
                {
                    UrlWithError UrlWithError = new UrlWithError();
                    UrlWithError.URLAddress = URL.URLAddress;
                    UrlWithError.Type = "Unknown-Error";
                    GUIManager.InsertURLntoDataGrid(UrlWithError);
                    CheckResult.didErrorOccur = true;
                    return CheckResult;
                }
            }

            // Reached only for a 200 response.
            List<LinkObject> allTheCrawlableInternalUrls = findInternalUrls(URL.URLAddress, URLDownloadResult.html);
            // Each sitemap entry has the form "!START!address!FINISH!" on its own line.
            // findInternalUrls also appends here, so one address can appear several times.
            DataHolder.SiteMapData = DataHolder.SiteMapData + "!START!" + URL.URLAddress + "!FINISH!" + Environment.NewLine;
            CheckResult.NewListOFURLSToCheck = allTheCrawlableInternalUrls;

            return CheckResult;
        }

        /// <summary>
        /// Returns one LinkObject per href that passes the filters. Duplicate links are kept.
        /// </summary>
        public List<LinkObject> findInternalUrls(string currentURL, string html)
        {
            List<LinkObject> internalURLList = new List<LinkObject>();

            //REGEX from https://codereview.stackexchange.com/questions/148411/web-crawler-finding-all-links-on-a-page-of-the-same-domain-in-c
            MatchCollection links = new Regex(@"href=\""([^""]*)\""").Matches(html);

            foreach (Match link in links)
            {
                Uri uri;
                // Values that fail to parse are not skipped here. They still go through
                // makeSureLinkIsCrawlable.
                if (Uri.TryCreate(link.Groups[1].Value, UriKind.RelativeOrAbsolute, out uri))
                {
                    if (uri.IsAbsoluteUri && uri.Scheme == "mailto")
                    {
                        continue;//gotta ignore mailto links because those are not links we can crawl AND trying to find the host on those is useless
                    }
                }

                // currentURlapprox = "http://dd.test.net/sub-page#comment"
                string host = ""; //this means url is realive, so we have a valid anchor, but it's the original domain back, so get the current domain (and scheme)
                string scheme = ""; //this means url is realive, so we have a valid anchor, but it's the original domain back, so get the current domain (and scheme)
                try
                {
                    host = new Uri(currentURL).Authority; //"http://dd.test.net:8080/sub-page#comment"Authority:"dd.test.net:8080"
                    scheme = new Uri(currentURL).Scheme + "://";//"http://dd.test.net/sub-page#comment"Host:"http"
                }
                catch
                {
                    Logger.AddToActivityLog("Pause at Checker.cs line 126, about failure with host from: " + currentURL);
                    host = currentURL;
                }

                string fullurl = makeSureLinkIsCrawlable(currentURL, link.Groups[1].Value, host, scheme);

                // makeSureLinkIsCrawlable returns "" for off-site links, so they fail this check.
                if (!fullurl.StartsWith("http"))
                {
                    continue;
                }

                if (!isItAHtmlFile(fullurl))
                {
                    continue;
                }

                string anchorText = "";
                try
                {
                    // If either Substring goes out of range, the catch sets the anchor text to
                    // empty. Otherwise the text after the first ">" is kept.
                    anchorText = html.Substring(link.Index + 9, html.IndexOf("</a>", link.Index) - link.Index - 9);
                    anchorText = anchorText.Substring(anchorText.IndexOf(">") + 1).Trim();
                }
                catch
                {
                    anchorText = "";
                }

                LinkObject tempLinkObject = new LinkObject();
                tempLinkObject.sourceURL = currentURL;
                tempLinkObject.destinationURL = fullurl;
                tempLinkObject.anchorText = anchorText;


                internalURLList.Add(tempLinkObject);

                // Every kept link is added to the sitemap at this point, before it is crawled.
                DataHolder.SiteMapData = DataHolder.SiteMapData + "!START!" + fullurl + "!FINISH!" + Environment.NewLine;

            }

            return internalURLList;
        }

        public string makeSureLinkIsCrawlable(string currentURL, string link, string domain, string scheme)
        {
            try
            {
                if (link.StartsWith("/"))
                {
                    //https://www.test.net/sub-page/ + /sub-page-2/
                    return scheme + domain + link;
                }
                else if (link.StartsWith("#"))
                {
                    //its an anchor, inside the page, we dont want those, we want the page so we gonna remove the ending
                    //https://www.test.net/sub-page
                    //https://www.test.net/sub-page#fragment
                    //https://www.test.net/sub-page/#fragment
                    //1. remove the train if we have it.
                    //2. remove the fragment

                    //https://www.test.net
                    //https://www.test.net
                    //https://www.test.net



                    if (currentURL.EndsWith("/")) //remove the train if we have one at the end
                    {
                        // The trailing slash is trimmed first. An address containing ".html" is
                        // then returned unchanged, including any fragment.
                        currentURL = currentURL.Substring(0, currentURL.Length - 1);
                    }
                    //https://www.test.net/sub-page
                    //https://www.test.net/sub-page#fragment
                    //https://www.test.net/sub-page#fragment


                    if (currentURL.Contains(".html"))//do this before # removal, because hmtl should have a # at the end
                    {
                        //it has html before the #comment, so we are ok. Do nothing.
                        //https://www.test.net/sub-page
                        //https://www.test.net/sub-page
                    }
                    else
                    {
                        // Everything from the first '#' onward is cut.
                        if (currentURL.Contains("#"))
                        {
                            //remove the # otherwise
                            currentURL = currentURL.Substring(0, currentURL.IndexOf("#"));
                        }
                        else
                        {
                            //do nothing
                        }
                        //https://www.test.net/sub-page
                    }

                    return currentURL;
                }
                else
                {
                    // The link is read against the current page, so a relative link gives a full
                    // address, and it passes only when its host is this site's.
                    Uri linkUri = new Uri(new Uri(currentURL), link);
                    if (linkUri.Authority == domain)
                    {
                        return linkUri.AbsoluteUri;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception the raw link is returned, and the caller's "http" prefix check
                // filters it.
                Logger.AddToActivityLog(currentURL + " " + e.ToString());
                return link;
            }

        }

        /// <summary>
        /// Judges by the path only. ".htm" anywhere returns true, any other dot returns false, and
        /// no dot returns true. "/about" is true, "/file.pdf" is false, and an unparsable address
        /// is false.
        /// </summary>
        public bool isItAHtmlFile(string url)
        {
            try
            {
                string path = new Uri(url).AbsolutePath;
                if (path.Contains(".htm"))
                {
                    //yes it has an HTML-like ending, so probably yes
                    return true;
                }
                else if (path.Contains("."))
                {
                    //no it has a weird ending, so probably NO
                    return false;
                }

                else
                {
                    //no it has no . at all, while htmls usually have those, so this is probably fine
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Never throws. On any exception httpCode is "", which the caller treats as a connection
        /// error.
        /// </summary>
        public URLDownloadResult downloadFullURL(string websiteURL)
        {
            URLDownloadResult URLDownloadResultToReturn = new URLDownloadResult();

            var watch = Stopwatch.StartNew(); // set timer to check all seconds the check took
            HttpStatusCode Status = new HttpStatusCode();
            try
            {
                CrawlerHTTPClient Crawler = new CrawlerHTTPClient();
                Crawler.AllowAutoRedirect = true;
                // Each request is given a 10 second time-out.
                Crawler.TimeOutTimerInSec = 10;

                string html = Crawler.GetStringAndResponseStatusCode(websiteURL, out Status);

                HttpStatusCode statusCode = Crawler._statusCode;
                string errorString = Crawler._HTTPStatusString;
                string directedTo = Crawler.directedToPage;


                watch.Stop();
                URLDownloadResultToReturn.html = html;
                URLDownloadResultToReturn.errorType = errorString;
                URLDownloadResultToReturn.downloadTime = watch.Elapsed.TotalSeconds;
                // Stores the numeric code as text, so NotFound becomes "404".
                URLDownloadResultToReturn.httpCode = ((int)statusCode).ToString();
                URLDownloadResultToReturn.directedTo = directedTo;
                URLDownloadResultToReturn.URLBeforeRedirect = websiteURL;

                return URLDownloadResultToReturn;
            }
            catch (Exception ex)
            {
                URLDownloadResultToReturn.errorType = "";
                URLDownloadResultToReturn.httpCode = "";
                URLDownloadResultToReturn.html = "";
                Logger.AddToActivityLog("");
                Logger.AddToActivityLog("Pause at Checker.cs line 329, Error in downloadFullURL() " + ex.Message);
                Logger.AddToActivityLog("");
                return URLDownloadResultToReturn;
            }

        }

        public class InternalURL
        {
            public string url;
            public string urlResult;
            public bool hasBeenCrawled;
        }
    }

    public static class StringExtensionRemoveTLD
    {
        //"www.example.de".RemoveTLDandAnySubdomains() = "example";
        public static string RemoveTLDandAnySubdomains(this string source)
        {
            //remove subdomains
            int indexOfFirstDot = source.IndexOf(".");
            int indexOfLastDot = source.LastIndexOf(".");
            bool isOnSameIndex = false;

            if (indexOfFirstDot == indexOfLastDot)
                isOnSameIndex = true;

            string noSubdomain = (isOnSameIndex ? source : source.Substring(indexOfFirstDot + 1));
            noSubdomain = noSubdomain.Split('.')[0];

            return noSubdomain;
        }
    }

    public class URLsToCheckObject
    {
        public string URLAddress;
        public string Host;
    }
}
