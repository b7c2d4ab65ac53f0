using System;
using System.Runtime.InteropServices;
using opos.process;
using opos.logger;

namespace com.privato.pos.comm {

    /// <summary>
    /// Port control object of PortHandler. <p>
    /// The communication process with the printer device in PortHandler driver
    /// is performed using the internal object of the CommControl namespace.
    /// In this case, the PortControl class cannot be used and the PortHandlerIO class
    /// must be used instead. <p>
    /// The processing unique to the PortHandler driver that can not be executed the PortControl class
    /// uses the port I/O class for the PortHandler driver <p>
    /// </summary>
    public class PortHandlerIO : CommonPortIO, BasePortIOForPH {
        /// <summary>
        /// This name is used both to preload the native library and in every DllImport below, so
        /// the two always refer to the same module.
        /// </summary>
        protected const string PH_MODULE_NAME = "CSMivolixPHJNI";
        /// Definition of MIVOLIX Remote Service Specification
        protected const int JNI_PORT_POWER_UNKNOWN    = -1;
        /// <summary>
        /// These values are what the native power check returns. CheckPowerStatus maps them
        /// one-to-one onto the status codes 0 to 4 used in this class.
        /// </summary>
        protected const int JNI_PORT_POWER_ONLINE     = 0;  // EPAS_PORT_POWER_ONLINE
        protected const int JNI_PORT_POWER_DSR_OFFLINE   = 1;  // EPAS_PORT_POWER_DSR_OFFLINE
        protected const int JNI_PORT_POWER_CTS_OFFLINE   = 2;  // EPAS_PORT_POWER_CTS_OFFLINE
        protected const int JNI_PORT_POWER_OFFLINE    = 3;  // EPAS_PORT_POWER_OFFLINE
        protected const int JNI_PORT_POWER_POWEROFF    = 4;  // EPAS_PORT_POWER_POWEROFF
        /// <summary>
        /// Return codes of the native calls. Any code other than PHJNI_SUCCESS is turned into a
        /// CommControlException by ThrowJNIErrorException.
        /// </summary>
        protected const int PHJNI_SUCCESS               =  0;
        protected const int PHJNI_INVALID_HANDLE        = -1;
        protected const int PHJNI_INVALID_CONFIGURATION = -2;
        protected const int PHJNI_INVALID_PARAMETER     = -3;
        protected const int PHJNI_NOT_SUPPORTED         = -4;
        protected const int PHJNI_UNEXPECTED_WIN32_ERROR= -5;
        protected const int PHJNI_ALLOCATION_ERROR      = -6;
        protected const int PHJNI_INSUFFICIENT_MEMORY   = -7; // for reding '7' from spool function.
        protected const int PHJNI_NO_DATA               = -8;
        protected const int PHJNI_LOCK_REQUIRED         = -9;
        protected const int PHJNI_NO_CONNECTION         = -10;
        protected const int PHJNI_TIMEOUT                 = -11;
        protected const int PHJNI_PENDING                 = -12;
        protected const int PHJNI_PERMISSION_ERROR        = -13;
        protected const int PHJNI_NOT_THERMAL             = -14;
        protected const int PHJNI_PORT_OPEN_FAILURE   = -15;
        protected const int PHJNI_PORT_IO_ERROR                 = -16;
        protected const int PHJNI_PORT_POWER_OFF   = -17;
        protected const int PHJNI_PORT_BUSY   = -18;
        // private API error (PortHandlerIO JNI)
        protected const int PHJNI_ILLEGAL_ERROR                 = -100;

        /// <summary>
        /// Initializes the native module of the Spool functions DLL.
        /// </summary>
    	static PortHandlerIO() {
    		// A static constructor runs once before the first use of this type, so the native
    		// module is loaded before any call to it.
    		NativeInitializer.InitializeNativeModule(PH_MODULE_NAME);
    	}
        
        /// <summary>USB serial compatible mode flag</summary>
        protected bool m_bUSBSerialCompatible = false;
        /// <summary>Initialization suppression flag</summary>
        protected bool m_bInitSuspend = false;
        /// <summary>Port type set in the initialization setting</summary>
        protected int  m_iPortType    = 0;
        /// <summary>PortHandler initialization complete flag</summary>
        protected bool m_bPHInitialized = false;
        
