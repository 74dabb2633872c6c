using System.Windows;
using System.Windows.Controls;

namespace sitemap_maker
{
    /// <summary>
    /// Interaction logic for ShowErrors.xaml
    /// </summary>
    public partial class ShowErrors : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Set by the caller to the owning window.
        /// </summary>
        public object _mainWindow;
    }
}
