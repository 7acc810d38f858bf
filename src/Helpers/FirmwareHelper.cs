/*
 * Names the outcomes of a firmware download and declares a callback delegate that receives one.
 */
using Ionic.Zip;
using System.Security.Cryptography;

namespace AlnoRel.Helpers
{
    public enum FirmwareDownloadResponse
    {
        Success,
        UnzipFailure,
        NetworkError,
    }

    public delegate void FirmwareDelegate(FirmwareDownloadResponse response);
}
