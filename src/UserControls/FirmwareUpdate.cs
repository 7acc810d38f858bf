/*
 * Shows whether the connected device's firmware is current. It loads the version list from local
 * storage or the server, compares it with the device, and switches the screen between loading,
 * up-to-date and update-available layouts. ShowFirmwareUc is the entry point, and fetch results
 * arrive in DownloadVersionJsonDelegate, which feeds HandleNetworkResponse. A manual check sets
 * _isRetry, so responses restart a one-second timer instead of updating at once; on its third tick
 * the spinner stops, the device details are redrawn and a failed fetch is reported. Outcomes that
 * need another screen are passed to the host as MainFlow.DialogResults values cast to int.
 */
using AlnoRel.Helpers;
using AlnoRel.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoRel.UserControls
{
    public class FirmwareUpdate : UserControl
    {
        #region Definitions

        /// <summary>
        /// The layouts SetUiState can switch to. UpdateState picks UpToDate or UpdateAvailable from
        /// UpdateStorage and ParseVersionFile, and Loading is shown while the version list is
        /// missing or being fetched.
        /// </summary>
        private enum FirmwareUpdateState
        {
            UpToDate,
            UpdateAvailable,
            Loading
        }

        /// <summary>
        /// Callback into the host flow. Every call here passes a MainFlow.DialogResults value cast
        /// to int.
        /// </summary>
        private readonly MainFlow.DialogDelegate _firmwareUpdateDelegate;
        private readonly Helpers.FontStyle _fontStyle;

        /// <summary>
        /// Captured from Device.Inst when the control is created. UpdateUiWithDeviceInformation
        /// refreshes it only when Device.Inst is non-null, so it can still hold an earlier device.
        /// </summary>
        private Device _deviceInstance = Device.Inst;

        /// <summary>
        /// True while a user-started check runs, so HandleNetworkResponse restarts the timer
        /// instead of updating the UI. ShowFirmwareUc clears it, and a failed automatic fetch sets
        /// it.
        /// </summary>
        private bool _isRetry;
        /// <summary>
        /// Result of the last fetch: true only when the delegate got error code 0.
        /// HandleNetworkResponse reads it, and the timer tick reads it again.
        /// </summary>
        private bool _isResponseStatus;
        /// <summary>
        /// Ticks since the count was last reset; the timer interval is 1000 ms, and the tick
        /// handler acts when this reaches 3.
        /// </summary>
        private int _ticks;

        private System.ComponentModel.IContainer components;
        private RoundedEdgeButton checkForUpdateButton;
        private Label newFirmwareVersionLabel;
        private Label currentFirmwareVersionLabel;
        private Label connectedWithLabel;
        private PictureBox headphoneImage;
        private Label firmwareHeaderLabel;
        private Label newFirmwareHeaderLabel;
        private RoundedEdgeButton closeButton;
        private PictureBox spinnerPictureBox;
        private RoundedEdgeButton continueInstallationButton;
        private PictureBox upToDateCheckPictureBox;
        private PictureBox newFirmwareExclamationPictureBox;
        private System.Windows.Forms.Timer checkForUpdatesTimer;
        #endregion

        /// <summary>
        /// InitializeComponent must run first because it creates every control the handlers use.
        /// The delegate and font helper are kept for Load and the event handlers.
        /// </summary>
        public FirmwareUpdate(MainFlow.DialogDelegate firmwareUpdateDelegate, Helpers.FontStyle fontStyle)
        {
            InitializeComponent();
            _firmwareUpdateDelegate = firmwareUpdateDelegate;
            _fontStyle = fontStyle;
        }

        /// <summary>
        /// Runs on the Load event wired in InitializeComponent. Fonts are assigned in code, and the
        /// fixed heights override the sizes applied from the designer resources.
        /// </summary>
        private void FirmwareUpdate_Load(object sender, EventArgs e)
        {
            _fontStyle.AllocateFontToControl(firmwareHeaderLabel, 18f, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(newFirmwareHeaderLabel, 18f, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(connectedWithLabel, 11f, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(currentFirmwareVersionLabel, 11f, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(newFirmwareVersionLabel, 11f, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(continueInstallationButton, 12f, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(closeButton, 12f, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(checkForUpdateButton, 12f, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);

            Height = 660;
            headphoneImage.Height = 270;
        }

        /// <summary>
        /// Entry point each time the screen is shown. It clears _isRetry so fetch results update
        /// the UI directly, and fetches the version list only when UpdateStorage has none yet. It
        /// then redraws from the device.
        /// </summary>
        internal void ShowFirmwareUc()
        {
            Logger.LogMessage("Firmware Update Screen - Show", LogType.LogFile);
            _isRetry = false;
            if (UpdateStorage.DevicesUpdates == null) LoadFirmwareJson();

            CheckDeviceUpdate();
            UpdateUiWithDeviceInformation();
        }

        /// <summary>
        /// Uses Device.Inst directly rather than _deviceInstance, and passes true as the second
        /// argument, unlike the other version checks, which pass false.
        /// </summary>
        private void CheckDeviceUpdate()
        {
            var parseVersionFile = ParseVersionFile.Instance;
            parseVersionFile.CheckNewFirmwareAvailable(Device.Inst, true);
        }

        /// <summary>
        /// Shows the spinner before the fetch starts, so the layout stays in Loading until a
        /// response reaches UpdateUiState.
        /// </summary>
        internal void LoadFirmwareJson()
        {
            SetUiState(FirmwareUpdateState.Loading);

            GetFirmwareJson();
        }

        #region FetchData

        /// <summary>
        /// Chooses the source of the version list from the LoadLocalUpdates result. No local setup
        /// goes to the server; a loaded local or offline list is reported as success (code 0); a
        /// failed local load is reported as failure (-1). A failed offline load bypasses the
        /// delegate and reports with the offline flag.
        /// </summary>
        private void GetFirmwareJson()
        {
            UpdateStorage.LoadLocalUpdates(); // we reload the list in case it wasn't loaded yet.
            switch (UpdateStorage.LoadLocalUpdates())
            {
                case LoadLocalVersionsResponse.NoLocalSetup:
                    DownloadFirmwareJson();
                    break;
                case LoadLocalVersionsResponse.LoadedLocalVersions:
                    Logger.LogMessage("Firmware Update Screen - read versions file from local updates", LogType.LogFile);
                    DownloadVersionJsonDelegate(0);
                    break;
                case LoadLocalVersionsResponse.LoadedOfflineMode:
                    Logger.LogMessage("Firmware Update Screen - read versions file from offline mode", LogType.LogFile);
                    DownloadVersionJsonDelegate(0);
                    break;
                case LoadLocalVersionsResponse.FailedToLoadLocal:
                    DownloadVersionJsonDelegate(-1);
                    break;
                case LoadLocalVersionsResponse.FailedToLoadOfflineMode:
                    // Set directly because the delegate is bypassed. The true argument makes
                    // HandleNetworkResponse report LoadOfflineMode instead of a network issue.
                    _isResponseStatus = false;
                    HandleNetworkResponse(true);
                    break;
            }
        }

        /// <summary>
        /// Requests Versions.json under Constants.ServerRoot as JSON data; a request that goes
        /// ahead finishes in DownloadVersionJsonDelegate with its error code.
        /// </summary>
        private void DownloadFirmwareJson()
        {
            Logger.LogMessage("Firmware Update Screen - donwloading versions file", LogType.LogFile);

            var download = new FetchDataFromServer(Constants.ServerRoot + "/Versions.json",
                FetchDataFromServer.RequestType.JsonData,
                DownloadVersionJsonDelegate, null);

            // A false return is treated as a failure here. Otherwise the result comes back through
            // DownloadVersionJsonDelegate.
            if (!download.Download())
            {
                _isResponseStatus = false;
                HandleNetworkResponse();
            }
        }

        /// <summary>
        /// This function checks the answer from the server when downloading the Versions.json file.
        /// It does not download the image, this will happen when selecting the Update
        /// </summary>
        /// <param name="error">The status of the response</param>
        private void DownloadVersionJsonDelegate(int error)
        {
            // Any non-zero code counts as failure, such as the -1 passed for a failed local load.
            _isResponseStatus = error == 0;

            HandleNetworkResponse();
        }

        /// <summary>
        /// The one place where fetch results reach the UI. During a manual check it only restarts
        /// the timer, leaving the redraw and failure report to the third tick. Otherwise it redraws
        /// the layout and, on failure, asks the host for the offline-mode or network-issue dialog.
        /// It then sets _isRetry, so later responses take the timer path until ShowFirmwareUc
        /// clears it.
        /// </summary>
        private void HandleNetworkResponse(bool isOfflineModeError = false)
        {
            if (_isRetry)
            {
                // StartSpinnerTimer sets _ticks back to 0, so the three-tick count starts over
                // from this response.
                StartSpinnerTimer();
                return;
            }

            UpdateUiState();

            if (!_isResponseStatus)
            {
                if (!_isRetry) _firmwareUpdateDelegate.Invoke((int)(isOfflineModeError ? MainFlow.DialogResults.LoadOfflineMode : MainFlow.DialogResults.FirmwareUpdateNetworkIssue));
                _isRetry = true;
            }
        }
        #endregion

        /// <summary>
        /// Redraws the device details. It refreshes _deviceInstance when Device.Inst is present,
        /// sets the layout, then fills the version labels, the connected-device label and the
        /// product image. If the name is empty or neither version is known, it stops after the
        /// layout and leaves labels and image as they were.
        /// </summary>
        private void UpdateUiWithDeviceInformation()
        {
            if (Device.Inst != null)
            {
                _deviceInstance = Device.Inst;
                var parseVersionFile = ParseVersionFile.Instance;
                Logger.LogMessage(String.Format("Firmware Update Screen - device connected: {0}", _deviceInstance), LogType.LogFile);
                parseVersionFile.CheckNewFirmwareAvailable(_deviceInstance, false);
            }

            UpdateUiState();

            if (String.IsNullOrEmpty(_deviceInstance.Name) || (_deviceInstance.Version == null && _deviceInstance.NewFirmwareVersion == null))
            {
                Logger.LogMessage("Firmware Update Screen - device name null or no update found ", LogType.LogFile);
                return;
            }

            // Phonum and MMX 200 use the speaker formats, which take two values each (Version with
            // Version1, NewFirmwareVersion with NewFirmwareVersion1). Every other name shows a
            // single version.
            if (_deviceInstance.Name == "Phonum")
            {
                currentFirmwareVersionLabel.Text = String.Format(Resources.FirmwareUpdate_CurrentVersionSpeaker, _deviceInstance.Version, _deviceInstance.Version1);
                newFirmwareVersionLabel.Text = String.Format(Resources.FirmwareUpdate_NewVersionSpeaker, _deviceInstance.NewFirmwareVersion, _deviceInstance.NewFirmwareVersion1);
            }
            else if (_deviceInstance.Name == "MMX 200")
            {
                currentFirmwareVersionLabel.Text = String.Format(Resources.FirmwareUpdate_CurrentVersionSpeaker, _deviceInstance.Version, _deviceInstance.Version1);
                newFirmwareVersionLabel.Text = String.Format(Resources.FirmwareUpdate_NewVersionSpeaker, _deviceInstance.NewFirmwareVersion, _deviceInstance.NewFirmwareVersion1);
            }
            else
            {
                currentFirmwareVersionLabel.Text = String.Format(Resources.FirmwareUpdate_CurrentVersion, _deviceInstance.Version);
                newFirmwareVersionLabel.Text = String.Format(Resources.FirmwareUpdate_NewVersion, _deviceInstance.NewFirmwareVersion);
            }

            Logger.LogMessage("Firmware Update Screen - update: " + newFirmwareVersionLabel.Text, LogType.LogFile);

            // Maps some device names to the text shown to the user, for example SPACE PRO is shown
            // as SPACE MAX. Any other name is shown as it stands.
            if (_deviceInstance.Name == "SPACEDongle")
            {
                connectedWithLabel.Text = string.Format(Resources.FirmwareUpdate_ConnectedDevice, "USB WL Adapter");
            }
            else if (_deviceInstance.Name == "SPACE PRO")
            {
                connectedWithLabel.Text = string.Format(Resources.FirmwareUpdate_ConnectedDevice, "SPACE MAX");
            }
            else if (_deviceInstance.Name == "LL Dongle")
            {
                connectedWithLabel.Text = string.Format(Resources.FirmwareUpdate_ConnectedDevice, "Low Latency Wireless Adapter (MMX 200)");
            }
            else if (_deviceInstance.Name == "MMX 200")
            {
                connectedWithLabel.Text = string.Format(Resources.FirmwareUpdate_ConnectedDevice, "MMX 200 wireless");
            }
            else
            {
                connectedWithLabel.Text = string.Format(Resources.FirmwareUpdate_ConnectedDevice, _deviceInstance.Name);
            }

            // Set in code, overriding the AppWorkspace colour the designer gives both labels.
            currentFirmwareVersionLabel.ForeColor = Color.FromArgb(102, 102, 102);
            newFirmwareVersionLabel.ForeColor = Color.FromArgb(102, 102, 102);
            // Compares the version's string form, so only these exact strings match. Only the
            // current-version text is replaced; the new-version label keeps the text set above.
            if (_deviceInstance?.Version?.ToString() == "1.0.38" || _deviceInstance?.Version?.ToString() == "0.0.00") //Device is in service mode
            {
                currentFirmwareVersionLabel.Text = Resources.FirmwareUpdate_ServiceMode;
            }

            ChangeContent(_deviceInstance?.Name);
        }

        /// <summary>
        /// Picks the layout from shared state: Loading while UpdateStorage.DevicesUpdates is null,
        /// otherwise UpdateAvailable or UpToDate from the version check on _deviceInstance. Runs
        /// after fetch responses, after each redraw and on the third timer tick.
        /// </summary>
        private void UpdateUiState()
        {
            if (UpdateStorage.DevicesUpdates == null)
            {
                SetUiState(FirmwareUpdateState.Loading);
                return;
            }
            
            var parseVersionFile = ParseVersionFile.Instance;

            if (parseVersionFile.CheckNewFirmwareAvailable(_deviceInstance, false))
                SetUiState(FirmwareUpdateState.UpdateAvailable);
            else
                SetUiState(FirmwareUpdateState.UpToDate);
        }

        /// <summary>
        /// Resets the count before starting. Start on a running timer leaves it running, so a
        /// repeated call only restarts the count.
        /// </summary>
        private void StartSpinnerTimer()
        {
            _ticks = 0;
            checkForUpdatesTimer.Start();
        }

        /// <summary>
        /// Ends a manual check by stopping the timer, hiding the spinner and redrawing the device
        /// details, which also sets the layout.
        /// </summary>
        private void StopSpinner()
        {
            _ticks = 0;
            checkForUpdatesTimer.Stop();
            spinnerPictureBox.Hide();
            UpdateUiWithDeviceInformation();
        }
        
        /// <summary>
        /// Sets the product picture by exact device name. A name not listed keeps the current
        /// picture, which starts as the designer's default image.
        /// </summary>
        private void ChangeContent(string instanceDeviceType)
        {
            switch (instanceDeviceType)
            {
                case "Aventho wireless":
                    headphoneImage.Image = Resources.img_aventhowireless_brown_big_2x;
                    break;
                case "Xelento wireless":
                    headphoneImage.Image = Resources.img_xelentowireless_big_2x;
                    break;
                case "Amiron wireless":
                    headphoneImage.Image = Resources.img_amironwireless_big_2x;
                    break;
                case "Lagoon ANC":
                    headphoneImage.Image = Resources.img_lagoon_anc_brown_big_2x;
                    break;
                case "Phonum":
                    headphoneImage.Image = Resources.img_phonum_big_2x;
                    break;
                case "SPACE":
                    headphoneImage.Image = Resources.img_space_big_2x;
                    break;
                case "SPACE PRO":
                    headphoneImage.Image = Resources.img_spacepro_big_2x;
                    break;
                case "SPACEDongle":
                    headphoneImage.Image = Resources.img_spaceDongle_big_2x;
                    break;
                case "MMX 200":
                    headphoneImage.Image = Resources.img_MMX200_big_2x;
                    break;
                case "MMX 170":
                    headphoneImage.Image = Resources.img_MMX170_big_2x;
                    break;
                case "LL Dongle":
                    headphoneImage.Image = Resources.img_LLDongle_big_2x;
                    break;
            }
        }

        /// <summary>
        /// Shows and hides a fixed set of controls for each layout. BringToFront lifts the close
        /// and check buttons above any overlapping sibling controls.
        /// </summary>
        private void SetUiState(FirmwareUpdateState updateState)
        {
            switch (updateState)
            {
                case FirmwareUpdateState.UpToDate:
                    spinnerPictureBox.Hide();
                    newFirmwareHeaderLabel.Hide();
                    newFirmwareExclamationPictureBox.Hide();
                    newFirmwareVersionLabel.Hide();
                    continueInstallationButton.Hide();
                    closeButton.Show();
                    closeButton.BringToFront();
                    checkForUpdateButton.Show();
                    checkForUpdateButton.BringToFront();
                    firmwareHeaderLabel.Show();
                    upToDateCheckPictureBox.Show();
                    // The back button is turned on only here, and only when more than one device
                    // is connected; the other layouts do not change it.
                    if (HostingWindow.numberConnectedDevices > 1) HostingWindow.Instance.SetBackButtonVisible(true);
                    break;
                case FirmwareUpdateState.UpdateAvailable:
                    spinnerPictureBox.Hide();
                    firmwareHeaderLabel.Hide();
                    upToDateCheckPictureBox.Hide();
                    checkForUpdateButton.Hide();
                    closeButton.Hide();
                    continueInstallationButton.Show();
                    continueInstallationButton.BringToFront();
                    newFirmwareVersionLabel.Show();
                    newFirmwareHeaderLabel.Show();
                    newFirmwareExclamationPictureBox.Show();
                    break;
                // Loading leaves closeButton and newFirmwareHeaderLabel untouched, so they keep
                // the visibility the previous layout gave them.
                case FirmwareUpdateState.Loading:
                    spinnerPictureBox.Show();
                    checkForUpdateButton.Hide();
                    firmwareHeaderLabel.Hide();
                    upToDateCheckPictureBox.Hide();
                    newFirmwareExclamationPictureBox.Hide();
                    newFirmwareVersionLabel.Hide();
                    continueInstallationButton.Hide();
                    checkForUpdateButton.Hide();
                    break;
                default:
                    break;
            }
        }

        #region Events

        /// <summary>
        /// Starts a manual check. _isRetry is set first so the response only restarts the timer,
        /// and the timer starts before the fetch, so the spinner still stops after three ticks if
        /// no response arrives.
        /// </summary>
        private void CheckForUpdateButton_Click(object sender, EventArgs e)
        {
            _isRetry = true;
            StartSpinnerTimer();
            LoadFirmwareJson();
        }

        /// <summary>
        /// Asks the host to continue. It chooses the DFU-connected result when NeedsManualDfuSetup
        /// returns true for the current device.
        /// </summary>
        private void ContinueInstallationButton_Click(object sender, EventArgs e)
        {
            //check if we need manual dfu
            if (_deviceInstance.NeedsManualDfuSetup())
            {
                _firmwareUpdateDelegate((int)MainFlow.DialogResults.ContinueInstallationDfuConnected);
            }
            else
            {
                _firmwareUpdateDelegate((int)MainFlow.DialogResults.ContinueInstallation);
            }
        }

        /// <summary>
        /// Closes the whole hosting window, not just this control.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            HostingWindow.Instance.Close();
        }

        /// <summary>
        /// Acts only when the count reaches 3. The timer is stopped there, so the count does not
        /// keep climbing. A failed last fetch is reported as a network issue, and the layout is set
        /// again after StopSpinner has redrawn the details.
        /// </summary>
        private void CheckForUpdatesTimer_Tick(object sender, EventArgs e)
        {
            _ticks++;
            if (_ticks == 3)
            {
                StopSpinner();
                if(!_isResponseStatus) _firmwareUpdateDelegate.Invoke((int)MainFlow.DialogResults.FirmwareUpdateNetworkIssue);
                UpdateUiState();
            }
        }
        #endregion

        #region Windows Designer Generated Code

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container owns checkForUpdatesTimer, so disposing it also disposes the
            // timer. The base call then disposes the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
           this.components = new System.ComponentModel.Container();
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdate));
           this.newFirmwareVersionLabel = new System.Windows.Forms.Label();
           this.currentFirmwareVersionLabel = new System.Windows.Forms.Label();
           this.connectedWithLabel = new System.Windows.Forms.Label();
           this.spinnerPictureBox = new System.Windows.Forms.PictureBox();
           this.headphoneImage = new System.Windows.Forms.PictureBox();
           this.firmwareHeaderLabel = new System.Windows.Forms.Label();
           this.newFirmwareHeaderLabel = new System.Windows.Forms.Label();
           this.upToDateCheckPictureBox = new System.Windows.Forms.PictureBox();
           this.newFirmwareExclamationPictureBox = new System.Windows.Forms.PictureBox();
           this.checkForUpdatesTimer = new System.Windows.Forms.Timer(this.components);
           this.checkForUpdateButton = new AlnoRel.Helpers.RoundedEdgeButton();
           this.continueInstallationButton = new AlnoRel.Helpers.RoundedEdgeButton();
           this.closeButton = new AlnoRel.Helpers.RoundedEdgeButton();
           ((System.ComponentModel.ISupportInitialize)(this.spinnerPictureBox)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.headphoneImage)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.upToDateCheckPictureBox)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.newFirmwareExclamationPictureBox)).BeginInit();
           this.SuspendLayout();
           // 
           // newFirmwareVersionLabel
           // 
           this.newFirmwareVersionLabel.AllowDrop = true;
           resources.ApplyResources(this.newFirmwareVersionLabel, "newFirmwareVersionLabel");
           this.newFirmwareVersionLabel.ForeColor = System.Drawing.SystemColors.AppWorkspace;
           this.newFirmwareVersionLabel.Name = "newFirmwareVersionLabel";
           this.newFirmwareVersionLabel.UseCompatibleTextRendering = true;
           // 
           // currentFirmwareVersionLabel
           // 
           this.currentFirmwareVersionLabel.AllowDrop = true;
           resources.ApplyResources(this.currentFirmwareVersionLabel, "currentFirmwareVersionLabel");
           this.currentFirmwareVersionLabel.ForeColor = System.Drawing.SystemColors.AppWorkspace;
           this.currentFirmwareVersionLabel.Name = "currentFirmwareVersionLabel";
           this.currentFirmwareVersionLabel.UseCompatibleTextRendering = true;
           // 
           // connectedWithLabel
           // 
           resources.ApplyResources(this.connectedWithLabel, "connectedWithLabel");
           this.connectedWithLabel.Name = "connectedWithLabel";
           this.connectedWithLabel.UseCompatibleTextRendering = true;
           // 
           // spinnerPictureBox
           // 
           this.spinnerPictureBox.BackColor = System.Drawing.Color.Transparent;
           this.spinnerPictureBox.Image = global::AlnoRel.Properties.Resources.spinner_loader;
           resources.ApplyResources(this.spinnerPictureBox, "spinnerPictureBox");
           this.spinnerPictureBox.Name = "spinnerPictureBox";
           this.spinnerPictureBox.TabStop = false;
           // 
           // headphoneImage
           // 
           resources.ApplyResources(this.headphoneImage, "headphoneImage");
           this.headphoneImage.Image = global::AlnoRel.Properties.Resources.img_aventhowireless_brown_big_2x;
           this.headphoneImage.Name = "headphoneImage";
           this.headphoneImage.TabStop = false;
           // 
           // firmwareHeaderLabel
           // 
           this.firmwareHeaderLabel.AutoEllipsis = true;
           resources.ApplyResources(this.firmwareHeaderLabel, "firmwareHeaderLabel");
           this.firmwareHeaderLabel.Name = "firmwareHeaderLabel";
           this.firmwareHeaderLabel.UseCompatibleTextRendering = true;
           // 
           // newFirmwareHeaderLabel
           // 
           this.newFirmwareHeaderLabel.AutoEllipsis = true;
           resources.ApplyResources(this.newFirmwareHeaderLabel, "newFirmwareHeaderLabel");
           this.newFirmwareHeaderLabel.Name = "newFirmwareHeaderLabel";
           this.newFirmwareHeaderLabel.UseCompatibleTextRendering = true;
           // 
           // upToDateCheckPictureBox
           // 
           this.upToDateCheckPictureBox.BackColor = System.Drawing.Color.Transparent;
           this.upToDateCheckPictureBox.Image = global::AlnoRel.Properties.Resources.icon_checkmark_wCircle;
           resources.ApplyResources(this.upToDateCheckPictureBox, "upToDateCheckPictureBox");
           this.upToDateCheckPictureBox.Name = "upToDateCheckPictureBox";
           this.upToDateCheckPictureBox.TabStop = false;
           // 
           // newFirmwareExclamationPictureBox
           // 
           this.newFirmwareExclamationPictureBox.BackColor = System.Drawing.Color.Transparent;
           this.newFirmwareExclamationPictureBox.Image = global::AlnoRel.Properties.Resources.icon_exclamationmark_wCircle;
           resources.ApplyResources(this.newFirmwareExclamationPictureBox, "newFirmwareExclamationPictureBox");
           this.newFirmwareExclamationPictureBox.Name = "newFirmwareExclamationPictureBox";
           this.newFirmwareExclamationPictureBox.TabStop = false;
           // 
           // checkForUpdatesTimer
           // 
           this.checkForUpdatesTimer.Interval = 1000;
           this.checkForUpdatesTimer.Tick += new System.EventHandler(this.CheckForUpdatesTimer_Tick);
           // 
           // checkForUpdateButton
           // 
           this.checkForUpdateButton.BackColor = System.Drawing.Color.White;
           this.checkForUpdateButton.Cursor = System.Windows.Forms.Cursors.Hand;
           this.checkForUpdateButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(238)))), ((int)(((byte)(230)))));
           this.checkForUpdateButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(248)))), ((int)(((byte)(245)))));
           resources.ApplyResources(this.checkForUpdateButton, "checkForUpdateButton");
           this.checkForUpdateButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(95)))), ((int)(((byte)(9)))));
           this.checkForUpdateButton.Name = "checkForUpdateButton";
           this.checkForUpdateButton.UseCompatibleTextRendering = true;
           this.checkForUpdateButton.UseVisualStyleBackColor = false;
           this.checkForUpdateButton.Click += new System.EventHandler(this.CheckForUpdateButton_Click);
           // 
           // continueInstallationButton
           // 
           this.continueInstallationButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(89)))), ((int)(((byte)(0)))));
           this.continueInstallationButton.FlatAppearance.BorderSize = 0;
           resources.ApplyResources(this.continueInstallationButton, "continueInstallationButton");
           this.continueInstallationButton.ForeColor = System.Drawing.Color.White;
           this.continueInstallationButton.Name = "continueInstallationButton";
           this.continueInstallationButton.UseCompatibleTextRendering = true;
           this.continueInstallationButton.UseVisualStyleBackColor = false;
           this.continueInstallationButton.Click += new System.EventHandler(this.ContinueInstallationButton_Click);
           // 
           // closeButton
           // 
           this.closeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(89)))), ((int)(((byte)(0)))));
           this.closeButton.FlatAppearance.BorderSize = 0;
           resources.ApplyResources(this.closeButton, "closeButton");
           this.closeButton.ForeColor = System.Drawing.Color.White;
           this.closeButton.Name = "closeButton";
           this.closeButton.UseCompatibleTextRendering = true;
           this.closeButton.UseVisualStyleBackColor = false;
           this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
           // 
           // FirmwareUpdate
           // 
           resources.ApplyResources(this, "$this");
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.BackColor = System.Drawing.SystemColors.Window;
           this.Controls.Add(this.upToDateCheckPictureBox);
           this.Controls.Add(this.newFirmwareExclamationPictureBox);
           this.Controls.Add(this.spinnerPictureBox);
           this.Controls.Add(this.newFirmwareVersionLabel);
           this.Controls.Add(this.checkForUpdateButton);
           this.Controls.Add(this.currentFirmwareVersionLabel);
           this.Controls.Add(this.connectedWithLabel);
           this.Controls.Add(this.headphoneImage);
           this.Controls.Add(this.firmwareHeaderLabel);
           this.Controls.Add(this.continueInstallationButton);
           this.Controls.Add(this.closeButton);
           this.Controls.Add(this.newFirmwareHeaderLabel);
           this.Name = "FirmwareUpdate";
           this.Load += new System.EventHandler(this.FirmwareUpdate_Load);
           ((System.ComponentModel.ISupportInitialize)(this.spinnerPictureBox)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.headphoneImage)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.upToDateCheckPictureBox)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.newFirmwareExclamationPictureBox)).EndInit();
           this.ResumeLayout(false);
        }
        #endregion
    }
}
