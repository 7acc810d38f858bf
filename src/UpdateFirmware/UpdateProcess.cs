/*
 * Wraps the external update tools in the firmware folder behind static calls. Each operation
 * deletes the JSON logs it depends on and starts an exe with the pid and log paths. It then either
 * returns the exit code or reads the JSON the tool wrote and deserializes it into ProductDetails
 * or UpdateDetails. CheckDeviceConnection also keeps the shared Device.Inst in step with what the
 * tool found, clearing it and deleting firmware and log files when no supported device is there.
 * PerformUpdate and PerformStmUpdate block until their tool exits, so callers run them on another
 * task and poll GetTransferProgress meanwhile.
 */
using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware.Versions;
using System;
using System.Diagnostics;
using System.IO;

namespace AlnoRel.UpdateFirmware
{
    public static class UpdateProcess
    {
        private const string LogFile = "\\checkDeviceConnection_log.json";

        /// <summary>
        /// Image names are passed to the tools as bare relative names and are deleted from
        /// Constants.FirmwareLocation by DeleteFirmwareFiles.
        /// </summary>
        private const string DfuFirmwareFile = "firmwareCSR.dfu";
        private const string StmFirmwareFile = "firmwareSTM.update";
        private const string ActionsFirmwareFile = "firmwareActions.bin";
        private const string DSPFirmwareFile = "firmwareDSP.bin";
        private const string CsrUpdateLogFile = "\\performUpdate_log.json";
        private const string StmUpdateLogFile = "\\performStmUpdate_log.json";
        private const string ActionsUpdateLogFile = "\\performActionsUpdate_log.json";
        private const string DSPUpdateLogFile = "\\performActionsUpdate_log.json";

        /// <summary>
        /// RunExe appends these to Constants.FirmwareLocation, hence the leading backslash.
        /// </summary>
        private const string CheckDeviceConnectionExe = "\\checkDeviceConnection.exe";
        private const string SetDfuModeExe = "\\setDeviceIntoUpdateMode.exe";
        private const string UpdateExe = "\\performUpdate.exe";
        private const string UpdateStmExe = "\\performStmUpdate.exe";
        private const string UpdateActionsExe = "\\performActionsUpdate.exe";

        /// <summary>
        /// When this text appears in a tool's standard output, RunExe returns
        /// DeviceNotConnectedErrorCode instead of the exit code.
        /// </summary>
        private const string ThereIsNoDeviceConnectedString = "there is no device connected";
        private const int DeviceNotConnectedErrorCode = -77;

        /// <summary>
        /// Reads all standard output before WaitForExit, since waiting first could block once the
        /// redirected output buffer fills. It returns the tool's exit code, or -77 when the output
        /// says no device is connected; in that case the connection log is also deleted. The output
        /// is otherwise discarded.
        /// </summary>
        private static int RunExe(string path, string arguments)
        {
            using var exeProcess = new Process
            {
                StartInfo = {
                    FileName               = Constants.FirmwareLocation + path,
                    Arguments              = arguments,
                    UseShellExecute        = false,
                    CreateNoWindow         = true,
                    RedirectStandardOutput = true
                }
            };
            exeProcess.Start();

            if (exeProcess.StandardOutput.ReadToEnd().Contains(ThereIsNoDeviceConnectedString))
            {
                CleanUpCheckDeviceConnectionLogFile();
                exeProcess.WaitForExit();
                return DeviceNotConnectedErrorCode;
            }

            exeProcess.WaitForExit();

            return exeProcess.ExitCode;
        }

