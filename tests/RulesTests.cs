/*
 * Unit tests for firmware version comparison and the update-path parser, plus a few rules on the
 * shared Device.Inst singleton. Connect resets and reloads that singleton. CheckVersions puts a
 * device list into the static UpdateStorage.DevicesUpdates, connects a device and runs the check
 * on the shared ParseVersionFile.Instance. The tests then read update images from that parser in
 * order. Published builds small in-memory version lists, and CheckServerVersions loads the stub
 * server's Versions.json instead. Because the device, the storage and the parser are shared, each
 * test sets all three before it asserts.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using AlnoRel;
using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware;
using AlnoRel.UpdateFirmware.Versions;
using Device = AlnoRel.Device;
using Newtonsoft.Json;
using Xunit;

namespace UpdateHub.Tests
{
    /// <summary>The rules the firmware check and the update rest on.</summary>
    public class RulesTests
    {
        private static void Connect(string name, string version, string version1 = null, string mode = "normal")
        {
            // Device.Inst outlives each test, so the flag is cleared first; SetDevice can set it,
            // as the Amiron test shows, and it would otherwise carry over.
            Device.Inst.IsBrokenAventho = false;
            Device.Inst.SetDevice(new ProductDetails { ConnectedDevice = new ConnectedDevice { Name = name, Version = version, Version1 = version1, Mode = mode } });
        }

        private static ParseVersionFile CheckServerVersions(string name, string version, string version1 = null, bool expected = true)
        {
            // The stub server's list under the repository root, so these checks run against the
            // same file the app's stub server serves.
            var file = Path.Combine(AppDriver.RepositoryRoot, "stubs", "server", "Versions.json");
            return CheckVersions(JsonConvert.DeserializeObject<FirmwareUpdateJsonResult>(File.ReadAllText(file)).Devices, name, version, version1, expected);
        }

        /// <summary>
        /// The published versions of one device, each given as "number:component:compatible,...";
        /// an image's path is its version number.
        /// </summary>
        private static AlnoRel.UpdateFirmware.Versions.Device[] Published(string name, params string[] entries)
        {
            // "1.0.58:0:1.0.56" becomes version 1.0.58, component 0 and the compatible list
            // ["1.0.56"]. The path is the bare version number, so handed-out paths read as
            // versions.
            var versions = entries.Select(entry => entry.Split(':')).Select(parts => new Version
            {
                VersionNumber = parts[0],
                ComponentNumber = parts[1],
                CompatibleVersions = parts[2].Split(','),
                FilePath = new[] { new FilePathDetails { LanguageCode = "en", FilePath = parts[0] } }
            });
            return new[] { new AlnoRel.UpdateFirmware.Versions.Device { Name = name, Versions = versions.ToArray() } };
        }

        private static ParseVersionFile CheckVersions(AlnoRel.UpdateFirmware.Versions.Device[] devices, string name, string version, string version1 = null, bool expected = true)
        {
            // Set before the check runs, since the parser reads the published lists from this
            // static.
            UpdateStorage.DevicesUpdates = devices;
            Connect(name, version, version1);
            // A shared instance, so its read position carries from one call to the next.
            var parser = ParseVersionFile.Instance;
            Assert.Equal(expected, parser.CheckNewFirmwareAvailable(Device.Inst, true));
            return parser;
        }

        [Fact]
        public void FirmwareVersionsOrderByPartsAndCompareBuildsOnlyWhenBothHaveOne()
        {
            // Parts compare as numbers, not text, so 9 < 10 and 1.1.0 > 1.0.99.
            Assert.True(new FirmwareVersion("1.0.9") < new FirmwareVersion("1.0.10"));
            Assert.True(new FirmwareVersion("1.1.0") > new FirmwareVersion("1.0.99"));
            Assert.True(new FirmwareVersion("1.0.49") == new FirmwareVersion("1.0.49.7"));
            Assert.True(new FirmwareVersion("1.0.49.1") < new FirmwareVersion("1.0.49.2"));
            Assert.True(new FirmwareVersion("1.0.49.0") < new FirmwareVersion("1.1.0.0"));
            Assert.True(new FirmwareVersion("2.0.0") > new FirmwareVersion("1.17.0"));
            // The third part is written with two digits, and null parses to zero.
            Assert.Equal("1.0.05", FirmwareVersion.FromString("1.0.5").ToString());
            Assert.Equal("0.0.00", FirmwareVersion.FromString(null).ToString());
        }

        [Fact]
        public void OldAmironFirmwareIsTreatedAsAventhoButServiceVersionIsNot()
        {
            try
            {
                // 1.0.38 keeps its name, while 1.0.40 is renamed to Aventho and flagged.
                Connect("Amiron wireless", "1.0.38");
                Assert.Equal("Amiron wireless", Device.Inst.Name);
                Connect("Amiron wireless", "1.0.40");
                Assert.Equal("Aventho wireless", Device.Inst.Name);
                Assert.True(Device.Inst.IsBrokenAventho);
            }
            finally
            {
                // Cleared so the flag does not leak into tests that share Device.Inst.
                Device.Inst.IsBrokenAventho = false;
            }
        }

        [Fact]
        public void ManualDfuIsNeededOnlyForOldHeadphonesInNormalMode()
        {
            Connect("Xelento wireless", "1.0.60");
            Assert.True(Device.Inst.NeedsManualDfuSetup());
            Connect("Xelento wireless", "1.0.62");
            Assert.False(Device.Inst.NeedsManualDfuSetup());
            // In dfu mode the same old version needs no manual setup.
            Connect("Xelento wireless", "1.0.60", mode: "dfu");
            Assert.False(Device.Inst.NeedsManualDfuSetup());
        }

        [Fact]
        public void CompatibleVersionsFormAChainInAscendingOrder()
        {
            // From 1.0.56 the stub server gives two steps, 1.0.58 then 1.0.60. The release notes
            // come from the last step.
            var parser = CheckServerVersions("Amiron wireless", "1.0.56");
            Assert.Equal("1.0.60", Device.Inst.NewFirmwareVersion.ToString());
            Assert.Equal(2, parser.ItemCount);
            Assert.Equal("/amiron/1.0.58/firmware.dfu", parser.GetNextFirmwareRelativePath());
            Assert.Equal("/amiron/1.0.60/firmware.dfu", parser.GetNextFirmwareRelativePath());
            Assert.Equal(0, parser.RemainingItems);
            Assert.Equal("/amiron/1.0.60/notes_en.html", parser.GetReleaseNotesRelativePath());
        }

        [Fact]
        public void ChainsGrowOnlyFromVersionsTheInstalledOneReachesAndStayAscending()
        {
            // From 1.0.56, 1.0.58 and 1.0.62 are reachable directly, and 1.0.60 through 1.0.58.
            // 1.0.57 needs 1.0.50 and 1.0.59 needs 1.0.57, so both drop out. The chain is 1.0.58,
            // 1.0.60, 1.0.62.
            var parser = CheckVersions(Published("Amiron wireless", "1.0.57:0:1.0.50", "1.0.58:0:1.0.56", "1.0.59:0:1.0.57", "1.0.60:0:1.0.58", "1.0.62:0:1.0.56"),
                "Amiron wireless", "1.0.56");
            Assert.Equal("1.0.62", Device.Inst.NewFirmwareVersion.ToString());
            Assert.Equal(new[] { "1.0.58", "1.0.60", "1.0.62" }, Enumerable.Range(0, 3).Select(i => parser.GetNextFirmwareRelativePath()));
            Assert.Equal(0, parser.RemainingItems);
        }

        [Fact]
        public void NoCompatibleVersionMeansNoUpdate()
        {
            // Nothing on the stub server lists 1.0.50 as compatible, so the check returns false.
            CheckServerVersions("Xelento wireless", "1.0.50", expected: false);
        }

        [Fact]
        public void ServiceModeOffersOnlyTheNewestVersion()
        {
            // The 1.0.38 service version skips the chain and gets a single item, the newest.
            var parser = CheckServerVersions("Amiron wireless", "1.0.38");
            Assert.Equal(1, parser.ItemCount);
            Assert.Equal("/amiron/1.0.60/firmware.dfu", parser.GetNextFirmwareRelativePath());

            // A server without an image for the second chip offers none for it.
            parser = CheckVersions(Published("Phonum", "2.1.0:0:2.0.0"), "Phonum", "0.0.0", "0.0.0");
            Assert.Equal("2.1.00", Device.Inst.NewFirmwareVersion.ToString());
            // Only component 0 is published, so component 1 yields an empty path.
            Assert.Equal("", parser.GetNextFirmwareRelativePath("1"));
        }

        [Fact]
        public void TwoChipDevicesGetOneListPerComponent()
        {
            var parser = CheckServerVersions("Phonum", "2.0.0", "1.0.0");
            Assert.Equal("2.1.00", Device.Inst.NewFirmwareVersion.ToString());
            Assert.Equal("1.1.00", Device.Inst.NewFirmwareVersion1.ToString());
            // One item, though one image per component is handed out below.
            Assert.Equal(1, parser.ItemCount);
            Assert.Equal("/phonum/2.1.0/firmware.dfu", parser.GetNextFirmwareRelativePath("0", true));
            // The second chip's image has a different file name than the main chip's DFU file.
            Assert.Equal("/phonum/1.1.0/firmware.update", parser.GetNextFirmwareRelativePath("1"));

            // After the STM flash, a DFU reset takes the lists anew, and the STM image is not handed out again.
            Connect("Phonum", "2.0.0", "1.1.0");
            // Sets the shared parser's position from the calls above back to zero, so the repeated
            // check starts over.
            parser.LastIndex = 0;
            parser.IsDfuReset = true;
            parser.CheckNewFirmwareAvailable(Device.Inst);
            Assert.Equal("", parser.GetNextFirmwareRelativePath("1"));
        }

        [Fact]
        public void DetailsWithoutADeviceLeaveNoDevice()
        {
            // Zero connected devices leaves the name null and the version at the same zero value
            // FromString(null) gives.
            Device.Inst.SetDevice(new ProductDetails { numberConnectedDevices = 0 });
            Assert.Null(Device.Inst.Name);
            Assert.Equal("0.0.00", Device.Inst.Version.ToString());
        }

        [Theory]
        [InlineData(45, 19, 35, 66, 98)]
        [InlineData(15, 45, 77, 87, 98)]
        public void SecondChipUpdatesSplitTheProgressIntoBands(int pid, int main, int firstBoot, int second, int lastBoot)
        {
            // The progress bands depend on Pid; the two data rows give different splits for 45 and
            // 15.
            Device.Inst.Pid = pid;
            var updater = new DeviceUpdater(true);
            var reported = 0;
            // Captures the last value raised, so each Report call returns what that band produced.
            updater.ProgressEvent += progress => reported = progress;
            int Report(string band, object progress)
            {
                // The band methods are private, so they are found by name and called through
                // reflection with the boxed value as given.
                typeof(DeviceUpdater).GetMethod(band, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(updater, new[] { progress });
                return reported;
            }
            // With pid 45, 60% of the main update maps to 19. Each later band at 50% maps to 35,
            // 66 and 98.
            Assert.Equal(main, Report("ReportCsrProgress", 60));
            Assert.Equal(firstBoot, Report("ReportFirstStmProgress", 50.0));
            Assert.Equal(second, Report("ReportStmProgress", 50));
            Assert.Equal(lastBoot, Report("ReportLastStmProgress", 50.0));
        }
    }
}
