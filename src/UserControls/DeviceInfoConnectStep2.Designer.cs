using System.Drawing;
using System.Windows.Forms;
using AlnoRel.Helpers;
using AlnoRel.Properties;

namespace AlnoRel.UserControls
{
    public class DeviceInfoConnectStep2 : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label deviceInfoConnectTitle;
        private readonly AlnoRel.Helpers.FontStyle _fontStyle;

        public DeviceInfoConnectStep2(AlnoRel.Helpers.FontStyle fontStyle)
        {
            InitializeComponent();
            _fontStyle = fontStyle;
        }

        internal void UpdateImage(string deviceType)
        {
            infoTextLabel.Text = string.Format(Resources.DeviceInfoConnectStep2_infoTextLabel_Phonum, deviceType);
            switch (deviceType)
            {
                case "Phonum":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnectStep2_deviceInfoConnectTitle_Phonum;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnectStep2_infoTextLabel_Phonum, deviceType);
                    pictureBoxDeviceDFUInfo.Image = Resources.Phonum_verbinden_2x;
                    break;
                case "SPACE":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnectStep2_deviceInfoConnectTitle_Space;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnectStep2_infoTextLabel_Space, deviceType);
                    pictureBoxDeviceDFUInfo.Image = Resources.Space_verbinden_2x;
                    break;
                case "SPACE PRO":
                    deviceInfoConnectTitle.Text = Resources.DeviceInfoConnectStep2_deviceInfoConnectTitle_SpacePro;
                    infoTextLabel.Text = string.Format(Resources.DeviceInfoConnectStep2_infoTextLabel_SpacePro, deviceType);
                    pictureBoxDeviceDFUInfo.Image = Resources.SpacePro_verbinden_2x;
                    break;
            }
        }

        private void DeviceInfoConnectStep2_Load(object sender, System.EventArgs e)
        {
            _fontStyle.AllocateFontToControl(deviceInfoConnectTitle, 20, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(infoTextLabel, 14, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceInfoConnectStep2));
            this.deviceInfoConnectTitle = new System.Windows.Forms.Label();
            this.pictureBoxDeviceDFUInfo = new System.Windows.Forms.PictureBox();
            this.infoTextPanel = new System.Windows.Forms.Panel();
            this.infoTextLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceDFUInfo)).BeginInit();
            this.infoTextPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // deviceInfoConnectTitle
            // 
            this.deviceInfoConnectTitle.AutoEllipsis = true;
            resources.ApplyResources(this.deviceInfoConnectTitle, "deviceInfoConnectTitle");
            this.deviceInfoConnectTitle.Name = "deviceInfoConnectTitle";
            this.deviceInfoConnectTitle.UseCompatibleTextRendering = true;
            // 
            // pictureBoxDeviceDFUInfo
            // 
            this.pictureBoxDeviceDFUInfo.Image = global::AlnoRel.Properties.Resources.Phonum_verbinden_2x;
            resources.ApplyResources(this.pictureBoxDeviceDFUInfo, "pictureBoxDeviceDFUInfo");
            this.pictureBoxDeviceDFUInfo.Name = "pictureBoxDeviceDFUInfo";
            this.pictureBoxDeviceDFUInfo.TabStop = false;
            // 
            // infoTextPanel
            // 
            this.infoTextPanel.Controls.Add(this.infoTextLabel);
            this.infoTextPanel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.infoTextPanel, "infoTextPanel");
            this.infoTextPanel.Name = "infoTextPanel";
            // 
            // infoTextLabel
            // 
            resources.ApplyResources(this.infoTextLabel, "infoTextLabel");
            this.infoTextLabel.ForeColor = Color.FromArgb(86,86,86);
            this.infoTextLabel.Name = "infoTextLabel";
            this.infoTextLabel.UseCompatibleTextRendering = true;
            // 
            // DeviceInfoConnectStep2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.deviceInfoConnectTitle);
            this.Controls.Add(this.pictureBoxDeviceDFUInfo);
            this.Controls.Add(this.infoTextPanel);
            this.Name = "DeviceInfoConnectStep2";
            this.Load += new System.EventHandler(this.DeviceInfoConnectStep2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceDFUInfo)).EndInit();
            this.infoTextPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBoxDeviceDFUInfo;
        private System.Windows.Forms.Panel infoTextPanel;
        private System.Windows.Forms.Label infoTextLabel;

    }
}