        /// <summary>Port name set in the initialization setting</summary>
        protected internal String m_PortHandlerPortName = null;
        /// <summary>Remote service file full path set in the initialization setting</summary>
        protected String m_strRemoteServiceURL = null;  // original spec
        /// <summary>Device type set in the initialization setting</summary>
        protected int  m_nDeviceType = 1; //RESERVED_DEVICE_TYPE_THERMAL
        /// <summary>Port parameter to decide the behavior / not is accepted.</summary>
        protected String m_strPortParam = null;

        /// <summary>Communication control object</summary>
        protected internal long m_JNIHandle       = 0;
        /// <summary>Flow control mode</summary>
        protected internal int  m_iFlowType       = 1;

        /// <summary>Printer power status (used for USB port)</summary>
        protected internal int m_iCapPowerStatus = 0;  // use m_iCapPowerStatus for the USB port.


        /*----------------------------------------------------------*/
        /// <summary>
        /// Constructor
        /// </summary>
        public PortHandlerIO()
            : base()
        {
        }

        // Native functions
        [DllImport(PH_MODULE_NAME, CharSet = CharSet.Unicode)]
            protected static extern int CS_Open([In] String ServiceURL, [In] String PortName, [In] int DeviceType, out IntPtr pHandle);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_Close([In] IntPtr Handle);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_Write([In] IntPtr Handle, [In] byte[] SendData, [In] int DataBytes, [In] int Timeout, [Out] int[] WrittenBytes);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_Read([In] IntPtr Handle, [Out] byte[] ReceiveArea, [In] int AreaBytes, [Out] int[] ReceiveBytes);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_Clear([In] IntPtr Handle);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_IOCtl([In] IntPtr Handle, [In] int ControlID, [In] byte[] SendData, [In] int DataBytes, byte[] ReceiveArea, [In] int AreaBytes, [Out] int[] ReceiveBytes);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_GetProperty([In] IntPtr Handle, [In] int nPropertyID, [Out] long[] alValue);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_SetProperty([In] IntPtr Handle, [In] int nBehavior, [In] int nPropertyID, [In] long lValue);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_GetCapability([In] IntPtr Handle, [In] int nPropertyID, [Out] long[] alValue);
        [DllImport(PH_MODULE_NAME, CharSet = CharSet.Unicode)]
            protected static extern int CS_GetPortCapability([In] String ServiceURL, [In] String PortName, [In] int nPropertyID, [In] int DeviceType, [Out] int[] alValue);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_ResetDevice([In] IntPtr Handle, [In] int nBehavior);
        [DllImport(PH_MODULE_NAME)]
            protected static extern int CS_CheckEPurasPowerStatus([In] IntPtr Handle);

        // JNI function imparts
        protected int Open(String ServiceURL, String PortName, int DeviceType, long[] pHandle) {
            // The native handle is kept as a long in m_JNIHandle. Every wrapper below rebuilds an
            // IntPtr from it, so the value round-trips through ToInt64.
            IntPtr oHandleTemp;
            int pHandleTemp = CS_Open(ServiceURL, PortName, DeviceType, out oHandleTemp);
            pHandle[0] = oHandleTemp.ToInt64();
            return pHandleTemp;
        }
        protected int Close(long Handle) {
            return CS_Close(new IntPtr(Handle));
        }
        protected int Write(long Handle, byte[] SendData, int DataBytes, int Timeout, int[] WrittenBytes) {
            return CS_Write(new IntPtr(Handle), SendData, DataBytes, Timeout, WrittenBytes);
        }
        protected int Read(long Handle, byte[] ReceiveArea, int AreaBytes, int[] ReceiveBytes) {
            return CS_Read(new IntPtr(Handle), ReceiveArea, AreaBytes, ReceiveBytes);
        }
        protected int Clear(long Handle) {
            return CS_Clear(new IntPtr(Handle));
        }
        protected int IOCtl(long Handle, int ControlID, byte[] SendData, int DataBytes, byte[] ReceiveArea, int AreaBytes, int[] ReceiveBytes) {
            return CS_IOCtl(new IntPtr(Handle), ControlID, SendData, DataBytes, ReceiveArea, AreaBytes, ReceiveBytes);
        }
        protected int GetProperty(long Handle, int nPropertyID, long[] alValue) {
            return CS_GetProperty(new IntPtr(Handle), nPropertyID, alValue);
        }
        protected int SetProperty(long Handle, int nBehavior, int nPropertyID, long lValue) {
            return CS_SetProperty(new IntPtr(Handle), nBehavior, nPropertyID, lValue);
        }
        protected int GetCapability(long Handle, int nPropertyID, [Out] long[] alValue) {
            return CS_GetCapability(new IntPtr(Handle), nPropertyID, alValue);
        }
        protected int GetPortCapability(String ServiceURL, String PortName, int nPropertyID, int DeviceType, [Out] int[] alValue) {
            return CS_GetPortCapability(ServiceURL, PortName, nPropertyID, DeviceType, alValue);
        }
        protected int ResetDevice(long Handle, int nBehavior) {
            return CS_ResetDevice(new IntPtr(Handle), nBehavior);
        }
        protected int CheckEPurasPowerStatus(long Handle) {
            return CS_CheckEPurasPowerStatus(new IntPtr(Handle));
        }

