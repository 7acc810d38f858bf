using System.Drawing;
using System.Windows.Forms;
using AlnoRel.Properties;
using AlnoRel.UserControls;
using Xunit;

namespace UpdateHub.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void PluggedDeviceOpensItsFirmwareScreenAndPullingItOutReturnsHome()
        {
            using (var app = AppDriver.StartWith(SimulatedDevice.Amiron()))
            {
                var firmware = app.Screen<FirmwareUpdate>();
                AppDriver.WaitUntil(() => app.Text(firmware, "currentFirmwareVersionLabel").Contains("1.0.56"), "the current version");
                Assert.Contains("Amiron wireless", app.Text(firmware, "connectedWithLabel"));

                AppDriver.Plug();
                AppDriver.WaitUntil(() => app.Dialog != null, "the device error dialog");
                Assert.Equal(Resources.DeviceConnectivityError_Title, app.Ui(() => app.Dialog.titleLabel.Text));
                app.CloseDialog();
                app.WaitForTop<HomeScreen>();
            }
        }

        [Fact]
        public void TwoDevicesHighlightTheirTilesAndTheChosenOneIsUsed()
        {
            AppDriver.Plug(SimulatedDevice.Phonum(), SimulatedDevice.Space());
            using (var app = AppDriver.Start())
            {
                var home = app.Screen<HomeScreen>();
                AppDriver.WaitUntil(() => app.Ui(() => AppDriver.Part<Control>(home, "btnSpace").BackColor == Color.Honeydew), "the highlighted tiles");
                Assert.Equal(Color.Honeydew, app.Ui(() => AppDriver.Part<Control>(home, "btnPhonum").BackColor));
                Assert.Equal(Color.Transparent, app.Ui(() => AppDriver.Part<Control>(home, "btnAmironWireless").BackColor));

                app.Click(home, "btnSpace");
                app.WaitForTop<FirmwareUpdate>();
                AppDriver.WaitUntil(() => app.Text(app.Screen<FirmwareUpdate>(), "connectedWithLabel").Contains("SPACE"), "the chosen device");

                AppDriver.Plug(SimulatedDevice.Phonum());
                AppDriver.WaitUntil(() => app.Dialog != null, "the device error dialog");
            }
        }

        [Fact]
        public void OldHeadphoneGoesThroughManualDfuSetup()
        {
            using (var app = AppDriver.StartWith(SimulatedDevice.Xelento("1.0.60")))
            {
                var firmware = app.Screen<FirmwareUpdate>();
                AppDriver.WaitUntil(() => app.Shows(firmware, "continueInstallationButton"), "the update offer");
                app.Click(firmware, "continueInstallationButton");
                app.WaitForTop<DeviceInfoSetDfuMode>();

                var device = SimulatedDevice.Xelento("1.0.60");
                device.Mode = "dfu";
                AppDriver.Plug(device);
                app.WaitForTop<UpdateInfo>();
            }
        }
    }
}
