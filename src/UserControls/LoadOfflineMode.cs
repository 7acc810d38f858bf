/*
 * Runs the enabling or disabling of offline mode on a background task, then shows the outcome and
 * reports it to the owner through the dialog delegate. The caller sets `mode` and then calls
 * ShowLoadOfflineMode. StartProcessing sets the texts and starts either the unzip or the disable
 * work on a thread-pool task. That task stores its result in _unzipResponse and marshals back to
 * StartSpinnerTimer. The timer's tick then builds the result screen, and the action button either
 * reports success or lets the user pick a new archive, which restarts the Enable path.
 */
using AlnoRel.Helpers;
using AlnoRel.Properties;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AlnoRel.UserControls
{
    public partial class LoadOfflineMode : UserControl
    {
        /// <summary>
        /// Receives int-cast MainFlow.DialogResults values: UpdateOfflineStatus when a result is
        /// shown, and LoadOfflineModeOk or LoadOfflineModeErr when the user leaves the screen.
        /// </summary>
        readonly MainFlow.DialogDelegate _delegate;
        readonly Helpers.FontStyle _fontStyle;
        /// <summary>
        /// Written on the background task and read on the UI thread. The tick and the button clicks
        /// only run after Invoke(StartSpinnerTimer), which follows the write.
        /// </summary>
        UnzipResult _unzipResponse;
        bool _unzipping;
        /// <summary>
        /// Must be set before ShowLoadOfflineMode. A value other than Enable or Disable does
        /// nothing here or in the timer tick, and leaves the screen unchanged.
        /// </summary>
        public OfflineHandlingMode mode;

        public LoadOfflineMode(MainFlow.DialogDelegate offlineModeDelegate, Helpers.FontStyle fontStyle)
        {
            InitializeComponent();
            _delegate = offlineModeDelegate;
            _fontStyle = fontStyle;
        }
        internal void ShowLoadOfflineMode()
        {
            StartProcessing();
        }
        private void StartProcessing()
        {
            switch (mode)
            {
                case OfflineHandlingMode.Enable:
                    Logger.LogMessage("LOM - loaded for enable", LogType.LogFile);
                    SetSimpleInfoMessage(Resources.EnablingOfflineMode_Info);
                    titleHeaderLabel.Text = Resources.EnablingOfflineMode_Title;
                    UnzipFile();
                    break;
                case OfflineHandlingMode.Disable:
                    Logger.LogMessage("LOM - loaded for disable", LogType.LogFile);
                    SetSimpleInfoMessage(Resources.DisablingOfflineMode_Info);
                    titleHeaderLabel.Text = Resources.DisablingOfflineMode_Title;
                    DisableOfflineMode();
                    break;
            }
        }

        /// <summary>
        /// These fonts replace the ones set in the designer, so size or style changes belong here.
        /// </summary>
        private void LoadOfflineMode_Load(object sender, EventArgs e)
        {
            _fontStyle.AllocateFontToControl(titleHeaderLabel, 20, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(infoTextLabel, 14, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
 
            _fontStyle.AllocateFontToControl(instalationButton, 12, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(cancelUpdateButton, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
        }

        private void UnzipFile()
        {
            Logger.LogMessage("LOM - unzip", LogType.LogFile);
            // The result goes back to Success for each new attempt, including retries started from
            // the file picker.
            ResetUnzipStatus();
            ShowLoadingState();
            _unzipping = true;
            Task.Run(() =>
            {
                Logger.LogMessage("LOM - unzip task", LogType.LogFile);
                _unzipping = true;
                _unzipResponse = OfflineModeHandler.Unzip();
                Logger.LogMessage("LOM - unzip finish", LogType.LogFile);
                // Invoke runs StartSpinnerTimer on the UI thread, because the WinForms timer and
                // the controls belong to that thread. The task waits here until the call returns.
                Invoke(new MethodInvoker(StartSpinnerTimer));
                _unzipping = false;
            });
        }
        private void DisableOfflineMode()
        {
            ShowLoadingState();

            Task.Run(() =>
            {
                OfflineModeHandler.DisableOfflineMode();
                // The disable call returns no result, so Success is set here; this makes the later
                // button click report LoadOfflineModeOk.
                _unzipResponse = UnzipResult.Success;

                Invoke(new MethodInvoker(StartSpinnerTimer));
            });
        }
        private void ResetUnzipStatus()
        {
            _unzipResponse = UnzipResult.Success;
        }
        private void FailedToUnzip()
        {
            _delegate((int)MainFlow.DialogResults.LoadOfflineModeErr);
        }

        private void UnzipSuccesfull()
        {
            _delegate((int)MainFlow.DialogResults.LoadOfflineModeOk);
        }
        /// <summary>
        /// Both buttons are hidden while work runs, so no click can read a result that isn't
        /// written yet.
        /// </summary>
        private void ShowLoadingState()
        {
            instalationButton.Hide();
            cancelUpdateButton.Hide();
            spinnerPictureBox.Show();
        }

        /// <summary>
        /// The timer starts only after the work finishes. The spinner therefore stays up for the
        /// work time plus the 2000 ms interval: a 500 ms unzip shows it for about 2.5 s.
        /// </summary>
        private void StartSpinnerTimer()
        {
            unzipMinimumTimer.Start();
            ShowLoadingState();
        }

        private void UnzippingMinTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick fire once per start.
            unzipMinimumTimer.Stop();
            spinnerPictureBox.Show();
            instalationButton.Hide();
            cancelUpdateButton.Hide();
            switch (mode)
            {
                case OfflineHandlingMode.Enable:
                    CheckIfUnzipOk();
                    break;
                case OfflineHandlingMode.Disable:
                    ShowDisableStatusSuccess();
                    break;
            }
            StopSpinner();
        }

        private void CheckIfUnzipOk()
        {
            // UpdateOfflineStatus is signalled before the result text and buttons are set up, for
            // every result.
            _delegate((int)MainFlow.DialogResults.UpdateOfflineStatus);
            // Success offers only the continue button. LowerVersion and Failure offer retry and
            // cancel, and they differ only in the message. Any other value leaves both buttons
            // hidden.
            switch (_unzipResponse)
            {
                case UnzipResult.Success:
                    SetSimpleInfoMessage(Resources.EnablingOfflineMode_Done);
                    cancelUpdateButton.Hide();
                    instalationButton.Show();
                    instalationButton.Text = Resources.EnablingOfflineMode_Continue;
                    break;
                case UnzipResult.LowerVersion:
                    SetSimpleInfoMessage(Resources.EnablingOfflineMode_LowerVersion);
                    cancelUpdateButton.Show();
                    instalationButton.Show();
                    instalationButton.Text = Resources.EnablingOfflineMode_TryAgain;
                    cancelUpdateButton.Text = Resources.EnablingOfflineMode_Cancel;
                    break;
                case UnzipResult.Failure:
                    SetErrorDescriptionInfo();
                    cancelUpdateButton.Show();
                    instalationButton.Show();
                    instalationButton.Text = Resources.EnablingOfflineMode_TryAgain;
                    cancelUpdateButton.Text = Resources.EnablingOfflineMode_Cancel;
                    break;
            }
        }
        /// <summary>
        /// The disable path has no failure display; it always ends with the done message and a
        /// continue button.
        /// </summary>
        private void ShowDisableStatusSuccess()
        {
            _delegate((int)MainFlow.DialogResults.UpdateOfflineStatus);
            SetSimpleInfoMessage(Resources.DisablingOfflineMode_Done);
            cancelUpdateButton.Hide();
            instalationButton.Show();
            instalationButton.Text = Resources.EnablingOfflineMode_Continue;
        }

        private void StopSpinner()
        {
            unzipMinimumTimer.Stop();
            spinnerPictureBox.Hide();
        }

        private void CancelUpdateButtonLabel_Click(object sender, EventArgs e)
        {
            // Cancel stops the spinner and timer and reports LoadOfflineModeErr.
            StopSpinner(); 
            FailedToUnzip();
        }

        private void InstallationButton_Click(object sender, EventArgs e)
        {
            StopSpinner();
            // A Success result, which is always the case after disabling, reports
            // LoadOfflineModeOk. Otherwise the button reads "try again" and opens the file picker
            // instead.
            if (_unzipResponse == UnzipResult.Success)
            {
                UnzipSuccesfull();
            }
            else
            {
                ShowOpenFileDialogue();
            }
        }
        private void ShowOpenFileDialogue()
        {
            string filePath = string.Empty;
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                string archiveExtension = Constants.OfflineModeFileExtension;
                fileDialog.Filter = $@"bfp files (*.{archiveExtension})|*.{archiveExtension}";
                fileDialog.FilterIndex = 2;
                fileDialog.RestoreDirectory = true;

                // Closing the picker without choosing a file leaves the result screen and its
                // buttons as they are.
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    filePath = fileDialog.FileName;
                    LoadOfflineFile(filePath);
                }
            }
        }

        private void LoadOfflineFile(string path)
        {
            Logger.LogMessage("LOM: file has been uploaded for offline mode: " + path, LogType.LogFile);
            OfflineModeHandler.NewArchivePath = path;
            // A new archive always goes through the Enable flow, even if the control was in
            // Disable mode.
            mode = OfflineHandlingMode.Enable;
            StartProcessing();
        }
        private void SetSimpleInfoMessage(string message)
        {
            // Links from an earlier error message are dropped, since their start positions would
            // not match the new text.
            infoTextLabel.Links.Clear();
            infoTextLabel.LinkBehavior = LinkBehavior.NeverUnderline;
            infoTextLabel.Text = message;
        }
        private void SetErrorDescriptionInfo()
        {
            infoTextLabel.Links.Clear();
            infoTextLabel.Name = "Error description";
            infoTextLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;

            string messagePart1 = Resources.EnablingOfflineMode_GeneralError;
            // Each piece is on its own line. The log folder and support values are also used as
            // link texts below, so they must appear in this string unchanged.
            string messagePart1and2and3 = messagePart1 + '\n' + Logger.LogsFolderPath + '\n' + Resources.UpdateProcess_FailedGeneralDescription2 + '\n' + Constants.SyrorixSupportUrl + "\n\n" + Resources.UpdateProcess_FailedGeneralDescription3;
            infoTextLabel.Text = messagePart1and2and3;
            
            infoTextLabel.LinkColor = Color.Black;
            infoTextLabel.ActiveLinkColor = Color.Blue;
            // Removing the handler before adding it keeps one subscription when repeated failures
            // call this method again.
            infoTextLabel.LinkClicked -= new LinkLabelLinkClickedEventHandler(errorLink_Clicked);
            infoTextLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(errorLink_Clicked);

            string[] links = new string[]
            {
                Logger.LogsFolderPath,
                Constants.SyrorixSupportUrl
            };

            // Links are added in array order, so index 0 is the log folder and index 1 is the
            // support address; errorLink_Clicked depends on that order. IndexOf uses the first
            // match in the text.
            foreach (string link in links)
            {
                infoTextLabel.Links.Add(messagePart1and2and3.IndexOf(link), link.Length);
            }
        }

        private void errorLink_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            e.Link.Visited = true;
            try
            {
                // The link's position in the collection decides the action, not its text.
                switch (infoTextLabel.Links.IndexOf(e.Link))
                {
                    case 0:
                        Process.Start("explorer.exe", Logger.LogsFolderPath);
                        break;
                    case 1:
                        // The support constant is used as the mail address, and the subject is
                        // added as a query parameter.
                        Process.Start("mailto:" + Constants.SyrorixSupportUrl + "?Subject=Update Hub - Failed to Set to Offline mode");
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure to start explorer or the mail handler is only logged; the screen stays
                // as it is.
                Logger.LogMessage($"failed to start process for {e.Link?.ToString()}. error: {ex}", LogType.LogFile);
            }
        }
    }
}
