using System;
using System.IO;
using System.Threading.Tasks;
using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware.Versions;

namespace AlnoRel
{
    /// <summary>
    /// Holds the device list shared by the app; LoadUpdates and LoadLocalUpdates reset it to null
    /// on every call.
    /// </summary>
    static class UpdateStorage
    {
        internal static UpdateFirmware.Versions.Device[] DevicesUpdates;
        internal static string ReleaseNotes = null;

        /// <summary>
        /// Starts async check for new versions.
        /// If no local setup is found, async Load from Server
        /// </summary>
        internal static LoadUpdatesResponse LoadUpdates()
        {
            //clean up all setted variable
            DevicesUpdates = null;

            // Offline archive and local file take precedence; the server is asked only when
            // neither applies.
            var localUpdatesResult = LoadLocalUpdates();
            if (localUpdatesResult == LoadLocalVersionsResponse.NoLocalSetup)
            {
                // No local setup was found, so we now start to check the remote server
                Logger.LogMessage("US - getting versions from server", LogType.LogFile);

                var versionFile = new FetchDataFromServer(Constants.ServerRoot + "/Versions.json",
                    FetchDataFromServer.RequestType.JsonData);
                // Not awaited: DevicesUpdates is still null when this returns, so the caller must
                // wait for the download instead of reading it.
                Task.Run(() => versionFile.Download());

                return LoadUpdatesResponse.LoadingAsyncServer;
            }

            if (localUpdatesResult == LoadLocalVersionsResponse.LoadedLocalVersions ||
                localUpdatesResult == LoadLocalVersionsResponse.LoadedOfflineMode)
            {
                return LoadUpdatesResponse.LoadedLocal;
            }

            //failed to load local updates
            if (OfflineModeHandler.isOfflineMode == false)
            {
                return LoadUpdatesResponse.FailedToLoadLocal;
            }

            return LoadUpdatesResponse.FailedToLoadOfflineMode;
        }

        /// <summary>
        /// Load versions from local file/offline archive. Sets DevicesUpdates.
        /// </summary>
        /// <returns> if successfull loaded all updates</returns>
        internal static LoadLocalVersionsResponse LoadLocalUpdates()
        {
            //clean up all setted variable
            DevicesUpdates = null;
            // Stays NoLocalSetup only when not in offline mode and no local file exists, which is
            // what sends LoadUpdates to the server.
            var returnResult = LoadLocalVersionsResponse.NoLocalSetup;
            var localVersionsFile = Constants.VersionFilePath;

            //check if the app is started in offline mode and then get json from archive
            if (OfflineModeHandler.isOfflineMode)
            {
                Logger.LogMessage("US - getting updates from offline mode", LogType.LogFile);

                // Offline mode never falls back to the local file or the server, even if the
                // archive cannot be read.
                returnResult = LoadLocalVersionsResponse.LoadedOfflineMode;
                var jsonContent = OfflineModeHandler.ReadTextFromArchiveFile(@"\Versions.json");
                var result = FileHelper.DeserializeJsonResult<FirmwareUpdateJsonResult>(jsonContent);
                DevicesUpdates = result?.Devices;

                // Null when the archive text does not deserialize or has no Devices.
                if (DevicesUpdates == null)
                {
                    return LoadLocalVersionsResponse.FailedToLoadOfflineMode;
                }

                return returnResult;
            }

            //check if Versions.json exists on disk
            if (File.Exists(localVersionsFile))
            {
                returnResult = LoadLocalVersionsResponse.LoadedLocalVersions;
                Logger.LogMessage("US - get from local json version", LogType.LogFile);
                try
                {
                    var versionFileReader = new StreamReader(localVersionsFile);
                    var jsonVersionResult = versionFileReader.ReadToEnd();
                    versionFileReader.Close();
                    var result = FileHelper.DeserializeJsonResult<FirmwareUpdateJsonResult>(jsonVersionResult);
                    DevicesUpdates = result?.Devices;
                }
                catch (Exception e)
                {
                    Logger.LogMessage("US - failed to load offline versions: " + e.Message, LogType.LogFile);
                    //no success returned, skip process
                    return LoadLocalVersionsResponse.FailedToLoadLocal;
                }
                
                // A local file that parses but has no Devices counts as failed and does not fall
                // back to the server.
                if (DevicesUpdates == null)
                {
                    return LoadLocalVersionsResponse.FailedToLoadLocal;
                }
            }

            return returnResult;
        }
    }

    /// <summary>
    /// Receives an integer error code when a download completes.
    /// </summary>
    public delegate void DownloadDelegate(int error);

    enum LoadUpdatesResponse
    {
        LoadingAsyncServer,
        LoadedLocal,
        FailedToLoadOfflineMode,
        FailedToLoadLocal
    };

    enum LoadLocalVersionsResponse
    {
        /// <summary>
        /// LoadVersionsInfo accepts an offline archive only when loading returns this value.
        /// </summary>
        LoadedOfflineMode,
        LoadedLocalVersions,
        FailedToLoadLocal,
        FailedToLoadOfflineMode,
        NoLocalSetup
    };
}
