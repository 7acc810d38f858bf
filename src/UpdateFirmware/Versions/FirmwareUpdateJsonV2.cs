/*
 * Plain data classes for a firmware update JSON document: a result lists devices, each with a name
 * and versions, and each version carries its number, component, compatible versions and
 * per-language file and release-note paths.
 */
using System;

namespace AlnoRel.UpdateFirmware.Versions
{
    public class FilePathDetails
    {
        public string LanguageCode { get; set; }
        public string FilePath { get; set; }
    }

    public class Version
    {
        public string VersionNumber { get; set; }

        public string ComponentNumber { get; set; }

        public string[] CompatibleVersions { get; set; }

        public FilePathDetails[] ReleaseNotePath { get; set; }

        public FilePathDetails[] FilePath { get; set; }
    }

    public class Device
    {
        public Version[] Versions { get; set; }

        public string Name { get; set; }
    }

    public class FirmwareUpdateJsonResult
    {
        public Device[] Devices { get; set; }
    }
}