        /// <summary>
        /// This function receives the set-up file needed for the join of the communication
        /// line by using the port handle name, the remote service file path, the port
        /// type, and the device type set with the opened file.
        /// </summary>
        /// <param name="pis">Port initialize object</param>
        /// <exception cref="CommControlException">When the parameter is incorrect</exception>
        /// <exception cref="CommControlException">Method is executed after the initialization</exception>
        public override void Init(PortInitStruct pis){

            // The initialized check comes first, so a second Init fails even when its argument is
            // also wrong.
            if (m_bInitialize) {
                ThrowCommException(ResCommException.ERR_OCCURRED_INITIALIZED);
            }

            // The type check runs before any field is set, so a wrong structure leaves this object
            // untouched.
            if (!(pis is PortHandlerInitStruct)) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            InitializeCommonSettings(pis);  // define in CommonPortIO

            PortHandlerInitStruct phis = (PortHandlerInitStruct) pis;
            m_PortHandlerPortName = phis.GetLogicalPortName();
            m_strRemoteServiceURL = phis.GetRemoteServiceURL();
            m_nDeviceType = phis.GetDeviceType();
            m_iPortType   = phis.GetPortType();
            // The flag is set last, so if any step above throws, the port stays uninitialized and
            // Init may be called again.
            m_bInitialize = true;
        }


        /// <summary>
        /// This function opens the communication port, and issues the processing permission
        /// needed for the communication control object.
        /// </summary>
        /// <exception cref="CommControlException">Port has not been initialized yet</exception>
        /// <exception cref="CommControlException">Port had been opened yet</exception>
        /// <exception cref="CommControlException">When a port is not found</exception>
        /// <exception cref="CommControlException">Client is not permitted to access to port</exception>
        /// <exception cref="CommControlException">Port is busy</exception>
        /// <exception cref="CommControlException">Failed in getting necessary resource</exception>
        /// <exception cref="CommControlException">Port had been closed from the another task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override void PortOpen(){
            // The suspend flag is cleared at the start of every open attempt, including attempts
            // that later throw.
            m_bInitSuspend = false;

            int    rc           = 0;
            long[] pHandle      = new long[1];
            long   ltemp;
    		
            CheckInitialize();  // define in PortIO

            // It doesn't open a port in the open state. 
            if (m_bOpen) {
                ThrowCommException(ResCommException.ERR_OCCURRED_OPENED);
            }

            try {
                rc = Open(m_strRemoteServiceURL, m_PortHandlerPortName, m_nDeviceType, pHandle);
            } catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            // Power-off is checked before the general error mapping so that it is reported as
            // ERR_POWEROFF and not as ERR_ALREADY_CLOSED.
            if (rc == PHJNI_PORT_POWER_OFF) {  // JNI_PHRC_PORT_POWER_OFF
                ThrowCommException(ResCommException.ERR_POWEROFF);
            }
            else if (rc == PHJNI_INVALID_PARAMETER) {  // JNI_PHRC_INVALID_PARAMETER
                // An invalid parameter on open is reported as a port I/O error, which
                // ThrowJNIErrorException turns into ERR_NO_DEVICE.
                ThrowJNIErrorException(PHJNI_PORT_IO_ERROR);
            }
            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }

            m_JNIHandle = pHandle[0];
            m_bOpen     = true;
    		
            // Reading the capability needs only initialization, but it is refreshed on each open.
            m_iCapPowerStatus = GetCapPowerStatus();

