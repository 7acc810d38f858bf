namespace AlnoRel
{
    /// <summary>
    /// Receives an integer error code when a download completes.
    /// </summary>
    public delegate void DownloadDelegate(int error);

    enum LoadUpdatesResponse
    {
        LoadingAsyncServer,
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
