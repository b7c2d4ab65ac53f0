/*
 * Wraps an inner CashDrawer service object and forwards each property, method and event to it,
 * recording each call through a shared helper. Every member follows the same sequence: take a call
 * index, log the entry, call the inner service, log the return, and on an exception log it and
 * rethrow it. The index is drawn from a process-wide counter only while the helper reports trace
 * mode, so the entry and exit records of one call can be paired. Open reads the trace settings
 * from configuration and starts tracing before it forwards. Close ends tracing after the inner
 * Close succeeds. Events from the inner service are subscribed lazily and re-raised to this
 * object's subscribers. A derived constructor must assign the inner service and the device name.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.PointOfService;

namespace com.privato.upos.trace.drw
{
    /// <summary>
    /// This is a sample class of trace Cash Drawer service of Common Package.
    /// This service doesn't have control to hadware devices.
    /// here calls are just passed to the inner service object.
    /// you can make a tracer for each cash drawer device class by
    /// modifing just the constructor and building to a different namespace.
    /// </summary>
    public abstract class CommonCashDrawerTraceService : CashDrawer
    {
        /// <summary>
        /// Target of all forwarding. Every override dereferences it without a check, so a derived
        /// constructor must assign it before any member is used.
        /// </summary>
        protected CashDrawer m_objInnerService;
        /// <summary>
        /// Records call entries, returns, exceptions and events, and holds the trace on/off state
        /// that GetCallIndex consults. It is created in the base constructor, so it already exists
        /// when a derived constructor runs.
        /// </summary>
        protected CommonTraceServiceHelper m_objHelper;
        /// <summary>
        /// Fixed to the cash drawer category in the constructor and passed to the helper in Open to
        /// identify the device in the trace.
        /// </summary>
        protected string m_strDeviceCategory;
        /// <summary>
        /// Set by the derived constructor and passed to the helper in Open together with the
        /// category and logical name.
        /// </summary>
        protected string m_strDeviceName;
        /// <summary>
        /// A single counter is shared by every instance of this class and of its subclasses in the
        /// process, so call indexes stay unique across several traced drawers. It is only read or
        /// changed while holding g_objCountLock.
        /// </summary>
        protected static long g_lCallIndex;
        /// <summary>
        /// Lock guarding g_lCallIndex. It is static so that all instances serialize on the same
        /// object.
        /// </summary>
        protected static Object g_objCountLock;

        #region C'tor / D'tor

        /// <summary>
        /// The static constructor runs before any instance exists, so the lock is in place before
        /// GetCallIndexCount can be called.
        /// </summary>
        static CommonCashDrawerTraceService()
        {
            g_objCountLock = new Object();
        }

        /// <summary>
        /// Increments before returning, so the first index handed out is 1 and 0 remains free to
        /// mean "not traced". For example, if two threads call at the same time, one gets 1 and the
        /// other gets 2; both never get the same value.
        /// </summary>
        protected static long GetCallIndexCount()
        {
            lock (g_objCountLock)
            {
                g_lCallIndex++;
                return g_lCallIndex;
            }
        }

        /// <summary>
        /// Runs before the derived constructor body. That ordering is what allows a subclass to
        /// call m_objHelper.CreateServiceInstance in its own constructor.
        /// </summary>
        public CommonCashDrawerTraceService()
        {
            m_objHelper = new CommonTraceServiceHelper();
            m_strDeviceCategory = DeviceType.CashDrawer;
        }

        /// <summary>
        /// Only drops the two references. It neither closes the inner service nor ends the trace,
        /// so Close is the only path that calls EndTrace after a successful Open.
        /// </summary>
        ~CommonCashDrawerTraceService()
        {
            m_objInnerService = null;
            m_objHelper = null;
        }
        #endregion /* C'tor / D'tor */

        /// <summary>
        /// Returns 0 without touching the shared counter when tracing is off. With tracing on,
        /// three calls in a row get 1, 2 and 3. With tracing off, each call gets 0 and the counter
        /// stays where it was.
        /// </summary>
        protected long GetCallIndex()
        {
            long lCallIndex = 0;
            if (m_objHelper.IsTraceMode())
            {
                lCallIndex = GetCallIndexCount();
            }
            return lCallIndex;
        }

        #region Method / Event
        /// <summary>
        /// Pattern for every getter: take an index, log the property read, read the value from the
        /// inner service, log the value, return it. No value is cached here, so each read reaches
        /// the inner service.
        /// </summary>
        public override bool CapStatus
        {
            get
            {
                // The index is taken outside the try block so that the catch block logs the
                // failure under the same index as the entry record.
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapStatus");
                    bool result = this.m_objInnerService.CapStatus;
                    // A true flag means a return value accompanies the record. Setters and void
                    // methods pass false and null instead.
                    m_objHelper.ReturnFunction(lCallIndex, "CapStatus", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    // The exception is recorded before it is rethrown, so a failure inside the
                    // inner service shows up in the trace right after its entry record, and the
                    // caller still receives the exception.
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        public override bool CapStatusMultiDrawerDetect
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapStatusMultiDrawerDetect");
                    bool result = this.m_objInnerService.CapStatusMultiDrawerDetect;
                    m_objHelper.ReturnFunction(lCallIndex, "CapStatusMultiDrawerDetect", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Each read queries the inner service and writes an entry and a return record. Polling
        /// this property therefore produces one pair of trace records per poll.
        /// </summary>
        public override bool DrawerOpened
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "DrawerOpened");
                    bool result = this.m_objInnerService.DrawerOpened;
                    m_objHelper.ReturnFunction(lCallIndex, "DrawerOpened", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// The enum result is passed to the helper as an object argument. The value returned to the
        /// caller is the same one read from the inner service.
        /// </summary>
        public override PowerReporting CapPowerReporting
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapPowerReporting");
                    PowerReporting result = this.m_objInnerService.CapPowerReporting;
                    m_objHelper.ReturnFunction(lCallIndex, "CapPowerReporting", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        public override bool CapStatisticsReporting
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapStatisticsReporting");
                    bool result = this.m_objInnerService.CapStatisticsReporting;
                    m_objHelper.ReturnFunction(lCallIndex, "CapStatisticsReporting", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        public override bool CapUpdateStatistics
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapUpdateStatistics");
                    bool result = this.m_objInnerService.CapUpdateStatistics;
                    m_objHelper.ReturnFunction(lCallIndex, "CapUpdateStatistics", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// The string read from the inner service is logged and returned without any change.
        /// </summary>
        public override String CheckHealthText
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CheckHealthText");
                    String result = this.m_objInnerService.CheckHealthText;
                    m_objHelper.ReturnFunction(lCallIndex, "CheckHealthText", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// Claim state lives only in the inner service. This wrapper keeps no copy, so this always
        /// reflects what the inner service reports.
        /// </summary>
        public override bool Claimed
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "Claimed");
                    bool result = this.m_objInnerService.Claimed;
                    m_objHelper.ReturnFunction(lCallIndex, "Claimed", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        public override String DeviceDescription
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "DeviceDescription");
                    String result = this.m_objInnerService.DeviceDescription;
                    m_objHelper.ReturnFunction(lCallIndex, "DeviceDescription", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// Both accessors go straight to the inner service. Enabling or disabling is done entirely
        /// by the inner object.
        /// </summary>
        public override bool DeviceEnabled
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "DeviceEnabled");
                    bool result = this.m_objInnerService.DeviceEnabled;
                    m_objHelper.ReturnFunction(lCallIndex, "DeviceEnabled", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The new value is logged before it is assigned. If the inner service rejects it, the
            // exception is logged and rethrown, and nothing is stored in this wrapper.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "DeviceEnabled", value);
                    this.m_objInnerService.DeviceEnabled = value;
                    // A false flag and null mark a call with no return value.
                    m_objHelper.ReturnFunction(lCallIndex, "DeviceEnabled", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        public override string DeviceName
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "DeviceName");
                    string result = this.m_objInnerService.DeviceName;
                    m_objHelper.ReturnFunction(lCallIndex, "DeviceName", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// Forwarded like the other settable properties. The event handlers further down re-raise
        /// whatever the inner service fires; they do not check this flag themselves.
        /// </summary>
        public override bool FreezeEvents
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "FreezeEvents");
                    bool result = this.m_objInnerService.FreezeEvents;
                    m_objHelper.ReturnFunction(lCallIndex, "FreezeEvents", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "FreezeEvents", value);
                    this.m_objInnerService.FreezeEvents = value;
                    m_objHelper.ReturnFunction(lCallIndex, "FreezeEvents", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// Same get and set pattern as DeviceEnabled, with the PowerNotification value boxed for
        /// the log records.
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PowerNotify");
                    PowerNotification result = this.m_objInnerService.PowerNotify;
                    m_objHelper.ReturnFunction(lCallIndex, "PowerNotify", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested notification mode is logged first and then applied to the inner
            // service. A rejected value leaves only the entry and exception records.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "PowerNotify", value);
                    this.m_objInnerService.PowerNotify = value;
                    m_objHelper.ReturnFunction(lCallIndex, "PowerNotify", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// Read-only. The power state comes from the inner service on each read.
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PowerState");
                    PowerState result = this.m_objInnerService.PowerState;
                    m_objHelper.ReturnFunction(lCallIndex, "PowerState", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        public override String ServiceObjectDescription
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "ServiceObjectDescription");
                    String result = this.m_objInnerService.ServiceObjectDescription;
                    m_objHelper.ReturnFunction(lCallIndex, "ServiceObjectDescription", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// The Version object from the inner service is logged and returned as the same reference.
        /// </summary>
        public override Version ServiceObjectVersion
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "ServiceObjectVersion");
                    Version result = this.m_objInnerService.ServiceObjectVersion;
                    m_objHelper.ReturnFunction(lCallIndex, "ServiceObjectVersion", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// The control state is read from the inner service each time. This wrapper tracks no open,
        /// claim or enable state of its own.
        /// </summary>
        public override ControlState State
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "State");
                    ControlState result = this.m_objInnerService.State;
                    m_objHelper.ReturnFunction(lCallIndex, "State", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
       /// <summary>
       /// The four arguments are boxed into an object array in parameter order for the entry
       /// record. The wrapper returns only after the inner call returns, so the return record
       /// follows however long the inner service waits.
       /// </summary>
       public override void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "WaitForDrawerClose", new object[] { beepTimeout, beepFrequency, beepDuration, beepDelay});
                this.m_objInnerService.WaitForDrawerClose(beepTimeout, beepFrequency, beepDuration, beepDelay);
                this.m_objHelper.ReturnFunction(lCallIndex, "WaitForDrawerClose", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// Parameterless methods pass null instead of an empty argument array to CallMethod.
        /// </summary>
        public override void OpenDrawer()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "OpenDrawer", null);
                this.m_objInnerService.OpenDrawer();
                this.m_objHelper.ReturnFunction(lCallIndex, "OpenDrawer", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Both UpdateStatistics overloads log under the same method name. Only the contents of the
        /// argument array tell them apart in the trace.
        /// </summary>
        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "UpdateStatistics", new object[] { statistics, value});
                this.m_objInnerService.UpdateStatistics(statistics, value);
                this.m_objHelper.ReturnFunction(lCallIndex, "UpdateStatistics", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The statistics array is wrapped as a single element, so the log sees one argument
        /// holding the whole array.
        /// </summary>
        public override void UpdateStatistics(Statistic[] statistics)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "UpdateStatistics", new object[] { statistics });
                this.m_objInnerService.UpdateStatistics(statistics);
                this.m_objHelper.ReturnFunction(lCallIndex, "UpdateStatistics", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The name and value are logged in call order and passed to the inner service unchanged.
        /// </summary>
        public override void UpdateStatistic(String name, object value)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "UpdateStatistic", new object[] { name, value});
                this.m_objInnerService.UpdateStatistic(name, value);
                this.m_objHelper.ReturnFunction(lCallIndex, "UpdateStatistic", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The result string is logged with the true flag and returned as received.
        /// </summary>
        public override String RetrieveStatistic(String statistic)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistic", new object[] { statistic });
                String result = this.m_objInnerService.RetrieveStatistic(statistic);
                this.m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistic", true, result);
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The three RetrieveStatistics overloads share one log name. This one wraps the name array
        /// as a single argument.
        /// </summary>
        public override String RetrieveStatistics(String[] statistics)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", new object[] { statistics });
                String result = this.m_objInnerService.RetrieveStatistics(statistics);
                this.m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistics", true, result);
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The category overload logs the enum value as its only argument.
        /// </summary>
        public override String RetrieveStatistics(StatisticCategories statistics)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", new object[] { statistics });
                String result = this.m_objInnerService.RetrieveStatistics(statistics);
                this.m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistics", true, result);
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The parameterless overload logs with null arguments, like the other no-argument methods.
        /// </summary>
        public override String RetrieveStatistics()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", null);
                String result = this.m_objInnerService.RetrieveStatistics();
                this.m_objHelper.ReturnFunction(lCallIndex, "RetrieveStatistics", true, result);
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// Single-statistic reset: the name is logged, then forwarded.
        /// </summary>
        public override void ResetStatistic(String statistic)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "ResetStatistic", new object[] { statistic });
                this.m_objInnerService.ResetStatistic(statistic);
                this.m_objHelper.ReturnFunction(lCallIndex, "ResetStatistic", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The ResetStatistics overloads mirror the RetrieveStatistics ones: the same log name,
        /// told apart by their argument arrays.
        /// </summary>
        public override void ResetStatistics(String[] statistics)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "ResetStatistics", new object[] { statistics });
                this.m_objInnerService.ResetStatistics(statistics);
                this.m_objHelper.ReturnFunction(lCallIndex, "ResetStatistics", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        public override void ResetStatistics(StatisticCategories statistics)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "ResetStatistics", new object[] { statistics });
                this.m_objInnerService.ResetStatistics(statistics);
                this.m_objHelper.ReturnFunction(lCallIndex, "ResetStatistics", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        public override void ResetStatistics()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "ResetStatistics", null);
                this.m_objInnerService.ResetStatistics();
                this.m_objHelper.ReturnFunction(lCallIndex, "ResetStatistics", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// Release is forwarded like any other method. Tracing is not affected; only Close and a
        /// failed Open call EndTrace.
        /// </summary>
        public override void Release()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "Release", null);
                this.m_objInnerService.Release();
                this.m_objHelper.ReturnFunction(lCallIndex, "Release", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The command, the data and the object reference are logged and then passed to the inner
        /// service unchanged. The DirectIOData it returns is logged with the true flag.
        /// </summary>
        public override DirectIOData DirectIO(int command, int data, object obj)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "DirectIO", new object[] { command, data, obj });
                DirectIOData result = this.m_objInnerService.DirectIO(command, data, obj);
                this.m_objHelper.ReturnFunction(lCallIndex, "DirectIO", true, result);
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Tracing is configured and started before the call index for Open is taken, because
        /// GetCallIndex depends on the helper's trace mode.
        /// </summary>
        public override void Open()
        {
            // Read Configuration
            String strFile = GetConfigurationProperty("Upos.trace.file");
            // The maximum size read here is treated as a count of 1024-unit blocks below.
            String strSize = GetConfigurationProperty("Upos.trace.max.size");
            // This must parse as a Boolean ("true" or "false" in any letter case). Anything else
            // disables tracing.
            String strTrace = GetConfigurationProperty("Upos.tracing");

            Int32 nMaxSize = 0;
            bool bTrace = false;
            // All three settings must be present. If any is missing, tracing stays off and the
            // maximum size stays 0.
            if ((strFile != null) && (strSize != null) && (strTrace != null))
            {
                try
                {
                    // Example: "512" gives 524288. If Int32.Parse throws, the flag stays false. If
                    // only Boolean.Parse throws, as with size "10" and tracing "yes", nMaxSize is
                    // already 10240 while the flag ends up false.
                    nMaxSize = Int32.Parse(strSize) * 1024;
                    bTrace = Boolean.Parse(strTrace);
                }
                catch
                {
                    // Any parse failure switches tracing off instead of failing Open.
                    bTrace = false;
                }
            }

            String logicalName = null;
            // May be null when not configured. It is passed to the helper as is.
            logicalName = GetConfigurationProperty("LogicalName");                    
            
            // Device information is given to the helper before StartTrace, so it is available once
            // the trace begins.
            m_objHelper.InitializeDeviceInformation(this.m_strDeviceCategory, this.m_strDeviceName, logicalName);
            // Called even when tracing is disabled, with whatever file name and size were read,
            // which may be null and 0. The helper decides what an inactive trace means.
            m_objHelper.StartTrace(bTrace, strFile, nMaxSize);

            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "Open", null);
                this.m_objInnerService.Open();
                this.m_objHelper.ReturnFunction(lCallIndex, "Open", false, null);
            }
            catch (Exception eOpen)
            {
                // The failure is logged under the Open index first and tracing is ended
                // afterwards, so the exception record is written before the trace stops.
                this.m_objHelper.ThrowException(lCallIndex, eOpen);
                m_objHelper.EndTrace();
                throw (eOpen);
            }
        }

        public override void Close()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "Close", null);
                this.m_objInnerService.Close();
                this.m_objHelper.ReturnFunction(lCallIndex, "Close", false, null);

                // Reached only after the inner Close and its return record succeed. If the inner
                // Close throws, the exception is logged and tracing stays active.
                m_objHelper.EndTrace();
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The timeout is logged and forwarded unchanged. Waiting and timing out happen inside the
        /// inner service.
        /// </summary>
        public override void Claim(int timeout)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "Claim", new object[] { timeout});
                this.m_objInnerService.Claim(timeout);
                this.m_objHelper.ReturnFunction(lCallIndex, "Claim", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// The level is logged as the only argument. The health report string from the inner
        /// service is logged and returned.
        /// </summary>
        public override String CheckHealth(HealthCheckLevel level)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "CheckHealth", new object[] { level });
                String result = this.m_objInnerService.CheckHealth(level);
                this.m_objHelper.ReturnFunction(lCallIndex, "CheckHealth", true, result);
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        #region For GP Server
        /// <summary>
        /// The return record carries the Boolean's string form ("True" or "False") rather than the
        /// bool itself. The caller still gets the bool.
        /// </summary>
        public override bool CapCompareFirmwareVersion
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    this.m_objHelper.CallGetProperty(lCallIndex, "CapCompareFirmwareVersion");
                    bool cap = this.m_objInnerService.CapCompareFirmwareVersion;
                    string result = cap.ToString();
                    this.m_objHelper.ReturnFunction(lCallIndex, "CapCompareFirmwareVersion", true, result);
                    return cap;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// Same as CapCompareFirmwareVersion: the string form is logged and the bool is returned.
        /// </summary>
        public override bool CapUpdateFirmware
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    this.m_objHelper.CallGetProperty(lCallIndex, "CapUpdateFirmware");
                    bool cap = this.m_objInnerService.CapUpdateFirmware;
                    string result = cap.ToString();
                    this.m_objHelper.ReturnFunction(lCallIndex, "CapUpdateFirmware", true, result);
                    return cap;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }
        /// <summary>
        /// Completes with CallEndMethod instead of ReturnFunction. The end record repeats the file
        /// name and adds the comparison result.
        /// </summary>
        public override CompareFirmwareResult CompareFirmwareVersion(String firmwareFileName)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "CompareFirmwareVersion", new object[] { firmwareFileName});
                CompareFirmwareResult result = this.m_objInnerService.CompareFirmwareVersion(firmwareFileName);
                this.m_objHelper.CallEndMethod(lCallIndex, "CompareFirmwareVersion", new object[] { firmwareFileName, result });
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        /// <summary>
        /// Also ends with CallEndMethod, repeating the file name. There is no result to add.
        /// </summary>
        public override void UpdateFirmware(String firmwareFileName)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "UpdateFirmware", new object[] { firmwareFileName });
                this.m_objInnerService.UpdateFirmware(firmwareFileName);
                this.m_objHelper.CallEndMethod(lCallIndex, "UpdateFirmware", new object[] { firmwareFileName });
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }
        #endregion /* For GP Server */
        #endregion /* Method / Event */

        // DirectIO Event
        public override event DirectIOEventHandler DirectIOEvent
        {
            // The inner service is subscribed to only when the first outer handler arrives.
            // Example: adding A subscribes to the inner service and stores A; adding B afterwards
            // only appends B.
            add
            {
                if (this.TraceDirectIOEvent == null)
                {
                    // A new delegate is created for the same instance method each time. Delegates
                    // with the same target and method compare equal, so the removal in the remove
                    // accessor matches this one.
                    this.m_objInnerService.DirectIOEvent += new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
                }
                this.TraceDirectIOEvent += value;
            }
            remove
            {
                // The outer handler is removed first. The inner subscription is dropped only once
                // the list is empty, so the inner service stops calling back when no subscribers
                // remain.
                this.TraceDirectIOEvent -= value;
                if (this.TraceDirectIOEvent == null)
                {
                    this.m_objInnerService.DirectIOEvent -= new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
                }
            }
        }

        /// <summary>
        /// The generated add and remove accessors of this private list are marked synchronized, so
        /// concurrent += and -= on it are serialized per instance.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        private event DirectIOEventHandler TraceDirectIOEvent;

        /// <summary>
        /// Called by the inner service. It logs the event, passes it on with the sender received
        /// from the inner service rather than this wrapper, then logs its end.
        /// </summary>
        private void m_objInnerService_DirectIOEvent(Object sender, DirectIOEventArgs e)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.FireEvent(lCallIndex, "DirectIOEvent", e);
                // fire event
                if (TraceDirectIOEvent != null)
                {
                    // Subscribers run synchronously, so EndEvent is written only after all of them
                    // return. An exception from a subscriber skips EndEvent, is logged, and
                    // propagates back to the inner service.
                    TraceDirectIOEvent(sender, e);
                }
                this.m_objHelper.EndEvent(lCallIndex, "DirectIOEvent", e);
            }
            catch (Exception ee)
            {
                this.m_objHelper.ThrowException(lCallIndex, ee);
                throw (ee);
            }
        }
        // StatusUpdate Event
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            // Same lazy subscription scheme as DirectIOEvent: the inner service is subscribed on
            // the first add and unsubscribed after the last remove.
            add
            {
                if (this.TraceStatusUpdateEvent == null)
                {
                    this.m_objInnerService.StatusUpdateEvent += new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
                }
                this.TraceStatusUpdateEvent += value;
            }
            remove
            {
                // If the handler was never added, the list is unchanged. The inner subscription is
                // then kept unless the list is empty.
                this.TraceStatusUpdateEvent -= value;
                if (this.TraceStatusUpdateEvent == null)
                {
                    this.m_objInnerService.StatusUpdateEvent -= new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
                }
            }
        }

        /// <summary>
        /// Synchronized accessors for the private status-update list, as for TraceDirectIOEvent.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        private event StatusUpdateEventHandler TraceStatusUpdateEvent;

        /// <summary>
        /// Mirrors the DirectIO handler. Status changes from the inner service are logged,
        /// re-raised with the original sender and arguments, and closed with an EndEvent record.
        /// </summary>
        private void m_objInnerService_StatusUpdateEvent(Object sender, StatusUpdateEventArgs e)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.FireEvent(lCallIndex, "StatusUpdateEvent", e);
                // fire event
                if (TraceStatusUpdateEvent != null)
                {
                    // Handlers run on the thread that raised the inner event. A slow subscriber
                    // delays both the EndEvent record and the return to the inner service.
                    TraceStatusUpdateEvent(sender, e);
                }
                this.m_objHelper.EndEvent(lCallIndex, "StatusUpdateEvent", e);
            }
            catch (Exception ee)
            {
                this.m_objHelper.ThrowException(lCallIndex, ee);
                throw (ee);
            }
        }
    }
}