            // Polls the power status every 50 ms until it is known. DateTime ticks are 100 ns, so
            // Ticks/10000 is milliseconds and the deadline is 3000 ms away, about 60 polls.
            rc = POWER_STS_UNKNOWN;
            ltemp = DateTime.Now.Ticks/10000L + 3000;
            while (rc == POWER_STS_UNKNOWN) {
                try {
                    System.Threading.Thread.Sleep(50);
                }
                catch (System.Exception) {}  // ignored

                try {
                    // Exceptions are swallowed here so that a failing check just leaves the status
                    // unknown and polling goes on until the deadline.
                    rc = CheckPowerStatus();
                }
                catch (System.Exception) {}  // ignored

                // A status that is still unknown at the deadline is treated as power-off (4).
                if (rc == POWER_STS_UNKNOWN && ltemp < DateTime.Now.Ticks/10000L) {
                    rc = 4;
                    break;
                }
            }

            // In USB serial compatible mode, power-off is downgraded to offline (3), so the open
            // succeeds instead of failing.
            if ((m_bUSBSerialCompatible) && (rc == 4)) { // for USB-Serial
                rc = 3;
            }

            // The native handle is closed before throwing, so a failed open does not leave it
            // held. The close result is ignored because the open already failed.
            if (rc == 4) {
                try {
                    rc = Close(m_JNIHandle);
                }
                catch (System.Exception) {}  // ignored

                m_bOpen = false;
                ThrowCommException(ResCommException.ERR_POWEROFF);
            }

            // Every open starts with flow type 1, whatever was set before the last close.
            SetFlowType(1);

