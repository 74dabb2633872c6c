/*
 * Shows the given error messages, one per line, in a modal dialog centred on the application's
 * main window; its button closes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace sitemap_maker
{
    /// <summary>
    /// Interaction logic for ShowErrors.xaml
    /// </summary>
    public partial class ShowErrors : MahApps.Metro.Controls.MetroWindow
    {
        public object _mainWindow;

        public ShowErrors(object mainWindow, List<string> ErrorsToShow)
        {
            InitializeComponent();
            mainWindow = Application.Current.MainWindow as MainWindow;
            ErrorToShowLabel.Text = string.Join(Environment.NewLine, ErrorsToShow);

            try
            {
                Owner = Window.GetWindow((dynamic)mainWindow);
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // ShowDialog runs inside the constructor, so constructing this window blocks the
                // caller until it closes; an exception while showing is caught and ignored.
                this.ShowDialog();
            }
            catch { }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
