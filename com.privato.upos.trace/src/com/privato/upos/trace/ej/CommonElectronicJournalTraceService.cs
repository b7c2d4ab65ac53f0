using System;
using Microsoft.PointOfService;

namespace com.privato.upos.trace.ej
{
    /// <summary>
    /// This class traces the access of Upos service object.
    /// </summary>
    /// <since>1.9</since>
    abstract public class CommonElectronicJournalTraceService : ElectronicJournal
    {
        /// <summary>
        ///  Constructor of this class.
        /// </summary>
        /// <since>1.9</since>
        static CommonElectronicJournalTraceService()
        {
            // The lock object is created once per process, before any instance exists. It
            // serialises the call counter shared by every instance of every subclass.
            g_objCountLock = new Object();
        }
        /// <summary>
        /// This method returns the index of the call.
        /// It is incremented for each access.
        /// </summary>
        /// <returns>the index of the call.</returns>
        /// <since>1.9</since>
        protected static Int64 GetCallIndexCount()
        {
            Int64 intRetCode = 0;

            // The increment and the read must stay inside the same lock. Otherwise two threads
            // could both read the same value.
            lock (g_objCountLock)
            {
                g_lCallIndex++;
                intRetCode = g_lCallIndex;
            }

            return intRetCode;
        }
        /// <summary>
        /// This object is a service which accesses an actual device.
        /// </summary>
        /// <since>1.9</since>
        protected ElectronicJournal m_objInnerService;

        /// <summary>
        /// This object is a tracing service.
        /// </summary>
        /// <since>1.9</since>
        protected CommonTraceServiceHelper m_objHelper;
        /// <summary>
        /// This string represents a device category of this device.
        /// The sub class must set appropriate string for this property.
        /// </summary>
        /// <since>1.9</since>
        protected string m_strDeviceCategory;

        /// <summary>
        /// This string represents a device name of this device.
        /// The sub class must set appropriate string for this property.
        /// </summary>
        /// <since>1.9</since>
        protected string m_strDeviceName;

        /// <summary>
        /// Constructor
        /// Each subclasses should set appropriate value to object variables
        /// </summary>
        /// <since>1.9</since>
        public CommonElectronicJournalTraceService() : base()
        {
            // The helper must exist before any member runs, because every property, method and
            // event handler calls it. m_objInnerService is never assigned here, so a subclass must
            // set it before the first pass-through call.
            m_objHelper = new CommonTraceServiceHelper();
            // The category is fixed for this device class. m_strDeviceName is left for the
            // subclass to set before Open, where both are handed to the helper.
            m_strDeviceCategory = "ElectronicJournal";//v1.9

        }

        /// <summary>
        /// Destructor
        /// If the close method is not successfully called,
        /// this destructor may be called.
        /// </summary>
        /// <since>1.9</since>
        ~CommonElectronicJournalTraceService()
        {
            // This only drops the references. It does not close the device or end the trace.
            m_objInnerService = null;
            m_objHelper = null;
        }

        /// <summary>
        /// This method returns the index of the call.
        /// If the tracing is not actibe, it returns always 0;
        /// </summary>
        /// <returns>the index of the call</returns>
        /// <since>1.9</since>
        protected Int64 GetCallIndex()
        {
            Int64 intRetCode = 0;

            // This depends on StartTrace having run in Open. Calls made before Open are checked
            // against whatever mode the new helper starts in.
            if (m_objHelper.IsTraceMode())
            {
                intRetCode = GetCallIndexCount();
            }
            return intRetCode;
        }
        /// <summary>
        /// Gets a value indicating whether the CompareFirmwareVersion method is supported.
        /// </summary>
        /// <returns>.true if the method is supported; otherwise false.</returns>
        /// <since>1.9</since>
        public override bool CapCompareFirmwareVersion
        {
            get
            {
                // Every traced member follows the same pattern. It takes an index, logs the entry,
                // calls the inner service, logs the return value and returns. On failure it logs
                // the exception under the same index and rethrows, so the caller still sees the
                // inner service's error.
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapCompareFirmwareVersion");
                    // The call goes through the PosCommon type, because this member is declared
                    // there rather than on ElectronicJournal.
                    bool blnRetCode = ((PosCommon)m_objInnerService).CapCompareFirmwareVersion;

                    // This capability and CapUpdateFirmware log their result as text, while the
                    // other boolean properties pass the bool itself to the helper.
                    string strRet = blnRetCode.ToString();

                    m_objHelper.ReturnFunction(intCallIndex, "CapCompareFirmwareVersion", true, strRet);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    // The exception is logged before it is rethrown, so a failed call still leaves
                    // an entry with its index in the trace.
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Specifies which power reporting features are supported.
        /// </summary>
        /// <returns>the value indicating which power reporting features are supported.</returns>
        /// <since>1.9</since>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapPowerReporting");
                    PowerReporting enmRetCode = ((PosCommon)m_objInnerService).CapPowerReporting;

                    m_objHelper.ReturnFunction(intCallIndex, "CapPowerReporting", true, enmRetCode);

                    return enmRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets a value indicating whether the device supports statistics reporting.
        /// </summary>
        /// <returns>.true if the device supports statistics reporting; otherwise false.</returns>
        /// <since>1.9</since>
        public override bool CapStatisticsReporting
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapStatisticsReporting");
                    bool blnRetCode = ((PosCommon)m_objInnerService).CapStatisticsReporting;

                    m_objHelper.ReturnFunction(intCallIndex, "CapStatisticsReporting", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets a value indicating whether UpdateFirmware method is supported.
        /// </summary>
        /// <returns>.true if the method is supported; otherwise false.</returns>
        /// <since>1.9</since>
        public override bool CapUpdateFirmware
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapUpdateFirmware");
                    bool blnRetCode = ((PosCommon)m_objInnerService).CapUpdateFirmware;

                    string strRet = blnRetCode.ToString();

                    m_objHelper.ReturnFunction(intCallIndex, "CapUpdateFirmware", true, strRet);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets a value indicating whether the device supports the UpdateStatistics and ResetStatistics method.
        /// </summary>
        /// <returns>.true if the method is supported; otherwise false.</returns>
        /// <since>1.9</since>
        public override bool CapUpdateStatistics
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapUpdateStatistics");
                    bool blnRetCode = ((PosCommon)m_objInnerService).CapUpdateStatistics;

                    m_objHelper.ReturnFunction(intCallIndex, "CapUpdateStatistics", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets check health text. 
        /// </summary>
        /// <returns>The check health text. </returns>
        /// <since>1.9</since>
        public override string CheckHealthText
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CheckHealthText");
                    string strRetCode = ((PosCommon)m_objInnerService).CheckHealthText;

                    m_objHelper.ReturnFunction(intCallIndex, "CheckHealthText", true, strRetCode);

                    return strRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets a value that indicates whether the application has exclusive access to the device. 
        /// </summary>
        /// <returns>true if the device is claimed; otherwise false. </returns>
        /// <since>1.9</since>
        public override bool Claimed
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "Claimed");
                    bool blnRetCode = ((PosCommon)m_objInnerService).Claimed;

                    m_objHelper.ReturnFunction(intCallIndex, "Claimed", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets device description.  
        /// </summary>
        /// <returns>The device description. </returns>
        /// <since>1.9</since>
        public override string DeviceDescription
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "DeviceDescription");
                    string strRetCode = ((PosCommon)m_objInnerService).DeviceDescription;

                    m_objHelper.ReturnFunction(intCallIndex, "DeviceDescription", true, strRetCode);

                    return strRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }
        /// <summary>
        /// Gets and sets whether the device is enable or not.
        /// </summary>
        /// <returns>true if the device is enabled; otherwise false.</returns>
        /// <since>1.9</since>
        public override bool DeviceEnabled
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "DeviceEnabled");
                    bool blnRetCode = ((PosCommon)m_objInnerService).DeviceEnabled;

                    m_objHelper.ReturnFunction(intCallIndex, "DeviceEnabled", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    // Setters log the new value before it is applied. A failed set therefore shows
                    // both the attempted value and the exception.
                    m_objHelper.CallSetProperty(intCallIndex, "DeviceEnabled", value);
                    ((PosCommon)m_objInnerService).DeviceEnabled = value;
                    // The false flag marks a call with no return value, so null is logged as its
                    // result.
                    m_objHelper.ReturnFunction(intCallIndex, "DeviceEnabled", false, null);
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets device name. 
        /// </summary>
        /// <returns>The device name. </returns>
        /// <since>1.9</since>
        public override string DeviceName
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "DeviceName");
                    string strRetCode = ((PosCommon)m_objInnerService).DeviceName;

                    m_objHelper.ReturnFunction(intCallIndex, "DeviceName", true, strRetCode);

                    return strRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }
        /// <summary>
        /// Gets freeze event. 
        /// </summary>
        /// <returns>true if the device is freezed event. </returns>
        /// <since>1.9</since>
        public override bool FreezeEvents
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "FreezeEvents");
                    bool blnRetCode = ((PosCommon)m_objInnerService).FreezeEvents;

