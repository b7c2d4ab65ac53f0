/*
 * Implements a UPOS ElectronicJournal service object that records a printer's output into journal
 * files and replays it by markers. Open reads the entry and the device-information file and
 * creates the port. Claim opens the port, builds the printer's state, response analyzer and
 * initializer, initializes the printer, then makes the journal's queues, files and worker thread,
 * and last the output object. Each job (print, query, erase, recording) is a runner object.
 * Asynchronous runners go to a command queue that one background worker drains; synchronous ones
 * run on the caller. Both take m_objJobLock, so only one job touches the files at a time. Job
 * events return through FireOposEvent into the shim state, which hands them to FireQueuedEvent.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Threading;
using Microsoft.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;

using com.privato.pos.comm;
using com.privato.upos.ej.cmd;
using com.privato.upos.ej.cmd.implementors;
using com.privato.upos.ej.io;
using com.privato.upos.ej.state;
using com.privato.upos.pntr;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;
using com.privato.upos.stat;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;

namespace com.privato.upos.ej
{
	/// <summary>
	/// The electronic journal service: it keeps what its printer prints in files of a folder on
	/// the PC (the entry's EJDirectory) and gives it back by markers, as a query file or printed
	/// again.
	/// </summary>
	/// <remarks>
	/// The entry names the printer (PhysicalPrinterName, PortName, PortType), the journal's
	/// folder (EJDirectory), the kilobytes it may hold (EJMaximumSize) and the device-information
	/// file (ConfigurationFile). The journal reads its device as "PhysicalPrinterName_EJ" there:
	/// the printer's classes it uses (PrinterCommon, PrinterInitialize, PrinterIO) and its own
	/// settings (ElectronicJournal). Claim opens the printer's port and initializes the printer as
	/// the printer service does; the journal then prints through the printer's output class, and
	/// records what the printer service sends through the same class (CommonOutputToPrinterAndEJ).
	/// Jobs run one after the other: asynchronous ones (AsyncMode) on a worker thread in order of
	/// the command queue, synchronous ones on the caller's thread between them.
	/// </remarks>
	public class CommonEJService : ElectronicJournal, AccessToEJService, BaseConfigProperties
	{
		/// <summary>
		/// Holds open/claimed/enabled state and the event queue. The journal methods that need the
		/// device in use call VerifyState(true, true). Release, ClearInput, ClearOutput and the
		/// DeviceEnabled setter call (true, false). Claim, Close and the property accessors call
		/// (false, false).
		/// </summary>
		private readonly ShimDeviceState m_objState;

		/// <summary>
		/// Builds the entry at Open and receives statistics print data from the journal's classes.
		/// </summary>
		protected CommonServiceHelper m_objServiceHelper;
		/// <summary>
		/// Its state struct holds the print and query states. GetState combines them, and
		/// SetCommonState copies the result into CommonProperties.State.
		/// </summary>
		protected EJProperties m_objProperties;
		/// <summary>
		/// Stays null until Open finds the entry; Open throws NoService when it is missing.
		/// </summary>
		protected UPOSEntry m_objEntry;
		/// <summary>Stations of the printer whose state is confirmed before the journal prints.</summary>
		protected int[] m_aiConfirmStateStations = new int[] { 0 };

		#region Settings
		protected string m_strXmlConfigFile = "";
		protected string m_strPhysicalDeviceName = "";
		protected string m_strLogicalName = "";
		protected string m_strPortName = "";
		protected string m_strEJDirectory = "";
		/// <summary>
		/// -1 means the entry has no InitializeResponseTimeout; InitializePrinter applies the value
		/// only when it is 0 or more.
		/// </summary>
		protected int m_iXmlInitializeResponseTimeout = -1;
		/// <summary>
		/// -1 means the entry has no MemorySwitch, and the printer's setting is then left alone.
		/// </summary>
		protected int m_iXmlMemorySwitch = -1;
		protected string m_strXmlExceptionClass = "";
		protected string m_strXmlExceptionClassAssem = "";
		protected string m_strXmlInitClass = "";
		protected string m_strXmlInitClassAssem = "";
		protected string m_strXmlResAnalyzeClass = "";
		protected string m_strXmlResAnalyzeClassAssem = "";
		protected string m_strXmlOutputClass = "";
		protected string m_strXmlOutputClassAssem = "";
		protected string m_strXmlPrintLogClass = "";
		protected string m_strXmlPrintLogClassAssem = "";
		/// <summary>
		/// These defaults hold until ReadServiceSetting reads the device-information file, which
		/// replaces every one of them.
		/// </summary>
		protected int m_iXmlTransmitType = 2;
		/// <summary>
		/// Milliseconds: WaitRecording compares it with DateTime ticks divided by 10000, so 30000
		/// waits up to 30 seconds.
		/// </summary>
		protected long m_lXmlTransmitTimeout = 30000;
		protected int m_iXmlOutputBufferSize;
		protected int m_iXmlMaxProcessingSize = 1;
		/// <summary>
		/// These three limits are only handed on through the AccessToEJService getters to the
		/// journal's file classes.
		/// </summary>
		protected long m_lXmlMaxFileSize;
		protected long m_lXmlMaxMarkerFileSize;
		protected long m_lXmlMaxQueryFileSize;
		#endregion

		#region Instances
		/// <summary>
		/// Also the key PortControlFactory.DeleteInstance uses at Close to drop the port.
		/// </summary>
		protected PortInitStruct m_objPortInitStruct;
		/// <summary>
		/// Created at Open, opened at Claim, closed in ReleaseDevice and deleted at Close.
		/// </summary>
		protected BasePortControl m_objPort;
		/// <summary>
		/// Converts port and printer-state errors into PosControlExceptions. OpenPort needs it, so
		/// CreatePortInstance makes it before the port.
		/// </summary>
		protected BaseUPOSExceptionCreator m_objUPOSExceptionCreator;
		protected BaseConfirmState m_objConfirmState;
		protected BasePrinterInitialization m_objPrinterInit;
		protected BasePrinterResponseAnalyzer m_objResponseAnalyzer;
		protected BaseOutputToPrinter m_objOutputToPrinter;
		/// <summary>
		/// Printer output waiting to be written to the journal. WaitRecording polls its count, and
		/// UpdateStorage switches whether it accepts data.
		/// </summary>
		protected TransactionDataQueue m_objDataQueue;
		/// <summary>
		/// Asynchronous jobs in order. Its sync root is the monitor the worker waits on and
		/// ExecuteRunner pulses.
		/// </summary>
		protected CommandQueue m_objCommandQueue;
		/// <summary>Writes the journal's data files.</summary>
		protected BinaryIO m_objBinaryIO;
		/// <summary>
		/// Keeps sessions and markers as positions in the data files taken from BinaryIO's head and
		/// tail.
		/// </summary>
		protected MarkerIO m_objMarkerIO;
		/// <summary>The print and query that run now, for suspending, resuming and cancelling.</summary>
		protected OutputRunner m_objPrintRunner;
		/// <summary>
		/// ExecuteQueryContent refuses a new query with Busy while this runner's thread is alive.
		/// </summary>
		protected QueryContentRunner m_objQueryRunner;
		/// <summary>Held while a job runs.</summary>
		protected object m_objJobLock = new object();
		/// <summary>
		/// Runs RunCommandQueue. It is started in CreateEJInstance and joined in ReleaseDevice.
		/// </summary>
		protected Thread m_objWorker;
		/// <summary>
		/// Volatile because ReleaseDevice sets it on another thread and the worker reads it without
		/// taking a lock.
		/// </summary>
		protected volatile bool m_bWorkerStop;
		/// <summary>Whether the journal is enabled to record.</summary>
		protected bool m_bRecording;
		#endregion

		public CommonEJService()
		{
			// Must come first: the CommonProperties property used in the next lines reads
			// m_objState.Properties.
			m_objState = new ShimDeviceState(FireQueuedEvent);
			m_objProperties = new EJProperties(CommonProperties);
			m_objProperties.Reset();
			m_objServiceHelper = new CommonServiceHelper(CommonProperties);
			// A [ServiceObject] with UposVersionMajor 1 and UposVersionMinor 14 gives
			// ServiceObjectVersion 1.14.0. Without an attribute, both properties keep their
			// defaults.
			ServiceObjectAttribute objAttribute = GetServiceObjectAttribute();
			if (objAttribute != null)
			{
				CommonProperties.DeviceName = objAttribute.Name;
				CommonProperties.ServiceObjectVersion = new Version(objAttribute.UposVersionMajor, objAttribute.UposVersionMinor, 0);
			}
		}

		/// <summary>The service's description and state: DeviceName, ServiceObjectVersion, State, ...</summary>
		protected Microsoft.PointOfService.BasicServiceObjects.CommonProperties CommonProperties
		{
			get { return m_objState.Properties; }
		}

		#region PosCommon
		public override bool CapCompareFirmwareVersion { get { return false; } }
		public override PowerReporting CapPowerReporting { get { return PowerReporting.None; } }
		public override bool CapStatisticsReporting { get { return false; } }
		public override bool CapUpdateFirmware { get { return false; } }
		public override bool CapUpdateStatistics { get { return false; } }
		/// <summary>
		/// Read from the properties, though CheckHealth itself always throws Illegal.
		/// </summary>
		public override string CheckHealthText { get { return m_objProperties.GetCheckHealthText(); } }
		public override bool Claimed { get { return m_objState.Claimed; } }
		public override string DeviceDescription { get { return CommonProperties.DeviceDescription; } }
		public override string DeviceName { get { return CommonProperties.DeviceName; } }
		public override PowerState PowerState { get { return PowerState.Unknown; } }
		public override string ServiceObjectDescription { get { return CommonProperties.ServiceObjectDescription; } }
		public override Version ServiceObjectVersion { get { return CommonProperties.ServiceObjectVersion; } }
		public override ControlState State { get { return CommonProperties.State; } }

		public override bool DeviceEnabled
		{
			get { return m_objState.DeviceEnabled; }
			set
			{
				// lock(this) makes enabling wait for any Open, Close, Claim or Release running on
				// another thread.
				lock (this)
				{
					m_objState.VerifyState(true, false);
					// Setting the value it already has does nothing; enabling twice does not begin
					// a second session.
					if (value != m_objState.DeviceEnabled)
					{
						// Set before EnableDevice so that a failed enable can turn it back to
						// false there.
						m_objState.DeviceEnabled = value;
						EnableDevice(value);
					}
				}
			}
		}

		public override bool FreezeEvents
		{
			get { return m_objState.FreezeEvents; }
			set { m_objState.FreezeEvents = value; }
		}

		public override PowerNotification PowerNotify
		{
			get { return m_objState.PowerNotify; }
			set { m_objState.PowerNotify = value; }
		}

		public override event DirectIOEventHandler DirectIOEvent;
		public override event StatusUpdateEventHandler StatusUpdateEvent;

		public override void Open()
		{
			// Open runs in order: state open, properties reset, entry found, settings read, port
			// made. The port needs the device name and port settings read just before it.
			lock (this)
			{
				m_objState.Open();
				m_objProperties.Reset();
				m_objEntry = m_objServiceHelper.CreateUPOSEntry(this);
				try
				{
					if (m_objEntry == null)
					{
						throw new PosControlException("was not found.", ErrorCode.NoService);
					}
					ReadServiceSetting();
					CreatePortInstance();
				}
				catch (PosControlException)
				{
					// Undoes a partly done Open, leaving the state closed so Open can be tried
					// again.
					DeletePortInstance();
					m_objState.Close();
					throw;
				}
			}
		}

		public override void Close()
		{
			// If claimed, Release runs first; it disables as well, ending the session before the
			// port instance is dropped.
			lock (this)
			{
				m_objState.VerifyState(false, false);
				if (m_objState.Claimed)
				{
					Release();
				}
				DeletePortInstance();
				m_objState.Close();
			}
		}

		/// <summary>
		/// Claims the journal: opens the printer's port, initializes the printer and readies the
		/// journal's files.
		/// </summary>
		public override void Claim(int timeout)
		{
			// Claim runs in order. The port opens before the printer objects that use it, and the
			// printer is initialized before the journal's files are made. The output object comes
			// last because it needs the exception creator, confirm state and data queue.
			lock (this)
			{
				m_objState.VerifyState(false, false);
				// -1 and every value from 0 up are accepted; only values below -1 are rejected.
				if (timeout < -1)
				{
					throw new PosControlException("The timeout is illegal.", ErrorCode.Illegal);
				}
				// Claiming again while claimed returns without reopening anything.
				if (m_objState.Claimed)
				{
					return;
				}
				m_objState.Claim(timeout);
				try
				{
					OpenPort();
					CreatePrinterInstance();
					InitializePrinter();
					CreateEJInstance();
					CreateOutputInstance();
				}
				catch (PosControlException)
				{
					// ReleaseDevice checks each object for null, so it undoes however far Claim
					// got before the failure.
					ReleaseDevice();
					m_objState.Release();
					throw;
				}
			}
		}

		public override void Release()
		{
			lock (this)
			{
				m_objState.VerifyState(true, false);
				// Disabling through the property ends the session in the marker file before
				// ReleaseDevice closes the files.
				if (m_objState.DeviceEnabled)
				{
					DeviceEnabled = false;
				}
				ReleaseDevice();
				m_objState.Release();
			}
		}

		public override string CheckHealth(HealthCheckLevel level)
		{
			// Requires the device claimed and enabled, then always refuses.
			m_objState.VerifyState(true, true);
			throw new PosControlException("The health check is not supported.", ErrorCode.Illegal);
		}

		public override CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName)
		{
			m_objState.VerifyState(true, true);
			throw new PosControlException("Comparing the firmware is not supported.", ErrorCode.Illegal);
		}

		/// <summary>
		/// ThermalElectronicJournalConst.EJ_DI_RECOVER_ERROR cancels the error a print stopped on
		/// (CancelError).
		/// </summary>
		public override DirectIOData DirectIO(int command, int data, object obj)
		{
			m_objState.VerifyState(true, true);
			// Any other command is Illegal. For this one, data and obj come back unchanged.
			if (command != ThermalElectronicJournalConst.EJ_DI_RECOVER_ERROR)
			{
				throw new PosControlException("The command is not supported.", ErrorCode.Illegal);
			}
			CancelError();
			return new DirectIOData(data, obj);
		}

		/// <summary>
		/// All eleven statistics methods check the state and then throw Illegal. The return null in
		/// the retrieve methods is never reached.
		/// </summary>
		public override void ResetStatistic(string statistic) { StatisticsNotSupported(); }
		public override void ResetStatistics(string[] statistics) { StatisticsNotSupported(); }
		public override void ResetStatistics(StatisticCategories statistics) { StatisticsNotSupported(); }
		public override void ResetStatistics() { StatisticsNotSupported(); }
		public override string RetrieveStatistic(string statistic) { StatisticsNotSupported(); return null; }
		public override string RetrieveStatistics(string[] statistics) { StatisticsNotSupported(); return null; }
		public override string RetrieveStatistics(StatisticCategories statistics) { StatisticsNotSupported(); return null; }
		public override string RetrieveStatistics() { StatisticsNotSupported(); return null; }
		public override void UpdateStatistic(string name, object value) { StatisticsNotSupported(); }
		public override void UpdateStatistics(StatisticCategories statistics, object value) { StatisticsNotSupported(); }
		public override void UpdateStatistics(Statistic[] statistics) { StatisticsNotSupported(); }

		public override void UpdateFirmware(string firmwareFileName)
		{
			m_objState.VerifyState(true, true);
			throw new PosControlException("Updating the firmware is not supported.", ErrorCode.Illegal);
		}
		#endregion

		#region ElectronicJournal properties
		public override bool AsyncMode
		{
			// Read at call time by EraseMedium, PrintContent, PrintContentFile and QueryContent.
			// Changing it later does not move jobs already queued or run.
			get { m_objState.VerifyState(false, false); return m_objProperties.GetAsyncMode(); }
			set { m_objState.VerifyState(false, false); m_objProperties.SetAsyncMode(value); }
		}

		public override bool AutoDisable
		{
			get { return m_objState.AutoDisable; }
			set { m_objState.AutoDisable = value; }
		}

		public override bool CapAddMarker { get { return true; } }
		public override bool CapErasableMedium { get { return true; } }
		public override bool CapInitializeMedium { get { return false; } }
		public override bool CapMediumIsAvailable { get { return true; } }
		public override bool CapPrintContent { get { return true; } }
		public override bool CapPrintContentFile { get { return true; } }
		public override bool CapRetrieveCurrentMarker { get { return true; } }
		public override bool CapRetrieveMarker { get { return true; } }
		public override bool CapRetrieveMarkerByDateTime { get { return false; } }
		public override bool CapRetrieveMarkersDateTime { get { return false; } }
		public override ElectronicJournalStations CapStation { get { return ElectronicJournalStations.Receipt; } }
		public override bool CapStorageEnabled { get { return true; } }
		public override bool CapSuspendPrintContent { get { return true; } }
		public override bool CapSuspendQueryContent { get { return false; } }
		public override bool CapWatermark { get { return false; } }

		public override int DataCount { get { return m_objState.DataCount; } }

		public override bool DataEventEnabled
		{
			get { return m_objState.DataEventEnabled; }
			set { m_objState.DataEventEnabled = value; }
		}

		public override bool FlagWhenIdle
		{
			get { m_objState.VerifyState(false, false); return m_objProperties.GetFlagWhenIdle(); }
			set { m_objState.VerifyState(false, false); m_objProperties.SetFlagWhenIdle(value); }
		}

		/// <summary>Bytes the journal may still take.</summary>
		public override decimal MediumFreeSpace
		{
			get
			{
				m_objState.VerifyState(true, true);
				// MediumSize is EJMaximumSize times 1024. With 1024 KB that is 1,048,576 bytes,
				// and using 1,100,000 gives 0 here rather than a negative value.
				return Math.Max(0, m_objProperties.GetMediumSize() - m_objBinaryIO.GetUsedSize());
			}
		}

		/// <summary>The journal's folder.</summary>
		public override string MediumId { get { m_objState.VerifyState(true, true); return m_strEJDirectory; } }

		/// <summary>
		/// ReadServiceSetting created the folder at Open; this checks on every read whether it
		/// still exists.
		/// </summary>
		public override bool MediumIsAvailable { get { m_objState.VerifyState(true, true); return Directory.Exists(m_strEJDirectory); } }

		public override decimal MediumSize { get { m_objState.VerifyState(true, true); return m_objProperties.GetMediumSize(); } }

		/// <summary>
		/// The ID of the last asynchronous print or erasure that NextOutputID handed out.
		/// </summary>
		public override int OutputId { get { return m_objProperties.GetOutputID(); } }

		public override ElectronicJournalStations Station
		{
			get { m_objState.VerifyState(false, false); return (ElectronicJournalStations)m_objProperties.GetStation(); }
			set
			{
				m_objState.VerifyState(false, false);
				// CapStation is Receipt only. 0 is rejected, and so is any value with another bit
				// set, such as Receipt combined with Slip.
				if (value == 0 || (value & ~CapStation) != 0)
				{
					throw new PosControlException("The station is illegal.", ErrorCode.Illegal);
				}
				m_objProperties.SetStation((int)value);
			}
		}

		public override bool StorageEnabled
		{
			get { m_objState.VerifyState(false, false); return m_objProperties.GetStorageEnabled(); }
			set
			{
				m_objState.VerifyState(false, false);
				// UpdateStorage passes the new value to the data queue at once, combined with
				// whether the device is enabled.
				m_objProperties.SetStorageEnabled(value);
				UpdateStorage();
			}
		}

		/// <summary>Whether PrintContent waits, suspended.</summary>
		public override bool Suspended
		{
			get
			{
				// Copied to a local so a runner replaced on another thread cannot change between
				// the checks. A print whose thread has ended counts as not suspended.
				OutputRunner objRunner = m_objPrintRunner;
				return objRunner != null && IsRunning(objRunner) && objRunner.IsSuspend();
			}
		}

		public override bool Watermark
		{
			get { return false; }
			set { throw new PosControlException("The watermark is not supported.", ErrorCode.Illegal); }
		}

		public override event DataEventHandler DataEvent;
		public override event DeviceErrorEventHandler ErrorEvent;
		public override event OutputCompleteEventHandler OutputCompleteEvent;
		#endregion

		#region ElectronicJournal methods
		/// <summary>Adds a marker of the application at the end of what is recorded.</summary>
		public override void AddMarker(string marker)
		{
			m_objState.VerifyState(true, true);
			ExecuteAddMarker(marker);
		}

		public override void CancelPrintContent()
		{
			m_objState.VerifyState(true, true);
			// With no print, or one already ended, StopRunner does nothing, but the printing state
			// is still set to idle.
			StopRunner(m_objPrintRunner);
			m_objProperties.GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
			SetCommonState(m_objProperties.GetState());
		}

		public override void CancelQueryContent()
		{
			m_objState.VerifyState(true, true);
			// Same as CancelPrintContent for the query runner and the query state.
			StopRunner(m_objQueryRunner);
			m_objProperties.GetStateStruct().SetQueryState(EJState.EJ_IDLE);
			SetCommonState(m_objProperties.GetState());
		}

		/// <summary>Stops the queries and drops the DataEvents and input ErrorEvents not yet delivered.</summary>
		public override void ClearInput()
		{
			// Needs only the claim, not enabling. The queued query jobs are dropped from the
			// command queue before the shim's pending input events.
			m_objState.VerifyState(true, false);
			m_objCommandQueue.ClearAllInputs();
			m_objProperties.GetStateStruct().SetQueryState(EJState.EJ_IDLE);
			m_objState.ClearInput();
			SetCommonState(m_objProperties.GetState());
		}

		/// <summary>
		/// Stops the prints and erasures (the recording goes on) and drops the output events not yet
		/// delivered.
		/// </summary>
		public override void ClearOutput()
		{
			m_objState.VerifyState(true, false);
			// Drops queued output jobs and resets the printing state that CheckNoPrint reads, so a
			// new print or erasure is allowed afterwards.
			m_objCommandQueue.ClearAllOutputsSpecial();
			m_objProperties.GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
			m_objState.ClearOutput();
			SetCommonState(m_objProperties.GetState());
		}

		/// <summary>Deletes everything the journal holds.</summary>
		public override void EraseMedium()
		{
			m_objState.VerifyState(true, true);
			// CheckNoPrint in ExecuteEraseMedium refuses this with Busy while a print or another
			// erasure is in progress.
			ExecuteEraseMedium(m_objProperties.GetAsyncMode());
		}

		public override void InitializeMedium(string mediumId)
		{
			m_objState.VerifyState(true, true);
			throw new PosControlException("Initializing the medium is not supported.", ErrorCode.Illegal);
		}

		/// <summary>Prints again what was recorded from one marker to another.</summary>
		public override void PrintContent(string fromMarker, string toMarker)
		{
			m_objState.VerifyState(true, true);
			// The markers are resolved to a range now, on the caller's thread, even when the print
			// itself is queued.
			ExecutePrintContent(fromMarker, toMarker, m_objProperties.GetAsyncMode());
		}

		/// <summary>Prints what a query file holds.</summary>
		public override void PrintContentFile(string fileName)
		{
			m_objState.VerifyState(true, true);
			ExecutePrintContentFile(fileName, m_objProperties.GetAsyncMode());
		}

		/// <summary>Writes what was recorded from one marker to another into a query file.</summary>
		public override void QueryContent(string fileName, string fromMarker, string toMarker)
		{
			m_objState.VerifyState(true, true);
			ExecuteQueryContent(fileName, fromMarker, toMarker, m_objProperties.GetAsyncMode());
		}

		/// <summary>Goes on printing after SuspendPrintContent or an error.</summary>
		public override void ResumePrintContent()
		{
			m_objState.VerifyState(true, true);
			OutputRunner objRunner = m_objPrintRunner;
			// Throws Illegal when no print thread is alive, whether or not one was suspended.
			// After a resume the printing state is Busy again.
			if (objRunner == null || !IsRunning(objRunner))
			{
				throw new PosControlException("No print is suspended.", ErrorCode.Illegal);
			}
			objRunner.ResumeThread();
			m_objProperties.GetStateStruct().SetPrintingFromFileState(EJState.EJ_BUSY);
			SetCommonState(m_objProperties.GetState());
		}

		public override void ResumeQueryContent()
		{
			m_objState.VerifyState(true, true);
			throw new PosControlException("Suspending a query is not supported.", ErrorCode.Illegal);
		}

		/// <summary>The marker of the current session or document, or HEAD or TAIL.</summary>
		public override string RetrieveCurrentMarker(MarkerType markerType)
		{
			m_objState.VerifyState(true, true);
			// Accepts any value numerically from SessionBegin to Tail and passes it on as an int.
			CheckMarkerType(markerType);
			return m_objMarkerIO.GetCurrentMarker((int)markerType);
		}

		/// <summary>The marker of a type for a session and document; "" when there is none.</summary>
		public override string RetrieveMarker(MarkerType markerType, int sessionNumber, int documentNumber)
		{
			m_objState.VerifyState(true, true);
			CheckMarkerType(markerType);
			// The session and document numbers go to MarkerIO unchecked.
			return m_objMarkerIO.GetMarker((int)markerType, sessionNumber, documentNumber);
		}

		public override string RetrieveMarkerByDateTime(MarkerType markerType, string dateTime, string markerNumber)
		{
			m_objState.VerifyState(true, true);
			throw new PosControlException("Markers by date and time are not supported.", ErrorCode.Illegal);
		}

		public override string RetrieveMarkersDateTime(string marker)
		{
			m_objState.VerifyState(true, true);
			throw new PosControlException("Markers by date and time are not supported.", ErrorCode.Illegal);
		}

		/// <summary>Makes the print wait after the printer output it is at.</summary>
		public override void SuspendPrintContent()
		{
			m_objState.VerifyState(true, true);
			OutputRunner objRunner = m_objPrintRunner;
			// Suspending only marks the runner. State is not changed here; Suspended reads the
			// runner instead.
			if (objRunner == null || !IsRunning(objRunner))
			{
				throw new PosControlException("No print runs.", ErrorCode.Illegal);
			}
			objRunner.SuspendThread();
		}

		public override void SuspendQueryContent()
		{
			m_objState.VerifyState(true, true);
			throw new PosControlException("Suspending a query is not supported.", ErrorCode.Illegal);
		}
		#endregion

		#region Jobs
		/// <summary>The journal's side of enabling: a session begins, recording starts; disabling ends both.</summary>
		protected virtual void EnableDevice(bool bEnable)
		{
			// Taken so the session marker is not written while a job writes the journal's files.
			// The tail's first element goes on as an int and its second as a long.
			lock (m_objJobLock)
			{
				try
				{
					long[] alTail = m_objBinaryIO.GetTailPosition();
					if (bEnable)
					{
						m_objMarkerIO.BeginSession((int)alTail[0], alTail[1]);
					}
					else
					{
						m_objMarkerIO.EndSession((int)alTail[0], alTail[1]);
					}
				}
				catch (Exception e)
				{
					// Only a failed enable is reported, and m_bRecording is then left unchanged. A
					// failed disable is swallowed so the device still ends disabled and stops
					// recording.
					if (bEnable)
					{
						m_objState.DeviceEnabled = false;
						throw EJException.CreatePosControlException(e);
					}
				}
			}
			// Set outside the job lock; UpdateStorage reads it together with StorageEnabled.
			m_bRecording = bEnable;
			UpdateStorage();
		}

		protected virtual void ExecuteAddMarker(string strMarker)
		{
			// Outside the lock: the recording job runs on the worker under m_objJobLock, so
			// waiting while holding it would stall the writer until the timeout. The wait lets
			// output queued before the call be written first, so the marker lands after it.
			WaitRecording();
			lock (m_objJobLock)
			{
				try
				{
					long[] alTail = m_objBinaryIO.GetTailPosition();
					m_objMarkerIO.AddMarker(strMarker, (int)alTail[0], alTail[1]);
				}
				catch (Exception e)
				{
					throw EJException.CreatePosControlException(e);
				}
			}
		}

		protected virtual void ExecutePrintContent(string strFromMarker, string strToMarker, bool bAsync)
		{
			// Fails with Busy before any marker lookup while a print or an erasure is in progress.
			CheckNoPrint();
			long[] alRange = GetRange(strFromMarker, strToMarker);
			// A reader separate from m_objBinaryIO, so the print reads the files while recording
			// keeps writing through the shared writer.
			BinaryIO objReader = new BinaryIO(this);
			PrintLogImplementor objImplementor = CreatePrintLogImplementor();
			// The output object must be a LogDataPrinter, or the cast throws.
			objImplementor.SetInstance(objReader, this, (LogDataPrinter)m_objOutputToPrinter, true);
			PrintContentRunner objRunner = new PrintContentRunner();
			objRunner.InitializeInstance(objImplementor, objReader);
			// The range's first two values go as ints and the last two as longs. The output ID is
			// 0 for a synchronous print.
			objRunner.SetRunnerSpecifics((int)alRange[0], (int)alRange[1], alRange[2], alRange[3], bAsync, NextOutputID(bAsync));
			// Stored before running so Suspend, Resume, Cancel and Suspended can reach this print.
			m_objPrintRunner = objRunner;
			ExecuteRunner(objRunner, bAsync);
		}

		protected virtual void ExecutePrintContentFile(string strFileName, bool bAsync)
		{
			CheckNoPrint();
			// Reads the given query file, so unlike PrintContent it needs no marker range and does
			// not wait for recording.
			QueryIO objReader = new QueryIO(this);
			PrintLogImplementor objImplementor = CreatePrintLogImplementor();
			objImplementor.SetInstance(objReader, this, (LogDataPrinter)m_objOutputToPrinter, true);
			PrintContentFileRunner objRunner = new PrintContentFileRunner();
			objRunner.InitializeInstance(objImplementor, objReader);
			objRunner.SetRunnerSpecifics(strFileName, bAsync, NextOutputID(bAsync));
			m_objPrintRunner = objRunner;
			ExecuteRunner(objRunner, bAsync);
		}

		protected virtual void ExecuteQueryContent(string strFileName, string strFromMarker, string strToMarker, bool bAsync)
		{
			QueryContentRunner objCurrent = m_objQueryRunner;
			if (objCurrent != null && IsRunning(objCurrent))
			{
				throw new PosControlException("A query runs.", ErrorCode.Busy);
			}
			// For a queued query, the range is fixed now, at the call, not when the worker reaches
			// the job.
			long[] alRange = GetRange(strFromMarker, strToMarker);
			QueryContentImplementor objImplementor = new QueryContentImplementor();
			// Gets its own reader and query writer; the whole four-value range goes to the
			// implementor.
			objImplementor.SetInstance(this, new BinaryIO(this), new QueryIO(this), strFileName, alRange);
			QueryContentRunner objRunner = new QueryContentRunner();
			objRunner.InitializeInstance(objImplementor);
			// A query takes no output ID.
			objRunner.SetRunnerSpecifics(bAsync);
			m_objQueryRunner = objRunner;
			ExecuteRunner(objRunner, bAsync);
		}

		protected virtual void ExecuteEraseMedium(bool bAsync)
		{
			// The erasure is not stored in m_objPrintRunner, so SuspendPrintContent and
			// CancelPrintContent cannot reach it. It works on the shared writer and marker
			// objects.
			CheckNoPrint();
			EraseMediumImplementor objImplementor = new EraseMediumImplementor();
			objImplementor.SetInstance(this, m_objBinaryIO, m_objMarkerIO);
			EraseMediumRunner objRunner = new EraseMediumRunner();
			objRunner.InitializeInstance(objImplementor);
			objRunner.SetRunnerSpecifics(bAsync, NextOutputID(bAsync));
			ExecuteRunner(objRunner, bAsync);
		}

		/// <summary>
		/// Runs a job: an asynchronous one goes to the command queue, a synchronous one runs now,
		/// after the job that runs.
		/// </summary>
		protected virtual void ExecuteRunner(CommonRunner objRunner, bool bAsync)
		{
			if (bAsync)
			{
				// Monitor.PulseAll needs the sync root's lock. The pulse wakes the worker from its
				// Wait at once instead of after the 100 ms timeout.
				m_objCommandQueue.Offer(objRunner);
				lock (m_objCommandQueue.GetSyncRoot())
				{
					Monitor.PulseAll(m_objCommandQueue.GetSyncRoot());
				}
				return;
			}
			// A synchronous job waits for any queued job the worker is running, since both take
			// this lock.
			lock (m_objJobLock)
			{
				try
				{
					objRunner.Run();
				}
				catch (Exception e)
				{
					// Errors are converted by EJException and thrown to the caller. Queued jobs
					// report through events instead.
					throw EJException.CreatePosControlException(e);
				}
			}
		}

		/// <summary>
		/// The worker: runs the queued jobs one after the other, each until its thread ends.
		/// </summary>
		protected virtual void RunCommandQueue()
		{
			object objSyncRoot = m_objCommandQueue.GetSyncRoot();
			while (!m_bWorkerStop)
			{
				// Peek, not Poll: the job stays at the head while it runs and is removed only
				// afterwards.
				CommonRunner objRunner = m_objCommandQueue.Peek();
				if (objRunner == null)
				{
					lock (objSyncRoot)
					{
						if (m_objCommandQueue.GetCount() == 0 && !m_bWorkerStop)
						{
							// The 100 ms timeout makes the loop re-check m_bWorkerStop even when
							// no pulse arrives.
							Monitor.Wait(objSyncRoot, 100);
						}
					}
					continue;
				}
				lock (m_objJobLock)
				{
					try
					{
						// Run starts the job's own thread. The loop then polls every 25 ms until
						// that thread ends or the worker is told to stop, so the next job never
						// overlaps this one.
						objRunner.Run();
						while (!m_bWorkerStop && IsRunning(objRunner))
						{
							Thread.Sleep(25);
						}
					}
					catch (Exception)
					{
						// A job reports its own errors by events.
					}
				}
				lock (objSyncRoot)
				{
					// Removed only if still at the head; ClearAll, ClearAllInputs or
					// ClearAllOutputsSpecial may have emptied the queue meanwhile.
					if (m_objCommandQueue.Peek() == objRunner)
					{
						m_objCommandQueue.Poll();
					}
				}
			}
		}

		/// <summary>
		/// The part of the journal between two markers.
		/// </summary>
		protected virtual long[] GetRange(string strFromMarker, string strToMarker)
		{
			// Waits outside the job lock for the same reason as ExecuteAddMarker, so the range's
			// end includes output printed before the call.
			WaitRecording();
			lock (m_objJobLock)
			{
				try
				{
					// MarkerIO resolves both markers against the current head and tail positions.
					// The four values it returns are used by ExecutePrintContent and
					// QueryContentImplementor.
					return m_objMarkerIO.GetRange(strFromMarker, strToMarker, m_objBinaryIO.GetHeadPosition(), m_objBinaryIO.GetTailPosition());
				}
				catch (Exception e)
				{
					throw EJException.CreatePosControlException(e);
				}
			}
		}

		/// <summary>Waits, up to the transmit timeout, until the queued printer output is recorded.</summary>
		protected virtual void WaitRecording()
		{
			// Milliseconds now plus TransmitTimeout. With 30000, the loop checks every 10 ms and
			// gives up after 30 s without an error, even if data is still queued.
			long lEnd = DateTime.Now.Ticks / 10000 + m_lXmlTransmitTimeout;
			while (m_objDataQueue.GetCount() > 0 && DateTime.Now.Ticks / 10000 < lEnd)
			{
				Thread.Sleep(10);
			}
		}

		/// <summary>The printer's output is recorded while the journal is enabled and StorageEnabled is true.</summary>
		protected virtual void UpdateStorage()
		{
			// Enabled with StorageEnabled false gives false; both must be true. Called by
			// EnableDevice and by the StorageEnabled setter.
			bool bStore = m_bRecording && m_objProperties.GetStorageEnabled();
			m_objProperties.GetStateStruct().SetIsTransactionStart(bStore);
			// Before Claim, no data queue exists yet, and only the state struct's flag is set.
			if (m_objDataQueue != null)
			{
				m_objDataQueue.SetStorageEnable(bStore);
			}
		}

		protected virtual PrintLogImplementor CreatePrintLogImplementor()
		{
			try
			{
				// A new implementor for each print, of the class the device-information file names
				// in the journal's section.
				return (PrintLogImplementor)CreateInstance(m_strXmlPrintLogClass, m_strXmlPrintLogClassAssem);
			}
			catch (Exception e)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
			}
		}

		/// <summary>Throws Busy while a print or an erasure of the journal runs.</summary>
		protected virtual void CheckNoPrint()
		{
			// Reads the state struct, not m_objPrintRunner, so an erasure, which never goes into
			// that field, is covered as well.
			if (m_objProperties.GetStateStruct().GetPrintingFromFileState() != EJState.EJ_IDLE)
			{
				throw new PosControlException("The journal prints.", ErrorCode.Busy);
			}
		}

		protected virtual void CheckMarkerType(MarkerType markerType)
		{
			if (markerType < MarkerType.SessionBegin || markerType > MarkerType.Tail)
			{
				throw new PosControlException("The marker type is illegal.", ErrorCode.Illegal);
			}
		}

		protected virtual int NextOutputID(bool bAsync)
		{
			if (!bAsync)
			{
				// A synchronous job gets 0 and leaves OutputId unchanged.
				return 0;
			}
			// The lock makes the read and increment one step across threads. With OutputId 4, the
			// next asynchronous job gets 5 and OutputId becomes 5.
			lock (m_objProperties)
			{
				int iOutputID = m_objProperties.GetOutputID() + 1;
				m_objProperties.SetOutputID(iOutputID);
				return iOutputID;
			}
		}

		/// <summary>Whether a job's thread lives; a job that never started a thread does not.</summary>
		protected static bool IsRunning(CommonRunner objRunner)
		{
			try
			{
				return objRunner.IsAlive();
			}
			catch (Exception)
			{
				// A runner whose IsAlive throws counts as not running.
				return false;
			}
		}

		protected static void StopRunner(CommonRunner objRunner)
		{
			// A null runner, or one whose thread has ended, is left alone.
			if (objRunner != null && IsRunning(objRunner))
			{
				objRunner.StopThread();
			}
		}
		#endregion

		#region Claim and release
		/// <summary>
		/// Reads the entry and the device-information file.
		/// </summary>
		protected virtual void ReadServiceSetting()
		{
			try
			{
				// These five entry values are required; any failure to read one becomes NoService.
				m_strXmlConfigFile = m_objEntry.GetStringValue("ConfigurationFile");
				m_strPhysicalDeviceName = m_objEntry.GetStringValue("PhysicalPrinterName");
				m_strPortName = m_objEntry.GetStringValue("PortName");
				m_strEJDirectory = m_objEntry.GetStringValue(EJConst.ENTRY_EJ_DIRECTORY);
				// The entry gives kilobytes: EJMaximumSize 2048 sets a medium size of 2,097,152
				// bytes.
				m_objProperties.SetMediumSize(m_objEntry.GetLongValue(EJConst.ENTRY_EJ_MAXIMUM_SIZE) * 1024);
			}
			catch (Exception e)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
			}
			m_strLogicalName = GetConfigurationProperty("LogicalName");
			// An empty or missing LogicalName falls back to the DeviceName from the
			// [ServiceObject] attribute.
			if (m_strLogicalName == null || m_strLogicalName.Length == 0)
			{
				m_strLogicalName = CommonProperties.DeviceName;
			}
			try
			{
				// Optional: a missing or unreadable value leaves -1.
				m_iXmlInitializeResponseTimeout = m_objEntry.GetIntValue("InitializeResponseTimeout");
			}
			catch (Exception)
			{
			}
			try
			{
				m_iXmlMemorySwitch = m_objEntry.GetIntValue("MemorySwitch");
			}
			catch (Exception)
			{
			}

			try
			{
				// The file is parsed first. The new XMLParser then looks up the device by the
				// printer's physical name plus "_EJ".
				XMLParser.ExecuteParser(m_strXmlConfigFile);
				BaseXMLDeviceInfo objInfo = new XMLParser().GetDeviceInfo(m_strPhysicalDeviceName + "_EJ");
				m_strXmlExceptionClass = objInfo.GetValue("PrinterCommon", "UposException");
				m_strXmlExceptionClassAssem = objInfo.GetValue("PrinterCommon", "UposExceptionAssem");
				m_strXmlInitClass = objInfo.GetValue("PrinterInitialize", "PrinterInitialization");
				m_strXmlInitClassAssem = objInfo.GetValue("PrinterInitialize", "PrinterInitializationAssem");
				m_strXmlResAnalyzeClass = objInfo.GetValue("PrinterIO", "ResponseAnalyzer");
				m_strXmlResAnalyzeClassAssem = objInfo.GetValue("PrinterIO", "ResponseAnalyzerAssem");
				m_strXmlOutputClass = objInfo.GetValue("PrinterIO", "EndPrintOutput");
				m_strXmlOutputClassAssem = objInfo.GetValue("PrinterIO", "EndPrintOutputAssem");
				m_strXmlPrintLogClass = objInfo.GetValue(EJConst.XML_SECTION, "PrintLogImplementor");
				m_strXmlPrintLogClassAssem = objInfo.GetValue(EJConst.XML_SECTION, "PrintLogImplementorAssem");
				// int.Parse and long.Parse throw on a missing or non-numeric value. Each of these
				// seven settings is therefore required and becomes NoService when absent.
				m_iXmlTransmitType = int.Parse(objInfo.GetValue(EJConst.XML_SECTION, "TransmitType"));
				m_lXmlTransmitTimeout = long.Parse(objInfo.GetValue(EJConst.XML_SECTION, "TransmitTimeout"));
				m_iXmlOutputBufferSize = int.Parse(objInfo.GetValue(EJConst.XML_SECTION, "OutputBufferSize"));
				m_iXmlMaxProcessingSize = int.Parse(objInfo.GetValue(EJConst.XML_SECTION, "MaxProcessingSize"));
				m_lXmlMaxFileSize = long.Parse(objInfo.GetValue(EJConst.XML_SECTION, "MaxFileSize"));
				m_lXmlMaxMarkerFileSize = long.Parse(objInfo.GetValue(EJConst.XML_SECTION, "MaxMarkerFileSize"));
				m_lXmlMaxQueryFileSize = long.Parse(objInfo.GetValue(EJConst.XML_SECTION, "MaxQueryFileSize"));
			}
			catch (Exception e)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
			}
			// SetupPOS proposes a folder on a drive and deletes it with the journal's files: the journal makes it.
			try
			{
				// Creates every missing folder on the path and does nothing if the folder already
				// exists.
				Directory.CreateDirectory(m_strEJDirectory);
			}
			catch (Exception e)
			{
				throw new PosControlException("The journal's folder does not exist.", ErrorCode.NoHardware, e);
			}
		}

		/// <summary>The printer's port (shared with the printer's other services) and the exception creator.</summary>
		protected virtual void CreatePortInstance()
		{
			try
			{
				m_objUPOSExceptionCreator = (BaseUPOSExceptionCreator)CreateInstance(m_strXmlExceptionClass, m_strXmlExceptionClassAssem);
				m_objPortInitStruct = CommHelper.GetIoStruct(m_objEntry, m_strPhysicalDeviceName);
			}
			catch (Exception e)
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService, e);
			}
			// Keyed by the port init struct, so the printer's other services on the same port can
			// share it. A null result becomes NoService.
			m_objPort = PortControlFactory.CreateInstance(m_objPortInitStruct);
			if (m_objPort == null)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService);
			}
		}

		protected virtual void DeletePortInstance()
		{
			// Checks for null, so Close can run after an Open that failed before the port was
			// made.
			if (m_objPort != null)
			{
				PortControlFactory.DeleteInstance(m_objPortInitStruct);
				m_objPort = null;
			}
		}

		protected virtual void OpenPort()
		{
			try
			{
				m_objPort.OpenPort();
			}
			catch (CommControlException e)
			{
				// Only CommControlException is converted, by the device's exception creator; any
				// other exception passes through unchanged.
				throw m_objUPOSExceptionCreator.CreatePosControlException(e);
			}
		}

		/// <summary>The printer's state, response analyzer and initialization, shared with its other services.</summary>
		protected virtual void CreatePrinterInstance()
		{
			// The state comes from the entry and device name, the analyzer and initializer from
			// the port. All three must exist or Claim fails with NoService.
			m_objConfirmState = PrinterStateFactory.CreateInstance(m_objEntry, m_strPhysicalDeviceName);
			m_objResponseAnalyzer = ResponseAnalyzerFactory.CreateInstance(m_objPort, m_strXmlResAnalyzeClass, m_strXmlResAnalyzeClassAssem);
			m_objPrinterInit = PrinterInitializeFactory.CreateInstance(m_objPort, m_strXmlInitClass, m_strXmlInitClassAssem);
			if (m_objConfirmState == null || m_objResponseAnalyzer == null || m_objPrinterInit == null)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService);
			}
			// The analyzer reports the printer's answers into the confirm state, which must
			// therefore also be a BaseStateAnalyzer.
			m_objResponseAnalyzer.SetStateAnalyze((BaseStateAnalyzer)m_objConfirmState);
			try
			{
				// The capability struct is set now and again after initialization. A failure here
				// is ignored.
				m_objConfirmState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Initializes the printer; a failure is reported as the printer's state explains it.
		/// </summary>
		protected virtual void InitializePrinter()
		{
			// Both settings apply only when the entry gave them, that is when they are 0 or more.
			if (m_iXmlInitializeResponseTimeout >= 0)
			{
				m_objPrinterInit.SetInitializeTimeout(m_iXmlInitializeResponseTimeout);
			}
			if (m_iXmlMemorySwitch >= 0)
			{
				m_objPrinterInit.SetDeviceSetting(7, m_iXmlMemorySwitch);
			}
			try
			{
				m_objPrinterInit.InitializeDevice();
			}
			catch (PosControlException pe)
			{
				try
				{
					// Asks the printer's state why initialization failed. An
					// IllegalParameterException, no exception, or a PrinterStateException with
					// code -2 or 2004 lets the initialization error itself be thrown.
					m_objConfirmState.ConfirmCondition(-1);
				}
				catch (IllegalParameterException)
				{
				}
				catch (PrinterStateException pex)
				{
					if (pex.GetErrorCode() != -2 && pex.GetErrorCode() != 2004)
					{
						// Any other PrinterStateException code replaces the initialization error
						// with one made from the printer's state.
						throw m_objUPOSExceptionCreator.CreatePosControlException(pex, false);
					}
				}
				throw pe;
			}
			try
			{
				m_objConfirmState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The journal's queues, files and worker. The marker file is read (or created) now.
		/// </summary>
		protected virtual void CreateEJInstance()
		{
			// New queues and file objects are made at each Claim. ReleaseDevice does not set the
			// file objects to null.
			m_objDataQueue = new TransactionDataQueue(this);
			m_objCommandQueue = new CommandQueue();
			m_objBinaryIO = new BinaryIO(this);
			m_objMarkerIO = new MarkerIO(this);
			try
			{
				// A marker file that cannot be read or created stops Claim; EJException converts
				// the error.
				m_objMarkerIO.LoadMarkerContents();
			}
			catch (Exception e)
			{
				throw EJException.CreatePosControlException(e);
			}
			// Reset because ReleaseDevice leaves it true. The worker is a background thread, so it
			// does not keep the process alive.
			m_bWorkerStop = false;
			m_objWorker = new Thread(RunCommandQueue);
			m_objWorker.IsBackground = true;
			m_objWorker.Start();
		}

		/// <summary>
		/// The printer's output class: the journal prints through it, and the printer service's
		/// instance on the same port queues what it prints to the journal through it. The printer's
		/// answers stay with the printer service's instance: the journal's prints wait until they
		/// are sent (TransmitType 1).
		/// </summary>
		protected virtual void CreateOutputInstance()
		{
			try
			{
				// The class comes from the printer's PrinterIO section. It must derive from both
				// BaseOutputToPrinter and LogDataPrinter, or the casts fail and Claim ends with
				// NoService.
				m_objOutputToPrinter = (BaseOutputToPrinter)CreateInstance(m_strXmlOutputClass, m_strXmlOutputClassAssem);
				m_objOutputToPrinter.SetCreateExceptionClass(m_objUPOSExceptionCreator);
				m_objOutputToPrinter.Open(m_objPort, null);
				((LogDataPrinter)m_objOutputToPrinter).SetConfirmState(m_objConfirmState);
				((LogDataPrinter)m_objOutputToPrinter).SetEJRelatedInstances(this, m_objDataQueue);
			}
			catch (Exception e)
			{
				throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
			}
		}

		protected virtual void ReleaseDevice()
		{
			if (m_objCommandQueue != null)
			{
				// The worker is stopped before any file is closed, so no queued job runs against
				// closed files. Join waits up to 5 seconds.
				m_bWorkerStop = true;
				try
				{
					m_objCommandQueue.ClearAll();
				}
				catch (NullReferenceException)
				{
					// A queued job whose thread has not started yet (CommonThread.IsAlive before Start).
				}
				if (m_objWorker != null)
				{
					m_objWorker.Join(5000);
					m_objWorker = null;
				}
			}
			if (m_objDataQueue != null)
			{
				// Storage is turned off before the output object closes, so no more printer output
				// is queued for the journal.
				m_objDataQueue.SetStorageEnable(false);
			}
			if (m_objOutputToPrinter != null)
			{
				m_objOutputToPrinter.Close();
				m_objOutputToPrinter = null;
			}
			if (m_objBinaryIO != null)
			{
				m_objBinaryIO.CloseWriteFile();
			}
			if (m_objMarkerIO != null)
			{
				m_objMarkerIO.Close();
			}
			// The printer objects are dropped through their factories by port or state. The port
			// closes last, with its errors ignored.
			if (m_objPrinterInit != null)
			{
				PrinterInitializeFactory.DeleteInstance(m_objPort);
				m_objPrinterInit = null;
			}
			if (m_objResponseAnalyzer != null)
			{
				ResponseAnalyzerFactory.DeleteInstance(m_objPort);
				m_objResponseAnalyzer = null;
			}
			if (m_objConfirmState != null)
			{
				PrinterStateFactory.DeleteInstance(m_objConfirmState);
				m_objConfirmState = null;
			}
			try
			{
				m_objPort.ClosePort();
			}
			catch (CommControlException)
			{
			}
		}
		#endregion

		#region AccessToEJService
		/// <summary>
		/// These values are read from the device-information file at Open and serve the journal's
		/// runner and file classes.
		/// </summary>
		public virtual int GetTransmitType() { return m_iXmlTransmitType; }
		public virtual long GetTransmitTimeout() { return m_lXmlTransmitTimeout; }
		public virtual int GetOutputBufferSize() { return m_iXmlOutputBufferSize; }
		public virtual int GetMaxProcessingSize() { return m_iXmlMaxProcessingSize; }
		public virtual long GetMaxFileSize() { return m_lXmlMaxFileSize; }
		public virtual long GetMaxMarkerFileSize() { return m_lXmlMaxMarkerFileSize; }
		public virtual long GetMaxQueryFileSize() { return m_lXmlMaxQueryFileSize; }

		public virtual void GetHeaderVeriSpecifics(out string strLogicalName, out string strDeviceName,
			out string strPortname, out string strDirectory)
		{
			// The logical name is the entry's LogicalName or, failing that, the device name.
			strLogicalName = m_strLogicalName;
			strDeviceName = CommonProperties.DeviceName;
			strPortname = m_strPortName;
			strDirectory = m_strEJDirectory;
		}

		/// <summary>Queues an event of the journal's jobs and updates the State.</summary>
		public virtual void FireOposEvent(object EventToService, object source)
		{
			// State is updated before the event is queued, so a handler sees the new State. The
			// object must be an EventArgs.
			SetCommonState(m_objProperties.GetState());
			m_objState.QueueEvent((EventArgs)EventToService);
		}

		public virtual EJProperties GetEJProperties()
		{
			return m_objProperties;
		}

		/// <summary>Queues a job that records the printer output queued for the journal.</summary>
		public virtual void SetBinaryWriteRunnerToQueue()
		{
			// A new recording job for each call, always queued. It runs on the worker under
			// m_objJobLock, which is why WaitRecording is never called while holding that lock.
			BinaryFileWriteImplementor objImplementor = new BinaryFileWriteImplementor();
			objImplementor.SetInstance(this, m_objDataQueue, m_objBinaryIO, m_objMarkerIO);
			BinaryFileWriteRunner objRunner = new BinaryFileWriteRunner();
			objRunner.InitializeInstance(objImplementor, m_objBinaryIO, m_objMarkerIO);
			ExecuteRunner(objRunner, true);
		}

		public virtual void SetStatisticsPrintData(StatisticsPrintStruct statPrintStruct)
		{
			m_objServiceHelper.SetPrintData(statPrintStruct);
		}

		/// <summary>
		/// The filler data of a print that failed: the printer's next initialization sends as
		/// many null bytes, to end a command cut short.
		/// </summary>
		public virtual void SetSizeDummyDataToSend(int SizeToSend)
		{
			try
			{
				// Errors are ignored, including the NullReferenceException raised before Claim has
				// made the initializer.
				m_objPrinterInit.SetNullDataSize(SizeToSend, false);
			}
			catch (Exception)
			{
			}
		}

		public virtual void SetCommonState(int iState)
		{
			// Never changes a Closed state; the journal's int state is cast directly to
			// ControlState.
			if (CommonProperties.State != ControlState.Closed)
			{
				CommonProperties.State = (ControlState)iState;
			}
		}

		public virtual void ConfirmCondition()
		{
			// Checks each station in m_aiConfirmStateStations, only 0 by default. A
			// PrinterStateException reaches the caller, which can convert it with
			// CreateUPOSException.
			foreach (int iStation in m_aiConfirmStateStations)
			{
				m_objConfirmState.ConfirmCondition(iStation);
			}
		}

		public virtual PosControlException CreateUPOSException(PrinterStateException objPSE)
		{
			// Converts without the second option set, as InitializePrinter does.
			return m_objUPOSExceptionCreator.CreatePosControlException(objPSE, false);
		}

		public virtual string GetCompatibleDevice()
		{
			return m_strPortName;
		}

		/// <summary>
		/// Ends the error a print stopped on: the print is given up and the journal is idle.
		/// </summary>
		public virtual void CancelError()
		{
			// Unlike CancelPrintContent, it needs no state check and resets the query state as
			// well, but it stops only the print runner.
			StopRunner(m_objPrintRunner);
			m_objProperties.GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
			m_objProperties.GetStateStruct().SetQueryState(EJState.EJ_IDLE);
			SetCommonState(m_objProperties.GetState());
		}

		public virtual BaseConfirmState GetConfirmStateCommon()
		{
			return m_objConfirmState;
		}
		#endregion

		#region BaseConfigProperties
		public virtual string GetPropertyValue(string strPropertyName)
		{
			ServiceObjectAttribute objAttribute = GetServiceObjectAttribute();
			switch (strPropertyName)
			{
				case "deviceCategory":
					return objAttribute.Type;
				case "jposVersion":
					// With UposVersionMajor 1 and UposVersionMinor 14 this gives "1.14". Other
					// names go to the configuration properties.
					return objAttribute.UposVersionMajor + "." + objAttribute.UposVersionMinor;
				default:
					return GetConfigurationProperty(strPropertyName);
			}
		}
		#endregion

		/// <summary>The [ServiceObject] of this class or of the nearest class it derives from.</summary>
		protected ServiceObjectAttribute GetServiceObjectAttribute()
		{
			for (Type objType = GetType(); objType != null; objType = objType.BaseType)
			{
				// Checks each type without inherit, walking up by hand, so the attribute nearest
				// the runtime type wins.
				ServiceObjectAttribute objAttribute = (ServiceObjectAttribute)Attribute.GetCustomAttribute(objType, typeof(ServiceObjectAttribute), false);
				if (objAttribute != null)
				{
					return objAttribute;
				}
			}
			return null;
		}

		/// <summary>
		/// An instance of a class the device-information file names; with no assembly, of this
		/// assembly.
		/// </summary>
		protected virtual object CreateInstance(string strClassName, string strAssemName)
		{
			if (strAssemName == null || strAssemName.Length == 0)
			{
				// Without an assembly, the name must be assembly-qualified or resolvable from this
				// assembly or mscorlib. throwOnError makes an unknown type throw instead of
				// returning null.
				return Activator.CreateInstance(Type.GetType(strClassName, true));
			}
			// The class must have a public parameterless constructor; the handle is unwrapped to
			// the object.
			ObjectHandle objHandle = Activator.CreateInstance(strAssemName, strClassName);
			return objHandle.Unwrap();
		}

		private void StatisticsNotSupported()
		{
			// Claimed and enabled are checked first, so a closed or disabled device gets that
			// error instead of this one.
			m_objState.VerifyState(true, true);
			throw new PosControlException("Statistics are not supported.", ErrorCode.Illegal);
		}

		/// <summary>Delivers one queued event to the application's handlers.</summary>
		private void FireQueuedEvent(EventArgs e)
		{
			// Each handler is copied to a local before the null check, so an unsubscribe on
			// another thread cannot make the call fail. Event types not listed are dropped.
			if (e is DataEventArgs)
			{
				DataEventHandler handler = DataEvent;
				if (handler != null)
				{
					handler(this, (DataEventArgs)e);
				}
			}
			else if (e is DeviceErrorEventArgs)
			{
				DeviceErrorEventHandler handler = ErrorEvent;
				if (handler != null)
				{
					handler(this, (DeviceErrorEventArgs)e);
				}
			}
			else if (e is OutputCompleteEventArgs)
			{
				OutputCompleteEventHandler handler = OutputCompleteEvent;
				if (handler != null)
				{
					handler(this, (OutputCompleteEventArgs)e);
				}
			}
			else if (e is StatusUpdateEventArgs)
			{
				StatusUpdateEventHandler handler = StatusUpdateEvent;
				if (handler != null)
				{
					handler(this, (StatusUpdateEventArgs)e);
				}
			}
			else if (e is DirectIOEventArgs)
			{
				DirectIOEventHandler handler = DirectIOEvent;
				if (handler != null)
				{
					handler(this, (DirectIOEventArgs)e);
				}
			}
		}
	}
}
