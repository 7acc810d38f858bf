using System;
using System.ComponentModel;
using System.Windows.Forms;

using AlnoRel.Helpers;
using AlnoRel.Properties;

namespace AlnoRel.UserControls
{
    public class DeviceInfoConnect : UserControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

        public DeviceInfoConnect(MainFlow.DialogDelegate startDialog, FontStyle fontStyle)
        {
            InitializeComponent();
            _startDialog = startDialog;
            _fontStyle = fontStyle;
        }

        internal string GetDisplayedDeviceType()
        {
            return _deviceType;
        }

        /// <summary>
        /// Updates information image based on deviceType
        /// </summary>
        /// <param name="deviceType">deviceType used to identify image/step</param>
        internal void UpdateImage(string deviceType)
        {
            _deviceType = deviceType;
            infoTextLabel.Text = string.Format(Resources.DeviceInfoConnect_InformationText, deviceType);

            switch (deviceType)
            {
                case "Aventho wireless":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_HeadphoneHeadline;
                    pictureBoxDeviceDFUInfo.Image = Resources.Aventho_anschliessen_2x;
                    continueButton.Hide();
                    break;
                case "Amiron wireless":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_HeadphoneHeadline;
                    pictureBoxDeviceDFUInfo.Image = Resources.Amiron_anschliessen_2x;
                    continueButton.Hide();
                    break;
                case "Xelento wireless":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_HeadphoneHeadline;
                    pictureBoxDeviceDFUInfo.Image = Resources.Xelento_anschliessen_2x;
                    continueButton.Hide();
                    break;
                case "Lagoon ANC":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_HeadphoneHeadline;
                    pictureBoxDeviceDFUInfo.Image = Resources.Lagoon_anschliessen_2x;
                    continueButton.Hide();
                    break;
                case "Phonum":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_SpeakerHeadline;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnect_InformationTextPhonum, deviceType);
                    pictureBoxDeviceDFUInfo.Image = Resources.Phonum_anschliessen_2x;
                    continueButton.Show();
                    break;
                case "SPACE":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_SpeakerHeadline;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnect_InformationTextSpace, deviceType);
                    pictureBoxDeviceDFUInfo.Image = Resources.Space_anschliessen_2x;
                    continueButton.Show();
                    break;
                case "SPACE PRO":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_SpeakerHeadline;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnect_InformationTextSpacePro, "SPACE MAX");
                    pictureBoxDeviceDFUInfo.Image = Resources.SpacePro_anschliessen_2x;
                    continueButton.Show();
                    break;
                case "SPACEDongle":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnectStep2_deviceInfoConnectTitle_SpaceDongle;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnect_InformationTextSpaceDongle, "USB WL Adapter");
                    pictureBoxDeviceDFUInfo.Image = Resources.SpaceDongle_anschliessen_2x;
                    continueButton.Hide();
                    break;
                case "MMX 200":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_HeadphoneHeadline;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnect_InformationTextLLDongle, "MMX 200 wireless");
                    pictureBoxDeviceDFUInfo.Image = Resources.MMX200_anschliessen_2x;
                    continueButton.Hide();
                    break;
                case "MMX 170":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnect_HeadphoneHeadline;
                    pictureBoxDeviceDFUInfo.Image = Resources.MMX170_anschliessen_2x;
                    continueButton.Hide();
                    break;
                case "LL Dongle":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnectStep2_deviceInfoConnectTitle_LLDongle;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnect_InformationTextLLDongle, "Low Latency Wireless Adapter (MMX 200)");
                    pictureBoxDeviceDFUInfo.Image = Resources.LLDongle_anschliessen_2x;
                    continueButton.Hide();
                    break;
                default:
                    break;
            }
        }

        private void DeviceInfoConnect_Load(object sender, EventArgs e)
        {
            _fontStyle.AllocateFontToControl(this.deviceInfoConnectTitle, 16, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(this.infoTextLabel, 14, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(this.continueButton, 11, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
        }

        private void ContinueButton_Click(object sender, EventArgs e)
        {
            continueButton.Hide();
            if (_deviceType == "SPACE")
            {
                _startDialog((int)MainFlow.DialogResults.ChooseDfuConnectDeviceSpaceUsb);
                return;
            }

            if (_deviceType == "SPACE PRO")
            {
                _startDialog((int)MainFlow.DialogResults.ChooseDfuConnectDeviceSpaceUsbPro);
                return;
            }

            _startDialog((int)MainFlow.DialogResults.ChooseDevicePhonum2);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceInfoConnect));
            this.deviceInfoConnectTitle = new System.Windows.Forms.Label();
            this.pictureBoxDeviceDFUInfo = new System.Windows.Forms.PictureBox();
            this.infoTextPanel = new System.Windows.Forms.Panel();
            this.infoTextLabel = new System.Windows.Forms.Label();
            this.continueButton = new RoundedEdgeButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceDFUInfo)).BeginInit();
            this.infoTextPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // deviceInfoConnectTitle
            // 
            resources.ApplyResources(this.deviceInfoConnectTitle, "deviceInfoConnectTitle");
            this.deviceInfoConnectTitle.AutoEllipsis = true;
            this.deviceInfoConnectTitle.Name = "deviceInfoConnectTitle";
            this.deviceInfoConnectTitle.UseCompatibleTextRendering = true;
            // 
            // pictureBoxDeviceDFUInfo
            // 
            resources.ApplyResources(this.pictureBoxDeviceDFUInfo, "pictureBoxDeviceDFUInfo");
            this.pictureBoxDeviceDFUInfo.Image = global::AlnoRel.Properties.Resources.Aventho_anschliessen_2x;
            this.pictureBoxDeviceDFUInfo.Name = "pictureBoxDeviceDFUInfo";
            this.pictureBoxDeviceDFUInfo.TabStop = false;
            // 
            // infoTextPanel
            // 
            resources.ApplyResources(this.infoTextPanel, "infoTextPanel");
            this.infoTextPanel.Controls.Add(this.infoTextLabel);
            this.infoTextPanel.ForeColor = System.Drawing.Color.Black;
            this.infoTextPanel.Name = "infoTextPanel";
            // 
            // infoTextLabel
            // 
            resources.ApplyResources(this.infoTextLabel, "infoTextLabel");
            this.infoTextLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.infoTextLabel.Name = "infoTextLabel";
            this.infoTextLabel.UseCompatibleTextRendering = true;
            // 
            // continueButton
            // 
            resources.ApplyResources(this.continueButton, "continueButton");
            this.continueButton.BackColor = System.Drawing.Color.FromArgb(255, 89, 0);
            this.continueButton.FlatAppearance.BorderSize = 0;
            this.continueButton.ForeColor = System.Drawing.Color.White;
            this.continueButton.Name = "continueButton";
            this.continueButton.UseCompatibleTextRendering = true;
            this.continueButton.UseVisualStyleBackColor = false;
            this.continueButton.Click += new System.EventHandler(this.ContinueButton_Click);
            // 
            // DeviceInfoConnect
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.continueButton);
            this.Controls.Add(this.deviceInfoConnectTitle);
            this.Controls.Add(this.pictureBoxDeviceDFUInfo);
            this.Controls.Add(this.infoTextPanel);
            this.Name = "DeviceInfoConnect";
            this.Load += new System.EventHandler(this.DeviceInfoConnect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceDFUInfo)).EndInit();
            this.infoTextPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion
        private System.Windows.Forms.Label deviceInfoConnectTitle;
        private System.Windows.Forms.PictureBox pictureBoxDeviceDFUInfo;
        private System.Windows.Forms.Panel infoTextPanel;
        private System.Windows.Forms.Label infoTextLabel;
        private RoundedEdgeButton continueButton;

        private readonly MainFlow.DialogDelegate _startDialog;
        private readonly FontStyle _fontStyle;
        private string _deviceType;
    }
}
