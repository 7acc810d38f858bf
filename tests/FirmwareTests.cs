using System.Linq;
using System.Reflection;
using AlnoRel;
using AlnoRel.Helpers;
using AlnoRel.Properties;
using AlnoRel.UserControls;
using Xunit;
using UpdateScreen = AlnoRel.UserControls.UpdateProcess;

namespace UpdateHub.Tests
{
    public class FirmwareTests
    {
        private static void WaitForOffer(AppDriver app, string version)
        {
            var firmware = app.Screen<FirmwareUpdate>();
            AppDriver.WaitUntil(() => app.Shows(firmware, "continueInstallationButton") && app.Text(firmware, "newFirmwareVersionLabel").Contains(version), "the offer of " + version);
        }

        private static void Install(AppDriver app, string version)
        {
            var update = app.Install(40);
            AppDriver.WaitUntil(() => app.Text(update, "titleUpdateLabel") == Resources.UpdateProcess_TitleUpdateLabelSucess, "the success screen", 150);
            Assert.Contains(version, app.Text(update, "updateInfoDetailLabel"));
            Assert.True(app.Shows(update, "closeButton"));
        }

        [Fact]
        public void UpToDateDeviceIsSaidToBeUpToDateAndCheckAsksAgain()
        {
            using (var app = AppDriver.StartWith(SimulatedDevice.Amiron("1.0.60")))
            {
                var firmware = app.Screen<FirmwareUpdate>();
                AppDriver.WaitUntil(() => app.Shows(firmware, "firmwareHeaderLabel") && app.Shows(firmware, "checkForUpdateButton"), "up to date");
                Assert.False(app.Shows(firmware, "continueInstallationButton"));

                app.Click(firmware, "checkForUpdateButton");
                Assert.True(app.Shows(firmware, "spinnerPictureBox"));
                AppDriver.WaitUntil(() => !app.Shows(firmware, "spinnerPictureBox") && app.Shows(firmware, "firmwareHeaderLabel"), "the answer");
            }
        }

        [Fact]
        public void UnreachableServerGivesTheNetworkErrorDialog()
        {
            var root = Constants.ServerRoot;
            Constants.ServerRoot = "http://127.0.0.1:9";
            try
            {
                using (var app = AppDriver.StartWith(SimulatedDevice.Amiron()))
                {
                    AppDriver.WaitUntil(() => app.Dialog != null, "the network error dialog");
                    Assert.Equal(Resources.NetworkError_NetworkErrorTitle, app.Ui(() => app.Dialog.titleLabel.Text));
                    Constants.ServerRoot = root;
                    app.CloseDialog();
                }
            }
            finally
            {
                Constants.ServerRoot = root;
            }
        }

        [Fact]
        public void LocalVersionsFileIsReadWhenTheFirmwareScreenOpensWithoutAList()
        {
            var root = Constants.ServerRoot;
            var localFile = typeof(Constants).GetField("VersionFilePath");
            Constants.ServerRoot = "http://127.0.0.1:9";
            AppDriver.Plug();
            try
            {
                using (var app = AppDriver.Start())
                {
                    localFile.SetValue(null, System.IO.Path.Combine(AppDriver.RepositoryRoot, "stubs", "server", "Versions.json"));
                    AppDriver.Plug(SimulatedDevice.Amiron());
                    app.WaitForTop<FirmwareUpdate>();
                    WaitForOffer(app, "1.0.60");
                }
            }
            finally
            {
                Constants.ServerRoot = root;
                localFile.SetValue(null, null);
            }
        }

        [Fact]
        public void ReleaseNotesComeInTheUiLanguageAfterTheSwitchToDfu()
        {
            AppDriver.SetAppSetting("Language", "de");
            try
            {
                using (var app = AppDriver.StartWith(SimulatedDevice.Amiron()))
                {
                    WaitForOffer(app, "1.0.60");
                    app.OpenReleaseNotes(40);
                    Assert.Contains("Änderungsinformationen 1.0.60", UpdateStorage.ReleaseNotes);
                    Assert.Equal("dfu", AppDriver.Plugged().Single().Mode);

                    app.Click(app.Screen<UpdateInfo>(), "cancelUpdateButton");
                    app.WaitForTop<HomeScreen>();
                }
            }
            finally
            {
                AppDriver.SetAppSetting("Language", null);
            }
        }

        [Fact]
        public void UpdateGoesThroughTheChainOfVersionsAndCloseEndsTheProgram()
        {
            using (var app = AppDriver.StartWith(SimulatedDevice.Amiron()))
            {
                WaitForOffer(app, "1.0.60");
                Install(app, "1.0.60");
                Assert.Equal("1.0.60", AppDriver.Plugged().Single().Version);

                app.Click(app.Screen<UpdateScreen>(), "closeButton");
                AppDriver.WaitUntil(() => app.Ended, "the program to end");
            }
        }

        [Fact]
        public void PhonumUpdateFlashesBothChips()
        {
            using (var app = AppDriver.StartWith(SimulatedDevice.Phonum()))
            {
                WaitForOffer(app, "2.1.00");
                Install(app, "2.1.00");
                var device = AppDriver.Plugged().Single();
                Assert.Equal(new[] { "2.1.0", "1.1.0" }, new[] { device.Version, device.Version1 });
            }
        }

        [Fact]
        public void Mmx200UpdateFlashesTheActionsAndDspImages()
        {
            using (var app = AppDriver.StartWith(SimulatedDevice.Mmx200()))
            {
                WaitForOffer(app, "1.2.00");
                Install(app, "1.2.00");
                var device = AppDriver.Plugged().Single();
                Assert.Equal(new[] { "1.2.0", "2.1.0" }, new[] { device.Version, device.Version1 });
            }
        }

        [Fact]
        public void DownloadTestModeSettingUsesTheTestServer()
        {
            AppDriver.SetAppSetting("DownloadTestMode", "1");
            try
            {
                using (var app = AppDriver.StartWith(SimulatedDevice.Amiron()))
                {
                    Assert.True(app.Shows(app.Window, "downloadTestModeLabel"));
                    Assert.Equal("Download Test Mode", app.Text(app.Window, "downloadTestModeLabel"));
                    WaitForOffer(app, "1.0.62");
                }
            }
            finally
            {
                AppDriver.SetAppSetting("DownloadTestMode", null);
                LeaveTestMode();
            }
        }

        [Fact]
        public void KeyChordOnTheHomeScreenSwitchesToTestMode()
        {
            AppDriver.Plug();
            try
            {
                using (var app = AppDriver.Start())
                {
                    bool Press(System.Windows.Forms.Keys keys)
                    {
                        var args = new System.Windows.Forms.KeyEventArgs(keys);
                        app.Ui(() => typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Window, new object[] { args }));
                        return args.Handled;
                    }
                    // Other keys go on to the focused control.
                    Assert.False(Press(System.Windows.Forms.Keys.Left));
                    Assert.True(Press(System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Shift));
                    Assert.True(app.Shows(app.Window, "downloadTestModeLabel"));
                    Assert.True(MainFlow.IsDownloadTestModeActive());
                    Assert.Equal(Constants.ServerRootTestServer, Constants.ServerRoot);
                }
            }
            finally
            {
                LeaveTestMode();
            }
        }

        /// <summary>The switch is one way in the program; a test puts the normal server back.</summary>
        private static void LeaveTestMode()
        {
            typeof(MainFlow).GetField("_isDownloadTestMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Constants.ServerRoot = "http://127.0.0.1:8766";
        }
    }
}