        /// <summary>
        /// Pids 42, 44, 46, 45, 48 and 47 need no mode switch and always return true. For other
        /// pids a nonzero exit returns false, and success then waits 6 s for the DFU boot when
        /// asked to wait.
        /// </summary>
        internal static bool SetDeviceIntoUpdateMode(int pid, bool wait = true)
        {
            if (pid == Constants.SPACE_PID)
            {
                return true;
            }

            if (pid == Constants.SPACE_PRO_PID)
            {
                return true;
            }
            if (pid == Constants.SPACEDongle_PID)
            {
                return true;
            }
            if (pid == Constants.MMX200_PID)
            {
                return true;
            }
            if (pid == Constants.MMX170_PID)
            {
                return true;
            }
            if (pid == Constants.LLDongle_PID)
            {
                return true;
            }

            Logger.LogMessage($"UP - set device into DFU mode for {pid}");

            var arguments = $" -p {pid} -d \"{Logger.SetDeviceDfuLogFilePath}\"";
            if (RunExe(SetDfuModeExe, arguments) != 0)
                return false;

            if (wait)
            {
                Logger.LogMessage("UP - wait for dfu boot");
                System.Threading.Thread.Sleep(Constants.WaitTimeAfterSetDeviceIntoDfu);
                Logger.LogMessage("UP - done wait for dfu boot");
            }
            return true;
        }

        /// <summary>
        /// Clears the update logs first so the progress poll cannot read a previous run's result.
        /// The six actions-family pids get the actions tool and image, and every other pid gets the
        /// CSR tool and .dfu image. Returns the exit code, or -77 for no device.
        /// </summary>
        internal static int PerformUpdate(int pid)
        {
            CleanUpUpdateLogFile();

            if (pid == Constants.SPACE_PID ||
                pid == Constants.SPACE_PRO_PID ||
                pid == Constants.SPACEDongle_PID ||
                pid == Constants.MMX200_PID ||
                pid == Constants.MMX170_PID ||
                pid == Constants.LLDongle_PID)
            {
                Logger.LogMessage($"UP - perform actions update for {pid}");

                var actionsFilePath = ActionsFirmwareFile;

                // File.Exists resolves the bare name against this process's current directory; the
                // result is only logged and never stops the run.
                Logger.LogMessage($"UP - actions file " +
                    $"{(File.Exists(actionsFilePath) ? "exists" : "does not exist")}");

                var argumentsForActions =
                    $" -l \"{GetLogsRelativePath()}\"" +
                    $" -p {pid}" +
                    $" -i \"{actionsFilePath}\"" +
                    $" -d \"{Logger.PerformUpdateLogFilePath}\"";

                return RunExe(UpdateActionsExe, argumentsForActions);
            }

            Logger.LogMessage($"UP - perform csr update for {pid}");

            var filePath = DfuFirmwareFile;

            Logger.LogMessage($"UP - csr file " +
                              $"{(File.Exists(filePath) ? "exists" : "does not exist")}");

            var argumentsForCsr =
                $" -l \"{GetLogsRelativePath()}\"" +
                $" -p {pid}" +
                $" -i \"{filePath}\"" +
                $" -d \"{Logger.PerformUpdateLogFilePath}\"";

            return RunExe(UpdateExe, argumentsForCsr);
        }

        /// <summary>
        /// MMX200 takes the DSP image through the actions tool with the DSP log path; any other pid
        /// takes the STM image and tool.
        /// </summary>
        internal static int PerformStmUpdate(int pid)
        {
            CleanUpUpdateLogFile();

            if (pid == Constants.MMX200_PID)
            {
                Logger.LogMessage($"UP - perform DSP update for {pid}");

                var filePath = DSPFirmwareFile;

                var argumentsForStm =
                    $" -l \"{GetLogsRelativePath()}\"" +
                    $" -p {pid}" +
                    $" -i \"{filePath}\"" +
                    $" -d \"{Logger.PerformDSPUpdateLogFilePath}\"";

                return RunExe(UpdateActionsExe, argumentsForStm);
            }
            else
            {
                Logger.LogMessage($"UP - perform stm update for {pid}");

                var filePath = StmFirmwareFile;

                var argumentsForStm =
                    $" -l \"{GetLogsRelativePath()}\"" +
                    $" -p {pid}" +
                    $" -i \"{filePath}\"" +
                    $" -d \"{Logger.PerformSTMUpdateLogFilePath}\"";

                return RunExe(UpdateStmExe, argumentsForStm);
            }
        }

