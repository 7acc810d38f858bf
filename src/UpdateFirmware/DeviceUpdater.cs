/*
 * Drives a firmware update of the current device on a worker thread and reports it through two
 * events. StartUpdateInBackground checks the connection and puts devices outside the actions
 * family into DFU mode. It then runs the main-chip update and, when the updater is constructed
 * with isStmUpdate, a second STM or DSP phase. Each phase starts an external tool through
 * UpdateProcess on its own task, while the update thread polls the tool's JSON progress once a
 * second and watches a failure flag that the task sets. Progress from all phases is mapped onto
 * one 0 to 100 scale, and every path through the worker that returns normally ends in exactly one
 * StatusEvent carrying _errorCode.
 */
using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware.Versions;
using System;
using System.Threading.Tasks;

namespace AlnoRel.UpdateFirmware
{
    /// <summary>
    /// The failure flags and _errorCode are instance fields shared between the polling thread and
    /// the tool tasks, and they are reset at the start of each run or phase.
    /// </summary>
    internal class DeviceUpdater
    {
        /// <summary>
        /// Receives overall percent; with an STM phase the main-chip share ends at 33 for MMX200
        /// and at 75 otherwise, and the later phases fill the rest up to 100.
        /// </summary>
        public delegate void UpdateProgressDelegate(int progress);

        /// <summary>
        /// errorCode is nonzero only when a progress log reported a nonzero ErrorLevel, or when the
        /// STM phase failed with no readable level (77).
        /// </summary>
        public delegate void UpdateStatusDelegate(bool status, int errorCode);

        /// <summary>
        /// A Progress of -1 in the main-chip log is treated as failure even when ErrorLevel is 0.
        /// </summary>
        private const int KProgressFailed = -1;

        /// <summary>
        /// Number of one-second connection checks WaitForDeviceToTurnOn makes, so it gives up after
        /// about 5 s.
        /// </summary>
        private const int KMaxStmReadyCheck = 5;

        private const int KStmWaitInterval = 10;

        /// <summary>
        /// Poll and wait step in milliseconds; the post-DFU wait uses six of them and
        /// WaitForDeviceToBoot ten.
        /// </summary>
        private const int KDeviceInteractionInterval = 1000;

        /// <summary>
        /// Slept once (12 s) before the MMX200's second phase starts checking for the device.
        /// </summary>
        private const int MMX200RestartTimeActionsChip = 12000;

        /// <summary>
        /// Selects whether the STM/DSP phase runs and how main-chip progress is scaled.
        /// </summary>
        private readonly bool _isStmUpdate;

        /// <summary>
        /// Set by the STM tool task when the tool exits nonzero, and read by CheckStmProgress on
        /// the update thread.
        /// </summary>
        private bool _stmFinishedInFailure;

        /// <summary>
        /// Set on the main-chip tool's task and read by CheckCsrProgress so polling can stop early.
        /// </summary>
        private bool _csrFinishedInFailure;

        private int _errorCode;

        public event UpdateProgressDelegate ProgressEvent;

        public event UpdateStatusDelegate StatusEvent;

        public DeviceUpdater(bool isStmUpdate = false)
        {
            _isStmUpdate = isStmUpdate;
        }

