/*
 * Wraps the native firmware flash library. The library is initialised once in the static
 * constructor, and the class offers a version check, firmware compare and firmware update. Compare
 * and update copy the file name and the port settings into unmanaged memory inside a C-layout
 * struct, call the library, and free that memory whether the call returns or throws. Any exception
 * becomes the result -1. During an update, a static callback stores the progress values from the
 * library in a static field. NativeGetProgress reads that field and NativeUpdateInitialize resets
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace com.privato.upos.firm
{
    #region FirmNativeAccess

    /// <summary> tmflash API accessor.
    /// </summary>
    public class FirmNativeAccess
    {
        #region Interop.FirmNative

        /// <summary>
        /// The entry points use the C calling convention, and their 64-bit results are narrowed to
        /// int by the public wrappers.
        /// </summary>
        [DllImport("tmflashapi.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static Int64 GetTMFlashWriterVersion();

        [DllImport("tmflashapi.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static Int64 FirmwareCompare(IntPtr pFilename, ref PortInfoCStyleStruct objTagPortInfo);

        [DllImport("tmflashapi.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static Int64 FirmwareUpdate(IntPtr pFilename, ref PortInfoCStyleStruct objTagPortInfo);

        [DllImport("tmflashapi.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void RegisteredCallbackProgress(CallBackDelegate delCallBack);

        [DllImport("tmflashapi.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void CancelledCallbackProgress();

        /// <summary>
        /// The static constructor runs before any member of this class is used, so the native
        /// module is initialised before the first library call.
        /// </summary>
        static FirmNativeAccess()
        {
            opos.process.NativeInitializer.InitializeNativeModule("tmflashapi.dll");
        }
        #endregion

        #region Native Public Method

        public static int NativeGetTMFlashWriterVersion()
        {
            // The 64-bit result is cast to int, so its upper 32 bits are dropped.
            return (int)GetTMFlashWriterVersion();
        }

        /// <summary> Initializes.</summary>
        public static bool NativeInitialize()
        {
            try
            {
                // Any exception from the call, such as a failure to load the library, gives false;
                // the version value itself is discarded.
                GetTMFlashWriterVersion();
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary> Finalizes.</summary>
        public static void NativeFinalize()
        {
        }

        /// <summary> Returns success or not</summary>
        /// <returns> Returns the result for comparing, -1 on failure.
        /// </returns>
        /// <param name="abyFilename"> Name of firmware file
        /// </param>
        /// <param name="objTagPortInfo"> Communication information
        /// </param>
        public static unsafe int NativeFirmwareCompare(byte[] abyFilename, FirmPortInfoStruct objTagPortInfo)
        {
            // Stays -1 if the native call throws.
            int iResult = -1;
            PortInfoCStyleStruct objTagPortInfoCStyle =new PortInfoCStyleStruct();
            IntPtr pFilenameBuff = (IntPtr)(0);
            
            com.privato.uposcommon.util.ByteArray baPortName = new com.privato.uposcommon.util.ByteArray(objTagPortInfo.GetPortName());
            
            // Each port setting is cast to uint and placed in the C-layout struct that the library
            // reads.
            objTagPortInfoCStyle.uiBaudRate = (uint)objTagPortInfo.GetBaudRate();
            objTagPortInfoCStyle.uiByteSize = (uint)objTagPortInfo.GetByteSize();
            objTagPortInfoCStyle.uiParity = (uint)objTagPortInfo.GetParity();
            objTagPortInfoCStyle.uiStopBit = (uint)objTagPortInfo.GetStopBit();
            objTagPortInfoCStyle.uiType = (uint)objTagPortInfo.GetCommunicationType();

            // The buffer holds exactly the bytes of abyFilename; no terminating byte is added
            // here.
            pFilenameBuff = Marshal.AllocHGlobal(abyFilename.Length);

            Marshal.Copy(abyFilename, 0, pFilenameBuff, abyFilename.Length);

            // The port name bytes get their own unmanaged buffer, whose pointer is stored in the
            // struct.
            objTagPortInfoCStyle.pPortName = Marshal.AllocHGlobal(baPortName.Length());
            Marshal.Copy(baPortName.GetBytes(), 0, objTagPortInfoCStyle.pPortName, baPortName.Length());

            try
            {
                // The struct is passed by reference, so the library reads the settings and the
                // port name pointer directly.
                iResult = (int)FirmwareCompare(pFilenameBuff, ref objTagPortInfoCStyle);
            }
            catch (Exception e)
            {
                iResult = -1;
            }
            finally
            {
                // Both unmanaged buffers are freed here, whether the call returned or threw.
                Marshal.FreeHGlobal(objTagPortInfoCStyle.pPortName);
                Marshal.FreeHGlobal(pFilenameBuff);
            }
            return iResult;
        }

        /// <summary> Writes a firmware file to the device; the progress reaches SetCallBackProgress.</summary>
        /// <returns> 0 on success, negative on failure.
        /// </returns>
        /// <param name="abyFilename"> Name of firmware file
        /// </param>
        /// <param name="objTagPortInfo"> Communication information
        /// </param>
        public static int NativeFirmwareUpdate(byte[] abyFilename, FirmPortInfoStruct objTagPortInfo)
        {
            int iResult = -1;
            PortInfoCStyleStruct objTagPortInfoCStyle = new PortInfoCStyleStruct();
            com.privato.uposcommon.util.ByteArray baPortName = new com.privato.uposcommon.util.ByteArray(objTagPortInfo.GetPortName());

            objTagPortInfoCStyle.uiBaudRate = (uint)objTagPortInfo.GetBaudRate();
            objTagPortInfoCStyle.uiByteSize = (uint)objTagPortInfo.GetByteSize();
            objTagPortInfoCStyle.uiParity = (uint)objTagPortInfo.GetParity();
            objTagPortInfoCStyle.uiStopBit = (uint)objTagPortInfo.GetStopBit();
            objTagPortInfoCStyle.uiType = (uint)objTagPortInfo.GetCommunicationType();

            IntPtr pFilenameBuff = Marshal.AllocHGlobal(abyFilename.Length);
            Marshal.Copy(abyFilename, 0, pFilenameBuff, abyFilename.Length);
            objTagPortInfoCStyle.pPortName = Marshal.AllocHGlobal(baPortName.Length());
            Marshal.Copy(baPortName.GetBytes(), 0, objTagPortInfoCStyle.pPortName, baPortName.Length());

            try
            {
                // The progress callback is registered just before the update and cancelled in
                // finally, so progress reaches SetCallBackProgress only during this call.
                RegisteredCallbackProgress(m_delCallBackProgress);
                iResult = (int)FirmwareUpdate(pFilenameBuff, ref objTagPortInfoCStyle);
            }
            catch (Exception e)
            {
                iResult = -1;
            }
            finally
            {
                CancelledCallbackProgress();
                Marshal.FreeHGlobal(objTagPortInfoCStyle.pPortName);
                Marshal.FreeHGlobal(pFilenameBuff);
            }
            return iResult;
        }

        /// <summary>
        /// The progress callback handed to the library; kept here so that it is not collected
        /// while the library holds it.
        /// </summary>
        private static CallBackDelegate m_delCallBackProgress = new CallBackDelegate(SetCallBackProgress);

        /// <summary>
        /// Returns the latest value stored by SetCallBackProgress; ProgressThread polls this method
        /// and passes the value on.
        /// </summary>
        public static int NativeGetProgress()
        {
            return m_iProgress;
        }

        public static void NativeUpdateInitialize()
        {
            // Resets the progress to 0 so that a new update does not begin with the previous run's
            // value.
            m_iProgress = 0;
        }

        public static void SetCallBackProgress(int progress)
        {
            // Called by the library through m_delCallBackProgress while FirmwareUpdate runs.
            m_iProgress = progress;
        }

        private static int m_iProgress = 0;

        #endregion
    }

    #endregion
}
