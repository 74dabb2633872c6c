using System;
using System.Collections.Concurrent;
using System.Windows.Threading;
using System.Windows;


namespace sitemap_maker
{
    public static class Logger
    {
        public static BlockingCollection<LoggerEntry> ActivityLogList = new BlockingCollection<LoggerEntry>();
        public static bool LoggerOn = true;
        public static void AddToActivityLog(string MessageToAddToLog)
        {
            if (LoggerOn == false ) { return; }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                if (mainWindow.ct.IsCancellationRequested) { return; }

                mainWindow.CurrentActionLabel.Content = "Current activity: " + MessageToAddToLog;
            }));

            ActivityLogList.Add(new LoggerEntry { EventTime = DateTime.UtcNow.ToLongTimeString(), EventMessage = MessageToAddToLog });
        }

    }
}