                    m_objHelper.ReturnFunction(intCallIndex, "FreezeEvents", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "FreezeEvents", value);
                    ((PosCommon)m_objInnerService).FreezeEvents = value;
                    m_objHelper.ReturnFunction(intCallIndex, "FreezeEvents", false, null);
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets and sets a value that indicates whether the application will applications when
        /// the device changes state.
        /// </summary>
        /// <returns>A PowerNotification value that represents whether an application wants to receive suspend and resume events from the power state service. </returns>
        /// <since>1.9</since>
        public override PowerNotification PowerNotify
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "PowerNotify");
                    PowerNotification enmRetCode = ((PosCommon)m_objInnerService).PowerNotify;

                    m_objHelper.ReturnFunction(intCallIndex, "PowerNotify", true, enmRetCode);

                    return enmRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "PowerNotify", value);
                    ((PosCommon)m_objInnerService).PowerNotify = value;
                    m_objHelper.ReturnFunction(intCallIndex, "PowerNotify", false, null);
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Provide the power state of the device.
        /// </summary>
        /// <returns>A PowerState value that represents the power state that the device is currently in.</returns>
        /// <since>1.9</since>
        public override PowerState PowerState
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "PowerState");
                    PowerState enmRetCode = ((PosCommon)m_objInnerService).PowerState;

                    m_objHelper.ReturnFunction(intCallIndex, "PowerState", true, enmRetCode);

                    return enmRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets the service object description. 
        /// </summary>
        /// <returns>A description of the service object. </returns>
        /// <since>1.9</since>
        public override string ServiceObjectDescription
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "ServiceObjectDescription");
                    string strRetCode = ((PosCommon)m_objInnerService).ServiceObjectDescription;

                    m_objHelper.ReturnFunction(intCallIndex, "ServiceObjectDescription", true, strRetCode);

                    return strRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets version of service object.
        /// </summary>
        /// <returns>A Version number in major. minor format. </returns>
        /// <since>1.9</since>
        public override Version ServiceObjectVersion
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "ServiceObjectVersion");
                    System.Version enmRetCode = ((PosCommon)m_objInnerService).ServiceObjectVersion;

                    m_objHelper.ReturnFunction(intCallIndex, "ServiceObjectVersion", true, enmRetCode);

                    return enmRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets the state of this instance of this class.
        /// </summary>
        /// <returns>A ControlState value that represents the state of this instance of this class. </returns>
        /// <since>1.9</since>
        public override ControlState State
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "State");
                    ControlState enmRetCode = ((PosCommon)m_objInnerService).State;

                    m_objHelper.ReturnFunction(intCallIndex, "State", true, enmRetCode);

                    return enmRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// This event occurs when a synchronous call to DirectIo or an asynchronous call fo DirectIO is completed.
        /// </summary>
        /// <since>1.9</since>
        public override event DirectIOEventHandler DirectIOEvent
        {
            add
            {
                // The wrapper subscribes to the inner service only when the first application
                // handler is added. This keeps exactly one inner subscription however many
                // handlers the application attaches, so each event is traced once.
                if (this.TraceDirectIOEvent == null)
                {
                    ((PosCommon)m_objInnerService).DirectIOEvent += new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
                }
                // The application handler is kept on the private event. It is invoked from the
                // tracing handler, not attached to the inner service.
                TraceDirectIOEvent += value;
            }
            remove
            {
                // The handler is removed first, so the null check below sees the list after
                // removal.
                TraceDirectIOEvent -= value;
                // The inner subscription is dropped only when the last application handler is
                // gone. A new delegate instance can be used to unsubscribe because delegate
                // equality compares target and method.
                if (this.TraceDirectIOEvent == null)
                {
                    ((PosCommon)m_objInnerService).DirectIOEvent -= new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
                }
            }

        }
        /// <summary>
        /// This holds the application's handlers. Its null state decides whether the inner service
        /// subscription exists.
        /// </summary>
        private event DirectIOEventHandler TraceDirectIOEvent;

        /// <summary>
        /// The (trace) event handler to receive the event from DirectIOEvent.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event patameter.</param>
        /// <since>1.9</since>
        private void m_objInnerService_DirectIOEvent(object sender, DirectIOEventArgs e)
        {
            // The event is logged before and after the application handlers run, so the trace
            // brackets the time spent in them.
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.FireEvent(intCallIndex, "DirectIOEvent", e);
                // If every handler was removed between the inner event firing and this line,
                // nothing is forwarded, but the event is still logged.
                if (TraceDirectIOEvent != null)
                {
                    TraceDirectIOEvent(sender, e);
                }
                m_objHelper.EndEvent(intCallIndex, "DirectIOEvent", e);
            }
            catch (Exception ex)
            {
                // An exception from an application handler is logged and then passed back to the
                // inner service that raised the event.
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }


        }


        /// <summary>
        /// This event occurs when the device's status has been updated.
        /// </summary>
        /// <since>1.9</since>
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            add
            {
                if (this.TraceStatusUpdateEvent == null)
                {
                    ((PosCommon)m_objInnerService).StatusUpdateEvent += new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
                }
                TraceStatusUpdateEvent += value;
            }
            remove
            {
                TraceStatusUpdateEvent -= value;
                if (this.TraceStatusUpdateEvent == null)
                {
                    ((PosCommon)m_objInnerService).StatusUpdateEvent -= new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
                }
            }
        }
        private event StatusUpdateEventHandler TraceStatusUpdateEvent;

        /// <summary>
        /// The (trace) event handler to receive the event from StatusUpdateEvent.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event patameter.</param>
        /// <since>1.9</since>
        private void m_objInnerService_StatusUpdateEvent(object sender, StatusUpdateEventArgs e)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.FireEvent(intCallIndex, "StatusUpdateEvent", e);
                if (TraceStatusUpdateEvent != null)
                {
                    TraceStatusUpdateEvent(sender, e);
                }
                m_objHelper.EndEvent(intCallIndex, "StatusUpdateEvent", e);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Check a health for this device.
        /// </summary>
        /// <param name="level">Requested level of health check.</param>
        /// <returns>The health check result.</returns>
        /// <since>1.9</since>
        public override string CheckHealth(HealthCheckLevel level)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "CheckHealth", level);
                // The level is logged before the call, so a health check that throws still shows
                // which level was requested.
                string strRet = ((PosCommon)m_objInnerService).CheckHealth(level);
                m_objHelper.ReturnFunction(intCallIndex, "CheckHealth", true, strRet);
                return strRet;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Gain the exclusive access immediately.
        /// </summary>
        /// <param name="timeout">The time to wait for the exclusive access.</param>
        /// <since>1.9</since>
        public override void Claim(Int32 timeout)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "Claim", timeout);
                ((PosCommon)m_objInnerService).Claim(timeout);
                m_objHelper.ReturnFunction(intCallIndex, "Claim", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Release the port and slot used by this device.
        /// </summary>
        /// <since>1.9</since>
        public override void Close()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // Null is passed as the argument list for calls that take no parameters.
                m_objHelper.CallMethod(intCallIndex, "Close", null);
                ((PosCommon)m_objInnerService).Close();
                // The return is logged before EndTrace so that the close itself appears in the
                // trace file.
                m_objHelper.ReturnFunction(intCallIndex, "Close", false, null);
                // Tracing stops only after a successful close. If the inner Close throws, the
                // trace stays open.
                m_objHelper.EndTrace();
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Compares the firmware version specified by the firmwareFilename parameter with the current firmware version. 
        /// </summary>
        /// <param name="firmwareFileName">The firmware file path and file name for a firmware version update. </param>
        /// <returns>The CompareFirmwareResult value that represents whether the version specified by
        /// the firmwareFileName parameter is greater than, the same as, or
        /// less than the current firmware version.</returns>
        /// <since>1.9</since>
        public override CompareFirmwareResult CompareFirmwareVersion(String firmwareFileName)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "CompareFirmwareVersion", firmwareFileName);
                CompareFirmwareResult enmRetCode = ((PosCommon)m_objInnerService).CompareFirmwareVersion(firmwareFileName);

                // The argument is logged together with the result through CallEndMethod, so the
                // firmware file and the comparison outcome appear in one entry.
                m_objHelper.CallEndMethod(intCallIndex, "CompareFirmwareVersion", new object[] { firmwareFileName, enmRetCode });

                return enmRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Invokes a direct I/O method.
        /// </summary>
        /// <param name="command"> A vendor-specific command.  </param>
        /// <param name="data">Specific data.</param>
        /// <param name="obj">Pointer for reception and supply of data.</param>
        /// <returns>A vendor-specific command.</returns>
        /// <since>1.9</since>
        public override DirectIOData DirectIO(int command, int data, Object obj)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The command, data and object are logged before the call, so the trace records
                // what was sent even if the device rejects it.
                m_objHelper.CallMethod(intCallIndex, "DirectIO", command, data, obj);
                DirectIOData objRetCode = ((PosCommon)m_objInnerService).DirectIO(command, data, obj);

                m_objHelper.ReturnFunction(intCallIndex, "DirectIO", true, objRetCode);

                return objRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }


        /// <summary>
        /// Enable the instance of this class.
        /// </summary>
        /// <since>1.9</since>
        public override void Open()
        {
            // The configuration is read before anything else, because tracing must be started
            // before the first traced call, including Open itself.
            string cfg_trace_file = GetConfigurationProperty("Upos.trace.file");
            string cfg_output_size = GetConfigurationProperty("Upos.trace.max.size");
            string cfg_tracing = GetConfigurationProperty("Upos.tracing");

            int intOutputSize = 0;
            bool blnTrace = false;
            // Tracing is configured only when all three properties are present. If any one is
            // missing, blnTrace stays false and intOutputSize stays 0.
            if (cfg_trace_file != null && cfg_output_size != null && cfg_tracing != null)
            {
                try
                {
                    // The configured size is in kilobytes. For example, "512" gives 512 * 1024 =
                    // 524288 bytes.
                    intOutputSize = Int32.Parse(cfg_output_size) * 1024;
                    // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                    // white space. Any other text, like an unparsable size, lands in the catch and
                    // turns tracing off.
                    blnTrace = bool.Parse(cfg_tracing);
                }
                catch
                {
                    // A bad value leaves tracing off but does not stop Open. The device still
                    // opens without a trace.
                    blnTrace = false;

                }
            }
            string logicalName = null;
            // The logical name is passed to the helper with the category and name, so trace
            // entries can be told apart when several devices are open.
            logicalName = GetConfigurationProperty("LogicalName");
            // Device information must be set before StartTrace, so it is available when the trace
            // starts.
            m_objHelper.InitializeDeviceInformation(m_strDeviceCategory, m_strDeviceName, logicalName);
            // StartTrace always runs, even with tracing off, so the helper's trace mode is set
            // before GetCallIndex is first used below.
            m_objHelper.StartTrace(blnTrace, cfg_trace_file, intOutputSize);

            // The index is taken after StartTrace. When tracing is on, Open itself is therefore
            // numbered and logged.
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "Open", null);
                ((PosCommon)m_objInnerService).Open();
                m_objHelper.ReturnFunction(intCallIndex, "Open", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                // A failed Open ends the trace here, because the application will not call Close
                // on a device that never opened.
                m_objHelper.EndTrace();
                throw ex;
            }
        }
        /// <summary>
        /// Release the exclusive access of the device.
        /// </summary>
        /// <since>1.9</since>
        public override void Release()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "Release", null);
                ((PosCommon)m_objInnerService).Release();
                m_objHelper.ReturnFunction(intCallIndex, "Release", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Resets the statistics of the specified counter to zero.
        /// </summary>
        /// <param name="statistic">The name of the statistic to be reset. </param>
        /// <since>1.9</since>
        public override void ResetStatistic(String statistic)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "ResetStatistic", statistic);
                ((PosCommon)m_objInnerService).ResetStatistic(statistic);

                m_objHelper.ReturnFunction(intCallIndex, "ResetStatistic", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Resets a given set of individual statistic counters to zero.
        /// </summary>
        /// <param name="statistics">An array of statistic names.</param>
        /// <since>1.9</since>
        public override void ResetStatistics(String[] statistics)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The array is wrapped in an object array, so it is logged as one argument instead
                // of being taken as the argument list itself.
                m_objHelper.CallMethod(intCallIndex, "ResetStatistics", new object[] { statistics });
                ((PosCommon)m_objInnerService).ResetStatistics(statistics);

                m_objHelper.ReturnFunction(intCallIndex, "ResetStatistics", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Resets the specified counters defined by a StatisticCategories enumeration to zero
        /// </summary>
        /// <param name="statistics">A StatisticCategories specify the counters to be reset.</param>
        /// <since>1.9</since>
        public override void ResetStatistics(StatisticCategories statistics)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // This overload logs the enum value directly as a single argument.
                m_objHelper.CallMethod(intCallIndex, "ResetStatistics", statistics);
                ((PosCommon)m_objInnerService).ResetStatistics(statistics);

                m_objHelper.ReturnFunction(intCallIndex, "ResetStatistics", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Resets all counters to zero. 
        /// </summary>
        /// <since>1.9</since>
        public override void ResetStatistics()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "ResetStatistics", null);
                ((PosCommon)m_objInnerService).ResetStatistics();
                m_objHelper.ReturnFunction(intCallIndex, "ResetStatistics", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Retrieves statistics from the specified counter.
        /// </summary>
        /// <param name="statistic">The name of the statistic to by retrieved.</param>
        /// <returns>The retrieved statistic.</returns>
        /// <since>1.9</since>
        public override String RetrieveStatistic(String statistic)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "RetrieveStatistic", statistic);
                string strRetCode = ((PosCommon)m_objInnerService).RetrieveStatistic(statistic);

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveStatistic", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Retrieves a multiple-field statistics describing the current state of the device.
        /// </summary>
        /// <param name="statistics">An array of statistic names to retrieve.</param>
        /// <returns>The retrieved statistics.</returns>
        /// <since>1.9</since>
        public override String RetrieveStatistics(String[] statistics)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The array is wrapped, as in ResetStatistics, so the names are logged as one
                // argument.
                m_objHelper.CallMethod(intCallIndex, "RetrieveStatistics", new object[] { statistics });
                string strRetCode = ((PosCommon)m_objInnerService).RetrieveStatistics(statistics);

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveStatistics", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Retrieves a multiple-field statistics describing the current state of the device.
        /// </summary>
        /// <param name="statistics">StatisticCategories values to retrieve.</param>
        /// <returns>The retrieved statistics.</returns>
        /// <since>1.9</since>
        public override String RetrieveStatistics(StatisticCategories statistics)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "RetrieveStatistics", statistics);
                string strRetCode = ((PosCommon)m_objInnerService).RetrieveStatistics(statistics);

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveStatistics", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Retrieve statistics.
        /// </summary>
        /// <returns>The retrieved statistics.</returns>
        /// <since>1.9</since>
        public override String RetrieveStatistics()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "RetrieveStatistics", null);
                string strRetCode = ((PosCommon)m_objInnerService).RetrieveStatistics();

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveStatistics", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Updates the firmware on the device. 
        /// </summary>
        /// <param name="firmwareFileName">The firmware file path and file name for a firmware version update. </param>
        /// <since>1.9</since>
        public override void UpdateFirmware(String firmwareFileName)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "UpdateFirmware", firmwareFileName);
                ((PosCommon)m_objInnerService).UpdateFirmware(firmwareFileName);
                // There is no return value here. CallEndMethod logs the file name again as the
                // completion entry, instead of ReturnFunction.
                m_objHelper.CallEndMethod(intCallIndex, "UpdateFirmware", new object[] { firmwareFileName });

            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Updates the specified counter by the specified amount.
        /// </summary>
        /// <param name="statistics"> The counter to be updated. Only one bit can be set.</param>
        /// <param name="value">A whole number that is added to the specified counter. The value can be negative.</param>
        /// <since>1.9</since>
        public override void UpdateStatistics(StatisticCategories statistics, Object value)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // Both the category and the value are logged. The value is an object and is passed
                // to the helper as it stands.
                m_objHelper.CallMethod(intCallIndex, "UpdateStatistics", statistics, value);
                ((PosCommon)m_objInnerService).UpdateStatistics(statistics, value);

                m_objHelper.ReturnFunction(intCallIndex, "UpdateStatistics", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Updates the specified counters.
        /// </summary>
        /// <param name="statistics">An array of individual statistics structures.</param>
        /// <since>1.9</since>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The array is wrapped so that it is logged as one argument.
                m_objHelper.CallMethod(intCallIndex, "UpdateStatistics", new object[] { statistics });
                ((PosCommon)m_objInnerService).UpdateStatistics(statistics);

                m_objHelper.ReturnFunction(intCallIndex, "UpdateStatistics", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }
        /// <summary>
        /// Updates the specified counter with the specified value.
        /// </summary>
        /// <param name="name">The statistics item name to be updated.</param>
        /// <param name="value">A whole number that is added to the specified counter. The value can be negative.</param>
        /// <since>1.9</since>
        public override void UpdateStatistic(string name, object value)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "UpdateStatistic", name, value);
                ((PosCommon)m_objInnerService).UpdateStatistic(name, value);

                m_objHelper.ReturnFunction(intCallIndex, "UpdateStatistic", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }
        /// <summary>
        /// Gets and sets a value indicating whether the device is in asynchronous mode.
        /// </summary>
        /// <since>1.9</since>
        public override bool AsyncMode
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "AsyncMode");
                    // From here on, members are declared on ElectronicJournal, so they are called
                    // on the inner service without a cast.
                    bool blnRetCode = m_objInnerService.AsyncMode;

                    m_objHelper.ReturnFunction(intCallIndex, "AsyncMode", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "AsyncMode", value);
                    m_objInnerService.AsyncMode = value;

                    m_objHelper.ReturnFunction(intCallIndex, "AsyncMode", false, null);

                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Gets and sets a value indicating whether the directive specified by the DeviceEnabled
        /// property should be set automatically.
        /// </summary>
        /// <since>1.9</since>
        public override bool AutoDisable
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "AutoDisable");
                    bool blnRetCode = m_objInnerService.AutoDisable;

                    m_objHelper.ReturnFunction(intCallIndex, "AutoDisable", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "AutoDisable", value);
                    m_objInnerService.AutoDisable = value;

                    m_objHelper.ReturnFunction(intCallIndex, "AutoDisable", false, null);
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }

        }

        /// <summary>
        /// Gets a value indicating whether the AddMarker method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapAddMarker
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapAddMarker");
                    bool blnRetCode = m_objInnerService.CapAddMarker;

                    m_objHelper.ReturnFunction(intCallIndex, "CapAddMarker", true, blnRetCode);
                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets a value indicating whether the device is an erasable medium.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapErasableMedium
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapErasableMedium");
                    bool blnRetCode = m_objInnerService.CapErasableMedium;

                    m_objHelper.ReturnFunction(intCallIndex, "CapErasableMedium", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets a value indicating whether the medium can be initialized.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapInitializeMedium
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapInitializeMedium");
                    bool blnRetCode = m_objInnerService.CapInitializeMedium;

                    m_objHelper.ReturnFunction(intCallIndex, "CapInitializeMedium", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets a value indicating whether the two-state medium availability detection methods are supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapMediumIsAvailable
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapMediumIsAvailable");
                    bool blnRetCode = m_objInnerService.CapMediumIsAvailable;

                    m_objHelper.ReturnFunction(intCallIndex, "CapMediumIsAvailable", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets a value indicating whether the PrintContent method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapPrintContent
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapPrintContent");
                    bool blnRetCode = m_objInnerService.CapPrintContent;

                    m_objHelper.ReturnFunction(intCallIndex, "CapPrintContent", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets a value indicating whether the PrintContentFile method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapPrintContentFile
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapPrintContentFile");
                    bool blnRetCode = m_objInnerService.CapPrintContentFile;

                    m_objHelper.ReturnFunction(intCallIndex, "CapPrintContentFile", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets a value indicating whether the RetrieveCurrentMarker method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapRetrieveCurrentMarker
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapRetrieveCurrentMarker");
                    bool blnRetCode = m_objInnerService.CapRetrieveCurrentMarker;

                    m_objHelper.ReturnFunction(intCallIndex, "CapRetrieveCurrentMarker", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the RetrieveMarker method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapRetrieveMarker
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapRetrieveMarker");
                    bool blnRetCode = m_objInnerService.CapRetrieveMarker;

                    m_objHelper.ReturnFunction(intCallIndex, "CapRetrieveMarker", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the RetrieveMarkerByDateTime
        /// method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapRetrieveMarkerByDateTime
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapRetrieveMarkerByDateTime");
                    bool blnRetCode = m_objInnerService.CapRetrieveMarkerByDateTime;

                    m_objHelper.ReturnFunction(intCallIndex, "CapRetrieveMarkerByDateTime", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the RetrieveMarkersDateTime
        /// method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapRetrieveMarkersDateTime
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapRetrieveMarkersDateTime");
                    bool blnRetCode = m_objInnerService.CapRetrieveMarkersDateTime;

                    m_objHelper.ReturnFunction(intCallIndex, "CapRetrieveMarkersDateTime", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Gets a value that describes the stations that can have
        /// electronic journals on the device.
        /// </summary>
        /// <since>1.9</since>
        public override ElectronicJournalStations CapStation
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapStation");
                    ElectronicJournalStations enmRetCode = m_objInnerService.CapStation;

                    m_objHelper.ReturnFunction(intCallIndex, "CapStation", true, enmRetCode);

                    return enmRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the arrival of electronic journal data causes an event to occur.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapStorageEnabled
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapStorageEnabled");
                    bool blnRetCode = m_objInnerService.CapStorageEnabled;

                    m_objHelper.ReturnFunction(intCallIndex, "CapStorageEnabled", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the SuspendPrintContent method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapSuspendPrintContent
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapSuspendPrintContent");
                    bool blnRetCode = m_objInnerService.CapSuspendPrintContent;

                    m_objHelper.ReturnFunction(intCallIndex, "CapSuspendPrintContent", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the SuspendQueryContent method is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapSuspendQueryContent
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapSuspendQueryContent");
                    bool blnRetCode = m_objInnerService.CapSuspendQueryContent;

                    m_objHelper.ReturnFunction(intCallIndex, "CapSuspendQueryContent", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the Watermark property is supported.
        /// </summary>
        /// <since>1.9</since>
        public override bool CapWatermark
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "CapWatermark");
                    bool blnRetCode = m_objInnerService.CapWatermark;

                    m_objHelper.ReturnFunction(intCallIndex, "CapWatermark", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }

        /// <summary>
        /// Gets the number of bytes received and waiting in the input buffer.
        /// </summary>
        /// <since>1.9</since>
        public override int DataCount
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "DataCount");
                    Int32 intRetCode = m_objInnerService.DataCount;
                    m_objHelper.ReturnFunction(intCallIndex, "DataCount", true, intRetCode);

                    return intRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether the DataEvent event should be enabled.
        /// </summary>
        /// <since>1.9</since>
        public override bool DataEventEnabled
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "DataEventEnabled");
                    bool blnRetCode = m_objInnerService.DataEventEnabled;

                    m_objHelper.ReturnFunction(intCallIndex, "DataEventEnabled", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "DataEventEnabled", value);
                    m_objInnerService.DataEventEnabled = value;

                    m_objHelper.ReturnFunction(intCallIndex, "DataEventEnabled", false, null);
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a FlagWhenIdle event
        /// will be generated if the output queue is empty when the PrintContent
        /// and PrintContentFile methods or returns.
        /// </summary>
        /// <since>1.9</since>
        public override bool FlagWhenIdle
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "FlagWhenIdle");
                    bool blnRetCode = m_objInnerService.FlagWhenIdle;

                    m_objHelper.ReturnFunction(intCallIndex, "FlagWhenIdle", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "FlagWhenIdle", value);
                    m_objInnerService.FlagWhenIdle = value;

                    m_objHelper.ReturnFunction(intCallIndex, "FlagWhenIdle", false, null);
                }

                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Gets the approximate amount of remaining free space on the medium.
        /// </summary>
        /// <since>1.9</since>
        public override decimal MediumFreeSpace
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "MediumFreeSpace");
                    decimal intRetCode = m_objInnerService.MediumFreeSpace;

                    m_objHelper.ReturnFunction(intCallIndex, "MediumFreeSpace", true, intRetCode);

                    return intRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }

        /// <summary>
        /// Gets the ID of the current medium.
        /// </summary>
        /// <since>1.9</since>
        public override string MediumId
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "MediumId");
                    string strRetCode = m_objInnerService.MediumId;

                    m_objHelper.ReturnFunction(intCallIndex, "MediumId", true, strRetCode);

                    return strRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets a value indicating whether the electronic journal medium is available.
        /// </summary>
        /// <since>1.9</since>
        public override bool MediumIsAvailable
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "MediumIsAvailable");
                    bool blnRetCode = m_objInnerService.MediumIsAvailable;

                    m_objHelper.ReturnFunction(intCallIndex, "MediumIsAvailable", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }
        /// <summary>
        /// Gets the size of the medium.
        /// </summary>
        /// <since>1.9</since>
        public override decimal MediumSize
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "MediumSize");
                    decimal intRetCode = m_objInnerService.MediumSize;

                    m_objHelper.ReturnFunction(intCallIndex, "MediumSize", true, intRetCode);

                    return intRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
        }

        /// <summary>
        /// Gets the ID number of the output request that caused the OutputCompleteEvent event to occur.
        /// </summary>
        /// <since>1.9</since>
        public override int OutputId
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "OutputId");
                    Int32 intRetCode = m_objInnerService.OutputId;
                    m_objHelper.ReturnFunction(intCallIndex, "OutputId", true, intRetCode);

                    return intRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the station for which electronic journals are to be recorded or printed.
        /// </summary>
        /// <since>1.9</since>
        public override ElectronicJournalStations Station
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "Station");
                    ElectronicJournalStations enmRetCode = m_objInnerService.Station;

                    m_objHelper.ReturnFunction(intCallIndex, "Station", true, enmRetCode);

                    return enmRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "Station", value);
                    m_objInnerService.Station = value;

                    m_objHelper.ReturnFunction(intCallIndex, "Station", false, null);
                }

                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether electronic journal data is read in the 
        /// DataEvent event or by using the RetrieveMarker method and related methods.
        /// </summary>
        /// <since>1.9</since>
        public override bool StorageEnabled
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "StorageEnabled");
                    bool blnRetCode = m_objInnerService.StorageEnabled;

                    m_objHelper.ReturnFunction(intCallIndex, "StorageEnabled", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "StorageEnabled", value);
                    m_objInnerService.StorageEnabled = value;

                    m_objHelper.ReturnFunction(intCallIndex, "StorageEnabled", false, null);
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }
        /// <summary>
        /// Gets a value indicating whether the device is suspended, that is,
        /// a print or query has been suspended.
        /// </summary>
        /// <since>1.9</since>
        public override bool Suspended
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "Suspended");
                    bool blnRetCode = m_objInnerService.Suspended;

                    m_objHelper.ReturnFunction(intCallIndex, "Suspended", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Gets or set whether thermal elements on the medium are allowed to gray out data
        /// (watermark) that has already been printed.
        /// </summary>
        /// <since>1.9</since>
        public override bool Watermark
        {
            get
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(intCallIndex, "Watermark");
                    bool blnRetCode = m_objInnerService.Watermark;

                    m_objHelper.ReturnFunction(intCallIndex, "Watermark", true, blnRetCode);

                    return blnRetCode;
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }


            }
            set
            {
                Int64 intCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(intCallIndex, "Watermark", value);
                    m_objInnerService.Watermark = value;

                    m_objHelper.ReturnFunction(intCallIndex, "Watermark", false, null);
                }
                catch (Exception ex)
                {
                    m_objHelper.ThrowException(intCallIndex, ex);
                    throw ex;
                }

            }
        }
        /// <summary>
        /// This event occurs when data has been received by a device.
        /// </summary>
        /// <since>1.9</since>
        public override event DataEventHandler DataEvent
        {
            add
            {
                // This follows the same single-subscription rule as DirectIOEvent. The inner
                // service is subscribed on the first handler added and unsubscribed when the last
                // is removed.
                if (this.TraceDataEvent == null)
                {
                    m_objInnerService.DataEvent += new DataEventHandler(m_objInnerService_DataEvent);
                }
                TraceDataEvent += value;

            }
            remove
            {
                TraceDataEvent -= value;
                if (this.TraceDataEvent == null)
                {
                    m_objInnerService.DataEvent -= new DataEventHandler(m_objInnerService_DataEvent);
                }

            }
        }
        /// <summary>
        /// This holds the application's DataEvent handlers. Its null state decides whether the
        /// inner subscription exists.
        /// </summary>
        private event DataEventHandler TraceDataEvent;
        /// <summary>
        /// The (trace) event handler to receieve the event from DataEvent.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event parameter.</param>
        /// <since>1.9</since>
        private void m_objInnerService_DataEvent(object sender, DataEventArgs e)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The data event is logged before the application sees it, so the trace holds the
                // arguments even if a handler throws.
                m_objHelper.FireEvent(intCallIndex, "DataEvent", e);
                if (TraceDataEvent != null)
                {
                    TraceDataEvent(sender, e);
                }
                m_objHelper.EndEvent(intCallIndex, "DataEvent", e);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }
        /// <summary>
        /// This event occurs when an exception condition has occurred in the device.
        /// </summary>
        /// <since>1.9</since>
        public override event DeviceErrorEventHandler ErrorEvent
        {
            add
            {
                if (this.TraceErrorEvent == null)
                {
                    m_objInnerService.ErrorEvent += new DeviceErrorEventHandler(m_objInnerService_ErrorEvent);
                }
                TraceErrorEvent += value;

            }
            remove
            {
                TraceErrorEvent -= value;
                if (this.TraceErrorEvent == null)
                {
                    m_objInnerService.ErrorEvent -= new DeviceErrorEventHandler(m_objInnerService_ErrorEvent);
                }

            }
        }
        private event DeviceErrorEventHandler TraceErrorEvent;
        /// <summary>
        /// The (trace) event handler to receive the event from ErrorEvent.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event patameter.</param>
        /// <since>1.9</since>
        private void m_objInnerService_ErrorEvent(object sender, DeviceErrorEventArgs e)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The error event is logged before the application handlers run, and again after
                // they return.
                m_objHelper.FireEvent(intCallIndex, "ErrorEvent", e);
                if (TraceErrorEvent != null)
                {
                    TraceErrorEvent(sender, e);
                }
                m_objHelper.EndEvent(intCallIndex, "ErrorEvent", e);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }
        /// <summary>
        /// This event fires when the client-requested output
        /// has been successfully sent to the device.
        /// </summary>
        /// <since>1.9</since>
        public override event OutputCompleteEventHandler OutputCompleteEvent
        {
            add
            {
                if (this.TraceOutputCompleteEvent == null)
                {
                    m_objInnerService.OutputCompleteEvent += new OutputCompleteEventHandler(m_objInnerService_OutputCompleteEvent);
                }
                TraceOutputCompleteEvent += value;
            }
            remove
            {
                TraceOutputCompleteEvent -= value;
                if (this.TraceOutputCompleteEvent == null)
                {
                    m_objInnerService.OutputCompleteEvent -= new OutputCompleteEventHandler(m_objInnerService_OutputCompleteEvent);
                }
            }
        }
        private event OutputCompleteEventHandler TraceOutputCompleteEvent;
        /// <summary>
        /// The (trace) event handler to receive the event from OutputCompleteEvent.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event patameter.</param>
        /// <since>1.9</since>
        private void m_objInnerService_OutputCompleteEvent(object sender, OutputCompleteEventArgs e)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The output completion is logged before forwarding. Its end entry follows only if
                // every handler returns normally.
                m_objHelper.FireEvent(intCallIndex, "OutputCompleteEvent", e);

                if (TraceOutputCompleteEvent != null)
                {
                    TraceOutputCompleteEvent(sender, e);
                }
                m_objHelper.EndEvent(intCallIndex, "OutputCompleteEvent", e);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }


        /// <summary>
        /// Adds an electronic journal marker to the stream.
        /// </summary>
        /// <param name="marker">The electronic journal marker to add to the stream </param>
        /// <since>1.9</since>
        public override void AddMarker(string marker)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "AddMarker", marker);
                m_objInnerService.AddMarker(marker);

                m_objHelper.ReturnFunction(intCallIndex, "AddMarker", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Cancels printing of the electronic journals.
        /// </summary>
        /// <since>1.9</since>
        public override void CancelPrintContent()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "CancelPrintContent", null);
                m_objInnerService.CancelPrintContent();

                m_objHelper.ReturnFunction(intCallIndex, "CancelPrintContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Cancels querying of the electronic journals.
        /// </summary>
        /// <since>1.9</since>
        public override void CancelQueryContent()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "CancelQueryContent", null);
                m_objInnerService.CancelQueryContent();

                m_objHelper.ReturnFunction(intCallIndex, "CancelQueryContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Clears all data in the input buffer.
        /// </summary>
        /// <since>1.9</since>
        public override void ClearInput()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "ClearInput", null);
                m_objInnerService.ClearInput();

                m_objHelper.ReturnFunction(intCallIndex, "ClearInput", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Clears data from the output queues.
        /// </summary>
        /// <since>1.9</since>
        public override void ClearOutput()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "ClearOutput", null);
                m_objInnerService.ClearOutput();
                m_objHelper.ReturnFunction(intCallIndex, "ClearOutput", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }
        /// <summary>
        /// Erases the medium.
        /// </summary>
        /// <since>1.9</since>
        public override void EraseMedium()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "EraseMedium", null);
                m_objInnerService.EraseMedium();

                m_objHelper.ReturnFunction(intCallIndex, "EraseMedium", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Initializes the medium.
        /// </summary>
        /// <param name="mediumId">The ID to assign to the medium.</param>
        /// <since>1.9</since>
        public override void InitializeMedium(string mediumId)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "InitializeMedium", mediumId);
                m_objInnerService.InitializeMedium(mediumId);

                m_objHelper.ReturnFunction(intCallIndex, "InitializeMedium", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Prints the content immediately.
        /// </summary>
        /// <param name="fromMarker">The beginning of the content to print.</param>
        /// <param name="toMarker">The end of the content to print.</param>
        /// <since>1.9</since>
        public override void PrintContent(String fromMarker, String toMarker)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "PrintContent", fromMarker, toMarker);
                m_objInnerService.PrintContent(fromMarker, toMarker);

                m_objHelper.ReturnFunction(intCallIndex, "PrintContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Prints the specified content of the file.
        /// </summary>
        /// <param name="fileName">The name of the file to print.</param>
        /// <since>1.9</since>
        public override void PrintContentFile(String fileName)
        {

            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "PrintContentFile", fileName);
                m_objInnerService.PrintContentFile(fileName);

                m_objHelper.ReturnFunction(intCallIndex, "PrintContentFile", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Queries the content of the electronic journal into a file.
        /// </summary>
        /// <param name="fileName">The name of the file to receive the content.</param>
        /// <param name="fromMarker">The beginning of the content to query.</param>
        /// <param name="toMarker">The end of the content to query.</param>
        /// <since>1.9</since>
        public override void QueryContent(String fileName, String fromMarker, String toMarker)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // All three arguments are logged before the query runs, so a failing query records
                // its file and marker range.
                m_objHelper.CallMethod(intCallIndex, "QueryContent", fileName, fromMarker, toMarker);
                m_objInnerService.QueryContent(fileName, fromMarker, toMarker);
                m_objHelper.ReturnFunction(intCallIndex, "QueryContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Resumes printing of electronic journals.
        /// </summary>
        /// <since>1.9</since>
        public override void ResumePrintContent()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "ResumePrintContent", null);
                m_objInnerService.ResumePrintContent();

                m_objHelper.ReturnFunction(intCallIndex, "ResumePrintContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Resumes querying of electronic journals.
        /// </summary>
        /// <since>1.9</since>
        public override void ResumeQueryContent()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "ResumeQueryContent", null);
                m_objInnerService.ResumeQueryContent();

                m_objHelper.ReturnFunction(intCallIndex, "ResumeQueryContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }
        /// <summary>
        /// Retrieves all electronic journal data following the
        /// last specified electronic journal marker or following
        /// the beginning of the medium for the Historical marker type.
        /// </summary>
        /// <param name="markerType">A  MarkerType value that represents the electronic journal entry to search from.</param>
        /// <returns>An electronic journal data stored after the entry specified by the markerType parameter.</returns>
        /// <since>1.9</since>
        public override String RetrieveCurrentMarker(MarkerType markerType)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "RetrieveCurrentMarker", markerType);
                string strRetCode = m_objInnerService.RetrieveCurrentMarker(markerType);

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveCurrentMarker", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }
        /// <summary>
        /// Searches for sessionNumber and documentNumber from the beginning of the medium or from the specified marker type.
        /// </summary>
        /// <param name="markerType">The type of the marker.</param>
        /// <param name="sessionNumber">The session number.</param>
        /// <param name="documentNumber">The document number.</param>
        /// <returns>The electronic journal data.</returns>
        /// <since>1.9</since>
        public override String RetrieveMarker(MarkerType markerType, int sessionNumber, int documentNumber)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                // The marker type and both numbers are logged before the search, so a failed
                // lookup shows what was asked for.
                m_objHelper.CallMethod(intCallIndex, "RetrieveMarker", markerType, sessionNumber, documentNumber);
                string strRetCode = m_objInnerService.RetrieveMarker(markerType, sessionNumber, documentNumber);

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveMarker", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Searches for the specified date/time and returns the corresponding electronic journal entries.
        /// </summary>
        /// <param name="markerType">The type of the marker.</param>
        /// <param name="dateTime">The date/time to search for.</param>
        /// <param name="markerNumber">The marker number.</param>
        /// <returns>The electronic journal data.</returns>
        /// <since>1.9</since>
        public override String RetrieveMarkerByDateTime(MarkerType markerType,
                 String dateTime,
                 String markerNumber)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "RetrieveMarkerByDateTime", markerType, dateTime, markerNumber);
                string strRetCode = m_objInnerService.RetrieveMarkerByDateTime(markerType, dateTime, markerNumber);

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveMarkerByDateTime", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }
        /// <summary>
        /// Search for the date/time of the specified electronic journal entries.
        /// </summary>
        /// <param name="marker">The electronic journal entry to search from.</param>
        /// <returns>The date/time when the specified marker was found.</returns>
        /// <since>1.9</since>
        public override String RetrieveMarkersDateTime(String marker)
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "RetrieveMarkersDateTime", marker);
                string strRetCode = m_objInnerService.RetrieveMarkersDateTime(marker);

                m_objHelper.ReturnFunction(intCallIndex, "RetrieveMarkersDateTime", true, strRetCode);

                return strRetCode;
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Suspends printing of electronic journals.
        /// </summary>
        /// <since>1.9</since>
        public override void SuspendPrintContent()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "SuspendPrintContent", null);
                m_objInnerService.SuspendPrintContent();

                m_objHelper.ReturnFunction(intCallIndex, "SuspendPrintContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }

        /// <summary>
        /// Suspends querying of electronic journals.
        /// </summary>
        /// <since>1.9</since>
        public override void SuspendQueryContent()
        {
            Int64 intCallIndex = GetCallIndex();
            try
            {
                m_objHelper.CallMethod(intCallIndex, "SuspendQueryContent", null);
                m_objInnerService.SuspendQueryContent();

                m_objHelper.ReturnFunction(intCallIndex, "SuspendQueryContent", false, null);
            }
            catch (Exception ex)
            {
                m_objHelper.ThrowException(intCallIndex, ex);
                throw ex;
            }

        }
        /// <summary>
        /// The lock object for count up call index.
        /// </summary>
        /// <since>1.9</since>
        static protected Object g_objCountLock;

        /// <summary>
        /// This variable holds Index number between first calling to the device to close of the device.
        /// It is incremented after each processing.
        /// </summary>
        /// <since>1.9</since>
        static protected Int64 g_lCallIndex;
    }
}
