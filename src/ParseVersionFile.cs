/*
 * Keeps one shared instance that works out which firmware upgrades apply to a connected device and
 * hands out their file paths one at a time. CheckNewFirmwareAvailable has to run first. It resets
 * state when the device name changes, builds ascending upgrade lists from
 * UpdateStorage.DevicesUpdates for component 0 and, for Phonum and MMX 200, for component 1, and
 * sets the item counters. GetNextFirmwareRelativePath then walks those lists with one cursor
 * shared by both, and GetReleaseNotesRelativePath reads the newest component-0 entry.
 * GetUpgradeFirmwareVersion keeps versions newer than the installed one, either all of them or
 * only those reached through CompatibleVersions chains, which GetCompatibleVersions follows
 * recursively.
 */
using AlnoRel.UpdateFirmware.Versions;
using AlnoRel.Helpers;
using System;
using Version = AlnoRel.UpdateFirmware.Versions.Version;
using System.Threading;
using System.Linq;
using System.Collections.Generic;

namespace AlnoRel;

internal sealed class ParseVersionFile
{
    // Singleton thread safe
    private static ParseVersionFile instance = null;
    /// <summary>
    /// Instance takes this lock on every read, not just the first, so concurrent first calls still
    /// create only one object.
    /// </summary>
    private static readonly object padlock = new object();

    private const string DefaultCultureInfo = "en";
    private const string GermanCultureInfo = "de";
    private const string ChineseCultureInfo = "zh";
    /// <summary>
    /// When true, GetUpgradeFirmwareVersion ignores the installed version and offers at most the
    /// single newest matching version.
    /// </summary>
    private bool _isServiceMode;
    /// <summary>
    /// Component-0 upgrade list, sorted ascending by version, so its last entry is the target
    /// version.
    /// </summary>
    private Version[] _upgradeFirmwareVersion;
    /// <summary>
    /// Component-1 upgrade list, filled only for Phonum and MMX 200.
    /// </summary>
    private Version[] _upgradeFirmwareVersion1;

    private int _remainingItems;
    /// <summary>
    /// Cursor into whichever list GetNextFirmwareRelativePath reads; the same field serves both
    /// components, so they advance together.
    /// </summary>
    private int _lastIndex;
    private int _itCount;

    /// <summary>
    /// Set from outside; the next CheckNewFirmwareAvailable rebuilds both lists and clears it.
    /// </summary>
    private bool _dfuReset;
    /// <summary>
    /// Name of the device last checked; a different name makes CheckNewFirmwareAvailable reset all
    /// counters and lists.
    /// </summary>
    private string _deviceName;

    /// <summary>
    /// Read through to UpdateStorage on every access, so updates placed there later are seen
    /// without a reset.
    /// </summary>
    private UpdateFirmware.Versions.Device[] _devices
    {
        get
        {
            return UpdateStorage.DevicesUpdates;
        }
    }

