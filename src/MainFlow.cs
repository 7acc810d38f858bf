/*
 * Drives the firmware-update wizard by showing one screen at a time inside a single hosting panel.
 * Screens report back through four callbacks, each passing an int that is cast to DialogResults. A
 * one-second device poll also changes screens. The callbacks and the poll share the latest
 * ProductDetails, the selected pid and a DFU retry counter, and they switch screens through the
 * Start* methods, which clear the panel and inflate the next screen. The poll runs off the UI
 * thread, so every UI change goes through the hosting window's Invoke. StartFlow must run first;
 * it blocks in Application.Run until the window closes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware;
using AlnoRel.UserControls;

namespace AlnoRel
{
    /// <summary>
    /// Owns every screen and the polling timer. The poll thread and the UI callbacks both read and
    /// write the same fields, with no lock in between.
    /// </summary>
    public class MainFlow
    {
        public delegate void DialogDelegate(int ret);

        /// <summary>
        /// The codes the screens send to the callbacks below, each one Constants' screen or event
        /// code.
        /// </summary>
        public enum DialogResults
        {
            ChooseDeviceAventho = Constants.StartDialogAventhoClick,
            ChooseDeviceAmiron = Constants.StartDialogAmironClick,
            ChooseDeviceXelento = Constants.StartDialogXelentoClick,
            ChooseDeviceAerworxUsbC = Constants.StartDialogLagoonClick,
            ChooseDevicePhonum = Constants.StartDialogPhonumClick,
            ChooseDeviceSpaceUsb = Constants.StartDialogSpaceClick,
            ChooseDeviceSpaceUsbPro = Constants.StartDialogSpaceProClick,
            ChooseDeviceSpaceDongle = Constants.StartDialogSpaceDongleClick,
            ChooseDevicemmx200 = Constants.StartDialogMMX200Click,
            ChooseDevicemmx170 = Constants.StartDialogMMX170Click,
            ChooseDeviceLadioluxDongle = Constants.StartDialogLLDongleClick,
            ChooseDevicePhonum2 = Constants.StartPhonumStep2,
            ChooseDfuConnectDeviceSpaceUsb = Constants.StartSpaceStep2,
            ChooseDfuConnectDeviceSpaceUsbPro = Constants.StartSpaceProStep2,
            ChooseDfuConnectDevicemmx200 = Constants.StartMMX200Step2,
            ChooseDfuConnectDevicemmx170 = Constants.StartMMX170Step2,
            NavigateToNextPage = Constants.HomeScreen,
            NavigateToAboutPage = Constants.AboutScreen,
            NavigateToOfflineModeView = Constants.LoadOfflineFiles,
            OfflineModeDisabled = Constants.DisableOfflineMode,
            LoadOfflineModeOk = Constants.OfflineModeLoaded,
            LoadOfflineModeErr = Constants.OfflineModeNotLoaded,
            UpdateOfflineStatus = Constants.OfflineModeStatusChanged,
            ContinueInstallation = Constants.StartUpdateProcessForByrdLagoonPhonum,
            /// <summary>
            /// Has the same numeric value as DeviceNotConnected. The two never meet in one switch:
            /// FirmwareUpdateCallBack treats this code as "go to the DFU connect page", and
            /// UpdateProcessCallBack treats it as a disconnect.
            /// </summary>
            ContinueInstallationDfuConnected = Constants.DeviceInfoConnectDfuHeadphone,
            FirmwareUpdateNetworkIssue = Constants.NetworkIssueFromFirmwareUpdate,
            LoadOfflineMode = Constants.OfflineModeIssueFromFirmwareUpdate,
            ContinueInstallationFromReleaseNotes = Constants.UpdateUcInstall,
            CancelInstallation = Constants.UpdateUcCancel,
            /// <summary>
            /// FirmwareUpdateCallBack and UpdateProcessCallBack both handle this code, and each
            /// reacts differently, depending on which screen raised it.
            /// </summary>
            UpdateInfoNetworkIssue = Constants.NetworkIssueFromUpdateProcess,
            DeviceNotConnected = Constants.DeviceInfoConnectDfuHeadphone,
            RetryUpdateProcess = Constants.UpdateProcessRetry,
            FwFailureCallback = Constants.UpdateProcessFailure,
            StartUpdateProcessCallback = Constants.UpdateProcessStarted,
            /// <summary>
            /// The only code given as a literal instead of a Constants value. UpdateProcessCallBack
            /// handles it the same way as UpdateInfoNetworkIssue.
            /// </summary>
            UpdateProcessNetworkIssue = 23
        }

        //controls
        HostingWindow _hostingWindow;
        /// <summary>
        /// The about screen and the step-2 connect screen are not removed by CleanUpControls. Once
        /// added, they stay in the panel and are only covered by later screens.
        /// </summary>
        AlnoRel.UserControls.About _aboutScreen;
        AlnoRel.UserControls.HomeScreen _homeScreen;
        AlnoRel.UserControls.DeviceInfoConnect _deviceInfoConnect;
        AlnoRel.UserControls.DeviceInfoConnectStep2 _deviceInfoConnectStep2;
        AlnoRel.UserControls.DeviceInfoSetDfuMode _deviceInfoSetDfuMode;
        AlnoRel.UserControls.FirmwareUpdate _firmwareUpdate;
        AlnoRel.UserControls.UpdateInfo _updateInfo;
        AlnoRel.UserControls.UpdateProcess _updateProcess;
        private ErrorHandler _errorHandler;
        AlnoRel.UserControls.LoadOfflineMode _offlineModeLoader;

        /// <summary>
        /// Runs with AutoReset false, so it fires once per start. Each tick must start it
        /// again or polling stops.
        /// </summary>
        static System.Timers.Timer _timerCheckDevice;
        /// <summary>
        /// Counts polls since a reboot into DFU was requested. CheckDfuConnection(true) gives up at
        /// 10, and the Start* methods for the DFU screens reset it to 0.
        /// </summary>
        int _dfuCheckCount = 0;
        /// <summary>
        /// Result of the latest CheckDeviceConnection call. It is overwritten by the timer thread
        /// and by several callbacks, and may be null; most reads use ?. for that reason.
        /// </summary>
        ProductDetails _productDetails;
        /// <summary>
        /// Set by StopTimerTick and cleared by StartTimerTick. The next tick reads it and does not
        /// re-arm the timer, so a stop only takes effect one tick later.
        /// </summary>
        bool _stopCheckDeviceConnection = false;
        static bool _isDownloadTestMode = false;
        /// <summary>
        /// Pid of the device the poll should look for, where 0 means any device. Tile choices set
        /// it, CheckDfuConnection switches it to the DFU pid after a reboot request, and going back
        /// home resets it.
        /// </summary>
        private int m_pid = 0;

        /// <summary>
        /// Order matters. The hosting window and home screen must exist before the other screens,
        /// because those register callbacks into this object and FindTopControl reads the panel.
        /// RunApp comes last because it blocks until the window closes.
        /// </summary>
        public void StartFlow()
        {
            // One FontStyle instance is passed to every screen and the message box.
            FontStyle style = new FontStyle();
            InitializeAndShowHomeScreen(style);           
            CheckDownloadTestMode();
            LoadUpdates();
            InitializeUserControls(style);
            RunApp();
        }

        public static bool IsDownloadTestModeActive()
        {
            return _isDownloadTestMode;
        }

        public static void SetDownloadTestModeActive()
        {
            _isDownloadTestMode = true;
            Constants.ServerRoot = Constants.ServerRootTestServer;
            Constants.ServerUserName = Constants.ServerUserNameTestServer;
            Constants.ServerPassword = Constants.ServerPasswordTestServer;
        }

        /// <summary>
        /// Only outside offline mode, and only when the app setting "DownloadTestMode" equals
        /// exactly "1", are the server root, user name and password switched to their test-server
        /// values. Any other value, or a missing setting, leaves them unchanged.
        /// </summary>
        private void CheckDownloadTestMode()
        {
            if(!OfflineModeHandler.isOfflineMode)
            {
                string downloadTestMode = ConfigurationManager.AppSettings.Get("DownloadTestMode");
                //Activate internal download testserver
                if(downloadTestMode != null && downloadTestMode == "1")
                {
                    SetDownloadTestModeActive();
                }
            }
        }

        /// <summary>
        /// Leftover log and update files are cleared before the window opens and again after it
        /// closes. One poll with pid 0 seeds _productDetails before the timer starts, so the first
        /// callbacks already see a device count.
        /// </summary>
        private void RunApp()
        {
            AlnoRel.UpdateFirmware.UpdateProcess.CleanUpLogAndUpdateFiles();

            _productDetails = AlnoRel.UpdateFirmware.UpdateProcess.CheckDeviceConnection(0);
            CreateConnectionTimer();
            // Blocks on the UI thread until the hosting window closes. Timer ticks run on other
            // threads while this call is active.
            Application.Run(_hostingWindow);
            AlnoRel.UpdateFirmware.UpdateProcess.CleanUpLogAndUpdateFiles();
            Application.Exit();
        }
        public void LoadUpdates()
        {
            UpdateStorage.LoadUpdates();
        }
        #region "create userControls"
        /// <summary>
        /// Creates the hosting window and error handler first, then docks the home screen to fill
        /// the panel so it is the first visible screen. The screen callbacks all route back into
        /// StartDialogCallback.
        /// </summary>
        void InitializeAndShowHomeScreen(FontStyle fontStyle)
        {
            //mainwindow with banner
            _hostingWindow = new HostingWindow(StartDialogCallback, fontStyle);
            // Each time the window is activated, any visible error dialog is raised above it and
            // the offline banner is refreshed.
            _hostingWindow.Activated += _hostingWindow_Activated;
            //create screens
            _errorHandler = new ErrorHandler(new AlnoRel.Helpers.CustomMessageBox(fontStyle), _hostingWindow);
            _aboutScreen = new AlnoRel.UserControls.About();

            _homeScreen = new AlnoRel.UserControls.HomeScreen(StartDialogCallback, fontStyle); 

            //add to hostingpanel
            _hostingWindow.hostingPanel.Controls.Add(_homeScreen);
            _homeScreen.Dock = DockStyle.Fill;
            _homeScreen.BringToFront();
        }
        /// <summary>
        /// These screens are created but not added to the panel. InflatePanel and
        /// InflatePanelWithoutDelegate add each one the first time it is shown.
        /// </summary>
        void InitializeUserControls(FontStyle fontStyle)
        {
            _deviceInfoSetDfuMode = new AlnoRel.UserControls.DeviceInfoSetDfuMode(fontStyle);
            _deviceInfoConnect = new AlnoRel.UserControls.DeviceInfoConnect(StartDialogCallback, fontStyle);
            _deviceInfoConnectStep2 = new AlnoRel.UserControls.DeviceInfoConnectStep2(fontStyle);
            _firmwareUpdate = new AlnoRel.UserControls.FirmwareUpdate(FirmwareUpdateCallBack, fontStyle);
            _updateInfo = new AlnoRel.UserControls.UpdateInfo(FirmwareUpdateCallBack, fontStyle);
            _updateProcess = new AlnoRel.UserControls.UpdateProcess(UpdateProcessCallBack, fontStyle);
            _offlineModeLoader = new AlnoRel.UserControls.LoadOfflineMode(LoadOfflineModeCallBack, fontStyle);
        }

        #endregion
        /// <summary>
        /// UpdateOfflineModeStatus goes through Invoke, so this handler is safe to run on the UI
        /// thread that raises Activated.
        /// </summary>
        void _hostingWindow_Activated(object sender, EventArgs e)
        {
            if(_errorHandler != null)
            {
                _errorHandler.BringToFrontIfVisible();
            }
            UpdateOfflineModeStatus();
        }

        /// <summary>
        /// One-shot timer with a 1000 ms interval. Because AutoReset is false, each tick fires
        /// once, and OnTimerCheckDevice or HandleDeviceNotConnected must call Start again for
        /// polling to continue. With no SynchronizingObject set, Elapsed runs on a thread-pool
        /// thread.
        /// </summary>
        private void CreateConnectionTimer()
        {
            _timerCheckDevice = new System.Timers.Timer()
            {
                Interval = 1000,
            };
            _timerCheckDevice.Elapsed += OnTimerCheckDevice;
            _timerCheckDevice.AutoReset = false;
            _timerCheckDevice.Enabled = true;
        }

        /// <summary>
        /// Clears the stop flag before starting, so a tick already queued does not stop polling
        /// again. Calling Start while the timer is already running just restarts its interval.
        /// </summary>
        private void StartTimerTick()
        {
            _stopCheckDeviceConnection = false;
            _timerCheckDevice.Start();
        }

        /// <summary>
        /// Does not touch the timer itself. The next tick sees the flag and returns without
        /// re-arming.
        /// </summary>
        private void StopTimerTick()
        {
            _stopCheckDeviceConnection = true;
        }

        /// <summary>
        /// Runs only when the last poll saw more than one device. It narrows the poll to the chosen
        /// pid, then runs the same screen decisions as OnTimerCheckDevice once, right away, instead
        /// of waiting for the next tick. With a single device or none, nothing happens.
        /// </summary>
        private void ShowUpdateDialogs(int pid)
        {
            //Check if there is more ore 1 device connected
            if (_productDetails?.numberConnectedDevices > 1)
            {
                
                // Old log files are removed before the device is re-queried for the chosen pid.
                UpdateFirmware.UpdateProcess.CleanUpLogFiles();
                
                // Clearing the device first means a failed lookup leaves Device.Inst with whatever
                // SetDevice(null) sets, instead of the earlier device.
                Device.Inst.SetDevice(null);
                m_pid = pid;
                // m_pid is stored so later ticks keep asking for this same device instead of any
                // device.
                _productDetails = AlnoRel.UpdateFirmware.UpdateProcess.CheckDeviceConnection(pid);
                Device.Inst.SetDevice(_productDetails);

                // set numberConnectedDevices for restore hw button, after deleting all download files and create new bin and log file
                // With no product details the count becomes 0.
                HostingWindow.numberConnectedDevices = _productDetails?.numberConnectedDevices ?? 0;

                Control topControl = FindTopControl();
                // While the offline loader is showing, device changes must not replace it.
                if (topControl == _offlineModeLoader)
                {
                    return;
                }

                // No device is treated as a disconnect only on screens where a device is expected.
                // The home screen, the set-DFU screen and update info waiting for DFU are
                // excluded, because there a missing device is a normal state.
                if (_productDetails?.ConnectedDevice == null && (topControl != _homeScreen && topControl != _deviceInfoSetDfuMode && !IsReadyForUpdateWithDfuConnection(topControl)))
                {
                    Logger.LogMessage("MF - device disconnected timer", LogType.LogFile);

                    HandleDeviceNotConnected(topControl);

                    return;
                }

                // A named device seen from one of the entry screens jumps straight to the firmware
                // screen. Unlike StartFirmwareUc, this path neither calls SetDevice again nor
                // restarts the timer; the callers call StartTimerTick right after.
                if (!String.IsNullOrEmpty(Device.Inst.Name))
                {
                    if (topControl == _homeScreen ||
                        topControl == _aboutScreen ||
                        topControl == _deviceInfoConnect ||
                        topControl == _deviceInfoConnectStep2)
                    {
                        if (topControl != _firmwareUpdate)
                        {
                            CleanUpControls();
                            _hostingWindow.Invoke((MethodInvoker)delegate
                            {
                                _hostingWindow.SetBackButtonVisible(false);
                                _hostingWindow.SetAboutButtonVisible(false);
                            });
                            InflatePanel(_firmwareUpdate, () => _firmwareUpdate.ShowFirmwareUc());
                            return;
                        }
                    }
                }

                //Check if device needs to be put into dfu
                if (topControl == _deviceInfoSetDfuMode)
                {
                    if (CheckDfuConnection())
                    {
                        StartUpdateUc();
                    }
                }

                //If in updateinfo and waiting for dfu connection we need to start the dfu counter
                if (IsReadyForUpdateWithDfuConnection(topControl))
                {
                    if (CheckDfuConnection(true))
                    {
                        _updateInfo.DeviceInDfu();
                    }
                }
            }
        }
        /// <summary>
        /// Handles codes from the home screen, the connect screens and the hosting window's
        /// buttons. For a device tile, the choice depends on the device count from the last poll.
        /// With more than one device, polling narrows to that tile's pid. Otherwise the connect
        /// instructions are shown, with the picture matching the product name string.
        /// </summary>
        private void StartDialogCallback(int ret)
        {
            switch ((DialogResults)ret)
            {
                #region "ChooseDevices"
                case DialogResults.ChooseDeviceAmiron:
                    // Example: with two devices on the last poll, clicking the Amiron tile calls
                    // ShowUpdateDialogs(AMIRON_PID) and restarts polling. With one or none, the
                    // "Amiron wireless" instructions appear.
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.AMIRON_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("Amiron wireless");                   
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDeviceAventho:
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.AVENTHO_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("Aventho wireless");
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDeviceXelento:
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.XELENTO_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("Xelento wireless");
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDeviceAerworxUsbC:
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.LAGOON_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("Lagoon ANC");
                        StartDeviceInfoConnect();
                    }
                    break;
                // Phonum has extra handling when several devices are connected and the current
                // device is neither the Phonum pid nor its DFU pid. In that case the pid comes
                // from the home screen's Phonum tile tag, where -1 means none was found.
                case DialogResults.ChooseDevicePhonum:
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        //user wants to update the phonum and finds the multiple connected devices popup
                        if (_productDetails?.ConnectedDevice.Pid != Constants.PHONUM_PID && _productDetails?.ConnectedDevice.Pid != Constants.PHONUM_DFU_PID)
                        {
                            int btnPid = _homeScreen.GetPhonumBtnTag();
                            
                            //user clicked tile och pid was found
                            if (btnPid != -1)
                            {
                                // The tile pid becomes the poll target, and the device is
                                // re-queried for it right away.
                                m_pid = btnPid;

                                Device.Inst.SetDevice(null);
                                _productDetails = AlnoRel.UpdateFirmware.UpdateProcess.CheckDeviceConnection(btnPid);
                                Device.Inst.SetDevice(_productDetails);

                                // Only when the tile pid is the Phonum DFU pid does this path go
                                // on to the firmware screen. For any other found pid it only
                                // stores the pid and reloads the device: the screen stays the same
                                // and polling is not restarted here.
                                if (btnPid == Constants.PHONUM_DFU_PID)
                                {
                                    // FindTopControl is evaluated again for each comparison here,
                                    // and the rules match ShowUpdateDialogs: stay put under the
                                    // offline loader, otherwise jump to firmware from an entry
                                    // screen.
                                    if (FindTopControl() == _offlineModeLoader)
                                    {
                                        break;
                                    }

                                    if (!String.IsNullOrEmpty(Device.Inst.Name))
                                    {
                                        if (FindTopControl() == _homeScreen ||
                                            FindTopControl() == _aboutScreen ||
                                            FindTopControl() == _deviceInfoConnect ||
                                            FindTopControl() == _deviceInfoConnectStep2)
                                        {
                                            if (FindTopControl() != _firmwareUpdate)
                                            {
                                                StartFirmwareUc();
                                            }
                                        }
                                    }
                                }
                            }
                            //pid was not found we show the popup
                            else
                            {
                                ShowUpdateDialogs(Constants.PHONUM_PID);
                                StartTimerTick();
                            }
                        }
                        //phonum not found in multiple connected devices
                        else
                        {
                            ShowUpdateDialogs(Constants.PHONUM_PID);
                            StartTimerTick();
                        }
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("Phonum");
                        StartDeviceInfoConnect();
                    }
                    break;
                // Unlike the Space and MMX step-2 choices below, this one leaves m_pid unchanged.
                case DialogResults.ChooseDevicePhonum2:
                    _deviceInfoConnectStep2.UpdateImage("Phonum");
                    StartDeviceInfoConnectStep2();
                    break;
                case DialogResults.ChooseDeviceSpaceUsb: //Space Usb
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.SPACE_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("SPACE");
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDeviceSpaceUsbPro: //Space Usb Pro
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.SPACE_PRO_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("SPACE PRO");
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDevicemmx200: //mmx200
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.MMX200_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("MMX 200");
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDevicemmx170: //mmx170
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.MMX170_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("MMX 170");
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDeviceSpaceDongle: //gh3_spaceDongle
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.SPACEDongle_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("SPACEDongle");
                        StartDeviceInfoConnect();
                    }
                    break;
                case DialogResults.ChooseDeviceLadioluxDongle: // Ladiolux Dongle support
                    if (_productDetails?.numberConnectedDevices > 1)
                    {
                        ShowUpdateDialogs(Constants.LLDongle_PID);
                        StartTimerTick();
                    }
                    else
                    {
                        _deviceInfoConnect.UpdateImage("LL Dongle");
                        StartDeviceInfoConnect();
                    }
                    break;
                #endregion
                #region "dfu connect"
                // These choices set m_pid before the step-2 instructions appear, so the following
                // polls look only for that product.
                case DialogResults.ChooseDfuConnectDeviceSpaceUsb:
                    m_pid = Constants.SPACE_PID;
                    _deviceInfoConnectStep2.UpdateImage("SPACE");
                    StartDeviceInfoConnectStep2();
                    break;
                case DialogResults.ChooseDfuConnectDeviceSpaceUsbPro:
                    m_pid = Constants.SPACE_PRO_PID;
                    _deviceInfoConnectStep2.UpdateImage("SPACE PRO");
                    StartDeviceInfoConnectStep2();
                    break;
                case DialogResults.ChooseDfuConnectDevicemmx200:
                    m_pid = Constants.MMX200_PID;
                    _deviceInfoConnectStep2.UpdateImage("MMX 200");
                    StartDeviceInfoConnectStep2();
                    break;
                case DialogResults.ChooseDfuConnectDevicemmx170:
                    m_pid = Constants.MMX170_PID;
                    _deviceInfoConnectStep2.UpdateImage("MMX 170");
                    StartDeviceInfoConnectStep2();
                    break;
                #endregion

                #region "Navigation"
                // Also serves as the back action. From step 2 it returns to step 1, reapplying the
                // picture step 1 already shows; any name not listed falls back to "Phonum". From
                // anywhere else it resets to a fresh home screen.
                case DialogResults.NavigateToNextPage:
                    if (FindTopControl() == _deviceInfoConnectStep2)
                    {
                        if (_deviceInfoConnect.GetDisplayedDeviceType() == "SPACE")
                        {
                            _deviceInfoConnect.UpdateImage("SPACE");
                        }
                        else if (_deviceInfoConnect.GetDisplayedDeviceType() == "SPACE PRO")
                        {
                            _deviceInfoConnect.UpdateImage("SPACE PRO");
                        }
                        else if (_deviceInfoConnect.GetDisplayedDeviceType() == "SPACEDongle")
                        {
                            _deviceInfoConnect.UpdateImage("SPACEDongle");
                        }
                        else if (_deviceInfoConnect.GetDisplayedDeviceType() == "MMX 200")
                        {
                            _deviceInfoConnect.UpdateImage("MMX 200");
                        }
                        else if (_deviceInfoConnect.GetDisplayedDeviceType() == "MMX 170")
                        {
                            _deviceInfoConnect.UpdateImage("MMX 170");
                        }
                        else if (_deviceInfoConnect.GetDisplayedDeviceType() == "LL Dongle") // Ladiolux Dongle support
                        {
                            _deviceInfoConnect.UpdateImage("LL Dongle");
                        }
                        else
                        {
                            _deviceInfoConnect.UpdateImage("Phonum");
                        }
                        StartDeviceInfoConnect();
                    }
                    else
                    {
                        // The stop flag covers the reset work below; StartTimerTick clears it
                        // again before the home screen is shown.
                        StopTimerTick();
                        //Set correct connection Info
                        if (_productDetails != null)
                        {
                            // Tiles are coloured from the pid list of the last poll, or reset when
                            // there was no poll result.
                            _homeScreen.SetBtnBackgroundColor(_productDetails.pidListConnectedDevices);
                        }

                        else
                        {
                            _homeScreen.ResetBtnBackgroundColor();
                        }
                        // Forgets the chosen device and pid and clears the shared device count, so
                        // the next poll looks for any device again.
                        Device.Inst.SetDevice(null);
                        m_pid = 0;

                        // reset numberConnectedDevices, cleanup Logand Updatefiles
                        HostingWindow.numberConnectedDevices = 0;
                        UpdateFirmware.UpdateProcess.CleanUpLogAndUpdateFiles();
                        // Re-polls with pid 0 after the file cleanup, so Device.Inst reflects what
                        // is connected now.
                        _productDetails = AlnoRel.UpdateFirmware.UpdateProcess.CheckDeviceConnection(0);
                        Device.Inst.SetDevice(_productDetails);

                        StartTimerTick();
                        StartHomeScreen();
                    }
                    break;
                case DialogResults.NavigateToAboutPage:
                    StartAboutScreen();
                    break;
                // Polling stays stopped while the offline loader runs. LoadOfflineModeCallBack
                // restarts it when the loader reports a result.
                case DialogResults.NavigateToOfflineModeView:
                    StopTimerTick();
                    StartOfflineModeHandling(OfflineHandlingMode.Enable);
                    break;
                case DialogResults.OfflineModeDisabled:
                    StopTimerTick();
                    StartOfflineModeHandling(OfflineHandlingMode.Disable);
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Handles codes from the update-process screen. These codes decide whether polling resumes
        /// and whether the update restarts after an error.
        /// </summary>
        private void UpdateProcessCallBack(int ret)
        {
            switch ((DialogResults)ret)
            {
                // A retry clears the logs, re-polls for any device and stops polling, then shows
                // the update-process screen again, which starts the update.
                case DialogResults.RetryUpdateProcess:
                    Logger.LogMessage("MF - retry update process", LogType.LogFile);
                    UpdateFirmware.UpdateProcess.CleanUpLogFiles();
                    _productDetails = AlnoRel.UpdateFirmware.UpdateProcess.CheckDeviceConnection(0);
                    Device.Inst.SetDevice(_productDetails);
                    StopTimerTick();
                    StartUpdateProcessUc();
                    break;
                //Start updateinfo callback method. Device needs to be rebooted into dfu mode
                case DialogResults.DeviceNotConnected:
                    Logger.LogMessage("MF - device disconnected UC", LogType.LogFile);

                    StartDeviceErrorHandling();
                    Device.Inst.Name = "";
                    StartTimerTick();
                    break;
                case DialogResults.FwFailureCallback:
                    Logger.LogMessage("MF - failure update", LogType.LogFile);
                    StartTimerTick();
                    break;
                // Acts only while the update-process screen is in front. The no-internet message
                // appears only when the device still answers and Windows reports no network; every
                // other case gets the generic network error. Either way, the update then restarts
                // in retry mode on the UI thread.
                case DialogResults.UpdateProcessNetworkIssue:
                case DialogResults.UpdateInfoNetworkIssue:
                    Logger.LogMessage("MF - network issue", LogType.LogFile);
                    //get current ucontrol if its the firmware update then we start the update flow without saving the firmwareDetails
                    if(FindTopControl() != _updateProcess)
                    {
                        //Do nothing just close the dialog
                    }
                    else
                    {
                        //Check if there is no device connected and no network connection
                        if (UpdateFirmware.UpdateProcess.IsDeviceConnectionAlive(m_pid) && !NetworkInterface.GetIsNetworkAvailable())
                        {
                            StartNetworkNoInternetHandling();
                        }
                        else
                        {
                            StartNetworkErrorHandling();
                        }
                        if (FindTopControl() == _updateProcess)
                        {
                            _updateProcess.RetryFlow = true;
                            _updateProcess.Invoke((MethodInvoker)_updateProcess.StartUpdateProcess);
                        }
                    }
                    break;
                // Polling stops once the update starts, so screen switches from the poll cannot
                // interrupt it.
                case DialogResults.StartUpdateProcessCallback:
                    Logger.LogMessage("MF - update process start", LogType.LogFile);
                    StopTimerTick();
                    break;
            }
        }

        /// <summary>
        /// Handles codes from the firmware screen and update info (release notes). These codes
        /// choose between the two DFU paths, the start of the update and the network retries.
        /// </summary>
        private void FirmwareUpdateCallBack(int ret)
        {
            switch ((DialogResults)ret)
            {               
                //Start updateinfo callback method. Device needs to be rebooted into dfu mode
                case DialogResults.ContinueInstallation:
                    Logger.LogMessage("MF - firmware continue installation go to release notes", LogType.LogFile);
                    _updateInfo.NeedsDfu = true;
                    StartUpdateUc();
                    break;
                // NeedsDfu false sends the user to the set-DFU screen instead, and the poll there
                // moves on to update info once mode "dfu" is seen. That screen is inflated without
                // CleanUpControls.
                case DialogResults.ContinueInstallationDfuConnected:
                    Logger.LogMessage("MF - firmware continue installation go to connect dfu page", LogType.LogFile);
                    _updateInfo.NeedsDfu = false;
                    StartDeviceInfoSetDfuMode();
                    break;
                // In online mode, a live device with no network gets the no-internet message, but
                // the update process still starts afterwards.
                case DialogResults.ContinueInstallationFromReleaseNotes:
                    Logger.LogMessage("MF - release notes continue", LogType.LogFile);

                    if (OfflineModeHandler.isOfflineMode == false) 
                    {
                        //Check if there is no device connected and no network connection
                        if (UpdateFirmware.UpdateProcess.IsDeviceConnectionAlive(m_pid) && !NetworkInterface.GetIsNetworkAvailable())
                        {
                            StartNetworkNoInternetHandling();
                        }
                    }
                    StopTimerTick();
                    StartUpdateProcessUc();
                    break;
                // Returns home without restarting polling.
                case DialogResults.CancelInstallation:
                    Logger.LogMessage("MF - release notes canceled", LogType.LogFile);
                    StartHomeScreen();
                    break;
                //issue while downloading or checking for firmware updates for a product on the firmware server
                case DialogResults.FirmwareUpdateNetworkIssue:
                    Logger.LogMessage("MF - network issue from firmware check", LogType.LogFile);
                    //Check if there is no device connected and no network connection
                    if (UpdateFirmware.UpdateProcess.IsDeviceConnectionAlive(m_pid) && !NetworkInterface.GetIsNetworkAvailable())
                    {
                        //Do nothing just close the dialog
                        if(FindTopControl() != _firmwareUpdate)
                        {
                            break;
                        }
                        StartNetworkNoInternetHandling();
                    }
                    else
                    {
                        StartNetworkErrorHandling();
                    }

                    //retry network button
                    if (FindTopControl() == _firmwareUpdate)
                    {
                        _firmwareUpdate.LoadFirmwareJson();
                    }
                    break; 
                // Calls DisableOfflineMode, refreshes the banner, shows the offline-disabled
                // message, then reloads the firmware list if the firmware screen is still in
                // front.
                case DialogResults.LoadOfflineMode:
                    //switch to offline mode
                    OfflineModeHandler.DisableOfflineMode();
                    UpdateOfflineModeStatus();
                    ShowOfflineModeDisabledError();

                    //retry network button
                    if (FindTopControl() == _firmwareUpdate)
                    {
                        _firmwareUpdate.LoadFirmwareJson();
                    }
                    break;
                //error while downloading a firmware(product.bin) for a product on the firmware server
                case DialogResults.UpdateInfoNetworkIssue:
                    Logger.LogMessage("MF - network issue from release notes", LogType.LogFile);
                    //get current ucontrol if its the release notes then we can show release notes from cache
                    if (UpdateFirmware.UpdateProcess.IsDeviceConnectionAlive(m_pid) && !NetworkInterface.GetIsNetworkAvailable())
                    {
                        //Do nothing just close the dialog
                        if(FindTopControl() != _updateInfo)
                        {
                            break;
                        }
                        StartNetworkNoInternetHandling();
                    }
                    else
                    {
                        StartNetworkErrorHandling();
                    }
                    if (FindTopControl() == _updateInfo)
                    {
                        //we could not load product.bin and now can show release notes from cache
                        _updateInfo.LoadReleaseNotes();
                    }
                    break;                  
            }
        }

        /// <summary>
        /// Both loader results lead home and resume polling. A status change only refreshes the
        /// banner.
        /// </summary>
        private void LoadOfflineModeCallBack(int ret)
        {
            switch ((DialogResults)ret)
            {
                case DialogResults.LoadOfflineModeErr:
                case DialogResults.LoadOfflineModeOk:
                    StartHomeScreen();
                    StartTimerTick();
                    break;
                case DialogResults.UpdateOfflineStatus:
                    UpdateOfflineModeStatus();
                    break;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread once per second while armed. It re-queries the device, for
        /// m_pid or any device, and chooses a screen from the result and the screen in front. The
        /// exits at the stop flag, the multi-device case and the offline loader do not re-arm the
        /// timer. Each other path re-arms, either directly, through HandleDeviceNotConnected, or
        /// through StartFirmwareUc.
        /// </summary>
        private void OnTimerCheckDevice(Object sender, ElapsedEventArgs e)
        {
            if (_stopCheckDeviceConnection)
            {
                StopTimerTick();
                return;
            }

            //check if we are connecting a specific device over the home screen buttons
            if (m_pid != 0)
            {
                _productDetails = AlnoRel.UpdateFirmware.UpdateProcess.CheckDeviceConnection(m_pid);
            }
            else
            {
                _productDetails = AlnoRel.UpdateFirmware.UpdateProcess.CheckDeviceConnection(0);
            }

            //multiple devices connected
            if (_productDetails?.numberConnectedDevices > 1 && m_pid == 0)
            {
                _homeScreen.SetBtnBackgroundColor(_productDetails.pidListConnectedDevices);
                
                // set numberConnectedDevices for restore hw button., after deleting all download files and create new bin and log file
                HostingWindow.numberConnectedDevices = _productDetails?.numberConnectedDevices ?? 0;

                return;
            }

            Control topControl = FindTopControl();
            if (topControl == _offlineModeLoader)
            {
                return;
            }

            // Example: with the device unplugged while the firmware screen is in front,
            // ConnectedDevice is null and the firmware screen is not excluded, so the error
            // message appears and the home screen returns.
            if (_productDetails?.ConnectedDevice == null && (topControl != _homeScreen && topControl != _deviceInfoSetDfuMode && !IsReadyForUpdateWithDfuConnection(topControl)))
            {
                Logger.LogMessage("MF - device disconnected timer", LogType.LogFile);

                HandleDeviceNotConnected(topControl);

                return;
            }

            // Once a device with a name is found from an entry screen, the firmware screen opens.
            // StartFirmwareUc re-arms the timer, hence the early return.
            if(!String.IsNullOrEmpty(Device.Inst.Name))
            {
                if (topControl == _homeScreen ||
                    topControl == _aboutScreen ||
                    topControl == _deviceInfoConnect ||
                    topControl == _deviceInfoConnectStep2)
                {
                    if (topControl != _firmwareUpdate)
                    {
                        // activate _firmwareUpdate after sucessful connecting HW
                        StartFirmwareUc();
                        return;
                    }
                    
                }
            }

            //Check if device needs to be put into dfu
            if (topControl == _deviceInfoSetDfuMode)
            {
                if (CheckDfuConnection())
                {
                    StartUpdateUc();
                }
            }

            //If in updateinfo and waiting for dfu connection we need to start the dfu counter
            if (IsReadyForUpdateWithDfuConnection(topControl))
            {
                if (CheckDfuConnection(true))
                {
                    _updateInfo.DeviceInDfu();
                }
            }

            // Re-arms the one-shot timer for the next poll without clearing a stop asked for
            // meanwhile, so the next tick sees it and stays stopped.
            _timerCheckDevice.Start();
        }

        /// <summary>
        /// True only while update info is in front, needs a DFU reboot and has not yet seen the
        /// device in DFU. This is the one state in which the timed DFU check runs and a missing
        /// device is tolerated.
        /// </summary>
        private bool IsReadyForUpdateWithDfuConnection(Control topControl)
        {
            return topControl == _updateInfo && _updateInfo.NeedsDfu && !_updateInfo.IsDeviceInDfu;
        }

        /// <summary>
        /// On the connect screens, the about screen or an empty panel, a missing device is normal
        /// and polling simply continues. Elsewhere the error message appears and the home screen
        /// returns. Every path re-arms the timer.
        /// </summary>
        private void HandleDeviceNotConnected(Control topControl)
        {
            if (topControl == _deviceInfoConnect ||
                    topControl == _deviceInfoConnectStep2 ||
                    topControl == _aboutScreen ||
                    topControl == null)
            {
                _timerCheckDevice.Start();
                return;
            }
            else if (_productDetails?.ConnectedDevice == null)
            {
                StartDeviceErrorHandling();
            }
            _timerCheckDevice.Start();
        }

        /// <summary>
        /// Untimed: true when the last poll shows mode "dfu", without waiting. Timed: the first
        /// call with a normal-mode device sends the reboot request, switches m_pid to that
        /// product's DFU pid and counts 1. Each later call either waits
        /// Constants.WaitTimeAfterSetDeviceIntoDfu and returns true on "dfu", or counts a miss.
        /// When the count reaches 10, the error path runs.
        /// </summary>
        private bool CheckDfuConnection(bool withTimeout = false)
        {
            // Example: the request sets the count to 1, and misses raise it to 2 through 10. The
            // call after the ninth miss therefore gives up, roughly ten polls after the request.
            if(withTimeout && _dfuCheckCount == 10)
            {
                Logger.LogMessage("MF - device disconnected from dfu checker", LogType.LogFile);
                //we tried to reboot and connect in dfu mode 10 times without success lets quit
                StartDeviceErrorHandling();
                return false;
            }
            //try to reboot device into dfu mode
            if(withTimeout && _dfuCheckCount == 0)
            {
                if(_productDetails?.ConnectedDevice?.Mode == "normal")
                {
                    // A failed request leaves the count at 0, so the next timed call sends the
                    // request again.
                    bool res = UpdateFirmware.UpdateProcess.SetDeviceIntoUpdateMode(_productDetails.ConnectedDevice.Pid, false);
                    //bot connection happend device disconnected we retry from beginning!
                    if (res == false)
                    {
                        // The counter stays 0 and the pid is kept, so the next call sends the request again.
                        _dfuCheckCount = 0;
                        return false;
                    }
                    //update to the dfu pid of the device
                    if (_productDetails.ConnectedDevice.Pid == Constants.AMIRON_PID)
                    {
                        m_pid = Constants.AMIRON_DFU_PID;
                    }
                    else if (_productDetails.ConnectedDevice.Pid == Constants.AVENTHO_PID)
                    {
                        m_pid = Constants.AVENTHO_DFU_PID;
                    }
                    else if (_productDetails.ConnectedDevice.Pid == Constants.XELENTO_PID)
                    {
                        m_pid = Constants.XELENTO_DFU_PID;
                    }
                    else if (_productDetails.ConnectedDevice.Pid == Constants.LAGOON_PID)
                    {
                        m_pid = Constants.LAGOON_DFU_PID;
                    }
                    else if (_productDetails.ConnectedDevice.Pid == Constants.PHONUM_PID)
                    {
                        m_pid = Constants.PHONUM_DFU_PID;
                    }

                    _dfuCheckCount++;
                    return false;
                }
            }
            //check the dfu connection
            if (_dfuCheckCount == 0 || !withTimeout)
            {
                if (_productDetails?.ConnectedDevice?.Mode == "dfu")
                {
                    return true;
                }
            }
            //found dfu connection
            if (_productDetails?.ConnectedDevice?.Mode == "dfu")
            {
                Logger.LogMessage("MF - device is in dfu wait for dfu boot", LogType.LogFile);
                // Blocks the calling thread, which is the timer thread on the poll path, so no
                // further tick starts during the wait.
                System.Threading.Thread.Sleep(Constants.WaitTimeAfterSetDeviceIntoDfu);
                Logger.LogMessage("MF - done wait for dfu boot", LogType.LogFile);
                return true;
            }
            //not in dfu mode increase retries
            if (withTimeout)
            {
                _dfuCheckCount++;
            }
            return false;
        }

        /// <summary>
        /// Picks the child with the smallest Top among those overlapping the panel's client area,
        /// or null when none do. Because OrderBy is stable, ties keep the Controls order, and
        /// BringToFront moves a control to index 0 of that list. With every screen at the same Top,
        /// the front-most one wins.
        /// </summary>
        private Control FindTopControl()
        {
            return _hostingWindow.hostingPanel.Controls
                .Cast<Control>()
                .OrderBy(x => x.Top)
                .Where((
                l) => _hostingWindow.hostingPanel.ClientRectangle.IntersectsWith(l.Bounds))
                .FirstOrDefault<Control>();
        }

        /// <summary>
        /// Each message is raised on the UI thread and placed relative to the window position.
        /// </summary>
        private void StartNetworkNoInternetHandling()
        {
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                _errorHandler.SetInternetConnectivityError(_hostingWindow.Location);
            });
        }
        private void StartNetworkErrorHandling()
        {
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                _errorHandler.IsNetworkStatusException(_hostingWindow.Location);
            });
        }

        private void ShowOfflineModeDisabledError()
        {
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                _errorHandler.OfflineModeDisabled(_hostingWindow.Location);
            });
        }

        /// <summary>
        /// Shows the disconnect message and returns home, then clears the DFU counter, the update
        /// progress and the retry flag so the next attempt starts clean.
        /// </summary>
        private void StartDeviceErrorHandling()
        {
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                _errorHandler.IsDeviceConnected(_hostingWindow.Location);
            });
            StartHomeScreen();
            _dfuCheckCount = 0;
            _updateProcess.Progress = 0;
            _updateProcess.RetryFlow = false;
        }

        /// <summary>
        /// Mirrors OfflineModeHandler.isOfflineMode in the window banner.
        /// </summary>
        private void UpdateOfflineModeStatus()
        {
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                _hostingWindow.SetOfflineMode(OfflineModeHandler.isOfflineMode);
            });
        }

        /// <summary>
        /// GUI Flow Logic
        /// </summary>
        private void StartAboutScreen()
        {
            // The about screen is not among the screens CleanUpControls removes, so it may already
            // be in the panel; InflatePanelWithoutDelegate adds it only when missing.
            CleanUpControls();
            if (FindTopControl() != _aboutScreen)
            {
                InflatePanelWithoutDelegate(_aboutScreen);
            }
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                _hostingWindow.SetBackButtonVisible(true);
                _hostingWindow.SetAboutButtonVisible(false);
            });
        }
        /// <summary>
        /// Records the enable or disable mode on the loader before showing it, so
        /// ShowLoadOfflineMode acts on the right mode.
        /// </summary>
        private void StartOfflineModeHandling(OfflineHandlingMode mode)
        {
            CleanUpControls();
            if(FindTopControl() != _offlineModeLoader)
            {
                _hostingWindow.Invoke((MethodInvoker)delegate
                {
                    _hostingWindow.SetBackButtonVisible(false);
                    _hostingWindow.SetAboutButtonVisible(false);
                });
                _offlineModeLoader.mode = mode;
                InflatePanel(_offlineModeLoader, () => _offlineModeLoader.ShowLoadOfflineMode());
            }
        }

        /// <summary>
        /// The home screen's ShowDeviceInfo runs inside the same Invoke that brings it to the
        /// front.
        /// </summary>
        private void StartHomeScreen()
        {
            CleanUpControls();
            if (FindTopControl() != _homeScreen)
            {
                _hostingWindow.Invoke((MethodInvoker)delegate
                {
                    _hostingWindow.SetBackButtonVisible(false);
                    _hostingWindow.SetAboutButtonVisible(true);
                });
                InflatePanel(_homeScreen, () => _homeScreen.ShowDeviceInfo());
            }
        }

        /// <summary>
        /// CleanUpControls removes this screen, so the top check below always passes and the screen
        /// is added again.
        /// </summary>
        void StartDeviceInfoConnect()
        {
            CleanUpControls();
            if (FindTopControl() != _deviceInfoConnect)
            {
                _hostingWindow.Invoke((MethodInvoker)delegate
                {
                    _hostingWindow.SetBackButtonVisible(true);
                    _hostingWindow.SetAboutButtonVisible(false);
                });
                InflatePanelWithoutDelegate(_deviceInfoConnect);
            }
        }
        /// <summary>
        /// Step 2 is not removed by CleanUpControls, so going back to step 1 leaves it in the panel
        /// underneath.
        /// </summary>
        void StartDeviceInfoConnectStep2()
        {
            CleanUpControls();
            if (FindTopControl() != _deviceInfoConnectStep2)
            { 
                _hostingWindow.Invoke((MethodInvoker)delegate
                {
                    _hostingWindow.SetBackButtonVisible(true);
                    _hostingWindow.SetAboutButtonVisible(false);
                });
                InflatePanelWithoutDelegate(_deviceInfoConnectStep2);
            }
        }
        /// <summary>
        /// Resets the DFU counter but does not clear other screens. The previous screen stays in
        /// the panel under this one.
        /// </summary>
        void StartDeviceInfoSetDfuMode()
        {
            _dfuCheckCount = 0;
            if (FindTopControl() != _deviceInfoSetDfuMode)
            {
                _hostingWindow.Invoke((MethodInvoker)delegate
                {
                    _hostingWindow.SetBackButtonVisible(true);
                    _hostingWindow.SetAboutButtonVisible(false);
                });
                InflatePanelWithoutDelegate(_deviceInfoSetDfuMode);
                // The picture is chosen from the name of the device currently set.
                _deviceInfoSetDfuMode.UpdateImage(Device.Inst.Name);
            }
        }

        /// <summary>
        /// No top-screen check: the update process is always shown again and started, which is also
        /// how a retry restarts it.
        /// </summary>
        void StartUpdateProcessUc()
        {
            CleanUpControls();
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                _hostingWindow.SetBackButtonVisible(false);
                _hostingWindow.SetAboutButtonVisible(false);
            });
            InflatePanel(_updateProcess, () => _updateProcess.StartUpdateProcess());
        }

        /// <summary>
        /// The device is copied from the latest poll before the firmware screen loads, and polling
        /// is always restarted, even if that screen was already in front.
        /// </summary>
        void StartFirmwareUc()
        {
            CleanUpControls();

            if (FindTopControl() != _firmwareUpdate)
            {
                Device.Inst.SetDevice(_productDetails);
                _hostingWindow.Invoke((MethodInvoker)delegate
                {
                    _hostingWindow.SetBackButtonVisible(false);
                    _hostingWindow.SetAboutButtonVisible(false);
                });
                InflatePanel(_firmwareUpdate, () => _firmwareUpdate.ShowFirmwareUc());
            }
            StartTimerTick();
        }
        /// <summary>
        /// The counter resets before update info appears, so the first timed DFU check sends the
        /// reboot request.
        /// </summary>
        void StartUpdateUc()
        {
            _dfuCheckCount = 0;
            CleanUpControls();
            if (FindTopControl() != _updateInfo)
            {
                _hostingWindow.Invoke((MethodInvoker)delegate
                {
                    _hostingWindow.SetBackButtonVisible(false);
                    _hostingWindow.SetAboutButtonVisible(false);
                });
                InflatePanel(_updateInfo, () => _updateInfo.ShowUpdateUc());
            }
        }

        #region "inflate & closepanel"
        delegate void ShowPanelDelegate();
        /// <summary>
        /// Adds the screen only if it is missing, brings the panel and the screen to the front,
        /// then runs the screen's own show step. All of this happens in one Invoke on the UI
        /// thread, so the show step runs after the screen is in front.
        /// </summary>
        private void InflatePanel(Control uc, ShowPanelDelegate del)
        {
            var homePanel = _hostingWindow.hostingPanel;
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                if (!homePanel.Controls.Contains(uc))
                {
                    homePanel.Controls.Add(uc);
                }
                homePanel.BringToFront();
                uc.BringToFront();
                del();
            });
        }

        /// <summary>
        /// Same as InflatePanel, for screens that need no setup call when shown.
        /// </summary>
        private void InflatePanelWithoutDelegate(Control uc)
        {
            var homePanel = _hostingWindow.hostingPanel;
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                if (!homePanel.Controls.Contains(uc))
                {
                    homePanel.Controls.Add(uc);
                }
                homePanel.BringToFront();
                uc.BringToFront();
            });
        }

        /// <summary>
        /// Removes seven of the screens from the panel. The about screen and the step-2 connect
        /// screen are not in this list and stay in place once added.
        /// </summary>
        private void CleanUpControls()
        {
            ClosePanel(_updateProcess);
            ClosePanel(_homeScreen);
            ClosePanel(_updateInfo);
            ClosePanel(_deviceInfoConnect);
            ClosePanel(_deviceInfoSetDfuMode);
            ClosePanel(_firmwareUpdate);
            ClosePanel(_offlineModeLoader);
        }

        /// <summary>
        /// Removing a control that is not in the panel is skipped. The check and the removal run
        /// together on the UI thread.
        /// </summary>
        private void ClosePanel(Control uc)
        {
            var homePanel = _hostingWindow.hostingPanel;
            _hostingWindow.Invoke((MethodInvoker)delegate
            {
                if (homePanel.Controls.Contains(uc))
                {
                    homePanel.Controls.Remove(uc);
                }
            });
        }

        #endregion
    }
}
