using AlnoRel.Properties;
using AlnoRel.UserControls;
using Xunit;

namespace UpdateHub.Tests
{
    public class NavigationTests
    {
        [Fact]
        public void DeviceTileShowsItsConnectInstructionsAndBackReturnsHome()
        {
            AppDriver.Plug();
            using (var app = AppDriver.Start())
            {
                app.Click(app.Screen<HomeScreen>(), "btnXelentoWireless");
                app.WaitForTop<DeviceInfoConnect>();
                var connect = app.Screen<DeviceInfoConnect>();
                Assert.Equal(Resources.DeviceInfoConnect_HeadphoneHeadline, app.Text(connect, "deviceInfoConnectTitle"));
                Assert.Contains("Xelento wireless", app.Text(connect, "infoTextLabel"));
                Assert.False(app.Shows(connect, "continueButton"));
                Assert.True(app.Shows(app.Window, "backButton"));

                app.Click(app.Window, "backButton");
                app.WaitForTop<HomeScreen>();
            }
        }

        [Fact]
        public void PhonumContinuesToStepTwoAndBackGoesThroughStepOne()
        {
            AppDriver.Plug();
            using (var app = AppDriver.Start())
            {
                app.Click(app.Screen<HomeScreen>(), "btnPhonum");
                app.WaitForTop<DeviceInfoConnect>();
                var connect = app.Screen<DeviceInfoConnect>();
                Assert.Equal(Resources.DeviceInfoConnect_SpeakerHeadline, app.Text(connect, "deviceInfoConnectTitle"));
                // The continue button is drawn with its outline.
                var (outline, edge) = app.Ui(() =>
                {
                    var button = AppDriver.Part<AlnoRel.Helpers.RoundedEdgeButton>(connect, "continueButton");
                    using (var image = new System.Drawing.Bitmap(button.Width, button.Height))
                    {
                        button.DrawToBitmap(image, new System.Drawing.Rectangle(0, 0, button.Width, button.Height));
                        return (button.BorderColor.ToArgb(), image.GetPixel(button.Width / 2, 1).ToArgb());
                    }
                });
                Assert.Equal(outline, edge);

                app.Click(connect, "continueButton");
                app.WaitForTop<DeviceInfoConnectStep2>();
                Assert.Equal(Resources.DeviceInfoConnectStep2_deviceInfoConnectTitle_Phonum, app.Text(app.Screen<DeviceInfoConnectStep2>(), "deviceInfoConnectTitle"));

                app.Click(app.Window, "backButton");
                app.WaitForTop<DeviceInfoConnect>();
                app.Click(app.Window, "backButton");
                app.WaitForTop<HomeScreen>();
            }
        }

        [Fact]
        public void AboutShowsVersionAndLicences()
        {
            using (var app = AppDriver.Start())
            {
                app.Click(app.Window, "aboutInformation");
                app.WaitForTop<About>();
                var about = app.Screen<About>();
                Assert.StartsWith("Version: ", app.Text(about, "appVersionLabel"));
                Assert.Contains("Newtonsoft.Json", app.Text(about, "licenseTextbox"));
                Assert.Equal("Apache License, Version 2.0", app.Text(about, "apacheLinkLabel"));

                app.Click(app.Window, "backButton");
                app.WaitForTop<HomeScreen>();
            }
        }
    }
}
