/*
 * Loads firmware updates from a password-protected offline archive and keeps the offline state,
 * archive path and version in application settings, saving them on every change. A caller sets
 * NewArchivePath and calls Unzip. Unzip checks the extension, reads version.txt, rejects a version
 * lower than the loaded one, reopens the archive, records its path, and has UpdateStorage load
 * local updates. If that load fails, offline mode is switched off again. Every Unzip exit clears
 * NewArchivePath. A single shared ZipFile handle serves ExtractFile and is replaced each time text
 * is read from an archive.
 */
using System;
using Ionic.Zip;
using System.IO;

namespace AlnoRel.Helpers
{
    enum UnzipResult
    {
        Success,
        LowerVersion,
        Failure
    }

    static class OfflineModeHandler
    {
        /// <summary>
        /// Backed by persisted settings, so offline mode survives restarts. Only this class can
        /// change it, and each change is logged and saved at once.
        /// </summary>
        public static bool isOfflineMode
        {
            get
            {
                return Properties.Settings.Default.IsOfflineMode;
            }
            private set
            {
                Logger.LogMessage("offline mode has been changed to " + value.ToString());
                Properties.Settings.Default.IsOfflineMode = value;
                Properties.Settings.Default.Save();
            }
        }

        private static string ArchivePath
        {
            get
            {
                return Properties.Settings.Default.ArchivePath;
            }
            set
            {
                Logger.LogMessage("offline mode archive path has been changed to " + value);
                Properties.Settings.Default.ArchivePath = value;
                Properties.Settings.Default.Save();
            }
        }