        /// <summary>
        /// Blocks the caller during the first connection check, which runs before the worker task
        /// starts; the method returns once the task is queued.
        /// </summary>
        internal void StartUpdateInBackground()
        {
            _errorCode = 0;
            Logger.LogMessage("DU - Starting update process in background");

            // Filters the check by the current pid when it is one of the listed ones, and
            // otherwise runs it without a pid; the call also sets or clears Device.Inst.
            ProductDetails productDetails = Device.Inst.Pid == Constants.SPACE_PID
                ? UpdateProcess.CheckDeviceConnection(Constants.SPACE_PID)
                : Device.Inst.Pid == Constants.SPACE_PRO_PID
                    ? UpdateProcess.CheckDeviceConnection(Constants.SPACE_PRO_PID)
                    : Device.Inst.Pid == Constants.SPACEDongle_PID
                        ? UpdateProcess.CheckDeviceConnection(Constants.SPACEDongle_PID)
                        : Device.Inst.Pid == Constants.MMX200_PID
                            ? UpdateProcess.CheckDeviceConnection(Constants.MMX200_PID)
                            : Device.Inst.Pid == Constants.MMX170_PID
                                ? UpdateProcess.CheckDeviceConnection(Constants.MMX170_PID)
                                : Device.Inst.Pid == Constants.LLDongle_PID
                                    ? UpdateProcess.CheckDeviceConnection(Constants.LLDongle_PID)
                                    : Device.Inst.Pid == Constants.AMIRON_DFU_PID
                                        ? UpdateProcess.CheckDeviceConnection(Constants.AMIRON_DFU_PID)
                                        : Device.Inst.Pid == Constants.AVENTHO_DFU_PID
                                            ? UpdateProcess.CheckDeviceConnection(Constants.AVENTHO_DFU_PID)
                                            : Device.Inst.Pid == Constants.XELENTO_DFU_PID
                                                ? UpdateProcess.CheckDeviceConnection(Constants.XELENTO_DFU_PID)
                                                : Device.Inst.Pid == Constants.LAGOON_DFU_PID
                                                    ? UpdateProcess.CheckDeviceConnection(Constants.LAGOON_DFU_PID)
                                                    : Device.Inst.Pid == Constants.PHONUM_DFU_PID
                                                        ? UpdateProcess.CheckDeviceConnection(Constants.PHONUM_DFU_PID)
                                                        : UpdateProcess.CheckDeviceConnection();

            Task.Run(() =>
            {
                // Actions-family devices skip DFU handling, matching SetDeviceIntoUpdateMode,
                // which returns at once for their pids. A null productDetails makes every
                // comparison true, so a missing device enters here and fails at the DFU check.
                if (productDetails?.ConnectedDevice?.Name != Constants.SpaceName &&
                    productDetails?.ConnectedDevice?.Name != Constants.SpaceDongleName &&
                    productDetails?.ConnectedDevice?.Name != Constants.SpaceProName &&
                    productDetails?.ConnectedDevice?.Name != Constants.MMX200Name &&
                    productDetails?.ConnectedDevice?.Name != Constants.MMX170Name &&
                    productDetails?.ConnectedDevice?.Name != Constants.LLDongleName)
                {
                    if (productDetails?.ConnectedDevice?.Mode == Constants.ConnectedMode)
                    {
                        Logger.LogMessage("DU - device was not in dfu, setting in dfu");
                        UpdateProcess.SetDeviceIntoUpdateMode(productDetails.ConnectedDevice.Pid);
                    }

                    // The result of the switch is not checked; this query alone decides whether
                    // the update goes on.
                    if (!IsDeviceDFUReady(Device.Inst.Pid))
                    {
                        Logger.LogMessage("DU - device was not in dfu, setting in dfu");
                        UpdateFinished(false);
                        return;
                    }

                    Logger.LogMessage("DU - device in dfu waiting for  boot");
                    System.Threading.Thread.Sleep(KDeviceInteractionInterval * 6);
                    Logger.LogMessage("DU - done waiting, proceed with update");
                }

                if (!TransferCsrUpdateOnDevice())
                {
                    UpdateFinished(false);
                    return;
                }

                // StartStmProcess raises StatusEvent itself on every path, so this branch returns
                // without UpdateFinished.
                if (_isStmUpdate)
                {
                    StartStmProcess();
                    return;
                }
                UpdateFinished();
            });


        }

        /// <summary>
        /// Raised on the worker thread; failure paths rely on _errorCode already being set or still
        /// 0.
        /// </summary>
        private void UpdateFinished(bool status = true)
        {
            Logger.LogMessage($"DU - update finished with {(status ? "success" : "failure")}");
            StatusEvent?.Invoke(status, _errorCode);
        }