            // Reads up to 4096 bytes once to discard data left in the receive path before the
            // caller uses the port.
            int maxQuery = 0x1000;
            byte[] rbuf = new byte[maxQuery];
            PortRead(rbuf, rbuf.Length);
            rbuf = null;
        }

        /// <summary>
        /// This function closes the communication port.
        /// </summary>
        /// <exception cref="CommControlException">Port has not been opened yet</exception>
        /// <exception cref="CommControlException">Connection was down at protocol level</exception>
        /// <exception cref="CommControlException">Port had been closed from the another task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override void PortClose(){
            // The suspend flag is set before the open check, so it is set even when the close then
            // throws.
            m_bInitSuspend = true;

            int rc = 0;

            CheckOpenPort();

            try {
                rc = Close(m_JNIHandle);
            } catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            // On a native failure m_bOpen stays true, so the port is still treated as open.
            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }

            m_bOpen = false;
        }

        /// <summary>
        /// This function attempts the re-connection of the port.
        /// </summary>
        /// <exception cref="CommControlException">Port has not been opened yet</exception>
        /// <exception cref="CommControlException">Port had been closed from the another task</exception>
        public override void PortReconnect (){
            // Only confirms that the port is open. No reconnection is done at this level.
            CheckOpenPort();
        }
            
        /// <summary>
        /// This function attempts the reset processing in the Spool functions DLL.
        /// </summary>
        /// <exception cref="CommControlException">Port has not been opened</exception>
        /// <exception cref="CommControlException">Port had been closed from the another task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override void PortReset() {
            int rc           = 0;

            CheckOpenPort();

            try {
                // The behavior value 3 is passed to the native reset as is.
                rc = ResetDevice(m_JNIHandle, 3);
            } catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }
                
            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }
        }

        /// <summary>
        /// This function outputs the character string to the communication port by using
        /// the character string array of byte type in which the output request was
        /// done for the communication port and the offset.
        /// (Timeout is a default value) 
        /// </summary>
        /// <param name="abyData">Byte array of the character string to be sent</param>
        /// <param name="iOffset">The address of the transmitted data from which
        ///  the transmission data was the beginning</param>
        ///  <param name="iOutputLength">Transmission length</param>
        /// <returns>The physically sent size</returns>
        /// <exception cref="CommControlException">If the argument is incorrect</exception>
        /// <exception cref="CommControlException">Port has not been open yet</exception>
        /// <exception cref="CommControlException">The communication process is
        /// suspended in the middle</exception>
        /// <exception cref="CommControlException">Port had been closed from the
        /// another task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override int PortWrite(byte[] abyData, int iOffset, int iOutputLength) {
            // Uses the output timeout held by the base class.
            return PortWrite(abyData, iOffset, iOutputLength, m_iOutputTimeout);
        }
            
        /// <summary>
        /// This method outputs a character string to the communication port by character
        /// string array of byte type, offset, and the transmission length with the
        /// time-out period.
        /// </summary>
        /// <param name="abyData">Byte array of the character string to be sent</param>
        /// <param name="iOffset">The address of the transmission data from which
        ///  the transmission data was the beginning</param>
        ///  <param name="iOutputLength">Transmission length</param>
        ///  <param name="iTimeout">Time-out period</param>
        /// <returns>The physically sent size</returns>
        /// <exception cref="CommControlException">If the argument is incorrect</exception>
        /// <exception cref="CommControlException">Port has not been open yet</exception>
        /// <exception cref="CommControlException">The communication process is
        /// suspended in the middle</exception>
        /// <exception cref="CommControlException">Port had been closed from the
        /// another task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override int PortWrite(byte[] abyData, int iOffset, int iOutputLength, int iTimeout) {
            int    rc            = 0;
            byte[] data;
            int[]  nWrittenByte  = new int[1];
            nWrittenByte[0] = 0;

            CheckOpenPort();

            // Argument rules: offset must index inside the array and offset plus length must not
            // pass its end. For a 10-byte array, offset 4 with length 6 is accepted and length 7
            // is rejected. An empty array is always rejected, even with length 0.
            if (null == abyData) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            if (iOffset < 0) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            if (iOutputLength < 0) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            if (abyData.Length <= iOffset) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            if (abyData.Length - iOffset < iOutputLength) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            // The native write takes data from index 0, so the requested slice is copied into its
            // own array first.
            data = new byte[iOutputLength];
            for (int i = 0; i < iOutputLength; i++) {
                data[i] = abyData[iOffset + i];
            }

            try {
                rc = Write(m_JNIHandle, data, iOutputLength, iTimeout, nWrittenByte);
            }catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            // An error is raised only when nothing was written. After a partial write the count is
            // returned and the error code is dropped, so callers must compare the result with the
            // requested length.
            if (rc != PHJNI_SUCCESS && nWrittenByte[0] == 0) {
                ThrowJNIErrorException(rc);
            }

            return nWrittenByte[0];
        }

        /// <summary>
        /// This method reads characters from the communication port, and stores them in a 
        /// character array of byte type.
        /// </summary>
        /// <param name="abyDataBuffer">Byte array storing received data</param>
        /// <param name="iLength">ByteArray storing string length to read</param>
        /// <returns>The required data size</returns>
        /// <exception cref="CommControlException">When the argument is incorrect</exception>
        /// <exception cref="CommControlException">When reading is still in suspension</exception>
        /// <exception cref="CommControlException">Port has not been open yet</exception>
        /// <exception cref="CommControlException">Port had been closed from the another task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override int PortRead(byte[] abyDataBuffer, int iLength) {
            int    rc            = 0;
            int[]  nReadByte     = new int[1];

            CheckOpenPort();

            if (null == abyDataBuffer) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            // Zero or negative lengths are rejected, and the buffer must hold at least iLength
            // bytes.
            if (iLength <= 0) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            if (abyDataBuffer.Length < iLength) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            try {		
                rc = Read(m_JNIHandle, abyDataBuffer, iLength, nReadByte);
            } catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }

            // When m_bSleepRead is set, an empty read waits 25 ms so that callers polling in a
            // loop do not spin.
            if ((nReadByte[0] == 0) && (m_bSleepRead)) {
                try {
                    System.Threading.Thread.Sleep(25);
                } catch (System.Exception) { } // exception ignored
            }
            return nReadByte[0];
        }

        /// <summary>
        /// This method reads bytes from the communication port buffer, and stores them in a
        /// buffer of Byte type along with an offset and data length.
        /// (The time-out period is not used.)
        /// </summary>
        /// <param name="abyDataBuffer">Byte array storing received data</param>
        /// <param name="iLength">Data length for reading</param>
        /// <param name="iTimeout">Time-out period</param>
        /// <returns>The required data size</returns>
        public override int PortRead(byte[] abyDataBuffer, int iLength, int iTimeout) {
            // The timeout is not passed on. This overload behaves exactly like the two-argument
            // read.
            return PortRead(abyDataBuffer, iLength);
        }
            
        /// <summary>
        /// This method reads as much as possible of the printer status from the communication
        /// port.
        /// </summary>
        /// <param name="iClear">There is no effect re this method</param>
        /// <exception cref="CommControlException">If the port has not been opened yet</exception>
        ///  <exception cref="CommControlException">Port had been closed from the another task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override void PortClear(int iClear) {
            // iClear has no effect. The native clear is always called the same way.
            int rc = 0;

            CheckOpenPort();

            try {
                rc = Clear(m_JNIHandle);
            }catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }
        }

        /// <summary>
        /// This function will have the Spool functions DLL execute when CommonIOStruc.
        /// IOSTRUC_TYPE_PORTHANDLER was specified as an I/O structure.
        /// Communication with the Spool functions DLL is performed by using the
        /// PortHandlerIOStruct class.
        /// </summary>
        /// <exception cref="CommControlException">Port has not been initialized</exception>
        /// <exception cref="CommControlException">Port had been slosed from the another
        /// task</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override void PortIoControl(CommonIOStruct cis) {
            int                   rc     = 0;
    		
            CheckOpenPort();

            if (!(cis is PortHandlerIOStruct)) {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }
            
            int iCommandID;
            byte[] pSendData;
            int iSendByte;
            byte[] pRecvData;
            int iRecvBuff;
            int[] pRecvByte;
            PortHandlerIOStruct phis = (PortHandlerIOStruct) cis;
    		
            iCommandID = cis.GetCommandID();
            pSendData = phis.GetSendData();
            iSendByte = phis.GetSendByte();
            pRecvData = phis.GetRecvBuffer();
            // A null receive buffer is passed with size 0, for commands that return no data.
            if (null == pRecvData) {
                iRecvBuff = 0;
            }
            else {
                iRecvBuff = pRecvData.Length;
            }
            pRecvByte = new int[1];

            try {
                rc = (int) IOCtl(m_JNIHandle, iCommandID, pSendData, iSendByte, pRecvData, iRecvBuff, pRecvByte);
            } catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }
            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }

    		// The same buffer object given by the caller is stored back, together with the byte
    		// count reported by the native call.
    		phis.SetRecvData(pRecvData);
    		phis.SetRecvByte(pRecvByte[0]);
        }

        /// <summary>
        /// Checks the printer power status using the communication port.
        /// </summary>
        public override int CheckPowerStatus() {
            // Throws if the port is not open. PortOpen relies on this being caught while it polls.
            int   nPowerStatus = POWER_STS_UNKNOWN;

            CheckOpenPort();

            try {
                nPowerStatus = CheckEPurasPowerStatus(m_JNIHandle);
            }catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            // Native status values are mapped one-to-one. Any value outside 0 to 4 becomes
            // POWER_STS_UNKNOWN.
            switch (nPowerStatus) {  // JNI_PORT_POWER_*
                case JNI_PORT_POWER_ONLINE:
                    nPowerStatus = 0;
                    break;
                case JNI_PORT_POWER_DSR_OFFLINE:
                    nPowerStatus = 1;
                    break;
                case JNI_PORT_POWER_CTS_OFFLINE:
                    nPowerStatus = 2;
                    break;
                case JNI_PORT_POWER_OFFLINE:
                    nPowerStatus = 3;
                    break;
                case JNI_PORT_POWER_POWEROFF:
                    nPowerStatus = 4;
                    break;
                case POWER_STS_UNKNOWN:  // JNI_PORT_POWER_UNKNOWN:
                default:
                    nPowerStatus = POWER_STS_UNKNOWN;
                    break;
            }

            return nPowerStatus;
        }

        /// <summary>
        /// Port check is always successful. <p>
        /// Since the port of the PortHandler driver is the socket communication like the TCP,
        /// it is judged that it does not close again even if it is opened once. 
        /// </summary>
        public override int CheckPortStatus() {
            // Returns 0 whenever the port is open. Otherwise CheckOpenPort throws.
            CheckOpenPort();
            return 0;
        }


        /// <summary>
        /// This method sets the flow control of the communication port.
        /// </summary>
        /// <param name="iFlow">FlowNipon | FlowHardware | FlowNone</param>
        /// <exception cref="CommControlException">Port has not been opened yet</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override void SetFlowType(int iFlow) {
            int rc = 0;

            CheckOpenPort();

            long lValue;
            // The flow value and the property value are inverted. Flow 0 writes 1, and any other
            // flow is stored as 1 and writes 0.
            if (iFlow == 0) {
                iFlow = 0;
                lValue = 1;
            }
            else {
                iFlow = 1;
                lValue = 0;
            }

            try {
                // The behavior and property IDs are passed to the native call as is.
                rc = SetProperty(m_JNIHandle, 3, 1, lValue);
            } catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }
            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }

            // The stored flow type changes only after the native call succeeds.
            m_iFlowType = iFlow;
        }

        /// <summary>
        /// This method acquires the flow control type of the communication port.<p>
        /// </summary>
        /// <returns>Value of the set information -->  FlowNipon | FlowHardware | FlowNone</returns>
        /// <exception cref="CommControlException">Port has not been opened yet</exception>
        /// <exception cref="CommControlException">Port had been closed from the
        /// another task</exception>
        public override int GetFlowType() {
            CheckOpenPort();

            return m_iFlowType;
        }

        /// <summary>
        /// It is equivalent to ON-line status checking is confirming whether there is
        /// corresponding port. <p>
        /// The power status is derived from the port capability of the PortHandler library.
        /// </summary>
        /// <returns>Printer power status</returns>
        /// <exception cref="CommControlException">When the port is not found</exception>
        /// <exception cref="CommControlException">Communication error was occurred</exception>
        public override int GetCapPowerStatus() {
            #region VARIABLE
            int    iPowerStatus   = 0;
            int    iRc            = 0;
            bool   bFlagEx        = false;
            int[]  iValue         = new int[1];
            #endregion

            // This needs only initialization, not an open port, because the capability is read by
            // service URL and port name.
            CheckInitialize();

            try {
                // Capability ID 21 is passed as is. The result is a bit mask in iValue[0].
                iRc = GetPortCapability(m_strRemoteServiceURL, m_PortHandlerPortName, 21, m_nDeviceType, iValue);
                bFlagEx = false;
            } catch(System.Exception) {
                bFlagEx = true;
            }
            if (bFlagEx == true) {
                ThrowCommException(ResCommException.ERR_IO);
            }
            if (iRc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(iRc);
            }

            // Bit 0 clear gives 0. With bit 0 set, bit 3 gives 1, and bits 1 and 2 together give
            // 2. Examples: 0x09 gives 1, 0x07 gives 2, 0x03 gives 0, 0x0F gives 1 because bit 3 is
            // tested first.
            if ((iValue[0] & 0x01) != 0x01) {
                iPowerStatus = 0;
            }
            else if ((iValue[0] & 0x08) == 0x08) {
                iPowerStatus = 1;
            }
            else if ((iValue[0] & 0x06) == 0x06) {
                iPowerStatus = 2;
            }
            else {
                iPowerStatus = 0;
            }
            return iPowerStatus;
        }

        /// <summary>
        /// This method acquires the current flow control mode for the printer on the
        /// communication port.
        /// </summary>
        /// <returns>Flow control value for the printer: FlowNipon | FlowHardware | FlowNone</returns>
        public override int GetFlowControl() {
            // Always returns 2 once initialized, whatever the port or printer.
            CheckInitialize();

            // For the compatibility between the TM-T85 logical name and the PortHandler logical name
            return 2;  // TM-T85 compatibility
        }

        #region PRIVATE FUNCTIONS

        /// <summary>
        /// Opens a second native handle with the initialized settings into pHandle[0]. It does not
        /// touch m_JNIHandle or m_bOpen.
        /// </summary>
        private void TemporaryOpen(long[] pHandle) {
            int rc = 0;
            try {
                rc = Open(m_strRemoteServiceURL, m_PortHandlerPortName, m_nDeviceType, pHandle);
            }catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }
        }

        /// <summary>
        /// Closes the handle passed in, not m_JNIHandle, and leaves m_bOpen as it is.
        /// </summary>
        private void TemporaryClose(long Handle) {
            int rc = 0;
            try {
                rc = Close(Handle);
            } catch(System.Exception) {
                ThrowCommException(ResCommException.ERR_IO);
            }

            if (rc != PHJNI_SUCCESS) {
                ThrowJNIErrorException(rc);
            }
        }

        /// <summary>
        /// Maps a native return code to a CommControlException. Success returns without throwing,
        /// and unlisted codes become ERR_UNKNOWN with a message.
        /// </summary>
        private void ThrowJNIErrorException(int JNIErrorID) {
            switch (JNIErrorID) {
                case PHJNI_SUCCESS :
                    return;
                case PHJNI_INVALID_HANDLE :
                    ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
                    return;
                case PHJNI_INVALID_CONFIGURATION :
                    ThrowCommException(ResCommException.ERR_NO_DEVICE);
                    return;
                case PHJNI_INVALID_PARAMETER :
                    ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
                    return;
                case PHJNI_NOT_SUPPORTED :
                    ThrowCommException(ResCommException.ERR_UNSUPPORTED_API);
                    return;
                case PHJNI_UNEXPECTED_WIN32_ERROR :
                    ThrowCommException(ResCommException.ERR_UNKNOWN,
                        "PortHandler Win32 error.");
                    return;
                case PHJNI_ALLOCATION_ERROR :
                    ThrowCommException(ResCommException.ERR_UNKNOWN,
                        "PortHandler allocation error.");
                    return;
                case PHJNI_INSUFFICIENT_MEMORY :
                    ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
                    return;
                case PHJNI_NO_DATA :
                    ThrowCommException(ResCommException.ERR_NO_DATA);
                    return;
                case PHJNI_LOCK_REQUIRED :
                    ThrowCommException(ResCommException.ERR_NOT_ACCEPTED);
                    return;
                case PHJNI_NO_CONNECTION :
                    ThrowCommException(ResCommException.ERR_ALREADY_CLOSED);
                    return;
                case PHJNI_TIMEOUT :
                    ThrowCommException(ResCommException.ERR_UNKNOWN,
                        "PortHandler TIMEOUT");
                    return;
                case PHJNI_PENDING :
                    ThrowCommException(ResCommException.ERR_NO_DATA,
                        "PortHandler PENDING");
                    return;
                case PHJNI_PERMISSION_ERROR :
                    ThrowCommException(ResCommException.ERR_NO_DATA,
                        "PortHandler PERMISSION_ERROR");
                    return;
                case PHJNI_NOT_THERMAL :
                    ThrowCommException(ResCommException.ERR_NO_DATA,
                        "PortHandler NOT_THERMAL");
                    return;
                case PHJNI_PORT_OPEN_FAILURE :  // USB error
                    ThrowCommException(ResCommException.ERR_NO_DEVICE);
                    return;
                case PHJNI_PORT_IO_ERROR :
                    ThrowCommException(ResCommException.ERR_NO_DEVICE);
                    return;
                case PHJNI_PORT_POWER_OFF :
                    ThrowCommException(ResCommException.ERR_ALREADY_CLOSED);
                    return;
                case PHJNI_PORT_BUSY :
                    ThrowCommException(ResCommException.ERR_BUSY);
                    return;
                case PHJNI_ILLEGAL_ERROR :
                    ThrowCommException(ResCommException.ERR_UNKNOWN,
                        "PortHandlerIO JNI illegal error.");
                    return;
                default :
                    ThrowCommException(ResCommException.ERR_UNKNOWN,
                        "PortHandler unexpected error.");
                    return;
            }
        }

        #endregion


        /// <summary>
        /// Checks the printer power status using the communication port.<p>
        /// Status is returned based on the assumed flow control.
        /// </summary>
        /// <param name="iFlow">Assumed flow control type</param>
        /// <returns>Returns the printer power status.</returns>
        public override int CheckPowerStatus(int iFlow) {
            int iRc = PowerControl.POWER_STS_UNKNOWN;

            CheckOpenPort();

            // Only flow types 0, 1 and 2 are accepted.
            if (!((iFlow == 1) ||
                (iFlow == 2) ||
                (iFlow == 0)))
            {
                ThrowCommException(ResCommException.ERR_ILLEGAL_PARAMETER);
            }

            iRc = CheckPowerStatus();

            // With flow 1, CTS offline (2) is reported as online. With flow 2, DSR offline (1) is
            // reported as online. Flow 0 returns the status unchanged.
            switch (iFlow) {
                case 1 :
                    if (iRc == 2) {
                        iRc = 0;
                    }
                    break;
                case 2 :
                    if (iRc == 1) {
                        iRc = 0;
                    }
                    break;
                default:
                    break;
            }

            return iRc;
        }

        /// <summary>
        /// Sets flag to mode either to use TM-U2xx USB unit.<p>
        /// If the parameter is set to true, port status is corrected to makes TM-U2xx be used.
        /// This function must be called before opening the port.
        /// </summary>
        /// <param name="bSet">USB serial compatible mode flag</param>
        public void SetUSBSerialMode(bool bSet) {
            // This flag is read only inside PortOpen, so it must be set before opening to have an
            // effect.
            m_bUSBSerialCompatible = bSet;
        }

        /// <summary>
        /// Verifies that the initialization of the main Spool functions DLL is complete.<p>
        /// This function is used by the TMCommon class as a workaround for PortHandler driver.
        /// </summary>
        /// <returns>Whether the main Spool functions DLL has been initialized.</returns>
        public virtual bool IsPHInitializeFinished() {
            // Always returns true in this class.
            return true;
        }

        /// <summary>
        /// Verifies that the initialization of the PortHandler driver DLL is complete.<p>
        /// This function is used by the TMCommon class as a workaround for PortHandler driver.
        /// </summary>
        /// <returns>Whether the PortHandler driver DLL has been initialized.</returns>
        public virtual bool IsPHInitialized() {
            // Always returns true in this class.
            return true;
        }

    }
}
