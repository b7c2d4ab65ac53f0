/*
 * Implements a POS for .NET LineDisplay service object. It turns standard display calls into byte
 * commands and sends them through a port control object, which is created by reflection from XML
 * settings. Open reads the service entry and the settings, then builds a window table with the
 * base window in slot 0. Claim opens the port and either sends or schedules one initialize command
 * that replays glyphs, images, windows and descriptors. Public members lock the instance, check
 * state and parameters, update the current window, then send its output and save or undo its data.
 * While the device is disabled, marquee and inter-character settings are parked per window and
 * restored on enable.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.Remoting;
using Microsoft.PointOfService;
using Opos.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using com.privato.pos;
using com.privato.pos.comm;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr;
using com.privato.upos;
using com.privato.upos.disp.glyph;
using com.privato.upos.disp.io;
using com.privato.upos.disp.win;
using com.privato.upos.disp.image;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
namespace com.privato.upos.disp
{
    /// <summary>
    /// Registers the class with POS for .NET as a LineDisplay service object named StandardDisplay.
    /// The last two numbers are the UPOS major and minor version, and GetPropertyValue reports them
    /// as "1.11".
    /// </summary>
    [ServiceObject(DeviceType.LineDisplay, "StandardDisplay", "Standard LineDisplay", 1, 11)]
    public class CommonDisplayService : LineDisplayShimBasic, CheckHealthCallback, CheckHealthCallbackInteractive, BaseConfigProperties
    {
        /// <summary>
        /// True once DisplayStatusOccurred has been added to the port control's DisplayStatusEvent,
        /// so a later enable does not add the handler a second time. The disable path and a failed
        /// status check set it back to false, so the next enable registers the handler again.
        /// </summary>
        protected bool m_bStatusUpdateDone;
        /// <summary>
        /// The last power status that DisplayStatusOccurred accepted. A StatusUpdate event is
        /// queued only when a new report differs from it. Every enable seeds it with the online
        /// state.
        /// </summary>
        private int m_iPreviousPowerState;

        /// <summary>
        /// Parsed device section of the display setting file, loaded by ReadServiceSetting. The
        /// class names, the service object version and the update year are read from it. It is also
        /// handed to every window in SubCreateWindow and to the image registry in
        /// InitializeSetImage.
        /// </summary>
        protected BaseXMLDeviceInfo m_objXMLDeviceInfo;
        /// <summary>
        /// Created in SubOpenDevice from the XML class and assembly names.
        /// CreateException(DisplayIOException) uses it to turn wrapped printer state and
        /// communication exceptions into POS exceptions, so it must exist before any port error can
        /// be mapped.
        /// </summary>
        protected BaseUPOSExceptionCreator m_objExceptionCreator;

        /// <summary>
        /// Chosen by the switch in SetFontType, and also used there as the index into
        /// m_aiCharacterWidth and m_aiCharacterHeight.
        /// </summary>
        protected int m_iCurrentGraphicFontType = 1;

        /// <summary>
        /// Window table indexed by window number, with m_iMaxWindowCount slots. Slot 0 holds the
        /// base window built at open. A null slot means that number is free, and
        /// SearchCreateWindowNumber hands out the lowest such slot from 1 upward.
        /// </summary>
        protected BaseDisplayWindow[] m_aobjBaseDisplayWindow;
        /// <summary>
        /// Window numbers in creation or refresh order, packed at the front and padded with -1.
        /// UpdateWindowNumber maintains it, and GetRefreshCommand replays windows in this order
        /// when the device is initialized.
        /// </summary>
        protected int[] m_aiWindowNumber;
        /// <summary>
        /// Every command to the device goes through this object. It is created in
        /// InitializeDisplayPortControl during open, it is opened and closed on claim and release,
        /// and it is finalized in SubCloseDevice.
        /// </summary>
        protected DisplayPortControl m_objDisplayPortControl;
        /// <summary>
        /// Sleep time handed to the initialization thread that SubClaimDevice starts on the "false"
        /// path.
        /// </summary>
        protected long m_lThreadSleepTime = 1000;

        /// <summary>
        /// Escape sequence capabilities built once in SubOpenDevice and shared by every text
        /// window. Each graphic window gets its own freshly built struct in CreateWindowSetting.
        /// </summary>
        protected CapEscapeSequenceStruct m_objCapEscapeSequenceStruct;
        /// <summary>
        /// Bitmap registry. It is created only when CapBitmap is true and is otherwise null, which
        /// GetImageSettingCommand, CreateWindow and SendInitializeCommand check for.
        /// </summary>
        protected BaseSetImage m_objBaseSetImage;
        /// <summary>
        /// Set when SubSetBitmap registers an image. The next graphic CreateWindow then prepends
        /// the registry's download command and clears the flag after the send succeeds.
        /// </summary>
        protected bool m_bChangeImageRegistry;
        protected int m_iPortType;
        /// <summary>
        /// Counts port-open and initialize-send failures, including those from claims that failed
        /// before statistics existed. InitializeStatistics reports the total and resets it to zero.
        /// </summary>
        protected int m_iClaimErrorCount;

        /// <summary>
        /// Builds the descriptor and glyph-on control commands. It is created at open and dropped
        /// in FinalizeDisplayService.
        /// </summary>
        protected DisplayServiceCommand m_objCommand;
        /// <summary>
        /// Class and assembly names for the window helper parts, filled by ReadDisplayInstanceName
        /// and given to every new window in CreateWindowSetting.
        /// </summary>
        protected ClassNameStruct m_objWindowClassName;
        /// <summary>
        /// State per descriptor, either OFF or ON, indexed 0 to DeviceDescriptors-1.
        /// GetRefreshCommand resends every entry that is not OFF. The array stays null without
        /// descriptor capability.
        /// </summary>
        protected int[] m_aiDescriptors;
        /// <summary>
        /// Marquee type, marquee format and inter-character wait per window number, held while the
        /// device is disabled. SaveDisableProperties fills them, the property getters and setters
        /// use them while disabled, and RestoreDisableProperties applies them on enable. Each array
        /// has m_iMaxWindowCount entries.
        /// </summary>
        protected int[] m_aiDisableMarqueeType;
        protected int[] m_aiDisableMarqueeFormat;
        protected int[] m_aiDisableIChar;
        /// <summary>
        /// Line spacing handed to each new graphic window by SetLineSpacing.
        /// </summary>
        protected int m_iLineSpacing;

        /// <summary>
        /// DeviceWindows plus one for the base window. It bounds every loop over the window table,
        /// the parked arrays and the order list.
        /// </summary>
        protected int m_iMaxWindowCount;
        /// <summary>
        /// Number of fonts. It sizes the glyph registry array and the character width and height
        /// arrays. InitializeDisplayService sets it to 1.
        /// </summary>
        protected int m_iSupportFontCount;
        /// <summary>
        /// One glyph registry per font. It stays null when custom glyphs are not supported, which
        /// makes GetGlyphSettingCommand return no bytes.
        /// </summary>
        protected DisplayGlyph[] m_aobjDisplayGlyph = null;
        /// <summary>
        /// Index of the only glyph registry that CheckDefineGlyphParam tries while no graphic
        /// window exists.
        /// </summary>
        protected int m_iGlyphDefaultFont;
        protected int[] m_aiCharacterWidth;
        protected int[] m_aiCharacterHeight;
        /// <summary>
        /// Multibyte character width handed to each new graphic window in CreateWindowSetting.
        /// </summary>
        protected int m_iMultibyteWidth;
        /// <summary>
        /// Passed to every new window, text or graphic, in CreateWindowSetting.
        /// </summary>
        protected bool m_bSupportMultibyteCommand;
        /// <summary>
        /// When true, the next CreateWindow builds a graphic window. That call then uses graphic
        /// size limits, graphic escape capabilities and the graphic window class. CreateWindow
        /// clears the flag in its finally block, and DisableDevice clears it too, so it applies to
        /// one call only.
        /// </summary>
        protected bool m_bNextCreateGraphic;
        /// <summary>
        /// Transparency passed to new windows through CapWindowStruct, and to the port control
        /// together with the graphic window number.
        /// </summary>
        protected bool m_bTransparent;
        /// <summary>
        /// Upper limits for the logical window size in CheckCreateWindowParam. The character limits
        /// apply to text windows and the graphic limits to graphic windows. The graphic limits also
        /// bound bitmap alignment in CheckSetBitmapParam.
        /// </summary>
        protected int m_iMaxCharacterRows;
        protected int m_iMaxCharacterColumns;
        protected int m_iMaxGraphicRows;
        protected int m_iMaxGraphicColumns;

        /// <summary>
        /// Names read from the service entry and from XML at open. The class and assembly name
        /// pairs are passed to CreateInstance, and the printer names and settings are copied into
        /// the port struct.
        /// </summary>
        protected string m_strXMLPrinterName = "";
        protected string m_strXMLPrinterSettingFileName = "";
        protected string m_strXMLDeviceSettingFileName = "";
        protected string m_strXMLBitmapRegistryClassName = "";
        protected string m_strXMLGlyphRegistryClassName = "";
        protected string m_strXMLTextWindowClassName = "";
        protected string m_strXMLGraphicWindowClassName = "";
        protected string m_strXMLPortClassName = "";
        protected string m_strXMLStatisticsClassName = "";
        protected string m_strXMLExceptionCreatorClassName = "";
        protected string m_strXMLBitmapRegistryAssemName = "";
        protected string m_strXMLGlyphRegistryAssemName = "";
        protected string m_strXMLTextWindowAssemName = "";
        protected string m_strXMLGraphicWindowAssemName = "";
        protected string m_strXMLPortAssemName = "";
        protected string m_strXMLStatisticsAssemName = "";
        protected string m_strXMLExceptionCreatorAssemName = "";
        protected string m_strXMLPrinterInitClassName = "";
        protected string m_strXMLPrinterAnalyzerClassName = "";
        protected string m_strXMLPrinterInitAssemName = "";
        protected string m_strXMLPrinterAnalyzerAssemName = "";

        /// <summary>
        /// Set while an enable on the "false" path waits for initialization.
        /// ThreadIntialize_Display checks it and clears it once the initialize command has been
        /// sent.
        /// </summary>
        protected bool m_bDuringDeviceEnabled;
        /// <summary>
        /// True once initialization on the "false" path has finished, so a later enable completes
        /// at once through EnableDevice. Release resets it, which forces the next claim and enable
        /// to initialize again.
        /// </summary>
        protected bool m_bInitialized;
        /// <summary>
        /// Background initialization thread. SubClaimDevice creates and suspends it when the port
        /// control has no printer initializer, and Release stops it and clears the reference.
        /// </summary>
        public DisplayIntializationThread m_InitThread = null;
        /// <summary>
        /// Port name taken from the port struct. SubOpenDevice reports it as DevicePath for every
        /// port type except USB.
        /// </summary>
        protected string m_strPortName = "";

        /// <summary>
        /// Optional service entry settings. ReadServiceSetting and ReadPrinterSetting assign
        /// defaults before reading them and keep a default whenever reading its entry throws.
        /// </summary>
        protected bool m_bXMLSupportStatistics = false;
        protected int m_iXMLPrinterMemorySwitch;
        protected int m_iXMLPrinterInitResponseTimeout;
        protected int m_iXMLPrinterInitThreadInterval;
        protected int m_iXMLTwoByteChar;
        protected int m_iXMLCharacterMode;
        protected bool m_bXMLGraphicLogicalArea;
        protected int m_iXMLConnectionType;

        /// <summary>
        /// Shared helper built on the base CommonProperties. It locates the service entry and
        /// handles statistics, health checks, firmware and the service description.
        /// </summary>
        protected CommonServiceHelper m_objServiceHelper;
        /// <summary>
        /// Property store. It is declared as CommonProperties but created as LineDisplayProperties,
        /// which is why the display members cast it.
        /// </summary>
        protected CommonProperties m_objProperties;
        /// <summary>
        /// Service entry located by Open. Settings, port parameters and the device description are
        /// read from it. Open fails with NoService when it is null.
        /// </summary>
        protected UPOSEntry m_objEntry;

        /// <summary>
        /// The device name set here is also the name that ReadServiceSetting looks up in the XML
        /// settings and that InitializeStatistics passes to the statistics data.
        /// </summary>
        public CommonDisplayService()
        {
            base.CommonProperties.DeviceName = "StandardDisplay";
            base.CommonProperties.DeviceDescription = "Standard LineDisplay";
            m_objProperties = new LineDisplayProperties(base.CommonProperties);

            m_objServiceHelper = new CommonServiceHelper(base.CommonProperties);
        }

        public override bool DeviceEnabled
        {
            get
            {
                CheckOpen();
                return base.DeviceEnabled;
            }
            set
            {
                   lock (this)
                {
                    // Changing the enabled state requires an open and claimed device, so
                    // DeviceEnabled cannot be set before Claim.
                    CheckOpenClaim();

                    string m_Uposversion = com.privato.upos.CommonProperties.GetUposVersion();
                    // GetUposVersion returns a string and selects between two enable paths. For
                    // "true", enabling is immediate. For "false", the power state is checked first
                    // and enabling may wait for the initialization thread.
                    if (m_Uposversion == "true")
                    {
                        // On the "true" path the status flag is cleared on every request, so the
                        // next EnableDevice adds the power handler and checks status again.
                        m_bStatusUpdateDone = false;
                    }

                    if (m_Uposversion == "false")
                    {

                        // Check power supply state
                        try
                        {
                            if (value)
                            {
                                // Power is checked only when enabling. Disabling skips the device
                                // query entirely.
                                int iPowerState = m_objDisplayPortControl.checkPowerstatus();
                                // Enabling is refused only when the power is off and the device is
                                // not already enabled. The state exception is wrapped as an IO
                                // state error so that CreateException maps it to a POS exception.
                                if (iPowerState == DisplayConst.DISP_SUE_POWER_OFFOFF && base.DeviceEnabled == false)
                                {
                                    //Control the printer so that it is not available, and inform the status occurrence.
                                    throw new PrinterStateException(StatusCode.POWER_OFF_OFFLINE, "The power supply of the device is off.");
                                }
                            }
                        }
                        catch (PrinterStateException oPrinterState)
                        {
                            try
                            {
                                // The state exception is thrown and caught at once only to wrap
                                // it. CreateException throws in this class, so control leaves the
                                // setter here without reaching the enable code.
                                throw new DisplayIOException(DisplayConst.DISP_IO_STATE_ERROR, oPrinterState.GetMessage(),
                                    oPrinterState);
                            }
                            catch (DisplayIOException oIOState)
                            {
                                CreateException(oIOState);
                            }
                        }

                    }

                    // Setting the current value again does nothing. A repeated enable sends no
                    // command and does not register handlers again, although on the "false" path
                    // the power check above has already run.
                    if (base.DeviceEnabled == value)
                    {
                        return;
                    }


                    if (m_Uposversion == "false")
                    {
                        // On the "false" path the base flag is set before initialization, so
                        // EnableDevice or the thread finds the device already marked enabled.
                        m_objDisplayPortControl.setDisplayservice(this); 
                        base.DeviceEnabled = value;
                    }

                    if (value)
                    {
                        // Seeding the last power state as online means that a first report of
                        // online queues no StatusUpdate event. Only a report of another state
                        // does.
                        m_iPreviousPowerState = DisplayConst.DISP_SPS_ONLINE;
                        if (m_Uposversion == "false")
                        {
                            m_bDuringDeviceEnabled = true;
                            // Device_Intialize receives the service helper on every enable on the
                            // "false" path, whether or not initialization has already finished.
                            m_objDisplayPortControl.Device_Intialize(m_objServiceHelper);
                            // If the claim-time initialization has already finished, the device is
                            // enabled now. Otherwise only power-status notification is set up, and
                            // ThreadIntialize_Display completes the enable later.
                            if (m_bInitialized)
                            {
                                //Control after the service initialization was already finished about the printer.
                                EnableDevice();
                            }
                            else
                            {
                                DeviceStatusUpdate();
                            }
                        }
                        else if (m_Uposversion == "true")
                        {
                            // On the "true" path the initialize command was already sent during
                            // claim, so enabling only restores parked settings, resumes window
                            // threads and sets up power reporting.
                            EnableDevice();
                        }
                        
                    }
                    else
                    {
                        // Clearing the flag first lets the next enable register the power handler
                        // again. DisableDevice removes the handler from the port control.
                        m_bStatusUpdateDone = false;
                        DisableDevice();
                    }
                }
            }
        }

        public override string CheckHealthText
        {
            get
            {
                CheckOpen();
                // The text is updated by CheckHealth only for the interactive level, so it shows
                // the result of the last interactive check.
                return m_objProperties.GetCheckHealthText();
            }
        }

        public override DisplayBlink CapBlink
        {
            get
            {
                CheckOpen();
                // The property store holds the capability as an int, and it is cast to the POS for
                // .NET enum on every read, as in the other Cap getters.
                return (DisplayBlink)((LineDisplayProperties)m_objProperties).GetCapBlink();
            }
        }

        public override bool CapBitmap
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapBitmap();
            }
        }

        public override bool CapBlinkRate
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapBlinkRate();
            }
        }

        public override bool CapBrightness
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapBrightness();
            }
        }

        public override CharacterSetCapability CapCharacterSet
        {
            get
            {
                CheckOpen();
                return (CharacterSetCapability)((LineDisplayProperties)m_objProperties).GetCapCharacterSet();
            }
        }

        public override DisplayCursors CapCursorType
        {
            get
            {
                CheckOpen();
                return (DisplayCursors)((LineDisplayProperties)m_objProperties).GetCapCursorType();
            }
        }

        public override bool CapCustomGlyph
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapCustomGlyph();
            }
        }

        /// <summary>
        /// Pending-enable flag. It is internal so that code in the same assembly, not only
        /// ThreadIntialize_Display, can read and clear it.
        /// </summary>
        internal bool DuringDeviceEnable
        {
            set
            {
                m_bDuringDeviceEnabled = value;
            }
            get
            {
                return m_bDuringDeviceEnabled;
            }
        }

        /// <summary>
        /// Initialization-finished flag, exposed in the same way. ThreadIntialize_Display sets it
        /// after a successful initialize command.
        /// </summary>
        internal bool Device_Intialized
        {
            set
            {
                m_bInitialized = value;
            }
            get
            {
                return m_bInitialized;
            }
        }

        public override bool CapDescriptors
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapDescriptors();
            }
        }

        public override bool CapHMarquee
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapHMarquee();
            }
        }

        public override bool CapICharWait
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapICharWait();
            }
        }

        public override bool CapMapCharacterSet
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapMapCharacterSet();
            }
        }

        public override DisplayReadBack CapReadBack
        {
            get
            {
                CheckOpen();
                return (DisplayReadBack)((LineDisplayProperties)m_objProperties).GetCapReadBack();
            }
        }

        public override DisplayReverse CapReverse
        {
            get
            {
                CheckOpen();
                return (DisplayReverse)((LineDisplayProperties)m_objProperties).GetCapReverse();
            }
        }

        public override bool CapScreenMode
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapScreenMode();
            }
        }

        public override bool CapVMarquee
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCapVMarquee();
            }
        }

        public override int BlinkRate
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetBlinkRate();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    // The capability check runs before the range check, so a device without blink
                    // rate support reports no function even when the value is also bad.
                    if (((LineDisplayProperties)m_objProperties).GetCapBlinkRate() == false)
                    {
                        CreateExceptionCapability(null);
                    }

                    if (value <= 0)
                    {
                        // Zero and negative rates are refused. CreateExceptionBadParam throws, so
                        // the port control is never called with them.
                        CreateExceptionBadParam(0, "blinkRate", null);
                    }

                    try
                    {
                        // The port control applies the rate. Its IO errors map through
                        // CreateException, and its parameter errors become program errors named
                        // setBlinkRate.
                        m_objDisplayPortControl.SetBlinkRate(value);
                    }
                    catch (DisplayIOException oIOException)
                    {
                        CreateException(oIOException);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setBlinkRate", e);
                    }

                    // The stored rate is read back from the port control, so it may differ from
                    // the requested value.
                    int iBlinkRate = m_objDisplayPortControl.GetBlinkRate();
                    ((LineDisplayProperties)m_objProperties).SetBlinkRate(iBlinkRate);

                }
            }
        }

        public override int CharacterSet
        {
            get
            {
                // Unlike most getters here, reading CharacterSet requires an open, claimed and
                // enabled device.
                CheckOpenClaimEnable();
                return ((LineDisplayProperties)m_objProperties).GetCharacterSet();
            }
            set
            {
                lock (this)
                {
                    CheckOpenClaimEnable();
                    // The value must appear in CharacterSetList. Nothing is sent to the device,
                    // and the stored set is passed to the window with every DisplayTextAt call.
                    CheckCharacterSetParam(value);

                    ((LineDisplayProperties)m_objProperties).SetCharacterSet(value);
                }
            }
        }

        public override int[] CharacterSetList
        {
            get
            {
                CheckOpen();
                // A copy is returned so callers cannot change the stored list.
                return (int[])(((LineDisplayProperties)m_objProperties).GetCharacterSetList().Clone());
            }
        }

        public override int Columns
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetColumns();
            }
        }

        public override int CurrentWindow
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    int iDeviceWindows = ((LineDisplayProperties)m_objProperties).GetDeviceWindows();
                    // The upper bound is inclusive because window 0 is the base window and windows
                    // 1..DeviceWindows are user windows, so the table holds DeviceWindows + 1
                    // slots.
                    if (value < 0 || value > iDeviceWindows)
                    {
                        CreateExceptionBadParam(0, "currentWindow", null);
                    }

                    // A number in range can still name a window that was never created or was
                    // destroyed, and that is refused as well.
                    BaseDisplayWindow objBaseDisplayWindow = m_aobjBaseDisplayWindow[value];
                    if (objBaseDisplayWindow == null)
                    {
                        CreateExceptionBadParam(0, "currentWindow", null);
                    }

                    // ChangeWindowNumber installs the window's property object in the service
                    // properties, so cursor, marquee and wait getters then report the selected
                    // window.
                    ChangeWindowNumber(value);

                }
            }
        }

        public override int CursorColumn
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCursorColumn();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    // The column may equal Columns, one past the last cell, while the row must
                    // stay below Rows.
                    if (value < 0 || ((LineDisplayProperties)m_objProperties).GetColumns() < value)
                    {
                        CreateExceptionBadParam(0, "cursorColumn", null);
                    }

                    try
                    {
                        // Only the current window's cursor moves. The range check above uses the
                        // Columns of that window as mirrored in the service properties.
                        this.GetCurrentDisplayWindow().SetCursorColumn(value);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setCursorColumn", e);
                    }
                }
            }
        }

        public override int CursorRow
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCursorRow();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    // For example, with 2 rows only rows 0 and 1 pass here, while a 20-column
                    // window accepts cursor columns 0 to 20.
                    if (value < 0 || ((LineDisplayProperties)m_objProperties).GetRows() <= value)
                    {
                        CreateExceptionBadParam(0, "cursorRow", null);
                    }

                    try
                    {
                        this.GetCurrentDisplayWindow().SetCursorRow(value);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setCursorRow", e);
                    }
                }
            }
        }

        public override DisplayCursors CursorType
        {
            get
            {
                CheckOpen();
                return (DisplayCursors)((LineDisplayProperties)m_objProperties).GetCursorType();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    int iCursorType = (int)value;
                    // CheckCursorTypeParam validates the value against the cursor capability bits
                    // before the window is changed, so a refused type leaves the window untouched.
                    CheckCursorTypeParam(iCursorType);

                    try
                    {
                        this.GetCurrentDisplayWindow().SetCursorType(iCursorType);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setCursorType", e);
                    }

                }
            }
        }

        public override bool CursorUpdate
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetCursorUpdate();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    // No capability or range check applies to this flag; the current window stores
                    // it as given.
                    this.GetCurrentDisplayWindow().SetCursorUpdate(value);
                }
            }
        }

        public override RangeOfCharacters[] CustomGlyphList
        {
            get
            {
                CheckOpen();
                return CloneCustomGlyphList();
            }
        }

        public override int DeviceBrightness
        {
            get
            {
                CheckOpenClaimEnable();
                return ((LineDisplayProperties)m_objProperties).GetDeviceBrightness();
            }
            set
            {
                lock (this)
                {
                    CheckOpenClaimEnable();
                    if (((LineDisplayProperties)m_objProperties).GetCapBrightness() == false)
                    {
                        CreateExceptionCapability(null);
                    }

                    // Brightness is a percentage from 0 to 100. The property is updated only after
                    // the device accepted it.
                    if (value < 0 || 100 < value)
                    {
                        CreateExceptionBadParam(0, "deviceBrightness", null);
                    }

                    try
                    {
                        // The device must be online before the brightness is sent. An offline
                        // device raises an IO error through CreateException, and the stored
                        // property keeps its old value.
                        m_objDisplayPortControl.CheckPrinterOnline();
                        m_objDisplayPortControl.SetDeviceBrightness(value);
                    }
                    catch (DisplayIOException oIOException)
                    {
                        CreateException(oIOException);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setDeviceBrightness", e);
                    }

                    ((LineDisplayProperties)m_objProperties).SetDeviceBrightness(value);

                }
            }
        }

        public override int DeviceColumns
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetDeviceColumns();
            }
        }

        public override int DeviceDescriptors
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetDeviceDescriptors();
            }
        }

        public override int DeviceRows
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetDeviceRows();
            }
        }

        public override int DeviceWindows
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetDeviceWindows();
            }
        }

        public override int GlyphHeight
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetGlyphHeight();
            }
        }

        public override int GlyphWidth
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetGlyphWidth();
            }
        }

        public override int InterCharacterWait
        {
            get
            {
                CheckOpen();
                int iInterCharacterWait = 0;
                bool bOpen = base.DeviceEnabled;
                if (bOpen == false)
                {
                    int iNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                    // When disabled, the getters read the parked per-window values, because the
                    // window properties are not updated until enable.
                    iInterCharacterWait = m_aiDisableIChar[iNumber];
                }
                else
                {
                    iInterCharacterWait = ((LineDisplayProperties)m_objProperties).GetInterCharacterWait();
                }

                return iInterCharacterWait;
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    if (((LineDisplayProperties)m_objProperties).GetCapICharWait() == false)
                    {
                        CreateExceptionCapability(null);
                    }

                    if (value < 0)
                    {
                        CreateExceptionBadParam(0, "interCharacterWait", null);
                    }

                    // The window, its number and its old wait are captured before any change,
                    // because the flush below compares the old wait with the new one.
                    BaseDisplayWindow objCurrentWindow = GetCurrentDisplayWindow();
                    int iCurrentNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                    int iInterCharacter = ((LineDisplayProperties)m_objProperties).GetInterCharacterWait();

                    bool bOpen = base.DeviceEnabled;
                    // While disabled, the value is only parked per window and applied by
                    // RestoreDisableProperties on enable.
                    if (bOpen == false)
                    {
                        m_aiDisableIChar[iCurrentNumber] = value;
                        return;
                    }

                    try
                    {
                        objCurrentWindow.SetInterCharacterWait(value);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setInterCharacterWait", e);
                    }

                    // Switching the inter-character wait from non-zero to zero ends teletype mode,
                    // so the buffered text is sent at once. On failure the old wait is restored,
                    // the thread resumed and the data undone, which keeps window and device
                    // consistent.
                    if (value == 0 && iInterCharacter != 0)
                    {
                        // A window with a marquee keeps its data for the marquee thread, so only a
                        // window without a marquee sends its buffered teletype text here.
                        int iMarqueeType = objCurrentWindow.GetWindowProperties().GetMarqueeType();
                        if (iMarqueeType == DisplayConst.DISP_MT_NONE)
                        {
                            byte[] abyData = objCurrentWindow.GetOutputCommand();
                            int iAttribute = objCurrentWindow.GetAttribute();
                            try
                            {
                                SendCommand(abyData, iCurrentNumber, iAttribute);
                            }
                            catch (PosControlException e)
                            {
                                try
                                {
                                    objCurrentWindow.SetInterCharacterWait(iInterCharacter);
                                }
                                catch (IllegalParameterException ei)
                                {
                                    CreateExceptionProgramError("setInterCharacterWait", ei);
                                }

                                try
                                {
                                    objCurrentWindow.SetDisplayThreadSuspend(false);
                                }
                                catch (DisplayWindowException) { }

                                objCurrentWindow.UndoData();
                                throw e;
                            }
                        }

                        // After a successful switch to zero the teletype buffer is cleared, so the
                        // text already sent or held by a marquee is not replayed by the thread.
                        objCurrentWindow.ClearTeletypeData();
                    }

                }
            }
        }

        public override bool MapCharacterSet
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetMapCharacterSet();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    if (((LineDisplayProperties)m_objProperties).GetCapMapCharacterSet() == false)
                    {
                        // Turning mapping off is accepted without the capability. Only a request
                        // to turn it on is refused.
                        if (value == true)
                        {
                            CreateExceptionCapability(null);
                        }
                    }

                    ((LineDisplayProperties)m_objProperties).SetMapCharacterSet(value);
                }
            }
        }

        public override DisplayMarqueeFormat MarqueeFormat
        {
            get
            {
                CheckOpen();
                int iMarqueeFormat = 0;
                bool bOpen = base.DeviceEnabled;
                if (bOpen == false)
                {
                    int iNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                    iMarqueeFormat = m_aiDisableMarqueeFormat[iNumber];
                }
                else
                {
                    iMarqueeFormat = ((LineDisplayProperties)m_objProperties).GetMarqueeFormat();
                }

                return (DisplayMarqueeFormat)iMarqueeFormat;
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    int iMarqueeFormat = (int)value;
                    // The base window check runs before the value check, so window 0 is refused
                    // whatever format is requested.
                    CheckBaseWindowNumber();
                    // Both accepted formats require character marquee support and a window that is
                    // larger than its viewport.
                    CheckMarqueeFormatParam(iMarqueeFormat);

                    bool bOpen = base.DeviceEnabled;
                    if (bOpen)
                    {
                        try
                        {
                            this.GetCurrentDisplayWindow().SetMarqueeFormat(iMarqueeFormat);
                        }
                        catch (IllegalParameterException e)
                        {
                            CreateExceptionProgramError("setMarqueeFormat", e);
                        }
                    }
                    else
                    {
                        int iNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                        // The parked value is applied by RestoreDisableProperties on the next
                        // enable, and the getter returns it until then.
                        m_aiDisableMarqueeFormat[iNumber] = iMarqueeFormat;
                    }

                }
            }
        }

        public override int MarqueeRepeatWait
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetMarqueeRepeartWait();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    BaseDisplayWindow objCurrentWindow = this.GetCurrentDisplayWindow();
                    int iCurrentNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                    // Repeat wait needs the same capability and window size as a character
                    // marquee. Unlike type and format, the wait goes straight to the window even
                    // while the device is disabled.
                    CheckMarqueeDirection(DisplayConst.DISP_MD_CHARACTER,
                        objCurrentWindow);

                    if (value < 0)
                    {
                        CreateExceptionBadParam(0, "marqueeRepeatWait", null);
                    }

                    try
                    {
                        objCurrentWindow.SetMarqueeRepeatWait(value);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setMarqueeRepeatWait", e);
                    }

                }
            }
        }

        public override DisplayMarqueeType MarqueeType
        {
            get
            {
                CheckOpen();
                int iMarqueeType = 0;
                bool bOpen = base.DeviceEnabled;
                if (bOpen == false)
                {
                    int iNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                    iMarqueeType = m_aiDisableMarqueeType[iNumber];
                }
                else
                {
                    iMarqueeType = ((LineDisplayProperties)m_objProperties).GetMarqueeType();
                }

                return (DisplayMarqueeType)iMarqueeType;
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    int iMarqueeType = (int)value;
                    CheckBaseWindowNumber();
                    CheckMarqueeTypeParam(iMarqueeType);

                    bool bOpen = base.DeviceEnabled;
                    // The previous type comes from the service properties, which mirror the
                    // current window, so the INIT-to-NONE flush below compares that window's old
                    // and new types.
                    int iBeforeType = ((LineDisplayProperties)m_objProperties).GetMarqueeType();
                    try
                    {
                        // The device must be online even when disabled, so an offline device
                        // refuses the change before the value is parked.
                        m_objDisplayPortControl.CheckPrinterOnline();
                    }
                    catch (DisplayIOException oIOException)
                    {
                        CreateException(oIOException);
                    }

                    if (bOpen)
                    {
                        try
                        {
                            this.GetCurrentDisplayWindow().SetMarqueeType(iMarqueeType);
                        }
                        catch (Exception e)
                        {
                            // Any exception from the window, not only a parameter error, becomes a
                            // program error named setMarqueeType.
                            CreateExceptionProgramError("setMarqueeType", e);
                        }

                        // Leaving marquee INIT for NONE starts output of the text collected during
                        // initialization. IO errors here are swallowed, so the type change itself
                        // still succeeds.
                        if (iBeforeType == DisplayConst.DISP_MT_INIT &&
                            iMarqueeType == DisplayConst.DISP_MT_NONE)
                        {
                            byte[] abyData = GetCurrentDisplayWindow().GetOutputCommand();
                            int iCurrentNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                            int iAttribute = GetCurrentDisplayWindow().GetAttribute();
                            try
                            {
                                // An attribute of -1 selects the port overload without an
                                // attribute. Any other value is sent with the data.
                                if (iAttribute == -1)
                                {
                                    m_objDisplayPortControl.OutputToDisplay(abyData, iCurrentNumber);
                                }
                                else
                                {
                                    m_objDisplayPortControl.OutputToDisplay(abyData, iCurrentNumber, iAttribute);
                                }

                            }
                            catch (DisplayIOException) { }
                            catch (IllegalParameterException e)
                            {
                                CreateExceptionProgramError("setMarqueeType", e);
                            }

                        }

                    }
                    else
                    {
                        int iNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                        m_aiDisableMarqueeType[iNumber] = iMarqueeType;
                    }
                }
            }
        }

        public override int MarqueeUnitWait
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetMarqueeUnitWait();
            }
            set
            {
                lock (this)
                {
                    CheckOpen();
                    BaseDisplayWindow objCurrentWindow = this.GetCurrentDisplayWindow();
                    int iCurrentNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                    // Unit wait has the same requirements as repeat wait and is likewise set on
                    // the window whether or not the device is enabled.
                    CheckMarqueeDirection(DisplayConst.DISP_MD_CHARACTER,
                        objCurrentWindow);

                    if (value < 0)
                    {
                        CreateExceptionBadParam(0, "marqueeUnitWait", null);
                    }

                    try
                    {
                        objCurrentWindow.SetMarqueeUnitWait(value);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setMarqueeUnitWait", e);
                    }

                }
            }
        }

        public override int MaximumX
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetMaximumX();
            }
        }

        public override int MaximumY
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetMaximumY();
            }
        }

        public override int Rows
        {
            get
            {
                CheckOpen();
                return ((LineDisplayProperties)m_objProperties).GetRows();
            }
        }

        public override int ScreenMode
        {
            get
            {
                CheckOpenClaim();
                return ((LineDisplayProperties)m_objProperties).GetScreenMode();
            }
            set
            {
                lock (this)
                {
                    CheckOpenClaim();
                    // Screen mode can change only while the device is claimed and disabled. The
                    // extended code reports the enabled state.
                    if (base.DeviceEnabled)
                    {
                        throw new PosControlException("Enable state.", ErrorCode.Illegal,
                            DisplayConst.DISP_SEE_STATE_ENABLE);
                    }

                    if (((LineDisplayProperties)m_objProperties).GetCapScreenMode() == false && value != DisplayServiceConst.DISP_SM_NORMAL)
                    {
                        CreateExceptionCapability(null);
                    }

                    // An unchanged value returns before the range check, so the current mode is
                    // always accepted again.
                    if (((LineDisplayProperties)m_objProperties).GetScreenMode() == value)
                    {
                        return;
                    }

                    DisplayScreenMode[] objScreenMode = ((LineDisplayProperties)m_objProperties).GetScreenModeList();
                    // The list index is treated as valid up to its length inclusive, and 0 is the
                    // normal mode.
                    if (value < 0 || objScreenMode.Length < value)
                    {
                        CreateExceptionBadParam(0, "screenMode", null);
                    }

                    ((LineDisplayProperties)m_objProperties).SetScreenMode(value);

                }
            }
        }

        public override DisplayScreenMode[] ScreenModeList
        {
            get
            {
                CheckOpen();
                // Fresh objects are returned, so the stored list cannot be altered.
                return CloneScreenModeList();
            }
        }

        public override void Open()
        {
            lock (this)
            {
                // The entry lookup and SubOpenDevice both run after base.Open, so each failure
                // path below closes the base again, either directly or through SubCloseDevice.
                base.Open();

                m_objEntry = m_objServiceHelper.CreateUPOSEntry(this);
                if (m_objEntry == null)
                {
                    // The base was opened above, so it is closed before reporting that no service
                    // entry exists.
                    base.Close();
                    throw new PosControlException("was not found.", ErrorCode.NoService);
                }

                try
                {
                    // SubOpenDevice reads settings, then builds the exception creator, the port
                    // control, the properties, the descriptors, the image and glyph registries and
                    // finally the window table.
                    SubOpenDevice();
                }
                catch (PosControlException e)
                {
                    // A failed open undoes partial setup, and SubCloseDevice also closes the base.
                    SubCloseDevice();
                    throw e;
                }
            }
        }

        public override void Close()
        {
            lock (this)
            {
                CheckOpen();
                // A claimed device is released first, which also disables it, so Close always runs
                // the full disable and release teardown before SubCloseDevice.
                if (base.Claimed)
                {
                    Release();
                }

                SubCloseDevice();
            }
        }

        public override void Claim(int timeout)
        {
            lock (this)
            {
                CheckOpen();
                // -1 means wait forever. Any other negative value is rejected.
                if (timeout != -1 && timeout < 0)
                {
                    CreateExceptionBadParam(0, "timeout", null);
                }

                // A repeated Claim returns at once. It does not wait with the new timeout and does
                // not initialize the device again.
                if (base.Claimed)
                {
                    return;
                }

                try
                {
                    base.Claim(timeout);
                }
                catch (PosControlException e)
                {
                    // If the base claim fails, the port-level release still runs, so statistics
                    // and port are left closed.
                    SubReleaseDevice();
                    throw e;
                }

                try
                {
                    // SubClaimDevice opens the port, sends or schedules initialization and creates
                    // statistics. If it fails, both the port-level and the base claims are undone.
                    SubClaimDevice(timeout);
                }
                catch (PosControlException e)
                {
                    SubReleaseDevice();
                    base.Release();
                    throw e;
                }
            }
        }

        public override void Release()
        {
            lock (this)
            {
                CheckOpen();
                if (!base.Claimed)
                {
                    throw new PosControlException("The exclusive access right had not been acquired.",
                        ErrorCode.Illegal);
                }

                // Disabling first suspends window threads and saves per-window settings before the
                // port closes.
                if (base.DeviceEnabled)
                {
                    // The property setter is used so that disabling takes the same path as an
                    // application call. The lock is simply entered again on the same thread.
                    DeviceEnabled = false;
                }

                string m_Uposversion = com.privato.upos.CommonProperties.GetUposVersion();
                if (m_Uposversion == "false")
                {
                    // Resetting m_bInitialized forces the next claim and enable to initialize
                    // again.
                    m_bInitialized = false;
                    if (m_InitThread != null)
                    {
                        m_InitThread.StopThread();
                        m_InitThread = null;
                    }
                }

                // The port-level release runs before base.Release, so statistics are saved and the
                // port is closed while the claim is still held.
                SubReleaseDevice();
                base.Release();
            }
        }

        /// <summary>
        /// Completes a pending enable on the "false" path. It restores windows and power reporting,
        /// then sends the initialize command. Unlike the public members it takes no lock. If the
        /// command throws, the pending flag stays set and the initialized flag stays false, so the
        /// next attempt runs the whole sequence again.
        /// </summary>
        public virtual void ThreadIntialize_Display()
        {
            // Runs only while an enable is pending, and clears that state afterwards. The power
            // listener is detached during the initialize command so the command's own traffic does
            // not raise power events, and it is re-added even if the command throws.
            if (DuringDeviceEnable)
            {
                this.EnableDevice();
                m_objDisplayPortControl.DeleteCommPowerListener();
                try
                {
                    this.SendInitializeCommand();
                }
                catch
                {
                    throw;
                }
                finally
                {
                    m_objDisplayPortControl.AddCommPowerListener();
                }
 
                DuringDeviceEnable = false;
                Device_Intialized = true;
            }
        }

        protected override void DirectIO(int command, ref int data, ref object obj)
        {
            lock (this)
            {
                // DirectIO requires an open, claimed and enabled device.
                CheckOpenClaimEnable();

                #region 事前のチェック

                // data is copied and written back unchanged, because no supported command returns
                // a value in it.
                int[] dataBuff = new int[1];
                dataBuff[0] = data;

                if (obj == null)
                {
                    // obj is checked before the command number, so a null obj is reported as a bad
                    // third parameter even for an unsupported command.
                    this.CreateExceptionBadParam(3, "obj", null);
                }

                #endregion

                switch (command)
                {
                    #region // モード別処理

                    case DisplayServiceConst.DIO_DISPLAY_DATA:
                        {
                            // OutputData処理
                            DoDirectIOOutput(obj);
                        }
                        break;

                    #endregion

                    #region // 例外

                    default:
                        throw new PosControlException(
                                "Function is not supported.", ErrorCode.Illegal, 1003);

                        #endregion
                }

                data = dataBuff[0];
            }
        }

        public override void ClearText()
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                BaseDisplayWindow objCurrentWindow = GetCurrentDisplayWindow();
                // A running marquee blocks clearing. Marquee INIT mode does not, because the
                // second argument is false.
                CheckMarquee(objCurrentWindow, false);

                try
                {
                    // The window first clears its own buffer, which builds the clear command that
                    // is then sent.
                    objCurrentWindow.ClearText();
                }
                catch (DisplayWindowException oDWException)
                {
                    CreateExceptionProgramError("clearText", oDWException);
                }

                try
                {
                    // The send is not held back for teletype or marquee mode, so the clear reaches
                    // the device at once and carries no attribute.
                    SendCommandAndSaveData(false, false, DisplayConst.ATTRIBUTE_NULL);
                }
                catch (PosControlException oPosException)
                {
                    // On failure, a teletype thread suspended for the clear is resumed so output
                    // can continue.
                    if (objCurrentWindow.IsTeletypeMode())
                    {
                        try
                        {
                            objCurrentWindow.SetDisplayThreadSuspend(false);
                        }
                        catch (DisplayWindowException) { }
                    }

                    throw oPosException;
                }

                if (objCurrentWindow.IsTeletypeMode())
                {
                    // After a successful clear, buffered teletype text is dropped, so it is not
                    // typed onto the cleared window.
                    objCurrentWindow.ClearTeletypeData();
                }
            }
        }

        public override void DisplayText(string data, DisplayTextMode attribute)
        {
            lock (this)
            {
                // The text starts at the current window's cursor, read from the service
                // properties. All state and parameter checks happen in SubDisplayTextAt.
                int iRow = ((LineDisplayProperties)m_objProperties).GetCursorRow();
                int iColumn = ((LineDisplayProperties)m_objProperties).GetCursorColumn();
                int iAttribute = (int)attribute;
                SubDisplayTextAt(iRow, iColumn, data, iAttribute);
            }
        }

        public override void DisplayTextAt(int row, int column,
            string data, DisplayTextMode attribute)
        {
            lock (this)
            {
                // The enum value is passed as an int and validated in CheckDisplayTextAtParam
                // against the four accepted attribute constants.
                int iAttribute = (int)attribute;
                SubDisplayTextAt(row, column, data, iAttribute);
            }
        }

        public override void ScrollText(DisplayScrollText direction, int units)
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                int iDirection = (int)direction;
                // Direction and units are checked before the window state, so a bad argument is
                // reported even while a marquee runs.
                CheckScrollTextParam(iDirection, units);
                BaseDisplayWindow objCurrentWindow = GetCurrentDisplayWindow();
                // Scrolling is refused while a marquee runs and in marquee INIT mode, and the next
                // check also refuses it in teletype mode.
                CheckMarquee(objCurrentWindow, true);
                CheckTeletype(objCurrentWindow);

                try
                {
                    objCurrentWindow.ScrollText(iDirection, units);
                }
                catch (Exception e)
                {
                    CreateExceptionProgramError("scrollText", e);
                }

                // The scroll result is sent at once without an attribute. On an IO error the
                // window data is undone, and on success it is saved.
                SendCommandAndSaveData(false, false, DisplayConst.ATTRIBUTE_NULL);
            }
        }

        public override void ClearDescriptors()
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                bool bCapDescriptor = ((LineDisplayProperties)m_objProperties).GetCapDescriptors();
                if (bCapDescriptor == false)
                {
                    CreateExceptionCapability(null);
                }

                // One command clears every descriptor. It is sent with ID 999, the ID this class
                // uses for commands that are not tied to a window.
                byte[] abyOutputCommand = m_objCommand.GetAllDescriptorClearCommand();
                SendCommand(abyOutputCommand, 999);
                // The stored states are reset to OFF only after the send succeeded, so a failed
                // clear leaves GetRefreshCommand replaying the old states.
                InitializeDescriptor();
            }
        }

        public override void SetDescriptor(int descriptor, DisplaySetDescriptor attribute)
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                int iSetDescriptor = (int)attribute;
                int iDescriptors = ((LineDisplayProperties)m_objProperties).GetDeviceDescriptors();
                bool bCapDescriptor = ((LineDisplayProperties)m_objProperties).GetCapDescriptors();
                if (bCapDescriptor == false)
                {
                    CreateExceptionCapability(null);
                }

                // Descriptors are numbered 0..DeviceDescriptors-1. For example, with 8 descriptors
                // the valid values are 0 to 7.
                if (descriptor < 0 || descriptor >= iDescriptors)
                {
                    CreateExceptionBadParam(1, "descriptor", null);
                }

                if (iSetDescriptor != DisplayConst.DISP_SD_OFF
                    && iSetDescriptor != DisplayConst.DISP_SD_ON
                    && iSetDescriptor != DisplayConst.DISP_SD_BLINK)
                {
                    CreateExceptionBadParam(2, "attribute", null);
                }

                int iBeforeSetDescriptor = m_aiDescriptors[descriptor];
                // Only a repeated OFF is skipped. Repeated ON or BLINK is re-sent.
                if (iBeforeSetDescriptor == iSetDescriptor &&
                    iSetDescriptor == DisplayConst.DISP_SD_OFF)
                {
                    return;
                }

                // The command is built from the requested state, so the device receives blink as
                // blink even though the array stores it as ON.
                byte[] abyOutputCommand = m_objCommand.CreateDescriptorCommand(descriptor, iSetDescriptor);
                // The fourth argument is 1 and the third is DISP_SD_ON only for blink. The local
                // name says window number, but the value is a descriptor state passed through to
                // the port control.
                int iWindowNumber = iSetDescriptor;
                if (iWindowNumber == DisplayConst.DISP_SD_BLINK)
                {
                    iWindowNumber = DisplayConst.DISP_SD_ON;
                }
                else
                {
                    iWindowNumber = 0;
                }

                try
                {
                    if (iSetDescriptor == DisplayConst.DISP_SD_OFF)
                    {
                        // OFF goes through SendCommand. ON and BLINK use the four-argument
                        // OutputToDisplay with the value computed above and 1 as the last
                        // argument.
                        SendCommand(abyOutputCommand, 999);
                    }
                    else
                    {
                        m_objDisplayPortControl.OutputToDisplay(abyOutputCommand,
                            999,
                            iWindowNumber, 1);
                    }
                }
                catch (DisplayIOException oDisplayIO)
                {
                    CreateException(oDisplayIO);
                }
                catch (IllegalParameterException e)
                {
                    CreateExceptionProgramError("setDescriptor", e);
                }

                // Blink is stored as ON, so a later refresh or reinitialization re-sends the
                // descriptor lit steadily rather than blinking.
                int iSaveDescriptor = iSetDescriptor;
                if (iSaveDescriptor == DisplayConst.DISP_SD_BLINK)
                {
                    iSaveDescriptor = DisplayConst.DISP_SD_ON;
                }

                m_aiDescriptors[descriptor] = iSaveDescriptor;

            }
        }

        public override void CreateWindow(int viewportRow, int viewportColumn,
            int viewportHeight, int viewportWidth, int windowHeight, int windowWidth)
        {
            lock (this)
            {
                // The no-window marker tells the catch block whether a slot was already chosen.
                // Even a state error from the first check still clears the graphic flag in
                // finally.
                int iCurrentWindowNumber = DisplayConst.DISP_CW_NONE_WINDOW;
                try
                {
                    CheckOpenClaimEnable();
                    CheckCreateWindowParam(viewportRow, viewportColumn,
                        viewportHeight, viewportWidth, windowHeight, windowWidth);

                    // The lowest free slot from 1 upward becomes the new window's number. A full
                    // table throws before any window object is built.
                    iCurrentWindowNumber = SearchCreateWindowNumber();

                    CapWindowStruct objCapWindow = new CapWindowStruct();
                    objCapWindow.SetStartRow(viewportRow);
                    objCapWindow.SetStartColumn(viewportColumn);
                    objCapWindow.SetViewportRows(viewportHeight);
                    objCapWindow.SetViewportColumns(viewportWidth);
                    objCapWindow.SetLogicalRows(windowHeight);
                    objCapWindow.SetLogicalColumns(windowWidth);
                    objCapWindow.SetCapBlinkAttribute(((LineDisplayProperties)m_objProperties).GetCapBlink());
                    objCapWindow.SetCapReverseAttribute(((LineDisplayProperties)m_objProperties).GetCapReverse());
                    objCapWindow.SetWindowNumber(iCurrentWindowNumber);
                    objCapWindow.SetTransparent(m_bTransparent);

                    ByteArray oByteArray = new ByteArray(new byte[0]);
                    // Pending bitmap registrations are downloaded before the first graphic window,
                    // because SubSetBitmap defers them while no graphic window exists.
                    if (m_bNextCreateGraphic && m_bChangeImageRegistry)
                    {
                        oByteArray.Append(GetImageSettingCommand());
                    }

                    // SubCreateWindow creates the text or graphic window chosen by
                    // m_bNextCreateGraphic, stores it in the slot and returns its create command.
                    oByteArray.Append(SubCreateWindow(objCapWindow));
                    // Glyph definitions are re-sent after every window creation, so windows
                    // created later still show custom glyphs.
                    oByteArray.Append(GetGlyphSettingCommand());

                    byte[] abyOutputCommand = oByteArray.GetBytes();
                    // Image download, window creation and glyph definitions go out as one command
                    // with ID 999. If it fails, the catch below removes the new window from the
                    // table.
                    SendCommand(abyOutputCommand, 999);
                    if (m_bNextCreateGraphic)
                    {
                        // The port control is told which window number is graphic and whether that
                        // window is transparent.
                        m_objDisplayPortControl.SetGraphicWindowInfo(iCurrentWindowNumber,
                            m_bTransparent);
                        if (m_bChangeImageRegistry)
                        {
                            if (m_objBaseSetImage != null)
                            {
                                // Registry numbers are updated and the pending flag cleared only
                                // after the download has reached the device together with the
                                // window.
                                m_objBaseSetImage.UpdateNumber();
                            }

                            m_bChangeImageRegistry = false;
                        }

                    }

                    // The new window becomes current and is appended to the refresh order, so its
                    // properties are what the getters report next.
                    ChangeWindowNumber(iCurrentWindowNumber);
                    UpdateWindowNumber(iCurrentWindowNumber, true);

                    // Minimum thread waits are reapplied to every existing window, because the
                    // overridable getters work per window number.
                    SetMinimumWaitValue();

                }
                catch (PosControlException oPosException)
                {
                    // A window object already placed in the table is removed again, so a failed
                    // create leaves the slot free for SearchCreateWindowNumber.
                    if (iCurrentWindowNumber != DisplayConst.DISP_CW_NONE_WINDOW &&
                        m_aobjBaseDisplayWindow[iCurrentWindowNumber] != null)
                    {
                        try
                        {
                            // Cleanup errors are ignored, so the exception that is thrown is the
                            // one from the failed create.
                            m_aobjBaseDisplayWindow[iCurrentWindowNumber].DeleteBaseDisplayWindow();
                        }
                        catch (DisplayWindowException) { }

                        m_aobjBaseDisplayWindow[iCurrentWindowNumber] = null;
                    }

                    throw oPosException;
                }
                finally
                {
                    // The graphic flag applies to one CreateWindow call only, whether it succeeds
                    // or fails.
                    m_bNextCreateGraphic = false;
                }

            }
        }

        public override void DestroyWindow()
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                // The number is read before CheckBaseWindowNumber, which refuses window 0, so it
                // is always a user window below.
                int iCurrentNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
                // The base window cannot be destroyed or given a marquee.
                CheckBaseWindowNumber();
                BaseDisplayWindow objCurrentWindow = GetCurrentDisplayWindow();
                // The type is read before the window is destroyed, because the port's graphic
                // window info is reset afterwards only when a graphic window went away.
                int iCurrentWindowType = objCurrentWindow.GetCurrentWindowType();
                try
                {
                    // DestroyWindow prepares the erase command that is sent next. If the send
                    // fails, the window object stays in its slot and remains current.
                    objCurrentWindow.DestroyWindow();
                }
                catch (DisplayWindowException oDWException)
                {
                    CreateExceptionProgramError("destroyWindow", oDWException);
                }

                byte[] abyOutputCommand = objCurrentWindow.GetOutputCommand();
                try
                {
                    SendCommand(abyOutputCommand, 999);
                }
                catch (PosControlException oPosException)
                {
                    try
                    {
                        objCurrentWindow.SetDisplayThreadSuspend(false);
                    }
                    catch (DisplayWindowException) { }
                    throw oPosException;
                }

                try
                {
                    objCurrentWindow.DeleteBaseDisplayWindow();
                }
                catch (DisplayWindowException) { }

                // The slot is freed and the number removed from the refresh order, so
                // SearchCreateWindowNumber can reuse it and the next initialization no longer
                // replays it.
                m_aobjBaseDisplayWindow[iCurrentNumber] = null;
                UpdateWindowNumber(iCurrentNumber, false);
                // After destroying a window, the current window falls back to the base window 0.
                iCurrentNumber = 0;
                ChangeWindowNumber(iCurrentNumber);
                if (iCurrentWindowType == DisplayServiceConst.DISP_WT_GRAPHIC)
                {
                    m_objDisplayPortControl.SetGraphicWindowInfo(-1, false);
                }

                // Minimum waits are recomputed for the windows that remain.
                SetMinimumWaitValue();

            }
        }

        public override void RefreshWindow(int window)
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                int iDeviceWindows = ((LineDisplayProperties)m_objProperties).GetDeviceWindows();
                // Window numbers 0 to DeviceWindows are accepted, as in the CurrentWindow setter.
                // An empty slot is refused next.
                if (window < 0 || window > iDeviceWindows)
                {
                    CreateExceptionBadParam(0, "window", null);
                }

                BaseDisplayWindow objBaseDisplayWindow = m_aobjBaseDisplayWindow[window];
                if (objBaseDisplayWindow == null)
                {
                    CreateExceptionBadParam(0, "window", null);
                }

                // Only a running marquee in the target window blocks the refresh. Marquee INIT
                // mode does not.
                CheckMarquee(objBaseDisplayWindow, false);
                try
                {
                    // The thread is paused so it does not write while the full window is redrawn.
                    // The finally block resumes it only for teletype windows.
                    objBaseDisplayWindow.SetDisplayThreadSuspend(true);
                }
                catch (DisplayWindowException) { }

                try
                {
                    // RefreshWindow rebuilds the window's full content as its output command. On
                    // failure a teletype thread is resumed before the program error is raised.
                    objBaseDisplayWindow.RefreshWindow();
                }
                catch (DisplayWindowException oDWException)
                {
                    if (objBaseDisplayWindow.IsTeletypeMode())
                    {
                        try
                        {
                            objBaseDisplayWindow.SetDisplayThreadSuspend(false);
                        }
                        catch (DisplayWindowException) { }
                    }

                    CreateExceptionProgramError("refreshWindow", oDWException);
                }

                byte[] abyOutputCommand = objBaseDisplayWindow.GetOutputCommand();
                try
                {
                    try
                    {
                        // The redraw is sent with the refreshed window's own number as the ID, not
                        // the current window's number.
                        SendCommand(abyOutputCommand, window);
                    }
                    catch (PosControlException oPosException)
                    {
                        throw oPosException;
                    }
                }
                finally
                {
                    if (objBaseDisplayWindow.IsTeletypeMode())
                    {
                        try
                        {
                            objBaseDisplayWindow.SetDisplayThreadSuspend(false);
                        }
                        catch (DisplayWindowException) { }
                    }
                }

                // The refreshed window becomes current and moves to the end of the refresh order,
                // so it is replayed last and drawn over the others on the next initialization.
                ChangeWindowNumber(window);
                UpdateWindowNumber(window, true);

            }
        }

        public override void DefineGlyph(int glyphCode, byte[] glyph)
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                if (((LineDisplayProperties)m_objProperties).GetCapCustomGlyph() == false)
                {
                    CreateExceptionCapability(null);
                }

                // The returned glyph object matches the data size. Its data is kept only after the
                // send succeeds and is cleared if the send fails.
                DisplayGlyph objDisplayGlyph = CheckDefineGlyphParam(glyphCode, glyph);

                byte[] abyGlyphCommand = null;
                try
                {
                    // The registry chosen by data size builds the definition command. Its own
                    // glyph errors become Illegal with an extended code, while parameter errors
                    // become program errors.
                    abyGlyphCommand = objDisplayGlyph.GetGlyphCommand(glyphCode, glyph);
                }
                catch (DisplayGlyphException oDGException)
                {
                    throw new PosControlException(oDGException.GetMessage(), ErrorCode.Illegal,
                        3001, oDGException);
                }
                catch (IllegalParameterException e)
                {
                    CreateExceptionProgramError("defineGlyph", e);
                }

                try
                {
                    SendCommand(abyGlyphCommand, 999);
                }
                catch (PosControlException oPosException)
                {
                    objDisplayGlyph.ClearGlyphData();
                    throw oPosException;
                }

                objDisplayGlyph.SaveGlyphData();

            }
        }

        protected override void ReadCharacterAtCursor(ref int charcter)
        {
            lock (this)
            {
                CheckOpenClaimEnable();
                int iCapReadBack = ((LineDisplayProperties)m_objProperties).GetCapReadBack();
                // Read-back must be supported. The character is taken from the current window
                // object, and no command is sent to the device.
                if (iCapReadBack == DisplayConst.DISP_RB_NONE)
                {
                    CreateExceptionCapability(null);
                }

                charcter = GetCurrentDisplayWindow().GetCursorCharacter();
            }
        }

        protected override void DisplayBitmap(string fileName,
            DisplayBitmapWidth width, DisplayBitmapAlignment alignmentX,
            DisplayBitmapAlignment alignmentY)
        {
            lock (this)
            {
                // The enum arguments are passed on as ints. Checks, output and statistics happen
                // in SubDisplayBitmap, just as SetBitmap hands its work to SubSetBitmap.
                SubDisplayBitmap(fileName, (int)width, (int)alignmentX, (int)alignmentY);
            }
        }

        protected override void SetBitmap(int bitmapNumber, string fileName,
            DisplayBitmapWidth width, DisplayBitmapAlignment alignmentX,
            DisplayBitmapAlignment alignmentY)
        {
            lock (this)
            {
                SubSetBitmap(bitmapNumber, fileName, (int)width, (int)alignmentX,
                    (int)alignmentY);
            }
        }

        /// <summary>
        /// Handler for power reports from the port control, registered while the device is enabled
        /// with power notification on. It takes no lock. A changed status updates PowerState and
        /// queues a StatusUpdate event carrying the event power status, which is a value separate
        /// from the stored state.
        /// </summary>
        public virtual void DisplayStatusOccurred(DisplayStatusEvent objDisplayStatusEvent)
        {
            if (objDisplayStatusEvent == null)
            {
                return;
            }

            int iPowerStatus = objDisplayStatusEvent.GetPowerStatus();
            int iEventPowerStatus = objDisplayStatusEvent.GetEventPowerStatus();

            // The last state is not updated while notification is off or the device is disabled,
            // so the first report after re-enabling is compared with the older state.
            if (this.PowerNotify != PowerNotification.Enabled)
            {
                return;
            }

            // On the "false" path the base flag is set before initialization, so reports that
            // arrive while an enable is pending still pass this check.
            if (!base.DeviceEnabled)
            {
                return;
            }


            // A StatusUpdate event is queued only on a change of power state, so repeated reports
            // of the same state are dropped.
            if (m_iPreviousPowerState != iPowerStatus)
            {
                // Each accepted change is also written to the console with its status number.
                Console.WriteLine("Power: {0}", iPowerStatus);
                StatusUpdateEventArgs oUpdateEvent = new StatusUpdateEventArgs(iEventPowerStatus);
                // PowerState is stored before the event is queued, so an application that reads
                // PowerState in its handler sees the new value.
                m_objProperties.SetPowerState(iPowerStatus);
                base.QueueEvent(oUpdateEvent);
            }

            // The last status is stored on every report that passed the checks above, including
            // unchanged reports.
            m_iPreviousPowerState = iPowerStatus;
        }

        /// <summary>
        /// Used on the "false" path while initialization is still pending. It registers the power
        /// handler and asks the port control to check status. On failure the handler is removed,
        /// the flag cleared and a program error thrown, so the final assignment is reached only on
        /// success or when notification is off.
        /// </summary>
        protected virtual void DeviceStatusUpdate()
        {
            //Control to power notify event.
            if (this.PowerNotify == PowerNotification.Enabled)
            {
                if (!m_bStatusUpdateDone)
                {
                    //Register event handler for power supply status.
                    m_objDisplayPortControl.DisplayStatusEvent += new DisplayStatusEventHandler(DisplayStatusOccurred);
                    try
                    {
                        //Power supply status check processing.
                        m_objDisplayPortControl.HandleDisplayPortStatusEvent();
                    }
                    catch (DisplayIOException oIOException)
                    {
                        m_objDisplayPortControl.DisplayStatusEvent
                            -= new DisplayStatusEventHandler(DisplayStatusOccurred);
                        m_bStatusUpdateDone = false;
                        CreateExceptionProgramError("enableDevice", oIOException);
                    }
                }
            }

            // The flag is set even when power notification is off, so a later change of
            // PowerNotify does not register the handler until the device is disabled again.
            m_bStatusUpdateDone = true;
        }

        /// <summary>
        /// Finishes enabling. It applies parked settings, resumes window threads that have work,
        /// marks the base enabled and registers power reporting once. The "true" path calls it
        /// directly, as does a "false"-path enable after initialization. Otherwise
        /// ThreadIntialize_Display calls it later.
        /// </summary>
        internal virtual void EnableDevice()
        {
            // Parked values are applied before any thread resumes, so the threads start with the
            // settings made while the device was disabled.
            RestoreDisableProperties();

            BaseDisplayWindow objBaseDisplayWindow = null;

            for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
            {
                objBaseDisplayWindow = m_aobjBaseDisplayWindow[iCounter];

                if (objBaseDisplayWindow != null)
                {
                    // Only windows in marquee or teletype mode are resumed. The others stay
                    // suspended as DisableDevice left them.
                    if (objBaseDisplayWindow.IsMarqueeMode() || objBaseDisplayWindow.IsTeletypeMode())
                    {
                        try
                        {
                            objBaseDisplayWindow.SetDisplayThreadSuspend(false);
                        }
                        catch (DisplayWindowException) { }
                    }
                }
            }

            base.DeviceEnabled = true;

            //Control to power notify event
            if (this.PowerNotify == PowerNotification.Enabled)
            {
                // On the "false" path DeviceStatusUpdate may already have set the flag, in which
                // case the handler is not added a second time.
                if (!m_bStatusUpdateDone)
                {
                    //Register event handler for power supply status.
                    m_objDisplayPortControl.DisplayStatusEvent += new DisplayStatusEventHandler(DisplayStatusOccurred);
                    // The flag is set before the status check, so the handler is registered once.
                    // On failure it is removed and the flag reset, so the next enable retries.
                    m_bStatusUpdateDone = true;
                    try
                    {
                        //Power supply status check processing.
                        m_objDisplayPortControl.HandleDisplayPortStatusEvent();
                    }
                    catch (DisplayIOException oIOException)
                    {
                        m_objDisplayPortControl.DisplayStatusEvent
                            -= new DisplayStatusEventHandler(DisplayStatusOccurred);
                        m_bStatusUpdateDone = false;
                        CreateExceptionProgramError("enableDevice", oIOException);
                    }
                }
            }
        }

        /// <summary>
        /// For each existing window it applies the parked marquee format, type and wait, in that
        /// order, then flushes teletype text when the wait dropped to zero. A window error becomes
        /// a program error and stops the loop, so later windows keep their old settings.
        /// </summary>
        protected virtual void RestoreDisableProperties()
        {
            BaseDisplayWindow objBaseDisplayWindow = null;

            int iMarqueeFormat = 0;
            int iMarqueeType = 0;
            int iICharWait = 0;
            int iBeforeICharWait = 0;
            int iAttribute = 0;
            byte[] abyOutputCommand = null;

            // Runs before base.DeviceEnabled is set true, so the window setters see the parked
            // values before any thread resumes.
            for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
            {
                objBaseDisplayWindow = m_aobjBaseDisplayWindow[iCounter];

                if (objBaseDisplayWindow != null)
                {
                    iMarqueeFormat = m_aiDisableMarqueeFormat[iCounter];
                    iMarqueeType = m_aiDisableMarqueeType[iCounter];
                    iICharWait = m_aiDisableIChar[iCounter];
                    // The wait before the restore comes from the window itself, which still holds
                    // the value it had when the device was disabled.
                    iBeforeICharWait = objBaseDisplayWindow.GetWindowProperties().
                        GetInterCharacterWait();

                    try
                    {
                        objBaseDisplayWindow.SetMarqueeFormat(iMarqueeFormat);
                        objBaseDisplayWindow.SetMarqueeType(iMarqueeType);
                        objBaseDisplayWindow.SetInterCharacterWait(iICharWait);
                    }
                    catch (Exception e)
                    {
                        CreateExceptionProgramError("restoreDisableProperties", e);
                    }

                    // Same rule as the InterCharacterWait setter: a wait that drops to zero while
                    // disabled flushes the pending teletype text on enable.
                    if (iICharWait == 0 && iBeforeICharWait != 0)
                    {
                        iAttribute = objBaseDisplayWindow.GetAttribute();
                        abyOutputCommand = objBaseDisplayWindow.GetOutputCommand();

                        try
                        {
                            SendCommand(abyOutputCommand, iCounter, iAttribute);
                        }
                        catch (PosControlException oPosException)
                        {
                            throw oPosException;
                        }

                        objBaseDisplayWindow.ClearTeletypeData();

                    }
                }
            }
        }

        /// <summary>
        /// Removes the response and power listeners and sets the power state to unknown. It then
        /// suspends every window thread and parks window settings before the base flag is cleared.
        /// </summary>
        protected virtual void DisableDevice()
        {

            string m_Uposversion = com.privato.upos.CommonProperties.GetUposVersion();
            if (m_Uposversion == "false")
            {
                try
                {
                    // Only the "false" path removes the response listener. A parameter error from
                    // the port control is ignored so that disabling continues.
                    m_objDisplayPortControl.deleteResponseListener();
                }
                catch (IllegalParameterException ) { }
            }

            // A new delegate for the same method and instance equals the registered one, so it is
            // removed. Removing a handler that was never added leaves the event unchanged.
            m_objDisplayPortControl.DisplayStatusEvent -= new DisplayStatusEventHandler(DisplayStatusOccurred);
            m_objProperties.SetPowerState(DisplayServiceConst.DISP_PS_UNKNOWN);

            BaseDisplayWindow objBaseDisplayWindow = null;

            for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
            {
                objBaseDisplayWindow = m_aobjBaseDisplayWindow[iCounter];

                if (objBaseDisplayWindow != null)
                {
                    try
                    {
                        // Suspending all threads stops marquee and teletype output while disabled.
                        // EnableDevice resumes only windows that are in those modes.
                        objBaseDisplayWindow.SetDisplayThreadSuspend(true);
                    }
                    catch (DisplayWindowException) { }
                }
            }

            // A pending request for a graphic window does not survive a disable.
            m_bNextCreateGraphic = false;

            // The values are saved before the device is marked disabled, and the getters switch to
            // the parked arrays once DeviceEnabled is false.
            SaveDisableProperties();

            base.DeviceEnabled = false;
        }

        /// <summary>
        /// Copies each existing window's marquee format, marquee type and inter-character wait into
        /// the parked arrays at the window's number. Empty slots keep whatever the arrays held
        /// before.
        /// </summary>
        protected virtual void SaveDisableProperties()
        {
            BaseDisplayWindow objBaseDisplayWindow = null;

            int iMarqueeFormat = 0;
            int iMarqueeType = 0;
            int iICharWait = 0;

            for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
            {
                objBaseDisplayWindow = m_aobjBaseDisplayWindow[iCounter];

                if (objBaseDisplayWindow != null)
                {
                    iMarqueeFormat = objBaseDisplayWindow.GetWindowProperties().
                        GetMarqueeFormat();
                    iMarqueeType = objBaseDisplayWindow.GetWindowProperties().
                        GetMarqueeType();
                    iICharWait = objBaseDisplayWindow.GetWindowProperties().
                        GetInterCharacterWait();

                    m_aiDisableMarqueeFormat[iCounter] = iMarqueeFormat;
                    m_aiDisableMarqueeType[iCounter] = iMarqueeType;
                    m_aiDisableIChar[iCounter] = iICharWait;
                }
            }
        }

        protected virtual void SubOpenDevice()
        {
            // Settings come first, because every object created below is built from class and
            // assembly names read here.
            ReadServiceSetting();

            // The exception creator must exist before anything that can raise a state or
            // communication error through CreateException.
            m_objExceptionCreator = (BaseUPOSExceptionCreator)CreateInstance(
                m_strXMLExceptionCreatorClassName, m_strXMLExceptionCreatorAssemName);

            m_objCommand = new DisplayServiceCommand();

            // The port control is built before InitializeDisplayService and InitializeProperties,
            // which both call into it.
            InitializeDisplayPortControl();

            InitializeDisplayService();

            // The properties fix DeviceWindows, which sizes the parked arrays here and the window
            // table later.
            InitializeProperties();

            m_objCapEscapeSequenceStruct = CreateCapEscapeStruct();

            InitializeCheckHealth();

            // Descriptor, image and glyph setup each return early when their capability is false,
            // leaving the related field null.
            InitializeDescriptor();

            InitializeSetImage();

            InitializeDisplayGlyph();

            // Empty in this class. It runs after the registries and before the window table
            // exists.
            SpecificDisplayOpen();

            // Windows come last, because the base window needs the window count, class names,
            // escape capabilities, port control and image registry set up above.
            InitializeDisplayWindow();

            try
            {
                string strServiceObjectVersion = m_objXMLDeviceInfo.GetValue(
                    "LineDisplayVersion", "ServiceObjectVersion");
                // The version string is split by fixed positions: the first character is the
                // major, the next three the minor and the rest the build. For example "1014002"
                // gives 1.14.2, and a string shorter than five characters throws, which is
                // reported as a program error.
                base.CommonProperties.ServiceObjectVersion = new Version(
                    int.Parse(strServiceObjectVersion.Substring(0, 1)),
                    int.Parse(strServiceObjectVersion.Substring(1, 3)),
                    int.Parse(strServiceObjectVersion.Substring(4)));

                string strDeviceDescription = m_objEntry.GetStringValue(
                    DisplayConst.SERVICE_ENTRY_DEVICE_DESC);
                // The service description combines the entry's device description with the update
                // year from the XML version section.
                string strUpdatedYear = m_objXMLDeviceInfo.GetValue(
                    "LineDisplayVersion", "UpdatedYear");
                base.CommonProperties.ServiceObjectDescription = m_objServiceHelper.
                    CreateDeviceDescription(strDeviceDescription, strUpdatedYear);
            }
            catch (Exception e)
            {
                // A missing XML value or entry is reported in the same way as a malformed version,
                // and Open then undoes the setup through SubCloseDevice.
                CreateExceptionProgramError("SubOpenDevice", e);
            }

            if (m_iPortType == DisplayConst.DISP_PT_USB)
            {
                // USB ports report the fixed path "USB". Other ports report the port name taken
                // from the port struct.
                base.DevicePath = "USB";
            }
            else
            {
                base.DevicePath = m_strPortName;
            }
        }

        protected virtual void SpecificDisplayOpen()
        {
        }

        protected virtual void ReadServiceSetting()
        {
            try
            {
                // The setting file name is required. Without it, Open reports that no service
                // exists.
                m_strXMLDeviceSettingFileName = m_objEntry.GetStringValue(
                    DisplayConst.SERVICE_ENTRY_SETTING_FILE);
            }
            catch (Exception)
            {
                throw new PosControlException("The information is not described in XML.",
                    ErrorCode.NoService);
            }

            // Defaults are set first because each optional entry below keeps its default when
            // reading it throws.
            m_bXMLSupportStatistics = false;
            m_iXMLConnectionType = DisplayConst.DISP_PC_OEM;
            m_iXMLTwoByteChar = DisplayConst.DISP_UT_LOCAL;
            m_iXMLCharacterMode = DisplayConst.DISP_CM_FIXED;
            m_bXMLGraphicLogicalArea = false;

            try
            {
                m_bXMLSupportStatistics = m_objEntry.GetBooleanValue(
                    DisplayConst.SERVICE_ENTRY_SUPPORT_STATISTICS);
            }
            catch (Exception) { }

            try
            {
                m_iXMLConnectionType = m_objEntry.GetIntValue(
                    DisplayConst.SERVICE_ENTRY_CONNECTION_TYPE);
            }
            catch (Exception) { }

            try
            {
                m_iXMLTwoByteChar = m_objEntry.GetIntValue(
                    DisplayConst.SERVICE_ENTRY_TWO_BYTE_CHAR);
            }
            catch (Exception) { }

            try
            {
                m_iXMLCharacterMode = m_objEntry.GetIntValue(
                    DisplayConst.SERVICE_ENTRY_CHARACTER_MODE);
            }
            catch (Exception) { }

            try
            {
                m_bXMLGraphicLogicalArea = m_objEntry.GetBooleanValue(
                    DisplayConst.SERVICE_ENTRY_GRAPHIC_WINDOW_LOGICAL_AREA);
            }
            catch (Exception) { }

            try
            {
                // The port type entry is required as well. CreateDisplayPortStruct later
                // overwrites the field with the port struct's own value.
                m_iPortType = m_objEntry.GetIntValue(DisplayConst.SERVICE_ENTRY_PORT_TYPE);
            }
            catch (Exception)
            {
                throw new PosControlException("The information is not described in XML.",
                    ErrorCode.NoService);
            }

            // The device section is looked up by DeviceName in the setting file, so the name set
            // in the constructor must match the XML.
            m_objXMLDeviceInfo = GetDeviceInfo(base.CommonProperties.DeviceName,
                m_strXMLDeviceSettingFileName);
            ReadDisplayInstanceName(m_objXMLDeviceInfo);
            // Printer settings are read last, because ReadPrinterSetting depends on the connection
            // and port type read above.
            ReadPrinterSetting();
        }

        /// <summary>
        /// Reads the class names and then the assembly names in two separate blocks. An
        /// XMLParserException stops the remaining reads of that block and raises a program error,
        /// so every name in a block must be present for Open to succeed.
        /// </summary>
        protected virtual void ReadDisplayInstanceName(BaseXMLDeviceInfo objDeviceInfo)
        {
            m_objWindowClassName = new ClassNameStruct();
            string strClassName = "";
            string strAssemName = "";

            try
            {
                m_strXMLStatisticsClassName = objDeviceInfo.GetValue("Common",
                    "Statistics");
                m_strXMLExceptionCreatorClassName = objDeviceInfo.GetValue("PrinterCommon",
                    "UposException");
                m_strXMLBitmapRegistryClassName = objDeviceInfo.GetValue("DisplayImage",
                    "SetImage");
                m_strXMLGlyphRegistryClassName = objDeviceInfo.GetValue("DisplayGlyph",
                    "DisplayGlyph");
                m_strXMLTextWindowClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextWindow");
                m_strXMLGraphicWindowClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicWindow");
                m_strXMLPortClassName = objDeviceInfo.GetValue("DisplayIO",
                    "DisplayPortControl");
                strClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "AnalyzeTextData");
                m_objWindowClassName.SetAnalyzeTextData(strClassName);
                strClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextDisplayData");
                m_objWindowClassName.SetTextDisplayData(strClassName);
                strClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextMarquee");
                m_objWindowClassName.SetTextMarquee(strClassName);
                strClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextTeletype");
                m_objWindowClassName.SetTextTeletype(strClassName);
                strClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicDisplayData");
                m_objWindowClassName.SetGraphicDisplayData(strClassName);
                strClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicMarquee");
                m_objWindowClassName.SetGraphicMarquee(strClassName);
                strClassName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicTeletype");
                m_objWindowClassName.SetGraphicTeletype(strClassName);
                strClassName = objDeviceInfo.GetValue("DisplayImage",
                    "DisplayImage");
                m_objWindowClassName.SetDisplayImage(strClassName);
            }
            catch (XMLParserException e)
            {
                CreateExceptionProgramError("readDisplayInstanceName(Class)", e);
            }

            try
            {
                m_strXMLStatisticsAssemName = objDeviceInfo.GetValue("Common",
                    "StatisticsAssem");
                m_strXMLExceptionCreatorAssemName = objDeviceInfo.GetValue("PrinterCommon",
                    "UposExceptionAssem");
                m_strXMLBitmapRegistryAssemName = objDeviceInfo.GetValue("DisplayImage",
                    "SetImageAssem");
                m_strXMLGlyphRegistryAssemName = objDeviceInfo.GetValue("DisplayGlyph",
                    "DisplayGlyphAssem");
                m_strXMLTextWindowAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextWindowAssem");
                m_strXMLGraphicWindowAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicWindowAssem");
                m_strXMLPortAssemName = objDeviceInfo.GetValue("DisplayIO",
                    "DisplayPortControlAssem");
                strAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "AnalyzeTextDataAssem");
                m_objWindowClassName.SetAnalyzeTextDataAssem(strAssemName);
                strAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextDisplayDataAssem");
                m_objWindowClassName.SetTextDisplayDataAssem(strAssemName);
                strAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextMarqueeAssem");
                m_objWindowClassName.SetTextMarqueeAssem(strAssemName);
                strAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "TextTeletypeAssem");
                m_objWindowClassName.SetTextTeletypeAssem(strAssemName);
                strAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicDisplayDataAssem");
                m_objWindowClassName.SetGraphicDisplayDataAssem(strAssemName);
                strAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicMarqueeAssem");
                m_objWindowClassName.SetGraphicMarqueeAssem(strAssemName);
                strAssemName = objDeviceInfo.GetValue("DisplayWindow",
                    "GraphicTeletypeAssem");
                m_objWindowClassName.SetGraphicTeletypeAssem(strAssemName);
                strAssemName = objDeviceInfo.GetValue("DisplayImage",
                    "DisplayImageAssem");
                m_objWindowClassName.SetDisplayImageAssem(strAssemName);
            }
            catch (XMLParserException e)
            {
                CreateExceptionProgramError("readDisplayInstanceName(Assem)", e);
            }

        }

        protected virtual void ReadPrinterSetting()
        {
            // OEM or OPOS connections and USB ports use no printer pass-through, so no printer
            // settings are read.
            if (m_iXMLConnectionType == DisplayConst.DISP_PC_OEM ||
                m_iXMLConnectionType == DisplayConst.DISP_PC_OPOS ||
                m_iPortType == DisplayConst.DISP_PT_USB)
            {
                return;
            }

            try
            {
                // A missing printer name is ignored, and the field keeps its initial value, which
                // makes the length check below skip the printer block.
                m_strXMLPrinterName = m_objEntry.GetStringValue(
                    DisplayConst.SERVICE_ENTRY_PHYSICAL_PRINTER);
            }
            catch (Exception)
            {

            }

            // Printer settings are read only when a physical printer is named, and its setting
            // file then becomes required.
            if (m_strXMLPrinterName != null && m_strXMLPrinterName.Length != 0)
            {
                try
                {
                    m_strXMLPrinterSettingFileName = m_objEntry.GetStringValue(
                        DisplayConst.SERVICE_ENTRY_PRINTER_SETTING_FILE);
                }
                catch (Exception)
                {
                    throw new PosControlException("The information is not described in XML.",
                        ErrorCode.NoService);
                }

                // Defaults are set before the optional entries, so each missing entry below keeps
                // its default.
                m_iXMLPrinterInitResponseTimeout = DisplayConst.DISP_DAT_INIT_RESPONSE_TIMEOUT;
                m_iXMLPrinterMemorySwitch = DisplayConst.DISP_SW_OFF;
                m_iXMLPrinterInitThreadInterval = DisplayConst.DISP_DAT_INIT_THREAD_TIME;

                try
                {
                    m_iXMLPrinterInitResponseTimeout = m_objEntry.GetIntValue(
                        DisplayConst.SERVICE_ENTRY_INIT_RESPONSE_TIMEOUT);
                }
                catch (Exception) { }

                try
                {
                    m_iXMLPrinterInitThreadInterval = m_objEntry.GetIntValue(
                        DisplayConst.SERVICE_ENTRY_INIT_THREAD_TIME);
                }
                catch (Exception) { }

                try
                {
                    m_iXMLPrinterMemorySwitch = m_objEntry.GetIntValue(
                        DisplayConst.SERVICE_ENTRY_MEMORY_SWITCH);
                }
                catch (Exception) { }

                // The printer's own setting file is parsed, and the printer initializer and
                // response analyzer classes are read from it.
                BaseXMLDeviceInfo oPrinterDeviceInfo = GetDeviceInfo(
                    m_strXMLPrinterName, m_strXMLPrinterSettingFileName);
                ReadPrinterInstanceName(oPrinterDeviceInfo);

            }
        }

        /// <summary>
        /// All four names are read in one block. A parser error for any of them raises a program
        /// error, and names read before it are kept.
        /// </summary>
        protected virtual void ReadPrinterInstanceName(BaseXMLDeviceInfo objDeviceInfo)
        {
            try
            {
                m_strXMLPrinterInitClassName = objDeviceInfo.GetValue("PrinterInitialize",
                    "PrinterInitialization");
                m_strXMLPrinterAnalyzerClassName = objDeviceInfo.GetValue("PrinterIO",
                    "ResponseAnalyzer");
                m_strXMLPrinterInitAssemName = objDeviceInfo.GetValue("PrinterInitialize",
                    "PrinterInitializationAssem");
                m_strXMLPrinterAnalyzerAssemName = objDeviceInfo.GetValue("PrinterIO",
                    "ResponseAnalyzerAssem");
            }
            catch (XMLParserException e)
            {
                CreateExceptionProgramError("readPrinterInstanceName", e);
            }
        }

        /// <summary>
        /// Parses the file, then asks a new parser instance for the named device. Any exception
        /// from either step is reported as NoService with the original attached.
        /// </summary>
        protected virtual BaseXMLDeviceInfo GetDeviceInfo(string strDeviceName,
            string strParserFileName)
        {
            BaseXMLDeviceInfo objXMLDeviceInfo = null;
            try
            {
                XMLParser.ExecuteParser(strParserFileName);
                XMLParser objXMLParser = new XMLParser();
                objXMLDeviceInfo = objXMLParser.GetDeviceInfo(strDeviceName);
            }
            catch (Exception e)
            {
                throw new PosControlException("The information is not described in XML.",
                    ErrorCode.NoService, e);
            }

            return objXMLDeviceInfo;
        }

        /// <summary>
        /// Sets base class defaults: one font, at most 200 columns and 50 rows for text windows,
        /// and no multibyte commands. It is virtual, so a derived class can change these values.
        /// The character size arrays get one entry per font and stay zero here.
        /// </summary>
        protected virtual void InitializeDisplayService()
        {
            m_iSupportFontCount = 1;

            // default value.
            m_iMaxCharacterColumns = 200;
            m_iMaxCharacterRows = 50;
            m_aiCharacterWidth = new int[m_iSupportFontCount];
            m_aiCharacterHeight = new int[m_iSupportFontCount];
            m_bSupportMultibyteCommand = false;
            // Subclasses override these defaults. A single font is assumed unless changed.
            m_objDisplayPortControl.SetSupportZOder(false);
        }

        protected virtual void InitializeProperties()
        {
            InitializePropertyValue();

            int iDeviceWindow = ((LineDisplayProperties)m_objProperties).GetDeviceWindows();
            // One extra slot for the base window 0. With DeviceWindows of 4 the window tables have
            // 5 entries, numbered 0 to 4.
            m_iMaxWindowCount = iDeviceWindow + 1;

            // Both hooks are empty in this class.
            InitializeTwoByte();

            InitializeCharacterMode();

            m_aiDisableMarqueeType = new int[m_iMaxWindowCount];
            m_aiDisableMarqueeFormat = new int[m_iMaxWindowCount];
            m_aiDisableIChar = new int[m_iMaxWindowCount];

        }

        /// <summary>
        /// Resets the property store, then takes the statistics capabilities from the XML flag and
        /// power reporting from the port control. It must therefore run after
        /// InitializeDisplayPortControl.
        /// </summary>
        protected virtual void InitializePropertyValue()
        {
            ((LineDisplayProperties)m_objProperties).Reset();

            // Statistics can be acquired or not is set.
            m_objProperties.SetCapStatisticsReporting(m_bXMLSupportStatistics);

            //Statistics information updating possibility is set.
            m_objProperties.SetCapUpdateStatistics(m_bXMLSupportStatistics);

            int iCapPowerReporting = m_objDisplayPortControl.GetCapPowerReporting();
            m_objProperties.SetCapPowerReporting(iCapPowerReporting);
        }

        /// <summary>
        /// Declares interactive health check support and configures the helper's dialog title,
        /// prompt and mode.
        /// </summary>
        protected virtual void InitializeCheckHealth()
        {
            // Set the HCheck.
            m_objServiceHelper.SetSupportCheckHealth(DisplayConst.CHECK_HEALTH_INTERACTIVE);
            m_objServiceHelper.ConfigCheckHealthDialog("LineDisplay Service",
                "Click [Display] Button", true, DisplayConst.CHECK_HEALTH_TITLE_DISPLAY);
        }

        protected virtual void InitializeDisplayWindow()
        {
            int iDeviceWindow = ((LineDisplayProperties)m_objProperties).GetDeviceWindows();
            m_aobjBaseDisplayWindow = new BaseDisplayWindow[m_iMaxWindowCount];
            m_aiWindowNumber = new int[m_iMaxWindowCount];
            // -1 marks an empty place in the window order list.
            for (int iCounter = 0; iCounter < m_aiWindowNumber.Length; iCounter++)
            {
                m_aiWindowNumber[iCounter] = -1;
            }

            // The base window's create command is discarded here. The base window reaches the
            // device through GetRefreshCommand when the initialize command is sent at claim.
            CreateBaseWindow();
            // The base window is first in the order and current from the start.
            UpdateWindowNumber(0, true);
            ChangeWindowNumber(0);
            SetMinimumWaitValue();
        }

        protected virtual void InitializeDisplayPortControl()
        {
            // The port struct is built from the service entry first. This also sets m_iPortType
            // and m_strPortName.
            DisplayPortStruct objDisplayPort = CreateDisplayPortStruct();
            m_objDisplayPortControl = (DisplayPortControl)CreateInstance(
                m_strXMLPortClassName, m_strXMLPortAssemName);
            try
            {
                // Initialization errors from the port control map through CreateException, so Open
                // fails with the matching POS code and undoes its setup.
                m_objDisplayPortControl.InitializeInstance(objDisplayPort);
            }
            catch (DisplayIOException oIOException)
            {
                CreateException(oIOException);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("initializeDisplayPortControl", e);
            }
        }

        protected virtual void InitializeDisplayGlyph()
        {
            bool bCustomGlyph = ((LineDisplayProperties)m_objProperties).GetCapCustomGlyph();
            if (bCustomGlyph == false)
            {
                return;
            }

            DisplayGlyph objDisplayGlyph = null;
            // One registry per font is created from the same class, each with that font's glyph
            // width, height and maximum count.
            m_aobjDisplayGlyph = new DisplayGlyph[m_iSupportFontCount];
            int[] aiGlyphWidth = GetGlyphWidthSize();
            int[] aiGlyphHeight = GetGlyphHeightSize();
            int[] aiMaxGlyphCount = GetMaxGlyphCount();

            for (int iCounter = 0; iCounter < m_iSupportFontCount; iCounter++)
            {
                objDisplayGlyph = (DisplayGlyph)CreateInstance(
                    m_strXMLGlyphRegistryClassName, m_strXMLGlyphRegistryAssemName);
                objDisplayGlyph.InitializeInstance(aiGlyphWidth[iCounter],
                    aiGlyphHeight[iCounter], aiMaxGlyphCount[iCounter]);
                m_aobjDisplayGlyph[iCounter] = objDisplayGlyph;
            }
        }

        protected virtual void InitializeSetImage()
        {
            bool bSupportBitmap = ((LineDisplayProperties)m_objProperties).GetCapBitmap();
            if (bSupportBitmap == false)
            {
                return;
            }

            m_objBaseSetImage = (BaseSetImage)CreateInstance(
                m_strXMLBitmapRegistryClassName, m_strXMLBitmapRegistryAssemName);
            // The registry takes its own settings from the display's XML device section.
            m_objBaseSetImage.InitInstance(m_objXMLDeviceInfo);
        }

        /// <summary>
        /// Used at open and by ClearDescriptors. Without descriptor capability it returns early and
        /// leaves the array as it was. Otherwise every descriptor starts OFF; DeviceDescriptors of
        /// 4, for example, gives four OFF entries.
        /// </summary>
        protected virtual void InitializeDescriptor()
        {
            int iDeviceDescriptors = ((LineDisplayProperties)m_objProperties).GetDeviceDescriptors();
            bool bCapDescriptor = ((LineDisplayProperties)m_objProperties).GetCapDescriptors();
            if (bCapDescriptor == false)
            {
                return;
            }

            m_aiDescriptors = new int[iDeviceDescriptors];
            for (int iCounter = 0; iCounter < m_aiDescriptors.Length; iCounter++)
            {
                m_aiDescriptors[iCounter] = DisplayServiceConst.DISP_SD_OFF;
            }
        }

        protected virtual void InitializeTwoByte()
        {
        }
        protected virtual void InitializeCharacterMode()
        {
        }

        protected virtual DisplayPortStruct CreateDisplayPortStruct()
        {
            DisplayPortStruct objDisplayPort = new DisplayPortStruct();

            PortInitStruct objPortInitStruct = null;
            try
            {
                // Any error while building the IO struct from the entry is reported as NoService,
                // because the port cannot be set up without it.
                objPortInitStruct = CommHelper.GetIoStruct(m_objEntry);
            }
            catch (Exception)
            {
                throw new PosControlException("The information is not described in XML.",
                    ErrorCode.NoService);
            }

            objDisplayPort.SetPortInitStruct(objPortInitStruct);

            int iPortType = objPortInitStruct.GetPortType();
            objDisplayPort.SetPortType(iPortType);
            m_iPortType = iPortType;

            m_strPortName = objPortInitStruct.GetPortName();

            // The flow type is derived from the port settings by CommHelper and passed on to the
            // port control.
            int iFlowType = CommHelper.GetFlowType(objPortInitStruct);
            objDisplayPort.SetFlowType(iFlowType);

            objDisplayPort.SetConnectType(m_iXMLConnectionType);

            objDisplayPort.SetSupportStatistics(m_bXMLSupportStatistics);

            // Printer settings are added only when ReadPrinterSetting found a printer name.
            // Otherwise the struct keeps its defaults for them.
            if (m_strXMLPrinterName != null && m_strXMLPrinterName.Length != 0)
            {
                objDisplayPort.SetPOSPrinterName(m_strXMLPrinterName);
                objDisplayPort.SetPrinterMemorySwitch(m_iXMLPrinterMemorySwitch);
                objDisplayPort.SetPrinterInitResponseTimeout(m_iXMLPrinterInitResponseTimeout);
                objDisplayPort.SetPrinterInitThreadInterval(m_iXMLPrinterInitThreadInterval);
                objDisplayPort.SetPrinterAnalyzerClassName(m_strXMLPrinterAnalyzerClassName);
                objDisplayPort.SetPrinterAnalyzerAssemName(m_strXMLPrinterAnalyzerAssemName);
                objDisplayPort.SetPrinterInitClassName(m_strXMLPrinterInitClassName);
                objDisplayPort.SetPrinterInitAssemName(m_strXMLPrinterInitAssemName);
            }

            return objDisplayPort;
        }

        /// <summary>
        /// Only index 0 is filled, from the GlyphWidth property. Further entries stay 0 unless a
        /// derived class overrides this together with m_iSupportFontCount.
        /// </summary>
        protected virtual int[] GetGlyphWidthSize()
        {
            int[] aiGlyphWidth = new int[m_iSupportFontCount];

            int iGlyphWidth = ((LineDisplayProperties)m_objProperties).GetGlyphWidth();
            aiGlyphWidth[0] = iGlyphWidth;

            return aiGlyphWidth;
        }

        /// <summary>
        /// Height counterpart of GetGlyphWidthSize. It also fills only index 0, from the
        /// GlyphHeight property.
        /// </summary>
        protected virtual int[] GetGlyphHeightSize()
        {
            int[] aiGlyphHeight = new int[m_iSupportFontCount];

            int iGlyphHeight = ((LineDisplayProperties)m_objProperties).GetGlyphHeight();
            aiGlyphHeight[0] = iGlyphHeight;

            return aiGlyphHeight;
        }

        /// <summary>
        /// Index 0 gets the graphic glyph maximum constant, and other entries stay 0.
        /// </summary>
        protected virtual int[] GetMaxGlyphCount()
        {
            int[] aiMaxGlyphCount = new int[m_iSupportFontCount];

            aiMaxGlyphCount[0] = DisplayConst.DISP_GL_GRAPHIC_MAX_COUNT;

            return aiMaxGlyphCount;
        }

        protected virtual void SubCloseDevice()
        {
            // Windows are torn down before the port closes, because their threads may still write
            // to it.
            FinalizeDisplayWindow();

            // Glyph, image and descriptor state are dropped next, and the port is finalized only
            // after the windows no longer use it.
            FinalizeDisplayGlyph();

            FinalizeSetImage();

            FinalizeDescriptor();

            FinalizeDisplayPortControl();

            // Empty in this class. It runs after the port is finalized and before the remaining
            // service references are dropped.
            SpecificDisplayClose();

            FinalizeDisplayService();

            m_objExceptionCreator = null;

            // The base is closed last. Open relies on this to close the base after a failed
            // SubOpenDevice.
            base.Close();
        }

        protected virtual void SpecificDisplayClose()
        {
        }

        /// <summary>
        /// Drops the parsed settings, the command builder and the per-window arrays, so the next
        /// Open builds them again from scratch.
        /// </summary>
        protected virtual void FinalizeDisplayService()
        {
            m_objXMLDeviceInfo = null;

            m_objCapEscapeSequenceStruct = null;

            m_objWindowClassName = null;

            m_aiCharacterWidth = null;

            m_aiCharacterHeight = null;

            m_aiDisableMarqueeType = null;
            m_aiDisableMarqueeFormat = null;
            m_aiDisableIChar = null;

            m_objCommand = null;
        }

        protected virtual void FinalizeDisplayPortControl()
        {
            if (m_objDisplayPortControl != null)
            {
                try
                {
                    // Finalization errors are ignored so that closing always completes.
                    m_objDisplayPortControl.FinalizeInstance();
                }
                catch (DisplayIOException) { }

                m_objDisplayPortControl = null;
            }
        }

        protected virtual void FinalizeDisplayGlyph()
        {
            if (m_aobjDisplayGlyph != null)
            {
                int iLength = m_aobjDisplayGlyph.Length;
                DisplayGlyph instance = null;

                for (int iCounter = 0; iCounter < iLength; iCounter++)
                {
                    instance = m_aobjDisplayGlyph[iCounter];
                    if (m_aobjDisplayGlyph[iCounter] != null)
                    {
                        instance.DeleteInstance();
                        m_aobjDisplayGlyph[iCounter] = null;
                    }
                }

                m_aobjDisplayGlyph = null;
            }
        }

        protected virtual void FinalizeSetImage()
        {
            if (m_objBaseSetImage != null)
            {
                m_objBaseSetImage.DestroyInstance();
                m_objBaseSetImage = null;
            }
        }

        protected virtual void FinalizeDescriptor()
        {
            m_aiDescriptors = null;
        }

        protected virtual void FinalizeDisplayWindow()
        {
            if (m_aobjBaseDisplayWindow != null)
            {
                BaseDisplayWindow objBaseDisplayWindow = null;

                // Each window is destroyed and then deleted. Errors are ignored, and the slot is
                // cleared either way.
                for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
                {
                    objBaseDisplayWindow = m_aobjBaseDisplayWindow[iCounter];
                    if (objBaseDisplayWindow != null)
                    {
                        try
                        {
                            objBaseDisplayWindow.DestroyWindow();
                            objBaseDisplayWindow.DeleteBaseDisplayWindow();
                        }
                        catch (DisplayWindowException) { }

                        m_aobjBaseDisplayWindow[iCounter] = null;
                    }
                }

                m_aobjBaseDisplayWindow = null;
            }
            // The order list is dropped even when the window table was never built.
            m_aiWindowNumber = null;
        }

        protected virtual void SubClaimDevice(int iTimeout)
        {
            // The port is opened first. A failure there raises the claim error count and aborts
            // the claim before any initialization.
            PortOpen();

            string m_Uposversion = com.privato.upos.CommonProperties.GetUposVersion();
            if (m_Uposversion == "false")
            {
                // Without a printer initializer, a background thread performs the initialization.
                // It is created suspended and stopped on Release.
                if (m_objDisplayPortControl.m_objPrinterInit == null)
                {
                    m_InitThread = new DisplayIntializationThread();
                    m_InitThread.SetSleepTime(m_lThreadSleepTime);
                    m_InitThread.Start(this);
                    m_InitThread.SuspendThread();
                }

            }

            if (m_Uposversion == "true")
            {
                // On the "true" path the initialize command is sent now, during claim. On the
                // "false" path it is sent later when the enable completes.
                SendInitializeCommand();
            }
            

            // Statistics are set up only after the port and initialization succeeded. Failures
            // counted in earlier claims are recorded at that point.
            InitializeStatistics();
        }

        protected virtual void SpecificDisplayClaim(int iTimeout)
        {
        }

        protected virtual void PortOpen()
        {
            try
            {
                m_objDisplayPortControl.OpenPort(m_objEntry);
            }
            catch (DisplayIOException oIOException)
            {
                // The counter is raised before CreateException throws, so the failure is counted
                // even though the claim aborts.
                m_iClaimErrorCount++;
                CreateException(oIOException);
            }
            catch (IllegalParameterException e)
            {
                m_iClaimErrorCount++;
                CreateExceptionProgramError("portOpen", e);
            }
        }

        internal virtual void SendInitializeCommand()
        {
            // Order matters: initialize first, then glyph and image downloads, then windows and
            // descriptors redrawn, so the device is rebuilt from the saved state after a claim.
            ByteArray oByteArray = new ByteArray(new byte[0]);
            // GetInitializeCommand returns no bytes in this class, so the base service sends only
            // the settings and the refresh data.
            oByteArray.Append(GetInitializeCommand());
            oByteArray.Append(GetSettingCommand());
            oByteArray.Append(GetRefreshCommand());

            try
            {
                int iStatus = 0;
                iStatus |= DisplayConst.DIO_STATUS_EVENT_NOTIFY_ON;
                // The flags are combined with OR, so event notification and the display
                // initialization mark travel in one option value.
                iStatus |= DisplayConst.DIO_COMMAND_INITIALIZE_DISPLAY;
                m_objDisplayPortControl.OutputToDisplay(oByteArray.GetBytes(),
                    999,
                    0, iStatus);
            }
            catch (DisplayIOException oIOException)
            {
                m_iClaimErrorCount++;
                CreateException(oIOException);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("sendInitializeCommand", e);
            }

            if (m_objBaseSetImage != null)
            {
                // Registry numbers are updated after the image download that was included in the
                // settings part of the command.
                m_objBaseSetImage.UpdateNumber();
            }
        }

        internal virtual void InitializeStatistics()
        {
            bool bCapStatistics = m_objProperties.GetCapStatisticsReporting();
            bool bCapUpdate = m_objProperties.GetCapUpdateStatistics();

            // Without statistics capability no statistics instance is created. DeleteStatistics
            // still runs on release.
            if (bCapStatistics == false)
            {
                return;
            }

            m_objServiceHelper.SetCapability(bCapStatistics, bCapUpdate);
            // The statistics data is set up from the XML class and assembly names, the port type
            // and the device name.
            m_objServiceHelper.CreateDataStruct(m_strXMLStatisticsClassName,
                m_strXMLStatisticsAssemName,
                "", "", m_iPortType, base.CommonProperties.DeviceName);
            m_objServiceHelper.CreateStatisticsInstance(null);
            // Claim failures counted before statistics existed are recorded now and the counter
            // restarted.
            m_objServiceHelper.CountData(1012, m_iClaimErrorCount);
            m_iClaimErrorCount = 0;
        }

        /// <summary>
        /// Returns no bytes in this class. It is virtual so that a derived class can supply the
        /// device's own initialize sequence.
        /// </summary>
        protected virtual byte[] GetInitializeCommand()
        {
            return new byte[0];
        }

        /// <summary>
        /// Glyph definitions come before image downloads in the combined command.
        /// </summary>
        protected virtual byte[] GetSettingCommand()
        {
            ByteArray oByteArray = new ByteArray(new byte[0]);
            oByteArray.Append(GetGlyphSettingCommand());
            oByteArray.Append(GetImageSettingCommand());
            return oByteArray.GetBytes();
        }

        /// <summary>
        /// Builds a replay of the whole screen. For each window in refresh order it adds the create
        /// command and glyph definitions, then the refreshed content. At the end it adds a command
        /// for every descriptor that is not OFF.
        /// </summary>
        protected virtual byte[] GetRefreshCommand()
        {
            ByteArray oByteArray = new ByteArray(new byte[0]);
            if (m_aobjBaseDisplayWindow != null && m_aobjBaseDisplayWindow.Length != 0)
            {
                BaseDisplayWindow instance = null;
                byte[] abyWindowData = null;
                byte[] abyWindowSetting = null;
                int iCurrentNumber = 0;

                for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
                {
                    // The list is packed, so the first -1 marks the end and no later entry can be
                    // a live window.
                    iCurrentNumber = m_aiWindowNumber[iCounter];
                    if (iCurrentNumber == -1)
                    {
                        break;
                    }

                    instance = m_aobjBaseDisplayWindow[iCurrentNumber];

                    if (instance != null)
                    {
                        abyWindowSetting = instance.GetCreateWindowCommand();
                        // An empty create command adds neither itself nor the glyph block that
                        // would follow it.
                        if (abyWindowSetting.Length != 0)
                        {
                            oByteArray.Append(abyWindowSetting);
                            oByteArray.Append(GetGlyphSettingCommand());
                        }

                        try
                        {
                            // RefreshWindow fills the window's output command with its full
                            // content, which is appended after the create command.
                            instance.RefreshWindow();
                            abyWindowData = instance.GetOutputCommand();
                            oByteArray.Append(abyWindowData);
                        }
                        catch (DisplayWindowException oDWException)
                        {
                            CreateExceptionProgramError("getRefreshCommand", oDWException);
                        }
                    }
                }
            }

            if (m_aiDescriptors != null && m_aiDescriptors.Length != 0)
            {
                ByteArray oDescriptorSettingCommand = new ByteArray(new byte[0]);
                int iDescriptor = DisplayServiceConst.DISP_SD_OFF;

                for (int iCounter = 0; iCounter < m_aiDescriptors.Length; iCounter++)
                {
                    if (m_aiDescriptors[iCounter] != DisplayServiceConst.DISP_SD_OFF)
                    {
                        iDescriptor = m_aiDescriptors[iCounter];
                        oDescriptorSettingCommand.Append(m_objCommand.CreateDescriptorCommand(
                            iCounter, iDescriptor));
                    }
                }

                oByteArray.Append(oDescriptorSettingCommand.GetBytes());
            }

            return oByteArray.GetBytes();
        }

        protected virtual byte[] GetGlyphSettingCommand()
        {
            ByteArray oByteArray = new ByteArray(new byte[0]);
            if (m_aobjDisplayGlyph != null && m_aobjDisplayGlyph.Length != 0)
            {
                // The glyph-on command comes before all definitions.
                oByteArray.Append(m_objCommand.GetGlyphOnCommand());

                int iLength = m_aobjDisplayGlyph.Length;
                DisplayGlyph instance = null;

                for (int iCounter = 0; iCounter < iLength; iCounter++)
                {
                    instance = m_aobjDisplayGlyph[iCounter];
                    try
                    {
                        // Each font's registry returns the command for all its saved glyphs. An
                        // error becomes a program error and aborts the whole build.
                        oByteArray.Append(instance.GetAllGlyphDataCommand());
                    }
                    catch (DisplayGlyphException oDGException)
                    {
                        CreateExceptionProgramError("getGlyphSettingCommand", oDGException);
                    }
                }
            }

            return oByteArray.GetBytes();
        }

        protected virtual byte[] GetImageSettingCommand()
        {
            byte[] abyCommand = new byte[0];
            if (m_objBaseSetImage != null)
            {
                abyCommand = m_objBaseSetImage.GetDownloadCommand();
            }

            return abyCommand;
        }

        /// <summary>
        /// Releases in roughly the reverse order of claim: subclass hook, then statistics, then the
        /// port.
        /// </summary>
        protected virtual void SubReleaseDevice()
        {
            SpecificDisplayRelease();
            DeleteStatistics();
            PortClose();
        }

        protected virtual void SpecificDisplayRelease()
        {
        }

        protected virtual void PortClose()
        {
            try
            {
                // Close errors are ignored, so Release and a failed Claim always finish their
                // cleanup.
                m_objDisplayPortControl.ClosePort();
            }
            catch (DisplayIOException) { }
        }

        protected virtual void DeleteStatistics()
        {
            // Statistics are saved before the instance is deleted, so counts survive release.
            m_objServiceHelper.SaveStatisticsData(true);
            m_objServiceHelper.DeleteStatisticsInstance();
        }

        protected virtual void DoDirectIOOutput(object objObject)
        {
            // Only a byte array is accepted, and it is sent unchanged with ID 999 and window 0.
            if ((objObject == null) || !(objObject is byte[]))
            {
                this.CreateExceptionBadParam(3, "obj", null);
            }

            byte[] data = (byte[])objObject;

            try
            {
                // The option is built by adding to zero, so it holds just the notify-off flag.
                int option = 0;
                // Direct output is sent with status notification off, so raw user bytes do not
                // produce status events.
                option += DisplayConst.DIO_STATUS_EVENT_NOTIFY_OFF;
                m_objDisplayPortControl.OutputToDisplay(data,
                    999, 0, option);
            }
            catch (DisplayIOException oIOException)
            {
                CreateException(oIOException);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("doDirectIOOutput", e);
            }
        }

        /// <summary>
        /// Fails with Busy when any existing window is in marquee or teletype mode. If every window
        /// is in neither mode, the check passes.
        /// </summary>
        public virtual void CheckExtendInteractive()
        {
            BaseDisplayWindow objBaseDisplayWindow = null;

            for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
            {
                objBaseDisplayWindow = m_aobjBaseDisplayWindow[iCounter];

                if (objBaseDisplayWindow != null)
                {
                    if (objBaseDisplayWindow.IsMarqueeMode() || objBaseDisplayWindow.IsTeletypeMode())
                    {
                        throw new PosControlException("All the windows are not in the immediate mode.",
                            ErrorCode.Busy);
                    }
                }
            }
        }

        protected virtual void CheckCharacterSetParam(int iCharacterSet)
        {
            // Linear search of the supported list. For example, with the list [10, 20] the value
            // 30 is refused and 20 is accepted.
            int[] aiCharacterSetList = ((LineDisplayProperties)m_objProperties).GetCharacterSetList();
            bool bCorrectSet = false;
            int iSetValue = 0;

            for (int iCounter = 0; iCounter < aiCharacterSetList.Length; iCounter++)
            {
                iSetValue = aiCharacterSetList[iCounter];
                if (iCharacterSet == iSetValue)
                {
                    bCorrectSet = true;
                    break;
                }
            }

            if (!bCorrectSet)
            {
                this.CreateExceptionBadParam(0, "characterSet", null);
            }
        }

        /// <summary>
        /// Validates a cursor type against the capability bits. A NONE capability refuses every
        /// request, even DISP_CT_NONE. A DANMEN request needs the DANMEN capability and the bit
        /// tested with &amp; 1, while a plain request needs that bit clear. What remains must equal
        /// one listed shape whose capability bit is set, or NONE, so a combination of two shapes
        /// matches no case and is a bad parameter.
        /// </summary>
        protected virtual void CheckCursorTypeParam(int iCursorType)
        {
            int iCapCursorType = ((LineDisplayProperties)m_objProperties).GetCapCursorType();
            if (iCapCursorType == DisplayConst.DISP_CCT_NONE)
            {
                CreateExceptionCapability(null);
            }

            int iCheckCursorValue = iCursorType;
            if ((iCursorType & DisplayConst.DISP_CT_DANMEN) != 0)
            {
                if ((iCapCursorType & DisplayConst.DISP_CCT_DANMEN) == 0)
                {
                    CreateExceptionCapability(null);
                }
                else
                {
                    // Bit 1 of the capability marks a fixed cursor. In that case a plain
                    // (non-DANMEN) cursor type is not allowed, and DANMEN types require that bit.
                    if ((iCapCursorType & 1) == 0)
                    {
                        CreateExceptionCapability(null);
                    }

                    // After removing the DANMEN bit, a real cursor shape must remain. DANMEN alone
                    // is rejected.
                    iCheckCursorValue &= ~DisplayConst.DISP_CT_DANMEN;
                    if (iCheckCursorValue == 0)
                    {
                        CreateExceptionBadParam(0, "cursorType", null);
                    }

                }
            }
            else
            {
                if ((iCapCursorType & 1) != 0)
                {
                    CreateExceptionCapability(null);
                }
            }

            // Once the earlier checks have passed, NONE needs no capability bit.
            switch (iCheckCursorValue)
            {
                case DisplayConst.DISP_CT_UNDERLINE:
                    if ((iCapCursorType & DisplayConst.DISP_CCT_UNDERLINE) == 0)
                    {
                        CreateExceptionCapability(null);
                    }
                    break;
                case DisplayConst.DISP_CT_HALFBLOCK:
                    if ((iCapCursorType & DisplayConst.DISP_CCT_HALFBLOCK) == 0)
                    {
                        CreateExceptionCapability(null);
                    }
                    break;
                case DisplayConst.DISP_CT_ALTUNDERLINE:
                    if ((iCapCursorType & DisplayConst.DISP_CCT_ALTUNDERLINE) == 0)
                    {
                        CreateExceptionCapability(null);
                    }
                    break;
                case DisplayConst.DISP_CT_ALTHALFBLOCK:
                    if ((iCapCursorType & DisplayConst.DISP_CCT_ALTHALFBLOCK) == 0)
                    {
                        CreateExceptionCapability(null);
                    }
                    break;
                case DisplayConst.DISP_CT_BLOCK:
                    if ((iCapCursorType & DisplayConst.DISP_CCT_BLOCK) == 0)
                    {
                        CreateExceptionCapability(null);
                    }
                    break;
                case DisplayConst.DISP_CT_NONE:
                    break;
                default:
                    CreateExceptionBadParam(0, "cursorType", null);
                    break;
            }
        }

        protected virtual void CheckMarqueeFormatParam(int iMarqueeFormat)
        {
            BaseDisplayWindow objCurrentWindow = GetCurrentDisplayWindow();
            switch (iMarqueeFormat)
            {
                case DisplayServiceConst.DISP_MF_PLAIN:
                    CheckMarqueeDirection(DisplayConst.DISP_MD_CHARACTER, objCurrentWindow);
                    break;
                case DisplayServiceConst.DISP_MF_WALK:
                    CheckMarqueeDirection(DisplayConst.DISP_MD_CHARACTER, objCurrentWindow);
                    break;
                default:
                    CreateExceptionBadParam(0, "marqueeFormat", null);
                    break;
            }
        }

        /// <summary>
        /// Left and right justification need horizontal marquee support and extra columns. Up and
        /// down need extra rows, and vertical support only in text windows. INIT needs character
        /// marquee, and NONE is always accepted.
        /// </summary>
        protected virtual void CheckMarqueeTypeParam(int iMarqueeType)
        {
            BaseDisplayWindow objCurrentWindow = GetCurrentDisplayWindow();
            switch (iMarqueeType)
            {
                case DisplayServiceConst.DISP_MT_LEFT_JUSTIFICATION:
                    CheckMarqueeDirection(DisplayConst.DISP_MD_COLUMN, objCurrentWindow);
                    break;

                case DisplayServiceConst.DISP_MT_RIGHT_JUSTIFICATION:
                    CheckMarqueeDirection(DisplayConst.DISP_MD_COLUMN, objCurrentWindow);
                    break;

                case DisplayServiceConst.DISP_MT_UP:
                    CheckMarqueeDirection(DisplayConst.DISP_MD_ROW, objCurrentWindow);
                    break;

                case DisplayServiceConst.DISP_MT_DOWN:
                    CheckMarqueeDirection(DisplayConst.DISP_MD_ROW, objCurrentWindow);
                    break;

                case DisplayServiceConst.DISP_MT_INIT:
                    CheckMarqueeDirection(DisplayConst.DISP_MD_CHARACTER, objCurrentWindow);
                    break;

                case DisplayServiceConst.DISP_MT_NONE:
                    break;

                default:
                    CreateExceptionBadParam(0, "marqueeType", null);
                    break;
            }
        }

        protected virtual void CheckCreateWindowParam(int iViewportRow, int iViewportColumn,
            int iViewportHeight, int iViewportWidth, int iWindowHeight, int iWindowWidth)
        {
            int iPrintMaximumY = 0;
            int iPrintMaximumX = 0;
            int iWindowMaximumHeight = 0;
            int iWindowMaximumWidth = 0;

            // Graphic windows are measured against MaximumX, MaximumY and the graphic size limits.
            // Text windows are measured against device rows and columns and the character limits.
            if (m_bNextCreateGraphic)
            {
                iPrintMaximumY = ((LineDisplayProperties)m_objProperties).GetMaximumY();
                iPrintMaximumX = ((LineDisplayProperties)m_objProperties).GetMaximumX();
                iWindowMaximumHeight = m_iMaxGraphicRows;
                iWindowMaximumWidth = m_iMaxGraphicColumns;
            }
            else
            {
                iPrintMaximumY = ((LineDisplayProperties)m_objProperties).GetDeviceRows();
                iPrintMaximumX = ((LineDisplayProperties)m_objProperties).GetDeviceColumns();
                iWindowMaximumHeight = m_iMaxCharacterRows;
                iWindowMaximumWidth = m_iMaxCharacterColumns;
            }

            // For example, on a text device with 2 rows and 20 columns the viewport row must be 0
            // or 1 and the column 0 to 19.
            if (iViewportRow < 0 || iViewportRow > iPrintMaximumY - 1)
            {
                CreateExceptionBadParam(1, "viewportRow", null);
            }

            if (iViewportColumn < 0 || iViewportColumn > iPrintMaximumX - 1)
            {
                CreateExceptionBadParam(2, "viewportColumn", null);
            }

            // Viewport height plus start row must fit the device. For example, on 2 rows, starting
            // at row 1 allows a height of 1 only.
            if (((iViewportHeight <= 0) || ((iViewportHeight + iViewportRow) > iPrintMaximumY)))
            {
                CreateExceptionBadParam(3, "viewportHeight", null);
            }

            // With 20 columns, a viewport starting at column 5 may be at most 15 wide, because 16
            // plus 5 exceeds 20.
            if (((iViewportWidth <= 0) || ((iViewportWidth + iViewportColumn) > iPrintMaximumX)))
            {
                CreateExceptionBadParam(4, "viewportWidth", null);
            }

            // The logical window must be at least as large as the viewport and at most the limit.
            // A text viewport height of 2, for example, allows window heights from 2 up to
            // m_iMaxCharacterRows.
            if (iWindowHeight < iViewportHeight || iWindowHeight > iWindowMaximumHeight)
            {
                CreateExceptionBadParam(5, "windowHeight", null);
            }

            if (iWindowWidth < iViewportWidth || iWindowWidth > iWindowMaximumWidth)
            {
                CreateExceptionBadParam(6, "windowWidth", null);
            }

            // Without a graphic logical area, graphic windows must be exactly the viewport size,
            // so no marquee scrolling area exists.
            if (m_bNextCreateGraphic && !m_bXMLGraphicLogicalArea)
            {
                if (iWindowHeight > iViewportHeight)
                {
                    CreateExceptionBadParam(5, "windowHeight", null);
                }

                if (iWindowWidth > iViewportWidth)
                {
                    CreateExceptionBadParam(6, "windowWidth", null);
                }
            }

            // A window larger than its viewport in both directions is rejected, so scrolling is
            // possible along one axis only.
            if (((iWindowHeight > iViewportHeight) && (iWindowWidth > iViewportWidth)))
            {
                CreateExceptionBadParam(5, "windowHeight", null);
            }

        }

        protected virtual void CheckDisplayTextAtParam(int iRow, int iColumn, string strData, int iAttribute)
        {
            // Positions are checked against the current window's Rows and Columns from the service
            // properties, not against the device size.
            if (iRow < 0 || iRow >= ((LineDisplayProperties)m_objProperties).GetRows())
            {
                CreateExceptionBadParam(-1, "row", null);
            }

            // The column may equal Columns, matching the CursorColumn setter.
            if (iColumn < 0 || iColumn > ((LineDisplayProperties)m_objProperties).GetColumns())
            {
                CreateExceptionBadParam(-1, "column", null);
            }

            // An empty string passes. Only null is refused.
            if (strData == null)
            {
                CreateExceptionBadParam(-1, "data", null);
            }

            if (iAttribute != DisplayConst.DISP_DT_NORMAL &&
                iAttribute != DisplayConst.DISP_DT_BLINK &&
                iAttribute != DisplayConst.DISP_DT_REVERSE &&
                iAttribute != DisplayConst.DISP_DT_BLINK_REVERSE)
            {
                CreateExceptionBadParam(-1, "attribute", null);
            }

        }

        protected virtual void CheckDisplayBitmapParam(string strFileName, int iWidth,
            int iAlignmentX, int iAlignmentY)
        {
            // The limits come from the current window's logical size, so a scrollable graphic
            // window allows a wider bitmap than its viewport.
            BaseDisplayWindow objBaseDisplayWindow = GetCurrentDisplayWindow();
            CapWindowStruct objCapWindow = objBaseDisplayWindow.GetCapWindowStruct();
            int iMaximumX = objCapWindow.GetLogicalColumns();
            int iMaximumY = objCapWindow.GetLogicalRows();

            // Null and empty names are both refused here. SetBitmap, by contrast, accepts an empty
            // name.
            if (strFileName == null || strFileName.Equals(""))
            {
                CreateExceptionBadParam(-1, "fileName", null);
            }

            // DISP_BW_ACTUAL is the only non-positive width accepted.
            if ((iWidth != DisplayServiceConst.DISP_BW_ACTUAL && iWidth <= 0) || (iWidth > iMaximumX))
            {
                CreateExceptionBadParam(-1, "width", null);
            }

            if (
                ((iAlignmentX != DisplayConst.DISP_BA_LEFT &&
                    iAlignmentX != DisplayConst.DISP_BA_CENTER &&
                    iAlignmentX != DisplayConst.DISP_BA_RIGHT &&
                    iAlignmentX < 0) || iAlignmentX >= iMaximumX))
            {
                CreateExceptionBadParam(-1, "alignmentX", null);
            }

            if ((iAlignmentY != DisplayConst.DISP_BA_LEFT &&
                   iAlignmentY != DisplayConst.DISP_BA_CENTER &&
                   iAlignmentY != DisplayConst.DISP_BA_RIGHT &&
                   iAlignmentY < 0) || iAlignmentY >= iMaximumY)
            {
                CreateExceptionBadParam(-1, "alignmentY", null);
            }

            // When alignment is an explicit position, position plus width must stay inside the
            // window. For example, x=100 with width 40 in a 128-column window is rejected.
            // Negative values are the left, center and right constants and are not summed.
            if (iAlignmentX >= 0 && iWidth >= 0 && ((iAlignmentX + iWidth) > iMaximumX))
            {
                CreateExceptionBadParam(-1, "width", null);
            }
        }

        protected virtual void CheckSetBitmapParam(int iBitmapNumber, string strFileName,
            int iWidth, int iAlignmentX, int iAlignmentY)
        {
            // Bitmap numbers run from 1 to 100 inclusive.
            if (iBitmapNumber <= 0 || iBitmapNumber > 100)
            {
                CreateExceptionBadParam(-1, "bitmapNumber", null);
            }

            if (strFileName == null)
            {
                // A null name throws here, before the Equals call below is reached.
                CreateExceptionBadParam(-1, "fileName", null);
            }

            // An empty file name skips the geometry checks, and further down it skips the download
            // as well.
            if (!strFileName.Equals(""))
            {
                if (iWidth != DisplayServiceConst.DISP_BW_ACTUAL && iWidth <= 0)
                {
                    CreateExceptionBadParam(-1, "width", null);
                }

                // The limits are the graphic window maximums rather than a window's size, because
                // the image is registered whether or not a graphic window exists.
                if (
                    ((iAlignmentX != DisplayConst.DISP_BA_LEFT &&
                        iAlignmentX != DisplayConst.DISP_BA_CENTER &&
                        iAlignmentX != DisplayConst.DISP_BA_RIGHT &&
                        iAlignmentX < 0) || iAlignmentX >= m_iMaxGraphicColumns))
                {
                    CreateExceptionBadParam(-1, "alignmentX", null);
                }

                if (
                    (iAlignmentY != DisplayConst.DISP_BA_LEFT &&
                    iAlignmentY != DisplayConst.DISP_BA_CENTER &&
                    iAlignmentY != DisplayConst.DISP_BA_RIGHT &&
                    iAlignmentY < 0) || iAlignmentY >= m_iMaxGraphicRows)
                {
                    CreateExceptionBadParam(-1, "alignmentY", null);
                }

                if (iAlignmentX >= 0 && iWidth >= 0 &&
                    (iAlignmentX + iWidth) > m_iMaxGraphicColumns)
                {
                    CreateExceptionBadParam(-1, "width", null);
                }
            }
        }

        protected virtual DisplayGlyph CheckDefineGlyphParam(int iGlyphCode, byte[] abyGlyph)
        {
            // Glyph codes must lie in one of the CustomGlyphList ranges, ends included. A range
            // from 128 to 159, for example, accepts both 128 and 159.
            RangeOfCharacters[] aoCustomGlyphList = ((LineDisplayProperties)m_objProperties).GetCustomGlyphList();
            int iLength = aoCustomGlyphList.Length;
            int iStart = 0;
            int iEnd = 0;
            bool bCheckValue = false;
            for (int iCounter = 0; iCounter < iLength; iCounter++)
            {
                iStart = aoCustomGlyphList[iCounter].From;
                iEnd = aoCustomGlyphList[iCounter].To;
                if (iStart <= iGlyphCode && iGlyphCode <= iEnd)
                {
                    bCheckValue = true;
                    break;
                }
            }

            if (!bCheckValue)
            {
                CreateExceptionBadParam(1, "glyphCode", null);
            }

            // Null glyph data is refused before any size is compared.
            if (abyGlyph == null)
            {
                CreateExceptionBadParam(2, "glyph", null);
            }

            DisplayGlyph[] aobjDisplayGlyph = null;

            // When a graphic window exists, any supported font may match the glyph size. Otherwise
            // only the default font is tried.
            if (CheckGraphicWindow() != -1)
            {
                aobjDisplayGlyph = m_aobjDisplayGlyph;
            }
            else
            {
                aobjDisplayGlyph = new DisplayGlyph[1];
                // Without a graphic window only the default font's registry is tried, so the data
                // must match that font's size.
                aobjDisplayGlyph[0] = m_aobjDisplayGlyph[m_iGlyphDefaultFont];
            }

            DisplayGlyph objDisplayGlyph = null;
            bCheckValue = false;

            for (int iCounter = 0; iCounter < aobjDisplayGlyph.Length; iCounter++)
            {
                objDisplayGlyph = aobjDisplayGlyph[iCounter];

                int iGlyphWidth = objDisplayGlyph.GetGlyphWidth();
                int iGlyphHeight = objDisplayGlyph.GetGlyphHeight();

                // Each glyph row is padded to whole bytes. A 5x7 glyph needs (5+7)/8 = 1 byte per
                // row, giving 7 bytes, and a 12x24 glyph needs 2 bytes per row, giving 48 bytes.
                // The first font whose size matches the array length is chosen.
                int iBNumberPerLine = (iGlyphWidth + 7) / 8;
                int iDataCount = iGlyphHeight * iBNumberPerLine;

                if (iDataCount == abyGlyph.Length)
                {
                    bCheckValue = true;
                    break;
                }
            }

            if (!bCheckValue)
            {
                CreateExceptionBadParam(2, "glyph", null);
            }

            // The first registry whose size matched is returned. DefineGlyph uses it to build the
            // command and to save or clear the data.
            return objDisplayGlyph;
        }

        protected virtual void CheckScrollTextParam(int iDirection, int iUnits)
        {
            switch (iDirection)
            {
                case DisplayServiceConst.DISP_ST_UP:
                    break;

                case DisplayServiceConst.DISP_ST_DOWN:
                    break;

                case DisplayServiceConst.DISP_ST_LEFT:
                    break;

                case DisplayServiceConst.DISP_ST_RIGHT:
                    break;

                default:
                    CreateExceptionBadParam(1, "direction", null);
                    break;
            }

            // Zero or negative units are refused. The switch above refuses any direction other
            // than the four listed.
            if (iUnits <= 0)
            {
                CreateExceptionBadParam(2, "units", null);

            }
        }

        /// <summary>
        /// Gives each existing window its minimum marquee and inter-character thread waits from the
        /// two getters below, which return 0 in this class.
        /// </summary>
        protected virtual void SetMinimumWaitValue()
        {
            int iMinMarqueeWait = 0;
            int iMinIntercharacterWait = 0;

            for (int iWindowCounter = 0; iWindowCounter < m_iMaxWindowCount; iWindowCounter++)
            {
                if (m_aobjBaseDisplayWindow[iWindowCounter] != null)
                {
                    iMinMarqueeWait = GetMinMarqueeWait(iWindowCounter);
                    iMinIntercharacterWait = GetMinInterCharacterWait(iWindowCounter);

                    try
                    {
                        m_aobjBaseDisplayWindow[iWindowCounter].SetMinimumThreadWait(iMinMarqueeWait, iMinIntercharacterWait);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("setMinimumWaitValue", e);
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 here. It is virtual so that a display type can require a minimum marquee wait
        /// per window, as can its inter-character counterpart below.
        /// </summary>
        protected virtual int GetMinMarqueeWait(int iWindowNumber)
        {
            int iMinimumWait = 0;
            return iMinimumWait;
        }

        protected virtual int GetMinInterCharacterWait(int iWindowNumber)
        {
            int iMinimumWait = 0;
            return iMinimumWait;
        }

        /// <summary>
        /// Builds the base window over the whole device. Its logical size equals the viewport, so
        /// the marquee direction checks reject it as same-sized. The returned bytes are its create
        /// output.
        /// </summary>
        protected virtual byte[] CreateBaseWindow()
        {
            int iDeviceRow = ((LineDisplayProperties)m_objProperties).GetDeviceRows();
            int iDeviceColumn = ((LineDisplayProperties)m_objProperties).GetDeviceColumns();
            CapWindowStruct objCapWindow = new CapWindowStruct();
            objCapWindow.SetStartRow(0);
            objCapWindow.SetStartColumn(0);
            objCapWindow.SetViewportRows(iDeviceRow);
            objCapWindow.SetViewportColumns(iDeviceColumn);
            objCapWindow.SetLogicalRows(iDeviceRow);
            objCapWindow.SetLogicalColumns(iDeviceColumn);
            objCapWindow.SetCapBlinkAttribute(((LineDisplayProperties)m_objProperties).GetCapBlink());
            objCapWindow.SetCapReverseAttribute(((LineDisplayProperties)m_objProperties).GetCapReverse());
            objCapWindow.SetWindowNumber(DisplayConst.DISP_BW_WINDOW_NUMBER);
            byte[] abyOutputWindow = SubCreateWindow(objCapWindow);

            return abyOutputWindow;
        }

        protected virtual byte[] SubCreateWindow(CapWindowStruct objCapWindow)
        {
            BaseDisplayWindow objNewWindow = null;
            string strClassName = "";
            string strAssemName = "";

            int iCurrentWindow = objCapWindow.GetWindowNumber();
            // The class is chosen from the graphic flag, not from the CapWindowStruct passed in.
            if (m_bNextCreateGraphic)
            {
                strClassName = m_strXMLGraphicWindowClassName;
                strAssemName = m_strXMLGraphicWindowAssemName;
            }
            else
            {
                strClassName = m_strXMLTextWindowClassName;
                strAssemName = m_strXMLTextWindowAssemName;
            }

            try
            {
                objNewWindow = (BaseDisplayWindow)CreateInstance(strClassName, strAssemName);
            }
            catch (PosControlException e)
            {
                // For the base window (number 0) the original error is rethrown as is. Other
                // windows report it as a program error.
                if (iCurrentWindow == 0)
                {
                    throw e;
                }
                else
                {
                    CreateExceptionProgramError("subCreateWindow", e);
                }
            }

            // Class names, escape capabilities and graphic settings are given before CreateWindow
            // receives the geometry, the device info and the port control.
            CreateWindowSetting(objNewWindow);
            try
            {
                objNewWindow.CreateWindow(objCapWindow, m_objXMLDeviceInfo,
                    m_objDisplayPortControl);
            }
            catch (Exception e)
            {
                // Any exception from CreateWindow is reported as a program error named
                // subCreateWindow.
                CreateExceptionProgramError("subCreateWindow", e);
            }

            // The window is stored only after CreateWindow succeeds, so a failure leaves the slot
            // empty.
            m_aobjBaseDisplayWindow[iCurrentWindow] = objNewWindow;

            // The returned bytes are the window's create output. Callers send them, except at
            // open, where the base window's output is discarded.
            byte[] newWindowCommand = objNewWindow.GetOutputCommand();

            return newWindowCommand;
        }

        /// <summary>
        /// Prepares a new window. Every window gets class names, escape capabilities and the
        /// multibyte command flag. Graphic windows also get the multibyte width, the font type, the
        /// line spacing and the image registry.
        /// </summary>
        protected virtual void CreateWindowSetting(BaseDisplayWindow objNewWindow)
        {
            CapEscapeSequenceStruct objCapEscapeSequence = null;

            try
            {
                objNewWindow.SetInstanceClassName(m_objWindowClassName);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("createWindowSetting", e);
            }

            if (m_bNextCreateGraphic)
            {
                // Graphic windows get a fresh struct with graphic capabilities, built now while
                // the graphic flag is still set.
                objCapEscapeSequence = CreateCapEscapeStruct();

                try
                {
                    ((BaseGraphicWindow)objNewWindow).SetMultibyteCharWidth(m_iMultibyteWidth);
                }
                catch (IllegalParameterException e)
                {
                    CreateExceptionProgramError("createWindowSetting", e);
                }

                SetFontType(objNewWindow);
                SetLineSpacing(objNewWindow);
                if (m_objBaseSetImage != null)
                {
                    try
                    {
                        ((BaseGraphicWindow)objNewWindow).SetBaseSetImage(m_objBaseSetImage);
                    }
                    catch (IllegalParameterException e)
                    {
                        CreateExceptionProgramError("createWindowSetting", e);
                    }
                }
            }
            else
            {
                // Text windows share the struct built at open rather than receiving a new one.
                objCapEscapeSequence = m_objCapEscapeSequenceStruct;
            }

            try
            {
                objNewWindow.SetCapEscapeSequence(objCapEscapeSequence);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("createWindowSetting", e);
            }

            objNewWindow.SetSupportMultibyteCommand(m_bSupportMultibyteCommand);
        }

        protected virtual CapEscapeSequenceStruct CreateCapEscapeStruct()
        {
            CapEscapeSequenceStruct objCapEscapeSequence = new CapEscapeSequenceStruct();

            // Graphic windows support bitmap, bold and reverse escapes at basic rates. Text
            // windows support only reverse, at minimum rates. Blink escapes are off for both.
            if (m_bNextCreateGraphic)
            {
                objCapEscapeSequence.SetESCBitmap(true);
                objCapEscapeSequence.SetESCBlink(false);
                objCapEscapeSequence.SetESCBold(true);
                objCapEscapeSequence.SetESCHorizontalRate(DisplayConst.DISP_ED_HORIBASIC);
                objCapEscapeSequence.SetESCReverse(true);
                objCapEscapeSequence.SetESCVerticalRate(DisplayConst.DISP_ED_VERTIBASIC);
            }
            else
            {
                objCapEscapeSequence.SetESCBitmap(false);
                objCapEscapeSequence.SetESCBlink(false);
                objCapEscapeSequence.SetESCBold(false);
                objCapEscapeSequence.SetESCHorizontalRate(DisplayConst.DISP_ED_MIN_RATE);
                objCapEscapeSequence.SetESCReverse(true);
                objCapEscapeSequence.SetESCVerticalRate(DisplayConst.DISP_ED_MIN_RATE);
            }

            return objCapEscapeSequence;
        }

        protected virtual void SetFontType(BaseDisplayWindow objWindow)
        {
            // Applies only to graphic windows. Text windows are left unchanged.
            if (objWindow.GetCurrentWindowType() == DisplayServiceConst.DISP_WT_GRAPHIC)
            {
                int iFontType = 0;
                switch (m_iCurrentGraphicFontType)
                {
                    case DisplayConst.GRAPHIC_FONT_TYPE_A:
                        iFontType = DisplayServiceConst.DISP_GF_FONT_TYPE_A;
                        break;
                    case DisplayConst.GRAPHIC_FONT_TYPE_B:
                        iFontType = DisplayServiceConst.DISP_GF_FONT_TYPE_B;
                        break;
                    default:
                        // An unknown font type raises a program error, so the size lookup below
                        // never runs with it.
                        CreateExceptionProgramError("setFontType", null);
                        break;
                }
                try
                {
                    // The font type constant also indexes the character size arrays, which hold
                    // m_iSupportFontCount entries. With the base class value of 1, a type equal to
                    // 1 or more needs a subclass to enlarge them.
                    objWindow.SetFontType(iFontType,
                        m_aiCharacterWidth[m_iCurrentGraphicFontType],
                        m_aiCharacterHeight[m_iCurrentGraphicFontType]);
                }
                catch (Exception e)
                {
                    CreateExceptionProgramError("setFontType", e);
                }
            }
        }

        protected virtual void SetLineSpacing(BaseDisplayWindow objWindow)
        {
            if (objWindow.GetCurrentWindowType() == DisplayServiceConst.DISP_WT_GRAPHIC)
            {
                try
                {
                    objWindow.SetLineSpacing(m_iLineSpacing);
                }
                catch (Exception e)
                {
                    CreateExceptionProgramError("setLineSpacing", e);
                }
            }
        }

        protected virtual void SubDisplayTextAt(int iRow, int iColumn, string strData, int iAttribute)
        {
            // Checks run in the order state, parameters, then running marquee. Marquee INIT mode
            // is allowed here, because text is collected in that mode.
            CheckOpenClaimEnable();
            CheckDisplayTextAtParam(iRow, iColumn, strData, iAttribute);
            BaseDisplayWindow objCurrentWindow = GetCurrentDisplayWindow();
            CheckMarquee(objCurrentWindow, false);
            int iCharacterSetNumber = ((LineDisplayProperties)m_objProperties).GetCharacterSet();
            try
            {
                objCurrentWindow.DisplayTextAt(iRow, iColumn, strData, iAttribute,
                    iCharacterSetNumber);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("subDisplayTextAt", e);
            }
            catch (DisplayWindowException oDWException)
            {
                int iErrorCode = oDWException.GetErrorCode();
                string strMessage = oDWException.GetMessage();
                int iUPOSCode = 0;
                int iUPOSCodeEx = 0;
                switch (iErrorCode)
                {
                    // These two window errors become a bad data parameter. CreateExceptionBadParam
                    // throws, so the throw after the switch is reached only for other codes.
                    case DisplayConst.DISP_WE_NOT_EXIST_GLYPH:
                        CreateExceptionBadParam(-1, "data", oDWException);
                        break;

                    case DisplayConst.DISP_WE_ILLEGAL_HORIZONTAL_MODULE:
                        CreateExceptionBadParam(-1, "data", oDWException);
                        break;

                    default:
                        iUPOSCode = -1;
                        iUPOSCodeEx = iErrorCode;
                        break;
                }

                // Unmapped window errors use code -1, with the window error as the extended code.
                throw new PosControlException(strMessage, (ErrorCode)iUPOSCode, iUPOSCodeEx, oDWException);
            }

            // In marquee INIT mode, text is only collected, and nothing is sent until the type
            // changes.
            if (((LineDisplayProperties)m_objProperties).GetMarqueeType() != DisplayConst.DISP_MT_INIT)
            {
                // The attribute sent is the one the window reports after the call, not the
                // caller's argument.
                iAttribute = objCurrentWindow.GetAttribute();
                // With the immediate-mode check on, a window with a marquee or a non-zero wait
                // saves the data without sending it, and its thread outputs it.
                SendCommandAndSaveData(true, true, iAttribute);
            }

            // After every call that got this far, including text held for INIT, CountData is
            // called with 5001 and 1.
            m_objServiceHelper.CountData(5001, 1);
        }

        protected virtual void SubDisplayBitmap(string strFileName,
            int iWidth, int iAlignmentX, int iAlignmentY)
        {
            CheckOpenClaimEnable();
            if (((LineDisplayProperties)m_objProperties).GetCapBitmap() == false)
            {
                CreateExceptionCapability(null);
            }

            BaseDisplayWindow objBaseDisplayWindow = GetCurrentDisplayWindow();
            objBaseDisplayWindow.GetCapWindowStruct();

            // Bitmaps need a graphic window. A text window is refused with the current-window
            // extended code.
            if (objBaseDisplayWindow.GetCurrentWindowType() == DisplayServiceConst.DISP_WT_TEXT)
            {
                throw new PosControlException("This operation cannot be performed in the current window mode.",
                    ErrorCode.Illegal, DisplayServiceConst.DISP_SEE_CUR_WINDOW_NOT_SUPPORT);
            }

            CheckDisplayBitmapParam(strFileName, iWidth, iAlignmentX, iAlignmentY);
            // Bitmap display is refused during a running marquee and in INIT mode, and the next
            // check refuses it in teletype mode.
            CheckMarquee(objBaseDisplayWindow, true);
            CheckTeletype(objBaseDisplayWindow);
            try
            {
                objBaseDisplayWindow.DisplayBitmap(strFileName, iWidth,
                    iAlignmentX, iAlignmentY);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("displayBitmap", e);
            }
            catch (DisplayWindowException oDWException)
            {
                int iUPOSCode = 0;
                string strMessage = "";
                int iUPOSCodeEx = 0;

                int iErrorCode = oDWException.GetErrorCode();
                switch (iErrorCode)
                {
                    case DisplayConst.DISP_WE_CAN_USE_IMAGE:
                        // Image-load failures are mapped through the image exception rules.
                        CreateException((DisplayImageException)oDWException.GetThrowable());
                        // CreateException(DisplayImageException) throws in this class, so this
                        // break is not reached.
                        break;

                    case DisplayConst.DISP_WE_NOT_EXIST_IMAGE:
                        iUPOSCode = (int)ErrorCode.Illegal;
                        strMessage = oDWException.GetMessage();
                        break;

                    default:
                        iUPOSCode = -1;
                        iUPOSCodeEx = iErrorCode;
                        strMessage = "displayBitmap";
                        break;

                }

                throw new PosControlException(strMessage, (ErrorCode)iUPOSCode, iUPOSCodeEx, oDWException);
            }

            // The bitmap output is sent at once and without an attribute. On an IO error the
            // window data is undone.
            SendCommandAndSaveData(false, false, DisplayConst.ATTRIBUTE_NULL);

            m_objServiceHelper.CountData(5001, 1);
        }

        protected virtual void SubSetBitmap(int iBitmapNumber, string strFileName,
            int iWidth, int iAlignmentX, int iAlignmentY)
        {
            CheckOpenClaimEnable();
            if (((LineDisplayProperties)m_objProperties).GetCapBitmap() == false)
            {
                CreateExceptionCapability(null);
            }

            CheckSetBitmapParam(iBitmapNumber, strFileName, iWidth, iAlignmentX, iAlignmentY);

            // -1 means no graphic window exists. Only one is looked for, and the first found is
            // used.
            int iNumber = CheckGraphicWindow();
            // When a graphic window exists, a number that is on screen cannot be replaced, and a
            // running marquee blocks registration.
            if (iNumber != -1)
            {
                BaseDisplayWindow objBaseDisplayWindow = m_aobjBaseDisplayWindow[iNumber];

                try
                {
                    // A registered image cannot be replaced while it is on screen.
                    if (((BaseGraphicWindow)objBaseDisplayWindow).IsDisplayImage(iBitmapNumber))
                    {
                        throw new PosControlException("The image that is registered to the specified number is currently being indicated.",
                            ErrorCode.Illegal);
                    }
                }
                catch (IllegalParameterException e)
                {
                    CreateExceptionProgramError("setBitmap", e);
                }

                CheckMarquee(objBaseDisplayWindow, false);
            }

            try
            {
                m_objBaseSetImage.SetBitmap(iBitmapNumber, strFileName, iWidth, iAlignmentX, iAlignmentY);
                // The pending flag is set as soon as the registry accepts the image, whether or
                // not the image is downloaded now.
                m_bChangeImageRegistry = true;
            }
            catch (DisplayImageException oDIException)
            {
                CreateException(oDIException);
            }
            catch (IllegalParameterException e)
            {
                CreateExceptionProgramError("setBitmap", e);
            }

            // The new image is downloaded now only when a graphic window already exists. Otherwise
            // m_bChangeImageRegistry makes the next graphic CreateWindow prepend the download.
            if (iNumber != -1 && strFileName.Length != 0)
            {
                byte[] abyCommand = m_objBaseSetImage.GetDownloadCommand();
                try
                {
                    SendCommand(abyCommand, 999);
                }
                catch (PosControlException oPosException)
                {
                    // Clearing the work image on failure keeps the registry state unchanged when
                    // the device did not receive the image.
                    m_objBaseSetImage.ClearWorkImage();
                    throw oPosException;
                }

                m_objBaseSetImage.UpdateNumber();
            }

            // SaveWorkImage commits the registration whether or not a download happened, so a
            // deferred image stays registered for the next graphic window.
            m_objBaseSetImage.SaveWorkImage();

        }

        protected virtual void SendCommand(byte[] abyOutputCommand, int iID)
        {
            // A null command is skipped without error. The three-argument overload below does the
            // same.
            if (abyOutputCommand != null)
            {
                try
                {
                    m_objDisplayPortControl.OutputToDisplay(abyOutputCommand, iID);
                }
                catch (DisplayIOException oIOException)
                {
                    CreateException(oIOException);
                }
                catch (IllegalParameterException e)
                {
                    CreateExceptionProgramError("sendCommand", e);
                }
            }
        }

        protected virtual void SendCommand(byte[] abyOutputCommand, int iID, int iAttribute)
        {
            if (abyOutputCommand != null)
            {
                try
                {
                    m_objDisplayPortControl.OutputToDisplay(abyOutputCommand, iID, iAttribute);
                }
                catch (DisplayIOException oIOException)
                {
                    CreateException(oIOException);
                }
                catch (IllegalParameterException e)
                {
                    CreateExceptionProgramError("sendCommand", e);
                }
            }
        }

        /// <summary>
        /// Sends the current window's output command, then commits the window's data with SaveData.
        /// The first flag withholds the send while the window has a marquee type or a non-zero
        /// wait. The second flag picks the overload that carries an attribute.
        /// </summary>
        protected virtual void SendCommandAndSaveData(bool bCheckImmdiateMode,
            bool bUseAttribute, int iAttribute)
        {
            BaseDisplayWindow objBaseDisplayWindow = GetCurrentDisplayWindow();
            byte[] abyOutputCommand = objBaseDisplayWindow.GetOutputCommand();
            int iCurrentWindowNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();

            bool bSendFlag = true;

            // With marquee or teletype active, the window thread outputs the data, so nothing is
            // sent here, but the data is still saved.
            if (bCheckImmdiateMode)
            {
                int iMarqueeType = objBaseDisplayWindow.GetWindowProperties().
                    GetMarqueeType();
                int iICharWait = objBaseDisplayWindow.GetWindowProperties().
                    GetInterCharacterWait();

                if (iMarqueeType != DisplayConst.DISP_MT_NONE || iICharWait != 0)
                {
                    bSendFlag = false;
                }
            }

            // A null command sends nothing, but the data is still committed.
            if (abyOutputCommand != null)
            {
                if (bSendFlag)
                {
                    try
                    {
                        if (bUseAttribute)
                        {
                            m_objDisplayPortControl.OutputToDisplay(abyOutputCommand,
                                iCurrentWindowNumber, iAttribute);
                        }
                        else
                        {
                            m_objDisplayPortControl.OutputToDisplay(abyOutputCommand,
                                iCurrentWindowNumber);
                        }
                    }
                    catch (DisplayIOException oIOException)
                    {
                        // UndoData runs before the exception is raised, so the window content
                        // matches what the device actually shows.
                        objBaseDisplayWindow.UndoData();
                        CreateException(oIOException);
                    }
                    catch (IllegalParameterException e)
                    {
                        objBaseDisplayWindow.UndoData();
                        CreateExceptionProgramError("sendCommandAndSaveData", e);
                    }
                }
            }

            // This is reached only when no exception was thrown, because CreateException always
            // throws.
            objBaseDisplayWindow.SaveData();
        }

        protected virtual object CreateInstance(string strCreateClassName,
            string strCreateAssemName)
        {
            object objReturnObject = null;

            // Named assemblies are loaded by name first and, if that throws, by path. Without an
            // assembly name the type must resolve with Type.GetType and have a public
            // parameterless constructor.
            if (strCreateAssemName != null && !strCreateAssemName.Equals(""))
            {
                ObjectHandle objObjectHandle = null;
                try
                {
                    objObjectHandle = Activator.CreateInstance(
                    strCreateAssemName, strCreateClassName);
                }
                catch
                {
                    objObjectHandle = Activator.CreateInstanceFrom(
                      strCreateAssemName, strCreateClassName);
                }

                // Unwrap yields the created object. Only the branch without an assembly name turns
                // a failure into NoService; here an exception from the fallback propagates as
                // thrown.
                objReturnObject = objObjectHandle.Unwrap();
            }
            else
            {
                try
                {
                    // Type.GetType returns null for a name it cannot resolve, so GetConstructor
                    // then fails and the catch reports NoService. A type without a public
                    // parameterless constructor gives a null ConstructorInfo with the same result.
                    Type objType = Type.GetType(strCreateClassName);
                    ConstructorInfo objConstructorInfo = objType.GetConstructor(Type.EmptyTypes);
                    objReturnObject = objConstructorInfo.Invoke(null);
                }
                catch (Exception)
                {
                    throw new PosControlException("Could not create an instance.", ErrorCode.NoService);
                }
            }

            return objReturnObject;
        }

        protected virtual void CheckMarqueeDirection(int iDirectionType,
            BaseDisplayWindow objBaseDisplayWindow)
        {
            // Capabilities come from the service properties, while sizes come from the given
            // window's own structure.
            bool bExCapHMarquee = ((LineDisplayProperties)m_objProperties).GetCapHMarquee();
            bool bExCapVMarquee = ((LineDisplayProperties)m_objProperties).GetCapVMarquee();

            CapWindowStruct objCapWindow = objBaseDisplayWindow.GetCapWindowStruct();
            int iWindowType = objBaseDisplayWindow.GetCurrentWindowType();

            int iLogicalColumns = objCapWindow.GetLogicalColumns();
            int iLogicalRows = objCapWindow.GetLogicalRows();
            int iViewportColumns = objCapWindow.GetViewportColumns();
            int iViewportRows = objCapWindow.GetViewportRows();

            switch (iDirectionType)
            {
                case DisplayConst.DISP_MD_CHARACTER:
                    // Either horizontal or vertical marquee support is enough for a character
                    // marquee.
                    if (!bExCapHMarquee && !bExCapVMarquee)
                    {
                        CreateExceptionCapability(null);
                    }

                    // Character marquee needs a window larger than its viewport in at least one
                    // direction.
                    if (CheckWindowSize(objCapWindow))
                    {
                        throw new PosControlException(
                            "The sizes of the window and the view port are the same.",
                            ErrorCode.Illegal);
                    }
                    break;
                case DisplayConst.DISP_MD_COLUMN:
                    if (!bExCapHMarquee)
                    {
                        CreateExceptionCapability(null);
                    }

                    // A column marquee needs more logical columns than viewport columns. A window
                    // that is only taller than its viewport is refused here.
                    if (iLogicalColumns == iViewportColumns)
                    {
                        throw new PosControlException("The sizes of the window and the view port are the same.",
                            ErrorCode.Illegal);
                    }
                    break;

                case DisplayConst.DISP_MD_ROW:
                    // Vertical marquee capability is required only for text windows. Graphic
                    // windows may scroll rows regardless.
                    if (iWindowType == DisplayServiceConst.DISP_WT_TEXT && !bExCapVMarquee)
                    {
                        CreateExceptionCapability(null);

                    }

                    if (iLogicalRows == iViewportRows)
                    {
                        throw new PosControlException("The sizes of the window and the view port are the same.",
                            ErrorCode.Illegal);
                    }
                    break;

                default:
                    CreateExceptionProgramError("checkMarqueeDirection", null);
                    break;
            }
        }

        protected virtual void CheckMarquee(BaseDisplayWindow objCurrentWindow,
            bool bCheckInitMode)
        {
            // A running marquee is refused whatever the flag says. The flag adds a refusal of INIT
            // mode.
            if (objCurrentWindow.IsMarqueeMode())
            {
                throw new PosControlException("Marquee is in execution.", ErrorCode.Illegal,
                    DisplayServiceConst.DISP_SEE_NOT_EXCUTE_MARQUEE);
            }

            if (bCheckInitMode)
            {
                int iMarqueeType = objCurrentWindow.GetWindowProperties().GetMarqueeType();
                if (iMarqueeType == DisplayServiceConst.DISP_MT_INIT)
                {
                    throw new PosControlException("Marquee initialization mode",
                         ErrorCode.Illegal, DisplayServiceConst.DISP_SEE_NOT_EXCUTE_MARQUEE);
                }
            }
        }

        /// <summary>
        /// ScrollText and SubDisplayBitmap call this after CheckMarquee, so typed output is never
        /// scrolled over or overdrawn.
        /// </summary>
        protected virtual void CheckTeletype(BaseDisplayWindow objCurrentWindow)
        {
            if (objCurrentWindow.IsTeletypeMode())
            {
                throw new PosControlException("Teletype mode",
                    ErrorCode.Illegal, DisplayServiceConst.DISP_SEE_NOT_EXCUTE_MARQUEE);
            }
        }

        protected virtual int CheckGraphicWindow()
        {
            // Scans from slot 0 upward and returns the lowest-numbered graphic window. With
            // graphic windows in slots 2 and 3, for example, the result is 2.
            int iGraphicWindow = DisplayConst.DISP_CW_NONE_WINDOW;
            BaseDisplayWindow objBaseDisplayWindow = null;
            for (int iCounter = 0; iCounter < m_iMaxWindowCount; iCounter++)
            {
                objBaseDisplayWindow = m_aobjBaseDisplayWindow[iCounter];
                if (objBaseDisplayWindow != null &&
                    objBaseDisplayWindow.GetCurrentWindowType() ==
                    DisplayServiceConst.DISP_WT_GRAPHIC)
                {
                    iGraphicWindow = iCounter;
                    break;
                }
            }

            return iGraphicWindow;
        }

        protected virtual void CheckBaseWindowNumber()
        {
            int iCurrentNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
            // Used by the marquee type and format setters and by DestroyWindow.
            if (iCurrentNumber == 0)
            {
                throw new PosControlException("This operation cannot be performed when the window number is \"0\".",
                    ErrorCode.Illegal);
            }
        }

        /// <summary>
        /// m_aiWindowNumber keeps window numbers in creation or refresh order, packed at the front
        /// and padded with -1. The number is first removed and the rest shifted left, so re-adding
        /// it moves it to the end. For example, [0,2,1,-1] updated with 2 gives [0,1,2,-1]. The
        /// refresh command replays windows in this order.
        /// </summary>
        protected virtual void UpdateWindowNumber(int iWindowNumber, bool bAddWindowFlag)
        {
            int iLength = m_aiWindowNumber.Length;

            // Removal first. For example, [0,2,1,-1] with 2 and the add flag false becomes
            // [0,1,-1,-1]. A number that is not in the list is left alone.
            for (int iCounter = 0; iCounter < iLength; iCounter++)
            {
                if (m_aiWindowNumber[iCounter] == iWindowNumber)
                {
                    m_aiWindowNumber[iCounter] = -1;
                    for (int iCounter2 = iCounter + 1; iCounter2 < iLength; iCounter2++)
                    {
                        m_aiWindowNumber[iCounter2 - 1] = m_aiWindowNumber[iCounter2];
                    }

                    // The last slot is refilled with -1 after the shift, so the list stays packed
                    // and padded.
                    m_aiWindowNumber[iLength - 1] = -1;
                    break;
                }
            }

            if (bAddWindowFlag)
            {
                // The number goes into the first free slot, which directly follows the packed
                // entries, so it becomes the last in the order.
                for (int iCounter = 0; iCounter < iLength; iCounter++)
                {
                    if (m_aiWindowNumber[iCounter] == -1)
                    {
                        m_aiWindowNumber[iCounter] = iWindowNumber;
                        break;
                    }
                }
            }
        }

        protected virtual int SearchCreateWindowNumber()
        {
            int iCurrentNumber = 0;
            int iDeviceWindows = ((LineDisplayProperties)m_objProperties).GetDeviceWindows();
            // Search starts at 1 because slot 0 always holds the base window. When every slot is
            // taken, the loop ends at m_iMaxWindowCount, which exceeds DeviceWindows and triggers
            // the error below.
            for (iCurrentNumber = 1; iCurrentNumber < m_iMaxWindowCount; iCurrentNumber++)
            {
                if (m_aobjBaseDisplayWindow[iCurrentNumber] == null)
                {
                    break;
                }
            }

            // For example, with DeviceWindows 2 and slots 1 and 2 taken, the loop ends at 3, and
            // since 2 < 3 it throws. With slot 1 free it returns 1.
            if (iDeviceWindows < iCurrentNumber)
            {
                throw new PosControlException("Cannot create windows anymore.",
                    ErrorCode.Illegal, DisplayServiceConst.DISP_CWE_UNABLE_TO_MAKE_MORE);
            }

            return iCurrentNumber;
        }

        /// <summary>
        /// CurrentWindow is set through ChangeWindowNumber, which needs an occupied slot, and
        /// DestroyWindow switches to 0 after freeing one. The entry returned here is therefore a
        /// live window as long as the base window exists.
        /// </summary>
        protected virtual BaseDisplayWindow GetCurrentDisplayWindow()
        {
            int iCurrentNumber = ((LineDisplayProperties)m_objProperties).GetCurrentWindow();
            return (m_aobjBaseDisplayWindow[iCurrentNumber]);
        }

        protected virtual void ChangeWindowNumber(int iWindowNumber)
        {
            BaseDisplayWindow objBaseDisplayWindow = null;
            int iMaxWindowCount = ((LineDisplayProperties)m_objProperties).GetDeviceWindows();
            // Unlike the CurrentWindow setter, this silently ignores an out-of-range or empty
            // window, so callers that must fail have to validate first.
            if (iWindowNumber < 0 || iWindowNumber > iMaxWindowCount)
            {
                return;
            }

            // Only an occupied slot changes the view. Its property object is installed first and
            // the current number second.
            objBaseDisplayWindow = m_aobjBaseDisplayWindow[iWindowNumber];

            if (objBaseDisplayWindow == null)
            {
                return;
            }

            ((LineDisplayProperties)m_objProperties).SetWindowProperties(objBaseDisplayWindow.GetWindowProperties());
            ((LineDisplayProperties)m_objProperties).SetCurrentWindow(iWindowNumber);
        }

        /// <summary>
        /// Returns true only when the logical size equals the viewport in both directions. A 2x20
        /// window in a 2x20 viewport, for example, gives true, and a 2x40 window gives false.
        /// </summary>
        protected virtual bool CheckWindowSize(CapWindowStruct objCapWindow)
        {
            int iLogicalColumns = objCapWindow.GetLogicalColumns();
            int iLogicalRows = objCapWindow.GetLogicalRows();
            int iViewportColumns = objCapWindow.GetViewportColumns();
            int iViewportRows = objCapWindow.GetViewportRows();
            bool bResult = false;

            if (iLogicalColumns == iViewportColumns && iLogicalRows == iViewportRows)
            {
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Raises Illegal with the invalid-parameter extended code. Index 0 gives a generic
        /// message; any other index, including -1, names the parameter, as in "width" parameter is
        /// illegal. The inner exception is kept.
        /// </summary>
        protected virtual void CreateExceptionBadParam(int iParam, string strParamName,
            Exception objException)
        {
            string strError = "";
            if (iParam == 0)
            {
                strError = "Parameter is illegal.";
            }
            else
            {
                strError = "\"" + strParamName + "\" parameter is illegal.";
            }

            CreateUPOSException((int)ErrorCode.Illegal, DisplayConst.DISP_SEE_INVALID_AIFFER, strError, objException);
        }

        /// <summary>
        /// Raises Illegal with the no-function extended code and a fixed message.
        /// </summary>
        protected virtual void CreateExceptionCapability(Exception objException)
        {
            CreateUPOSException((int)ErrorCode.Illegal, DisplayConst.DISP_SEE_NONE, "There is no function.", objException);
        }

        /// <summary>
        /// Raises code -1 with the function name as its message, for example "setBlinkRate",
        /// through the three-argument overload.
        /// </summary>
        protected virtual void CreateExceptionProgramError(string strFunctionName, Exception objException)
        {
            CreateUPOSException(-1, strFunctionName, objException);
        }

        /// <summary>
        /// Maps image registry errors to POS codes. Data errors become NoExist, and the
        /// NOT_EXIST_INFORMATION and NO_MORE_GRAPHIC_SET cases become Extended with their own
        /// extended codes. Function-call errors become Illegal and width errors a bad width
        /// parameter, and any other code becomes -1. The image exception is attached.
        /// </summary>
        protected virtual void CreateException(DisplayImageException objImageException)
        {
            int iErrorCode = objImageException.GetErrorCode();
            int iUPOSCode = 0;
            int iUPOSCodeEx = 0;
            string strErrorString = objImageException.GetMessage();

            switch (iErrorCode)
            {
                case DisplayConst.DISP_IE_DATA:
                    iUPOSCode = (int)ErrorCode.NoExist;
                    break;

                case DisplayConst.DISP_IE_NOT_EXIST_INFORMATION:
                    iUPOSCode = (int)ErrorCode.Extended;
                    iUPOSCodeEx = DisplayConst.DISP_SEE_NOT_EXIST_GRAPHIC_IN_PRINTER;
                    break;

                case DisplayConst.DISP_IE_NO_MORE_GRAPHIC_SET:
                    iUPOSCode = (int)ErrorCode.Extended;
                    iUPOSCodeEx = DisplayConst.DISP_SEE_NOT_EXIST_MORE_GRAPHIC_IN_PRINTER;
                    break;

                case DisplayConst.DISP_IE_FUNCTION_CALL:
                    iUPOSCode = (int)ErrorCode.Illegal;
                    break;

                case DisplayConst.DISP_IE_ILLEGAL_WIDTH:
                    // CreateExceptionBadParam throws, so the final call is not reached for width
                    // errors.
                    CreateExceptionBadParam(-1, "width", objImageException);
                    break;

                default:
                    iUPOSCode = -1;
                    // Unknown image errors are reported with code -1 and an extended code of -1
                    // too.
                    iUPOSCodeEx = iUPOSCode;
                    break;
            }

            CreateUPOSException(iUPOSCode, iUPOSCodeEx, strErrorString, objImageException);
        }

        /// <summary>
        /// Maps port control errors to POS exceptions. User-defined, state and communication errors
        /// are thrown from their wrapped exception. The rest get a result code, and unknown codes
        /// are reported as -1 with the port code as the extended code.
        /// </summary>
        protected virtual void CreateException(DisplayIOException objIOException)
        {
            int iUPOSCode = 0;
            int iUPOSCodeEx = 0;
            string strErrorString = objIOException.GetMessage();
            Exception objException = objIOException.GetThrowable();
            int iErrorCode = objIOException.GetErrorCode();

            switch (iErrorCode)
            {
                case DisplayConst.DISP_IO_USER_DEFINE:
                    // User-defined IO errors carry a POS exception, which is rethrown unchanged.
                    throw (PosControlException)objException;

                case DisplayConst.DISP_IO_STATE_ERROR:
                    // The wrapped exception must be a PrinterStateException, as the DeviceEnabled
                    // setter builds it.
                    throw m_objExceptionCreator.CreatePosControlException((PrinterStateException)objException,
                        7, false);

                case DisplayConst.DISP_IO_II_O_ERROR:
                    // Communication errors must wrap a CommControlException, which the exception
                    // creator converts.
                    throw m_objExceptionCreator.CreatePosControlException((CommControlException)objException);

                case DisplayConst.DISP_IO_CLASS_CAN_NOT_CREATE:
                    iUPOSCode = (int)ErrorCode.NoService;
                    // The port control's message is replaced with a fixed text.
                    strErrorString = "Could not create an instance.";
                    break;

                case DisplayConst.DISP_IO_INIT_RESPONSE_ERROR:
                    iUPOSCode = (int)ErrorCode.Failure;
                    iUPOSCodeEx = DisplayConst.DISP_SEE_CANNOT_CONTINUE;
                    break;

                case DisplayConst.DISP_IO_OUTPUT_NG:
                    iUPOSCode = (int)ErrorCode.NoHardware;
                    break;

                case DisplayConst.DISP_IO_INPUT_NG:
                    iUPOSCode = (int)ErrorCode.Offline;
                    break;

                case DisplayConst.DISP_IO_TIMEOUT:
                    iUPOSCode = (int)ErrorCode.Offline;
                    break;

                default:
                    iUPOSCode = -1;
                    iUPOSCodeEx = iErrorCode;
                    break;
            }

            CreateUPOSException(iUPOSCode, iUPOSCodeEx, strErrorString, objIOException);
        }

        /// <summary>
        /// Uses the code as the message; code 5, for example, gives the message "5".
        /// </summary>
        protected virtual void CreateUPOSException(int iErrorCode)
        {
            CreateUPOSException(iErrorCode, 0, "" + iErrorCode, null);
        }

        /// <summary>
        /// Joins both codes for the message; 5 and 2, for example, give "5, 2".
        /// </summary>
        protected virtual void CreateUPOSException(int iErrorCode, int iErrorCodeExtended)
        {
            CreateUPOSException(iErrorCode, iErrorCodeExtended, "" + iErrorCode + ", " +
                iErrorCodeExtended, null);
        }

        protected virtual void CreateUPOSException(int iErrorCode, string strMessage)
        {
            CreateUPOSException(iErrorCode, 0, strMessage, null);
        }

        protected virtual void CreateUPOSException(int iErrorCode, int iErrorCodeExtended, string strMessage)
        {
            CreateUPOSException(iErrorCode, iErrorCodeExtended, strMessage, null);
        }

        /// <summary>
        /// The original exception is dropped here. Only the code and message reach the caller.
        /// </summary>
        protected virtual void CreateUPOSException(int iErrorCode, string strMessage, Exception objOrgException)
        {
            CreateUPOSException(iErrorCode, 0, strMessage, null);
        }

        /// <summary>
        /// Most Create helpers end here, and this always throws, so code after a Create call runs
        /// only when no error was raised.
        /// </summary>
        protected virtual void CreateUPOSException(int iErrorCode, int iErrorCodeExtended,
            string strMessage, Exception objOrgException)
        {
            PosControlException objPosException = null;
            if (objOrgException == null)
            {
                objPosException = new PosControlException(strMessage, (ErrorCode)iErrorCode,
                    iErrorCodeExtended);
            }
            else
            {
                objPosException = new PosControlException(strMessage, (ErrorCode)iErrorCode,
                    iErrorCodeExtended, objOrgException);
            }

            throw objPosException;
        }

        /// <summary>
        /// Requires an enabled device. For the interactive level the helper's text is copied in a
        /// finally block, so even a failed interactive check updates CheckHealthText before the
        /// exception leaves.
        /// </summary>
        public override String CheckHealth(HealthCheckLevel level)
        {
            String checkHealthText;
            lock (this)
            {
                CheckOpenClaimEnable();

                try
                {
                    m_objServiceHelper.CheckHealth((int)level, this, null, null, this);
                }
                finally
                {
                    if (level == HealthCheckLevel.Interactive)
                    {
                        m_objProperties.SetCheckHealthText(m_objServiceHelper.GetCheckHealthText());
                    }
                }

                // For other levels the property still holds the text of the last interactive
                // check, and that text is returned.
                checkHealthText = m_objProperties.GetCheckHealthText();
            }

            return checkHealthText;
        }

        /// <summary>
        /// Empty callbacks, so internal and external checks do no device work in this class.
        /// </summary>
        public virtual void DoCheckHealthInternal()
        {
        }

        public virtual void DoCheckHealthExternal()
        {
        }

        public virtual void ActionCheckHealthInteractive(BaseCheckHealth dlg)
        {
            int iAttribute = 0;

            // The text goes through SubDisplayTextAt, so the usual state, parameter and marquee
            // checks apply, and attribute 0 must be one of the accepted constants.
            string strData = "Interactive HCheck!!\nDeviceName=" + base.CommonProperties.DeviceName;

            // Row 0, column 0, normal attribute. This fails if a marquee is running, as for any
            // DisplayTextAt.
            SubDisplayTextAt(0, 0, strData, iAttribute);
        }

        /// <summary>
        /// DisplayText((String data), (Microsoft.PointOfService.DisplayTextMode attribute))
        /// </summary>
        /// <param name="data"></param>
        public override void DisplayText(string data)
        {
            lock (this)
            {
                // This overload passes 0 as the attribute, which CheckDisplayTextAtParam must
                // accept as one of its four constants.
                int iAttribute = 0;
                int iRow = ((LineDisplayProperties)m_objProperties).GetCursorRow();
                int iColumn = ((LineDisplayProperties)m_objProperties).GetCursorColumn();

                SubDisplayTextAt(iRow, iColumn, data, iAttribute);
            }
        }

        /// <summary>
        /// DisplayTextAt((Int32 row, Int32 column, String data), (Microsoft.PointOfService.DisplayTextMode attribute))
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="data"></param>
        public override void DisplayTextAt(int row, int column, string data)
        {
            lock (this)
            {
                int iAttribute = 0;
                SubDisplayTextAt(row, column, data, iAttribute);
            }
        }

        // Method for resetting the statistics.
        protected override void ResetStatistics(string statistics)
        {
            lock (this)
            {
                // Statistics calls require an enabled device and are carried out by the helper, as
                // are the retrieve and update calls below.
                CheckOpenClaimEnable();

                m_objServiceHelper.ResetStatistics(statistics);
            }
        }

        // Method for retrieving the statistics.
        protected override void RetrieveStatistics(ref string statistics)
        {
            lock (this)
            {
                CheckOpenClaimEnable();

                statistics = m_objServiceHelper.RetrieveStatistics(statistics);
            }
        }

        // Method for updating the statistics.
        protected override void UpdateStatistics(string statistics)
        {
            lock (this)
            {
                CheckOpenClaimEnable();

                m_objServiceHelper.UpdateStatistics(statistics);
            }
        }

        // Method for updating the firmware.
        // <remarks>The method's behavior is completely vendor specific.</remarks>
        public override void UpdateFirmware(string strFirmwareFilePath)
        {
            lock (this)
            {
                // Firmware work is passed to the helper while the device is locked and enabled.
                CheckOpenClaimEnable();

                m_objServiceHelper.UpdateFirmware(strFirmwareFilePath);
            }
        }

        // Method for comparing the firmware.
        // <remarks>The method's behavior is completely vendor specific.</remarks>
        protected override void CompareFirmwareVersion(string strFirmwareFilePath, ref int result)
        {
            lock (this)
            {
                CheckOpenClaimEnable();

                // The helper's result is cast to int for the ref parameter.
                result = (int)m_objServiceHelper.CompareFirmwareVersion(strFirmwareFilePath);
            }
        }

        public override bool CapStatisticsReporting
        {
            get
            {
                CheckOpen();
                return (m_objProperties.GetCapStatisticsReporting());
            }
        }

        public override bool CapUpdateStatistics
        {
            get
            {
                CheckOpen();
                return (m_objProperties.GetCapUpdateStatistics());
            }
        }

        public override PowerState PowerState
        {
            get
            {
                CheckOpen();
                // The value is set to unknown on every disable and changes through
                // DisplayStatusOccurred while power notification is on.
                return ((PowerState)m_objProperties.GetPowerState());
            }
        }

        protected virtual void CheckOpen()
        {
            base.VerifyState(false, false);
        }

        protected virtual void CheckOpenClaim()
        {
            base.VerifyState(true, false);
        }

        protected virtual void CheckOpenClaimEnable()
        {
            base.VerifyState(true, true);
        }

        /// <summary>
        ///Method for acquiring properties that is not supported as standard by POS.
        /// </summary>
        /// <param name="strPropertyName">Property name</param>
        /// <returns>Value of property</returns>
        public virtual string GetPropertyValue(string strPropertyName)
        {
            string strPropertyValue = "";
            // Two names are answered from the ServiceObject attribute. Any other name goes to the
            // base configuration store.
            switch (strPropertyName)
            {
                case DisplayConst.PROPERTY_NAME_DEVICE_CATEGORY:
                    strPropertyValue = GetServiceObjectAttribute().Type.ToString();
                    break;

                case DisplayConst.PROPERTY_NAME_JPOS_VERSION:
                    // For this class's attribute, 1 and 11 give "1.11".
                    strPropertyValue = GetServiceObjectAttribute().UposVersionMajor.ToString();
                    strPropertyValue += ".";
                    strPropertyValue += GetServiceObjectAttribute().UposVersionMinor.ToString();
                    break;

                default:
                    strPropertyValue = base.GetConfigurationProperty(strPropertyName);
                    break;
            }

            return strPropertyValue;
        }

        protected ServiceObjectAttribute GetServiceObjectAttribute()
        {
            Type type = GetType();
            object[] attributes = type.GetCustomAttributes(true);
            ServiceObjectAttribute serviceAttr = null;
            // The first ServiceObjectAttribute found is used. Inherited attributes are included
            // because GetCustomAttributes is called with true.
            foreach (object obj in attributes)
            {
                if (obj is ServiceObjectAttribute)
                {
                    serviceAttr = (ServiceObjectAttribute)obj;
                    break;
                }
            }
            return serviceAttr;
        }

        protected virtual DisplayScreenMode[] CloneScreenModeList()
        {
            DisplayScreenMode[] aoScreenMode = ((LineDisplayProperties)m_objProperties).GetScreenModeList();
            int iLength = aoScreenMode.Length;
            DisplayScreenMode[] aocloneScreenMode = new DisplayScreenMode[iLength];
            int iRow = 0;
            int iColumn = 0;
            DisplayScreenMode cloneScreen = null;

            for (int iCounter = 0; iCounter < iLength; iCounter++)
            {
                iRow = aoScreenMode[iCounter].Rows;
                iColumn = aoScreenMode[iCounter].Columns;
                cloneScreen = new DisplayScreenMode(iRow, iColumn);

                aocloneScreenMode[iCounter] = cloneScreen;
            }

            return aocloneScreenMode;
        }

        protected virtual RangeOfCharacters[] CloneCustomGlyphList()
        {
            RangeOfCharacters[] aoCustomGlyphList = ((LineDisplayProperties)m_objProperties).GetCustomGlyphList();
            int iLength = aoCustomGlyphList.Length;
            RangeOfCharacters[] aoCloneCustomGlyphList = new RangeOfCharacters[iLength];
            // Each range is rebuilt so callers get independent objects.
            char cFrom = '\0';
            char cTo = '\0';
            RangeOfCharacters cloneGlyph = null;

            for (int iCounter = 0; iCounter < iLength; iCounter++)
            {
                cFrom = aoCustomGlyphList[iCounter].From;
                cTo = aoCustomGlyphList[iCounter].To;

                cloneGlyph = new RangeOfCharacters(cFrom, cTo);
                aoCloneCustomGlyphList[iCounter] = cloneGlyph;
            }

            return aoCloneCustomGlyphList;
        }

    }
}