    public static ParseVersionFile Instance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new ParseVersionFile();
                }
                return instance;
            }
        }
    }

    public int RemainingItems => _remainingItems;

    public int ItemCount => _itCount;

    public int LastIndex
    {
        // Reports the index of the entry last handed out: after one fetch the cursor is 1 and this
        // returns 0, and it never goes below 0.
        get => _lastIndex - 1 < 0 ? 0 : _lastIndex - 1;
        set
        {
            // Values outside 0 to _itCount - 1 are ignored silently; after setting 2 the getter
            // reads 1.
            if (value >= 0 && value < _itCount)
            {
                _lastIndex = value;
            }
        }
    }

    public bool IsDfuReset
    {
        get => _dfuReset;
        set => _dfuReset = value;
    }

    private ParseVersionFile()
    {
        _itCount = _lastIndex = _remainingItems = 0;
        _isServiceMode = false;
    }

    /// <summary>
    /// Returns true when there is something to install, and sets the device's target version(s) and
    /// the counters that GetNextFirmwareRelativePath relies on.
    /// </summary>
    public bool CheckNewFirmwareAvailable(Device device, bool isFirstCall = false)
    {
        Logger.LogMessage("PVF - checking available fw", LogType.LogFile);
        bool refreshOnDeviceChange = false;
        if (isFirstCall || _deviceName != device.Name)
        {
            _deviceName = device.Name;
            refreshOnDeviceChange = true;
            _itCount = _lastIndex = _remainingItems = 0;
            _upgradeFirmwareVersion1 = null;
            // Service mode is entered when the installed version string is one of these two values
            // or the device is flagged as broken.
            _isServiceMode = device.Version.ToString() == "1.0.38" || device.Version.ToString() == "0.0.00" || Device.Inst.IsBrokenAventho;
        }
        // The component-0 list is rebuilt when it is empty, after a DFU reset, or for a new
        // device; otherwise the earlier result and cursor are kept.
        if ((_upgradeFirmwareVersion is null || _upgradeFirmwareVersion.Length == 0 || _dfuReset) || refreshOnDeviceChange || isFirstCall)
        {
            // A DFU reset starts the component-1 list anew too.
            if (_dfuReset)
            {
                _upgradeFirmwareVersion1 = null;
            }
            _upgradeFirmwareVersion = GetUpgradeFirmwareVersion(device.Version, device.Name);
            _dfuReset = false;
        }
        // For device names outside this set an empty list ends the check here; the listed names
        // get a second lookup below.
        if (_upgradeFirmwareVersion.Length == 0 && device.Name != "Phonum" &&
            device.Name != "SPACE" && device.Name != "SPACEDongle" && device.Name != "SPACE PRO" &&
            device.Name != "MMX 200" && device.Name != "MMX 170" && device.Name != "LL Dongle")
        {
            return false;
        }
        // Phonum first tries both components under the compatibility rules, then retries any empty
        // list with isNotCompatible set, which accepts every newer version of that component.
        if (device.Name == "Phonum")
        {
            if (_upgradeFirmwareVersion is null || _upgradeFirmwareVersion.Length == 0)
            {
                _upgradeFirmwareVersion1 = GetUpgradeFirmwareVersion(device.Version1, device.Name, "1");
            }
            if (_upgradeFirmwareVersion.Length == 0 && _upgradeFirmwareVersion1 is null)
            {
                return false;
            }
            if (_upgradeFirmwareVersion is null || _upgradeFirmwareVersion.Length == 0)
            {
                _upgradeFirmwareVersion = GetUpgradeFirmwareVersion(device.Version, device.Name, "0", true);
            }
            if (_upgradeFirmwareVersion1 is null || _upgradeFirmwareVersion1.Length == 0)
            {
                _upgradeFirmwareVersion1 = GetUpgradeFirmwareVersion(device.Version1, device.Name, "1", true);
            }
            var newFirmwareAvailable = false;
            if (_upgradeFirmwareVersion?.Length != 0)
            {
                newFirmwareAvailable = true;
                // The newest entry of each list becomes the target version for that component.
                device.NewFirmwareVersion = new FirmwareVersion(_upgradeFirmwareVersion?.LastOrDefault()?.VersionNumber);
            }
            if (_upgradeFirmwareVersion1?.Length != 0)
            {
                newFirmwareAvailable = true;
                device.NewFirmwareVersion1 = new FirmwareVersion(_upgradeFirmwareVersion1?.LastOrDefault()?.VersionNumber);
            }
            if (!newFirmwareAvailable)
            {
                return newFirmwareAvailable;
            }
            // The counters take the component-1 list length, not the component-0 length; with
            // three component-1 entries both become 3.
            _itCount = _remainingItems = _upgradeFirmwareVersion1.Length;
        }
        else if (device.Name == "MMX 200")
        {
            if (_upgradeFirmwareVersion is null || _upgradeFirmwareVersion.Length == 0)
            {
                _upgradeFirmwareVersion1 = GetUpgradeFirmwareVersion(device.Version1, device.Name, "1");
            }
            if (_upgradeFirmwareVersion.Length == 0 && _upgradeFirmwareVersion1 is null)
            {
                return false;
            }
            if (_upgradeFirmwareVersion is null || _upgradeFirmwareVersion.Length == 0)
            {
                _upgradeFirmwareVersion = GetUpgradeFirmwareVersion(device.Version, device.Name, "0", true);
            }
            if (_upgradeFirmwareVersion1 is null || _upgradeFirmwareVersion1.Length == 0)
            {
                _upgradeFirmwareVersion1 = GetUpgradeFirmwareVersion(device.Version1, device.Name, "1", true);
            }
            var newFirmwareAvailable = false;
            if (_upgradeFirmwareVersion?.Length != 0)
            {
                newFirmwareAvailable = true;
                device.NewFirmwareVersion = new FirmwareVersion(_upgradeFirmwareVersion?.LastOrDefault()?.VersionNumber);
            }
            if (_upgradeFirmwareVersion1?.Length != 0)
            {
                newFirmwareAvailable = true;
                device.NewFirmwareVersion1 = new FirmwareVersion(_upgradeFirmwareVersion1?.LastOrDefault()?.VersionNumber);
            }
            if (!newFirmwareAvailable)
            {
                return newFirmwareAvailable;
            }
            _itCount = _remainingItems = _upgradeFirmwareVersion1.Length;
            if (device.Name == "MMX 200")
            {
                // For MMX 200 a target version reading "0.0.00" on either component also switches
                // service mode on, affecting later lookups.
                _isServiceMode = device.NewFirmwareVersion.ToString() == "0.0.00" || device.NewFirmwareVersion1.ToString() == "0.0.00";
            }
        }
        else if (device.Name == "SPACE" || device.Name == "SPACEDongle" || device.Name == "SPACE PRO" || 
            device.Name == "MMX 170" || device.Name == "LL Dongle")
        {
            // These devices have one component; an empty compatible list is retried with
            // compatibility ignored.
            if (_upgradeFirmwareVersion is null || _upgradeFirmwareVersion.Length == 0)
            {
                _upgradeFirmwareVersion = GetUpgradeFirmwareVersion(device.Version, device.Name, "0", true);
            }
            var newFirmwareAvailable = false;
            if (_upgradeFirmwareVersion?.Length != 0)
            {
                newFirmwareAvailable = true;
                device.NewFirmwareVersion = new FirmwareVersion(_upgradeFirmwareVersion?.LastOrDefault()?.VersionNumber);
            }
            if (!newFirmwareAvailable)
            {
                return newFirmwareAvailable;
            }
            _itCount = _remainingItems = _upgradeFirmwareVersion.Length;
        }
        else
        {
            // Reached only with a non-empty list for other devices, so LastOrDefault here yields
            // the newest compatible version.
            device.NewFirmwareVersion = new FirmwareVersion(_upgradeFirmwareVersion.LastOrDefault()?.VersionNumber);
            _itCount = _remainingItems = _upgradeFirmwareVersion.Length;
        }

        return true;
    }

    /// <summary>
    /// Returns the file path of the entry at the cursor in the UI language, empty string when the
    /// cursor is past the end or the entry has no version number.
    /// </summary>
    public string GetNextFirmwareRelativePath(string componentNumber = "0", bool isPhonumCall = false)
    {
        string language = DefaultCultureInfo;
        var currLanguage = Thread.CurrentThread.CurrentUICulture.Name;
        // Culture names are matched with Contains, so "de-DE" selects "de"; Chinese is tested
        // after German and wins when both match.
        if (currLanguage.Contains(GermanCultureInfo))
        {
            language = GermanCultureInfo;
        }
        if (currLanguage.Contains(ChineseCultureInfo))
        {
            language = ChineseCultureInfo;
        }
        if (componentNumber == "0")
        {
            if (_lastIndex < _upgradeFirmwareVersion.Length)
            {
                // A Phonum call reads without advancing, so the component-1 call that follows
                // moves the cursor for both. With three entries and cursor 0, a normal call
                // returns entry 0, leaves the cursor at 1 and remaining at 2.
                var next = isPhonumCall ? _upgradeFirmwareVersion[_lastIndex] : _upgradeFirmwareVersion[_lastIndex++];
                _remainingItems = _upgradeFirmwareVersion.Length - _lastIndex;
                // Whether to fall back to English is decided by the release notes, but the
                // language is then used to pick the firmware file path.
                if (next?.ReleaseNotePath?.FirstOrDefault(x => x.LanguageCode == language)?.FilePath is null)
                {
                    language = DefaultCultureInfo;
                }
                Logger.LogMessage("PVF - next firmware version is: " + (next?.VersionNumber is null ? "none " : next?.VersionNumber), LogType.LogFile);
                if (next?.VersionNumber is not null)
                {
                    return next?.FilePath?.FirstOrDefault(x => x.LanguageCode == language)?.FilePath;
                }
                return string.Empty;
            }
            return "";
        }
        else
        {
            if (_lastIndex < _upgradeFirmwareVersion1.Length)
            {
                // Component 1 always advances the shared cursor.
                var next = _upgradeFirmwareVersion1[_lastIndex++];
                _remainingItems = _upgradeFirmwareVersion1.Length - _lastIndex;
                if (next?.ReleaseNotePath?.FirstOrDefault(x => x.LanguageCode == language)?.FilePath is null)
                {
                    language = DefaultCultureInfo;
                }
                Logger.LogMessage("PVF - next stm firmware version is: " + (next?.VersionNumber is null ? "none " : next?.VersionNumber), LogType.LogFile);
                if (next?.VersionNumber is not null)
                {
                    return next?.FilePath?.FirstOrDefault(x => x.LanguageCode == language)?.FilePath;
                }
                return string.Empty;
            }
            return "";
        }
    }

    /// <summary>
    /// Gives the release-notes path of the newest component-0 entry, needing
    /// CheckNewFirmwareAvailable to have filled that list first.
    /// </summary>
    public string GetReleaseNotesRelativePath()
    {
        string language = DefaultCultureInfo;
        var currLanguage = Thread.CurrentThread.CurrentUICulture.Name;
        if (currLanguage.Contains(GermanCultureInfo))
        {
            language = GermanCultureInfo;
        }
        if (currLanguage.Contains(ChineseCultureInfo))
        {
            language = ChineseCultureInfo;
        }
        var next = _upgradeFirmwareVersion.LastOrDefault();
        if (next?.ReleaseNotePath?.FirstOrDefault(x => x.LanguageCode == language)?.FilePath is null)
        {
            // Falls back to English when no release note exists in the UI language.
            language = DefaultCultureInfo;
        }
        if (next?.VersionNumber is not null)
        {
            return next?.ReleaseNotePath?.FirstOrDefault(x => x.LanguageCode == language)?.FilePath;
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds the upgrade list for one component from the stored versions of the named device; an
    /// unknown device or one with no versions yields an empty array.
    /// </summary>
    private Version[] GetUpgradeFirmwareVersion(FirmwareVersion firmwareVersion, string deviceName, string componentNumber = "0", bool isNotCompatible = false)
    {
        var currentDevice = _devices?.FirstOrDefault(x => x.Name == deviceName);
        // Descending order lets service mode take the newest version with FirstOrDefault.
        var deviceVersion = currentDevice?.Versions?.OrderByDescending(v => new FirmwareVersion(v.VersionNumber));
        if (_isServiceMode && deviceVersion is not null)
        {
            // A null ComponentNumber means the version applies to every component. Otherwise the
            // component digit is matched with Contains. No match offers nothing.
            var next = deviceVersion.FirstOrDefault(c => c.ComponentNumber == null || c.ComponentNumber.Contains(componentNumber));
            return next is null ? [] : [next];
        }
        // Keeps only versions strictly newer than the installed one, ascending.
        var devicesWithUpdates = currentDevice?.Versions?.OrderBy(v => new FirmwareVersion(v.VersionNumber))?.Where(p => new FirmwareVersion(p.VersionNumber) > firmwareVersion);
        if (devicesWithUpdates is not null)
        {
            if (isNotCompatible)
            {
                // Ignores CompatibleVersions and returns every newer version for the component.
                return devicesWithUpdates.Where((c) => c.ComponentNumber == null || c.ComponentNumber.Contains(componentNumber)).ToArray();
            }
            if (devicesWithUpdates is not null)
            {
                // Direct matches are newer versions whose CompatibleVersions list names the
                // installed version.
                var versionsSearchedByCompatibleVersions = devicesWithUpdates.Where(v => v.CompatibleVersions.Select(t => new FirmwareVersion(t)).Contains(firmwareVersion));
                var compatibleVersions = new List<Version>(versionsSearchedByCompatibleVersions);
                // Extends the direct matches transitively. If 1.0 is installed, 1.1 lists 1.0 and
                // 1.2 lists 1.1, both are returned. Except keeps each version in the list only
                // once, and the list is sorted again so that it stays ascending.
                GetCompatibleVersions(versionsSearchedByCompatibleVersions, devicesWithUpdates, compatibleVersions);
                return compatibleVersions.Where(c => c.ComponentNumber == null || c.ComponentNumber.Contains(componentNumber)).OrderBy(v => new FirmwareVersion(v.VersionNumber)).ToArray();
            }

            Logger.LogMessage("PVF - device has no compatible updates", LogType.LogFile);
            return new Version[0];
        }
        else
        {
            Logger.LogMessage("PVF - device has no updates", LogType.LogFile);
        }
        return new Version[0];
    }

    /// <summary>
    /// Depth-first search: for each version in source it finds newer versions in original that list
    /// it as compatible, adds those not yet in destination, and recurses on them. Each step moves
    /// to a strictly higher version, so the recursion ends.
    /// </summary>
    private void GetCompatibleVersions(IEnumerable<Version> source, IEnumerable<Version> original, List<Version> destination)
    {
        if (source is not null && original is not null)
        {
            foreach (var versionUpdate in source)
            {
                var currentFw = new FirmwareVersion(versionUpdate.VersionNumber);
                var searchedStack = original?.Where(p => new FirmwareVersion(p.VersionNumber) > currentFw)?.Where(v => v.CompatibleVersions.Select(t => new FirmwareVersion(t)).Contains(currentFw));
                if (searchedStack is not null)
                {
                    destination.AddRange(searchedStack.Except(destination));
                    // Recurses on every version found, including ones already in destination, so a
                    // version can be searched again, but Except still adds each only once.
                    GetCompatibleVersions(searchedStack, original, destination);
                }
            }
        }
    }
}
