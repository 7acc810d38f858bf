/*
 * Hosts the application's outer window: a fixed header with logo, close, back and about controls
 * above hostingPanel, which other code fills with page content. Navigation happens elsewhere; the
 * back and about buttons pass a MainFlow.DialogResults code to the delegate given at construction.
 * The constructor publishes the window in the static Instance, and each close path calls
 * UpdateProcess.CleanUpLogAndUpdateFiles. Client-area hit tests are reported as caption, and a key
 * chord switches on download test mode.
 */
using AlnoRel.Properties;
using AlnoRel.UpdateFirmware;
using AlnoRel.Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoRel
{
    public class HostingWindow : Form
    {
        /// <summary>
        /// Overwritten by every constructor call, so it holds the most recently constructed window;
        /// AppCloseButton_Click closes the window held here.
        /// </summary>
        public static HostingWindow Instance;
        /// <summary>
        /// Called with an int cast from MainFlow.DialogResults: NavigateToNextPage from the back
        /// button, NavigateToAboutPage from the about button.
        /// </summary>
        private readonly MainFlow.DialogDelegate _startDialog;

        public static int numberConnectedDevices = 0;
        private Helpers.FontStyle _fontStyle;

        private IContainer components;
        private Label logoLabel;
        private PictureBox logo;
        internal Panel hostingPanel;
        private Button appCloseButton;
        private Button backButton;
        private Button aboutInformation;
        private Label offlineModeLabel;
        private ToolTip offlineModeTooltip;
        private Label downloadTestModeLabel;

        public HostingWindow(MainFlow.DialogDelegate startDialog, Helpers.FontStyle fontStyle)
        {
            InitializeComponent();
            _startDialog = startDialog;
            _fontStyle = fontStyle;
            // Runs after InitializeComponent, so this text and tooltip replace the ones it applied
            // from the form's resource file.
            offlineModeLabel.Text = Resources.Window_OfflineModeLabel;
            offlineModeTooltip.SetToolTip(offlineModeLabel, Resources.Window_OfflineModeTooltip);
            Instance = this;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Activate();
        }

        protected override void WndProc(ref Message m)
        {
            // Base processing runs first so the real hit result is known; only HTCLIENT is
            // rewritten, so borders keep their behaviour while a drag on the window body moves the
            // window.
            if (m.Msg == 0x84)
            {  // Trap WM_NCHITTEST
                base.WndProc(ref m);
                if ((int)m.Result == 0x1) m.Result = (IntPtr)0x2;  // HTCLIENT -> HTCAPTION
                return;
            }
            base.WndProc(ref m);
        }
        private void AppCloseButton_Click(object sender, EventArgs e)
        {
            appCloseButton.Image = Resources.icon_close_hover;
            // Close below raises FormClosing and FormClosed, whose handlers call this same cleanup
            // again.
            UpdateProcess.CleanUpLogAndUpdateFiles();
            Instance.Close();
        }

        private void AppCloseButton_MouseHover(object sender, EventArgs e)
        {
            appCloseButton.Image = Resources.icon_close_hover;
        }

        private void AppCloseButton_MouseLeave(object sender, EventArgs e)
        {
            appCloseButton.Image = Resources.icon_close_active;
        }

        private void HostingWindow_Load(object sender, EventArgs e)
        {
            // Load runs after InitializeComponent applied the resource layout, so these fixed Left
            // values override the positions stored there.
            _fontStyle.AllocateFontToControl(logoLabel, 9, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(backButton, 10, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            logo.Left = 155;
            logoLabel.Left = 190;
            appCloseButton.Left = 427;

            // Covers a mode that was already on when this window loads; HostingWindow_KeyDown
            // shows the same label when it is switched on later.
            if (MainFlow.IsDownloadTestModeActive())
            {
                downloadTestModeLabel.Text = @"Download Test Mode";
                downloadTestModeLabel.Visible = true;
            }
        }
        
        private void BackButton_Click(object sender, EventArgs e)
        {
            backButton.FlatAppearance.BorderSize = 0;
            _startDialog((int)MainFlow.DialogResults.NavigateToNextPage);
        }

        public void SetBackButtonVisible(bool value)
        {
            backButton.Visible = value;
        }

        public void SetOfflineMode(bool value)
        {
            offlineModeLabel.Visible = value;
        }
        
        public void SetAboutButtonVisible(bool value)
        {
            aboutInformation.Visible = value;
        }
        
        private void AboutInformation_Click(object sender, EventArgs e)
        {
            _startDialog((int)MainFlow.DialogResults.NavigateToAboutPage);
        }

        private void HostingWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            UpdateProcess.CleanUpLogAndUpdateFiles();
        }

        private void HostingWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            UpdateProcess.CleanUpLogAndUpdateFiles();
        }

        private void HostingWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // The chord counts only while the about button is shown; Ctrl+Alt+Shift+T turns on
            // test mode and then reloads updates through UpdateStorage.LoadUpdates.
            if (aboutInformation.Visible && e.Control && e.Alt && e.Shift)
            {
                if (e.KeyCode == Keys.T)
                {
                    MainFlow.SetDownloadTestModeActive();
                    UpdateStorage.LoadUpdates();
                    downloadTestModeLabel.Text = @"Download Test Mode";
                    downloadTestModeLabel.Visible = true;
                    // Only the chord is marked handled; with KeyPreview on, the form sees keys
                    // first, and every other key goes on to the focused control.
                    e.Handled = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip; the controls themselves are disposed through the
            // Controls collection by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HostingWindow));
            this.logoLabel = new Label();
            this.hostingPanel = new Panel();
            this.backButton = new Button();
            this.appCloseButton = new Button();
            this.logo = new PictureBox();
            this.aboutInformation = new Button();
            this.offlineModeLabel = new Label();
            this.offlineModeTooltip = new ToolTip(this.components);
            this.downloadTestModeLabel = new Label();
            ((ISupportInitialize)this.logo).BeginInit();
            this.SuspendLayout();
            // 
            // logoLabel
            // 
            resources.ApplyResources(this.logoLabel, "logoLabel");
            this.logoLabel.AutoEllipsis = true;
            this.logoLabel.CausesValidation = false;
            this.logoLabel.FlatStyle = FlatStyle.Flat;
            this.logoLabel.ForeColor = Color.FromArgb(163, 166, 168);
            this.logoLabel.Name = "logoLabel";
            this.logoLabel.UseCompatibleTextRendering = true;
            // 
            // hostingPanel
            // 
            resources.ApplyResources(this.hostingPanel, "hostingPanel");
            this.hostingPanel.Name = "hostingPanel";
            // 
            // backButton
            // 
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.BackColor = Color.Transparent;
            this.backButton.FlatAppearance.BorderSize = 0;
            this.backButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 238, 230);
            this.backButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(255, 248, 245);
            this.backButton.ForeColor = Color.FromArgb(255, 95, 9);
            this.backButton.Name = "backButton";
            this.backButton.TabStop = false;
            this.backButton.UseCompatibleTextRendering = true;
            this.backButton.UseVisualStyleBackColor = false;
            this.backButton.Click += new EventHandler(this.BackButton_Click);
            // 
            // appCloseButton
            // 
            resources.ApplyResources(this.appCloseButton, "appCloseButton");
            this.appCloseButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
            this.appCloseButton.FlatAppearance.BorderSize = 0;
            this.appCloseButton.FlatAppearance.MouseOverBackColor = Color.White;
            this.appCloseButton.ForeColor = SystemColors.Window;
            this.appCloseButton.Name = "appCloseButton";
            this.appCloseButton.TabStop = false;
            this.appCloseButton.UseVisualStyleBackColor = true;
            this.appCloseButton.Click += new EventHandler(this.AppCloseButton_Click);
            this.appCloseButton.MouseLeave += new EventHandler(this.AppCloseButton_MouseLeave);
            this.appCloseButton.MouseHover += new EventHandler(this.AppCloseButton_MouseHover);
            // 
            // logo
            // 
            resources.ApplyResources(this.logo, "logo");
            this.logo.Name = "logo";
            this.logo.TabStop = false;
            // 
            // aboutInformation
            // 
            this.aboutInformation.BackColor = Color.Transparent;
            resources.ApplyResources(this.aboutInformation, "aboutInformation");
            this.aboutInformation.FlatAppearance.BorderSize = 0;
            this.aboutInformation.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 238, 230);
            this.aboutInformation.FlatAppearance.MouseOverBackColor = Color.FromArgb(255, 248, 245);
            this.aboutInformation.ForeColor = Color.FromArgb(255, 95, 9);
            this.aboutInformation.Image = Resources.icon_warning;
            this.aboutInformation.Name = "aboutInformation";
            this.aboutInformation.TabStop = false;
            this.aboutInformation.UseCompatibleTextRendering = true;
            this.aboutInformation.UseVisualStyleBackColor = false;
            this.aboutInformation.Click += new EventHandler(this.AboutInformation_Click);
            // 
            // offlineModeLabel
            // 
            resources.ApplyResources(this.offlineModeLabel, "offlineModeLabel");
            this.offlineModeLabel.BorderStyle = BorderStyle.FixedSingle;
            this.offlineModeLabel.ForeColor = Color.FromArgb(255, 89, 0);
            this.offlineModeLabel.Name = "offlineModeLabel";
            this.offlineModeTooltip.SetToolTip(this.offlineModeLabel, resources.GetString("offlineModeLabel.ToolTip"));
            // 
            // downloadTestModeLabel
            // 
            resources.ApplyResources(this.downloadTestModeLabel, "downloadTestModeLabel");
            this.downloadTestModeLabel.BorderStyle = BorderStyle.FixedSingle;
            this.downloadTestModeLabel.ForeColor = Color.FromArgb(255, 89, 0);
            this.downloadTestModeLabel.Name = "downloadTestModeLabel";
            // 
            // HostingWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.offlineModeLabel);
            this.Controls.Add(this.aboutInformation);
            this.Controls.Add(this.appCloseButton);
            this.Controls.Add(this.hostingPanel);
            this.Controls.Add(this.logo);
            this.Controls.Add(this.logoLabel);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.downloadTestModeLabel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HostingWindow";
            this.FormClosing += new FormClosingEventHandler(this.HostingWindow_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.HostingWindow_FormClosed);
            this.Load += new EventHandler(this.HostingWindow_Load);
            this.Click += new EventHandler(this.BackButton_Click);
            this.KeyDown += new KeyEventHandler(this.HostingWindow_KeyDown);
            ((ISupportInitialize)this.logo).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
