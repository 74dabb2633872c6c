/*
 * Shows the intro window. Closing it, whether by its button or any other way, shows the main
 * window again, which MainWindow's constructor hid.
 */
using System;
using System.Windows;

namespace sitemap_maker
{
    /// <summary>
    /// Interaction logic for IntroWindow.xaml
    /// </summary>
    public partial class IntroWindow : Window
    {
        public IntroWindow()
        {
            InitializeComponent();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Show();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
