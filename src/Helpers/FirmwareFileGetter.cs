/*
 * Gets the current device's firmware files into FirmwareLocation and reports the outcome through
 * the delegate passed in. Old files are deleted first. In offline mode the files are extracted
 * from the archive, and failures report UnzipFailure. Otherwise they are downloaded from
 * ServerRoot, and failures report NetworkError. ParseVersionFile supplies every relative path by
 * component number. When a device needs a second download, it starts from the first download's
 * completion callback, so the result is reported only after the last file.
 */
using AlnoRel.UpdateFirmware;

namespace AlnoRel.Helpers
{
    internal class FirmwareFileGetter
    {
        private readonly FirmwareDelegate _firmwareAcquireFinished;

        private ParseVersionFile _parseVersionFile;
        private FetchDataFromServer _dfuFirmwareFile;
        private FetchDataFromServer _stmFirmwareFile;

        public FirmwareFileGetter(ParseVersionFile versionParser, FirmwareDelegate firmwareDelegate)
        {
            _parseVersionFile = versionParser;
            _firmwareAcquireFinished = firmwareDelegate;
        }

        /// <summary>
        /// Earlier firmware files are removed before either path writes new ones.
        /// </summary>
        public void GetFirmwareFiles()
        {
            UpdateProcess.DeleteFirmwareFiles();
            if (OfflineModeHandler.isOfflineMode) { GetOfflineFirmwareFiles(); }
            else { DownloadFirmwareFiles(); }
        }

        private void GetOfflineFirmwareFiles()
        {
            // These six devices need only the Actions file offline. MMX200 gets no DSP file on
            // this path.
            if (Device.Inst.Name == Constants.SpaceName || Device.Inst.Name == Constants.SpaceDongleName || Device.Inst.Name == Constants.SpaceProName || Constants.MMX200Name == Device.Inst.Name || Constants.MMX170Name == Device.Inst.Name || Constants.LLDongleName == Device.Inst.Name)
            {
                if (!GetLocalActions())
                {
                    Logger.LogMessage("FGG -Failed to copy actions file ", LogType.LogFile);
                    _firmwareAcquireFinished(FirmwareDownloadResponse.UnzipFailure);
                    return;
                }
                Logger.LogMessage("FGG - actions copied", LogType.LogFile);
                _firmwareAcquireFinished(FirmwareDownloadResponse.Success);
            }
            else
            {
                if (!GetLocalCsr())
                {
                    Logger.LogMessage("FGG -Failed to copy csr file ", LogType.LogFile);
                    _firmwareAcquireFinished(FirmwareDownloadResponse.UnzipFailure);
                    return;
                }


                // Phonum needs an STM file after the CSR file. A CSR failure has already returned
                // above.
                if (Device.Inst.Name == Constants.PhonumName)
                {

                    if (GetLocalStm())
                    {
                        Logger.LogMessage("FGG - stm file succesfully copied ", LogType.LogFile);
                        _firmwareAcquireFinished(FirmwareDownloadResponse.Success);
                    }
                    else
                    {
                        Logger.LogMessage("FGG - failed to copy stm file", LogType.LogFile);
                        _firmwareAcquireFinished(FirmwareDownloadResponse.UnzipFailure);
                    }
                }
                else
                {
                    Logger.LogMessage("FGG - csr copied", LogType.LogFile);
                    _firmwareAcquireFinished(FirmwareDownloadResponse.Success);
                }
            }
        }

        private bool GetLocalActions()
        {
            string actionsPath = _parseVersionFile.GetNextFirmwareRelativePath(Constants.DfuUpdateComponentNumber, false);
            string targetPath = Constants.FirmwareLocation + "\\" + Constants.ActionsFirmwareName;
            return OfflineModeHandler.ExtractFile(actionsPath, targetPath);
        }
        private bool GetLocalCsr()
        {
            // The flag passed to the parser is true only for Phonum.
            string csrPath = _parseVersionFile.GetNextFirmwareRelativePath(Constants.DfuUpdateComponentNumber, Device.Inst.Name == Constants.PhonumName);
            string targetPath = Constants.FirmwareLocation + "\\" + Constants.DfuFirmwareName;
            return OfflineModeHandler.ExtractFile(csrPath, targetPath);
        }
        private bool GetLocalStm()
        {
            string stmPath = _parseVersionFile.GetNextFirmwareRelativePath(Constants.PhonumStmUpdateComponentNumber, false);
            string targetPath = Constants.FirmwareLocation + "\\" + Constants.StmFirmwareName;
            return OfflineModeHandler.ExtractFile(stmPath, targetPath);
        }