        /// <summary>
        /// Starts the tool on a separate task and returns the result of polling its log. It can
        /// return true once the log says 100 %, while the tool process is still exiting.
        /// </summary>
        private bool TransferCsrUpdateOnDevice()
        {
            if (Device.Inst.Pid == Constants.SPACE_PID ||
                Device.Inst.Pid == Constants.SPACE_PRO_PID ||
                Device.Inst.Pid == Constants.SPACEDongle_PID ||
                Device.Inst.Pid == Constants.MMX200_PID ||
                Device.Inst.Pid == Constants.MMX170_PID ||
                Device.Inst.Pid == Constants.LLDongle_PID)
            {
                Logger.LogMessage("DU - start actions update");
            }
            else
            {
                Logger.LogMessage("DU - start csr update");
            }

            _csrFinishedInFailure = false;

            Task.Run(() =>
            {
                var ret = UpdateProcess.PerformUpdate(Device.Inst.Pid);
                // Any nonzero exit counts as failure, including -77 from RunExe when the tool
                // prints that no device is connected.
                _csrFinishedInFailure = ret != 0;
                if (Device.Inst.Pid == Constants.SPACE_PID ||
                    Device.Inst.Pid == Constants.SPACE_PRO_PID ||
                    Device.Inst.Pid == Constants.SPACEDongle_PID ||
                    Device.Inst.Pid == Constants.MMX200_PID ||
                    Device.Inst.Pid == Constants.MMX170_PID ||
                    Device.Inst.Pid == Constants.LLDongle_PID)
                {
                    Logger.LogMessage("DU - actions exe finished");
                }
                else
                {
                    Logger.LogMessage("DU - csr exe finished");
                }
            });

            return CheckCsrProgress();
        }

        /// <summary>
        /// Polls once a second until progress reaches 100 or the tool task flags failure. An
        /// unreadable log gives null, counts as 0 % and polling continues. Example: Progress 40
        /// with ErrorLevel 0 reports 40, or 30 with an STM phase on a non-MMX200, then sleeps;
        /// Progress -1 or a nonzero ErrorLevel returns false.
        /// </summary>
        private bool CheckCsrProgress()
        {
            var progress = 0;

            while (progress < 100 && !_csrFinishedInFailure)
            {
                var transferProgress = UpdateProcess.GetTransferProgress();

                progress = transferProgress?.UpdateProgress?.Progress ?? 0;
                ReportCsrProgress(progress);

                var errorCode = transferProgress?.UpdateProgress?.ErrorLevel;

                // If a log was read but has no UpdateProgress, errorCode is null, which differs
                // from 0, so this also returns false with _errorCode 0.
                if (transferProgress != null &&
                    (errorCode != 0 ||
                     progress == KProgressFailed))
                {
                    _errorCode = errorCode ?? 0;
                    return false;
                }

                System.Threading.Thread.Sleep(KDeviceInteractionInterval);
            }

            // Reached when the tool exited nonzero before the log showed 100 %; _errorCode is
            // replaced only when the log can still be read.
            if (_csrFinishedInFailure)
            {
                var errorLevel = UpdateProcess.GetTransferProgress()?.UpdateProgress?.ErrorLevel;

                if (errorLevel != null)
                    _errorCode = errorLevel ?? 99;

                if (Device.Inst.Pid == Constants.SPACE_PID ||
                    Device.Inst.Pid == Constants.SPACE_PRO_PID ||
                    Device.Inst.Pid == Constants.SPACEDongle_PID ||
                    Device.Inst.Pid == Constants.MMX200_PID ||
                    Device.Inst.Pid == Constants.MMX170_PID ||
                    Device.Inst.Pid == Constants.LLDongle_PID)
                {
                    Logger.LogMessage("DU - actions update finished in error");
                }
                else
                {
                    Logger.LogMessage("DU - csr update finished in error");
                }
                return false;
            }

            if (Device.Inst.Pid == Constants.SPACE_PID ||
                Device.Inst.Pid == Constants.SPACE_PRO_PID ||
                Device.Inst.Pid == Constants.SPACEDongle_PID ||
                Device.Inst.Pid == Constants.MMX200_PID ||
                Device.Inst.Pid == Constants.MMX170_PID ||
                Device.Inst.Pid == Constants.LLDongle_PID)
            {
                Logger.LogMessage("DU - actions update finished reaching 100%");
            }
            else
            {
                Logger.LogMessage("DU - csr update finished reaching 100%");
            }

            return true;
        }

