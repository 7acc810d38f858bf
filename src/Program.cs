/*
 * Runs the updater as a single instance guarded by a named mutex. The first instance sets the
 * default thread cultures, which an optional "Language" app setting can override, and turns on
 * visual styles. It then logs start-up and the app version, records any supported command-line
 * archive for offline mode, and runs MainFlow. When MainFlow returns, it releases the mutex,
 * cleans up log and update files, and logs the close. A later instance only logs, and shows an
 * error if it was given arguments.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Configuration;


using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware;
using AlnoRel.UpdateFirmware.Versions;

namespace AlnoRel
{
    internal static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                // initiallyOwned is true, so createdNew is true only in the process that created
                // the mutex; that process keeps ownership until ReleaseMutex below.
                using (var instanceCountMutex = new Mutex(true, "syrorix Update Hub", out var createdNew))
                {
                    if (createdNew)
                    {
                        // Setting the defaults, not just the current thread's culture, makes
                        // threads created later use the same culture as the UI thread.
                        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
                        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;

                        // An unknown culture name makes the CultureInfo constructor throw, and the
                        // outer catch reports it in a message box.
                        if (CheckChangeUILanguage(out var resultString))
                        {
                            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(resultString);
                            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(resultString);
                        }

                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(true);

                        Logger.LogMessage(@"App Start Up", LogType.LogFile);
                        LogAppVersion();
                        // The return value is discarded; the effect used later is
                        // OfflineModeHandler.NewArchivePath.
                        GetOfflineModeArg(args);

                        var mainFlow = new MainFlow();
                        mainFlow.StartFlow();

                        // The mutex is released only after StartFlow returns, so a second launch
                        // during the flow takes the already-running branch.
                        instanceCountMutex.ReleaseMutex();

                        // Clean up at the end of the app, not at start
                        // because of Offline Mode
                        UpdateProcess.CleanUpLogAndUpdateFiles();
                        
                        Logger.LogMessage(@"App Close", LogType.LogFile);

                        return;
                    }

                    Logger.LogMessage(@"app already running.", LogType.LogFile);
                    // A second launch without arguments exits silently after logging.
                    if (args.Length != 0)
                    {
                        MessageBox.Show(Properties.Resources.OfflineMode_Error_AppRunning_Info,
                            "syrorix Update Hub", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Main(): \r\n" + ex.Message + "\r\n\r\n" + ex.Source + "\r\n\r\n" + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void LogAppVersion()
        {
            Logger.LogMessage("Update Hub Version is " + Assembly.GetEntryAssembly().GetName().Version, LogType.LogFile);
        }

        /// <summary>
        /// Logs every argument. Each supported one overwrites NewArchivePath, so the last supported
        /// one wins: with args {"x", "y"} where only "y" is supported, it returns "y". With no
        /// supported argument it returns "" and leaves NewArchivePath untouched.
        /// </summary>
        private static string GetOfflineModeArg(string[] args)
        {
            var offlinePath = "";
            for (var i = 0; i < args.Length; i++)
            {
                Logger.LogMessage($"Opened app with args[{i}] == {args[i]}", LogType.LogFile);
                if (OfflineModeHandler.IsFileSupported(args[i]))
                {
                    Logger.LogMessage("argument is supported", LogType.LogFile);
                    offlinePath = args[i];
                    // set archive for later use
                    OfflineModeHandler.NewArchivePath = offlinePath;
                }
                else
                {
                    Logger.LogMessage("argument is not supported", LogType.LogFile);
                }
            }

            return offlinePath;
        }

        /// <summary>
        /// Returns true whenever the Language key is present, whatever its value. A missing key
        /// yields null, so it returns false with an empty out string; an exception shows a message
        /// and also returns false.
        /// </summary>
        private static bool CheckChangeUILanguage(out string changeToLanguage)
        {
            var change = false;
            changeToLanguage = "";
            try
            {
                var langString = ConfigurationManager.AppSettings.Get("Language");
                if (langString != null)
                {
                    changeToLanguage = langString;
                    change = true;
                }

                return change;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in ChangeUILanguage(): \r\n" + ex.Message + "\r\n\r\n" + ex.Source + "\r\n\r\n" + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return change;
            }
        }
    }
}
