/*
 * Lets the user edit the crawl's request delay and worker count, which are kept in application
 * settings. The constructor fills both boxes from the saved values and then shows the window
 * modally, so `new CrawlSettings(owner)` does not return until the window closes. Save parses and
 * stores each value in turn and stops at the first failure.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;

namespace sitemap_maker
{
    /// <summary>
    /// Interaction logic for CrawlSettings.xaml
    /// </summary>
    public partial class CrawlSettings : MetroWindow
    {
        /// <summary>
        /// Set by the caller to the owning main window.
        /// </summary>
        public MainWindow _mainWindow;

        public CrawlSettings(MainWindow mainWindow)
        {
            InitializeComponent();

            _mainWindow = mainWindow;

            RequestDelayTextbox.Text = Properties.Settings.Default.RequestDelayCount.ToString();
            ConcurrentRequestTasksTextbox.Text = Properties.Settings.Default.ConcurrentRequestTaskCount.ToString();

            this.Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks here, so the caller's constructor call waits until Save or Cancel
            // closes this window.
            this.ShowDialog();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            List<string> errors = new List<string>();

            // A value is saved as soon as it parses. If the first box is valid and the second is
            // not, the new delay is already stored when the error appears.
            try
            {
                // int.Parse throws on empty text, non-digits, or values outside the Int32 range,
                // and the catch turns any of these into the error window.
                int requestDelayCount = int.Parse(RequestDelayTextbox.Text);
                Properties.Settings.Default.RequestDelayCount = requestDelayCount;
                Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
                errors.Add("Please enter a valid number for number of concurrent crawl tasks ro run");
                new ShowErrors(this, errors);
                // Returning keeps the window open so the user can correct the value. Because each
                // failure returns, errors holds one message at most.
                return;
            }

            try
            {
                int concurrentRequestTaskCount = int.Parse(ConcurrentRequestTasksTextbox.Text);
                Properties.Settings.Default.ConcurrentRequestTaskCount = concurrentRequestTaskCount;
                Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
                errors.Add("Please enter a valid number for number of concurrent crawl tasks ro run");
                new ShowErrors(this, errors);
                return;
            }

            this.Close();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