        private void DownloadFirmwareFiles()
        {
            // The target defaults to the CSR file name and switches to the Actions name for the
            // six devices below.
            var destination = Constants.FirmwareLocation + "\\" + Constants.DfuFirmwareName;
            if (Device.Inst.Name == Constants.SpaceName || Device.Inst.Name == Constants.SpaceDongleName || Device.Inst.Name == Constants.SpaceProName||Device.Inst.Name == Constants.MMX200Name || Device.Inst.Name == Constants.MMX170Name || Device.Inst.Name == Constants.LLDongleName)
            {
                destination = Constants.FirmwareLocation + "\\" + Constants.ActionsFirmwareName ;
            }
            Logger.LogMessage("FFG -downloading firmware at path: "+ destination, LogType.LogFile);
            // The relative path is appended to ServerRoot. The flag is true for Phonum and MMX200.
            var path0 = Constants.ServerRoot + _parseVersionFile.GetNextFirmwareRelativePath(Constants.DfuUpdateComponentNumber,Device.Inst.Name == Constants.PhonumName || Device.Inst.Name==Constants.MMX200Name);
            _dfuFirmwareFile = new FetchDataFromServer(path0, FetchDataFromServer.RequestType.FirmwareFileDownload, CsrDownloadDelegate, destination);

            // A false return is reported as NetworkError at once. A true return leaves the result
            // to CsrDownloadDelegate.
            if (!_dfuFirmwareFile.Download())
            {
                _firmwareAcquireFinished(FirmwareDownloadResponse.NetworkError);
            }
        }

        /// <summary>
        /// Runs after the first file finishes, whether that file is CSR or Actions. An error value
        /// of 0 means success, and any other value becomes NetworkError.
        /// </summary>
        private void CsrDownloadDelegate(int error)
        {
            if (error != 0)
            {
                _firmwareAcquireFinished(FirmwareDownloadResponse.NetworkError);
                return;
            }

            // Phonum and MMX200 chain a second download whose result is reported by
            // StmDownloadDelegate. Other devices finish with the first file.
            if (Device.Inst.Name == Constants.PhonumName)
            {
                var destination = Constants.FirmwareLocation + "\\" + Constants.StmFirmwareName;
                var path = Constants.ServerRoot + _parseVersionFile.GetNextFirmwareRelativePath(Constants.PhonumStmUpdateComponentNumber,false);

                _stmFirmwareFile = new FetchDataFromServer(path, FetchDataFromServer.RequestType.FirmwareFileDownload,
                    StmDownloadDelegate, destination);

                if (!_stmFirmwareFile.Download())
                {
                    _firmwareAcquireFinished(FirmwareDownloadResponse.NetworkError);
                    return;
                }
            }
            else if (Device.Inst.Name==Constants.MMX200Name)
            {
                // MMX200 downloads its DSP file as component "1" and reuses the STM callback and
                // field.
                var destination = Constants.FirmwareLocation + "\\" + Constants.DSPFirmwareName;
                var path = Constants.ServerRoot + _parseVersionFile.GetNextFirmwareRelativePath(Constants.MMX200DSPUpdateComponentNumber, false);
                _stmFirmwareFile = new FetchDataFromServer(path, FetchDataFromServer.RequestType.FirmwareFileDownload,
                    StmDownloadDelegate, destination);
                if (!_stmFirmwareFile.Download())
                {
                    _firmwareAcquireFinished(FirmwareDownloadResponse.NetworkError);
                    return;
                }
            }
            else
            {
                _firmwareAcquireFinished(FirmwareDownloadResponse.Success);
            }
        }

        private void StmDownloadDelegate(int error)
        {
            if (error != 0)
            {
                _firmwareAcquireFinished(FirmwareDownloadResponse.NetworkError);
                return;
            }
            _firmwareAcquireFinished(FirmwareDownloadResponse.Success);
        }
    }
}
