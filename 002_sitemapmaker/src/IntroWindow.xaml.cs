using System.Windows;
using System.Windows.Controls;

namespace sitemap_maker
{
    /// <summary>
    /// Interaction logic for IntroWindow.xaml
    /// </summary>
    public partial class IntroWindow : Window
    {
    }
}
