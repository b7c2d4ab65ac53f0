using System;
using System.Runtime.InteropServices;
using opos.logger;
using System.Security.Permissions;

using Win32Exception = opos.util.Win32Exception;
using Win32ErrorNoToString = opos.util.SystemErrorString;

namespace com.privato.pos.comm
{
    /// <summary>
    /// Declarations for the Win32 SetupAPI calls used to list device interfaces. Every call sets
    /// the Win32 last error, so a failure can be read back with Marshal.GetLastWin32Error.
    /// </summary>
    public class SetupAPI
    {
        /// <summary>
        /// SetupAPI requires cbSize to be set to the marshalled size of this structure before it is
        /// passed to SetupDiEnumDeviceInterfaces.
        /// </summary>
        public struct SP_DEVICE_INTERFACE_DATA
        {
            public int cbSize;
            public System.Guid InterfaceClassGuid;
            public Int32 Flags;
            public IntPtr Reserved;
        }

        public struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            public Int32 Size;
            public System.Char[] DevicePath;
        }

        public struct SP_DEVINFO_DATA
        {
            public Int32 cbSize;
            public System.Guid InterfaceClassGuid;
            public IntPtr DevInst;
            public Int32 Reserved;
        }

        /// <summary>
        /// These are bit flags and may be combined with OR, for example DIGCF_PRESENT |
        /// DIGCF_DEVICEINTERFACE.
        /// </summary>
        public const Int32 DIGCF_DEFAULT = 0x00000001;
        public const Int32 DIGCF_PRESENT = 0x00000002;
        public const Int32 DIGCF_ALLCLASSES = 0x00000004;
        public const Int32 DIGCF_PROFILE = 0x00000008;
        public const Int32 DIGCF_DEVICEINTERFACE = 0x00000010;

        /// <summary>
        /// The returned device information set must be released with SetupDiDestroyDeviceInfoList.
        /// </summary>
        [DllImport("setupapi", SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid pClassGuid, String Enumerator, IntPtr hwndParent, Int32 Flags);

        /// <summary>
        /// Returns false once MemberIndex passes the last interface, which ends an enumeration
        /// loop.
        /// </summary>
        [DllImport("setupapi", SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, IntPtr DeviceInfoData, ref Guid pInterfaceClassGuid, Int32 MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

        /// <summary>
        /// Passing a zero buffer and size reports the needed size in pRequiredSize, so the detail
        /// data can be allocated for a second call.
        /// </summary>
        [DllImport("setupapi", SetLastError = true)]
        public static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, Int32 DeviceInterfaceDetailDataSize, ref Int32 pRequiredSize, IntPtr DeviceInfoData);

        [DllImport("setupapi", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

    }

    /// <summary>
    /// The WinTMUSB application programming interface (API) consistes
    /// of this constant set.  WinTMUSB use Guid,
    /// </summary>
    /// <remarks> This constant value is unnecessary to open of
    /// WinUSB.
    /// </remarks>
    public class WinTMUsbConst : IWinTMUsbConst
    {
        /// <summary>
        /// guid of WinTMUSB
        /// </summary>
        public const System.String GUID_TMUSB = "{5dd901c0-bcf4-11d1-9738-008029e6a5b3}";

        /// <summary>
        /// enquire WinTMUSB version 
        /// </summary>
        public const Int32 TMUSB_GET_TMUSB_VERSION = 0x222000;

        /// <summary>
        /// acquires the communication timeout type
        /// </summary>
        public const Int32 TMUSB_GET_PIPE_TIMEOUT = 0x22200C;

        /// <summary>
        /// sets the communication timeout type
        /// </summary>
        public const Int32 TMUSB_SET_PIPE_TIMEOUT = 0x222010;

        /// <summary>
        /// acquires the communication status
        /// </summary>
        public const Int32 TMUSB_SR_GET_DEVICE_STATUS = 0x22204C;

        /// <summary>
        /// acquires the vendor request setting
        /// </summary>
        public const Int32 TMUSB_VR_GET_UB_CONFIGURATION = 0x2220C0;

        /// <summary>
        /// acquires the vendor request status
        /// </summary>
        public const Int32 TMUSB_VR_GET_UB_STATUS = 0x2220C4;

        /// <summary>
        /// set vendor request status
        /// </summary>
        public const Int32 TMUSB_VR_SET_UB_STATUS = 0x2220C8;

        /// <summary>
        /// acquires the transferred size
        /// </summary>
        public const Int32 TMUSB_VR_GET_TRANSFERED_COUNT = 0x222100;

        /// <summary>
        /// resets printer
        /// </summary>
        public const Int32 TMUSB_VR_SOFT_RESET = 0x2221FC;
    }
}
