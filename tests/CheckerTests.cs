/*
 * Tests Checker against a throwaway HttpListener site on a loopback port, then tests its link
 * rules with no network. The first test serves a home page of mixed links plus fixed answers for
 * /about, /moved and /fail. It checks status codes, body and redirect target from downloadFullURL,
 * then which links findInternalUrls keeps and in what order. The second test checks fragment
 * cutting, an unreadable address and domain-name trimming.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace sitemap_maker.Tests
{
    public class CheckerTests
    {
        [Fact]
        public void CrawlCoreDownloadsPagesAndKeepsSameSitePageLinks()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped at once so HttpListener
            // can take that port.
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            string site = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();

            string home = "<a href=\"/about\">About</a> <a href=\"#top\">Top</a> <a href=\"mailto:info@test.com\">Mail</a>"
                + " <a href=\"http://www.test.com/page\">Elsewhere</a> <a href=\"/guide.pdf\">Guide</a>"
                + " <a href=\"" + site + "/contact.html\">Contact</a> <a href=\"/missing\">Missing</a> <a href=\"/fail\">Fail</a>"
                + " <a href=\"team\">Team</a> <a href=\"http://www.test.com/share?u=" + site + "/about\">Share</a>";

            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(site + "/");
                listener.Start();
                // Serves requests on a background task; GetContext blocks until each request
                // arrives, and every response is closed so the client's call returns.
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string body = "";
                        switch (context.Request.Url.AbsolutePath)
                        {
                            case "/": body = home; break;
                            case "/about": body = "About us"; break;
                            case "/moved": context.Response.Redirect(site + "/about"); break;
                            case "/fail": context.Response.StatusCode = 500; break;
                            // Any other path, including /missing, gets 404 with an empty body.
                            default: context.Response.StatusCode = 404; break;
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });

                Checker checker = new Checker();
                URLDownloadResult page = checker.downloadFullURL(site + "/");
                // Status codes come back as numeric strings, not enum names.
                Assert.Equal("200", page.httpCode);
                Assert.Equal(home, page.html);
                Assert.Equal("404", checker.downloadFullURL(site + "/missing").httpCode);
                Assert.Equal("500", checker.downloadFullURL(site + "/fail").httpCode);
                // /moved answers with a redirect to /about, so a 200 here and the directedTo value
                // show the redirect was followed.
                URLDownloadResult moved = checker.downloadFullURL(site + "/moved");
                Assert.Equal("200", moved.httpCode);
                Assert.Equal(site + "/about", moved.directedTo);

                // Relative links keep the port; the fragment gives the page itself; mail, off-site
                // (even with this site in the query) and non-HTML links are dropped.
                List<LinkObject> links = checker.findInternalUrls(site + "/", page.html);
                // The expected order follows the order of the links in the home page; "#top"
                // yields the site root without its trailing slash.
                Assert.Equal(new[] { site + "/about", site, site + "/contact.html", site + "/missing", site + "/fail", site + "/team" },
                    links.Select(link => link.destinationURL));
                Assert.Equal("About", links[0].anchorText);
            }
        }

        [Fact]
        public void LinkRulesCutFragmentsAndRejectUnreadableAddresses()
        {
            Checker checker = new Checker();
            Assert.Equal("http://www.test.com/sub-page", checker.makeSureLinkIsCrawlable("http://www.test.com/sub-page#comment", "#top", "www.test.com", "http://"));
            // With an .html page the fragment is kept, unlike the extensionless page above.
            Assert.Equal("http://www.test.com/page.html#comment", checker.makeSureLinkIsCrawlable("http://www.test.com/page.html#comment", "#top", "www.test.com", "http://"));
            Assert.False(checker.isItAHtmlFile("not an address"));
            // Both the www subdomain and the TLD are removed, and a bare domain with no subdomain
            // still works.
            Assert.Equal("example", "www.example.com".RemoveTLDandAnySubdomains());
            Assert.Equal("example", "example.de".RemoveTLDandAnySubdomains());
        }
    }
}
