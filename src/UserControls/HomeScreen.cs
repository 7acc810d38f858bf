/*
 * Home screen of device-selection buttons that hands every user choice to the owner through one
 * dialog delegate, passing a DialogResults value cast to int. It also accepts a file dropped onto
 * the control, stores its path in OfflineModeHandler and asks the owner to switch to the offline
 * view; on load, a path already stored there triggers the same switch. The owner can highlight
 * buttons for connected devices from a comma-separated product-ID list, clear all highlights, and
 * read which of two Phonum IDs was last matched. Texts and the offline banner come from Customize,
 * which runs at construction, on load and on ShowDeviceInfo.
 */
using System;
using System.Windows.Forms;
using static AlnoRel.MainFlow;
using System.Linq;
using AlnoRel.Helpers;
using Button = System.Windows.Forms.Button;
using System.Drawing;
using AlnoRel.Properties;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using Label = System.Windows.Forms.Label;
using UserControl = System.Windows.Forms.UserControl;

namespace AlnoRel.UserControls
{
    public partial class HomeScreen : UserControl
    {
        /// <summary>
        /// Callback through which every navigation request leaves this control; it receives
        /// DialogResults values cast to int.
        /// </summary>
        private readonly DialogDelegate _startDialog;
        /// <summary>
        /// Applies fonts to controls in HomeScreen_Load; it must be set before the Load event
        /// fires.
        /// </summary>
        private readonly Helpers.FontStyle _fontStyle;

        public HomeScreen(DialogDelegate startDialog, Helpers.FontStyle fontStyle)
        {
            InitializeComponent();

            // Customize uses only designer controls and static state, so calling it before the
            // fields are assigned is harmless.
            Customize();

            _startDialog = startDialog;
            _fontStyle = fontStyle;
        }

        /// <summary>
        /// Re-reads offline-mode state and localized texts, for example after the owner has changed
        /// OfflineModeHandler.
        /// </summary>
        internal void ShowDeviceInfo()
        {
            Customize();
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load, so HomeScreen_Load (fonts, hiding btnMMX170) runs before
            // the Customize call below.
            base.OnLoad(e);
            
            Customize();

            // A non-empty archive path set elsewhere before this control loaded sends the user
            // straight to the offline view.
            if (OfflineModeHandler.NewArchivePath != String.Empty)
            {
                Logger.LogMessage("HS - load offline files", LogType.LogFile);
                _startDialog((int) DialogResults.NavigateToOfflineModeView);
            }
        }

        private void Customize()
        {
            startViewHeaderTitleLabel.Text = Resources.HomeScreen_Title;
            informationLabel.Text = Resources.HomeScreen_Info;

            // The offline banner and its disable button are shown or hidden together, so a later
            // call with offline mode off hides both again.
            if (OfflineModeHandler.isOfflineMode)
            {
                offlineModePanel.Show();
                offlineModeTitle.Text = Resources.HomeScreen_OfflineMode_Title;
                disableOfflineModeButton.Text = Resources.HomeScreen_DeactivateOfflineMode_Button;
                // The info text embeds OfflineModeHandler.Version formatted as a Unix timestamp.
                offlineModeInfoLabel.Text = string.Format(Resources.HomeScreen_OfflineMode_Info, OfflineModeHandler.Version.PrettyFormatUnixTimeStamp());
                disableOfflineModeButton.Show();
                // Keeps the disable button above the info and title labels that share the panel.
                disableOfflineModeButton.BringToFront();
            }
            else
            {
                offlineModePanel.Hide();
                disableOfflineModeButton.Hide();
            }
        }

        /// <summary>
        /// Only the first dropped path decides: a supported file sets the Copy effect, anything
        /// else breaks out and leaves Effect unchanged.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            var filePaths = (string[])(drgevent.Data.GetData(DataFormats.FileDrop));
            if (filePaths == null)
            {
                return;
            }

            foreach (var filePath in filePaths)
            {
                // Dropping needs AllowDrop, which the designer sets to true on this control.
                if (drgevent.Data.GetDataPresent(DataFormats.FileDrop) && OfflineModeHandler.IsFileSupported(filePath))
                {

                    drgevent.Effect = DragDropEffects.Copy;
                    return;
                }
                break;
            }
        }

