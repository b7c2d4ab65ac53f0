using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using com.privato.upos;
using com.privato.upos.firm;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.nv;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.state;
using com.privato.upos.stat;
using com.privato.upos.pntr.cmd;
using com.privato.pos.comm;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
using Service.com.privato.upos;

using Opos.PointOfService.BasicShimServiceObjects;
using Microsoft.PointOfService;

namespace com.privato.upos.pntr
{
    public abstract partial class CommonPrinterService : PosPrinterShimBasic, BaseAccessToService, CheckHealthCallback, BaseConfigProperties, BaseNotifyFirmProcess, BaseFirmEventListener, BaseGetConfirmState
    {
        /**=============================================================
         * Field
		 *=============================================================*/
        /// <summary>Station index of the receipt</summary>
        private const int STATION_INDEX_RECEIPT = 0;
        /// <summary>Station index of the slip</summary>
        private const int STATION_INDEX_SLIP = 1;
        /// <summary>Station index of the journal</summary>
        private const int STATION_INDEX_JOURNAL = 2;
        /// <summary>Slip selection of the endorsement</summary>
        private const int SLIP_SELECTION_ENDORSEMENT = 3;

        /// <summary>Profile information of device</summary>
        protected UPOSEntry m_objEntry;
        /// <summary>Setting value for the UPOS property of the own device</summary>
        protected PrinterCommonProperties m_objProperties;
        /// <summary>Analysis for the XML file</summary>
        protected XMLParser m_objXMLParser;
        /// <summary>Information of the XML setting</summary>
        protected BaseXMLDeviceInfo m_objXMLDeviceInfo;
        /// <summary>Initializing processing of communication port</summary>
        protected PortInitStruct m_objPortInitStruct;
        /// <summary>Communication port used in the device</summary>
        protected BasePortControl m_objPort;
        /// <summary>Setting for the device</summary>
        protected BasePrinterSetting m_objDeviceSetting;
        /// <summary>Setting for the printer control class</summary>
        protected BasePrinterSetting m_objPrinterSetting;
        /// <summary>Status maintenance of the control class</summary>
        protected BasePrinterState m_objConfirmState;
        /// <summary>Function of the device</summary>
        protected DeviceCapabilityStruct m_objCapStruct;
        /// <summary>Analysis response from the printer</summary>
        protected BasePrinterResponseAnalyzer m_objResponseAnalyzer;
        /// <summary>Offer instruction to the printer</summary>
        protected BaseOutputToPrinter m_objOutputToPrinter;
        /// <summary>Queue</summary>
        protected AsyncDataQueue m_objDataQueue;
        /// <summary>Asynchronous thread</summary>
        protected AsyncThread m_objAsyncThread;
        /// <summary>Initialization of the device</summary>
        protected BasePrinterInitialization m_objPrinterInit;
        /// <summary>UPOSExceptionCreator</summary>
        protected BaseUPOSExceptionCreator m_objUPOSExceptionCreator;
        /// <summary>NV image control</summary>
        protected NVImageControl m_objNVControl;
        /// <summary>Create instance of the control for the image processing</summary>
        protected ImageControlFactory m_objImageControlFactory;
        /// <summary>Statistical information of Printing</summary>
        protected StatisticsPrintStruct m_objPrintStruct;
        /// <summary>Download Free size</summary>
        protected int m_iDownloadFreeSize;
        /// <summary>Response data</summary>
        protected byte[] m_abyResponseData;
        /// <summary>Type corresponding to the bar code code128</summary>
        protected int m_iCode128Type;
        /// <summary>Handling of binary</summary>
        protected int m_iBinaryConversion;
        /// <summary>Function that supported for each class (class that we have not for)</summary>
        protected int m_iSupportFunction;
        /// <summary>Cancel trigger printing</summary>
        protected volatile bool m_bCancelSlip;
        /// <summary>Clearing error</summary>
        protected volatile bool m_bClearError;
        /// <summary>Initial value</summary>
        protected byte[] m_abyInitializeCommand;
        /// <summary>Counter of the printer reset</summary>
        protected int m_iResetCounter;
        /// <summary>Counter of the claim error</summary>
        protected int m_iClaimErrorCount;
        /// <summary>Time LastDirectIO method was executed</summary>
        protected long m_lDirectIOOutputTime;
        /// <summary>Use to the DirectIO method flag to create a response command</summary>
        protected bool m_bCreateResponseCommand;
        /// <summary>AppendLF mode flag</summary>
        protected bool m_bAppendLF;
        /// <summary>List of international code</summary>
        protected Hashtable m_objInternalCharList;
        /// <summary>Whether Firmware Updates are supported or not</summary>
        protected bool m_bCapFirmwareSupport;
        /// <summary>Whether Buzzer Control are supported or not</summary>
        protected bool m_bSupportBuzzer;
        /// <summary>Definition value from XML</summary>
        protected int m_iXmlPortType;
        protected bool m_bXmlSupportStats;
        /// <summary>
        /// Compatibility selector stored as a plain integer; the trailing note lists the two values
        /// it is expected to hold, and nothing in this class range-checks it.
        /// </summary>
        protected int m_iXmlJposCompatible;				// 1:1.10 2:1.13
        protected int m_iXmlMemorySwitch;
        protected int m_iXmlOutputErrorOption;
        protected int m_iXmlTwoByteCharacter;
        protected bool m_bXmlTwoColor;
        /// <summary>
        /// Holds a colour as a packed integer rather than a structured colour type, so any code
        /// reading it has to unpack the channels itself.
        /// </summary>
        protected int m_rgbXmlCustom1Color;
        protected int m_iXmlHalftone;
        protected bool m_bXmlUsedNVRAM;
        protected bool m_bXmlSlpReverseEject;
        protected bool m_bXmlUsedInterCharacterSet;
        protected int m_iXmlSlipClampTime;
        protected bool m_bXmlSupportFirmware;
        /// <summary>
        /// Range used when reporting firmware progress; kept together with the logging and notify
        /// flags below, which all travel as one group of firmware settings.
        /// </summary>
        protected int m_iXmlFirmProgressRange;
        protected bool m_bXmlFirmRecordLog;
        protected bool m_bXmlFirmNotifyAllProgressEvents;
        protected string m_strXmlFirmLogFileName;
        protected int m_iXmlFirmLogFileSize;
        protected bool m_bXmlSupportBuzzer;
        /// <summary>
        /// From here down the string fields come in pairs: each class-name field has an ...Assem
        /// field with the same stem further down, and both members of a pair are needed to identify
        /// one component.
        /// </summary>
        protected string m_strXmlResAnalyzeClass;
        protected string m_strXmlOutputClass;
        protected string m_strXmlAsyncThreadClass;
        protected string m_strXmlExceptionClass;
        protected string m_strXmlInitClass;
        protected string m_strXmlCmdSetClass;
        protected string m_strXmlNormalClass;
        protected string m_strXmlTransClass;
        protected string m_strXmlRotateClass;
        protected string m_strXmlPageModeClass;
        protected string m_strXmlStatisticsClass;
        protected string m_strXmlFirmwareClass;
        /// <summary>
        /// Assembly-name halves of the class-name pairs above, in the same order, so the nth field
        /// here belongs to the nth class-name field.
        /// </summary>
        protected string m_strXmlResAnalyzeClassAssem;
        protected string m_strXmlOutputClassAssem;
        protected string m_strXmlAsyncThreadClassAssem;
        protected string m_strXmlExceptionClassAssem;
        protected string m_strXmlInitClassAssem;
        protected string m_strXmlCmdSetClassAssem;
        protected string m_strXmlNormalClassAssem;
        protected string m_strXmlTransClassAssem;
        protected string m_strXmlRotateClassAssem;
        protected string m_strXmlPageModeClassAssem;
        protected string m_strXmlStatisticsClassAssem;
        protected string m_strXmlFirmwareClassAssem;

