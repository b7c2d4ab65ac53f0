/*
 * Sits between an application and another POS printer service. Every property read or write,
 * method call and event crossing passes through here to the service held in m_objInnerService, and
 * each crossing is handed to a CommonTraceServiceHelper along with a call number. The numbers come
 * from one static counter guarded by a static lock, and they are drawn only while the helper
 * reports trace mode, so untraced crossings carry 0. Open reads the trace settings from the
 * configuration and starts the helper before the inner Open runs; Close stops the helper after the
 * inner Close succeeds. A derived constructor must set the inner service and the device name
 * before any member is used.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Microsoft.PointOfService;

namespace com.privato.upos.trace.pntr
{
    /// <summary>
    /// Trace POS Printer service of Common Package, the base of the printer tracers.
    /// This service doesn't have control to hadware devices.
    /// here calls are just passed to the inner service object.
    /// you can make a tracer for each printer device class by
    /// modifing just the constructor and building to a different namespace.
    /// </summary>
    public abstract class CommonPosPrinterTraceService : PosPrinter
    {
        /// <summary>
        /// Every property and method forwards to this service. It is null until a derived
        /// constructor sets it. A member used before then throws NullReferenceException inside its
        /// try block, and the catch passes that exception to ThrowException and throws it again.
        /// The event add and remove accessors use this field outside any try block.
        /// </summary>
        protected PosPrinter m_objInnerService;
        /// <summary>
        /// Made in the constructor, so it exists before any member runs. GetCallIndex asks it
        /// whether tracing is on. Every member passes its crossings to it. Open gives it the device
        /// data and the trace settings, and Open and Close call its EndTrace.
        /// </summary>
        protected CommonTraceServiceHelper m_objHelper;
        /// <summary>
        /// Set by the constructor and read only in Open, where it goes to
        /// InitializeDeviceInformation together with the device name and the logical name.
        /// </summary>
        protected string m_strDeviceCategory;
        /// <summary>
        /// Left unset by this class. A derived constructor fills it, and Open passes it to
        /// InitializeDeviceInformation, so the helper receives null if no derived constructor sets
        /// it.
        /// </summary>
        protected string m_strDeviceName;
        /// <summary>
        /// Shared by every instance of every derived tracer, so call numbers in the trace keep one
        /// running order across all printers in the process.
        /// </summary>
        protected static long g_lCallIndex;
        /// <summary>
        /// The lock for GetCallIndexCount. It is static like the counter it guards, so one lock
        /// covers every tracer instance and every derived tracer type. The static constructor
        /// creates it.
        /// </summary>
        protected static Object g_objCountLock;

        #region C'tor / D'tor

        /// <summary>
        /// Runs once, before the first instance is made or any static member is used, so
        /// g_objCountLock already exists when GetCallIndexCount locks on it. A lock statement on a
        /// null object would throw ArgumentNullException.
        /// </summary>
        static CommonPosPrinterTraceService()
        {
            g_objCountLock = new Object();
        }

        /// <summary>
        /// Increments and reads under one lock so two threads never get the same number.
        /// </summary>
        protected static long GetCallIndexCount()
        {
            // The ++ on a long is a read, an add and a write. Without the lock, two threads that
            // both read 5 could both write 6 and return the same number.
            lock (g_objCountLock)
            {
                g_lCallIndex++;
                // Returning from inside the lock gives back the value this thread just wrote. The
                // counter starts at 0 and is raised before it is read, so the first traced
                // crossing in the process gets 1 and 0 never appears as a traced number.
                return g_lCallIndex;
            }
        }

        /// <summary>
        /// Only the helper and category are set here; a derived constructor must assign
        /// m_objInnerService and m_strDeviceName.
        /// </summary>
        public CommonPosPrinterTraceService()
        {
            // Each tracer instance gets its own helper. Device data and trace settings given in
            // Open are therefore per instance, while call numbers are shared by all instances.
            m_objHelper = new CommonTraceServiceHelper();
            // DeviceType.PosPrinter is the category string of the POS for .NET library. Open gives
            // it to the helper as this tracer's category.
            m_strDeviceCategory = DeviceType.PosPrinter;
        }

        /// <summary>
        /// The finalizer only clears the two references. It calls neither Close on the inner
        /// service nor EndTrace on the helper.
        /// </summary>
        ~CommonPosPrinterTraceService()
        {
            m_objInnerService = null;
            m_objHelper = null;
        }
        #endregion /* C'tor / D'tor */

        /// <summary>
        /// Returns a fresh shared number while the helper is in trace mode, and 0 otherwise.
        /// Untraced crossings leave the counter alone. With the counter at 4, three untraced reads
        /// each return 0 and leave it at 4, and the next traced crossing gets 5.
        /// </summary>
        protected long GetCallIndex()
        {
            long lCallIndex = 0;
            // The check runs on every crossing, so a change of trace mode inside the helper takes
            // effect at the next member used. This class keeps no copy of the flag.
            if (m_objHelper.IsTraceMode())
            {
                lCallIndex = GetCallIndexCount();
            }
            return lCallIndex;
        }

        #region Method / Event
        /// <summary>
        /// Every member below follows the pattern of the other tracers: take an index, log the call,
        /// forward to the inner service, log the result, and on failure log the exception under the
        /// same index and rethrow.
        /// </summary>
        public override bool AsyncMode
        {
            // The getter reads the inner value once into result. The value given to ReturnFunction
            // and the value returned to the caller therefore come from the same read, even if the
            // inner state changes right afterwards.
            get
            {
                // The number is drawn before the try, so GetCallIndex is not covered by the catch.
                // Anything that fails inside the try, including the helper's own calls, reaches
                // ThrowException under this same number.
                long lCallIndex = GetCallIndex();
                try
                {
                    // Called before the inner read. A read that throws still has its
                    // CallGetProperty call ahead of its ThrowException call.
                    m_objHelper.CallGetProperty(lCallIndex, "AsyncMode");
                    bool result = this.m_objInnerService.AsyncMode;
                    // true tells the helper that a return value follows. The bool is boxed into
                    // the helper's object parameter.
                    m_objHelper.ReturnFunction(lCallIndex, "AsyncMode", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    // The caught object itself is thrown again, so a caller that catches by type
                    // sees the same exception type the inner service or the helper threw.
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The setter passes value to CallSetProperty before assigning it. A value the inner
            // service rejects therefore still reaches the helper, followed by ThrowException under
            // the same number.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "AsyncMode", value);
                    // The assignment is not read back. The helper sees the requested value, and
                    // what the inner service actually keeps shows only on a later get.
                    this.m_objInnerService.AsyncMode = value;
                    // false and null, because a setter has no return value to hand over.
                    m_objHelper.ReturnFunction(lCallIndex, "AsyncMode", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// CharacterSetCapability is an enum. Boxing keeps the enum type, so the helper receives a
        /// CharacterSetCapability object and not a plain int.
        /// </summary>
        public override CharacterSetCapability CapCharacterSet
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapCharacterSet");
                    // If the inner service throws for this property, ReturnFunction is skipped and
                    // control goes straight to the catch below.
                    CharacterSetCapability result = this.m_objInnerService.CapCharacterSet;
                    m_objHelper.ReturnFunction(lCallIndex, "CapCharacterSet", true, result);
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
        /// Read-only here, because only get is overridden. The bool passes through unchanged. The
        /// tracer adds only the two helper calls around the read and, while tracing is on, one
        /// number from the shared counter.
        /// </summary>
        public override bool CapConcurrentJrnRec
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapConcurrentJrnRec");
                    bool result = this.m_objInnerService.CapConcurrentJrnRec;
                    m_objHelper.ReturnFunction(lCallIndex, "CapConcurrentJrnRec", true, result);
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
        /// The literal "CapConcurrentJrnSlp" is typed separately from the property name and is the
        /// only name the helper gets. A member copied from this one must change both, or its calls
        /// are filed under the wrong property.
        /// </summary>
        public override bool CapConcurrentJrnSlp
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapConcurrentJrnSlp");
                    bool result = this.m_objInnerService.CapConcurrentJrnSlp;
                    m_objHelper.ReturnFunction(lCallIndex, "CapConcurrentJrnSlp", true, result);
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
        /// Every read draws its own number while tracing is on. Two reads in a row, say numbered 12
        /// and 13, appear as two separate call-and-return pairs; no value is cached.
        /// </summary>
        public override bool CapConcurrentPageMode
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapConcurrentPageMode");
                    bool result = this.m_objInnerService.CapConcurrentPageMode;
                    m_objHelper.ReturnFunction(lCallIndex, "CapConcurrentPageMode", true, result);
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
        /// Nothing is stored here. Each read asks the inner service again, so a change on the inner
        /// side shows at the next read.
        /// </summary>
        public override bool CapConcurrentRecSlp
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapConcurrentRecSlp");
                    bool result = this.m_objInnerService.CapConcurrentRecSlp;
                    m_objHelper.ReturnFunction(lCallIndex, "CapConcurrentRecSlp", true, result);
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
        /// When the helper is not in trace mode, lCallIndex is 0 and all three helper calls are
        /// still made with 0. Whether they produce any output is up to the helper.
        /// </summary>
        public override bool CapCoverSensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapCoverSensor");
                    bool result = this.m_objInnerService.CapCoverSensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapCoverSensor", true, result);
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
        /// Exceptions from the inner getter go to the catch. That includes a NullReferenceException
        /// when m_objInnerService was never set. They reach ThrowException with this read's number
        /// and are thrown again.
        /// </summary>
        public override bool CapJrn2Color
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrn2Color");
                    bool result = this.m_objInnerService.CapJrn2Color;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrn2Color", true, result);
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
        /// The bool is boxed for ReturnFunction's object parameter, so both true and false reach
        /// the helper as non-null objects.
        /// </summary>
        public override bool CapJrnBold
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnBold");
                    bool result = this.m_objInnerService.CapJrnBold;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnBold", true, result);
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
        /// PrinterCartridgeSensors is an enum. Whatever value the inner service reports passes as
        /// one boxed value of that type; the tracer does not inspect it.
        /// </summary>
        public override PrinterCartridgeSensors CapJrnCartridgeSensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnCartridgeSensor");
                    PrinterCartridgeSensors result = this.m_objInnerService.CapJrnCartridgeSensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnCartridgeSensor", true, result);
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
        /// The PrinterColors value is handed to the helper and to the caller exactly as the inner
        /// service returned it, with no check or mapping.
        /// </summary>
        public override PrinterColors CapJrnColor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnColor");
                    PrinterColors result = this.m_objInnerService.CapJrnColor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnColor", true, result);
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
        /// The same string appears in both helper calls of this getter, so the helper gets one
        /// member name for the start of the read and for its return.
        /// </summary>
        public override bool CapJrnDHigh
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnDHigh");
                    bool result = this.m_objInnerService.CapJrnDHigh;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnDHigh", true, result);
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
        /// If ReturnFunction throws after a successful inner read, the catch reports that exception
        /// under the same number. The caller then gets the exception instead of the value it had
        /// already read.
        /// </summary>
        public override bool CapJrnDWide
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnDWide");
                    bool result = this.m_objInnerService.CapJrnDWide;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnDWide", true, result);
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
        /// If CallGetProperty itself throws, the inner service is never read, and ThrowException
        /// receives the helper's own exception under this number.
        /// </summary>
        public override bool CapJrnDWideDHigh
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnDWideDHigh");
                    bool result = this.m_objInnerService.CapJrnDWideDHigh;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnDWideDHigh", true, result);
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
        /// A failed read is not retried. The caller gets the first exception, after it has passed
        /// through ThrowException.
        /// </summary>
        public override bool CapJrnEmptySensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnEmptySensor");
                    bool result = this.m_objInnerService.CapJrnEmptySensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnEmptySensor", true, result);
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
        /// Threads calling at once each get their own number under g_objCountLock. The helper calls
        /// are made outside that lock, so they can reach the helper in a different order from the
        /// numbers.
        /// </summary>
        public override bool CapJrnItalic
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnItalic");
                    bool result = this.m_objInnerService.CapJrnItalic;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnItalic", true, result);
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
        /// The helper gets only the number, the member name and the boxed result. The sender and
        /// the calling thread are not passed to it.
        /// </summary>
        public override bool CapJrnNearEndSensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnNearEndSensor");
                    bool result = this.m_objInnerService.CapJrnNearEndSensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnNearEndSensor", true, result);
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
        /// Callers holding the tracer never touch the inner object directly. Every read of this
        /// capability passes through this try block and its two helper calls.
        /// </summary>
        public override bool CapJrnPresent
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnPresent");
                    bool result = this.m_objInnerService.CapJrnPresent;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnPresent", true, result);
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
        /// The catch takes Exception, so every exception type, not only the device library's own,
        /// goes to ThrowException before it is thrown again.
        /// </summary>
        public override bool CapJrnUnderline
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapJrnUnderline");
                    bool result = this.m_objInnerService.CapJrnUnderline;
                    m_objHelper.ReturnFunction(lCallIndex, "CapJrnUnderline", true, result);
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
        /// Read-only capability. MapCharacterSet further down has both accessors; the two are
        /// separate members of the inner service and neither consults the other here.
        /// </summary>
        public override bool CapMapCharacterSet
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapMapCharacterSet");
                    bool result = this.m_objInnerService.CapMapCharacterSet;
                    m_objHelper.ReturnFunction(lCallIndex, "CapMapCharacterSet", true, result);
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
        /// PowerReporting is an enum read from the inner service. It is boxed for ReturnFunction
        /// and returned unchanged.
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

        /// <summary>
        /// GetCallIndex runs before the try, so if IsTraceMode on the helper throws, that exception
        /// reaches the caller directly, without a ThrowException call.
        /// </summary>
        public override bool CapRec2Color
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRec2Color");
                    bool result = this.m_objInnerService.CapRec2Color;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRec2Color", true, result);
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
        /// A false result is traced exactly like true: it is boxed and passed to ReturnFunction
        /// with the true flag meaning that a value follows.
        /// </summary>
        public override bool CapRecBarCode
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecBarCode");
                    bool result = this.m_objInnerService.CapRecBarCode;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecBarCode", true, result);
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
        /// PrintBitmap and PrintMemoryBitmap below are forwarded whatever this capability returns.
        /// The tracer performs no capability checks of its own.
        /// </summary>
        public override bool CapRecBitmap
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecBitmap");
                    bool result = this.m_objInnerService.CapRecBitmap;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecBitmap", true, result);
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
        /// The this. prefix changes nothing: each tracer instance forwards to its own
        /// m_objInnerService, and two instances never share one.
        /// </summary>
        public override bool CapRecBold
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecBold");
                    bool result = this.m_objInnerService.CapRecBold;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecBold", true, result);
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
        /// A second cartridge-sensor capability with the same enum type as CapJrnCartridgeSensor.
        /// Each has its own name string, so the helper can tell the two reads apart.
        /// </summary>
        public override PrinterCartridgeSensors CapRecCartridgeSensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecCartridgeSensor");
                    PrinterCartridgeSensors result = this.m_objInnerService.CapRecCartridgeSensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecCartridgeSensor", true, result);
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
        /// The returned PrinterColors value is a copy of the enum. Nothing the caller does with it
        /// affects the boxed copy given to the helper.
        /// </summary>
        public override PrinterColors CapRecColor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecColor");
                    PrinterColors result = this.m_objInnerService.CapRecColor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecColor", true, result);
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
        /// An override cannot change a property's type, so the bool here matches the bool on the
        /// inner PosPrinter it forwards to.
        /// </summary>
        public override bool CapRecDHigh
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecDHigh");
                    bool result = this.m_objInnerService.CapRecDHigh;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecDHigh", true, result);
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
        /// While tracing is on, this read takes the next number shared with every other printer
        /// tracer in the process, so its number is unique within the process.
        /// </summary>
        public override bool CapRecDWide
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecDWide");
                    bool result = this.m_objInnerService.CapRecDWide;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecDWide", true, result);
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
        /// No lock is held around the inner read. Two threads reading this at the same moment reach
        /// the inner service at the same moment.
        /// </summary>
        public override bool CapRecDWideDHigh
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecDWideDHigh");
                    bool result = this.m_objInnerService.CapRecDWideDHigh;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecDWideDHigh", true, result);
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
        /// A getter only. Setting it on the tracer is not offered by this class, so any such change
        /// has to happen inside the inner service.
        /// </summary>
        public override bool CapRecEmptySensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecEmptySensor");
                    bool result = this.m_objInnerService.CapRecEmptySensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecEmptySensor", true, result);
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
        /// The local result holds the value between the inner read and ReturnFunction. If the
        /// helper throws at that point, the value is discarded and the caller gets the exception.
        /// </summary>
        public override bool CapRecItalic
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecItalic");
                    bool result = this.m_objInnerService.CapRecItalic;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecItalic", true, result);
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
        /// RotatePrint below is forwarded regardless of this capability. Any check of rotation
        /// support against capabilities is left to the inner service.
        /// </summary>
        public override bool CapRecLeft90
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecLeft90");
                    bool result = this.m_objInnerService.CapRecLeft90;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecLeft90", true, result);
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
        /// PrinterMarkFeeds passes through as a boxed enum. MarkFeed further down is the method
        /// that takes a PrinterMarkFeeds argument, and it is forwarded without comparing it with
        /// this value.
        /// </summary>
        public override PrinterMarkFeeds CapRecMarkFeed
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecMarkFeed");
                    PrinterMarkFeeds result = this.m_objInnerService.CapRecMarkFeed;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecMarkFeed", true, result);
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
        /// Like the other sensor capabilities, this is read fresh on each access. Two reads made
        /// around an inner state change can return different values under different numbers.
        /// </summary>
        public override bool CapRecNearEndSensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecNearEndSensor");
                    bool result = this.m_objInnerService.CapRecNearEndSensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecNearEndSensor", true, result);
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
        /// Only the capability. The PageMode properties further down read and set page mode state
        /// through their own accessors, each traced separately.
        /// </summary>
        public override bool CapRecPageMode
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecPageMode");
                    bool result = this.m_objInnerService.CapRecPageMode;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecPageMode", true, result);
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
        /// CutPaper below is forwarded whatever this returns, because the tracer never consults
        /// capabilities before forwarding a call.
        /// </summary>
        public override bool CapRecPaperCut
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecPaperCut");
                    bool result = this.m_objInnerService.CapRecPaperCut;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecPaperCut", true, result);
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
        /// The result is returned after ReturnFunction, so a caller never gets the value before the
        /// helper has been handed it.
        /// </summary>
        public override bool CapRecPresent
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecPresent");
                    bool result = this.m_objInnerService.CapRecPresent;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecPresent", true, result);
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
        /// Read-only; RotatePrint is forwarded without reading this, so a mismatch between
        /// capability and request is for the inner service to reject.
        /// </summary>
        public override bool CapRecRight90
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecRight90");
                    bool result = this.m_objInnerService.CapRecRight90;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecRight90", true, result);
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
        /// One of several rotation capabilities, each traced under its own name string and its own
        /// number.
        /// </summary>
        public override bool CapRecRotate180
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecRotate180");
                    bool result = this.m_objInnerService.CapRecRotate180;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecRotate180", true, result);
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
        /// The bool is read once and used twice, once boxed for the helper and once returned; the
        /// inner getter runs exactly once per access.
        /// </summary>
        public override bool CapRecStamp
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecStamp");
                    bool result = this.m_objInnerService.CapRecStamp;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecStamp", true, result);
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
        /// An exception in this getter is reported through ThrowException and then thrown again, so
        /// the caller sees the failure just as it would without the tracer.
        /// </summary>
        public override bool CapRecUnderline
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapRecUnderline");
                    bool result = this.m_objInnerService.CapRecUnderline;
                    m_objHelper.ReturnFunction(lCallIndex, "CapRecUnderline", true, result);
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
        /// Read-only capability of the same shape as CapJrn2Color and CapRec2Color. Only the name
        /// string and the inner member differ.
        /// </summary>
        public override bool CapSlp2Color
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlp2Color");
                    bool result = this.m_objInnerService.CapSlp2Color;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlp2Color", true, result);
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
        /// PrintBarCode below is forwarded without reading this capability. A request for a station
        /// that lacks bar code support reaches the inner service unchanged.
        /// </summary>
        public override bool CapSlpBarCode
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpBarCode");
                    bool result = this.m_objInnerService.CapSlpBarCode;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpBarCode", true, result);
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
        /// PrintBitmap, PrintMemoryBitmap and SetBitmap are forwarded without consulting this
        /// value.
        /// </summary>
        public override bool CapSlpBitmap
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpBitmap");
                    bool result = this.m_objInnerService.CapSlpBitmap;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpBitmap", true, result);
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
        /// When tracing is off, the shared counter is not touched for this read, and the helper
        /// gets 0.
        /// </summary>
        public override bool CapSlpBold
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpBold");
                    bool result = this.m_objInnerService.CapSlpBold;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpBold", true, result);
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
        /// ChangePrintSide and SlpPrintSide further down go to the inner service without reference
        /// to this capability.
        /// </summary>
        public override bool CapSlpBothSidesPrint
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpBothSidesPrint");
                    bool result = this.m_objInnerService.CapSlpBothSidesPrint;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpBothSidesPrint", true, result);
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
        /// The same enum type as the other cartridge-sensor capabilities. It is boxed with its type
        /// for ReturnFunction.
        /// </summary>
        public override PrinterCartridgeSensors CapSlpCartridgeSensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpCartridgeSensor");
                    PrinterCartridgeSensors result = this.m_objInnerService.CapSlpCartridgeSensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpCartridgeSensor", true, result);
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
        /// The PrinterColors value is not combined with or checked against SlpCurrentCartridge.
        /// Each is read from the inner service on its own.
        /// </summary>
        public override PrinterColors CapSlpColor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpColor");
                    PrinterColors result = this.m_objInnerService.CapSlpColor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpColor", true, result);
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
        /// A getter only. The value given to the helper is the same one returned, because both use
        /// the single local result.
        /// </summary>
        public override bool CapSlpDHigh
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpDHigh");
                    bool result = this.m_objInnerService.CapSlpDHigh;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpDHigh", true, result);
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
        /// If m_objInnerService is null here, the NullReferenceException is raised inside the try
        /// and is reported like any other failure.
        /// </summary>
        public override bool CapSlpDWide
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpDWide");
                    bool result = this.m_objInnerService.CapSlpDWide;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpDWide", true, result);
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
        /// One of three size capabilities for this station, each a separate read with its own
        /// number.
        /// </summary>
        public override bool CapSlpDWideDHigh
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpDWideDHigh");
                    bool result = this.m_objInnerService.CapSlpDWideDHigh;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpDWideDHigh", true, result);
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
        /// Read fresh from the inner service on every access, with nothing kept between calls.
        /// </summary>
        public override bool CapSlpEmptySensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpEmptySensor");
                    bool result = this.m_objInnerService.CapSlpEmptySensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpEmptySensor", true, result);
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
        /// Forwarded as is; the tracer draws no conclusion from this for BeginInsertion or
        /// BeginRemoval.
        /// </summary>
        public override bool CapSlpFullSlip
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpFullSlip");
                    bool result = this.m_objInnerService.CapSlpFullSlip;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpFullSlip", true, result);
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
        /// Calls from many threads can interleave their helper calls. The number passed with each
        /// one is what ties a return or exception to its start.
        /// </summary>
        public override bool CapSlpItalic
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpItalic");
                    bool result = this.m_objInnerService.CapSlpItalic;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpItalic", true, result);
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
        /// Read-only; RotatePrint is forwarded regardless of what this reports.
        /// </summary>
        public override bool CapSlpLeft90
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpLeft90");
                    bool result = this.m_objInnerService.CapSlpLeft90;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpLeft90", true, result);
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
        /// Like the other near-end sensor capabilities, a plain bool forward. The helper receives
        /// it boxed.
        /// </summary>
        public override bool CapSlpNearEndSensor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpNearEndSensor");
                    bool result = this.m_objInnerService.CapSlpNearEndSensor;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpNearEndSensor", true, result);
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
        /// The capability only. PageModeStation and the other page mode properties are traced
        /// separately whatever this returns.
        /// </summary>
        public override bool CapSlpPageMode
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpPageMode");
                    bool result = this.m_objInnerService.CapSlpPageMode;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpPageMode", true, result);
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
        /// Reading this does not open or claim anything; it only forwards to the inner getter
        /// between the two helper calls.
        /// </summary>
        public override bool CapSlpPresent
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpPresent");
                    bool result = this.m_objInnerService.CapSlpPresent;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpPresent", true, result);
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
        /// One of the rotation capabilities, forwarded without caching or comparison.
        /// </summary>
        public override bool CapSlpRight90
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpRight90");
                    bool result = this.m_objInnerService.CapSlpRight90;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpRight90", true, result);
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
        /// The value goes to ReturnFunction before the caller gets it, so the helper call comes
        /// first for every successful read.
        /// </summary>
        public override bool CapSlpRotate180
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpRotate180");
                    bool result = this.m_objInnerService.CapSlpRotate180;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpRotate180", true, result);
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
        /// The last of the per-station capability reads. Its pattern is the same as CapJrnUnderline
        /// and CapRecUnderline.
        /// </summary>
        public override bool CapSlpUnderline
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapSlpUnderline");
                    bool result = this.m_objInnerService.CapSlpUnderline;
                    m_objHelper.ReturnFunction(lCallIndex, "CapSlpUnderline", true, result);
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
        /// RetrieveStatistic, RetrieveStatistics and ResetStatistics below are forwarded without
        /// checking this capability.
        /// </summary>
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

        /// <summary>
        /// TransactionPrint below is forwarded whatever this reports.
        /// </summary>
        public override bool CapTransaction
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CapTransaction");
                    bool result = this.m_objInnerService.CapTransaction;
                    m_objHelper.ReturnFunction(lCallIndex, "CapTransaction", true, result);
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
        /// UpdateStatistic and UpdateStatistics below are forwarded without checking this value.
        /// </summary>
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
        /// Has both accessors. Each get and each set draws its own number, so a read following a
        /// write can be matched by number and name.
        /// </summary>
        public override PrinterCartridgeNotify CartridgeNotify
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CartridgeNotify");
                    PrinterCartridgeNotify result = this.m_objInnerService.CartridgeNotify;
                    m_objHelper.ReturnFunction(lCallIndex, "CartridgeNotify", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested PrinterCartridgeNotify value goes to the helper boxed with its enum
            // type before the inner assignment runs.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "CartridgeNotify", value);
                    this.m_objInnerService.CartridgeNotify = value;
                    m_objHelper.ReturnFunction(lCallIndex, "CartridgeNotify", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// An int with both accessors. Setting 100 passes a boxed 100 to CallSetProperty and then
        /// assigns 100 to the inner service; if the inner service rejects it, ThrowException
        /// follows under the same number.
        /// </summary>
        public override int CharacterSet
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CharacterSet");
                    int result = this.m_objInnerService.CharacterSet;
                    m_objHelper.ReturnFunction(lCallIndex, "CharacterSet", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // No range check here. Any int, including 0 or a negative value, is handed to the
            // helper and then to the inner service as given.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "CharacterSet", value);
                    this.m_objInnerService.CharacterSet = value;
                    m_objHelper.ReturnFunction(lCallIndex, "CharacterSet", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// The array reference from the inner service goes both to the helper and to the caller,
        /// and no copy is made here. A caller that changes an element changes the array the helper
        /// was given. A null array passes through as null.
        /// </summary>
        public override int[] CharacterSetList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CharacterSetList");
                    int[] result = this.m_objInnerService.CharacterSetList;
                    m_objHelper.ReturnFunction(lCallIndex, "CharacterSetList", true, result);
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
        /// A string, possibly null, passed straight through. It is a separate member from the
        /// string that CheckHealth(level) returns, and each is traced under its own number.
        /// </summary>
        public override string CheckHealthText
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CheckHealthText");
                    string result = this.m_objInnerService.CheckHealthText;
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
        /// Only read here. Claim and Release are separate traced methods further down.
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

        /// <summary>
        /// Read from the inner service on each access. The value is boxed for the helper and
        /// returned unchanged.
        /// </summary>
        public override bool CoverOpen
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "CoverOpen");
                    bool result = this.m_objInnerService.CoverOpen;
                    m_objHelper.ReturnFunction(lCallIndex, "CoverOpen", true, result);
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
        /// Read from the inner service, not from m_strDeviceName or the helper. The tracer's own
        /// device name goes to the helper only in Open.
        /// </summary>
        public override string DeviceDescription
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "DeviceDescription");
                    string result = this.m_objInnerService.DeviceDescription;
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
        /// Both accessors forward. A failing get or set goes through the same catch and rethrow as
        /// every other member.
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
            // Enabling goes through the setter path: the helper sees the requested bool before the
            // inner assignment runs, and ReturnFunction only if the assignment did not throw.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "DeviceEnabled", value);
                    this.m_objInnerService.DeviceEnabled = value;
                    m_objHelper.ReturnFunction(lCallIndex, "DeviceEnabled", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Comes from the inner service, so it can differ from m_strDeviceName, which a derived
        /// constructor sets and Open passes to the helper.
        /// </summary>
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
        /// PrinterErrorLevel is an enum. It is boxed with its type and returned unchanged.
        /// </summary>
        public override PrinterErrorLevel ErrorLevel
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "ErrorLevel");
                    PrinterErrorLevel result = this.m_objInnerService.ErrorLevel;
                    m_objHelper.ReturnFunction(lCallIndex, "ErrorLevel", true, result);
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
        /// A PrinterStation enum read straight from the inner service. The tracer keeps no record
        /// of earlier errors.
        /// </summary>
        public override PrinterStation ErrorStation
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "ErrorStation");
                    PrinterStation result = this.m_objInnerService.ErrorStation;
                    m_objHelper.ReturnFunction(lCallIndex, "ErrorStation", true, result);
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
        /// The string, possibly null, is given to the helper and to the caller as the same
        /// reference.
        /// </summary>
        public override string ErrorString
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "ErrorString");
                    string result = this.m_objInnerService.ErrorString;
                    m_objHelper.ReturnFunction(lCallIndex, "ErrorString", true, result);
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
        /// Both accessors forward. The event relays below do not read this flag; they pass on
        /// whatever the inner service raises.
        /// </summary>
        public override bool FlagWhenIdle
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "FlagWhenIdle");
                    bool result = this.m_objInnerService.FlagWhenIdle;
                    m_objHelper.ReturnFunction(lCallIndex, "FlagWhenIdle", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The bool is boxed for CallSetProperty. After a successful assignment, ReturnFunction
            // gets false and null.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "FlagWhenIdle", value);
                    this.m_objInnerService.FlagWhenIdle = value;
                    m_objHelper.ReturnFunction(lCallIndex, "FlagWhenIdle", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// A string array passed by reference, not copied, to both the helper and the caller. A
        /// null array passes through as null.
        /// </summary>
        public override string[] FontTypefaceList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "FontTypefaceList");
                    string[] result = this.m_objInnerService.FontTypefaceList;
                    m_objHelper.ReturnFunction(lCallIndex, "FontTypefaceList", true, result);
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
        /// Forwarded to the inner service. The event relays below have no freeze check of their
        /// own, so they pass on every event the inner service raises.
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
            // The requested bool reaches the helper before the inner assignment. If the inner
            // service rejects the change, the helper gets CallSetProperty and then ThrowException
            // under one number.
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
        /// An enum state read fresh on each access. It is boxed for ReturnFunction with its enum
        /// type.
        /// </summary>
        public override PrinterCartridgeStates JrnCartridgeState
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnCartridgeState");
                    PrinterCartridgeStates result = this.m_objInnerService.JrnCartridgeState;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnCartridgeState", true, result);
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
        /// Read and write forward separately. A get right after a set shows what the inner service
        /// kept, under a new number.
        /// </summary>
        public override PrinterColors JrnCurrentCartridge
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnCurrentCartridge");
                    PrinterColors result = this.m_objInnerService.JrnCurrentCartridge;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnCurrentCartridge", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The setter hands the requested PrinterColors to the helper first; the inner service
            // decides whether to accept it.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "JrnCurrentCartridge", value);
                    this.m_objInnerService.JrnCurrentCartridge = value;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnCurrentCartridge", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// A bool state, not cached. Each read asks the inner service.
        /// </summary>
        public override bool JrnEmpty
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnEmpty");
                    bool result = this.m_objInnerService.JrnEmpty;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnEmpty", true, result);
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
        /// Both accessors forward. The setter traces the requested bool even when the inner service
        /// ignores or rejects it.
        /// </summary>
        public override bool JrnLetterQuality
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnLetterQuality");
                    bool result = this.m_objInnerService.JrnLetterQuality;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLetterQuality", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // value is boxed for CallSetProperty; the assignment follows in the same try.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "JrnLetterQuality", value);
                    this.m_objInnerService.JrnLetterQuality = value;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLetterQuality", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// An int with both accessors. Setting 42 passes a boxed 42 to the helper and then assigns
        /// it. The inner service alone decides whether 42 is allowed; the tracer checks nothing.
        /// </summary>
        public override int JrnLineChars
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnLineChars");
                    int result = this.m_objInnerService.JrnLineChars;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineChars", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // Values out of the inner service's range still reach CallSetProperty before the inner
            // assignment throws.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "JrnLineChars", value);
                    this.m_objInnerService.JrnLineChars = value;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineChars", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// The int array comes back by reference and goes unchanged to both the helper and the
        /// caller.
        /// </summary>
        public override int[] JrnLineCharsList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnLineCharsList");
                    int[] result = this.m_objInnerService.JrnLineCharsList;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineCharsList", true, result);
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
        /// An int with both accessors, forwarded without any check.
        /// </summary>
        public override int JrnLineHeight
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnLineHeight");
                    int result = this.m_objInnerService.JrnLineHeight;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineHeight", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The setter's only output to the helper after success is ReturnFunction with false
            // and null; the new value is not read back.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "JrnLineHeight", value);
                    this.m_objInnerService.JrnLineHeight = value;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineHeight", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Both accessors forward. The value reaches the helper first, then the inner service.
        /// </summary>
        public override int JrnLineSpacing
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnLineSpacing");
                    int result = this.m_objInnerService.JrnLineSpacing;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineSpacing", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // A zero or negative spacing is forwarded as is; any rejection comes from the inner
            // service.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "JrnLineSpacing", value);
                    this.m_objInnerService.JrnLineSpacing = value;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineSpacing", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Read-only int. It is boxed for ReturnFunction and returned.
        /// </summary>
        public override int JrnLineWidth
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnLineWidth");
                    int result = this.m_objInnerService.JrnLineWidth;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnLineWidth", true, result);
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
        /// A bool state read on each access, never stored here.
        /// </summary>
        public override bool JrnNearEnd
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "JrnNearEnd");
                    bool result = this.m_objInnerService.JrnNearEnd;
                    m_objHelper.ReturnFunction(lCallIndex, "JrnNearEnd", true, result);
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
        /// Both accessors. This is separate from CapMapCharacterSet, and the setter does not check
        /// that capability before forwarding.
        /// </summary>
        public override bool MapCharacterSet
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "MapCharacterSet");
                    bool result = this.m_objInnerService.MapCharacterSet;
                    m_objHelper.ReturnFunction(lCallIndex, "MapCharacterSet", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested bool is traced first, then assigned.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "MapCharacterSet", value);
                    this.m_objInnerService.MapCharacterSet = value;
                    m_objHelper.ReturnFunction(lCallIndex, "MapCharacterSet", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// The property and its enum type share the name MapMode. Inside the getter, C# resolves
        /// the MapMode in the declaration of result as the type and the one after
        /// m_objInnerService. as the property.
        /// </summary>
        public override MapMode MapMode
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "MapMode");
                    MapMode result = this.m_objInnerService.MapMode;
                    m_objHelper.ReturnFunction(lCallIndex, "MapMode", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // value is a MapMode enum and is boxed with its type for CallSetProperty.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "MapMode", value);
                    this.m_objInnerService.MapMode = value;
                    m_objHelper.ReturnFunction(lCallIndex, "MapMode", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Read-only int. Each read draws its own number, unrelated to the number of the method
        /// call that may have produced this output.
        /// </summary>
        public override int OutputId
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "OutputId");
                    int result = this.m_objInnerService.OutputId;
                    m_objHelper.ReturnFunction(lCallIndex, "OutputId", true, result);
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
        /// Point is a struct. result holds a copy, boxing for ReturnFunction copies it again, and
        /// the caller gets its own copy, so none of the three can change another.
        /// </summary>
        public override System.Drawing.Point PageModeArea
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PageModeArea");
                    System.Drawing.Point result = this.m_objInnerService.PageModeArea;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeArea", true, result);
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
        /// PageModeDescriptors is an enum, boxed with its type and returned unchanged.
        /// </summary>
        public override PageModeDescriptors PageModeDescriptor
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PageModeDescriptor");
                    PageModeDescriptors result = this.m_objInnerService.PageModeDescriptor;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeDescriptor", true, result);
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
        /// An int position with both accessors, forwarded without any bounds check.
        /// </summary>
        public override int PageModeHorizontalPosition
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PageModeHorizontalPosition");
                    int result = this.m_objInnerService.PageModeHorizontalPosition;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeHorizontalPosition", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // Any int, including one beyond the page area, is traced and then handed to the inner
            // service, which alone may reject it.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "PageModeHorizontalPosition", value);
                    this.m_objInnerService.PageModeHorizontalPosition = value;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeHorizontalPosition", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Rectangle is a struct. The getter's result and the boxed copy given to the helper are
        /// separate copies of the one value read.
        /// </summary>
        public override System.Drawing.Rectangle PageModePrintArea
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PageModePrintArea");
                    System.Drawing.Rectangle result = this.m_objInnerService.PageModePrintArea;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModePrintArea", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The Rectangle is boxed as a copy for CallSetProperty. Changes the caller makes
            // afterwards to its own Rectangle do not reach the helper's copy.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "PageModePrintArea", value);
                    this.m_objInnerService.PageModePrintArea = value;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModePrintArea", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// As with MapMode, the enum type and the property share the name PageModePrintDirection.
        /// The declaration of result uses the type, and the member access uses the property.
        /// </summary>
        public override PageModePrintDirection PageModePrintDirection
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PageModePrintDirection");
                    PageModePrintDirection result = this.m_objInnerService.PageModePrintDirection;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModePrintDirection", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested direction is boxed for the helper before the inner assignment.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "PageModePrintDirection", value);
                    this.m_objInnerService.PageModePrintDirection = value;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModePrintDirection", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// PrinterStation enum with both accessors, read from and written to the inner service.
        /// </summary>
        public override PrinterStation PageModeStation
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PageModeStation");
                    PrinterStation result = this.m_objInnerService.PageModeStation;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeStation", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The new station value goes to the helper first; the inner service may reject a
            // station it does not support.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "PageModeStation", value);
                    this.m_objInnerService.PageModeStation = value;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeStation", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// An int with both accessors, forwarded like PageModeHorizontalPosition.
        /// </summary>
        public override int PageModeVerticalPosition
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "PageModeVerticalPosition");
                    int result = this.m_objInnerService.PageModeVerticalPosition;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeVerticalPosition", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The setter does not read back the position after assigning it.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "PageModeVerticalPosition", value);
                    this.m_objInnerService.PageModeVerticalPosition = value;
                    m_objHelper.ReturnFunction(lCallIndex, "PageModeVerticalPosition", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// PowerNotification enum with both accessors.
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
            // The requested value is boxed for the helper, then assigned to the inner service.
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
        /// The property and its enum type share the name PowerState, resolved in the getter as with
        /// MapMode.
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

        /// <summary>
        /// Rotation array passed by reference to the helper and the caller; no copy is made here.
        /// </summary>
        public override Rotation[] RecBarCodeRotationList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecBarCodeRotationList");
                    Rotation[] result = this.m_objInnerService.RecBarCodeRotationList;
                    m_objHelper.ReturnFunction(lCallIndex, "RecBarCodeRotationList", true, result);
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
        /// Like RecBarCodeRotationList, the same array object reaches the helper and the caller.
        /// </summary>
        public override Rotation[] RecBitmapRotationList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecBitmapRotationList");
                    Rotation[] result = this.m_objInnerService.RecBitmapRotationList;
                    m_objHelper.ReturnFunction(lCallIndex, "RecBitmapRotationList", true, result);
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
        /// A cartridge state enum, read fresh on each access and returned unchanged.
        /// </summary>
        public override PrinterCartridgeStates RecCartridgeState
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecCartridgeState");
                    PrinterCartridgeStates result = this.m_objInnerService.RecCartridgeState;
                    m_objHelper.ReturnFunction(lCallIndex, "RecCartridgeState", true, result);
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
        /// Both accessors forward; a get after a set shows what the inner service kept.
        /// </summary>
        public override PrinterColors RecCurrentCartridge
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecCurrentCartridge");
                    PrinterColors result = this.m_objInnerService.RecCurrentCartridge;
                    m_objHelper.ReturnFunction(lCallIndex, "RecCurrentCartridge", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested PrinterColors is traced before the inner assignment.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "RecCurrentCartridge", value);
                    this.m_objInnerService.RecCurrentCartridge = value;
                    m_objHelper.ReturnFunction(lCallIndex, "RecCurrentCartridge", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// A bool state read on each access, with nothing cached.
        /// </summary>
        public override bool RecEmpty
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecEmpty");
                    bool result = this.m_objInnerService.RecEmpty;
                    m_objHelper.ReturnFunction(lCallIndex, "RecEmpty", true, result);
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
        /// Both accessors forward the bool unchanged.
        /// </summary>
        public override bool RecLetterQuality
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecLetterQuality");
                    bool result = this.m_objInnerService.RecLetterQuality;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLetterQuality", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The setter sends value to the helper boxed, then to the inner service.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "RecLetterQuality", value);
                    this.m_objInnerService.RecLetterQuality = value;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLetterQuality", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// An int with both accessors. For instance, setting 48 passes a boxed 48 to
        /// CallSetProperty and then assigns 48. Whether 48 is one of the allowed values is up to
        /// the inner service.
        /// </summary>
        public override int RecLineChars
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecLineChars");
                    int result = this.m_objInnerService.RecLineChars;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineChars", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The tracer does not check value against RecLineCharsList; any int is forwarded.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "RecLineChars", value);
                    this.m_objInnerService.RecLineChars = value;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineChars", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// The int array reference is shared by the helper and the caller, and no copy is made
        /// here.
        /// </summary>
        public override int[] RecLineCharsList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecLineCharsList");
                    int[] result = this.m_objInnerService.RecLineCharsList;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineCharsList", true, result);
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
        /// Both accessors, forwarded without checks.
        /// </summary>
        public override int RecLineHeight
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecLineHeight");
                    int result = this.m_objInnerService.RecLineHeight;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineHeight", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // After a successful assignment, ReturnFunction gets false and null, because a setter
            // returns nothing.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "RecLineHeight", value);
                    this.m_objInnerService.RecLineHeight = value;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineHeight", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Both accessors forward the int unchanged.
        /// </summary>
        public override int RecLineSpacing
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecLineSpacing");
                    int result = this.m_objInnerService.RecLineSpacing;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineSpacing", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested spacing is traced before the inner assignment and is not read back
            // afterwards.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "RecLineSpacing", value);
                    this.m_objInnerService.RecLineSpacing = value;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineSpacing", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Read-only int, boxed for ReturnFunction and returned.
        /// </summary>
        public override int RecLineWidth
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecLineWidth");
                    int result = this.m_objInnerService.RecLineWidth;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLineWidth", true, result);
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
        /// Read-only int, read fresh on each access. CutPaper does not read it here.
        /// </summary>
        public override int RecLinesToPaperCut
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecLinesToPaperCut");
                    int result = this.m_objInnerService.RecLinesToPaperCut;
                    m_objHelper.ReturnFunction(lCallIndex, "RecLinesToPaperCut", true, result);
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
        /// A bool state read on each access.
        /// </summary>
        public override bool RecNearEnd
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecNearEnd");
                    bool result = this.m_objInnerService.RecNearEnd;
                    m_objHelper.ReturnFunction(lCallIndex, "RecNearEnd", true, result);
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
        /// Read-only int limit, forwarded without use by the tracer.
        /// </summary>
        public override int RecSidewaysMaxChars
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecSidewaysMaxChars");
                    int result = this.m_objInnerService.RecSidewaysMaxChars;
                    m_objHelper.ReturnFunction(lCallIndex, "RecSidewaysMaxChars", true, result);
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
        /// Read-only int limit, forwarded like RecSidewaysMaxChars.
        /// </summary>
        public override int RecSidewaysMaxLines
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RecSidewaysMaxLines");
                    int result = this.m_objInnerService.RecSidewaysMaxLines;
                    m_objHelper.ReturnFunction(lCallIndex, "RecSidewaysMaxLines", true, result);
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
        /// A Rotation enum with both accessors. RotatePrint below is a separate traced method and
        /// does not read this here.
        /// </summary>
        public override Rotation RotateSpecial
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "RotateSpecial");
                    Rotation result = this.m_objInnerService.RotateSpecial;
                    m_objHelper.ReturnFunction(lCallIndex, "RotateSpecial", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested Rotation is boxed for the helper, then assigned to the inner service.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "RotateSpecial", value);
                    this.m_objInnerService.RotateSpecial = value;
                    m_objHelper.ReturnFunction(lCallIndex, "RotateSpecial", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// The text is the inner service's own description, so callers see the inner service's
        /// description through the tracer.
        /// </summary>
        public override string ServiceObjectDescription
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "ServiceObjectDescription");
                    string result = this.m_objInnerService.ServiceObjectDescription;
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
        /// System.Version is a reference type. The same Version object, or null, is given to the
        /// helper and returned.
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
        /// Rotation array passed by reference to the helper and the caller.
        /// </summary>
        public override Rotation[] SlpBarCodeRotationList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpBarCodeRotationList");
                    Rotation[] result = this.m_objInnerService.SlpBarCodeRotationList;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpBarCodeRotationList", true, result);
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
        /// Same handling as SlpBarCodeRotationList: one array object for both the helper and the
        /// caller.
        /// </summary>
        public override Rotation[] SlpBitmapRotationList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpBitmapRotationList");
                    Rotation[] result = this.m_objInnerService.SlpBitmapRotationList;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpBitmapRotationList", true, result);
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
        /// A cartridge state enum, read fresh on each access.
        /// </summary>
        public override PrinterCartridgeStates SlpCartridgeState
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpCartridgeState");
                    PrinterCartridgeStates result = this.m_objInnerService.SlpCartridgeState;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpCartridgeState", true, result);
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
        /// Both accessors forward to the inner service.
        /// </summary>
        public override PrinterColors SlpCurrentCartridge
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpCurrentCartridge");
                    PrinterColors result = this.m_objInnerService.SlpCurrentCartridge;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpCurrentCartridge", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested PrinterColors is traced and then assigned, with no read-back.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "SlpCurrentCartridge", value);
                    this.m_objInnerService.SlpCurrentCartridge = value;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpCurrentCartridge", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// A bool state read on each access.
        /// </summary>
        public override bool SlpEmpty
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpEmpty");
                    bool result = this.m_objInnerService.SlpEmpty;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpEmpty", true, result);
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
        /// Both accessors forward the bool unchanged.
        /// </summary>
        public override bool SlpLetterQuality
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpLetterQuality");
                    bool result = this.m_objInnerService.SlpLetterQuality;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLetterQuality", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // value is boxed for CallSetProperty before the inner assignment.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "SlpLetterQuality", value);
                    this.m_objInnerService.SlpLetterQuality = value;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLetterQuality", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// An int with both accessors. The tracer does not compare value with SlpLineCharsList.
        /// </summary>
        public override int SlpLineChars
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpLineChars");
                    int result = this.m_objInnerService.SlpLineChars;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineChars", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // Any int, whether or not the inner service allows it, reaches the helper first.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "SlpLineChars", value);
                    this.m_objInnerService.SlpLineChars = value;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineChars", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// The int array reference is shared by the helper and the caller.
        /// </summary>
        public override int[] SlpLineCharsList
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpLineCharsList");
                    int[] result = this.m_objInnerService.SlpLineCharsList;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineCharsList", true, result);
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
        /// Both accessors forward without checks.
        /// </summary>
        public override int SlpLineHeight
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpLineHeight");
                    int result = this.m_objInnerService.SlpLineHeight;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineHeight", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // A rejected height is seen by the helper as CallSetProperty followed by
            // ThrowException under one number.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "SlpLineHeight", value);
                    this.m_objInnerService.SlpLineHeight = value;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineHeight", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Both accessors forward the int unchanged.
        /// </summary>
        public override int SlpLineSpacing
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpLineSpacing");
                    int result = this.m_objInnerService.SlpLineSpacing;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineSpacing", true, result);
                    return result;
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
            // The requested spacing goes to the helper boxed, then to the inner service.
            set
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallSetProperty(lCallIndex, "SlpLineSpacing", value);
                    this.m_objInnerService.SlpLineSpacing = value;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineSpacing", false, null);
                }
                catch (Exception e)
                {
                    this.m_objHelper.ThrowException(lCallIndex, e);
                    throw (e);
                }
            }
        }

        /// <summary>
        /// Read-only int, boxed for ReturnFunction.
        /// </summary>
        public override int SlpLineWidth
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpLineWidth");
                    int result = this.m_objInnerService.SlpLineWidth;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLineWidth", true, result);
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
        /// Read-only int, read fresh on each access.
        /// </summary>
        public override int SlpLinesNearEndToEnd
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpLinesNearEndToEnd");
                    int result = this.m_objInnerService.SlpLinesNearEndToEnd;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpLinesNearEndToEnd", true, result);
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
        /// Read-only int limit, forwarded without use here.
        /// </summary>
        public override int SlpMaxLines
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpMaxLines");
                    int result = this.m_objInnerService.SlpMaxLines;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpMaxLines", true, result);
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
        /// A bool state read on each access.
        /// </summary>
        public override bool SlpNearEnd
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpNearEnd");
                    bool result = this.m_objInnerService.SlpNearEnd;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpNearEnd", true, result);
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
        /// PrinterSide enum, read-only here. ChangePrintSide below is the traced method that takes
        /// a PrinterSide.
        /// </summary>
        public override PrinterSide SlpPrintSide
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpPrintSide");
                    PrinterSide result = this.m_objInnerService.SlpPrintSide;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpPrintSide", true, result);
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
        /// Read-only int limit, forwarded unchanged.
        /// </summary>
        public override int SlpSidewaysMaxChars
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpSidewaysMaxChars");
                    int result = this.m_objInnerService.SlpSidewaysMaxChars;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpSidewaysMaxChars", true, result);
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
        /// Read-only int limit, forwarded unchanged.
        /// </summary>
        public override int SlpSidewaysMaxLines
        {
            get
            {
                long lCallIndex = GetCallIndex();
                try
                {
                    m_objHelper.CallGetProperty(lCallIndex, "SlpSidewaysMaxLines");
                    int result = this.m_objInnerService.SlpSidewaysMaxLines;
                    m_objHelper.ReturnFunction(lCallIndex, "SlpSidewaysMaxLines", true, result);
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
        /// ControlState enum read from the inner service, not worked out by the tracer. A tracer
        /// that has not opened its inner service still asks the inner object.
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
        /// Methods use CallMethod with an argument array in place of CallGetProperty. A timeout of
        /// 5000 becomes new object[] { 5000 }, with the int boxed, before the inner call gets the
        /// same 5000.
        /// </summary>
        public override void BeginInsertion(int timeout)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "BeginInsertion", new object[] { timeout });
                this.m_objInnerService.BeginInsertion(timeout);
                this.m_objHelper.ReturnFunction(lCallIndex, "BeginInsertion", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The single int argument is boxed into a one-element array for the helper. The inner call
        /// gets the original int.
        /// </summary>
        public override void BeginRemoval(int timeout)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "BeginRemoval", new object[] { timeout });
                this.m_objInnerService.BeginRemoval(timeout);
                this.m_objHelper.ReturnFunction(lCallIndex, "BeginRemoval", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The PrinterSide argument is boxed with its enum type into the argument array.
        /// </summary>
        public override void ChangePrintSide(PrinterSide side)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "ChangePrintSide", new object[] { side });
                this.m_objInnerService.ChangePrintSide(side);
                this.m_objHelper.ReturnFunction(lCallIndex, "ChangePrintSide", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Unlike the void methods, this passes true and the returned string, possibly null, to
        /// ReturnFunction, and then returns that same string.
        /// </summary>
        public override string CheckHealth(HealthCheckLevel level)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "CheckHealth", new object[] { level });
                string result = this.m_objInnerService.CheckHealth(level);
                this.m_objHelper.ReturnFunction(lCallIndex, "CheckHealth", true, result);
                return result;
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The timeout is traced before the inner Claim, so a Claim that blocks and then fails
        /// shows CallMethod first and ThrowException later under one number.
        /// </summary>
        public override void Claim(int timeout)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "Claim", new object[] { timeout });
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
        /// A method without parameters passes null, not an empty array, as its argument list.
        /// </summary>
        public override void ClearOutput()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                // The helper must accept a null argument list here and in the other methods
                // without parameters.
                this.m_objHelper.CallMethod(lCallIndex, "ClearOutput", null);
                this.m_objInnerService.ClearOutput();
                this.m_objHelper.ReturnFunction(lCallIndex, "ClearOutput", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Forwards with a null argument list and a void return, so ReturnFunction gets false and
        /// null.
        /// </summary>
        public override void ClearPrintArea()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "ClearPrintArea", null);
                this.m_objInnerService.ClearPrintArea();
                this.m_objHelper.ReturnFunction(lCallIndex, "ClearPrintArea", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The percentage is passed as given, with no range check, so 0 or 150 reach both the
        /// helper and the inner service unchanged.
        /// </summary>
        public override void CutPaper(int percentage)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "CutPaper", new object[] { percentage });
                this.m_objInnerService.CutPaper(percentage);
                this.m_objHelper.ReturnFunction(lCallIndex, "CutPaper", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The argument array holds the same obj reference that the inner service then receives;
        /// nothing is copied. The result is handed to ReturnFunction with true and then returned.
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
        /// A method without parameters, forwarded with a null argument list.
        /// </summary>
        public override void EndInsertion()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "EndInsertion", null);
                this.m_objInnerService.EndInsertion();
                this.m_objHelper.ReturnFunction(lCallIndex, "EndInsertion", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Forwarded like EndInsertion, with a null argument list and no return value.
        /// </summary>
        public override void EndRemoval()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "EndRemoval", null);
                this.m_objInnerService.EndRemoval();
                this.m_objHelper.ReturnFunction(lCallIndex, "EndRemoval", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The PrinterMarkFeeds argument is boxed with its type. CapRecMarkFeed is not checked
        /// first.
        /// </summary>
        public override void MarkFeed(PrinterMarkFeeds type)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "MarkFeed", new object[] { type });
                this.m_objInnerService.MarkFeed(type);
                this.m_objHelper.ReturnFunction(lCallIndex, "MarkFeed", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The PageModePrintControl enum is boxed for the helper, then passed unchanged to the
        /// inner service.
        /// </summary>
        public override void PageModePrint(PageModePrintControl control)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "PageModePrint", new object[] { control });
                this.m_objInnerService.PageModePrint(control);
                this.m_objHelper.ReturnFunction(lCallIndex, "PageModePrint", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// All seven arguments go into the array in signature order, so the helper sees station,
        /// data, symbology, height, width, alignment, textPosition as positions 0 to 6. The ints
        /// and enums are boxed.
        /// </summary>
        public override void PrintBarCode(PrinterStation station, string data, BarCodeSymbology symbology, int height, int width, int alignment, BarCodeTextPosition textPosition)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "PrintBarCode", new object[] { station, data, symbology, height, width, alignment, textPosition });
                this.m_objInnerService.PrintBarCode(station, data, symbology, height, width, alignment, textPosition);
                this.m_objHelper.ReturnFunction(lCallIndex, "PrintBarCode", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Only the fileName string is traced. The tracer does not open or check the file; that is
        /// left to the inner service.
        /// </summary>
        public override void PrintBitmap(PrinterStation station, string fileName, int width, int alignment)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "PrintBitmap", new object[] { station, fileName, width, alignment });
                this.m_objInnerService.PrintBitmap(station, fileName, width, alignment);
                this.m_objHelper.ReturnFunction(lCallIndex, "PrintBitmap", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// station and data go to the helper and then to the inner service as given; data is not
        /// changed or checked.
        /// </summary>
        public override void PrintImmediate(PrinterStation station, string data)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "PrintImmediate", new object[] { station, data });
                this.m_objInnerService.PrintImmediate(station, data);
                this.m_objHelper.ReturnFunction(lCallIndex, "PrintImmediate", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The Bitmap is passed by reference, so the helper and the inner service get the same
        /// object. The tracer neither copies nor disposes it.
        /// </summary>
        public override void PrintMemoryBitmap(PrinterStation station, Bitmap data, int width, int alignment)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "PrintMemoryBitmap", new object[] { station, data, width, alignment });
                this.m_objInnerService.PrintMemoryBitmap(station, data, width, alignment);
                this.m_objHelper.ReturnFunction(lCallIndex, "PrintMemoryBitmap", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// data reaches the helper and the inner service unchanged, including any control
        /// characters it holds.
        /// </summary>
        public override void PrintNormal(PrinterStation station, string data)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "PrintNormal", new object[] { station, data });
                this.m_objInnerService.PrintNormal(station, data);
                this.m_objHelper.ReturnFunction(lCallIndex, "PrintNormal", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Three arguments in signature order. A null data1 or data2 is placed in the array as
        /// null.
        /// </summary>
        public override void PrintTwoNormal(PrinterStation stations, string data1, string data2)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "PrintTwoNormal", new object[] { stations, data1, data2 });
                this.m_objInnerService.PrintTwoNormal(stations, data1, data2);
                this.m_objHelper.ReturnFunction(lCallIndex, "PrintTwoNormal", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// A method without parameters with a null argument list. The result of Release on the
        /// inner service decides success.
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
        /// The statistic name is traced as one string element. A null name becomes a null element.
        /// </summary>
        public override void ResetStatistic(string statistic)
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
        /// This overload and the two below all use the name "ResetStatistics". Here the argument
        /// list is null, which sets it apart from the others.
        /// </summary>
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
        /// new object[] { statistics } makes a one-element array that holds the string array
        /// itself, so the helper sees one argument, not one per name.
        /// </summary>
        public override void ResetStatistics(string[] statistics)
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

        /// <summary>
        /// The StatisticCategories enum is boxed as the single argument. The name string is the
        /// same as in the other overloads.
        /// </summary>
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

        /// <summary>
        /// The returned string goes to ReturnFunction with true and is then returned, the same
        /// reference in both places.
        /// </summary>
        public override string RetrieveStatistic(string statistic)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistic", new object[] { statistic });
                string result = this.m_objInnerService.RetrieveStatistic(statistic);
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
        /// The overload without parameters passes null as its argument list and traces the returned
        /// string.
        /// </summary>
        public override string RetrieveStatistics()
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", null);
                string result = this.m_objInnerService.RetrieveStatistics();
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
        /// As with ResetStatistics, the string array becomes one element of the argument array.
        /// </summary>
        public override string RetrieveStatistics(string[] statistics)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", new object[] { statistics });
                string result = this.m_objInnerService.RetrieveStatistics(statistics);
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
        /// The enum overload, told apart from the other RetrieveStatistics calls in the helper only
        /// by its argument type.
        /// </summary>
        public override string RetrieveStatistics(StatisticCategories statistics)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RetrieveStatistics", new object[] { statistics });
                string result = this.m_objInnerService.RetrieveStatistics(statistics);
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
        /// Both enums are boxed with their types. The CapRec and CapSlp rotation capabilities are
        /// not checked here.
        /// </summary>
        public override void RotatePrint(PrinterStation station, PrintRotation rotation)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "RotatePrint", new object[] { station, rotation });
                this.m_objInnerService.RotatePrint(station, rotation);
                this.m_objHelper.ReturnFunction(lCallIndex, "RotatePrint", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Five arguments in signature order. The file is not opened by the tracer.
        /// </summary>
        public override void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, int width, int alignment)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "SetBitmap", new object[] { bitmapNumber, station, fileName, width, alignment });
                this.m_objInnerService.SetBitmap(bitmapNumber, station, fileName, width, alignment);
                this.m_objHelper.ReturnFunction(lCallIndex, "SetBitmap", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The PrinterLogoLocation enum and the data string are traced, then forwarded unchanged.
        /// </summary>
        public override void SetLogo(PrinterLogoLocation location, string data)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "SetLogo", new object[] { location, data });
                this.m_objInnerService.SetLogo(location, data);
                this.m_objHelper.ReturnFunction(lCallIndex, "SetLogo", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// The station and the PrinterTransactionControl enum are boxed in order and forwarded.
        /// </summary>
        public override void TransactionPrint(PrinterStation station, PrinterTransactionControl control)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "TransactionPrint", new object[] { station, control });
                this.m_objInnerService.TransactionPrint(station, control);
                this.m_objHelper.ReturnFunction(lCallIndex, "TransactionPrint", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// value is an object and goes into the array as is: a null value becomes a null element,
        /// and a reference is not copied.
        /// </summary>
        public override void UpdateStatistic(string name, object value)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "UpdateStatistic", new object[] { name, value });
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
        /// The Statistic array is placed in the argument array as one element, not spread out.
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
        /// The enum and the object value are traced in signature order and forwarded unchanged.
        /// </summary>
        public override void UpdateStatistics(StatisticCategories statistics, object value)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "UpdateStatistics", new object[] { statistics, value });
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
        /// station and data are traced and then forwarded. The inner service decides validity, and
        /// a failure comes back as an exception through the catch.
        /// </summary>
        public override void ValidateData(PrinterStation station, string data)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "ValidateData", new object[] { station, data });
                this.m_objInnerService.ValidateData(station, data);
                this.m_objHelper.ReturnFunction(lCallIndex, "ValidateData", false, null);
            }
            catch (Exception e)
            {
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        /// <summary>
        /// Open is the only place StartTrace is called, so the helper cannot be in trace mode for
        /// this instance until Open has run. Setup happens before the inner Open, so the inner Open
        /// itself can be traced.
        /// </summary>
        public override void Open()
        {
            // Read Configuration
            String strFile = GetConfigurationProperty("Upos.trace.file");
            // The size is read as text and parsed below. A missing entry yields null and turns
            // tracing off.
            String strSize = GetConfigurationProperty("Upos.trace.max.size");
            // The on/off setting, parsed by Boolean.Parse below.
            String strTrace = GetConfigurationProperty("Upos.tracing");

            // Defaults used when any of the three entries is missing: tracing off and a size of 0.
            Int32 nMaxSize = 0;
            bool bTrace = false;
            // All three entries must be present. A file and a size without the on/off setting
            // still leave tracing off.
            if ((strFile != null) && (strSize != null) && (strTrace != null))
            {
                // Int32.Parse throws FormatException or OverflowException on text such as "10KB"
                // or a value beyond the int range, and either one goes to the catch.
                try
                {
                    // The configured size is in kilobytes.
                    nMaxSize = Int32.Parse(strSize) * 1024;
                    // Boolean.Parse accepts "true" or "false" in any letter case, with surrounding
                    // white space. "1" or "yes" throws FormatException. With size "512" and
                    // tracing "yes", nMaxSize is already 524288 when this line throws.
                    bTrace = Boolean.Parse(strTrace);
                }
                catch
                {
                    // Any parse failure turns tracing off. nMaxSize keeps whatever was parsed
                    // before the failure, which is 0 when the size itself failed.
                    bTrace = false;
                }
            }

            // Read even when tracing is off, because the helper gets the device data either way.
            String logicalName = GetConfigurationProperty("LogicalName");

            // The category and the name come from fields; the name depends on a derived
            // constructor having set m_strDeviceName.
            m_objHelper.InitializeDeviceInformation(this.m_strDeviceCategory, this.m_strDeviceName, logicalName);
            // Called even when bTrace is false, and then possibly with a null file and a size of
            // 0.
            m_objHelper.StartTrace(bTrace, strFile, nMaxSize);

            // The number for Open is drawn only after StartTrace, so the trace state StartTrace
            // leaves decides whether Open gets a number or 0.
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "Open", null);
                // The inner Open runs inside the try, so its failure is reported under Open's
                // number.
                this.m_objInnerService.Open();
                this.m_objHelper.ReturnFunction(lCallIndex, "Open", false, null);
            }
            catch (Exception eOpen)
            {
                // The failure is handed to the helper before EndTrace, while the helper is still
                // running.
                this.m_objHelper.ThrowException(lCallIndex, eOpen);
                // A failed Open stops the helper before the exception is thrown again, so a later
                // Open call runs the whole setup once more.
                m_objHelper.EndTrace();
                throw (eOpen);
            }
        }

        /// <summary>
        /// Tracing ends only after a successful inner Close.
        /// </summary>
        public override void Close()
        {
            // Close draws its number while tracing is still on, so the Close call itself can be
            // traced.
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "Close", null);
                // If the inner Close throws, the lines after it, ReturnFunction and EndTrace, are
                // skipped.
                this.m_objInnerService.Close();
                this.m_objHelper.ReturnFunction(lCallIndex, "Close", false, null);

                // EndTrace follows ReturnFunction, so the return of Close reaches the helper
                // before the helper stops.
                m_objHelper.EndTrace();
            }
            catch (Exception e)
            {
                // After a failed inner Close the helper is left as it was, so a retried Close is
                // traced as well.
                this.m_objHelper.ThrowException(lCallIndex, e);
                throw (e);
            }
        }

        #region For GP Server
        /// <summary>
        /// Unlike the other bool reads, the value is turned into text before ReturnFunction. True
        /// becomes "True", so the helper gets a string here and a boxed bool elsewhere. The bool
        /// itself is returned.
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
                    // bool.ToString gives "True" or "False" with a capital first letter.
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
        /// The same string conversion as CapCompareFirmwareVersion; the caller still gets the bool.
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
        /// This ends with CallEndMethod instead of ReturnFunction, passing both the file name and
        /// the result in one array.
        /// </summary>
        public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "CompareFirmwareVersion", new object[] { firmwareFileName });
                CompareFirmwareResult result = this.m_objInnerService.CompareFirmwareVersion(firmwareFileName);
                // result is the second element, after firmwareFileName. It is boxed if
                // CompareFirmwareResult is a value type.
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
        /// Ends with CallEndMethod and only the file name. Nothing is returned, and the file is not
        /// opened here.
        /// </summary>
        public override void UpdateFirmware(string firmwareFileName)
        {
            long lCallIndex = GetCallIndex();
            try
            {
                this.m_objHelper.CallMethod(lCallIndex, "UpdateFirmware", new object[] { firmwareFileName });
                this.m_objInnerService.UpdateFirmware(firmwareFileName);
                // Reached only if the inner UpdateFirmware returned without throwing.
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
            add
            {
                // The tracer subscribes its own handler to the inner service only while its
                // private list is empty, that is, for the first subscriber. Later subscribers only
                // join TraceDirectIOEvent, so the inner service holds one tracer handler however
                // many subscribers there are.
                if (this.TraceDirectIOEvent == null)
                {
                    // The inner subscription comes before the local add. If subscribing to the
                    // inner service throws, the caller's handler is not added.
                    this.m_objInnerService.DirectIOEvent += new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
                }
                // Adds the caller's delegate to the private event, which keeps the actual
                // subscriber list.
                this.TraceDirectIOEvent += value;
            }
            remove
            {
                // Removing first and then testing for null detaches from the inner service just as
                // the last subscriber leaves. With two subscribers, the first removal keeps the
                // inner subscription, and the second empties the list and detaches.
                this.TraceDirectIOEvent -= value;
                if (this.TraceDirectIOEvent == null)
                {
                    // A new delegate for the same instance and method compares equal to the one
                    // added earlier, so this removes that earlier subscription from the inner
                    // service.
                    this.m_objInnerService.DirectIOEvent -= new DirectIOEventHandler(m_objInnerService_DirectIOEvent);
                }
            }
        }

        /// <summary>
        /// The attribute applies to the add and remove methods the compiler makes for this
        /// field-like event, so each += and -= on it runs synchronized on this instance.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        private event DirectIOEventHandler TraceDirectIOEvent;

        /// <summary>
        /// Runs on whichever thread the inner service raises DirectIOEvent on. sender is passed on
        /// as the inner service gave it, so subscribers see the inner object as the sender, not the
        /// tracer.
        /// </summary>
        private void m_objInnerService_DirectIOEvent(Object sender, DirectIOEventArgs e)
        {
            // Events take numbers from the same counter as calls. An event raised during a method
            // call gets a higher number than that call.
            long lCallIndex = GetCallIndex();
            try
            {
                // FireEvent comes before the subscribers run and EndEvent after they return, so
                // the two calls bracket the time spent in subscriber code.
                this.m_objHelper.FireEvent(lCallIndex, "DirectIOEvent", e);
                // fire event
                if (TraceDirectIOEvent != null)
                {
                    // Subscribers run in the order they were added. An exception from one stops
                    // the rest and skips EndEvent.
                    TraceDirectIOEvent(sender, e);
                }
                this.m_objHelper.EndEvent(lCallIndex, "DirectIOEvent", e);
            }
            catch (Exception ee)
            {
                // An exception from a subscriber or from the helper goes to ThrowException and
                // then back into the inner service's code that raised the event.
                this.m_objHelper.ThrowException(lCallIndex, ee);
                throw (ee);
            }
        }

        // StatusUpdate Event
        public override event StatusUpdateEventHandler StatusUpdateEvent
        {
            add
            {
                // Subscribes to the inner StatusUpdateEvent only when the private list is empty.
                // Further subscribers share that one inner subscription.
                if (this.TraceStatusUpdateEvent == null)
                {
                    this.m_objInnerService.StatusUpdateEvent += new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
                }
                // The caller's handler joins the private list after the inner subscription has
                // succeeded.
                this.TraceStatusUpdateEvent += value;
            }
            remove
            {
                // The handler is removed first. The null test that follows then detaches from the
                // inner service only when no subscriber remains.
                this.TraceStatusUpdateEvent -= value;
                if (this.TraceStatusUpdateEvent == null)
                {
                    // A fresh delegate to the same method on this instance matches the one added,
                    // so this undoes the inner subscription.
                    this.m_objInnerService.StatusUpdateEvent -= new StatusUpdateEventHandler(m_objInnerService_StatusUpdateEvent);
                }
            }
        }

        /// <summary>
        /// Synchronizes the compiler-made add and remove methods of this private event on this
        /// instance.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        private event StatusUpdateEventHandler TraceStatusUpdateEvent;

        /// <summary>
        /// Relays the inner StatusUpdateEvent with the inner sender and the event arguments
        /// unchanged.
        /// </summary>
        private void m_objInnerService_StatusUpdateEvent(Object sender, StatusUpdateEventArgs e)
        {
            // The number comes from the shared counter, or is 0 when tracing is off.
            long lCallIndex = GetCallIndex();
            try
            {
                // The event arguments object is given to the helper as the same reference the
                // subscribers then receive.
                this.m_objHelper.FireEvent(lCallIndex, "StatusUpdateEvent", e);
                // fire event
                if (TraceStatusUpdateEvent != null)
                {
                    // If no subscriber remains by this point, nothing is invoked, but EndEvent is
                    // still called below.
                    TraceStatusUpdateEvent(sender, e);
                }
                // Reached only if every subscriber returned without throwing.
                this.m_objHelper.EndEvent(lCallIndex, "StatusUpdateEvent", e);
            }
            catch (Exception ee)
            {
                // The subscriber's exception is thrown again into the inner service's
                // event-raising code after it reaches ThrowException.
                this.m_objHelper.ThrowException(lCallIndex, ee);
                throw (ee);
            }
        }

        // Error Event
        public override event DeviceErrorEventHandler ErrorEvent
        {
            add
            {
                // The first subscriber causes a single subscription to the inner ErrorEvent; later
                // subscribers only join the private list.
                if (this.TraceErrorEvent == null)
                {
                    // If the inner service throws here, the caller's handler is not added to the
                    // private list.
                    this.m_objInnerService.ErrorEvent += new DeviceErrorEventHandler(m_objInnerService_ErrorEvent);
                }
                // The private list holds the caller's handlers; the inner service holds only the
                // tracer's own handler.
                this.TraceErrorEvent += value;
            }
            remove
            {
                // Removing a handler that was never added leaves the list unchanged. An already
                // empty list then leads to one more inner removal, which removes nothing.
                this.TraceErrorEvent -= value;
                if (this.TraceErrorEvent == null)
                {
                    // Detaches the tracer from the inner ErrorEvent once no subscriber is left.
                    this.m_objInnerService.ErrorEvent -= new DeviceErrorEventHandler(m_objInnerService_ErrorEvent);
                }
            }
        }

        /// <summary>
        /// The private event's add and remove run synchronized on this instance.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        private event DeviceErrorEventHandler TraceErrorEvent;

        /// <summary>
        /// Relays the inner ErrorEvent. The DeviceErrorEventArgs object reaches the helper and the
        /// subscribers as the same reference, so a change one subscriber makes to it is seen by the
        /// subscribers after it and by EndEvent.
        /// </summary>
        private void m_objInnerService_ErrorEvent(Object sender, DeviceErrorEventArgs e)
        {
            // An event relay draws its number just like a call, or gets 0 while tracing is off.
            long lCallIndex = GetCallIndex();
            try
            {
                // FireEvent runs before any subscriber, so even a subscriber that throws has the
                // event's start passed to the helper.
                this.m_objHelper.FireEvent(lCallIndex, "ErrorEvent", e);
                // fire event
                if (TraceErrorEvent != null)
                {
                    // Subscribers run in the order they were added; the event arguments are passed
                    // on as received.
                    TraceErrorEvent(sender, e);
                }
                // EndEvent runs after the last subscriber and receives the same arguments object.
                this.m_objHelper.EndEvent(lCallIndex, "ErrorEvent", e);
            }
            catch (Exception ee)
            {
                // A failure in a subscriber or in the helper is reported under this event's number
                // and thrown again.
                this.m_objHelper.ThrowException(lCallIndex, ee);
                throw (ee);
            }
        }

        // OutputComplete Event
        public override event OutputCompleteEventHandler OutputCompleteEvent
        {
            add
            {
                // Subscribes to the inner OutputCompleteEvent only for the first subscriber.
                if (this.TraceOutputCompleteEvent == null)
                {
                    // The inner subscription uses a new delegate to this instance's relay method;
                    // remove later matches it by instance and method.
                    this.m_objInnerService.OutputCompleteEvent += new OutputCompleteEventHandler(m_objInnerService_OutputCompleteEvent);
                }
                // The caller's handler is added after the inner subscription.
                this.TraceOutputCompleteEvent += value;
            }
            remove
            {
                // Removal happens first, so the null test below sees the list as it is after this
                // removal.
                this.TraceOutputCompleteEvent -= value;
                if (this.TraceOutputCompleteEvent == null)
                {
                    // Once the last subscriber is gone, the tracer detaches from the inner
                    // OutputCompleteEvent.
                    this.m_objInnerService.OutputCompleteEvent -= new OutputCompleteEventHandler(m_objInnerService_OutputCompleteEvent);
                }
            }
        }

        /// <summary>
        /// Synchronizes the compiler-made accessors of this private event on this instance.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        private event OutputCompleteEventHandler TraceOutputCompleteEvent;

        /// <summary>
        /// Relays the inner OutputCompleteEvent to the tracer's subscribers, passing the sender and
        /// arguments through unchanged.
        /// </summary>
        private void m_objInnerService_OutputCompleteEvent(Object sender, OutputCompleteEventArgs e)
        {
            // Takes a number from the shared counter, so this event can be placed in order against
            // the calls traced around it.
            long lCallIndex = GetCallIndex();
            try
            {
                // The helper gets the arguments before the subscribers do.
                this.m_objHelper.FireEvent(lCallIndex, "OutputCompleteEvent", e);
                // fire event
                if (TraceOutputCompleteEvent != null)
                {
                    // Subscribers run one after another on the inner service's thread, and an
                    // exception from one stops those after it.
                    TraceOutputCompleteEvent(sender, e);
                }
                // EndEvent marks the return of the last subscriber for this event number.
                this.m_objHelper.EndEvent(lCallIndex, "OutputCompleteEvent", e);
            }
            catch (Exception ee)
            {
                // The exception goes to ThrowException and is then thrown into the inner service's
                // code that raised the event.
                this.m_objHelper.ThrowException(lCallIndex, ee);
                throw (ee);
            }
        }
    }
}