        /// <summary>
        /// Chooses the log by Device.Inst.Name, not by pid: actions-family names, MMX200 included,
        /// read the actions log, and others read the STM or CSR log depending on isStmUpdate.
        /// Returns null when the JSON cannot be deserialized; both polls in DeviceUpdater treat
        /// that as 0 % and keep polling.
        /// </summary>
        internal static UpdateDetails GetTransferProgress(bool isStmUpdate = false)
        {
            string jsonStringResult;
            
            if (Device.Inst.Name == Constants.SpaceName ||
                Device.Inst.Name == Constants.SpaceProName ||
                Device.Inst.Name == Constants.SpaceDongleName ||
                Device.Inst.Name == Constants.MMX170Name ||
                Device.Inst.Name == Constants.LLDongleName )
            {
                jsonStringResult = FileHelper.ReadFile(Constants.FirmwareLocation, ActionsUpdateLogFile);
            }
            else if (Device.Inst.Name == Constants.MMX200Name)
            {
                if (!isStmUpdate)
                {
                    jsonStringResult = FileHelper.ReadFile(Constants.FirmwareLocation, ActionsUpdateLogFile);
                }
                else
                {
                    jsonStringResult = FileHelper.ReadFile(Constants.FirmwareLocation, ActionsUpdateLogFile);
                }
            }
            else
            {
                jsonStringResult = FileHelper.ReadFile(Constants.FirmwareLocation, isStmUpdate ? StmUpdateLogFile : CsrUpdateLogFile);
            }

            var updateDetails = FileHelper.DeserializeJsonResult<UpdateDetails>(jsonStringResult);

            if (updateDetails != null)
            {
                Logger.LogMessage($"UP - update progress - {updateDetails.UpdateProgress?.Progress}%");

                if (updateDetails.UpdateProgress?.ErrorLevel != 0)
                    Logger.LogMessage("UP - failed to update firmware error code: " +
                        $"{updateDetails.UpdateProgress?.ErrorLevel}");
            }
            else
            {
                Logger.LogMessage("UP - update progress - failed to deserialize JSON");
            }

            return updateDetails;
        }

        /// <summary>
        /// A nonzero pid adds -p to the arguments and 0 leaves it out. Returns null and clears
        /// Device.Inst when the tool reports no device, when no supported device name is found, or
        /// when a supported model other than the one held is found. Each of these also deletes the
        /// firmware and log files.
        /// </summary>
        internal static ProductDetails CheckDeviceConnection(int pid = 0)
        {
            CleanUpLogFiles();

            var arguments = pid != 0
                ? $" -l \"{GetLogsRelativePath()}\"" + $" -d \"{Logger.CheckDeviceConnectionLogFilePath}\"" + $" -p {pid} -n"
                : $" -l \"{GetLogsRelativePath()}\"" + $" -d \"{Logger.CheckDeviceConnectionLogFilePath}\"" + " -n";

            if (RunExe(CheckDeviceConnectionExe, arguments) == DeviceNotConnectedErrorCode)
            {
                CleanUpLogAndUpdateFiles();
                Device.Inst.SetDevice(null);
                return null;
            }

            var productDetails = FileHelper.
                DeserializeJsonResult<ProductDetails>(FileHelper.ReadFile(Constants.FirmwareLocation, LogFile));

            // When the same model is still connected, the versions already held in Device.Inst
            // overwrite the ones in the result before SetDevice receives it.
            if (productDetails?.ConnectedDevice?.Name == Device.Inst.Name)
            {
                if (productDetails?.ConnectedDevice != null)
                {
                    productDetails.ConnectedDevice.Version = Device.Inst.Version.ToString();
                    productDetails.ConnectedDevice.Version1 = Device.Inst.Version1.ToString();
                }
            }

            if (IsSupportedDevice(productDetails?.ConnectedDevice?.Name))
            {
                if (IsSupportedDevice(Device.Inst.Name))
                {
                    // Example: Device.Inst holds SpaceName and the tool reports MMX200Name; both
                    // are supported and differ, so null is returned. If Device.Inst holds no
                    // supported name, any supported device is accepted.
                    if (Device.Inst.Name != productDetails?.ConnectedDevice?.Name)
                    {
                        Device.Inst.SetDevice(null);
                        CleanUpLogAndUpdateFiles();
                        return null;
                    }
                }

                Device.Inst.SetDevice(productDetails);
                Device.Inst.ErrorDeviceName = Device.Inst.Name;
                return productDetails;
            }

            CleanUpLogAndUpdateFiles();
            Device.Inst.SetDevice(null);
            return null;
        }

