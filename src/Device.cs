/*
 * Keeps one shared record of the connected device: its name, product id, current firmware versions
 * and the new firmware versions to install. SetDevice fills the record from product details. It
 * renames one wireless model whose firmware is below 1.0.49 (other than 1.0.38 and the unknown
 * 0.0.00) and sets IsBrokenAventho. NeedsManualDfuSetup then reads the possibly renamed Name and
 * Version to decide whether the device must be put into DFU mode by hand. Inst creates the
 * instance on first access.
 */
using AlnoRel.Helpers;
using AlnoRel.UpdateFirmware;
using AlnoRel.UpdateFirmware.Versions;
using System;

namespace AlnoRel
{
    public class Device
    {
        #region fields
        /// <summary>
        /// Stays null until the first read of Inst.
        /// </summary>
        private static Device _instanceDevice;
        /// <summary>
        /// SetDevice sets this to true but never back to false. Once set, it forces the rename on
        /// every later SetDevice call for that model name, even with newer firmware.
        /// </summary>
        public bool IsBrokenAventho;
        public string Name;
        public int Pid;
        public string ErrorDeviceName;
        public FirmwareVersion Version;
        public FirmwareVersion Version1;
        /// <summary>
        /// SetDevice leaves these two fields alone, so they keep the constructor's 0.0.00 until
        /// assigned.
        /// </summary>
        public FirmwareVersion NewFirmwareVersion;
        public FirmwareVersion NewFirmwareVersion1;
        /// <summary>
        /// True only when the reported mode is exactly "dfu" (case-sensitive). When true,
        /// NeedsManualDfuSetup returns false.
        /// </summary>
        private bool IsInDfuMode;
        #endregion
        #region properties

        public static Device Inst
        {
            get
            {
                if (_instanceDevice == null)
                {
                    _instanceDevice = new Device();
                    return _instanceDevice;
                }
                else
                    return _instanceDevice;
            }
        }

        #endregion
        /// <summary>
        /// Private, so Inst is the only way to get an instance. The defaults let ToString and
        /// version comparisons work before SetDevice runs.
        /// </summary>
        private Device()
        {
            Name = string.Empty;
            Pid = 0;
            ErrorDeviceName = string.Empty;
            Version = new FirmwareVersion(0, 0, 0);
            Version1 = new FirmwareVersion(0, 0, 0);
            NewFirmwareVersion = new FirmwareVersion(0, 0, 0);
            NewFirmwareVersion1 = new FirmwareVersion(0, 0, 0);
        }
        public void SetDevice(ProductDetails productDetails)
        {
            // With null product details, or details without a device, both versions become 0.0.00,
            // which the Amiron check below treats as an unknown version.
            Version = FirmwareVersion.FromString(productDetails?.ConnectedDevice?.Version);
            Version1 = FirmwareVersion.FromString(productDetails?.ConnectedDevice?.Version1);
            // Becomes null, not empty, when the details or the device are missing.
            Name = productDetails?.ConnectedDevice?.Name;
            Pid = productDetails?.ConnectedDevice?.Pid ?? 0;
            IsInDfuMode = (productDetails?.ConnectedDevice?.Mode ?? "") == "dfu";
            FirmwareVersion isInFactoryFWVersion = new FirmwareVersion(1, 0, 49);

            // Amiron wireless devices with old firmware (except 1.0.38 and unknown version) are treated as Aventho wireless
            if (productDetails?.ConnectedDevice?.Name == "Amiron wireless")
            {
                if ((Version < isInFactoryFWVersion && Version.ToString() != "1.0.38" && Version.ToString() != "0.0.00") || IsBrokenAventho)
                {
                    IsBrokenAventho = true;
                    Name = "Aventho wireless";
                }
            }
        }

        public override string ToString()
        {
            string broken = IsBrokenAventho ? "(broken fw device)" : "";
            return Name + broken + "  " + Pid +" "+  Version?.ToString() + " " + Version1?.ToString()
                + ". " + NewFirmwareVersion?.ToString() + " " + NewFirmwareVersion1?.ToString();
        }

        /// <summary>
        /// Device needs manual put to DFU mode, if device firmware is too old and can not be put back normally
        /// Needed only for wireless
        /// </summary>
        public bool NeedsManualDfuSetup()
        {
            // A device already in DFU mode never needs manual setup.
            if (IsInDfuMode)
            {
                return false;
            }
            // The switch uses the Name after any rename. A renamed device at 1.0.45 is checked
            // against 1.0.46 and returns true, while one at 1.0.47 returns false. A null Name
            // falls to default.
            switch (Name)
            {
                case "Aventho wireless":
                    return Version < new FirmwareVersion(1, 0, 46);
                case "Amiron wireless":
                    return Version < new FirmwareVersion(1, 0, 56);
                case "Xelento wireless":
                    return Version < new FirmwareVersion(1, 0, 62);
                case "Lagoon ANC":
                case "Phonum":
                case "SPACE":
                case "SPACE PRO":
                case "SPACEDongle":
                case "MMX 200":
                case "MMX 170":
                case "LL Dongle":
                    return false;
                default:
                    return false;
            }
        }
    }
}
