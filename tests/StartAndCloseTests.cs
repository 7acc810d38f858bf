/*
 * End-to-end tests that start the real program through AppDriver. They check that the home screen
 * appears, that old files in the library folder are removed on start and on close, and that the
 * Language setting sets the UI culture.
 */
using System.Globalization;
using System.IO;
using AlnoRel;
using AlnoRel.UserControls;
using Xunit;

namespace UpdateHub.Tests
{
    public class StartAndCloseTests
    {
        private static string InLibrary(string name) => Path.Combine(AppDriver.Library, name);

        /// <summary>
        /// Placeholder files that the program is expected to delete.
        /// </summary>
        private static void LeaveOldFiles()
        {
            File.WriteAllText(InLibrary("firmwareCSR.dfu"), "1.0.0");
            File.WriteAllText(InLibrary("performUpdate_log.json"), "{}");
        }

        [Fact]
        public void StartShowsTheHomeScreenAndClearsOldFiles()
        {
            AppDriver.Plug();
            LeaveOldFiles();
            using (var app = AppDriver.Start())
            {
                app.WaitForTop<HomeScreen>();
                var home = app.Screen<HomeScreen>();
                // The home screen shows the Phonum button but not the MMX170 one.
                Assert.True(app.Shows(home, "btnPhonum"));
                Assert.False(app.Shows(home, "btnMMX170"));
                Assert.False(File.Exists(InLibrary("firmwareCSR.dfu")));
                Assert.False(File.Exists(InLibrary("performUpdate_log.json")));
                // The session log goes under Logs, in LogsFolderRelativePath with its "\Logs\"
                // part removed. It is awaited, not checked once.
                AppDriver.WaitUntil(() => File.Exists(AppDriver.Library + "/Logs/" + AlnoRel.Helpers.Logger.LogsFolderRelativePath.Replace("\\Logs\\", "") + "/updateHub.log"), "the session log");
            }
        }

        [Fact]
        public void LanguageSettingOverridesTheUiCulture()
        {
            AppDriver.SetAppSetting("Language", "de");
            try
            {
                using (var app = AppDriver.Start())
                {
                    Assert.Equal("de", CultureInfo.DefaultThreadCurrentUICulture.Name);
                    // The culture is checked both as the default for new threads and on the UI
                    // thread itself.
                    Assert.Equal("de", app.Ui(() => CultureInfo.CurrentUICulture.Name));
                }
            }
            finally
            {
                // Cleared in finally so later starts run without the setting.
                AppDriver.SetAppSetting("Language", null);
            }
            // Without the setting, threads keep the UI culture, whatever the format culture is.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            using (var app = AppDriver.Start())
            {
                Assert.Equal("en-US", CultureInfo.DefaultThreadCurrentUICulture.Name);
            }
        }

        [Fact]
        public void CloseButtonClearsFilesAndEndsTheProgram()
        {
            using (var app = AppDriver.Start())
            {
                // Written after start, so only the close can remove them.
                LeaveOldFiles();
                app.Click(app.Window, "appCloseButton");
                // The files are checked only after the program has ended.
                AppDriver.WaitUntil(() => app.Ended, "the program to end");
                Assert.False(File.Exists(InLibrary("firmwareCSR.dfu")));
                Assert.False(File.Exists(InLibrary("performUpdate_log.json")));
            }
        }
    }
}