        /// <summary>
        /// Only the first path is used even when several files are dropped; it becomes the archive
        /// path before navigation so the offline view can read it.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            var filePaths = (string[])(drgevent.Data.GetData(DataFormats.FileDrop));
            foreach (var filePath in filePaths)
            {
                OfflineModeHandler.NewArchivePath = filePath;
                Logger.LogMessage("HS: file has been dropped for offline mode: " + filePath, LogType.LogFile);
                _startDialog((int)DialogResults.NavigateToOfflineModeView);
                break;
            }
        }

        /// <summary>
        /// Each device button only forwards its own DialogResults value; the owner decides what
        /// happens next.
        /// </summary>
        private void btnAventhoWireless_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.ChooseDeviceAventho);
        }

        private void btnXelentoWireless_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.ChooseDeviceXelento);
        }

        private void btnAmironWireless_Click(object sender, EventArgs e)
        {
            _startDialog((int) DialogResults.ChooseDeviceAmiron);
        }

        /// <summary>
        /// The Lagoon button maps to ChooseDeviceAerworxUsbC.
        /// </summary>
        private void btnLagoon_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.ChooseDeviceAerworxUsbC);
        }

        private void btnPhonum_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.ChooseDevicePhonum);
        }

        private void btnSpace_Click(object sender, EventArgs e)
        {
            _startDialog((int) DialogResults.ChooseDeviceSpaceUsb);
        }

        private void btnSpacePro_Click(object sender, EventArgs e)
        {
            _startDialog((int) DialogResults.ChooseDeviceSpaceUsbPro);
        }

        private void btnSpaceDongle_Click(object sender, EventArgs e)
        {
            _startDialog((int) DialogResults.ChooseDeviceSpaceDongle);
        }

        private void btnMMX200_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.ChooseDevicemmx200);
        }

        private void btnMMX170_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.ChooseDevicemmx170);
        }

        private void btnLLDongle_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.ChooseDeviceLadioluxDongle);
        }

        /// <summary>
        /// Wired to Load in the designer; titles 20pt bold, info 14pt, device buttons 12pt, except
        /// btnLLDongle at 11pt.
        /// </summary>
        private void HomeScreen_Load(object sender, EventArgs e)
        {
            _fontStyle.AllocateFontToControl(startViewHeaderTitleLabel, 20, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(informationLabel, 14, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);

            _fontStyle.AllocateFontToControl(btnAventhoWireless, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnXelentoWireless, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnAmironWireless, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnLagoonAnc, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnPhonum, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnSpace, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnSpaceDongle, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnSpacePro, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnMMX200, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnMMX170, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(btnLLDongle, 11, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);

            // btnMMX170 keeps its click handler and highlight logic but is hidden on every load.
            btnMMX170.Visible = false;
        }

        private void disableOfflineModeButton_Click(object sender, EventArgs e)
        {
            _startDialog((int)DialogResults.OfflineModeDisabled);
        }

        /// <summary>
        /// Spaces are removed before splitting, so "1234, 5678" becomes ["1234","5678"]; each entry
        /// must equal a PID constant's ToString() exactly to match.
        /// </summary>
        internal void SetBtnBackgroundColor(String pidListConnectedDevices)
        {
            string[] pidList = pidListConnectedDevices.Replace(" ", "").Split(',');

            // Only the three Space buttons are cleared here; the other buttons keep any earlier
            // highlight until ResetBtnBackgroundColor runs.
            btnSpace.BackColor = Color.Transparent;
            btnSpaceDongle.BackColor = Color.Transparent;
            btnSpacePro.BackColor = Color.Transparent;

            if (pidList.Contains(Constants.SPACE_PID.ToString()))
            {                
                btnSpace.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.SPACE_PRO_PID.ToString()))
            {                
                btnSpacePro.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.SPACEDongle_PID.ToString()))
            {                
                btnSpaceDongle.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.MMX200_PID.ToString()))
            {                
                btnMMX200.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.MMX170_PID.ToString()))
            {                
                btnMMX170.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.LLDongle_PID.ToString()))
            {                
                btnLLDongle.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.AMIRON_PID.ToString()))
            {                
                btnAmironWireless.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.AVENTHO_PID.ToString()))
            {                
                btnAventhoWireless.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.XELENTO_PID.ToString()))
            {                
                btnXelentoWireless.BackColor = Color.Honeydew;
            }

            if (pidList.Contains(Constants.LAGOON_PID.ToString()))
            {                
                btnLagoonAnc.BackColor = Color.Honeydew;
            }

            // Both Phonum IDs highlight the same button; the DFU check runs second, so when both
            // are listed the Tag ends as PHONUM_DFU_PID. Tag is never cleared here when neither is
            // listed.
            if (pidList.Contains(Constants.PHONUM_PID.ToString()))
            {                
                btnPhonum.BackColor = Color.Honeydew;
                btnPhonum.Tag = Constants.PHONUM_PID;
            }
            if (pidList.Contains(Constants.PHONUM_DFU_PID.ToString()))
            {                
                btnPhonum.BackColor = Color.Honeydew;
                btnPhonum.Tag = Constants.PHONUM_DFU_PID;
            }
        }

        /// <summary>
        /// Returns the last Phonum ID recorded by SetBtnBackgroundColor, or -1 if no Phonum ID has
        /// ever matched.
        /// </summary>
        internal short GetPhonumBtnTag()
        {
            if(btnPhonum.Tag != null)
            {
                return Convert.ToInt16(btnPhonum.Tag);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Clears the highlight on all eleven device buttons, but btnPhonum.Tag is left as it was.
        /// </summary>
        internal void ResetBtnBackgroundColor()
        {
            btnSpace.BackColor = Color.Transparent;
            btnSpacePro.BackColor = Color.Transparent;
            btnSpaceDongle.BackColor = Color.Transparent;
            btnMMX200.BackColor = Color.Transparent;
            btnMMX170.BackColor = Color.Transparent;
            btnLLDongle.BackColor = Color.Transparent;
            btnAmironWireless.BackColor = Color.Transparent;
            btnAventhoWireless.BackColor = Color.Transparent;
            btnXelentoWireless.BackColor = Color.Transparent;
            btnLagoonAnc.BackColor = Color.Transparent;
            btnPhonum.BackColor = Color.Transparent;
        }
    }
}