        // Service helper objects.
        protected CommonServiceHelper m_objServiceHelper;

        /// <summary>
        /// Private backing delegate for ServiceErrorEvent; keeping it private means subclasses
        /// subscribe through the event while only this class can read or invoke the delegate.
        /// </summary>
        private DeviceErrorEventHandler m_objServiceErrorHandler;
        protected event DeviceErrorEventHandler ServiceErrorEvent
        {
            // For an instance member, Synchronized makes the accessor hold the monitor of this
            // object, the same monitor the DeviceEnabled setter takes with lock(this), so adding a
            // handler waits for any enable or disable in progress.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate combination builds a new invocation list, so a copy of the delegate
                // taken earlier keeps its old list and is unaffected by this add.
                this.m_objServiceErrorHandler += value;
            }
            // Same monitor as the add accessor, so an add and a remove on different threads can't
            // interleave and drop a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_objServiceErrorHandler -= value;
            }
        }

        #region firmware usesPowerNotify
        /// <summary>
        /// The getter reports the base class value, while the setter also mirrors the value into
        /// the property store as an int; the two copies stay equal only because every write goes
        /// through this setter.
        /// </summary>
        public override PowerNotification PowerNotify
        {
            get { return base.PowerNotify; }
            set
            {
                // Base is written before the store, so if SetPowerNotify throws, the base value
                // has already changed and the two copies differ.
                base.PowerNotify = value;
                m_objProperties.SetPowerNotify((int)value);
            }
        }
        #endregion

        #region firmware usesPowerState
        /// <summary>
        /// Read from the property store rather than from base, so the value reflects whatever the
        /// store was last given, cast straight from int to the enum.
        /// </summary>
        public override PowerState PowerState
        {
            get
            {
                CheckOpen();
                return (PowerState)m_objProperties.GetPowerState();
            }
        }
        #endregion

        #region firmware usesOutputID
        /// <summary>
        /// Only CheckOpen is required, so the ID can be read before a claim or enable.
        /// </summary>
        public override int OutputId
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetOutputID();
            }
        }
        #endregion

        #region firmware usesDeviceEnabled
        /// <summary>
        /// The getter only needs the device open; the setter needs it open and claimed and then
        /// drives initialization or shutdown.
        /// </summary>
        public override bool DeviceEnabled
        {
            get
            {
                CheckOpen();
                return base.DeviceEnabled;
            }
            set
            {
                int dLen;
                // lock(this) serializes concurrent enable and disable calls and shares the monitor
                // with the synchronized event accessors, so the whole sequence below runs as one
                // unit per instance.
                lock (this)
                {
                    // The service reference is handed to the init object before any check, so even
                    // a call that later fails CheckOpenClaim has already attached this service; a
                    // null init object is simply skipped.
                    if (m_objPrinterInit != null)
                        m_objPrinterInit.Set_service(this);

                    CheckOpenClaim();

                    // The version comes back as a string: "false" selects the 1.10 path with a
                    // power check and first-time reset, "true" selects the 1.11 path. With any
                    // other string the power check and both enable branches are skipped, so
                    // enabling only sets the base flag and clears m_bInitNotifyStatusUpdate, while
                    // disabling still calls DisableDevice.
                    string strVersion = com.privato.upos.CommonProperties.GetUposVersion();
                    if (strVersion == "false")
                    {
                        try
                        {
                            // Check whether the power of the device is on if enable the device
                            if (value)
                            {
                                // Power is queried only when enabling; a disable request never
                                // touches the port here.
                                int rslt = m_objPort.GetPowerStatus();
                                // A result of 4 is rejected only while the device is still
                                // disabled, so re-enabling an already enabled device passes and
                                // then returns at the equality check below.
                                if (rslt == 4 && !base.DeviceEnabled)
                                {
                                    throw new PrinterStateException(
                                        2002,
                                        "The power supply of the device is off.");
                                }
                            }
                        }
                        catch (CommControlException ce)
                        {
                            // Detect port error while power of device is switched off.
                            try
                            {
                                // A port failure is turned into the power-off error only when the
                                // device is disabled and the message matches this exact text;
                                // every other CommControlException is swallowed here and enabling
                                // carries on.
                                if (!base.DeviceEnabled && ce.Message == "Enpc response was incorrect.")
                                {
                                    throw new PrinterStateException(
                                        2002,
                                        "The power supply of the device is off.");
                                }
                            }
                            catch (PrinterStateException se)
                            {
                                // This conversion is repeated inside the handler because an
                                // exception thrown from within a catch block is not caught by the
                                // sibling PrinterStateException catch of the same try.
                                throw m_objUPOSExceptionCreator.CreatePosControlException(se, false);
                            }
                        }
                        catch (PrinterStateException se)
                        {
                            // Wraps the state error, with its extended code 2002, in a
                            // PosControlException so callers see the standard POS exception type.
                            throw m_objUPOSExceptionCreator.CreatePosControlException(se, false);
                        }
                    }

                    // The equality check comes after the power check, so a redundant enable on a
                    // disabled-to-disabled or enabled-to-enabled call still pays for the port
                    // query on the 1.10 path before returning.
                    if (base.DeviceEnabled == value)
                        return;

                    // The base flag is updated before any enable or disable work, so it already
                    // reads the new value while that work runs below.
                    base.DeviceEnabled = value;

                    // Only the 1.11 path resets m_bStatusUpdateDone, and it does so for both
                    // enabling and disabling.
                    if (strVersion == "true")
                        m_bStatusUpdateDone = false;

                    if (value) // to Enable
                    {
                        // Cleared on every enable, whatever the version string, before any
                        // initialization starts.
                        m_bInitNotifyStatusUpdate = false;

                        // UPOSver1.10 Process
                        if (strVersion == "false")
                        {
                            // Output objects are created before the in-progress flag is set and
                            // before any reset, so the initialization below has them available.
                            CreateOutputInstance();
                            // Marks that an enable sequence is under way on the 1.10 path; nothing
                            // in this setter clears it again.
                            m_bDuringDeviceEnabled = true;

                            // First enable of an uninitialized device runs the reset sequence;
                            // once m_bInitialized is true, later enables go straight to
                            // EnableDevice.
                            if (!m_bInitialized)
                            {
                                //Resetted to initialize a printer

                                dLen = m_objPrinterInit.GetResetCounter();
                                // The next reset counter is one past the stored one, for example a
                                // stored 3 gives 4; that same value is given to the analyzer, kept
                                // in m_iResetCounter and passed to InitializeDevice and the
                                // progress check so all of them refer to one reset.
                                dLen++;

                                m_objResponseAnalyzer.SetPowerCounter(dLen);
                                m_iResetCounter = dLen;

                                m_objPrinterInit.InitializeDevice(dLen);

                                // Any progress result other than 2 triggers the initialization
                                // notice and the confirm-state start for this counter; a result of
                                // 2 skips both.
                                if (m_objPrinterInit.CheckInitializeProgress(dLen) != 2)
                                {
                                    m_objServiceHelper.NotifyInitialization(true, dLen);
                                    m_objConfirmState.StartInitialize(dLen);
                                }
                                // m_bInitialized is tested again because the initialization calls
                                // above ran in between and the flag is a field they can reach.
                                if (!m_bInitialized)
                                {
                                    // Exceptions from CheckInitialized are swallowed so that
                                    // DeviceStatusUpdate always runs and the enable request itself
                                    // does not fail at this point.
                                    try
                                    {
                                        CheckInitialized();
                                    }
                                    catch (Exception)
                                    { }
                                    // Runs after the initialization check whether that check
                                    // succeeded or threw.
                                    DeviceStatusUpdate();
                                }
                            }
                            else
                            {
                                // Already initialized on the 1.10 path, so the reset sequence is
                                // skipped.
                                EnableDevice();
                            }
                        }
                        else if (strVersion == "true")
                        {
                            // UPOSver1.11 Process
                            EnableDevice();
                        }
                    }
                    else // to disable
                    {
                        // Disable runs the same way for every version string, once the flag has
                        // changed.
                        DisableDevice();
                    }
                }
            }
        }
        #endregion

        #region firmware usesCapCharacterSet
        /// <summary>
        /// Store values are ints and are cast directly to the enum, so an out-of-range int passes
        /// through unchanged.
        /// </summary>
        public override CharacterSetCapability CapCharacterSet
        {
            get
            {
                CheckOpen();
                return (CharacterSetCapability)m_objProperties.GetCapCharacterSet();
            }
        }
        #endregion

        #region firmware usesCapConcurrentJrnRec
        /// <summary>
        /// Capability reads like this one need only an open device, so applications can query them
        /// before claiming.
        /// </summary>
        public override bool CapConcurrentJrnRec
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapConcurrentJrnRec();
            }
        }
        #endregion

        #region firmware usesCapConcurrentJrnSlp
        public override bool CapConcurrentJrnSlp
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapConcurrentJrnSlp();
            }
        }
        #endregion

        #region firmware usesCapConcurrentRecSlp
        public override bool CapConcurrentRecSlp
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapConcurrentRecSlp();
            }
        }
        #endregion

        #region firmware usesCapCoverSensor
        public override bool CapCoverSensor
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapCoverSensor();
            }
        }
        #endregion

        #region firmware usesCapMapCharacterSet
        public override bool CapMapCharacterSet
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapMapCharacterSet();
            }
        }
        #endregion

        #region firmware usesCapTransaction
        public override bool CapTransaction
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapTransaction();
            }
        }
        #endregion

        #region firmware usesCapRecMarkFeed
        public override PrinterMarkFeeds CapRecMarkFeed
        {
            get
            {
                CheckOpen();
                return (PrinterMarkFeeds)m_objProperties.GetCapRecMarkFeed();
            }
        }
        #endregion

        #region firmware usesCapRecPaperCut
        /// <summary>
        /// Note the store method name casing differs from the property name; the value is returned
        /// as stored.
        /// </summary>
        public override bool CapRecPaperCut
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapRecPapercut();
            }
        }
        #endregion

        #region firmware usesCapRecStamp
        public override bool CapRecStamp
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapRecStamp();
            }
        }
        #endregion

        #region firmware usesCapSlpBothSidesPrint
        public override bool CapSlpBothSidesPrint
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapSlpBothSidesPrint();
            }
        }
        #endregion

        #region firmware usesCapSlpFullSlip
        /// <summary>
        /// The stored full-slip capability is overridden when the slip selection is the endorsement
        /// value 3: for example a stored true with selection 3 reports false, while any other
        /// selection reports the stored value.
        /// </summary>
        public override bool CapSlpFullSlip
        {
            get
            {
                CheckOpen();
                bool capSlpFullSlip = m_objProperties.GetCapSlpFullslip();
                if (SLIP_SELECTION_ENDORSEMENT == m_objProperties.GetSlipSelection())
                {
                    capSlpFullSlip = false;
                }
                return capSlpFullSlip;
            }
        }
        #endregion

        #region firmware usesCapStatisticsReporting
        /// <summary>
        /// Returned straight from the store; this class sets no statistics behaviour around it.
        /// </summary>
        public override bool CapStatisticsReporting
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapStatisticsReporting();
            }
        }


        #endregion

        #region firmware usesCapUpdateStatistics
        public override bool CapUpdateStatistics
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCapUpdateStatistics();
            }
        }
        #endregion

        #region firmware usesAsyncMode
        /// <summary>
        /// Both read and write need only an open device, with no claim or enabled state, and the
        /// setter stores any value without further checks.
        /// </summary>
        public override bool AsyncMode
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetAsyncMode();
            }
            set
            {
                CheckOpen();
                m_objProperties.SetAsyncMode(value);
            }
        }
        #endregion

        #region firmware usesCartridgeNotify
        /// <summary>
        /// The getter needs only an open device; the setter adds the state and capability rules
        /// below.
        /// </summary>
        public override PrinterCartridgeNotify CartridgeNotify
        {
            get
            {
                CheckOpen();
                return (PrinterCartridgeNotify)m_objProperties.GetCartridgeNotify();
            }
            set
            {
                CheckOpen();
                // Changing the notify mode is refused with extended code 1005 while the device is
                // enabled, so it must be set before enabling.
                if (true == base.DeviceEnabled)
                {
                    throw new PosControlException(
                        "Enable state.",
                        ErrorCode.Illegal,
                        1005
                    );
                }
                // Check of parameters
                switch ((int)value)
                {
                    // Enabled is accepted only if at least one of the three stations reports a
                    // cartridge sensor other than None; each of those capability getters runs
                    // CheckOpen again.
                    case (int)PrinterCartridgeNotify.Enabled:
                        if (CapJrnCartridgeSensor != PrinterCartridgeSensors.None
                            || CapRecCartridgeSensor != PrinterCartridgeSensors.None
                            || CapSlpCartridgeSensor != PrinterCartridgeSensors.None)
                        {
                            m_objProperties.SetCartridgeNotify((int)value);
                        }
                        else
                        {
                            // No station has a cartridge sensor, so enabling notification is
                            // refused with extended code 1003 and the store keeps its old value.
                            throw new PosControlException(
                                "There is no function.",
                                ErrorCode.Illegal,
                                1003
                            );
                        }
                        break;
                    // Disabled is always accepted regardless of sensor capabilities.
                    case (int)PrinterCartridgeNotify.Disabled:
                        m_objProperties.SetCartridgeNotify((int)value);
                        break;
                    // Any int that is neither Enabled nor Disabled is rejected with extended code
                    // 1004, which the int switch catches even for values cast into the enum.
                    default:
                        throw new PosControlException(
                            "Parameter is illegal.",
                            ErrorCode.Illegal,
                            1004
                        );
                }
            }
        }
        #endregion

        #region firmware usesCharacterSet
        /// <summary>
        /// Both read and write need an open, claimed and enabled device, unlike most properties
        /// here.
        /// </summary>
        public override int CharacterSet
        {
            get
            {
                CheckOpenClaimEnable();
                return m_objProperties.GetCharacterSet();
            }
            set
            {
                CheckOpenClaimEnable();

                // Check of parameters
                int[] iNumber = CharacterSetList;
                // Linear search of the supported list; the list getter calls CheckOpen again, and
                // an empty list makes every value illegal.
                bool bChk = false;
                for (int i = 0; i < iNumber.Length; i++)
                {
                    if (iNumber[i] == value)
                    {
                        bChk = true;
                        break;
                    }
                }
                if (!bChk)
                {
                    throw new PosControlException(
                        "Parameter is illegal.",
                        ErrorCode.Illegal,
                        1004
                    );
                }
                // The value goes to both the property store and the printer setting, so the
                // reported property and the setting used for output stay in step.
                m_objProperties.SetCharacterSet(value);
                m_objPrinterSetting.SetCharacterSet(value);
                // When the XML flag is off, the international character is derived from the
                // character set through GetInternalCharConst; when it is on, the character set
                // change leaves the international character untouched.
                if (!m_bXmlUsedInterCharacterSet)
                {
                    int iIntlNo = GetInternalCharConst(value);
                    m_objPrinterSetting.SetInternationalCharacter(iIntlNo);
                }
            }
        }
        #endregion

        #region firmware usesCharacterSetList
        public override int[] CharacterSetList
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetCharacterSetList();
            }
        }
        #endregion

        #region firmware usesCoverOpen
        public override bool CoverOpen
        {
            get
            {
                CheckOpenClaimEnable();
                return m_objProperties.GetCoverOpen();
            }
        }
        #endregion

        #region firmware usesErrorLevel
        public override PrinterErrorLevel ErrorLevel
        {
            get
            {
                CheckOpen();
                return (PrinterErrorLevel)m_objProperties.GetErrorLevel();
            }
        }
        #endregion

        #region firmware usesErrorStation
        public override PrinterStation ErrorStation
        {
            get
            {
                CheckOpen();
                return (PrinterStation)m_objProperties.GetErrorStation();
            }
        }
        #endregion

        #region firmware usesErrorString
        public override string ErrorString
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetErrorString();
            }
        }
        #endregion

        #region firmware usesFlagWhenIdle
        /// <summary>
        /// The getter reads the store; the setter may also raise an event.
        /// </summary>
        public override bool FlagWhenIdle
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetFlagWhenIdle();
            }
            set
            {
                CheckOpen();
                // Writing the current value is a no-op, so no event fires when nothing changes.
                if (FlagWhenIdle == value)
                    return;

                m_objProperties.SetFlagWhenIdle(value);
                // The event is fired after the store is updated, so a handler that reads
                // FlagWhenIdle sees the new value.
                FireFlagWhenIdleEvent(value);
            }
        }
        #endregion

        #region firmware usesFontTypefaceList
        public override string[] FontTypefaceList
        {
            get
            {
                CheckOpen();
                // Clone hands the caller a shallow copy of the array, so changing its slots leaves
                // the stored list intact.
                return (string[])m_objProperties.GetFontTypefaceList().Clone();
            }
        }
        #endregion

        #region firmware usesMapCharacterSet
        public override bool MapCharacterSet
        {
            get
            {
                CheckOpen();
                return m_objProperties.GetMapCharacterSet();
            }
            set
            {
                CheckOpen();
                // Only turning mapping on without the capability is rejected, with extended code
                // 1003; setting false is always allowed.
                if (CapMapCharacterSet == false && value == true)
                {
                    throw new PosControlException(
                        "There is no function.",
                        ErrorCode.Illegal,
                        1003
                    );
                }
                m_objProperties.SetMapCharacterSet(value);
            }
        }
        #endregion

        #region firmware usesMapMode
        public override MapMode MapMode
        {
            get
            {
                CheckOpen();
                return (MapMode)m_objProperties.GetMapMode();
            }
            set
            {
                CheckOpen();
                // The empty cases whitelist the four supported map modes; any other int falls to
                // the default and is rejected with extended code 1004.
                switch ((int)value)
                {
                    case (int)Microsoft.PointOfService.MapMode.Dots:
                        break;
                    case (int)Microsoft.PointOfService.MapMode.Twips:
                        break;
                    case (int)Microsoft.PointOfService.MapMode.English:
                        break;
                    case (int)Microsoft.PointOfService.MapMode.Metric:
                        break;
                    default:
                        throw new PosControlException(
                            "Parameter is illegal.",
                            ErrorCode.Illegal,
                            1004
                        );
                }
                m_objProperties.SetMapMode((int)value);
            }
        }
        #endregion

        #region firmware usesRecLinesToPaperCut
        /// <summary>
        /// Needs an enabled device and a confirmed receipt station before the stored value is read.
        /// </summary>
        public override int RecLinesToPaperCut
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_RECEIPT);

                return m_objProperties.GetRecLinesToPaperCut();
            }
        }
        #endregion

        #region firmware usesRotateSpecial
        /// <summary>
        /// Getter returns the stored int cast to Rotation; the setter validates it first.
        /// </summary>
        public override Rotation RotateSpecial
        {
            get
            {
                CheckOpen();
                return (Rotation)m_objProperties.GetRotateSpecial();
            }
            set
            {
                CheckOpen();
                // Valid values come from the receipt bar code rotation list, whose getter also
                // runs CheckOpen and ConfirmStation for the receipt.
                Rotation[] rotationList = RecBarCodeRotationList;
                // bChk starts true and is cleared when a match is found, so true here means the
                // value is absent from the list.
                bool bChk = true;
                for (int i = 0; i < rotationList.Length; i++)
                {
                    if (value == rotationList[i])
                    {
                        bChk = false;
                        break;
                    }
                }
                // A value missing from the list is refused with extended code 1003 and nothing is
                // stored.
                if (bChk == true)
                {
                    throw new PosControlException(
                        "There is no function.",
                        ErrorCode.Illegal,
                        1003
                    );
                }
                m_objProperties.SetRotateSpecial((int)value);
            }
        }
        #endregion

        #region firmware usesSlpLinesNearEndToEnd
        /// <summary>
        /// ConfirmStation is called with the fixed slip index before the stored value is read.
        /// </summary>
        public override int SlpLinesNearEndToEnd
        {
            get
            {
                CheckOpenClaimEnable();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);

                return m_objProperties.GetSlpLinesNearEndToEnd();
            }
        }
        #endregion

        #region firmware usesSlpMaxLines
        /// <summary>
        /// Needs an enabled device and a confirmed slip station.
        /// </summary>
        public override int SlpMaxLines
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_SLIP);

                // When full-slip capability is reported, the maximum line count is 0; with the
                // endorsement selection CapSlpFullSlip reports false, so the stored maximum is
                // returned instead.
                if (CapSlpFullSlip)
                {
                    return 0;
                }
                return m_objProperties.GetSlpMaxLines();
            }
        }
        #endregion

        #region firmware usesSlpPrintSide
        /// <summary>
        /// The stored int is cast to PrinterSide after the slip station is confirmed.
        /// </summary>
        public override PrinterSide SlpPrintSide
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_SLIP);

                return (PrinterSide)m_objProperties.GetSlpPrintSide();
            }
        }
        #endregion

        #region firmware usesCapJrn2Color
        /// <summary>
        /// Journal and receipt capability getters pass fixed station indexes to the shared helpers.
        /// </summary>
        public override bool CapJrn2Color
        {
            get
            {
                CheckOpen();
                return GetCap2Color(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRec2Color
        public override bool CapRec2Color
        {
            get
            {
                CheckOpen();
                return GetCap2Color(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlp2Color
        /// <summary>
        /// Slip capability getters pass the current slip selection as the station index, so with
        /// the endorsement selection the helper receives 3 rather than the slip index 1.
        /// </summary>
        public override bool CapSlp2Color
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCap2Color((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapRecBarCode
        public override bool CapRecBarCode
        {
            get
            {
                CheckOpen();
                return GetCapBarCode(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpBarCode
        public override bool CapSlpBarCode
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapBarCode((int)iSlipSelection);
            }
        }

        #endregion

        #region firmware usesCapRecBitmap
        public override bool CapRecBitmap
        {
            get
            {
                CheckOpen();
                return GetCapBitmap(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpBitmap
        public override bool CapSlpBitmap
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapBitmap((int)iSlipSelection);
            }
        }

        #endregion

        #region firmware usesCapJrnBold
        public override bool CapJrnBold
        {
            get
            {
                CheckOpen();
                return GetCapBold(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecBold
        public override bool CapRecBold
        {
            get
            {
                CheckOpen();
                return GetCapBold(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpBold
        public override bool CapSlpBold
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapBold((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnCartridgeSensor
        /// <summary>
        /// The helper returns an int that is cast to the sensor enum without range checks.
        /// </summary>
        public override PrinterCartridgeSensors CapJrnCartridgeSensor
        {
            get
            {
                CheckOpen();
                return (PrinterCartridgeSensors)GetCapCartridgeSensor(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecCartridgeSensor
        public override PrinterCartridgeSensors CapRecCartridgeSensor
        {
            get
            {
                CheckOpen();
                return (PrinterCartridgeSensors)GetCapCartridgeSensor(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpCartridgeSensor
        public override PrinterCartridgeSensors CapSlpCartridgeSensor
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return (PrinterCartridgeSensors)GetCapCartridgeSensor((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnColor
        public override PrinterColors CapJrnColor
        {
            get
            {
                CheckOpen();
                return (PrinterColors)GetCapColor(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecColor
        public override PrinterColors CapRecColor
        {
            get
            {
                CheckOpen();
                return (PrinterColors)GetCapColor(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpColor
        public override PrinterColors CapSlpColor
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return (PrinterColors)GetCapColor((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnDHigh
        public override bool CapJrnDHigh
        {
            get
            {
                CheckOpen();
                return GetCapDHigh(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecDHigh
        public override bool CapRecDHigh
        {
            get
            {
                CheckOpen();
                return GetCapDHigh(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpDHigh
        public override bool CapSlpDHigh
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapDHigh((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnDWide
        public override bool CapJrnDWide
        {
            get
            {
                CheckOpen();
                return GetCapDWide(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecDWide
        public override bool CapRecDWide
        {
            get
            {
                CheckOpen();
                return GetCapDWide(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpDWide
        public override bool CapSlpDWide
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapDWide((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnDWideDHigh
        public override bool CapJrnDWideDHigh
        {
            get
            {
                CheckOpen();
                return GetCapDWideDHigh(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecDWideDHigh
        public override bool CapRecDWideDHigh
        {
            get
            {
                CheckOpen();
                return GetCapDWideDHigh(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpDWideDHigh
        public override bool CapSlpDWideDHigh
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapDWideDHigh((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnEmptySensor
        public override bool CapJrnEmptySensor
        {
            get
            {
                CheckOpen();
                return GetCapEmptySensor(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecEmptySensor
        public override bool CapRecEmptySensor
        {
            get
            {
                CheckOpen();
                return GetCapEmptySensor(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpEmptySensor
        public override bool CapSlpEmptySensor
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapEmptySensor((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnItalic
        public override bool CapJrnItalic
        {
            get
            {
                CheckOpen();
                return GetCapItalic(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecItalic
        public override bool CapRecItalic
        {
            get
            {
                CheckOpen();
                return GetCapItalic(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpItalic
        public override bool CapSlpItalic
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapItalic((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapRecLeft90
        public override bool CapRecLeft90
        {
            get
            {
                CheckOpen();
                return GetCapLeft90(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpLeft90
        public override bool CapSlpLeft90
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapLeft90((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnNearEndSensor
        public override bool CapJrnNearEndSensor
        {
            get
            {
                CheckOpen();
                return GetCapNearEndSensor(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecNearEndSensor
        public override bool CapRecNearEndSensor
        {
            get
            {
                CheckOpen();
                return GetCapNearEndSensor(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpNearEndSensor
        public override bool CapSlpNearEndSensor
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapNearEndSensor((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnPresent
        public override bool CapJrnPresent
        {
            get
            {
                CheckOpen();
                return GetCapPresent(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecPresent
        public override bool CapRecPresent
        {
            get
            {
                CheckOpen();
                return GetCapPresent(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpPresent
        /// <summary>
        /// Unlike the other slip capability getters, this one uses the fixed slip index, so its
        /// answer does not change with the slip selection.
        /// </summary>
        public override bool CapSlpPresent
        {
            get
            {
                CheckOpen();
                return GetCapPresent(STATION_INDEX_SLIP);
            }
        }
        #endregion

        #region firmware usesCapRecRight90
        public override bool CapRecRight90
        {
            get
            {
                CheckOpen();
                return GetCapRight90(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpRight90
        public override bool CapSlpRight90
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapRight90((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapRecRotate180
        public override bool CapRecRotate180
        {
            get
            {
                CheckOpen();
                return GetCapRotate180(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpRotate180
        public override bool CapSlpRotate180
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapRotate180((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesCapJrnUnderline
        public override bool CapJrnUnderline
        {
            get
            {
                CheckOpen();
                return GetCapUnderline(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesCapRecUnderline
        public override bool CapRecUnderline
        {
            get
            {
                CheckOpen();
                return GetCapUnderline(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesCapSlpUnderline
        public override bool CapSlpUnderline
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                return GetCapUnderline((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesRecBarCodeRotationList
        /// <summary>
        /// Receipt station is confirmed, then the raw rotation list from the helper is converted
        /// into a Rotation array.
        /// </summary>
        public override Rotation[] RecBarCodeRotationList
        {
            get
            {
                CheckOpen();
                ConfirmStation(STATION_INDEX_RECEIPT);
                return ConvertArrayToRotationList(GetBarCodeRotationList(STATION_INDEX_RECEIPT));
            }
        }
        #endregion

        #region firmware usesSlpBarCodeRotationList
        /// <summary>
        /// The station check uses the fixed slip index while the list itself comes from the current
        /// slip selection.
        /// </summary>
        public override Rotation[] SlpBarCodeRotationList
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                return ConvertArrayToRotationList(GetBarCodeRotationList(iSlipSelection));
            }
        }
        #endregion

        #region firmware usesRecBitmapRotationList
        public override Rotation[] RecBitmapRotationList
        {
            get
            {
                CheckOpen();
                ConfirmStation(STATION_INDEX_RECEIPT);
                return ConvertArrayToRotationList(GetBitmapRotationList(STATION_INDEX_RECEIPT));
            }
        }
        #endregion

        #region firmware usesSlpBitmapRotationList
        public override Rotation[] SlpBitmapRotationList
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                return ConvertArrayToRotationList(GetBitmapRotationList(iSlipSelection));
            }
        }


        #endregion

        #region firmware usesJrnCartridgeState
        /// <summary>
        /// Cartridge state needs an enabled device; it calls no ConfirmStation before reading.
        /// </summary>
        public override PrinterCartridgeStates JrnCartridgeState
        {
            get
            {
                CheckOpenClaimEnable();
                return (PrinterCartridgeStates)GetCartridgeState(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesRecCartridgeState
        public override PrinterCartridgeStates RecCartridgeState
        {
            get
            {
                CheckOpenClaimEnable();
                return (PrinterCartridgeStates)GetCartridgeState(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesSlpCartridgeState
        public override PrinterCartridgeStates SlpCartridgeState
        {
            get
            {
                CheckOpenClaimEnable();
                // Uses the fixed slip index, not the slip selection.
                return (PrinterCartridgeStates)GetCartridgeState(STATION_INDEX_SLIP);
            }
        }
        #endregion

        #region firmware usesJrnCurrentCartridge
        /// <summary>
        /// Read and write both need an enabled device and a confirmed journal station; the enum is
        /// passed to the helper as an int.
        /// </summary>
        public override PrinterColors JrnCurrentCartridge
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_JOURNAL);
                return (PrinterColors)GetCurrentCartridge(STATION_INDEX_JOURNAL);
            }
            set
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_JOURNAL);
                SetCurrentCartridge(STATION_INDEX_JOURNAL, (int)value);
            }
        }
        #endregion

        #region firmware usesRecCurrentCartridge
        public override PrinterColors RecCurrentCartridge
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_RECEIPT);
                return (PrinterColors)GetCurrentCartridge(STATION_INDEX_RECEIPT);
            }
            set
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_RECEIPT);
                SetCurrentCartridge(STATION_INDEX_RECEIPT, (int)value);
            }
        }
        #endregion

        #region firmware usesSlpCurrentCartridge
        /// <summary>
        /// Confirms with the fixed slip index but reads and writes the cartridge of the currently
        /// selected slip station.
        /// </summary>
        public override PrinterColors SlpCurrentCartridge
        {
            get
            {
                CheckOpenClaimEnable();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                return (PrinterColors)GetCurrentCartridge(iSlipSelection);
            }
            set
            {
                CheckOpenClaimEnable();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                SetCurrentCartridge((int)iSlipSelection, (int)value);
            }
        }
        #endregion

        #region firmware usesJrnEmpty
        /// <summary>
        /// Empty-state getters confirm the station and then ask the shared helper for that same
        /// fixed index.
        /// </summary>
        public override bool JrnEmpty
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_JOURNAL);
                return GetEmpty(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesRecEmpty
        public override bool RecEmpty
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_RECEIPT);
                return GetEmpty(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesSlpEmpty
        public override bool SlpEmpty
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_SLIP);
                // The slip empty state uses the fixed slip index rather than the slip selection.
                return GetEmpty(STATION_INDEX_SLIP);
            }
        }
        #endregion

        #region firmware usesJrnLetterQuality
        /// <summary>
        /// Read and write require an enabled device and a confirmed journal station.
        /// </summary>
        public override bool JrnLetterQuality
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_JOURNAL);
                return GetLetterQuality(STATION_INDEX_JOURNAL);
            }
            set
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_JOURNAL);
                SetLetterQuality(STATION_INDEX_JOURNAL, value);
            }
        }
        #endregion

        #region firmware usesRecLetterQuality
        public override bool RecLetterQuality
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_RECEIPT);
                return GetLetterQuality(STATION_INDEX_RECEIPT);
            }
            set
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_RECEIPT);
                SetLetterQuality(STATION_INDEX_RECEIPT, value);
            }
        }
        #endregion

        #region firmware usesSlpLetterQuality
        /// <summary>
        /// The slip selection supplies the station index, while confirmation uses the fixed slip
        /// index.
        /// </summary>
        public override bool SlpLetterQuality
        {
            get
            {
                CheckOpenClaimEnable();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                return GetLetterQuality((int)iSlipSelection);
            }
            set
            {
                CheckOpenClaimEnable();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                SetLetterQuality((int)iSlipSelection, value);
            }
        }
        #endregion

        #region firmware usesJrnLineChars
        /// <summary>
        /// The journal setter changes only the line width; it refreshes no sideways values.
        /// </summary>
        public override int JrnLineChars
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_JOURNAL);
                return GetLineChars(STATION_INDEX_JOURNAL);
            }
            set
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_JOURNAL);
                SetLineChars(STATION_INDEX_JOURNAL, value);
            }
        }
        #endregion

        #region firmware usesRecLineChars
        public override int RecLineChars
        {
            get
            {
                CheckOpenClaimEnable();
                ConfirmStation(STATION_INDEX_RECEIPT);
                return GetLineChars(STATION_INDEX_RECEIPT);
            }
            // After the width changes, the receipt's sideways maximum characters and then maximum
            // lines are recomputed, so these derived values follow the new line width.
            set
            {
                CheckOpenClaimEnable();

                ConfirmStation(STATION_INDEX_RECEIPT);
                SetLineChars(STATION_INDEX_RECEIPT, value);
                UpdateSidewaysMaxChars(STATION_INDEX_RECEIPT);
                UpdateSidewaysMaxLines(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesSlpLineChars
        public override int SlpLineChars
        {
            get
            {
                CheckOpenClaimEnable();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                return GetLineChars((int)iSlipSelection);
            }
            // Same refresh order as the receipt setter, applied to whichever slip station is
            // selected.
            set
            {
                CheckOpenClaimEnable();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                SetLineChars((int)iSlipSelection, value);
                UpdateSidewaysMaxChars((int)iSlipSelection);
                UpdateSidewaysMaxLines((int)iSlipSelection);
            }
        }
        #endregion

        #region firmware usesJrnLineCharsList
        /// <summary>
        /// List getters need only an open device plus a confirmed station, not a claim or enable.
        /// </summary>
        public override int[] JrnLineCharsList
        {
            get
            {
                CheckOpen();
                ConfirmStation(STATION_INDEX_JOURNAL);
                return GetLineCharsList(STATION_INDEX_JOURNAL);
            }
        }
        #endregion

        #region firmware usesRecLineCharsList
        public override int[] RecLineCharsList
        {
            get
            {
                CheckOpen();
                ConfirmStation(STATION_INDEX_RECEIPT);
                return GetLineCharsList(STATION_INDEX_RECEIPT);
            }
        }
        #endregion

        #region firmware usesSlpLineCharsList
        public override int[] SlpLineCharsList
        {
            get
            {
                CheckOpen();
                int iSlipSelection = m_objProperties.GetSlipSelection();
                ConfirmStation(STATION_INDEX_SLIP);
                return GetLineCharsList((int)iSlipSelection);
            }
        }


        #endregion

        /**=============================================================
         * Method
		 *=============================================================*/


        #region firmware usesCheckHomogeneity
        protected abstract void CreateCommandInstance();
        /// <summary>
        /// Hooks each concrete printer class must implement; together they build command objects
        /// and fill in the common, journal, receipt and slip properties.
        /// </summary>
        protected abstract void CreateImageCommandStruct();
        protected abstract void SetBarCodeList();
        protected abstract void InitializeCommonProperties();
        protected abstract void InitializeJournalProperties();
        protected abstract void InitializeReceiptProperties();
        protected abstract void InitializeSlipProperties();
        protected abstract void InitializeUsingCommand();
        /// <summary>
        /// Update hooks, kept separate from the initialization hooks above.
        /// </summary>
        protected abstract void UpdateProperties();
        protected abstract void UpdateUsingCommand();

        /// <summary>
        /// A second initialization object, declared separately from m_objPrinterInit used by the
        /// DeviceEnabled setter.
        /// </summary>
        protected BasePrinterInitialization m_objPrinterPreInit;
        /// <summary>
        /// Gates the DeviceEnabled setter: while false the first 1.10 enable runs the full reset
        /// sequence, once true it calls EnableDevice directly.
        /// </summary>
        protected bool m_bInitialized;
        /// <summary>
        /// Set to true by the 1.10 enable path once output objects exist; this class does not clear
        /// it.
        /// </summary>
        protected bool m_bDuringDeviceEnabled;
        /// <summary>
        /// Reset to false by the DeviceEnabled setter on the 1.11 path whenever the enabled state
        /// changes.
        /// </summary>
        protected bool m_bStatusUpdateDone;
        /// <summary>
        /// Cleared on every successful state change to enabled, before any initialization runs.
        /// </summary>
        protected bool m_bInitNotifyStatusUpdate;
        protected int m_iDevelopmentStartTmp;
        protected int m_iCheckError;
        /// <summary>
        /// Stored as a long, wide enough for tick or millisecond counts.
        /// </summary>
        protected long m_lStartTimeForCheck;
        [DllImport("ThermalCSFirmNativeAccess.dll", EntryPoint = "T")]
        protected static extern int T(byte[] abyData, int iParam1, int iParam2);
        #endregion


    }
}