        /// <summary>
        /// Without an STM phase the percent is passed through; otherwise it is scaled to 0–33 for
        /// MMX200 or 0–75 for others. Example: 60 % on an MMX200 gives (int)(0.33 × 60) = 19.
        /// </summary>
        private void ReportCsrProgress(int progress)
        {
            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                ProgressEvent?.Invoke(!_isStmUpdate ? progress : (int)(0.33 * progress));
            }
            else
            {
                ProgressEvent?.Invoke(!_isStmUpdate ? progress : (int)(0.75 * progress));
            }
        }

        /// <summary>
        /// Runs on the update worker after the main chip succeeded: MMX200 extra wait, up to five
        /// connection checks, a 10 s boot watch that fails if the device leaves connected mode, the
        /// tool run with polling, then a final 10 s wait.
        /// </summary>
        private void StartStmProcess()
        {
            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                Logger.LogMessage("DU - start DSP update");
            }
            else
            {
                Logger.LogMessage("DU - start stm update");
            }

            Logger.LogMessage("DU - waiting for device to turn on");

            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                System.Threading.Thread.Sleep(MMX200RestartTimeActionsChip);
            }

            if (!WaitForDeviceToTurnOn())
            {
                Logger.LogMessage("DU - device did not turn on, update failed");
                UpdateFinished(false);
                return;
            }

            if (!WaitForDeviceToBoot(true))
            {
                Logger.LogMessage("DU - device disconnected while booting, update failed");
                UpdateFinished(false);
                return;
            }

            // Same pattern as the main chip: the tool runs on a worker task and its progress is
            // polled here, and a failure from an earlier run is cleared first.
            _stmFinishedInFailure = false;
            Task.Run(() =>
            {
                PerformStmCopy();
            });

            // The final boot wait has no connection check, so it always returns true and its
            // result is not needed.
            if (CheckStmProgress())
            {
                Logger.LogMessage("DU - update almost done, waiting for device to boot");
                WaitForDeviceToBoot();
                Logger.LogMessage("DU - update done");
                UpdateFinished();
                return;
            }

            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                Logger.LogMessage("DU - failed at DSP update");
            }
            else
            {
                Logger.LogMessage("DU - failed at stm update");
            }

            UpdateFinished(false);
        }

        private void PerformStmCopy()
        {
            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                Logger.LogMessage("DU - start DSP update");
            }
            else
            {
                Logger.LogMessage("DU - start stm update");
            }
            
            var ret = UpdateProcess.PerformStmUpdate(Device.Inst.Pid);
            _stmFinishedInFailure = ret != 0;
        }

        /// <summary>
        /// Returns true at the first check that finds the device in connected mode.
        /// </summary>
        private bool WaitForDeviceToTurnOn()
        {
            for (var i = 0; i < KMaxStmReadyCheck; i++)
            {
                if (IsDeviceStmReady())
                    return true;
                System.Threading.Thread.Sleep(KDeviceInteractionInterval);
            }
            return false;
        }

        /// <summary>
        /// Phonum under either pid is looked up by its normal pid, MMX200 by its own pid, and any
        /// other device without a pid filter; ready means found and in connected mode.
        /// </summary>
        private bool IsDeviceStmReady()
        {
            var deviceDetails = Device.Inst.Pid == Constants.PHONUM_PID || Device.Inst.Pid == Constants.PHONUM_DFU_PID
                ? UpdateProcess.CheckDeviceConnection(Constants.PHONUM_PID)
                : Device.Inst.Pid == Constants.MMX200_PID
                    ? UpdateProcess.CheckDeviceConnection(Constants.MMX200_PID)
                    : UpdateProcess.CheckDeviceConnection();

            if (deviceDetails?.ConnectedDevice == null)
                return false;

            return deviceDetails.ConnectedDevice.Mode == Constants.ConnectedMode;
        }

        /// <summary>
        /// A pid of 0 runs the check without a filter; true only when a device is found in DFU
        /// mode.
        /// </summary>
        private bool IsDeviceDFUReady(int pid = 0)
        {
            var deviceDetails = pid != 0 ? UpdateProcess.CheckDeviceConnection(pid) : UpdateProcess.CheckDeviceConnection();

            if (deviceDetails?.ConnectedDevice == null)
                return false;

            return deviceDetails.ConnectedDevice.Mode == Constants.DfuMode;
        }

        /// <summary>
        /// Ten one-second steps mapped to 10..100 %. With the connection check it reports the first
        /// STM segment and returns false as soon as the device is not ready; without it, it reports
        /// the last segment. Example: step 5 gives 50 %, which becomes (int)(50 × 4 / 100 + 75) =
        /// 77 on a non-MMX200.
        /// </summary>
        private bool WaitForDeviceToBoot(bool withConnectionCheck = false)
        {
            for (double i = 1; i <= 10; i++)
            {
                System.Threading.Thread.Sleep(KDeviceInteractionInterval);
                var progress = i / 10 * 100;

                if (withConnectionCheck)
                {
                    ReportFirstStmProgress(progress);

                    if (!IsDeviceStmReady())
                        return false;

                    continue;
                }

                ReportLastStmProgress(progress);
            }

            return true;
        }

        /// <summary>
        /// Boot-watch segment of 4 points after the main chip: 33.4–37 for MMX200, 75.4–79
        /// otherwise.
        /// </summary>
        private void ReportFirstStmProgress(double progress)
        {
            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                ProgressEvent?.Invoke((int)((progress * 4 / 100) + 33));
            }
            else
            {
                ProgressEvent?.Invoke((int)((progress * 4 / 100) + 75));
            }
        }

        /// <summary>
        /// Tool segment: 37 to 96 for MMX200, 79 to 96 otherwise. Example: 50 % on an MMX200 gives
        /// (int)(29.5 + 37) = 66.
        /// </summary>
        private void ReportStmProgress(int progress)
        {
            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                ProgressEvent?.Invoke((int)((progress * 59.0 / 100) + 33 + 4));
            }
            else
            {
                ProgressEvent?.Invoke((int)((progress * 17.0 / 100) + 75 + 4));
            }
        }

        /// <summary>
        /// Last segment from 96 to 100, so a completed run ends at exactly 100.
        /// </summary>
        private void ReportLastStmProgress(double progress)
        {
            if (Device.Inst.Pid == Constants.MMX200_PID)
            {
                ProgressEvent?.Invoke((int)((progress * 4 / 100) + 33 + 4 + 59));
            }
            else
            {
                ProgressEvent?.Invoke((int)((progress * 4 / 100) + 75 + 4 + 17));
            }
        }

        /// <summary>
        /// Checks the task's failure flag before each read, using 77 when no ErrorLevel can be
        /// read. Unlike CheckCsrProgress, a log without UpdateProgress is ignored, and the loop
        /// ends only on 100 %, the failure flag or a nonzero ErrorLevel.
        /// </summary>
        private bool CheckStmProgress()
        {
            var progress = 0;

            while (progress < 100)
            {
                if (_stmFinishedInFailure)
                {
                    var errorLevel = UpdateProcess.GetTransferProgress(true)?.UpdateProgress?.ErrorLevel;
                    _errorCode = errorLevel ?? 77;
                    return false;
                }

                var transferProgress = UpdateProcess.GetTransferProgress(true);

                progress = transferProgress?.UpdateProgress?.Progress ?? 0;
                ReportStmProgress(progress);

                var errorCode = transferProgress?.UpdateProgress?.ErrorLevel;

                if (transferProgress?.UpdateProgress != null)
                {
                    if (errorCode != 0)
                    {
                        _errorCode = errorCode ?? 77;
                        return false;
                    }
                }

                System.Threading.Thread.Sleep(KDeviceInteractionInterval);
            }
            return true;
        }
    }
}
