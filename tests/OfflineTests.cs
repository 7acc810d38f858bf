using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlnoRel;
using AlnoRel.Helpers;
using AlnoRel.Properties;
using AlnoRel.UserControls;
using Ionic.Zip;
using Xunit;
using UpdateScreen = AlnoRel.UserControls.UpdateProcess;

namespace UpdateHub.Tests
{
    public class OfflineTests
    {
        private static readonly string Server = Path.Combine(AppDriver.RepositoryRoot, "stubs", "server");

        /// <summary>An offline archive made from the stand-in server's files.</summary>
        private static string MakeArchive(string version, bool withSpaceImage = true)
        {
            var path = Path.Combine(Path.GetTempPath(), "offline-" + version + (withSpaceImage ? "" : "-broken") + ".bfp");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("version.txt", version);
                zip.AddFile(Path.Combine(Server, "Versions.json"), "");
                foreach (var folder in new[] { "amiron", "space" })
                {
                    zip.AddDirectory(Path.Combine(Server, folder), folder);
                }
                if (!withSpaceImage)
                {
                    zip.RemoveEntry("space/0.3.0/firmware.bin");
                }
                zip.Save(path);
            }
            return path;
        }

        private static UnzipResult Load(string archive)
        {
            OfflineModeHandler.NewArchivePath = archive;
            return OfflineModeHandler.Unzip();
        }

        private static void Drop(AppDriver app, string path)
        {
            var home = app.Screen<HomeScreen>();
            var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
            app.Ui(() => typeof(HomeScreen).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(home, new object[] { drop }));
            app.WaitForTop<LoadOfflineMode>();
        }

        private static LoadOfflineMode WaitForLoader(AppDriver app)
        {
            var loader = app.Screen<LoadOfflineMode>();
            AppDriver.WaitUntil(() => app.Shows(loader, "instalationButton"), "the loader's result");
            return loader;
        }

        private static void WaitForResult(AppDriver app, string title) =>
            AppDriver.WaitUntil(() => app.Text(app.Screen<UpdateScreen>(), "titleUpdateLabel") == title, title, 60);

        [Fact]
        public void ArchiveArgumentSwitchesToOfflineModeAndUpdatesWithoutTheServer()
        {
            OfflineModeHandler.DisableOfflineMode();
            AppDriver.Plug();
            var root = Constants.ServerRoot;
            Constants.ServerRoot = "http://127.0.0.1:9";
            try
            {
                using (var app = AppDriver.Start(MakeArchive("1700000000")))
                {
                    app.WaitForTop<LoadOfflineMode>();
                    var loader = WaitForLoader(app);
                    Assert.Equal(Resources.EnablingOfflineMode_Done, app.Text(loader, "infoTextLabel"));
                    app.Click(loader, "instalationButton");
                    app.WaitForTop<HomeScreen>();
                    Assert.True(app.Shows(app.Screen<HomeScreen>(), "offlineModePanel"));
                    Assert.Contains("1700000000".PrettyFormatUnixTimeStamp(), app.Text(app.Screen<HomeScreen>(), "offlineModeInfoLabel"));
                    Assert.True(app.Shows(app.Window, "offlineModeLabel"));

                    AppDriver.Plug(SimulatedDevice.Space());
                    app.WaitForTop<FirmwareUpdate>();
                    app.Install();
                    Assert.Contains("Release notes 0.3.0", UpdateStorage.ReleaseNotes);
                    WaitForResult(app, Resources.UpdateProcess_TitleUpdateLabelSucess);
                    Assert.Equal("0.3.0", AppDriver.Plugged().Single().Version);
                }
            }
            finally
            {
                Constants.ServerRoot = root;
                OfflineModeHandler.DisableOfflineMode();
            }
        }

