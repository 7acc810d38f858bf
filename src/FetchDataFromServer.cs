/*
 * Starts one asynchronous web download per instance and reports the result through the optional
 * delegate: 0 for success, -1 for failure. Download sets a no-cache policy, the default proxy with
 * default credentials, and server credentials. It then either saves a firmware file to the local
 * path or fetches raw bytes. It returns true as soon as the request has started, not when it
 * finishes. For byte requests the completion handler decodes the bytes, stores the device list or
 * the release-note text in UpdateStorage, then calls the delegate. Results that arrive in offline
 * mode are dropped without calling it.
 */
using System;
using System.Net;
using AlnoRel.Helpers;
using System.Net.Cache;
using AlnoRel.UpdateFirmware.Versions;
using System.ComponentModel;
using System.Text;
using System.IO;

namespace AlnoRel
{
    /// <summary>
    /// Handles server call to get json file with firmware versions
    /// and also server call to get firmware file,
    /// </summary>
    internal class FetchDataFromServer
    {
        #region class data
        /// <summary>
        /// May be null. Both handlers call it with ?. so no callback happens then.
        /// </summary>
        private readonly DownloadDelegate _onDownloadFinished;
        private readonly string _serverPath;
        /// <summary>
        /// Read only for FirmwareFileDownload; the other request types ignore it.
        /// </summary>
        private readonly string _localPath;
        private readonly RequestType _requestType;

        /// <summary>
        /// JsonData and ReleaseNoteData use the byte download and are handled in Wc_DataCompleted.
        /// FirmwareFileDownload writes straight to the local path and is handled in
        /// Wc_FileCompleted.
        /// </summary>
        internal enum RequestType
        {
            JsonData,
            ReleaseNoteData,
            FirmwareFileDownload
        }
        #endregion

        /// <summary>
        /// Nothing is checked here. A null or relative serverPath, or a null localPath for a file
        /// download, throws inside Download's try block, so Download returns false.
        /// </summary>
        public FetchDataFromServer(string serverPath, RequestType requestType, DownloadDelegate del = null, string localPath = null)
        {
            _serverPath = serverPath;
            _localPath = localPath;
            _requestType = requestType;
            _onDownloadFinished = del;
        }

        internal bool Download()
        {
            Logger.LogMessage("Download - downloading file", LogType.LogFile);
            using (var client = new WebClient())
            {
                try
                {
                    IWebProxy proxy = WebRequest.DefaultWebProxy;
                    // NoCacheNoStore makes every call go to the server, never to a cached copy.
                    client.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                    proxy.Credentials = CredentialCache.DefaultCredentials;
                    client.Credentials = new NetworkCredential(Constants.ServerUserName, Constants.ServerPassword);
                    client.Proxy = proxy;
                    // The firmware folder is created before the file download starts.
                    if (_requestType == RequestType.FirmwareFileDownload)
                    {
                        GenerateIxbeviaDirectory();
                        // The completion handler is attached before the async call, so the finish
                        // event cannot be missed.
                        client.DownloadFileCompleted += Wc_FileCompleted;
                        client.DownloadFileAsync(new Uri(_serverPath), _localPath);
                    }
                    else
                    {
                        client.DownloadDataCompleted += Wc_DataCompleted;
                        client.DownloadDataAsync(new Uri(_serverPath));
                    }
                }
                catch (Exception ex)
                {
                    // This catch covers only starting the request. Network failures later reach
                    // the handlers through Error.
                    Logger.LogMessage("Download - Failed to start download. Exception: " + ex.ToString(), LogType.LogFile);
                    return false;
                }
            }
            // Reached as soon as the request is queued, before any data arrives.
            Logger.LogMessage("Download - data downloaded succesfully", LogType.LogFile);
            return true;
        }

        private void GenerateIxbeviaDirectory()
        {
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(Constants.FirmwareLocation))
            {
                Directory.CreateDirectory(Constants.FirmwareLocation);
            }
        }

        private void Wc_DataCompleted(object sender, DownloadDataCompletedEventArgs downloadData)
        {
            // In offline mode the delegate is not called, so a caller waiting for a status gets
            // none.
            if (OfflineModeHandler.isOfflineMode)
            {
                Logger.LogMessage("versions received from server, ignoring because in offline mode", LogType.LogFile);
                return;
            }
            var responseStatus = downloadData.Error == null ? 0 : -1;
            try
            {
                Logger.LogMessage("Download - parsing data", LogType.LogFile);
                // If the request failed, reading Result throws, so the catch reports -1. The JSON
                // is decoded as UTF-8.
                string result = Encoding.UTF8.GetString(downloadData.Result);
                // A file request never reaches this switch. JSON that deserializes to null stores
                // a null device list and still reports 0.
                switch (_requestType)
                {
                    case RequestType.JsonData:
                        var deserializedData = FileHelper.DeserializeJsonResult<FirmwareUpdateJsonResult>(result);
                        UpdateStorage.DevicesUpdates = deserializedData?.Devices;
                        break;
                    case RequestType.ReleaseNoteData:
                        UpdateStorage.ReleaseNotes = result;
                        break;
                }
            }
            catch (Exception)
            {
                responseStatus = -1;
                // Parse errors and request errors both report -1 from here.
                _onDownloadFinished?.Invoke(responseStatus);
                Logger.LogMessage("Download - Failed to parse download data", LogType.LogFile);
                return;
            }
            Logger.LogMessage("Download - Finished, response status " + responseStatus, LogType.LogFile);
            _onDownloadFinished?.Invoke(responseStatus);
        }

        private void Wc_FileCompleted(object sender, AsyncCompletedEventArgs exception)
        {
            Logger.LogMessage("Download - File downloaded with exception(if any): " + exception.Error, LogType.LogFile);
            // Any Error, network or write, becomes -1.
            var responseStatus = exception.Error == null ? 0 : -1;
            _onDownloadFinished?.Invoke(responseStatus);
        }
    }
}
