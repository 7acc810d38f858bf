/*
 * Wraps a single CustomMessageBox and turns it into network, device-connection and offline-archive
 * errors. Each method offsets the host window's position, fills the texts from resources and shows
 * the box modally if it is not already visible. The first two methods update the texts and
 * position even while the box is showing. The last two leave a visible box untouched, so the
 * earlier message stays.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlnoRel.Helpers
{
    internal class ErrorHandler
    {
        private CustomMessageBox _customMessageBox;

        /// <summary>
        /// Only the message box is kept; the owner argument is not stored.
        /// </summary>
        public ErrorHandler(CustomMessageBox customMessageBox, IWin32Window owner)
        {
            _customMessageBox = customMessageBox;
        }

        public void BringToFrontIfVisible()
        {
            if (_customMessageBox.Visible) { _customMessageBox.BringToFront(); }
        }
        /// <summary>
        /// Point is a value type, so adding to Y moves only this copy and the caller's point is
        /// unchanged. For example, a host at (100, 200) places the box at (100, 520).
        /// </summary>
        public void SetInternetConnectivityError(Point hostingWindowLocation)
        {
            hostingWindowLocation.Y += 320;
            _customMessageBox.Location = hostingWindowLocation;
            _customMessageBox.restartButton.Text = Properties.Resources.NetworkError_NetworkButtonText;
            _customMessageBox.informationLabel.Text = Properties.Resources.NetworkError_NoInternetConnectionText;
            _customMessageBox.titleLabel.Text = Properties.Resources.NetworkError_NoInternetConnectionTitle;
            // If the box is already showing, the texts above change in place and no second dialog
            // opens. Otherwise ShowDialog blocks the caller until the button closes the box.
            if (!_customMessageBox.Visible) { _customMessageBox.ShowDialog(); }
        }
        public void IsDeviceConnected(Point hostingWindowLocation)
        {
            // This message sits 324 pixels below the host, 4 pixels lower than the other three
            // messages.
            hostingWindowLocation.Y += 324;
            _customMessageBox.Location = hostingWindowLocation;
            _customMessageBox.restartButton.Text = Properties.Resources.DeviceConnectivityError_Button;
            // ErrorDeviceName is compared exactly against the device-name constants. Each match
            // selects its own description and title pair. Any other value, including null, falls
            // through to the generic pair.
            if (Device.Inst.ErrorDeviceName == Constants.PhonumName)
            {
                _customMessageBox.informationLabel.Text = Properties.Resources.DeviceConnectivityError_Description_Phonum;
                _customMessageBox.titleLabel.Text = Properties.Resources.DeviceConnectivityError_Title_Phonum;
            }
            else if (Device.Inst.ErrorDeviceName == Constants.SpaceName)
            {
                _customMessageBox.informationLabel.Text = Properties.Resources.DeviceConnectivityError_Description_Space;
                _customMessageBox.titleLabel.Text = Properties.Resources.DeviceConnectivityError_Title_Space;
            }
            else if (Device.Inst.ErrorDeviceName == Constants.SpaceProName)
            {
                _customMessageBox.informationLabel.Text = Properties.Resources.DeviceConnectivityError_Description_SpacePro;
                _customMessageBox.titleLabel.Text = Properties.Resources.DeviceConnectivityError_Title_SpacePro;
            }
            else if (Device.Inst.ErrorDeviceName == Constants.SpaceDongleName)
            {
                _customMessageBox.informationLabel.Text = Properties.Resources.DeviceConnectivityError_Description_SpaceDongle;
                _customMessageBox.titleLabel.Text = Properties.Resources.DeviceConnectivityError_Title_SpaceDongle;
            }
            else if (Device.Inst.ErrorDeviceName == Constants.LLDongleName)
            {
                _customMessageBox.informationLabel.Text = Properties.Resources.DeviceConnectivityError_Description_LLDongle;
                _customMessageBox.titleLabel.Text = Properties.Resources.DeviceConnectivityError_Title_LLDongle;
            }
            else
            {
                _customMessageBox.informationLabel.Text = Properties.Resources.DeviceConnectivityError_Description;
                _customMessageBox.titleLabel.Text = Properties.Resources.DeviceConnectivityError_Title;
            }
            if (!_customMessageBox.Visible) { _customMessageBox.ShowDialog(); }
        }
        public void IsNetworkStatusException(Point hostingWindowLocation)
        {
            // Unlike the two methods above, nothing here runs while the box is visible, so neither
            // the position nor the texts change.
            if (!_customMessageBox.Visible)
            {
                hostingWindowLocation.Y += 320;
                _customMessageBox.Location = hostingWindowLocation;
                _customMessageBox.restartButton.Text = Properties.Resources.NetworkError_NetworkButtonText;
                _customMessageBox.informationLabel.Text = Properties.Resources.NetworkError_NetworkErrorDescription;
                _customMessageBox.titleLabel.Text = Properties.Resources.NetworkError_NetworkErrorTitle;
                _customMessageBox.ShowDialog();
            }
        }
        public void OfflineModeDisabled(Point hostingWindowLocation)
        {
            if (!_customMessageBox.Visible)
            {
                hostingWindowLocation.Y += 320;
                _customMessageBox.Location = hostingWindowLocation;
                _customMessageBox.restartButton.Text = Properties.Resources.OfflineMode_Error_ArchiveNotFound_Button;
                _customMessageBox.informationLabel.Text = Properties.Resources.OfflineMode_Error_ArchiveNotFound_Info;
                _customMessageBox.titleLabel.Text = Properties.Resources.OfflineMode_Error_ArchiveNotFound_Title;
                _customMessageBox.ShowDialog();
            }
        }
    }
}