        [Fact]
        public void OfflineModeStaysAfterRestartAndRefusesLowerAndBrokenArchives()
        {
            AppDriver.Plug();
            OfflineModeHandler.DisableOfflineMode();
            Assert.Equal(UnzipResult.Success, Load(MakeArchive("20")));
            var broken = Path.Combine(Path.GetTempPath(), "broken.bfp");
            File.WriteAllText(broken, "no zip");
            try
            {
                using (var app = AppDriver.Start())
                {
                    // Xvfb has no window manager to activate the window, which is what refreshes the label.
                    app.Ui(() => typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Window, new object[] { System.EventArgs.Empty }));
                    Assert.True(app.Shows(app.Window, "offlineModeLabel"));
                    Assert.True(app.Shows(app.Screen<HomeScreen>(), "offlineModePanel"));

                    Drop(app, MakeArchive("10"));
                    var loader = WaitForLoader(app);
                    Assert.Equal(Resources.EnablingOfflineMode_LowerVersion, app.Text(loader, "infoTextLabel"));
                    app.Click(loader, "cancelUpdateButton");
                    app.WaitForTop<HomeScreen>();

                    Drop(app, broken);
                    loader = WaitForLoader(app);
                    Assert.StartsWith(Resources.EnablingOfflineMode_GeneralError, app.Text(loader, "infoTextLabel"));
                    Assert.Contains(Constants.SyrorixSupportUrl, app.Text(loader, "infoTextLabel"));
                    Assert.Equal(2, app.Ui(() => AppDriver.Part<LinkLabel>(loader, "infoTextLabel").Links.Count));
                    Assert.Equal("20", OfflineModeHandler.Version);
                }
            }
            finally
            {
                OfflineModeHandler.DisableOfflineMode();
            }
        }

        [Fact]
        public void DeactivateSwitchesBackToTheServer()
        {
            AppDriver.Plug();
            Assert.Equal(UnzipResult.Success, Load(MakeArchive("30")));
            using (var app = AppDriver.Start())
            {
                app.Click(app.Screen<HomeScreen>(), "disableOfflineModeButton");
                app.WaitForTop<LoadOfflineMode>();
                var loader = WaitForLoader(app);
                Assert.Equal(Resources.DisablingOfflineMode_Done, app.Text(loader, "infoTextLabel"));
                app.Click(loader, "instalationButton");
                app.WaitForTop<HomeScreen>();
                Assert.False(OfflineModeHandler.isOfflineMode);
                Assert.False(app.Shows(app.Screen<HomeScreen>(), "offlineModePanel"));
                Assert.False(app.Shows(app.Window, "offlineModeLabel"));
            }
        }

        [Fact]
        public void MissingImageEndsOnTheFailureScreenAndRetryStartsAgain()
        {
            AppDriver.Plug(SimulatedDevice.Space());
            Assert.Equal(UnzipResult.Success, Load(MakeArchive("40", withSpaceImage: false)));
            try
            {
                using (var app = AppDriver.StartWith(SimulatedDevice.Space()))
                {
                    app.Install();
                    var update = app.Screen<UpdateScreen>();
                    WaitForResult(app, Resources.UpdateProcess_TitleUpdateLabelFail);
                    Assert.Contains(Logger.LogsFolderPath, app.Text(update, "updateInfoDetailLabel"));
                    Assert.True(app.Shows(update, "retryInstallerButton"));

                    app.Click(update, "retryInstallerButton");
                    AppDriver.WaitUntil(() => Regex.Matches(File.ReadAllText(Logger.LogsFolderPath + "/updateHub.log"), "Failed to copy actions file").Count == 2, "the second attempt");
                    WaitForResult(app, Resources.UpdateProcess_TitleUpdateLabelFail);
                    Assert.Equal("0.2.7", AppDriver.Plugged().Single().Version);
                }
            }
            finally
            {
                OfflineModeHandler.DisableOfflineMode();
            }
        }

        [Fact]
        public void ArchiveVersionRuleRefusesOnlyLowerNumbers()
        {
            try
            {
                OfflineModeHandler.DisableOfflineMode();
                Assert.Equal(UnzipResult.Success, Load(MakeArchive("50")));
                Assert.Equal(UnzipResult.LowerVersion, Load(MakeArchive("49")));
                Assert.Equal(UnzipResult.Success, Load(MakeArchive("50")));
                Assert.Equal(UnzipResult.Success, Load(MakeArchive("v1")));
                Assert.Equal(UnzipResult.Failure, Load(Path.Combine(Server, "Versions.json")));
            }
            finally
            {
                OfflineModeHandler.DisableOfflineMode();
            }
        }

        [Fact]
        public void VersionsComeFromTheArchiveThenTheLocalFileThenTheServer()
        {
            var localFile = typeof(Constants).GetField("VersionFilePath");
            try
            {
                Assert.Equal(UnzipResult.Success, Load(MakeArchive("60")));
                Assert.Equal(LoadLocalVersionsResponse.LoadedOfflineMode, UpdateStorage.LoadLocalUpdates());
                Assert.Equal(new[] { "Amiron wireless", "Xelento wireless", "Phonum", "SPACE", "MMX 200" }, UpdateStorage.DevicesUpdates.Select(d => d.Name));

                OfflineModeHandler.DisableOfflineMode();
                localFile.SetValue(null, Path.Combine(Server, "testserver", "Versions.json"));
                Assert.Equal(LoadLocalVersionsResponse.LoadedLocalVersions, UpdateStorage.LoadLocalUpdates());
                Assert.Equal(new[] { "Amiron wireless" }, UpdateStorage.DevicesUpdates.Select(d => d.Name));
                Assert.Equal(LoadUpdatesResponse.LoadedLocal, UpdateStorage.LoadUpdates());

                localFile.SetValue(null, null);
                Assert.Equal(LoadUpdatesResponse.LoadingAsyncServer, UpdateStorage.LoadUpdates());
                AppDriver.WaitUntil(() => UpdateStorage.DevicesUpdates?.Length == 5, "the server's versions");
            }
            finally
            {
                localFile.SetValue(null, null);
                OfflineModeHandler.DisableOfflineMode();
            }
        }

        [Fact]
        public void SecondLaunchDoesNothingAndSaysSoWithAnArchive()
        {
            AppDriver.Plug();
            using (var app = AppDriver.Start())
            {
                var window = app.Window;
                AppDriver.RunMain(new string[0]);
                Assert.Same(window, HostingWindow.Instance);

                var second = new System.Threading.Thread(() => AppDriver.RunMain(new[] { "archive.bfp" }));
                second.SetApartmentState(System.Threading.ApartmentState.STA);
                second.Start();
                Form notice = null;
                AppDriver.WaitUntil(() => (notice = app.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is HostingWindow) && !(f is CustomMessageBox)))) != null, "the already-running notice");
                Assert.Equal(Resources.OfflineMode_Error_AppRunning_Info, GetMessage(notice));
                notice.Invoke((MethodInvoker)notice.Close);
                Assert.True(second.Join(10000));
                Assert.Same(window, HostingWindow.Instance);
            }
        }

        private static string GetMessage(Form notice) =>
            (string)notice.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notice);
    }
}
