using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace sitemap_maker
{
    public static class Logger
    {
        public static BlockingCollection<LoggerEntry> ActivityLogList = new BlockingCollection<LoggerEntry>(new ConcurrentQueue<LoggerEntry>());

        public static bool LoggerOn = true;
        /// <summary>
        /// Empty messages are skipped, so AddToActivityLog("") writes nothing. Others go to the
        /// "Current activity" label, to the queue, to Logs.txt in the application folder, and to
        /// debug output, and any failure is ignored.
        /// </summary>
        public static void AddToActivityLog(string MessageToAddToLog)
        {
            if (LoggerOn)
            {
                if (MessageToAddToLog != "")
                {
                    try
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                            if (mainWindow.ct.IsCancellationRequested) { return; }

                            mainWindow.CurrentActionLabel.Content = "Current activity: " + MessageToAddToLog;
                        });

                        LoggerEntry LogEntry = new LoggerEntry();
                        LogEntry.EventMessage = MessageToAddToLog;
                        LogEntry.EventTime = DateTime.Now.ToString("HH:mm:ss");

                        ActivityLogList.Add(LogEntry);

                        // The file is reopened in append mode and closed for each message, one
                        // thread at a time.
                        lock (ActivityLogList)
                        {
                            StreamWriter sw = new StreamWriter((AppDomain.CurrentDomain.SetupInformation.ApplicationBase) + "Logs.txt", true);
                            sw.WriteLine(LogEntry.EventTime + " - " + LogEntry.EventMessage);
                            sw.Close();
                        }
                        Debug.WriteLine(LogEntry.EventTime + " - " + LogEntry.EventMessage);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {

            }
        }
    }
}
