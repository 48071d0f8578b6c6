using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace CommonUtils
{
    /// <summary>
    /// Bits to be OR-ed together. SHGSI_ICONLOCATION and SHGSI_LARGEICON are both zero: they take
    /// effect when the other bits are absent, and HasFlag on either always returns true.
    /// </summary>
    [Flags]
    public enum SHGSI : uint
    {
        /// <summary>
        /// SHGSI_ICONLOCATION - Get the name of the file containing the icon; 
        /// the return value is not an HICON
        /// </summary>
        SHGSI_ICONLOCATION = 0,

        /// <summary>
        /// SHGSI_ICON - Get the HICON
        /// </summary>
        SHGSI_ICON = 0x000000100,

        SHGSI_SYSICONINDEX = 0x000004000,

        SHGSI_LINKOVERLAY = 0x000008000,

        SHGSI_SELECTED = 0x000010000,

        SHGSI_LARGEICON = 0x000000000,

        SHGSI_SMALLICON = 0x000000001,

        SHGSI_SHELLICONSIZE = 0x000000004
    }

    /// <summary>
    /// Numbers are the shell's stock icon ids and have gaps, e.g. 14 and 18 to 21 are absent. Keep
    /// these exact values and do not renumber them.
    /// </summary>
    public enum SHSTOCKICONID : uint
    {
        SIID_DOCNOASSOC = 0,
        SIID_DOCASSOC = 1,
        SIID_APPLICATION = 2,
        SIID_FOLDER = 3,
        SIID_FOLDEROPEN = 4,
        SIID_DRIVE525 = 5,
        SIID_DRIVE35 = 6,
        SIID_DRIVEREMOVE = 7,
        SIID_DRIVEFIXED = 8,
        SIID_DRIVENET = 9,
        SIID_DRIVENETDISABLED = 10,
        SIID_DRIVECD = 11,
        SIID_DRIVERAM = 12,
        SIID_WORLD = 13,
        SIID_SERVER = 15,
        SIID_PRINTER = 16,
        SIID_MYNETWORK = 17,
        SIID_FIND = 22,
        SIID_HELP = 23,
        SIID_SHARE = 28,
        SIID_LINK = 29,
        SIID_SLOWFILE = 30,
        SIID_RECYCLER = 31,
        SIID_RECYCLERFULL = 32,
        SIID_MEDIACDAUDIO = 40,
        SIID_LOCK = 47,
        SIID_AUTOLIST = 49,
        SIID_PRINTERNET = 50,
        SIID_SERVERSHARE = 51,
        SIID_PRINTERFAX = 52,
        SIID_PRINTERFAXNET = 53,
        SIID_PRINTERFILE = 54,
        SIID_STACK = 55,
        SIID_MEDIASVCD = 56,
        SIID_STUFFEDFOLDER = 57,
        SIID_DRIVEUNKNOWN = 58,
        SIID_DRIVEDVD = 59,
        SIID_MEDIADVD = 60,
        SIID_MEDIADVDRAM = 61,
        SIID_MEDIADVDRW = 62,
        SIID_MEDIADVDR = 63,
        SIID_MEDIADVDROM = 64,
        SIID_MEDIACDAUDIOPLUS = 65,
        SIID_MEDIACDRW = 66,
        SIID_MEDIACDR = 67,
        SIID_MEDIACDBURN = 68,
        SIID_MEDIABLANKCD = 69,
        SIID_MEDIACDROM = 70,
        SIID_AUDIOFILES = 71,
        SIID_IMAGEFILES = 72,
        SIID_VIDEOFILES = 73,
        SIID_MIXEDFILES = 74,
        SIID_FOLDERBACK = 75,
        SIID_FOLDERFRONT = 76,
        SIID_SHIELD = 77,
        SIID_WARNING = 78,
        SIID_INFO = 79,
        SIID_ERROR = 80,
        SIID_KEY = 81,
        SIID_SOFTWARE = 82,
        SIID_RENAME = 83,
        SIID_DELETE = 84,
        SIID_MEDIAAUDIODVD = 85,
        SIID_MEDIAMOVIEDVD = 86,
        SIID_MEDIAENHANCEDCD = 87,
        SIID_MEDIAENHANCEDDVD = 88,
        SIID_MEDIAHDDVD = 89,
        SIID_MEDIABLURAY = 90,
        SIID_MEDIAVCD = 91,
        SIID_MEDIADVDPLUSR = 92,
        SIID_MEDIADVDPLUSRW = 93,
        SIID_DESKTOPPC = 94,
        SIID_MOBILEPC = 95,
        SIID_USERS = 96,
        SIID_MEDIASMARTMEDIA = 97,
        SIID_MEDIACOMPACTFLASH = 98,
        SIID_DEVICECELLPHONE = 99,
        SIID_DEVICECAMERA = 100,
        SIID_DEVICEVIDEOCAMERA = 101,
        SIID_DEVICEAUDIOPLAYER = 102,
        SIID_NETWORKCONNECT = 103,
        SIID_INTERNET = 104,
        SIID_ZIPFILE = 105,
        SIID_SETTINGS = 106,
        SIID_DRIVEHDDVD = 132,
        SIID_DRIVEBD = 133,
        SIID_MEDIAHDDVDROM = 134,
        SIID_MEDIAHDDVDR = 135,
        SIID_MEDIAHDDVDRAM = 136,
        SIID_MEDIABDROM = 137,
        SIID_MEDIABDR = 138,
        SIID_MEDIABDRE = 139,
        SIID_CLUSTEREDDRIVE = 140,
        SIID_MAX_ICONS = 175
    }

    /// <summary>
    /// The layout must match the native structure field for field. CharSet.Unicode makes szPath an
    /// inline buffer of 260 wide characters, the same as MAX_PATH.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHSTOCKICONINFO
    {
        /// <summary>
        /// Holds the structure's own size, as in other size-prefixed Win32 structures. The caller
        /// sets it before the call.
        /// </summary>
        public uint cbSize;
        public IntPtr hIcon;
        public int iSysIconIndex;
        public int iIcon;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Win32Api.MAX_PATH)]
        public string szPath;
    }

    public static class Win32Api
    {
        /// <summary>
        /// Counted in characters, including the terminating null.
        /// </summary>
        public const int MAX_PATH = 260;

        /// <summary>
        /// Processor architecture codes as Windows reports them in SYSTEM_INFO.
        /// </summary>
        public const int PROCESSOR_ARCHITECTURE_INTEL = 0;

        public const int PROCESSOR_ARCHITECTURE_AMD64 = 9;

        /// <summary>
        /// CONFIGRET success code of the CM_ functions below; any other value means failure. Call
        /// CM_Get_Device_ID_List_Size first and size the char buffer from pulLen, which is in
        /// characters.
        /// </summary>
        public const int CR_SUCCESS = 0;

        #region kernel32.dll
        /// <summary>
        /// CharSet.Auto picks the Unicode entry point on current Windows, so paths with non-ANSI
        /// characters load.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr LoadLibrary(string moduleFilename);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Export names are ANSI only and there is no wide GetProcAddress, so procName is forced to
        /// LPStr whatever CharSet says.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)]string procName);
        #endregion

        // CM_Get_Device_ID_List_Size (
//   OUT      PULONG               pulLen,
//   IN       PSTR                 pszFilter,        // Upper control filter.
//   IN       ULONG                ulFlags)          // Currently unused.
        [DllImport("CfgMgr32.dll", SetLastError = true)]
        public static extern int CM_Get_Device_ID_List_Size(ref Int32 pulLen, [MarshalAs(UnmanagedType.LPStr)] string pszFilter, UInt32 ulFlags);

        // CM_Get_Device_ID_List (
//   IN       PSTR                 pszFilter,        // Upper control filter.
//   OUT      PSTR                 Buffer,           // Allocated by caller.
//   IN       ULONG                BufferLen,        // Length of caller's Buffer.
//   IN       ULONG                ulFlags)          // Bit flags.
        [DllImport("CfgMgr32.dll", SetLastError = true)]
        public static extern int CM_Get_Device_ID_List([MarshalAs(UnmanagedType.LPStr)] string pszFilter, [In][Out] char[] buffer, Int32 bufferLen, UInt32 ulFlags);
    }

    /// <summary>
    /// These enums mirror DWORD fields of the native WINTRUST_DATA structure, hence the uint base.
    /// The values must equal the native constants.
    /// </summary>
    enum WinTrustDataChoice : uint
    {
        File = 1,
        Catalog = 2,
        Blob = 3,
        Signer = 4,
        Certificate = 5
    }

    /// <summary>
    /// Bits for the provider flags field, combined with |.
    /// </summary>
    [Flags]
    enum WinTrustDataProvFlags : uint
    {
        UseIe4TrustFlag = 0x00000001,
        NoIe4ChainFlag = 0x00000002,
        NoPolicyUsageFlag = 0x00000004,
        RevocationCheckNone = 0x00000010,
        RevocationCheckEndCert = 0x00000020,
        RevocationCheckChain = 0x00000040,
        RevocationCheckChainExcludeRoot = 0x00000080,
        SaferFlag = 0x00000100, // Used by software restriction policies code only
        HashOnlyFlag = 0x00000200,
        UseDefaultOsverCheck = 0x00000400,
        LifetimeSigningFlag = 0x00000800,
        CacheOnlyUrlRetrieval = 0x00001000, // affects CRL retrieval and AIA retrieval 
        DisableMD2andMD4 = 0x00002000
    }

    enum WinTrustDataRevocationChecks : uint
    {
        None = 0x00000000,
        WholeChain = 0x00000001
    }

    /// <summary>
    /// Verify keeps the provider state open until a second call with Close releases it.
    /// </summary>
    enum WinTrustDataStateAction : uint
    {
        Ignore = 0x00000000,
        Verify = 0x00000001,
        Close = 0x00000002,
        AutoCache = 0x00000003,
        AutoCacheFlush = 0x00000004
    }

    /// <summary>
    /// None runs the check without showing any dialog.
    /// </summary>
    enum WinTrustDataUIChoice : uint
    {
        All = 1,
        None = 2,
        NoBad = 3,
        NoGood = 4
    }

    enum WinTrustDataUIContext : uint
    {
        Execute = 0,
        Install = 1
    }

    // Codes from WinError.h
    public enum WinVerifyTrustResult : uint
    {
        /// <summary>
        /// The operation completed successfully
        /// </summary>
        Success = 0,

        /// <summary>
        /// TRUST_E_PROVIDER_UNKNOWN - No trust provider is available for the certificate or other object.
        /// </summary>
        ProviderUnknown = 0x800B0001,

        /// <summary>
        /// TRUST_E_ACTION_UNKNOWN - The trust provider does not support the specified action.
        /// </summary>
        ActionUnknown = 0x800B0002,

        /// <summary>
        /// TRUST_E_SUBJECT_FORM_UNKNOWN - The trust provider does not support the form specified for the subject.
        /// </summary>
        SubjectFormUnknown = 0x800B0003,

        /// <summary>
        /// TRUST_E_SUBJECT_NOT_TRUSTED - The subject failed the specified verification action.
        /// </summary>
        SubjectNotTrusted = 0x800B0004,

        /// <summary>
        /// TRUST_E_NOSIGNATURE - No signature was present in the subject.
        /// </summary>
        FileNotSigned = 0x800B0100,

        /// <summary>
        /// TRUST_E_EXPLICIT_DISTRUST - The certificate or signature was explicitly marked as untrusted.
        /// </summary>
        SubjectExplicitlyDistrusted = 0x800B0111,

        /// <summary>
        /// TRUST_E_BAD_DIGEST - The signed hash does not match the computed hash.
        /// This should be interpreted as the file has been corrupted, tampered with, or the signature is bad.
        /// </summary>
        SignatureOrFileCorrupt = 0x80096010,

        /// <summary>
        /// CERT_E_EXPIRED - A required certificate is not within its validity period when verifying against the current system clock or the timestamp in the signed file.
        /// </summary>
        SubjectCertExpired = 0x800B0101,

        /// <summary>
        /// CERT_E_REVOKED - The certificate or signature has been revoked.
        /// </summary>
        SubjectCertificateRevoked = 0x800B010C,

        /// <summary>
        /// CERT_E_UNTRUSTEDROOT - A certificate chain terminated in a root certificate which is not trusted.
        /// </summary>
        UntrustedRoot = 0x800B0109
    }
}