        /// <summary>
        /// Accepts exactly eleven names; null or any other name returns false.
        /// </summary>
        private static bool IsSupportedDevice(string deviceName)
        {
            if (deviceName == Constants.AmironWirelessName ||
                deviceName == Constants.AventhoWirelessName ||
                deviceName == Constants.XelentoWirelessName ||
                deviceName == Constants.LagoonName ||
                deviceName == Constants.PhonumName ||
                deviceName == Constants.SpaceName ||
                deviceName == Constants.SpaceProName ||
                deviceName == Constants.SpaceDongleName ||
                deviceName == Constants.MMX200Name ||
                deviceName == Constants.MMX170Name ||
                deviceName == Constants.LLDongleName)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs a full CheckDeviceConnection with all its effects on Device.Inst and the files;
        /// true only when details came back with a non-empty name.
        /// </summary>
        internal static bool IsDeviceConnectionAlive(int pid = 0)
        {
            var productDetails = pid != 0 ? CheckDeviceConnection(pid) : CheckDeviceConnection();

            return productDetails?.ConnectedDevice?.Name != string.Empty && productDetails != null;
        }

        /// <summary>
        /// Removes the four firmware images as well as the logs.
        /// </summary>
        internal static void CleanUpLogAndUpdateFiles()
        {
            DeleteFirmwareFiles();
            CleanUpLogFiles();
        }

        internal static void CleanUpLogFiles()
        {
            CleanUpCheckDeviceConnectionLogFile();
            CleanUpUpdateLogFile();
        }

        internal static void DeleteFirmwareFiles()
        {
            FileHelper.DeleteFile(Constants.FirmwareLocation, DfuFirmwareFile);
            FileHelper.DeleteFile(Constants.FirmwareLocation, StmFirmwareFile);
            FileHelper.DeleteFile(Constants.FirmwareLocation, ActionsFirmwareFile);
            FileHelper.DeleteFile(Constants.FirmwareLocation, DSPFirmwareFile);
        }

        /// <summary>
        /// Value passed after -l to each tool.
        /// </summary>
        private static string GetLogsRelativePath()
        {
            return ".";

        }

        private static string GetFirmwareFolderPath()
        {
            return Constants.FirmwareLocation;
        }

        private static void CleanUpCheckDeviceConnectionLogFile()
        {
            FileHelper.DeleteFile(Constants.FirmwareLocation, LogFile);
        }

        private static void CleanUpUpdateLogFile()
        {
            FileHelper.DeleteFile(Constants.FirmwareLocation, CsrUpdateLogFile);
            FileHelper.DeleteFile(Constants.FirmwareLocation, StmUpdateLogFile);
            FileHelper.DeleteFile(Constants.FirmwareLocation, ActionsUpdateLogFile);
            FileHelper.DeleteFile(Constants.FirmwareLocation, ActionsUpdateLogFile);
        }
    }

    /// <summary>
    /// Deserialized from the connection tool's JSON log; ConnectedDevice supplies the Name, Mode,
    /// Pid and version fields read by CheckDeviceConnection and DeviceUpdater.
    /// </summary>
    public class ProductDetails
    {
        public ConnectedDevice ConnectedDevice { get; set; }
        public int? numberConnectedDevices { get; set; }
        public string pidListConnectedDevices { get; set; }
    }

    public class UpdateDetails
    {
        public UpdateProgress UpdateProgress { get; set; }
    }

    /// <summary>
    /// Progress is a percent, and callers treat any ErrorLevel other than 0 as failure.
    /// </summary>
    public class UpdateProgress
    {
        public int Progress { get; set; }

        public int ErrorLevel { get; set; }
    }
}
