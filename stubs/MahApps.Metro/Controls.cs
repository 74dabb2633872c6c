// Stand-in for the MahApps.Metro package (not served here): a plain WPF window and a message
// dialog, with only the members Sitemap Maker uses.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using MahApps.Metro.Controls.Dialogs;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/iconpacks", "MahApps.Metro.IconPacks")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public MetroDialogSettings MetroDialogOptions { get; set; } = new MetroDialogSettings();
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MetroDialogColorScheme { Accented }

    public enum MessageDialogStyle { Affirmative }

    public class MetroDialogSettings
    {
        public MetroDialogColorScheme ColorScheme { get; set; }
    }

    public static class DialogManager
    {
        // Shows the title and message in a message box owned by the window; it closes with OK.
        public static Task ShowMessageAsync(MetroWindow window, string title, string message, MessageDialogStyle style, MetroDialogSettings settings)
        {
            MessageBox.Show(window, message, title, MessageBoxButton.OK);
            return Task.CompletedTask;
        }
    }
}
