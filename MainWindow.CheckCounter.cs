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
        /// <summary>
        /// Called by Checker for each page: shows the pages crawled so far and, in
        /// ErrorsCounterLabel, how many failing pages the grid lists.
        /// </summary>
        public void UpdateCheckCounterOnFrontEnd()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                PagesCrawled.Content = "Pages crawled: " + DataHolder.PagesCrawledCounter;
                ErrorsCounterLabel.Content = "Pages with errors: " + ResultsGrid.Items.Count;
            });
        }
    }
}