        public static string Version
        {
            get
            {
                return Properties.Settings.Default.OfflineModeVersion;
            }
            set
            {
                Logger.LogMessage("offline mode version has been changed to " + value);
                Properties.Settings.Default.OfflineModeVersion = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Applied to every archive handle this class opens.
        /// </summary>
        private static string ZipPassword
        {
            get
            {
                return "<ZIP_PASSWORD>";
            }
        }

        public static bool IsFileSupported(string fileName)
        {
            // Plain suffix match on the name, ordinal-case-sensitive. A null name throws here.
            return fileName.EndsWith(Constants.OfflineModeFileExtension);
        }

        public static UnzipResult Unzip()
        {
            Logger.LogMessage("OOM - Unzip");
            if (!IsFileSupported(NewArchivePath))
            {
                Logger.LogMessage("OOM - tried to open unsupported file type");
                CleanUnzippingData();
                return UnzipResult.Failure;
            }

            try
            {
                // On success this has already stored the new Version in settings. If loading
                // updates fails later, DisableOfflineMode resets it to "".
                UnzipResult checkVersionResult = ReadVersionFromNewArchive(NewArchivePath);
                if (checkVersionResult != UnzipResult.Success)
                {
                    // The version read left zipFile pointing at the new archive, so it is closed and
                    // dropped when that archive is rejected.
                    zipFile?.Dispose();
                    zipFile = null;
                    CleanUnzippingData();
                    return checkVersionResult;
                }

                Logger.LogMessage("OOM - Opening file at path: " + NewArchivePath);
                // The version read left zipFile open on this same archive, so that handle is
                // closed before the archive is reopened for later extraction.
                zipFile?.Dispose();
                zipFile = ZipFile.Read(NewArchivePath);
                zipFile.Password = ZipPassword;
                Logger.LogMessage("OOM - Done opening");
                // Stored before loading updates, so reads through ReadTextFromArchiveFile already
                // target the new archive.
                ArchivePath = NewArchivePath;
                bool updatesLoaded = LoadVersionsInfo();
                CleanUnzippingData();
                // Success requires UpdateStorage to report that it loaded offline-mode updates.
                // Any other response returns Failure, after offline mode has been disabled.
                return updatesLoaded ? UnzipResult.Success : UnzipResult.Failure;
            }
            catch (Exception e)
            {
                CleanUnzippingData();
                Logger.LogMessage("OOM - Failed to unzip file at path: " + NewArchivePath + " Exception: " + e.ToString());
                return UnzipResult.Failure;
            }
        }

        public static bool ExtractFile(string fileRelativePath, string destination)
        {
            try
            {
                // Uses whatever handle is current. If Unzip never succeeded or offline mode was
                // disabled, zipFile is null, and the resulting exception is caught below and gives
                // false.
                ZipEntry entryToExtract = zipFile[fileRelativePath];
                if (entryToExtract == null)
                {
                    Logger.LogMessage("OOM - failed to extract, path not found in archive " + fileRelativePath);
                    return false;
                }
                entryToExtract.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                // FileMode.Create truncates an existing destination file before the entry is
                // written into it.
                using (FileStream stream = new FileStream(destination, FileMode.Create))
                {
                    entryToExtract.Extract(stream);
                }
            }
            catch (Exception e)
            {
                Logger.LogMessage("OOM - Failed to extract file at path: " + fileRelativePath + " Exception: " + e.ToString());
                return false;
            }
            return true;
        }

        private static UnzipResult ReadVersionFromNewArchive(string path)
        {
            string newArchiveVersion = GetNewArchiveVersion(path);
            // An empty string means version.txt was missing or unreadable, so the archive is
            // rejected as Failure.
            if (newArchiveVersion != string.Empty)
            {
                if (IsVersionOlderThanActual(newArchiveVersion))
                {
                    Logger.LogMessage("OOM - archive " + newArchiveVersion + " has lower version than currently loaded offline mode " + Version + ".");
                    return UnzipResult.LowerVersion;
                }
                Version = newArchiveVersion;
                return UnzipResult.Success;
            }
            Logger.LogMessage("OOM - Failed to read archive version");
            return UnzipResult.Failure;
        }

        /// <summary>
        /// Returns true only when offline mode is on and both versions parse as integers with the
        /// current one larger. With "12" loaded, "10" is older, while "12" and "13" are accepted. A
        /// trailing newline such as "13\r\n" still parses, because int.TryParse allows surrounding
        /// whitespace.
        /// </summary>
        private static bool IsVersionOlderThanActual(string newVersion)
        {
            if (!isOfflineMode)
            {
                return false;
            }

            int currentVersion = 0, newParsedVersion = 0;
            bool currentVersionParsingSuccess = int.TryParse(Version, out currentVersion);
            bool newVersionParsingSuccess = int.TryParse(newVersion, out newParsedVersion);

            // A non-integer version such as "1.2" on either side is treated as not older, so the
            // archive is accepted.
            if (!newVersionParsingSuccess || !currentVersionParsingSuccess)
            {
                Logger.LogMessage("Something went wrong while comparing versions");
                return false;
            }

            return currentVersion > newParsedVersion;
        }

        private static string GetNewArchiveVersion(string path)
        {
            return ReadFileContentFromArchive("version.txt", NewArchivePath);
        }

        public static string ReadTextFromArchiveFile(string relativeFilePath)
        {
            return ReadFileContentFromArchive(relativeFilePath, ArchivePath);
        }

        /// <summary>
        /// Reopens the archive on every call and replaces zipFile, closing the one it held. A
        /// missing entry and a failure both return "".
        /// </summary>
        private static string ReadFileContentFromArchive(string relativeFilePath, string archivePath)
        {
            string text = "";
            try
            {
                zipFile?.Dispose();
                zipFile = ZipFile.Read(archivePath);
                zipFile.Password = ZipPassword;
                ZipEntry versionEntry = zipFile[relativeFilePath];
                if (versionEntry == null)
                {
                    Logger.LogMessage("OOM - file not found inside archive.");
                    return text;
                }

                MemoryStream stream = new MemoryStream();
                versionEntry.Extract(stream);
                // Extract leaves the stream positioned at its end. Rewinding lets the reader see
                // the whole entry.
                stream.Position = 0;
                text = new StreamReader(stream).ReadToEnd();
            }
            catch (Exception e)
            {
                text = "";
                Logger.LogMessage("Failed to read text file inside  archive. Exception: " + e.ToString());
            }
            return text;
        }

        /// <summary>
        /// The one open archive handle, shared by extraction and text reads. Whichever method
        /// opened it last decides which archive it points at.
        /// </summary>
        private static ZipFile zipFile;

        /// <summary>
        /// Set by the caller before Unzip. Every return path of Unzip, including the exception
        /// path, resets it to "".
        /// </summary>
        public static string NewArchivePath = "";
        private static void CleanUnzippingData()
        {
            NewArchivePath = "";
        }

        private static bool LoadVersionsInfo()
        {
            // Offline mode is switched on before LoadLocalUpdates runs, and rolled back through
            // DisableOfflineMode unless that call reports LoadedOfflineMode.
            isOfflineMode = true;
            bool updatesVersionFileLoaded = UpdateStorage.LoadLocalUpdates() == LoadLocalVersionsResponse.LoadedOfflineMode;

            if (!updatesVersionFileLoaded)
            {
                DisableOfflineMode();
            }
            return updatesVersionFileLoaded;
        }

        public static void DisableOfflineMode()
        {
            Logger.LogMessage("OOM - Disabling offline mode");
            // Releases the archive and clears the three persisted settings, each saved separately,
            // then reloads updates through UpdateStorage.LoadUpdates.
            zipFile?.Dispose();
            zipFile = null;
            isOfflineMode = false;
            Version = "";
            ArchivePath = "";
            UpdateStorage.LoadUpdates();
            Logger.LogMessage("OOM - Disabled offline mode");
        }


    }
}
