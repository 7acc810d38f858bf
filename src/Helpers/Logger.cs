/*
 * Writes timestamped diagnostic messages to the console and, on background tasks, to one log file
 * per session. The session folder sits under Constants.FirmwareLocation and is named once per
 * process from the time of the first path lookup. LogMessage hands each message to a thread-pool
 * task, and WriteMessageToFile uses a shared semaphore so that only one task appends at a time.
 * Path properties for the separate update-step logs are built from the same session name, but
 * relative to the current directory. Deleting the session folder is safe while logging runs,
 * because reading LogsFolderPath recreates the folder.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

internal enum LogType
{
    Analytics,
    LogFile,
    LogFileAndAnalytics
};

namespace AlnoRel.Helpers
{
    static class Logger
    {
        private const string CheckDeviceConnectionFileName = @"\checkDeviceConnection.log";
        private const string SetDeviceDfuLogFileName = @"\setDeviceIntoUpdateMode.log";
        private const string PerformUpdateLogFileName = @"\performUpdate.log";
        private const string PerformSTMUpdateLogFileName = @"\performStmUpdate.log";
        private const string PerformDSPUpdateLogFileName = @"\performDSPUpdate.log";
        public const string UpdateHubLogFileName = @"\updateHub.log";
        /// <summary>
        /// Stays empty until LogsFolderRelativePath is first read; from then on every log path in
        /// the process uses that one session name.
        /// </summary>
        private static string logsSessionFolderName = "";

        /// <summary>
        /// Initial and maximum count of one, so it works as a lock around appends to the shared log
        /// file.
        /// </summary>
        static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public static void LogMessage(string message, LogType logType = LogType.LogFile)
        {
            Console.WriteLine(message);

            try
            {
                // The timestamp is taken here on the caller's thread, so it records when
                // LogMessage was called, not when the queued write ran.
                string formatedMessage = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + "- " + message;
                // Fire-and-forget: the catch below only covers formatting and scheduling. Failures
                // inside WriteMessageToFile surface on the task. The semaphore serializes writers
                // but does not order queued tasks.
                Task.Run(() =>
                {
                    WriteMessageToFile(formatedMessage);
                });
            }
            catch (Exception e)
            {
                Console.WriteLine("failed to write to log file, exception: " + e.ToString());
            }
        }

        private static void WriteMessageToFile(string message)
        {
            try
            {
                semaphore.Wait();
                // Opened in append mode and disposed after each line, so the file is released
                // between messages. LogsFilePath also recreates the folder if it is missing.
                using (StreamWriter logFile = new StreamWriter(LogsFilePath, true))
                {
                    logFile.WriteLine(message);
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        public static void CreateNewLogSession()
        {
            // Reading LogsFolderPath creates the folder first, so DeleteFolder always receives an
            // existing path. The session name is kept, so the next write recreates the same
            // folder.
            FileHelper.DeleteFolder(LogsFolderPath);
        }

        public static void DeleteLogsFolder()
        {
            FileHelper.DeleteFolder(LogsFolderPath);
        }

        private static string LogsFilePath
        {
            get
            {
                return LogsFolderPath + Logger.UpdateHubLogFileName;
            }
        }

        public static string LogsFolderRelativePath
        {
            get
            {
                if (logsSessionFolderName == string.Empty)
                {
                    // Minute resolution. Two processes started within the same minute share one
                    // session folder.
                    logsSessionFolderName = DateTime.Now.ToString("yyyy-MM-dd-HH-mm");
                }
                return @"\Logs\" + logsSessionFolderName;
            }
        }
        public static string LogsFolderFullName
        {
            get
            {
                return Logger.LogsFolderRelativePath;
            }
        }

        public static string LogsFolderPath
        {
            get
            {
                // Creates the directory on every read where it is missing, so callers can write
                // into the returned path right away.
                string path = Constants.FirmwareLocation + Logger.LogsFolderFullName;
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string CheckDeviceConnectionLogFilePath
        {
            get
            {
                // The leading "." makes these step-log paths relative to the working directory,
                // not to Constants.FirmwareLocation, and none of them creates its folder.
                return @"." + Logger.LogsFolderRelativePath + Logger.CheckDeviceConnectionFileName;
            }
        }
        public static string SetDeviceDfuLogFilePath
        {
            get
            {
                return @"." + Logger.LogsFolderRelativePath + Logger.SetDeviceDfuLogFileName;
            }
        }

        public static string PerformUpdateLogFilePath
        {
            get
            {
                return @"." + Logger.LogsFolderRelativePath + Logger.PerformUpdateLogFileName;
            }
        }
        public static string PerformSTMUpdateLogFilePath
        {
            get
            {
                return @"." + Logger.LogsFolderRelativePath + Logger.PerformSTMUpdateLogFileName;
            }
        }
        public static string PerformDSPUpdateLogFilePath
        {
            get
            {
                return @"." + Logger.LogsFolderRelativePath + Logger.PerformDSPUpdateLogFileName;
            }
        }
    }
}
