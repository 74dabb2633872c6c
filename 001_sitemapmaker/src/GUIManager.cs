using System;
using System.Windows;

namespace sitemap_maker
{
    public static class GUIManager
    {
        public static object LockGUI = new object();
        public static void InsertURLntoDataGrid(UrlWithError UrlWithError)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var mainwindow = Application.Current.MainWindow as MainWindow;

                mainwindow.ResultsGrid.Items.Insert(0, UrlWithError);
                mainwindow.ResultsGrid.Items.Refresh();
            }));
        }
        public static void EnableExportButton()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var mainwindow = Application.Current.MainWindow as MainWindow;

                mainwindow.ExportSitemapButton.IsEnabled = true;
            }));
        }
        public static void DisableUnusedGUIForRun()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var mainwindow = Application.Current.MainWindow as MainWindow;

                mainwindow.MainMenu.IsEnabled = false;
                mainwindow.StartButton.IsEnabled = false;
                mainwindow.StopCheckButton.IsEnabled = true;
                mainwindow.WebsiteURLTextBox.IsEnabled = false;
                mainwindow.ExportSitemapButton.IsEnabled = false;

                mainwindow.PagesCrawled.Content = "Pages crawled: 0";
                mainwindow.RunDuration.Content = "Run Duration: 0";

                Logger.LoggerOn = true;
                Logger.AddToActivityLog("Starting checks...");
            }));
        }
        public static void EnableGUIForRun()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var mainwindow = Application.Current.MainWindow as MainWindow;

                mainwindow.MainMenu.IsEnabled = true;
                mainwindow.StartButton.IsEnabled = true;
                mainwindow.StopCheckButton.IsEnabled = false;
                mainwindow.WebsiteURLTextBox.IsEnabled = true;
            }));
        }
    }
}
