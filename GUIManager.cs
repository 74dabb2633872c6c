/*
 * Applies changes to the main window's controls from crawl threads. Each method passes its work to
 * the dispatcher with a synchronous Invoke, so the calling thread waits until the change is made.
 * DisableUnusedGUIForRun is called when a run starts. EnableExportButton and EnableGUIForRun are
 * called when it ends.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace sitemap_maker
{
    /// <summary>
    /// Runs all UI changes on the dispatcher. Exceptions are swallowed so crawl threads keep going
    /// if the window is gone.
    /// </summary>
    public static class GUIManager
    {
        /// <summary>
        /// Every use in this class is taken inside a dispatcher delegate, around the control
        /// updates.
        /// </summary>
        public static object LockGUI = new object();

        public static void InsertURLntoDataGrid(UrlWithError UrlWithError)
        {
            try
            {
                // Invoke is synchronous, so the crawl thread waits until the grid is updated.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate ()
                {
                    // Invoke rethrows in the caller any failure here, such as the main window not
                    // being a MainWindow or Application.Current being null. The surrounding catch
                    // then drops it.
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    lock (LockGUI)
                    {
                        // Inserting at index 0 puts the newest result first. For example, after A
                        // and then B are added, the grid shows B above A.
                        mainWindow.ResultsGrid.Items.Insert(0, UrlWithError);
                        // The grid view is rebuilt after each insert.
                        mainWindow.ResultsGrid.Items.Refresh();
                    }

                });
            }
            catch (Exception ex)
            {

            }
        }

        public static void EnableExportButton()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate ()
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    lock (LockGUI)
                    {
                        // Export stays disabled during a run and is turned on only here, when a
                        // run finishes without being cancelled.
                        mainWindow.ExportSitemapButton.IsEnabled = true;
                    }

                });
            }
            catch (Exception ex)
            {

            }
        }

        public static void DisableUnusedGUIForRun()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate ()
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    lock (LockGUI)
                    {
                        mainWindow.MainMenu.IsEnabled = false;
                        mainWindow.WebsiteURLTextBox.IsEnabled = false;
                        mainWindow.StartButton.IsEnabled = false;
                        mainWindow.StopCheckButton.IsEnabled = true;
                        // Export is turned off at the start of a run, so the previous run's
                        // sitemap cannot be exported while the new crawl is in progress.
                        mainWindow.ExportSitemapButton.IsEnabled = false;
                        // The grid is locked while workers insert rows, and EnableGUIForRun
                        // unlocks it again.
                        mainWindow.ResultsGrid.IsEnabled = false;
                        mainWindow.ErrorsCounterLabel.Visibility = Visibility.Visible;

                        mainWindow.PagesCrawled.Content = "Pages crawled: 0";
                        mainWindow.RunDuration.Content = "Run Duration: 0";

                        // Stopping a run sets LoggerOn to false. Turning it back on here lets this
                        // run's messages, starting with the next line, reach the log.
                        Logger.LoggerOn = true;
                        Logger.AddToActivityLog("Starting checks...");
                    }

                });
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// End of run: re-enables the inputs and shows the log panel, with the activity log, and
        /// the end logo. Export stays as it is: only EnableExportButton enables it.
        /// </summary>
        public static void EnableGUIForRun()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate ()
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    lock (LockGUI)
                    {
                        mainWindow.MainMenu.IsEnabled = true;
                        mainWindow.WebsiteURLTextBox.IsEnabled = true;
                        mainWindow.StartButton.IsEnabled = true;
                        mainWindow.StopCheckButton.IsEnabled = false;
                        mainWindow.ResultsGrid.IsEnabled = true;
                        mainWindow.ErrorsCounterLabel.Visibility = Visibility.Hidden;
                        mainWindow.LabelLog.Visibility = Visibility.Visible;
                        mainWindow.EndLogo.Visibility = Visibility.Visible;
                        // Rebuilds the whole text from the queue, one "time - message" line per
                        // entry, for example "14:03:07 - Starting checks...".
                        mainWindow.MainTextLog.Text = string.Join(Environment.NewLine, Logger.ActivityLogList.Select(LogEntry => LogEntry.EventTime + " - " + LogEntry.EventMessage));
                        mainWindow.MainTextLog.Visibility = Visibility.Visible;
                    }

                });
            }
            catch (Exception ex)
            {

            }
        }
    }
}
