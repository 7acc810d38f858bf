/*
 * Shows the release notes for a pending firmware update and decides when the user may go on to
 * install it. ShowUpdateUc resets the view and calls LoadReleaseNotes. In offline mode the notes
 * are read from a local archive on a worker thread; otherwise a server download is started and its
 * callback reports the result. Both paths set the shared flags _hasServerResponse and
 * _isNetworkError and usually finish in CheckIfReadyForUpdate, either directly or after a 3-second
 * timer tick. That check hides the spinner and reveals the install button once a response has
 * arrived and the device allows it, and results go back to the owner as integer codes through the
 * dialog delegate.
 */
using AlnoRel.Properties;
using AlnoRel.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AlnoRel.UserControls
{
    public class UpdateInfo : UserControl
    {
        /// <summary>
        /// Receives the integer result codes sent by this control: install, cancel or network
        /// issue.
        /// </summary>
        private readonly MainFlow.DialogDelegate _updateInfoDelegate;
        private readonly FontStyle _fontStyle;
        private FetchDataFromServer _releaseNoteRequest;
        /// <summary>
        /// Set when the last download failed to start or returned a nonzero code, and read by
        /// CheckIfReadyForUpdate to report the network issue.
        /// </summary>
        private bool _isNetworkError;
        /// <summary>
        /// True once a load path has finished, whether it succeeded or not; CheckIfReadyForUpdate
        /// does nothing until it is set.
        /// </summary>
        private bool _hasServerResponse;
        /// <summary>
        /// Cleared by ShowUpdateUc; once set, a later failure to start goes to the timer instead of
        /// reporting the issue again.
        /// </summary>
        private bool _isRetryFromNetworkError;

        private System.ComponentModel.IContainer components;
        private RoundedEdgeButton cancelUpdateButton;
        private Label titleHeaderLabel;
        private RoundedEdgeButton instalationButton;
        private WebBrowser webBrowserReleaseNotes;
        private Panel infoTextPanel;
        private Label infoTextLabel;
        private TableLayoutPanel releaseNoteTableLayoutPanel;
        private PictureBox spinnerPictureBox;
        private Timer checkForUpdatesTimer;


        /// <summary>
        /// Set from outside this class; when true, the install button stays hidden until
        /// IsDeviceInDfu is also true.
        /// </summary>
        internal bool NeedsDfu { get; set; }

        /// <summary>
        /// Only ever set to true in this class, by DeviceInDfu or by CheckIfReadyForUpdate for
        /// certain device names.
        /// </summary>
        internal bool IsDeviceInDfu { get; private set; }

        public UpdateInfo(MainFlow.DialogDelegate updateInfoDelegate, FontStyle fontStyle)
        {
            InitializeComponent();
            _updateInfoDelegate = updateInfoDelegate;
            _fontStyle = fontStyle;
        }

        /// <summary>
        /// Clearing UpdateStorage.ReleaseNotes forces LoadReleaseNotes to fetch again instead of
        /// reusing notes from an earlier showing.
        /// </summary>
        internal void ShowUpdateUc()
        {
            spinnerPictureBox.Show();
            instalationButton.Hide();
            UpdateStorage.ReleaseNotes = null;
            SetupStrings();
            _isRetryFromNetworkError = false;
            LoadReleaseNotes();
        }


        /// <summary>
        /// Picks the info text by exact device name; any name not listed falls through to the
        /// headphones text.
        /// </summary>
        private void SetupStrings()
        {
            if(Device.Inst.Name == "Phonum")
            {
                infoTextLabel.Text = Resources.UpdateInfo_InfoTextLabel_Phonum;
            }
            else if(Device.Inst.Name == "SPACE")
            {
                infoTextLabel.Text = Resources.UpdateInfo_InfoTextLabel_Space;
            }
            else if (Device.Inst.Name == "SPACE PRO")
            {
                infoTextLabel.Text = Resources.UpdateInfo_InfoTextLabel_SpacePro;
            }
            else if (Device.Inst.Name == "SPACEDongle")
            {
                infoTextLabel.Text = Resources.UpdateInfo_InfoTextLabel_SpaceDongle;
            }
            else if (Device.Inst.Name == "LL Dongle")
            {
                infoTextLabel.Text = Resources.UpdateInfo_InfoTextLabel_LLDongle;
            }
            else
            {
                infoTextLabel.Text = Resources.UpdateInfo_InfoTextLabel_Headphones;
            }
            titleHeaderLabel.Text = Resources.ReadyForUpdate_Title;
            cancelUpdateButton.Text = Resources.ReadyForUpdate_Cancel;
            instalationButton.Text = Resources.ReadyForUpdate_Continue;
        }

        /// <summary>
        /// Fonts are applied on Load, after the designer has created the controls.
        /// </summary>
        private void UpdateInfo_Load(object sender, EventArgs e) 
        {
            _fontStyle.AllocateFontToControl(titleHeaderLabel, 20f, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(infoTextLabel, 14f, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(instalationButton, 12f, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(cancelUpdateButton, 12f, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);

        }

        private void DisplayDefaultReleaseNotes()
        {
            // Falls back to the not-available page while no notes are stored, so the browser has
            // content while a load is pending.
            webBrowserReleaseNotes.DocumentText = UpdateStorage.ReleaseNotes ?? ReleaseNotesHandler.GetNotAvailableReleaseNotes();
        }

        private void DisplayReleaseNotes()
        {
            Logger.LogMessage("Update Info - displaying release notes", LogType.LogFile);
            webBrowserReleaseNotes.DocumentText = UpdateStorage.ReleaseNotes;
        }
        internal void LoadReleaseNotes()
        {
            // In offline mode the archive is read even when notes are already stored.
            DisplayDefaultReleaseNotes();
            if (OfflineModeHandler.isOfflineMode)
            {
                LoadLocalReleaseNotes();
                return;
            }
            if (UpdateStorage.ReleaseNotes == null)
            {
                DownloadReleaseNotes();
            }
            else
            {
                // Cached notes are shown directly: no request is made and the readiness check is
                // not run on this path.
                webBrowserReleaseNotes.DocumentText = UpdateStorage.ReleaseNotes;
            }
        }

        private void ResetServerResponseStatus()
        {
            _isNetworkError = false;
            _hasServerResponse = false;
        }


        private void LoadLocalReleaseNotes()
        {
            Logger.LogMessage("Update Info - loading local release notes", LogType.LogFile);
            ResetServerResponseStatus();
            ShowLoadingState();

            ParseVersionFile versionParser = ParseVersionFile.Instance;
            string releaseNotesRelative = versionParser.GetReleaseNotesRelativePath();

            // With no newer firmware reported, nothing is read and the loading state set above
            // stays in place.
            if (!versionParser.CheckNewFirmwareAvailable(Device.Inst, false))
            {
                return;
            }
            
            // The archive read runs on a worker thread; Invoke marshals the result handler back to
            // the UI thread and blocks the worker until it finishes.
            Task.Run(() =>
            {
                bool releaseNotesLoaded = false;

                try
                {
                    string releaseNotes = OfflineModeHandler.ReadTextFromArchiveFile(releaseNotesRelative);
                    // An empty string counts as a failed read and leaves the stored notes
                    // unchanged.
                    if (!string.Empty.Equals(releaseNotes))
                    {
                        UpdateStorage.ReleaseNotes = releaseNotes;
                        releaseNotesLoaded = true;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("Update Info -failed to read offline mode release notes: " + ex.Message, LogType.LogFile);
                }

                // Set before either handler runs, so CheckIfReadyForUpdate sees a response on both
                // outcomes.
                this._hasServerResponse = true;
                if (releaseNotesLoaded)
                {
                    this.Invoke(new MethodInvoker(ReleaseNotesReady));
                }
                else
                {
                    this.Invoke(new MethodInvoker(ReleaseNotesSilentFailure));
                }
            });
        }


        private void DownloadReleaseNotes()
        {
            Logger.LogMessage("Update Info - Downloading release notes", LogType.LogFile);
            ResetServerResponseStatus();
            ShowLoadingState();

            ParseVersionFile versionParser = ParseVersionFile.Instance;


            if (!versionParser.CheckNewFirmwareAvailable(Device.Inst, false))
            {
                return;
            }

            string releaseRelativePath = versionParser.GetReleaseNotesRelativePath();

            // An empty relative path gives an empty URL rather than the bare server root.
            string releaseURL = releaseRelativePath == string.Empty ? "" : Constants.ServerRoot + releaseRelativePath;
            
            // DownloadReleaseNotesDelegate receives the completion code; storing the request in
            // the field replaces any earlier one.
            _releaseNoteRequest = new FetchDataFromServer(releaseURL, FetchDataFromServer.RequestType.ReleaseNoteData,
                DownloadReleaseNotesDelegate, null);
            
            // A false return means the request never started, so no callback is expected and the
            // failure path runs here instead.
            if (!_releaseNoteRequest.Download())
            {              
                Logger.LogMessage("Update Info - Failed to start download for release notes", LogType.LogFile);
                FailedToStartDownload();
                return;
            }
        }

        private void FailedToStartDownload()
        {
            // Both flags are set so that a later timer tick treats this as a finished, failed
            // response.
            _isNetworkError = true;
            _hasServerResponse = true;

            // The first failure to start reports the network error and marks the next attempt
            // as a retry. A failure on a retry re-checks through the timer instead.
            if (_isRetryFromNetworkError)
            {
                StartSpinnerTimer();
            }
            else
            {
                StopSpinner();
                _isRetryFromNetworkError = true;
                _updateInfoDelegate((int)MainFlow.DialogResults.UpdateInfoNetworkIssue);
            }
        }

        /// <summary>
        /// A code of 0 shows the notes at once. A nonzero code such as 5 sets both error flags and
        /// starts the timer; its tick runs CheckIfReadyForUpdate, which stops the spinner and
        /// reports the network issue once the device allows it.
        /// </summary>
        private void DownloadReleaseNotesDelegate(int error)
        {
            _isNetworkError = (error != 0);
            _hasServerResponse = true;
            _isRetryFromNetworkError = _isNetworkError;

            if (_isRetryFromNetworkError)
            {
                StartSpinnerTimer();
            }
            else if (!_isNetworkError)
            {
                ReleaseNotesReady();
            }
        }

        /// <summary>
        /// Shared success path for the download callback and the offline reader.
        /// </summary>
        private void ReleaseNotesReady()
        {
            DisplayReleaseNotes();
            CheckIfReadyForUpdate();
        }

        /// <summary>
        /// Runs when the offline read fails: it keeps the placeholder or earlier notes and still
        /// lets the user go on.
        /// </summary>
        private void ReleaseNotesSilentFailure()
        {
            DisplayDefaultReleaseNotes();
            CheckIfReadyForUpdate();
        }

        private void ShowLoadingState()
        {
            instalationButton.Hide();
            spinnerPictureBox.Show();
        }

        /// <summary>
        /// Delays the readiness check by the timer's 3000 ms interval instead of running it at
        /// once.
        /// </summary>
        private void StartSpinnerTimer()
        {
            checkForUpdatesTimer.Start();
            ShowLoadingState();
        }

        private void CheckForUpdatesTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each start gives a single tick.
            checkForUpdatesTimer.Stop();
            spinnerPictureBox.Show();
            instalationButton.Hide();
            CheckIfReadyForUpdate();
        }

        /// <summary>
        /// These device names count as already in update mode, so NeedsDfu does not hold them back.
        /// </summary>
        private void CheckIfReadyForUpdate()
        {
            if (Device.Inst.Name == "SPACE")
            {
                IsDeviceInDfu = true;
            }

            if (Device.Inst.Name == "SPACE PRO")
            {
                IsDeviceInDfu = true;
            }

            if (Device.Inst.Name == "SPACEDongle")
            {
                IsDeviceInDfu = true;
            }

            if (Device.Inst.Name == "MMX 200")
            {
                IsDeviceInDfu = true;
            }
            if (Device.Inst.Name == "MMX 170")
            {
                IsDeviceInDfu = true;
            }
            if (Device.Inst.Name == "LL Dongle")
            {
                IsDeviceInDfu = true;
            }

            // Ready once a response has arrived and the device either is in update mode or needs
            // none. A network error is still reported after the spinner stops.
            if (_hasServerResponse)
            {
                // Otherwise the spinner stays up until DeviceInDfu runs this check again.
                if (IsDeviceInDfu || !NeedsDfu)
                {
                    StopSpinner();
                    if (_isNetworkError)
                    {
                        _updateInfoDelegate((int)MainFlow.DialogResults.UpdateInfoNetworkIssue);
                    }
                }
            }
        }

        /// <summary>
        /// Can be called from another thread: the flag is set directly and the check is marshalled
        /// with Invoke, which needs the control's handle to exist.
        /// </summary>
        internal void DeviceInDfu()
        {
            IsDeviceInDfu = true;
            this.Invoke(new MethodInvoker(CheckIfReadyForUpdate));
        }

        /// <summary>
        /// Also stops any pending timer, so a later tick cannot bring the spinner back after the
        /// user has chosen an action.
        /// </summary>
        private void StopSpinner()
        {
            checkForUpdatesTimer.Stop();
            instalationButton.Show();
            spinnerPictureBox.Hide();
        }

        private void CancelUpdateButtonLabel_Click(object sender, EventArgs e)
        {
            StopSpinner();
            _updateInfoDelegate(Constants.UpdateUcCancel);
        }

        /// <summary>
        /// The button is visible only after StopSpinner has run, that is, once loading has
        /// finished.
        /// </summary>
        private void InstallationButton_Click(object sender, EventArgs e)
        {
            StopSpinner();
            _updateInfoDelegate(Constants.UpdateUcInstall);
        }

        private void UpdateInfo_MouseEnter(object sender, EventArgs e)
        {
            releaseNoteTableLayoutPanel.Focus();
        }

        /// <summary>
        /// Disposing the designer container also releases the timer it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer is created inside the components container so that Dispose releases it, and
        /// its 3000 ms interval sets the delay used by StartSpinnerTimer.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateInfo));
            titleHeaderLabel = new Label();
            webBrowserReleaseNotes = new WebBrowser();
            infoTextPanel = new Panel();
            infoTextLabel = new Label();
            releaseNoteTableLayoutPanel = new TableLayoutPanel();
            spinnerPictureBox = new PictureBox();
            checkForUpdatesTimer = new Timer(components);
            instalationButton = new RoundedEdgeButton();
            cancelUpdateButton = new RoundedEdgeButton();
            infoTextPanel.SuspendLayout();
            releaseNoteTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)spinnerPictureBox).BeginInit();
            SuspendLayout();
            // 
            // titleHeaderLabel
            // 
            titleHeaderLabel.AutoEllipsis = true;
            titleHeaderLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(titleHeaderLabel, "titleHeaderLabel");
            titleHeaderLabel.Name = "titleHeaderLabel";
            titleHeaderLabel.UseCompatibleTextRendering = true;
            // 
            // webBrowserReleaseNotes
            // 
            resources.ApplyResources(webBrowserReleaseNotes, "webBrowserReleaseNotes");
            webBrowserReleaseNotes.Name = "webBrowserReleaseNotes";
            // 
            // infoTextPanel
            // 
            infoTextPanel.AccessibleRole = AccessibleRole.Text;
            infoTextPanel.BackColor = System.Drawing.SystemColors.Window;
            infoTextPanel.Controls.Add(infoTextLabel);
            infoTextPanel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(infoTextPanel, "infoTextPanel");
            infoTextPanel.Name = "infoTextPanel";
            // 
            // infoTextLabel
            // 
            infoTextLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(infoTextLabel, "infoTextLabel");
            infoTextLabel.ForeColor = System.Drawing.Color.FromArgb(86, 86, 86);
            infoTextLabel.Name = "infoTextLabel";
            infoTextLabel.UseCompatibleTextRendering = true;
            // 
            // releaseNoteTableLayoutPanel
            // 
            resources.ApplyResources(releaseNoteTableLayoutPanel, "releaseNoteTableLayoutPanel");
            releaseNoteTableLayoutPanel.Controls.Add(webBrowserReleaseNotes, 0, 0);
            releaseNoteTableLayoutPanel.ForeColor = System.Drawing.Color.Black;
            releaseNoteTableLayoutPanel.Name = "releaseNoteTableLayoutPanel";
            // 
            // spinnerPictureBox
            // 
            resources.ApplyResources(spinnerPictureBox, "spinnerPictureBox");
            spinnerPictureBox.BackColor = System.Drawing.Color.Transparent;
            spinnerPictureBox.Image = Resources.spinner_loader;
            spinnerPictureBox.Name = "spinnerPictureBox";
            spinnerPictureBox.TabStop = false;
            // 
            // checkForUpdatesTimer
            // 
            checkForUpdatesTimer.Interval = 3000;
            checkForUpdatesTimer.Tick += new EventHandler(CheckForUpdatesTimer_Tick);
            // 
            // instalationButton
            // 
            resources.ApplyResources(instalationButton, "instalationButton");
            instalationButton.BackColor = System.Drawing.Color.FromArgb(255, 89, 0);
            instalationButton.FlatAppearance.BorderSize = 0;
            instalationButton.ForeColor = System.Drawing.Color.White;
            instalationButton.Name = "instalationButton";
            instalationButton.UseCompatibleTextRendering = true;
            instalationButton.UseVisualStyleBackColor = false;
            instalationButton.Click += new EventHandler(InstallationButton_Click);
            // 
            // cancelUpdateButton
            // 
            resources.ApplyResources(cancelUpdateButton, "cancelUpdateButton");
            cancelUpdateButton.BackColor = System.Drawing.Color.White;
            cancelUpdateButton.Cursor = Cursors.Hand;
            cancelUpdateButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 238, 230);
            cancelUpdateButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(255, 248, 245);
            cancelUpdateButton.ForeColor = System.Drawing.Color.FromArgb(255, 89, 0);
            cancelUpdateButton.Name = "cancelUpdateButton";
            cancelUpdateButton.UseCompatibleTextRendering = true;
            cancelUpdateButton.UseVisualStyleBackColor = false;
            cancelUpdateButton.Click += new EventHandler(CancelUpdateButtonLabel_Click);
            // 
            // UpdateInfo
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(spinnerPictureBox);
            Controls.Add(releaseNoteTableLayoutPanel);
            Controls.Add(titleHeaderLabel);
            Controls.Add(instalationButton);
            Controls.Add(cancelUpdateButton);
            Controls.Add(infoTextPanel);
            Name = "UpdateInfo";
            Load += new EventHandler(UpdateInfo_Load);
            MouseEnter += new EventHandler(UpdateInfo_MouseEnter);
            infoTextPanel.ResumeLayout(false);
            releaseNoteTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)spinnerPictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
