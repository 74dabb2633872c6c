using System;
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
        public static object LockGUI = new object();

        public static void InsertURLntoDataGrid(UrlWithError UrlWithError)
        {
            try
            {
                // Invoke is synchronous, so the crawl thread waits until the grid is updated.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate ()
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    lock (LockGUI)
                    {
                        mainWindow.ListOfURLSWithError.Add(UrlWithError);
                        // The grid view is rebuilt after each insert.
                        mainWindow.Datagrid1.Items.Refresh();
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
                        mainWindow.ExportCSVButton.IsEnabled = true;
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
                        mainWindow.TextBoxWebsite.IsEnabled = false;
                        mainWindow.StartCrawlButton.IsEnabled = false;
                        mainWindow.ExportCSVButton.IsEnabled = false;
                        mainWindow.Datagrid1.IsEnabled = false;
                        mainWindow.ErrorsCounterLabel.Visibility = Visibility.Visible;
                    }

                });
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// End of run: re-enables the inputs and shows the log panel and end logo.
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
                        mainWindow.TextBoxWebsite.IsEnabled = true;
                        mainWindow.StartCrawlButton.IsEnabled = true;
                        mainWindow.ExportCSVButton.IsEnabled = true;
                        mainWindow.Datagrid1.IsEnabled = true;
                        mainWindow.ErrorsCounterLabel.Visibility = Visibility.Hidden;
                        mainWindow.LabelLog.Visibility = Visibility.Visible;
                        mainWindow.EndLogo.Visibility = Visibility.Visible;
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
