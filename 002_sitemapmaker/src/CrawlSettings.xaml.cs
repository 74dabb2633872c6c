using System.Windows;
using System.Windows.Controls;
using MahApps;
using MahApps.Metro.Controls;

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
    }
}
