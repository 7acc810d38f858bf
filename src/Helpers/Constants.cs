/*
 * Holds the values the rest of the program shares: integer codes that pick screens, events and
 * fonts, the device names and product ids compared against the connected device, server roots and
 * sign-in values, firmware file names, and the local folder the firmware files are written to.
 * Most members are const and fixed at build time. The static fields are set when the class is
 * first used, three of them from app settings. Those not marked readonly can still be reassigned
 * at run time.
 */
using System;
using System.Configuration;

namespace AlnoRel.Helpers
{
    internal static class Constants
    {
        public const bool HIDE_SPACEPRO = false;//change this to false to show SpacePro
        public const bool HIDE_MMX170 = true;
        public const bool HIDE_LLDongle = false;//Change this to false to show LL Dongle
        public const string ApacheLicenseUrlLink = "http://www.apache.org/licenses/LICENSE-2.0";
        /// <summary>
        /// The click, step, event and font codes share one number space. Every code from here to
        /// DisableOfflineMode differs from the others, except RetryTimeCheckOnDeviceDisconnected,
        /// which is a duration in seconds rather than a code.
        /// </summary>
        public const int StartDialogAventhoClick = 1;
        public const int StartDialogAmironClick = 2;
        public const int StartDialogXelentoClick = 3;
        public const int StartDialogLagoonClick = 4;
        public const int StartDialogPhonumClick = 5;
        public const int StartDialogSpaceClick = 6;
        public const int StartDialogSpaceProClick = 31;
        public const int StartDialogSpaceDongleClick = 30;
        public const int StartDialogMMX200Click = 34;
        public const int StartDialogMMX170Click = 35;
        public const int StartDialogLLDongleClick = 36;
        public const int DeviceInfoConnectDfuHeadphone = 7;
        public const int StartUpdateProcessForByrdLagoonPhonum = 8;
        public const int UpdateUcInstall = 9;
        public const int UpdateUcCancel = 10;
        public const int UpdateUcSuccessTerminated = 11;
        public const int UpdateProcessRetry = 12;
        public const int HomeScreen = 13;
        /// <summary>
        /// FontStyle.AllocateFontToControl switches on MontBoldFont, RobotoBoldFont and
        /// RobotoRegularFont, so these three must stay distinct; any other value passed there
        /// leaves the control's font unchanged.
        /// </summary>
        public const int MontBoldFont = 14;
        public const int RobotoBoldFont = 15;
        public const int RobotoRegularFont = 16;
        public const int NetworkIssueFromUpdateProcess = 17;
        public const int NetworkIssueFromFirmwareUpdate = 18;
        public const int OfflineModeIssueFromFirmwareUpdate = 37;
        public const int UpdateProcessFailure = 19;
        public const int AboutScreen = 20;
        public const int StartPhonumStep2 = 21;
        public const int StartSpaceStep2 = 29;
        public const int StartSpaceProStep2 = 32;
        public const int StartMMX200Step2 = 33;
        /// <summary>
        /// The step-2 codes for MMX170 and LL Dongle are 135 and 136, outside the 1 to 37 range
        /// that the other codes use.
        /// </summary>
        public const int StartMMX170Step2 = 135;
        public const int StartLLDongleStep2 = 136;
        public const int UpdateProcessStarted = 22;
        public const int RetryTimeCheckOnDeviceDisconnected = 10; //seconds
        public const int LoadOfflineFiles = 24;
        public const int OfflineModeLoaded = 25;
        public const int OfflineModeNotLoaded = 26;
        public const int OfflineModeStatusChanged = 27;
        public const int DisableOfflineMode = 28;
        //Device Names
        public const string AventhoWirelessName = "Aventho wireless";
        /// <summary>
        /// Device.Inst.Name and ErrorDeviceName are compared to these with ==, so each must equal
        /// the reported name exactly, including case and spaces.
        /// </summary>
        public const string XelentoWirelessName = "Xelento wireless";
        public const string AmironWirelessName = "Amiron wireless";
        public const string LagoonName = "Lagoon ANC";
        public const string PhonumName = "Phonum";
        /// <summary>
        /// FirmwareFileGetter treats SpaceName, SpaceProName, SpaceDongleName, MMX200Name,
        /// MMX170Name and LLDongleName as the devices that take an Actions firmware file, and every
        /// other name as taking the CSR file. ErrorHandler picks device-specific texts for
        /// PhonumName, SpaceName, SpaceProName, SpaceDongleName and LLDongleName.
        /// </summary>
        public const string SpaceName = "SPACE";
        public const string SpaceProName = "SPACE PRO";
        public const string SpaceDongleName = "SPACEDongle";
        public const string MMX200Name = "MMX 200";
        public const string MMX170Name = "MMX 170";
        public const string LLDongleName = "LL Dongle";
        
