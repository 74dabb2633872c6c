using System.Collections.Concurrent;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using MahApps;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using Microsoft.Win32;

namespace sitemap_maker
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public CancellationTokenSource tokenSource2;

        public CancellationToken ct;
        public bool EndOfCheck = false;
        public bool EndOfSecondaryCheck = false;

        /// <summary>
        /// A concurrent collection, so several crawl tasks can add to it.
        /// </summary>
        public ConcurrentBag<string> URlsWeKnownAbout = new ConcurrentBag<string>();

        public bool LoadedMainWindow;

        /// <summary>
        /// Probes an endpoint that answers 204. Any other code or an exception shows the
        /// no-connection warning. Send is synchronous and blocks the UI thread until it returns.
        /// </summary>
        public void CheckForInternetConnection()
        {
            try
            {
                using (var httpClient = new HttpClient())
                using (HttpResponseMessage response = httpClient.Send(new HttpRequestMessage(HttpMethod.Get, "https://www.google.com/generate_204")))
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.NoContent)
                    {
                        NoConnectionTextBlog.Visibility = Visibility.Hidden;
                        NoConnectionIcon.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        StatusIconConnection.Kind = PackIconBootstrapIconsKind.CloudSlashFill;
                        StatusIconConnection.Foreground = Brushes.Red;
                        NoConnectionTextBlog.Visibility = Visibility.Visible;
                        NoConnectionIcon.Visibility = Visibility.Visible;
                    }
                }
            }
            catch
            {
                StatusIconConnection.Kind = PackIconBootstrapIconsKind.CloudSlashFill;
                StatusIconConnection.Foreground = Brushes.Red;
                NoConnectionTextBlog.Visibility = Visibility.Visible;
                NoConnectionIcon.Visibility = Visibility.Visible;

            }
        }
    }
}
