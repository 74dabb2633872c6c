/*
 * Crawls one website from a start address using several worker tasks that share a queue, then
 * exports every address found as an XML or plain-text sitemap. Start_Click checks the address by
 * parsing it and looking it up in DNS, resets the counters in DataHolder, and seeds both the queue
 * and URlsWeKnownAbout. It then starts a coordinator task, which launches the workers and polls
 * until they end, and a second task that refreshes the progress labels every half second. Each
 * worker passes one address to Checker.PerformCheckOnURL and queues the returned links that have
 * not been seen yet. Stopping goes through tokenSource2, and the coordinator sets EndOfCheck when
 * the run ends. The constructor restores the last address, starts a background connectivity check,
 * shows the intro window and hides the main window.
 */
using HtmlAgilityPack;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.IconPacks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace sitemap_maker
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Cancelled by StopCheck and StopCheckButton_Click. Start_Click replaces it for each run
        /// because a cancelled source stays cancelled. The running tasks read this field through
        /// the window on every loop, so they always see whichever source is current.
        /// </summary>
        public CancellationTokenSource tokenSource2 = new CancellationTokenSource();
        public CancellationToken ct;
        /// <summary>
        /// A ConcurrentBag accepts duplicates, so uniqueness depends entirely on the locked
        /// check-then-add in the worker loop. Start_Click replaces it for each run, and the export
        /// reads it afterwards.
        /// </summary>
        public ConcurrentBag<string> URlsWeKnownAbout = new ConcurrentBag<string>();

        /// <summary>
        /// Start_Click sets this to false. The coordinator sets it to true once every worker has
        /// ended or cancellation is requested, and the label-refresh task stops when it sees true.
        /// </summary>
        public bool EndOfCheck = false;
        public bool EndOfSecondaryCheck = false;

        /// <summary>
        /// The wait loop in CheckForInternetConnection keeps sleeping while this is false. With the
        /// initial true value, the loop ends after its first one-second sleep.
        /// </summary>
        public bool LoadedMainWindow = true;
        /// <summary>
        /// InitializeComponent has to run first, because LoadRemembers writes into
        /// WebsiteURLTextBox, which it creates.
        /// </summary>
        public MainWindow()

        {
            InitializeComponent();

            LoadRemembers();
            CheckForInternetConnection();

            IntroWindow w = new IntroWindow();
            w.IntroBrowser.Navigate("https://vendor.example/free-software/intro-page?software=sitemap-maker");
            w.Show();

            Application.Current.MainWindow.Hide();
        }

        private void LoadRemembers()
        {
            // When nothing has been saved yet, this gets the default value declared in the
            // settings class.
            WebsiteURLTextBox.Text = Properties.Settings.Default.LastWebsiteEntered;
        }

        public void CheckForInternetConnection()
        {
            // The check runs off the UI thread so that the blocking download cannot freeze the
            // window. Every control change is therefore marshalled back through the dispatcher.
            Task.Run(() =>
            {
                do
                {
                    Thread.Sleep(1000);
                }
                while (LoadedMainWindow == false);
                try
                {
                    using (var client = new WebClient())
                    {
                        // Any non-empty response counts as online and hides the no-connection
                        // warning. Only a thrown exception leads to the warning and the dialog.
                        if (client.DownloadString("http://www.bing.com").Length > 0)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                NoConnectionTextBlog.Visibility = Visibility.Hidden;
                                NoConnectionIcon.Visibility = Visibility.Hidden;
                            });
                            return;
                        }
                    }
                }
                catch (WebException)
                {
                    // The warning and the dialog have to be shown on the UI thread, so this is
                    // marshalled through the dispatcher.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        StatusIconConnection.Kind = PackIconBootstrapIconsKind.CloudSlashFill;
                        StatusIconConnection.Foreground = Brushes.Red;
                        NoConnectionTextBlog.Visibility = Visibility.Visible;
                        NoConnectionIcon.Visibility = Visibility.Visible;

                        MetroWindow parentWindow = Application.Current.MainWindow as MetroWindow;

                        parentWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;

                        // ShowMessageAsync is not awaited, so the dispatcher callback returns as
                        // soon as the dialog has been started.
                        DialogManager.ShowMessageAsync(parentWindow, "error", "Internet connection must be present", MessageDialogStyle.Affirmative, null);
                        return;
                    });
                }
                catch (Exception)
                {
                    // Failures that are not a WebException get the same red icon, warning and
                    // dialog as the branch above.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        StatusIconConnection.Kind = PackIconBootstrapIconsKind.CloudSlashFill;
                        StatusIconConnection.Foreground = Brushes.Red;
                        NoConnectionTextBlog.Visibility = Visibility.Visible;
                        NoConnectionIcon.Visibility = Visibility.Visible;

                        MetroWindow parentWindow = Application.Current.MainWindow as MetroWindow;

                        parentWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;

                        DialogManager.ShowMessageAsync(parentWindow, "error", "Internet connection must be present", MessageDialogStyle.Affirmative, null);
                        return;
                    });
                }
            });
        }

        /// <summary>
        /// Turns off Logger.LoggerOn and then cancels the current run. Unlike
        /// StopCheckButton_Click, it leaves the export button as it is.
        /// </summary>
        private void StopCheck(object sender, RoutedEventArgs e)
        {
            Logger.AddToActivityLog("Tasks stopped by user");
            Logger.LoggerOn = false;
            tokenSource2.Cancel();
            GUIManager.EnableGUIForRun();
        }

        private void exitThis(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void WebsiteURLTextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Saved on every key release, so LoadRemembers can restore the last typed address at
            // the next launch.
            Properties.Settings.Default.LastWebsiteEntered = WebsiteURLTextBox.Text;
            Properties.Settings.Default.Save();
        }

        private void showCrawlSettings(object sender, RoutedEventArgs e)
        {
            CrawlSettings settingsWindow = new CrawlSettings(this);
        }

        private void Start_Click(object sender, RoutedEventArgs e)
        {
            // All per-run state is reset before any validation. An invalid address therefore still
            // clears the grid and the counters, but returns before controls are disabled or tasks
            // are started.
            URlsWeKnownAbout = new ConcurrentBag<string>();
            EndOfCheck = false;

            // The label-refresh task reads these counters to show progress.
            DataHolder.PagesCrawledCounter = 0;
            DataHolder.PagesCrawledWith4Errors = 0;
            DataHolder.PagesCrawledWith5Errors = 0;
            DataHolder.PagesCrawledWithConnectionErrors = 0;
            DataHolder.NumberOfErrors = 0;

            ResultsGrid.Items.Clear();
            List<URLsToCheckObject> URLsToCheck = new List<URLsToCheckObject>();
            // A new source is needed because the previous run's source may already be cancelled.
            tokenSource2 = new CancellationTokenSource();

            string host = "";

            if (!WebsiteURLTextBox.Text.ToLower().StartsWith("http"))
            {
                WebsiteURLTextBox.Text = "http://" + WebsiteURLTextBox.Text;
            }

            string sitemaptype = SitemapTypeSelection.Text;

            try
            {
                // The Uri constructor throws on text it cannot parse as an absolute address. That
                // lands in the catch, which shows the error and stops the start.
                var uriPath = new Uri(WebsiteURLTextBox.Text);
                host = uriPath.Host;
            }
            catch
            {

                new ShowErrors(this, new List<string> { "This does not look like a full valid URL", "For example http://www.test.com" });
                return;
            }
            try
            {
               // This lookup runs on the UI thread and blocks it until resolution succeeds or
               // throws for an unknown host.
               Dns.GetHostEntry(host);
            }
            catch (Exception)
            {
                new ShowErrors(this, new List<string> { "DNS error - this does not appear to be a valid domain name", "For example http://www.test.com" });
                return;
            }

            Properties.Settings.Default.LastWebsiteEntered = WebsiteURLTextBox.Text;
            Properties.Settings.Default.Save();

            // These controls are re-enabled through GUIManager.EnableGUIForRun when the run ends
            // or is cancelled.
            GUIManager.DisableUnusedGUIForRun();
            ExportSitemapButton.IsEnabled = false;
            DataHolder.SiteMapData = "";

            URLsToCheck.Add(new URLsToCheckObject { URLAddress = WebsiteURLTextBox.Text, Host = host });

            if (WebsiteURLTextBox.Text.EndsWith("/"))
            {  // we dont want to end with /
               //otherwise www.test.com will be duplicate of www.test.com/
                WebsiteURLTextBox.Text = WebsiteURLTextBox.Text.Substring(0, WebsiteURLTextBox.Text.Length - 1);
            }

            // The address is copied into a local so the background tasks never read the TextBox,
            // which WPF allows only on the UI thread.
            string websiteAddress = WebsiteURLTextBox.Text;
            // The start address is in the seen-set from the beginning, so links pointing back to
            // it are not queued again.
            URlsWeKnownAbout.Add(WebsiteURLTextBox.Text);
            // Coordinator task: it starts the workers, waits for them, and then reports the result
            // of the run.
            Task.Run(() =>
            {
                // This is the shared FIFO queue. Every read and write happens under
                // lock(UrlsToCrawl), and the same lock guards the seen-set check.
                List<URLsToCheckObject> UrlsToCrawl = new List<URLsToCheckObject>();
                UrlsToCrawl.Add(new URLsToCheckObject { URLAddress = websiteAddress, Host = host });
                List<Task> tasks = new List<Task>();

                // The worker count comes from the ConcurrentRequestTaskCount setting, which
                // defaults to 2. With a value of 0 no worker starts: the coordinator finds its
                // task list complete on its first poll and reports the crawl as finished.
                for (int i = 0; i < Properties.Settings.Default.ConcurrentRequestTaskCount; i++)
                {
                    // LongRunning gives each worker its own thread, which fits loops that block on
                    // Thread.Sleep and on network checks.
                    Task tmpTask = Task.Factory.StartNew(() =>
                    {
                        int numberOtTImesEmptyAlreadyFound = 0;

                        while (true)
                        {

                            // Cancellation is only noticed here, between URLs, so a check already
                            // in progress finishes first. Each worker logs and re-enables the GUI
                            // on its own.
                            if (tokenSource2.IsCancellationRequested)
                            {
                                Logger.AddToActivityLog("Tasks stopped by user.");
                                GUIManager.EnableGUIForRun();
                                Logger.LoggerOn = false;
                                return;
                            }

                            Checker checkerInstance = new Checker();
                            URLsToCheckObject urlToCheck = null;
                            lock (UrlsToCrawl)
                            {
                                try
                                {
                                    // First() throws on an empty queue, and the catch treats that
                                    // as an empty poll. The empty-poll count is reset on each take,
                                    // so after 6 sleeps of 500 ms (about 3 seconds of empty polls
                                    // in a row) the next empty poll ends this worker.
                                    urlToCheck = UrlsToCrawl.First();
                                    UrlsToCrawl.RemoveAt(0);
                                    numberOtTImesEmptyAlreadyFound = 0;
                                }
                                catch
                                {
                                    if (numberOtTImesEmptyAlreadyFound >= 6)
                                    {
                                        // The break leaves the while loop, so the worker task
                                        // completes and releases the lock as it exits. A worker
                                        // that has ended is never restarted, even if another
                                        // worker queues new links later.
                                        break;
                                    }
                                    else
                                    {
                                        numberOtTImesEmptyAlreadyFound++;
                                        Thread.Sleep(500);
                                        continue;
                                    }
                                }
                            }
                            Logger.AddToActivityLog("Checking " + urlToCheck.URLAddress + "....");
                            // NewListOFURLSToCheck in the result may be null, which the next check
                            // handles.
                            URLCheckResultObject URLCheckResult = checkerInstance.PerformCheckOnURL(urlToCheck, this);

                            if (URLCheckResult.NewListOFURLSToCheck != null)
                            {
                                foreach (LinkObject link in URLCheckResult.NewListOFURLSToCheck)
                                {
                                    string newURLToAdd = link.destinationURL;
                                    if (newURLToAdd.EndsWith("/"))
                                    {
                                        newURLToAdd = newURLToAdd.Substring(0, newURLToAdd.Length - 1);
                                    }

                                    // URlsWeKnownAbout serves both as the seen-set that stops a
                                    // page being queued twice and as the list that is written to
                                    // the sitemap on export.
                                    // The check and the add are taken under one lock, so two
                                    // workers can't both add the same page.
                                    lock (UrlsToCrawl)
                                    {
                                        if (!URlsWeKnownAbout.Contains(newURLToAdd))
                                        {
                                            URlsWeKnownAbout.Add(newURLToAdd);
                                            UrlsToCrawl.Add(new URLsToCheckObject { URLAddress = newURLToAdd, Host = host });
                                        }
                                    }
                                }
                            }
                            URLCheckResult.NewListOFURLSToCheck = null;
                        }
                    }, TaskCreationOptions.LongRunning);
                    tasks.Add(tmpTask);
                    // Workers are started 100 ms apart, so starting the default 2 workers takes
                    // about 200 ms.
                    Thread.Sleep(100);
                }

                // Polls every 100 ms. Setting EndOfCheck here also tells the label-refresh task to
                // stop.
                while (!EndOfCheck)
                {
                    Thread.Sleep(100);
                    bool RunComplete = true;
                    foreach (Task t in tasks)
                    {
                        if (!t.IsCompleted)
                        {
                            RunComplete = false;
                            break;
                        }
                    }


                    if (tokenSource2.IsCancellationRequested)
                    {
                        RunComplete = true;
                    }

                    EndOfCheck = RunComplete;

                }

                // A cancelled run re-enables the GUI without enabling export.
                if (tokenSource2.IsCancellationRequested)
                {
                    Logger.AddToActivityLog("Task stopped by user.");
                    GUIManager.EnableGUIForRun();
                    return;
                }

                // The start address is always in the set, so a site that yields no links still
                // counts one URL here and reports that the sitemap is ready.
                if (URlsWeKnownAbout.Count >= 1)
                {
                    Logger.AddToActivityLog("Crawl complete. Sitemap is ready to export!");
                    GUIManager.EnableExportButton();
                }
                else
                {
                    Logger.AddToActivityLog("Crawl complete. But no URLs to export!");
                }
                GUIManager.EnableGUIForRun();
                return;
            }, tokenSource2.Token);

            // Progress task: it refreshes the counters and the elapsed time until the run ends or
            // is cancelled.
            Task.Run(() =>
            {
                DateTime WhenStarted = DateTime.UtcNow;

                while (true)
                {
                    Thread.Sleep(500);
                    if (tokenSource2.IsCancellationRequested)
                    {
                        Logger.AddToActivityLog("Tasks stopped by user.");
                        return;
                    }
                    // The loop exits without a final refresh, so the labels can lag the real
                    // counters by up to one 500 ms tick.
                    if (EndOfCheck == true)
                    {
                        break;
                    }

                    // Invoke blocks this task until the UI thread has applied the update, because
                    // the labels belong to the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        TimeSpan diff = DateTime.UtcNow - WhenStarted;

                        string hours = diff.Hours.ToString();
                        string minutes = diff.Minutes.ToString();
                        string seconds = diff.Seconds.ToString();

                        // Each field is padded to two digits: 1 h 5 min 9 s shows as "01:05:09".
                        // TimeSpan.Hours is only the hours part of the duration, so a 25-hour run
                        // shows "01".
                        if (hours.Length == 1) { hours = "0" + hours; }

                        if (minutes.Length == 1) { minutes = "0" + minutes; }

                        if (seconds.Length == 1) { seconds = "0" + seconds; }

                        PagesCrawled.Content = "Pages crawled: " + DataHolder.PagesCrawledCounter;
                        PagesCrawledWith4ErrorsLabel.Content = "Pages crawled with 4xx errors: " + DataHolder.PagesCrawledWith4Errors;
                        PagesCrawledWith5ErrorsLabel.Content = "Pages crawled with 5xx errors: " + DataHolder.PagesCrawledWith5Errors;
                        PagesCrawledwithConnectionErrorsLabel.Content = "Pages crawled with connection errors: " + DataHolder.PagesCrawledWithConnectionErrors;
                        RunDuration.Content = string.Format("Run duration: {0}:{1}:{2}", hours, minutes, seconds);
                    });
                }
            }, tokenSource2.Token);
        }

        /// <summary>
        /// Besides cancelling the run, this disables export, so a partial crawl cannot be exported
        /// through this button.
        /// </summary>
        private void StopCheckButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.AddToActivityLog("Tasks stopped by user");
            Logger.LoggerOn = false;
            tokenSource2.Cancel();
            ExportSitemapButton.IsEnabled = false;
            GUIManager.EnableGUIForRun();
        }

        /// <summary>
        /// Clearing the selection and refreshing the items redraws the grid without any highlighted
        /// cells.
        /// </summary>
        private void IdUnselect(object sender, RoutedEventArgs e)
        {
            ResultsGrid.UnselectAllCells();
            ResultsGrid.Items.Refresh();
        }

        private void DG_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clicked element is cast to Hyperlink and its address is opened with the
                // shell's default handler. If the cast or the launch fails, the empty catch
                // swallows the exception and nothing is shown.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(((System.Windows.Documents.Hyperlink)e.OriginalSource).NavigateUri.ToString()) { UseShellExecute = true });
                ResultsGrid.UnselectAllCells();
                ResultsGrid.Items.Refresh();
            }
            catch (Exception)
            {
            }
        }

        private void OpenURL(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's DataContext is cast to UrlWithError. A wrong type or an address
                // that Uri cannot parse throws, and the empty catch below ignores it.
                UrlWithError contextMenuItem = (UrlWithError)(sender as Button).DataContext;
                // The Hyperlink only serves to hold the parsed Uri. It is never added to the
                // visual tree.
                Hyperlink hyperlink1 = new Hyperlink() { NavigateUri = new Uri(contextMenuItem.URLAddress) };
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(hyperlink1.NavigateUri.ToString()) { UseShellExecute = true });
                ResultsGrid.UnselectAllCells();
                ResultsGrid.Items.Refresh();
            }
            catch (Exception)
            {
            }
        }

        private void SitemapExportButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.AddToActivityLog("Exporting sitemap...");
            // The sitemap text is rebuilt from scratch, so exporting twice does not repeat any
            // entries.
            DataHolder.SiteMapData = "";

            // Only the exact selection text "XML" produces XML. Any other text produces a plain
            // list with one address per line.
            if (SitemapTypeSelection.Text == "XML")
            {
                DataHolder.SiteMapData += "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + Environment.NewLine;
                DataHolder.SiteMapData += "<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\">" + Environment.NewLine;

                // Addresses appear in ConcurrentBag enumeration order, which is not guaranteed to
                // match the order in which pages were found.
                foreach (string url in URlsWeKnownAbout)
                {
                    DataHolder.SiteMapData += "\t<url>" + Environment.NewLine;
                    // Characters such as & and < in URLs are escaped so the XML stays well-formed.
                    // For example, "a?x=1&y=2" becomes "a?x=1&amp;y=2".
                    DataHolder.SiteMapData += "\t\t<loc>" + System.Security.SecurityElement.Escape(url) + "</loc>" + Environment.NewLine;
                    DataHolder.SiteMapData += "\t</url>" + Environment.NewLine;
                }
                DataHolder.SiteMapData += "</urlset>" + Environment.NewLine;
            }
            else
            {
                foreach (string url in URlsWeKnownAbout)
                {
                    DataHolder.SiteMapData += url + Environment.NewLine;
                }
            }

            // The suggested file name is "Sitemap", and the dialog adds the extension and filter
            // for the chosen type.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = "Sitemap";

            if (SitemapTypeSelection.Text == "XML")
            {
                dlg.DefaultExt = ".xml";
                dlg.Filter = "XML files (*.xml)|*.xml";
            }
            else
            {
                dlg.DefaultExt = ".txt";
                dlg.Filter = "Text files (*.txt)|*.txt";
            }


            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                try
                {
                    // WriteAllText replaces an existing file and writes UTF-8 without a byte order
                    // mark.
                    File.WriteAllText(dlg.FileName, DataHolder.SiteMapData);
                }
                catch (Exception ex)
                {
                    // The early return means a failed write does not log "Sitemap exported!".
                    new ShowErrors(this, new List<string> { ex.Message });
                    return;
                }
            }
            // This line is also reached when the dialog is cancelled, because only a write failure
            // returns early.
            Logger.AddToActivityLog("Sitemap exported!");
        }
    }


}