        /// <summary>
        /// The display names are separate constants from the reported names above, so changing a
        /// display string does not affect any == comparison against a device name.
        /// </summary>
        public const string SpaceDongleDisplayName = "USB WL Adapter";
        public const string SpaceProDisplayName = "SPACE MAX";
        public const string LLDongleDisplayName = "Low Latency Wireless Adapter (MMX 200)";
        public const string MMX200DisplayName = "MMX 200 wireless";

        //Device PID Names
        public const ushort AVENTHO_DFU_PID = 0x0005;
        /// <summary>
        /// 0x006 is the same value as 0x0006. All twenty product ids here are distinct values.
        /// </summary>
        public const ushort AVENTHO_PID = 0x006;
        public const ushort AMIRON_DFU_PID = 0x0007;
        public const ushort AMIRON_PID = 0x0008;
        public const ushort XELENTO_DFU_PID = 0x0009;
        public const ushort XELENTO_PID = 0x000A;
        public const ushort PHONUM_PID = 0x000F;
        public const ushort PHONUM_DFU_PID = 0x0010;
        public const ushort BLUEBYRD_DFU_PID = 0x0020;
        public const ushort BLUEBYRD_PID = 0x0021;
        public const ushort BLUEBYRD_ANC_DFU_PID = 0x0022;
        public const ushort BLUEBYRD_ANC_PID = 0x0023;
        public const ushort LAGOON_DFU_PID = 0x0024;
        public const ushort LAGOON_PID = 0x0025;
        public const ushort SPACE_PID = 0x002A; //42
        public const ushort SPACE_PRO_PID = 0x2C; //44  
        public const ushort MMX200_PID = 0x2D;//45
        public const ushort SPACEDongle_PID = 0x2E;//46
        public const ushort LLDongle_PID = 0x2F;//47
        public const ushort MMX170_PID = 0x30;//48
        
        /// <summary>
        /// Read once from app settings with no fallback, so it is null when the key is missing,
        /// unlike the two server roots below.
        /// </summary>
        public static readonly string VersionFilePath = ConfigurationManager.AppSettings["VersionFilePath"];
        /// <summary>
        /// Relative paths from the version file are appended to this with no separator, so they
        /// must carry their own leading '/'. The app settings ServerRoot and ServerRootTestServer
        /// override the two roots.
        /// </summary>
        public static string ServerRoot = ConfigurationManager.AppSettings["ServerRoot"] ?? "https://file-exchange.example/exchange/firmware/wireless_dfu";
        public static string ServerUserName = "updater";
        public static string ServerPassword = "<SERVER_PASSWORD>";
        public static string ServerRootTestServer = ConfigurationManager.AppSettings["ServerRootTestServer"] ?? "https://file-exchange.example/exchange/test";
        public static string ServerUserNameTestServer = "updater";
        public static string ServerPasswordTestServer = "<SERVER_PASSWORD>";
        
        /// <summary>
        /// FirmwareFileGetter uses these as target file names. The CSR name is for most devices and
        /// the Actions name for the six listed above. The STM name is added for Phonum, and the DSP
        /// name for MMX200 when downloading.
        /// </summary>
        public const string DfuFirmwareName = "firmwareCSR.dfu";
        public const string StmFirmwareName = "firmwareSTM.update";
        public const string ActionsFirmwareName = "firmwareActions.bin";
        public const string DSPFirmwareName = "firmwareDSP.bin";

        

        /// <summary>
        /// Machine-wide data folder, e.g. C:\ProgramData\syrorix on a default install, shared by
        /// all users of the PC.
        /// </summary>
        public static readonly string CommonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\syrorix";
        /// <summary>
        /// FirmwareFileGetter builds each target as FirmwareLocation + "\\" + file name, e.g.
        /// ...\syrorix\UpdateLibrary\firmwareCSR.dfu.
        /// </summary>
        public static readonly string FirmwareLocation = CommonApplicationData + "\\UpdateLibrary";


        public const string DfuMode = "dfu";
        public const string ConnectedMode = "normal";
        //To match string from device Database.
        public const string ServiceModeVersion1 = "1.0.38";
        public const string ServiceModeVersion2 = "0.0.00";

        /// <summary>
        /// These are passed as strings to ParseVersionFile.GetNextFirmwareRelativePath.
        /// FirmwareFileGetter asks for "0" for every device and for "1" only for Phonum (STM) and
        /// MMX200 (DSP), so the same "1" appears under several names.
        /// </summary>
        public const string DfuUpdateComponentNumber = "0";
        public const string PhonumStmUpdateComponentNumber = "1";
        public const string SpaceStmUpdateComponentNumber = "1";
        public const string MMX200DSPUpdateComponentNumber = "1";

        public static string SyrorixSupportUrl = "help@support.example";
        public const int WaitTimeAfterSetDeviceIntoDfu = 6000;

        /// <summary>
        /// Stored without a leading dot.
        /// </summary>
        public static string OfflineModeFileExtension = "bfp";

    }
}
