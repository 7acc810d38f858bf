/*
 * Runs the firmware-update screen for the current device, from a time estimate through download
 * and flashing to a final success or failure view. StartUpdateProcess sets the STM flag and,
 * outside a retry, the minute estimate, then DownloadFirmware fetches files and FirmwareDelegate
 * passes a successful download to a new DeviceUpdater. The updater's progress events are spread
 * across all images through _savedProgress. Each status event then loops back to DownloadFirmware
 * once the device is in DFU mode, reports DeviceNotConnected, or ends in ShowSuccess or
 * ShowFailure. Results go to the host through the dialog delegate, and UI changes made from
 * callbacks go through Invoke.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware;
using AlnoRel.Properties;

namespace AlnoRel.UserControls
{
    public class UpdateProcess : UserControl
    {
        /// <summary>
        /// Range of the progress bar, set in the constructor; progress events outside (0, 100] are
        /// dropped and ComputeMinutesLeftString counts down from the maximum.
        /// </summary>
        private const int ProgressMinimum = 0;
        private const int ProgressMaximum = 100;

        /// <summary>
        /// Minutes per image for names with no branch of their own: 4 when _isDeviceWithStm is
        /// true, otherwise 3.
        /// </summary>
        private const double HeadphoneMaxMinutes = 3.0;
        private const double SpeakerphoneMaxMinutes = 4.0;

        /// <summary>
        /// Reassigned on every non-retry start: 8 when the device version is below 0.2.7, otherwise
        /// 2.
        /// </summary>
        private double SpaceMaxMinutes = 2.0;
        private double SpaceProMaxMinutes = 2.0;
        private double SpaceDongleMaxMinutes = 2.0; 

        /// <summary>
        /// Estimated total minutes for the images still to flash, set in StartUpdateProcess outside
        /// a retry.
        /// </summary>
        private double MaxMinutes;
        /// <summary>
        /// Percent of the bar per estimated minute (100 / MaxMinutes). A retry keeps the value from
        /// the earlier run because the estimate is skipped.
        /// </summary>
        private double MinutesDivision;


        /// <summary>
        /// Host callback that receives the integer outcome codes: started, failure, retry, network
        /// issue, device not connected and success.
        /// </summary>
        private readonly MainFlow.DialogDelegate _updateProcessDelegate;

        private FontStyle _fontStyle;
        private FirmwareFileGetter _firmwareGetter;
        /// <summary>
        /// True only for "Phonum" and "MMX 200". Passed to each DeviceUpdater and used to choose
        /// the fallback minutes per image.
        /// </summary>
        private bool _isDeviceWithStm;
        private DeviceUpdater _deviceUpdater;
        private ParseVersionFile _parseVersionFile;
        /// <summary>
        /// Percent already earned by finished images, so the next image's progress is added on top
        /// of it instead of starting from zero.
        /// </summary>
        private int _savedProgress;
        /// <summary>
        /// When true, StartUpdateProcess skips the firmware check, the estimate and the info
        /// display. DownloadFirmware clears it again.
        /// </summary>
        private bool _isRetryFlow;
        /// <summary>
        /// Last failure code as text. Reset to empty on each start and used in the subject of the
        /// support mail link.
        /// </summary>
        private string errorCodeString;

        /// <summary>
        /// Minutes per image for "MMX 200" and "MMX 170".
        /// </summary>
        private double MMX200MaxMinutes = 6.0;
        private double MMX170MaxMinutes = 2.0;

        /// <summary>
        /// Minutes per image for "LL Dongle".
        /// </summary>
        private double LLDongleMaxMinutes = 2.0;

        private System.ComponentModel.IContainer components = null;
        private PictureBox progressPictureBox;
        private Label updateVersionLabel;
        private Label titleUpdateLabel;
        private RoundedEdgeButton closeButton;
        private WebBrowser releaseNoteWebBrowser;
        private ProgressBar progressBarUpdate;
        private Label informationLabel;
        private RoundedEdgeButton retryInstallerButton;
        private PictureBox finalResultPictureBox;
        private Panel infoTextPanel;
        private Label infoTextLabel;
        private Panel updateDetailInfoLabelPanel;
        private LinkLabel updateInfoDetailLabel;
        private TableLayoutPanel releaseNoteTableLayoutPanel;

        /// <summary>
        /// Read in StartUpdateProcess and cleared in DownloadFirmware, so it must be set before
        /// each start that should skip the setup.
        /// </summary>
        public bool RetryFlow
        {
            get => _isRetryFlow;
            set => _isRetryFlow = value;
        }

        /// <summary>
        /// Exposes _savedProgress. Setting it changes where the next image's progress begins.
        /// </summary>
        public int Progress
        {
            get => _savedProgress;
            set => _savedProgress = value;
        }

        /// <summary>
        /// The progress range is fixed here, before Load or any update, so every later Value
        /// assignment stays within 0–100.
        /// </summary>
        public UpdateProcess(MainFlow.DialogDelegate updateProcessDelegate, FontStyle fontStyle)
        {
            InitializeComponent();

            progressBarUpdate.Minimum = ProgressMinimum;
            progressBarUpdate.Maximum = ProgressMaximum;
            _fontStyle = fontStyle;
            _isRetryFlow = false;
            _updateProcessDelegate = updateProcessDelegate;
        }

        /// <summary>
        /// Fonts are applied on Load because the controls exist only after InitializeComponent.
        /// </summary>
        private void UpdateProcess_Load(object sender, EventArgs e)
        {
            _fontStyle.AllocateFontToControl(titleUpdateLabel, 20, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(infoTextLabel, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(updateInfoDetailLabel, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(updateVersionLabel, 10, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(informationLabel, 10, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(closeButton, 12, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(retryInstallerButton, 12, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
        }

        /// <summary>
        /// Entry point for a run or a retry. It hides both buttons, sets up the estimate and screen
        /// unless RetryFlow is set, then always starts a download.
        /// </summary>
        public void StartUpdateProcess()
        {
            // Cleared so a failure code from an earlier run does not appear in the support mail
            // subject.
            errorCodeString = "";

            Logger.LogMessage("UPC - start the update process", LogType.LogFile);
            var device = Device.Inst;

            // Any name not listed here gets false, so only "Phonum" and "MMX 200" are treated as
            // STM devices.
            if (device.Name == "Phonum")
            {
                _isDeviceWithStm = true;
            }
            else if (device.Name == "SPACE")
            {
                _isDeviceWithStm = false;
            }
            else if (device.Name == "SPACE PRO")
            {
                _isDeviceWithStm = false;
            }else if (device.Name == "SPACEDongle")
            {
                _isDeviceWithStm = false;
            }
            else if (device.Name == "MMX 200")
            {
                _isDeviceWithStm = true;
            } else if (device.Name == "MMX 170")
            {
                _isDeviceWithStm = false;
            }
            else if (device.Name == "LL Dongle")
            {
                _isDeviceWithStm = false;
            }
            else
            {
                _isDeviceWithStm = false;
            }

            // Neither close nor retry may be pressed while a download or flash is running.
            closeButton.Hide();
            retryInstallerButton.Hide();
            _parseVersionFile = ParseVersionFile.Instance;
            
            if (!_isRetryFlow)
            {
                // Runs before the estimate, which reads ItemCount and LastIndex from the same
                // singleton.
                _parseVersionFile.CheckNewFirmwareAvailable(device, false);

                // Each branch multiplies the number of images still to flash by that device's
                // minutes per image. With ItemCount 3 and LastIndex 1, a SPACE below 0.2.7 gets (3
                // - 1) * 8 = 16 minutes; with LastIndex 0 all 3 images count, giving 24.
                if (device.Name == "SPACE")
                {
                    if (device.Version < new FirmwareVersion(0, 2, 7))
                    {
                        SpaceMaxMinutes = 8.0;
                    }
                    else
                    {
                        SpaceMaxMinutes = 2.0;
                    }

                    MaxMinutes = (_parseVersionFile.LastIndex > 0
                                      ? _parseVersionFile.ItemCount - _parseVersionFile.LastIndex
                                      : _parseVersionFile.ItemCount) * SpaceMaxMinutes;
                }
                else if (device.Name == "SPACE PRO")
                {
                    MaxMinutes = (_parseVersionFile.LastIndex > 0
                                      ? _parseVersionFile.ItemCount - _parseVersionFile.LastIndex
                                      : _parseVersionFile.ItemCount) * SpaceProMaxMinutes;
                }
                else if (device.Name == "SPACEDongle")
                {
                    MaxMinutes = (_parseVersionFile.LastIndex > 0
                                      ? _parseVersionFile.ItemCount - _parseVersionFile.LastIndex
                                      : _parseVersionFile.ItemCount) * SpaceDongleMaxMinutes;
                }
                else if (device.Name == "MMX 200")
                {
                    MaxMinutes = (_parseVersionFile.LastIndex > 0
                                      ? _parseVersionFile.ItemCount - _parseVersionFile.LastIndex
                                      : _parseVersionFile.ItemCount) * MMX200MaxMinutes;
                }
                else if (device.Name == "MMX 170")
                {
                    MaxMinutes = (_parseVersionFile.LastIndex > 0
                                      ? _parseVersionFile.ItemCount - _parseVersionFile.LastIndex
                                      : _parseVersionFile.ItemCount) * MMX170MaxMinutes;
                }
                else if (device.Name == "LL Dongle")
                {
                    MaxMinutes = (_parseVersionFile.LastIndex > 0
                                      ? _parseVersionFile.ItemCount - _parseVersionFile.LastIndex
                                      : _parseVersionFile.ItemCount) * LLDongleMaxMinutes;
                }
                else
                {
                    // Fallback for "Phonum" and unknown names. For example, "Phonum" with
                    // ItemCount 2 and LastIndex 0 gets 2 * 4 = 8 minutes.
                    MaxMinutes = (_parseVersionFile.LastIndex > 0
                                      ? _parseVersionFile.ItemCount - _parseVersionFile.LastIndex
                                      : _parseVersionFile.ItemCount) * (_isDeviceWithStm ? SpeakerphoneMaxMinutes : HeadphoneMaxMinutes);
                }

                // With 16 minutes this is 6.25 percent per minute. ComputeMinutesLeftString
                // divides by it, so it must be set before DisplayUpdateInfo runs.
                MinutesDivision = 100.0 / MaxMinutes;
                DisplayUpdateInfo(device);
            }
            else
            {
                _parseVersionFile.LastIndex = _parseVersionFile.LastIndex;
            }
            
            // Runs on both the normal and the retry path.
            DownloadFirmware();
        }

        /// <summary>
        /// Resets the screen to its in-progress state. It sets the version and device text, the
        /// release notes and an empty bar, and hides every result control.
        /// </summary>
        private void DisplayUpdateInfo(Device currentDevice)
        {
            // "Phonum" shows two new firmware versions; every other device shows one.
            if (Device.Inst.Name == "Phonum")
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_VersionSpeaker, Device.Inst.NewFirmwareVersion,Device.Inst.NewFirmwareVersion1);
            }
            else
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_Version, Device.Inst.NewFirmwareVersion);
            }
            
            // "MMX 200", "MMX 170" and unknown names get the generic info text.
            if (currentDevice.Name == "Phonum")
            {
                infoTextLabel.Text = Resources.UpdateProcess_InfoTextLabel_Phonum;
            }
            else if (currentDevice.Name == "SPACE")
            {
                infoTextLabel.Text = Resources.UpdateProcess_InfoTextLabel_Space;
            }
            else if (currentDevice.Name == "SPACE PRO")
            {
                infoTextLabel.Text = Resources.UpdateProcess_InfoTextLabel_SpacePro;
            }

            else if (currentDevice.Name == "SPACEDongle")
            {
                infoTextLabel.Text = Resources.UpdateProcess_InfoTextLabel_SpaceDongle;
            }
            else if (currentDevice.Name == "LL Dongle")
            {
                infoTextLabel.Text = Resources.UpdateProcess_InfoTextLabel_LLDongle;
            }
            else
            {
                infoTextLabel.Text = Resources.UpdateProcess_InfoTextLabel;
            }
            
            titleUpdateLabel.Text = Resources.UpdateProcess_TitleUpdateLabelInProgress;
            informationLabel.Text = ComputeMinutesLeftString(0);
            // Falls back to a not-available page when no release notes were stored.
            releaseNoteWebBrowser.DocumentText = UpdateStorage.ReleaseNotes ?? ReleaseNotesHandler.GetNotAvailableReleaseNotes();
            
            progressBarUpdate.Value = ProgressMinimum;
            // The bar is set to state 1 for normal progress and success; ShowFailure uses state 2.
            ProgressBarColorHandler.SetState(progressBarUpdate, 1);

            closeButton.Hide();
            retryInstallerButton.Hide();
            updateDetailInfoLabelPanel.Hide();
            finalResultPictureBox.Hide();

            infoTextPanel.Show();
            progressPictureBox.Show();
            releaseNoteWebBrowser.Show();
            releaseNoteTableLayoutPanel.Show();
        }

        /// <summary>
        /// Starts one download round. It is called once per image: first from StartUpdateProcess,
        /// then again from the status handler while images remain.
        /// </summary>
        private void DownloadFirmware()
        {
            // Cleared here so the next StartUpdateProcess does the full setup unless RetryFlow is
            // set again first.
            _isRetryFlow = false;
            // A new getter is made for each round, and its callback decides whether flashing
            // begins.
            _firmwareGetter = new FirmwareFileGetter(ParseVersionFile.Instance, FirmwareDelegate);
            _firmwareGetter.GetFirmwareFiles();
        }

        /// <summary>
        /// Only three download outcomes are handled; any other value does nothing and the screen
        /// stays as it is.
        /// </summary>
        private void FirmwareDelegate(FirmwareDownloadResponse response)
        {
            switch (response)
            {
                // Flashing starts directly from the callback, without Invoke.
                case FirmwareDownloadResponse.Success:
                    UpdateFirmwareOnDevice();
                    break;

                // -1 marks an unzip failure, as opposed to updater error codes. It ends up in the
                // mail subject.
                case FirmwareDownloadResponse.UnzipFailure:
                    Invoke(new MethodInvoker(() => { ShowFailure(-1); }));
                    break;

                // A network error goes to the host instead of this screen's failure view, so the
                // retry button is not shown here.
                case FirmwareDownloadResponse.NetworkError:
                    _updateProcessDelegate.Invoke(Constants.NetworkIssueFromUpdateProcess);
                    break;
            }
        }

        /// <summary>
        /// Flashes the image just downloaded. Each image gets a new DeviceUpdater, whose events
        /// drive the bar and the next step.
        /// </summary>
        private void UpdateFirmwareOnDevice()
        {
            _updateProcessDelegate.Invoke(Constants.UpdateProcessStarted);
            // Handlers are attached to the new instance only. The field is replaced, so earlier
            // updaters are no longer referenced from here.
            _deviceUpdater = new DeviceUpdater(_isDeviceWithStm);
            _deviceUpdater.ProgressEvent += DeviceUpdaterOnProgressEvent;
            _deviceUpdater.StatusEvent += DeviceUpdaterOnStatusEvent;
            _deviceUpdater.StartUpdateInBackground();
        }
        
        /// <summary>
        /// On success with images left, the device must reach DFU before the next download starts.
        /// If it doesn't, progress and LastIndex go back to 0 and IsDfuReset is set before DeviceNotConnected
        /// is handed to the delegate. On failure the device list is logged and the error screen
        /// shows errorCode.
        /// </summary>
        private void DeviceUpdaterOnStatusEvent(bool status, int errorCode)
        {
            if (status)
            {
                // Images remaining means this status ends one image, not the run. _savedProgress
                // carries on so the bar keeps rising.
                if (_parseVersionFile.RemainingItems > 0)
                {
                    Logger.LogMessage("UC - Update Process proceed to next update", LogType.LogFile);

                    // Blocks while polling for DFU mode, up to about 40 seconds.
                    if (CheckDfu()== true)
                    {
                        _updateProcessDelegate.Invoke(Constants.UpdateProcessStarted);
                        DownloadFirmware();
                        return;
                    }
                    else
                    {
                        // Setting progress and LastIndex to 0 and IsDfuReset to true means a later
                        // start begins the image sequence and the bar from scratch.
                        _savedProgress = 0;
                        _parseVersionFile.IsDfuReset = true;
                        _parseVersionFile.LastIndex = 0;
                        _updateProcessDelegate.Invoke((int)MainFlow.DialogResults.DeviceNotConnected);
                    }
                }
                else
                {
                    Logger.LogMessage("UC - Update Process success", LogType.LogFile);
                    // Result views change controls, so they run through Invoke on the control's
                    // thread.
                    Invoke(new MethodInvoker(ShowSuccess));
                }
            }
            else
            {
                Logger.LogMessage("UC - Update Process failure", LogType.LogFile);
                // Logs the devices before the failure view appears.
                Win32Helper.LogDevicesAsync();
                Invoke(new MethodInvoker(() => { ShowFailure(errorCode); }));
            }
        }

        /// <summary>
        /// Polls for a device in "dfu" mode, about once a second for up to 29 rounds. A device in
        /// "normal" mode is asked to enter update mode each round, with a single 10-second wait
        /// before the first request. It returns false on timeout, or if the device is not in
        /// "normal" mode when the 11th round begins.
        /// </summary>
        private bool CheckDfu()
        {
            int i = 0;
            bool flag = true;
            // Index 0 of the connection check is the only device inspected; a null result or null
            // device counts as not in DFU.
            ProductDetails connectedDevice = UpdateFirmware.UpdateProcess.CheckDeviceConnection(0);

            // Mode strings are compared exactly; any value other than "dfu", including null, keeps
            // the loop going.
            while (connectedDevice?.ConnectedDevice?.Mode != "dfu")
            {
                i++;

                // Reached after 29 failed polls, giving up without a further check.
                if (i == 30)
                {
                    return false;
                }
                else
                {
                    // By round 11 the device must be visible in "normal" mode. A missing device or
                    // any other mode, including null, ends the wait early.
                    if (i == 11)
                    {
                        if (connectedDevice?.ConnectedDevice?.Mode != "normal")
                        {
                            return false;
                        }
                    }

                    if (connectedDevice?.ConnectedDevice?.Mode == "normal")
                    {
                        if (flag == true)
                        {
                            flag = false;
                            // flag makes this 10-second pause happen only once per call, even if
                            // the device stays in "normal" mode across several rounds.
                            System.Threading.Thread.Sleep(10000);
                        }
                        // Sent again on every round while the device still reports "normal".
                        UpdateFirmware.UpdateProcess.SetDeviceIntoUpdateMode(connectedDevice.ConnectedDevice.Pid, true);
                    }
                }

                connectedDevice = UpdateFirmware.UpdateProcess.CheckDeviceConnection(0); // wait a second and check again
                System.Threading.Thread.Sleep(1000);
            }
                
            // The loop exits only when the mode is "dfu", so this test is true whenever the loop
            // ends without an early return.
            if (connectedDevice?.ConnectedDevice?.Mode == "dfu")
            {
                return true;
            }
            else
            {
                return false;
            }
        
        }

        /// <summary>
        /// Maps one image's 0–100 progress onto the whole run. With ItemCount 2, the first image at
        /// 50 shows 25, and at 100 shows 50 and banks 50 in _savedProgress. The second image at 50
        /// then shows 75. Values of 0 or above 100 are dropped.
        /// </summary>
        private void DeviceUpdaterOnProgressEvent(int progress)
        {
            // Integer division is used throughout. With ItemCount 3, each finished image banks 100
            // / 3 = 33, so the last one shows 99 until ShowSuccess fills the bar. A null
            // _parseVersionFile divides by 1.
            if (progress > ProgressMinimum && progress <= ProgressMaximum)
            {
                if (progress == ProgressMaximum)
                {
                    progress = _savedProgress + (progress/(_parseVersionFile?.ItemCount ?? 1));
                    // Banked only on 100, so an image that never reports 100 adds nothing for the
                    // images after it.
                    _savedProgress += ProgressMaximum/(_parseVersionFile?.ItemCount ?? 1);
                }
                else
                {
                    progress = _savedProgress + (progress/(_parseVersionFile?.ItemCount ?? 1));
                }
                // Invoke runs the bar and label update on the control's thread.
                progressBarUpdate.Invoke(new MethodInvoker(() =>
                                                           {
                                                               // A small early value can scale to 0: with ItemCount
                                                               // 3 and nothing banked, 2 / 3 = 0. That value is
                                                               // skipped so the bar does not jump back to empty.
                                                               if (progress == ProgressMinimum)
                                                               {
                                                                   return;
                                                               }

                                                               progressBarUpdate.Value = progress;
                                                               informationLabel.Text = ComputeMinutesLeftString(progress);
                                                           }));
            }
        }

        /// <summary>
        /// Turns a bar position into a countdown string using the percent-per-minute rate from
        /// StartUpdateProcess.
        /// </summary>
        private string ComputeMinutesLeftString(int progress)
        {
            // With 6.25 percent per minute, progress 50 gives ceil(50 / 6.25) = 8 minutes;
            // progress 0 gives 16.
            var minutesLeft = Math.Ceiling((progressBarUpdate.Maximum - progress)/MinutesDivision);

            // 1 or less, including 0 at a full bar, shows the less-than-one-minute text.
            if (minutesLeft <= 1)
            {
                return Resources.UPDATEPROCESS_PROGRESS_COUNTDOWN_LessThanOneMinute;
            }

            return string.Format(Resources.UPDATEPROCESS_PROGRESS_COUNTDOWN_MinutesLeft, minutesLeft);
        }

        /// <summary>
        /// Switches to the failure view. It stores the code for the mail link, hides the progress
        /// and release-note controls, shows retry but not close, and tells the host.
        /// </summary>
        private void ShowFailure(int errorCode)
        {
            errorCodeString = errorCode.ToString();
            infoTextPanel.Hide();
            progressPictureBox.Hide();
            releaseNoteWebBrowser.Hide();
            releaseNoteTableLayoutPanel.Hide();
            closeButton.Hide();

            titleUpdateLabel.Text = Resources.UpdateProcess_TitleUpdateLabelFail;
            informationLabel.Text = Resources.UpdateProcess_InformationLabelFail;
            SetErrorDescriptionInfo();
            
            // The bar is filled without animation and set to state 2 for the failure look.
            ProgressBarColorHandler.SetProgressNoAnimation(progressBarUpdate, ProgressMaximum);
            ProgressBarColorHandler.SetState(progressBarUpdate, 2);

            retryInstallerButton.Show();
            updateDetailInfoLabelPanel.Visible = true;
            updateDetailInfoLabelPanel.Show();
            informationLabel.Show();
            
            finalResultPictureBox.Image = Resources.icon_cross_white_2x;
            finalResultPictureBox.BackColor = System.Drawing.Color.FromArgb(218, 38, 38);
            finalResultPictureBox.Show();
            // The host is told after the view is fully built.
            _updateProcessDelegate.Invoke(Constants.UpdateProcessFailure);
        }

        /// <summary>
        /// Switches to the success view with the per-device version and detail text, a full bar,
        /// the close button, and a check mark.
        /// </summary>
        private void ShowSuccess()
        {
            infoTextPanel.Hide();
            progressPictureBox.Hide();
            releaseNoteWebBrowser.Hide();
            releaseNoteTableLayoutPanel.Hide();

            titleUpdateLabel.Text = Resources.UpdateProcess_TitleUpdateLabelSucess;
            informationLabel.Text = Resources.UpdateProcess_InformationLabelSucess;

            // "MMX 200", "MMX 170" and unknown names use the generic success text.
            if (Device.Inst.Name == "Phonum")
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_VersionSpeaker, Device.Inst.NewFirmwareVersion, Device.Inst.NewFirmwareVersion1);
                SetSuccessDescriptionInfo(string.Format(Resources.UpdateProcess_UpdateInfoDetailLabelSucessPhonum, Device.Inst.NewFirmwareVersion, Device.Inst.NewFirmwareVersion1));
            }
            else if (Device.Inst.Name == "SPACE")
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_Version, Device.Inst.NewFirmwareVersion);
                SetSuccessDescriptionInfo(string.Format(Resources.UpdateProcess_UpdateInfoDetailLabelSucessSpace, Device.Inst.NewFirmwareVersion));
            }
            else if (Device.Inst.Name == "SPACE PRO")
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_Version, Device.Inst.NewFirmwareVersion);
                SetSuccessDescriptionInfo(string.Format(Resources.UpdateProcess_UpdateInfoDetailLabelSucessSpacePro, Device.Inst.NewFirmwareVersion));
            }
            else if (Device.Inst.Name == "SPACEDongle")
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_Version, Device.Inst.NewFirmwareVersion);
                SetSuccessDescriptionInfo(string.Format(Resources.UpdateProcess_UpdateInfoDetailLabelSucessSpaceDongle, Device.Inst.NewFirmwareVersion));
            }
            else if (Device.Inst.Name == "LL Dongle")
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_Version, Device.Inst.NewFirmwareVersion);
                SetSuccessDescriptionInfo(string.Format(Resources.UpdateProcess_UpdateInfoDetailLabelSucessLLDongle, Device.Inst.NewFirmwareVersion));
            }
            else
            {
                updateVersionLabel.Text = string.Format(Resources.UpdateProcess_Version, Device.Inst.NewFirmwareVersion);
                SetSuccessDescriptionInfo(string.Format(Resources.UpdateProcess_UpdateInfoDetailLabelSucess, Device.Inst.NewFirmwareVersion));
            }

            ProgressBarColorHandler.SetProgressNoAnimation(progressBarUpdate, ProgressMaximum);
            ProgressBarColorHandler.SetState(progressBarUpdate, 1);

            closeButton.Show();
            informationLabel.Show();
            updateDetailInfoLabelPanel.Visible = true;
            updateDetailInfoLabelPanel.Show();
            
            finalResultPictureBox.Image = Resources.icon_checkmark_white_2x;
            // One shade of green is chosen when the OS minor version is 1, another for all other
            // versions.
            finalResultPictureBox.BackColor = Environment.OSVersion.Version.Minor == 1
                ? System.Drawing.Color.FromArgb(0, 211, 39)
                : System.Drawing.Color.FromArgb(6, 176, 37);
            finalResultPictureBox.Show();
            _updateProcessDelegate.Invoke(Constants.UpdateUcSuccessTerminated);
        }
        
        /// <summary>
        /// Update files are cleaned up before the hosting window closes.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            UpdateFirmware.UpdateProcess.CleanUpLogAndUpdateFiles();
            HostingWindow.Instance.Close();
        }

        /// <summary>
        /// Does not restart by itself: it hides the result mark and reports a retry to the host.
        /// The failure view otherwise stays until a new start changes it.
        /// </summary>
        private void RetryInstallerButton_Click(object sender, EventArgs e)
        {
            finalResultPictureBox.Hide();
            _parseVersionFile.LastIndex = _parseVersionFile.LastIndex;

            _updateProcessDelegate.Invoke(Constants.UpdateProcessRetry);
        }

        private void UpdateProcess_MouseEnter(object sender, EventArgs e)
        {
            releaseNoteTableLayoutPanel.Focus();
        }

        /// <summary>
        /// Links from an earlier failure view are removed so the success text is not clickable.
        /// </summary>
        private void SetSuccessDescriptionInfo(string message)
        {
            updateInfoDetailLabel.Links.Clear();
            updateInfoDetailLabel.LinkBehavior = LinkBehavior.NeverUnderline;
            updateInfoDetailLabel.Text = message;
        }

        /// <summary>
        /// Builds the failure text with two clickable parts: the log folder path and the support
        /// address.
        /// </summary>
        private void SetErrorDescriptionInfo()
        {
            updateInfoDetailLabel.Links.Clear();
            updateInfoDetailLabel.Name = "Error description";
            updateInfoDetailLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
            var message = Resources.UpdateProcess_FailedGeneralDescription1 + "\n" + Logger.LogsFolderPath + "\n"
                                                                                    + Resources.UpdateProcess_FailedGeneralDescription2 + "\n" + Constants.SyrorixSupportUrl + "\n\n"
                                                                                    + Resources.UpdateProcess_FailedGeneralDescription3;
            updateInfoDetailLabel.Text = message;
            updateInfoDetailLabel.LinkColor = System.Drawing.Color.Black;
            updateInfoDetailLabel.ActiveLinkColor = System.Drawing.Color.Blue;
            // Removing the handler before adding it keeps one subscription when failures repeat on
            // the same control.
            updateInfoDetailLabel.LinkClicked -= updateInfoDetailLabel_LinkClicked;
            updateInfoDetailLabel.LinkClicked += updateInfoDetailLabel_LinkClicked;
            // The order matters: link 0 is the log folder and link 1 the support address, which is
            // how the click handler tells them apart.
            var linkList = new[] { Logger.LogsFolderPath, Constants.SyrorixSupportUrl };

            foreach (var link in linkList)
            {
                // Each link covers the first place its text appears in the message.
                updateInfoDetailLabel.Links.Add(message.IndexOf(link), link.Length);
            }
        }

        /// <summary>
        /// Opens Explorer on the log folder, or a mail draft whose subject holds the last error
        /// code.
        /// </summary>
        private void updateInfoDetailLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            e.Link.Visited = true;

            try
            {
                // The link's position in the Links collection picks the action, matching the order
                // used in SetErrorDescriptionInfo.
                switch (updateInfoDetailLabel.Links.IndexOf(e.Link))
                {
                    case 0:
                        Process.Start("explorer.exe", Logger.LogsFolderPath);
                        break;
                    case 1:
                        Process.Start("mailto:" + Constants.SyrorixSupportUrl +"?Subject=Update Hub - Error Code: " + errorCodeString );
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures from Process.Start are only logged, so a failed click leaves the screen
                // unchanged.
                Logger.LogMessage("failed to start process for " + e.Link + ". error: " + ex, LogType.LogFile);
            }
        }

        /// <summary>
        /// Disposes designer components, then the base control.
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
        /// Designer layout. It creates and styles the controls, adds them to the control in a set
        /// order, and wires the close, retry, Load and MouseEnter handlers. The check mark and
        /// green colour set here are replaced by the success and failure views.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateProcess));
            releaseNoteWebBrowser = new WebBrowser();
            updateVersionLabel = new Label();
            titleUpdateLabel = new Label();
            progressBarUpdate = new ProgressBar();
            informationLabel = new Label();
            finalResultPictureBox = new PictureBox();
            progressPictureBox = new PictureBox();
            infoTextPanel = new Panel();
            infoTextLabel = new Label();
            updateDetailInfoLabelPanel = new Panel();
            updateInfoDetailLabel = new LinkLabel();
            releaseNoteTableLayoutPanel = new TableLayoutPanel();
            closeButton = new RoundedEdgeButton();
            retryInstallerButton = new RoundedEdgeButton();
            ((System.ComponentModel.ISupportInitialize)finalResultPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)progressPictureBox).BeginInit();
            infoTextPanel.SuspendLayout();
            updateDetailInfoLabelPanel.SuspendLayout();
            releaseNoteTableLayoutPanel.SuspendLayout();
            SuspendLayout();

            // releaseNoteWebBrowser
            resources.ApplyResources(releaseNoteWebBrowser, "releaseNoteWebBrowser");
            releaseNoteWebBrowser.Name = "releaseNoteWebBrowser";

            // updateVersionLabel
            resources.ApplyResources(updateVersionLabel, "updateVersionLabel");
            updateVersionLabel.AllowDrop = true;
            updateVersionLabel.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            updateVersionLabel.Name = "updateVersionLabel";
            updateVersionLabel.UseCompatibleTextRendering = true;

            // titleUpdateLabel
            resources.ApplyResources(titleUpdateLabel, "titleUpdateLabel");
            titleUpdateLabel.AutoEllipsis = true;
            titleUpdateLabel.Name = "titleUpdateLabel";
            titleUpdateLabel.UseCompatibleTextRendering = true;

            // progressBarUpdate
            resources.ApplyResources(progressBarUpdate, "progressBarUpdate");
            progressBarUpdate.BackColor = System.Drawing.Color.FromArgb(255, 89, 0);
            progressBarUpdate.Name = "progressBarUpdate";

            // informationLabel
            resources.ApplyResources(informationLabel, "informationLabel");
            informationLabel.Name = "informationLabel";
            informationLabel.UseCompatibleTextRendering = true;

            // finalResultPictureBox
            resources.ApplyResources(finalResultPictureBox, "finalResultPictureBox");
            finalResultPictureBox.BackColor = System.Drawing.Color.FromArgb(6, 176, 37);
            finalResultPictureBox.Image = Resources.icon_checkmark_white_2x;
            finalResultPictureBox.Name = "finalResultPictureBox";
            finalResultPictureBox.TabStop = false;

            // progressPictureBox
            resources.ApplyResources(progressPictureBox, "progressPictureBox");
            progressPictureBox.Image = Resources.icon_warning;
            progressPictureBox.Name = "progressPictureBox";
            progressPictureBox.TabStop = false;

            // infoTextPanel
            resources.ApplyResources(infoTextPanel, "infoTextPanel");
            infoTextPanel.Controls.Add(infoTextLabel);
            infoTextPanel.ForeColor = System.Drawing.Color.Black;
            infoTextPanel.Name = "infoTextPanel";

            // infoTextLabel
            resources.ApplyResources(infoTextLabel, "infoTextLabel");
            infoTextLabel.ForeColor = System.Drawing.Color.FromArgb(24, 24, 24);
            infoTextLabel.Name = "infoTextLabel";
            infoTextLabel.UseCompatibleTextRendering = true;

            // updateDetailInfoLabelPanel
            resources.ApplyResources(updateDetailInfoLabelPanel, "updateDetailInfoLabelPanel");
            updateDetailInfoLabelPanel.Controls.Add(updateInfoDetailLabel);
            updateDetailInfoLabelPanel.ForeColor = System.Drawing.Color.Black;
            updateDetailInfoLabelPanel.Name = "updateDetailInfoLabelPanel";

            // updateInfoDetailLabel
            resources.ApplyResources(updateInfoDetailLabel, "updateInfoDetailLabel");
            updateInfoDetailLabel.ForeColor = System.Drawing.Color.FromArgb(86, 86, 86);
            updateInfoDetailLabel.Name = "updateInfoDetailLabel";
            updateInfoDetailLabel.UseCompatibleTextRendering = true;

            // releaseNoteTableLayoutPanel
            resources.ApplyResources(releaseNoteTableLayoutPanel, "releaseNoteTableLayoutPanel");
            releaseNoteTableLayoutPanel.Controls.Add(releaseNoteWebBrowser, 0, 0);
            releaseNoteTableLayoutPanel.Name = "releaseNoteTableLayoutPanel";

            // closeButton
            resources.ApplyResources(closeButton, "closeButton");
            closeButton.BackColor = System.Drawing.Color.FromArgb(255, 89, 0);
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.ForeColor = System.Drawing.Color.White;
            closeButton.Name = "closeButton";
            closeButton.UseCompatibleTextRendering = true;
            closeButton.UseVisualStyleBackColor = false;
            closeButton.Click += CloseButton_Click;

            // retryInstallerButton
            resources.ApplyResources(retryInstallerButton, "retryInstallerButton");
            retryInstallerButton.BackColor = System.Drawing.Color.FromArgb(255, 89, 0);
            retryInstallerButton.FlatAppearance.BorderSize = 0;
            retryInstallerButton.ForeColor = System.Drawing.Color.White;
            retryInstallerButton.Name = "retryInstallerButton";
            retryInstallerButton.UseVisualStyleBackColor = false;
            retryInstallerButton.Click += RetryInstallerButton_Click;

            // UpdateProcess
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(finalResultPictureBox);
            Controls.Add(releaseNoteTableLayoutPanel);
            Controls.Add(progressPictureBox);
            Controls.Add(infoTextPanel);
            Controls.Add(updateDetailInfoLabelPanel);
            Controls.Add(informationLabel);
            Controls.Add(closeButton);
            Controls.Add(updateVersionLabel);
            Controls.Add(retryInstallerButton);
            Controls.Add(titleUpdateLabel);
            Controls.Add(progressBarUpdate);
            Name = "UpdateProcess";
            Load += UpdateProcess_Load;
            MouseEnter += UpdateProcess_MouseEnter;
            ((System.ComponentModel.ISupportInitialize)finalResultPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)progressPictureBox).EndInit();
            infoTextPanel.ResumeLayout(false);
            updateDetailInfoLabelPanel.ResumeLayout(false);
            releaseNoteTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
