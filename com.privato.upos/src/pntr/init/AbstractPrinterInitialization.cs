using System;
using System.Collections;
using System.IO;
using System.Threading;
using Microsoft.PointOfService;
using com.privato.pos.comm;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;

namespace com.privato.upos.pntr.init
{
	/// <summary>
	/// Initializes a printer over its port (PrinterInitializeFactory keeps one for each port) and
	/// keeps what the printer told: firmware, serial number, functions, settings and its last
	/// automatic status back (ASB).
	/// </summary>
	/// <remarks>
	/// InitializeCommon is the template that a model's class tunes by overriding its steps:
	/// CheckPortHandlerInitialized, GetDeviceInformation, ResetPrinter, GetPrinterStatus,
	/// CheckUniqueDeviceForPCS, CheckPrinterFunction (GS I n for each of m_abyGSISupportFunction),
	/// CheckPrinterSetting, UpdatePrinterSetting, DecidePrinterSetting and GetPrinterStatus again
	/// in detail (DLE EOT n for each of m_abyDLEEOTSupportFunction, then the ASB is enabled).
	/// A step sends with OutputData and waits for the printer's answer of a type
	/// (PrinterResponseConst) with SetWaitResponceMode and WaitResponse, or for the answers of
	/// m_mapResponseInfo (function, answer type) into m_vResponseData, in the order sent.
	/// InitializeDevice() runs it in the caller's thread; InitializeDevice(reset count), after the
	/// printer was reset, on a thread of its own, and its listeners hear the end.
	/// </remarks>
	public abstract class AbstractPrinterInitialization : BasePrinterInitialization, BaseInitializationCallback
	{
		#region Fields

		protected BasePortControl m_objPortControl;
		protected int m_iPortType;

		/// <summary>Time the printer has to answer a request [ms].</summary>
		protected long m_lTimeout = 1000;
		/// <summary>Interval at which an initialization after a reset looks whether the printer is back [ms].</summary>
		protected long m_lThreadTime = 1000;

		/// <summary>Held by a step that sends a request and waits for its answer.</summary>
		protected object m_lockResponse = new object();
		/// <summary>Answer of the type that SetWaitResponceMode named, null while none came.</summary>
		protected byte[] m_abyResponseData;
		/// <summary>Answers of the types in m_mapResponseInfo, in the order they came.</summary>
		protected ArrayList m_vResponseData = new ArrayList();
		/// <summary>Requests (function) waiting for an answer, to the type of their answer.</summary>
		protected Hashtable m_mapResponseInfo = new Hashtable();

		/// <summary>GS I n: transmit printer ID (n is set for each function).</summary>
		protected byte[] m_abyGSICommand = new byte[] { 0x1D, 0x49, 0x00 };
		/// <summary>Functions (GS I n) that CheckPrinterFunction asks.</summary>
		protected byte[] m_abyGSISupportFunction = new byte[] { 1, 2, 3 };
		/// <summary>Statuses (DLE EOT n, the n of each) that GetPrinterStatus asks.</summary>
		protected byte[][] m_abyDLEEOTSupportFunction = new byte[][] { new byte[] { 1 } };
		/// <summary>Commands that ResetPrinter sends after ESC @.</summary>
		protected byte[][] m_abySettingCommand = new byte[0][];
		/// <summary>Command that UpdatePrinterSetting sends so that the printer answers while offline.</summary>
		protected byte[] m_abyOfflineResponseSetting = new byte[0];
		/// <summary>Commands of the service that UpdatePrinterSetting sends (SetPrinterSetting).</summary>
		protected byte[] m_abyPrinterSetting = new byte[0];

		protected int m_iOtherFunction;
		protected int m_iSlipFunction;
		protected int m_iFirmID;
		protected string m_strFirmVersion = "";
		protected string m_strSerialNo = "";
		protected string m_strDeviceName = "";
		protected string m_strManufacturerName = "";
		protected int m_iTypeID;
		/// <summary>Device ID of the printer, int.MinValue while not read.</summary>
		protected int m_iDeviceID = int.MinValue;

		protected int m_iDeviceRecPaperSize = 8000;
		/// <summary>Receipt paper size the service sets, -1 for the printer's.</summary>
		protected int m_iReceiptPaperSize = PrinterInitializeConst.PTR_SET_NOT_SETTING;
		/// <summary>Colors of the printer (PTR_COLOR_*), int.MinValue while not read.</summary>
		protected int m_iDeviceColorSetting = int.MinValue;
		/// <summary>Colors the service sets, -1 for the printer's.</summary>
		protected int m_iColorSetting = PrinterInitializeConst.PTR_SET_NOT_SETTING;
		protected int m_iDeviceLanguageType = PrinterInitializeConst.PTR_FONT_ANK;
		protected int m_iLanguageType = PrinterInitializeConst.PTR_SET_NOT_SETTING;
		protected int m_iMemorySwitch;
		protected int m_iDefaultMemSwitch;
		protected int m_iNullDataSize;

		/// <summary>Whether the detailed functions (firmware, serial number, ...) are asked.</summary>
		protected bool m_bCheckDetailInfo;
		/// <summary>Whether CheckUniqueDeviceForPCS checks that the printer is the one of the model.</summary>
		protected bool m_bCheckUniqueDevice;
		/// <summary>Whether an initialization after a reset runs on a thread of its own.</summary>
		protected bool m_bAsyncMode = true;

		/// <summary>Time the printer went off or offline last [ms], 0 while WaitDeviceReset has not armed it.</summary>
		protected long m_lOfflineTime;
		/// <summary>WaitDeviceReset waits for the printer to come back.</summary>
		protected bool m_bWaitingOnline;

		protected PrinterStateCapStruct m_PrinterStateCapStruct = new PrinterStateCapStruct();
		protected int m_iLastASB = int.MinValue;
		protected int m_iLastExtASB = int.MinValue;
		protected int m_iLastInkASB;

		/// <summary>Reset count of the last initialization and its progress (PTR_INIT_*).</summary>
		protected int m_iResetCounter;
		protected int m_iInitProgress = PrinterInitializeConst.PTR_INIT_NONE;

		/// <summary>Settings of SetDeviceSetting (ID to value).</summary>
		protected Hashtable m_mapDeviceSetting = new Hashtable();

		/// <summary>Type of the answer SetWaitResponceMode waits for, -1 for none.</summary>
		private int m_iWaitResponseType = -1;
		private object m_objWaitLock = new object();
		private object m_objInitLock = new object();
		private byte[] m_abyPending = new byte[0];
		private ArrayList m_vListeners = new ArrayList();

		#endregion

		protected AbstractPrinterInitialization()
		{
		}

		/// <summary>
		/// Sets the functions, commands and status bits of the model for a port type.
		/// </summary>
		protected abstract void InitializeObject(int iPortType);

		/// <summary>
		/// Takes the memory switch setting of the service (SetDeviceSetting PTR_SET_ID_MEM_SW).
		/// </summary>
		protected abstract void SetMemorySwitchSetting(int iSetting);

		#region BasePrinterInitialization

		/// <summary>
		/// Takes the port of the printer and starts reading it.
		/// </summary>
		public virtual void SetPortControl(BasePortControl port)
		{
			if (m_objPortControl != null)
			{
				m_objPortControl.DataEvent -= CommDataOccurred;
				m_objPortControl.PowerEvent -= CommPowerOccurred;
			}
			m_objPortControl = port;
			if (port == null)
			{
				return;
			}
			m_iPortType = port.GetPortInitStruct().GetPortType();
			InitializeObject(m_iPortType);
			InitializeASBInformation();
			port.DataEvent += CommDataOccurred;
			port.PowerEvent += CommPowerOccurred;
		}

		public virtual void SetInitializeTimeout(long lTimeout)
		{
			m_lTimeout = lTimeout;
		}

		public virtual void SetInitializeThreadTime(long lTime)
		{
			m_lThreadTime = lTime;
		}

		public virtual int GetSlipFunction()
		{
			return m_iSlipFunction;
		}

		/// <summary>
		/// The characters of the printer (PTR_FONT_*), the service's setting when it made one.
		/// </summary>
		public virtual int GetLanguageType()
		{
			return (m_iLanguageType != PrinterInitializeConst.PTR_SET_NOT_SETTING) ? m_iLanguageType : m_iDeviceLanguageType;
		}

		public virtual void SetLanguageType(int iLanguageType)
		{
			m_iLanguageType = iLanguageType;
		}

		public virtual int GetReceiptPaperSize()
		{
			return m_iDeviceRecPaperSize;
		}

		public virtual void SetReceiptPaperSize(int iReceiptPaperSize)
		{
			m_iReceiptPaperSize = iReceiptPaperSize;
		}

		public virtual void SetColorSetting(int iColorSetting)
		{
			m_iColorSetting = iColorSetting;
		}

		public virtual void SetAutoPowerOff(int iPowerOff)
		{
		}

		public virtual void Set_service(Service.com.privato.upos.BaseGetConfirmState service)
		{
		}

		public virtual int GetFirmID()
		{
			return m_iFirmID;
		}

		public virtual string GetFirmVersion()
		{
			return m_strFirmVersion;
		}

		public virtual string GetSerialNo()
		{
			return m_strSerialNo;
		}

		public virtual int GetOtherFunction()
		{
			return m_iOtherFunction;
		}

		public virtual void SetPrinterSetting(byte[] abyCommand)
		{
			m_abyPrinterSetting = (abyCommand == null) ? new byte[0] : abyCommand;
		}

		/// <summary>
		/// The last automatic status back, int.MinValue while none came.
		/// </summary>
		public virtual int GetLastASB()
		{
			return m_iLastASB;
		}

		public virtual int GetLastExtASB()
		{
			return m_iLastExtASB;
		}

		public virtual int GetLastInkASB()
		{
			return m_iLastInkASB;
		}

		public virtual PrinterStateCapStruct GetPrinterStateCapStruct()
		{
			return m_PrinterStateCapStruct;
		}

		public virtual int GetNullDataSize()
		{
			return m_iNullDataSize;
		}

		public virtual void SetNullDataSize(int iDataSize, bool bClaim)
		{
			m_iNullDataSize = iDataSize;
		}

		/// <summary>
		/// Stops reading the port.
		/// </summary>
		public virtual void Close()
		{
			SetPortControl(null);
		}

		/// <summary>
		/// Initializes the printer in the caller's thread.
		/// </summary>
		public virtual void InitializeDevice()
		{
			lock (m_objInitLock)
			{
				m_iInitProgress = PrinterInitializeConst.PTR_INIT_NONE;
				try
				{
					InitializePOSPrinter();
				}
				catch (Exception)
				{
					m_iInitProgress = PrinterInitializeConst.PTR_INIT_ERROR;
					throw;
				}
				m_iInitProgress = PrinterInitializeConst.PTR_INIT_ALL_DONE;
			}
		}

		public virtual void InitializeDevice(int iResetCounter)
		{
			InitializeDevice(iResetCounter, false);
		}

		/// <summary>
		/// Initializes the printer after its reset of a count; a count that was started already is
		/// not started again.
		/// </summary>
		public virtual void InitializeDevice(int iResetCounter, bool bPowerReset)
		{
			lock (m_objInitLock)
			{
				if (iResetCounter <= m_iResetCounter)
				{
					return;
				}
				m_iResetCounter = iResetCounter;
				m_iInitProgress = PrinterInitializeConst.PTR_INIT_NONE;
			}
			if (!m_bAsyncMode)
			{
				Initialize(iResetCounter);
				return;
			}
			Thread objThread = new Thread(delegate() { Initialize(iResetCounter); });
			objThread.IsBackground = true;
			objThread.Start();
		}

		public virtual int GetResetCounter()
		{
			return m_iResetCounter;
		}

		/// <summary>
		/// Keeps a setting (PrinterInitializeConst.PTR_SET_ID_*); colors, characters, receipt
		/// paper and the memory switch are used by the initialization.
		/// </summary>
		public virtual void SetDeviceSetting(int iID, object objSetting)
		{
			m_mapDeviceSetting[iID] = objSetting;
			switch (iID)
			{
				case PrinterInitializeConst.PTR_SET_ID_COLOR:
					SetColorSetting(Convert.ToInt32(objSetting));
					break;
				case PrinterInitializeConst.PTR_SET_ID_LANGUAGE:
					SetLanguageType(Convert.ToInt32(objSetting));
					break;
				case PrinterInitializeConst.PTR_SET_ID_REC_PAPERSIZE:
					SetReceiptPaperSize(Convert.ToInt32(objSetting));
					break;
				case PrinterInitializeConst.PTR_SET_ID_AUTOPOWER:
					SetAutoPowerOff(Convert.ToInt32(objSetting));
					break;
				case PrinterInitializeConst.PTR_SET_ID_MEM_SW:
					m_iMemorySwitch = Convert.ToInt32(objSetting);
					SetMemorySwitchSetting(m_iMemorySwitch);
					break;
			}
		}

		/// <summary>
		/// A setting: colors, characters and receipt paper as the printer has them, the others as
		/// set, PTR_SET_NOT_SETTING when not set.
		/// </summary>
		public virtual object GetDeviceSetting(int iID)
		{
			switch (iID)
			{
				case PrinterInitializeConst.PTR_SET_ID_COLOR:
					return GetColorSetting();
				case PrinterInitializeConst.PTR_SET_ID_LANGUAGE:
					return GetLanguageType();
				case PrinterInitializeConst.PTR_SET_ID_REC_PAPERSIZE:
					return GetReceiptPaperSize();
			}
			object objValue = m_mapDeviceSetting[iID];
			return (objValue == null) ? (object)PrinterInitializeConst.PTR_SET_NOT_SETTING : objValue;
		}

		public virtual void SetMemorySwitch(int iMemoryNo, byte[] abySetting)
		{
			m_mapDeviceSetting[PrinterInitializeConst.PTR_SET_ID_MEM_SW] = abySetting;
		}

		public virtual void SetMemorySwitch(int iMemoryNo, int iSwitchNo, bool bOn)
		{
			if (bOn)
			{
				m_iMemorySwitch |= 1 << iSwitchNo;
			}
			else
			{
				m_iMemorySwitch &= ~(1 << iSwitchNo);
			}
		}

		public virtual void SetNVImageSetting(string strLogicalName, int iLevel)
		{
		}

		/// <summary>
		/// Progress of the initialization of a reset count (PTR_INIT_*): an older count is done,
		/// a newer one has not started.
		/// </summary>
		public virtual int CheckInitializeProgress(int iResetCounter)
		{
			lock (this)
			{
				if (iResetCounter < m_iResetCounter)
				{
					return PrinterInitializeConst.PTR_INIT_ALL_DONE;
				}
				return (iResetCounter == m_iResetCounter) ? m_iInitProgress : PrinterInitializeConst.PTR_INIT_NONE;
			}
		}

		public virtual void CheckDetailInformation(bool bFlag)
		{
			m_bCheckDetailInfo = bFlag;
		}

		public virtual void AddPrinterInitializeListener(NotifyInitComplete objListener)
		{
			lock (m_vListeners)
			{
				m_vListeners.Remove(objListener);
				m_vListeners.Add(objListener);
			}
		}

		public virtual void RemovePrinterInitializeListener(NotifyInitComplete objListener)
		{
			lock (m_vListeners)
			{
				m_vListeners.Remove(objListener);
			}
		}

		#endregion

		/// <summary>
		/// Runs the initialization after a reset: waits for the printer to be back, initializes
		/// it and tells the listeners (BaseInitializationCallback).
		/// </summary>
		public virtual void Initialize(int iResetCounter)
		{
			try
			{
				while (iResetCounter == m_iResetCounter && m_objPortControl != null)
				{
					int iPower = m_objPortControl.GetPowerStatus();
					if (iPower != PowerControl.POWER_STS_UNKNOWN && iPower != PowerControl.POWER_STS_POWEROFF)
					{
						break;
					}
					Thread.Sleep((int)Math.Max(1, m_lThreadTime));
				}
				lock (m_objInitLock)
				{
					if (iResetCounter != m_iResetCounter)
					{
						return;
					}
					InitializePOSPrinter();
					m_iInitProgress = PrinterInitializeConst.PTR_INIT_ALL_DONE;
				}
			}
			catch (Exception)
			{
				m_iInitProgress = PrinterInitializeConst.PTR_INIT_ERROR;
				return;
			}
			object[] aobjListeners;
			lock (m_vListeners)
			{
				aobjListeners = m_vListeners.ToArray();
			}
			foreach (NotifyInitComplete objListener in aobjListeners)
			{
				try
				{
					objListener(new PrinterInitializeEvent(iResetCounter));
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Whether an initialization after a reset runs on a thread of its own.
		/// </summary>
		public virtual void SetAsyncMode(bool bAsync)
		{
			m_bAsyncMode = bAsync;
		}

		#region Template of the initialization

		/// <summary>
		/// The colors of the printer (PTR_COLOR_*), the primary color while not read.
		/// </summary>
		protected virtual int GetColorSetting()
		{
			return (m_iDeviceColorSetting == int.MinValue) ? PrinterInitializeConst.PTR_COLOR_PRIMARY : m_iDeviceColorSetting;
		}

		protected virtual void InitializePOSPrinter()
		{
			InitializeCommon();
		}

		protected virtual void InitializeCommon()
		{
			if (m_objPortControl.GetPortInitStruct() is PortHandlerInitStruct)
			{
				CheckPortHandlerInitialized();
			}
			GetDeviceInformation();
			ResetPrinter();
			GetPrinterStatus(false);
			CheckUniqueDeviceForPCS();
			CheckPrinterFunction();
			CheckPrinterSetting();
			UpdatePrinterSetting();
			DecidePrinterSetting();
			GetPrinterStatus(true);
		}

		/// <exception cref="PosControlException">The port driver is not ready (NoHardware).</exception>
		protected virtual void CheckPortHandlerInitialized()
		{
			if (!m_objPortControl.IsPHInitialized())
			{
				throw new PosControlException("The port driver is not initialized.", ErrorCode.NoHardware);
			}
		}

		/// <summary>
		/// Reads what the port driver knows of the printer; here the printer functions tell it.
		/// </summary>
		protected virtual void GetDeviceInformation()
		{
		}

		/// <summary>
		/// ESC @ and the setting commands of the model.
		/// </summary>
		protected virtual void ResetPrinter()
		{
			MemoryStream objOut = new MemoryStream();
			objOut.Write(new byte[] { 0x1B, 0x40 }, 0, 2);
			foreach (byte[] abyCommand in m_abySettingCommand)
			{
				objOut.Write(abyCommand, 0, abyCommand.Length);
			}
			OutputData(objOut.ToArray(), true);
		}

		/// <summary>
		/// Asks DLE EOT n (the first n, or in detail each of them, then enables the ASB and waits
		/// for the first one).
		/// </summary>
		/// <exception cref="PosControlException">The printer did not answer (Failure).</exception>
		protected virtual void GetPrinterStatus(bool bDetail)
		{
			lock (m_lockResponse)
			{
				int iCount = bDetail ? m_abyDLEEOTSupportFunction.Length : Math.Min(1, m_abyDLEEOTSupportFunction.Length);
				for (int i = 0; i < iCount; i++)
				{
					byte[] abyCommand = new byte[2 + m_abyDLEEOTSupportFunction[i].Length];
					abyCommand[0] = 0x10;
					abyCommand[1] = 0x04;
					m_abyDLEEOTSupportFunction[i].CopyTo(abyCommand, 2);
					SendRequest(abyCommand, PrinterResponseConst.PTR_INPUT_RES_DLE_EOT);
				}
				if (bDetail)
				{
					// GS a n: the drawer, offline, error and paper sensor changes come as ASB.
					SendRequest(new byte[] { 0x1D, 0x61, 0x0F }, PrinterResponseConst.PTR_INPUT_RES_ASB);
				}
			}
		}

		/// <summary>
		/// Checks that the printer is the one of the model, where the model asks for it.
		/// </summary>
		protected virtual void CheckUniqueDeviceForPCS()
		{
			if (m_bCheckUniqueDevice)
			{
				CheckUniqueDevice();
			}
		}

		protected virtual void CheckUniqueDevice()
		{
		}

		/// <summary>
		/// Asks GS I n for each function that has an answer type, in ascending order, and
		/// analyzes the answers.
		/// </summary>
		/// <exception cref="PosControlException">An answer is missing (Failure).</exception>
		protected virtual void CheckPrinterFunction()
		{
			if (m_abyGSICommand == null || m_abyGSISupportFunction == null)
			{
				return;
			}
			lock (m_lockResponse)
			{
				byte[] abyFunctions = (byte[])m_abyGSISupportFunction.Clone();
				Array.Sort(abyFunctions);
				MemoryStream objOut = new MemoryStream();
				ArrayList vFunctions = new ArrayList();
				m_mapResponseInfo.Clear();
				foreach (byte byFunction in abyFunctions)
				{
					int iResType = CheckPrinterFuncResType(byFunction);
					if (iResType == -1)
					{
						continue;
					}
					byte[] abyCommand = (byte[])m_abyGSICommand.Clone();
					abyCommand[2] = byFunction;
					objOut.Write(abyCommand, 0, abyCommand.Length);
					vFunctions.Add((int)byFunction);
				}
				if (vFunctions.Count == 0)
				{
					return;
				}
				lock (m_objWaitLock)
				{
					m_vResponseData.Clear();
					foreach (int iFunction in vFunctions)
					{
						m_mapResponseInfo.Add(iFunction, CheckPrinterFuncResType(iFunction));
					}
				}
				try
				{
					OutputData(objOut.ToArray(), true);
					WaitResponse(m_mapResponseInfo, m_lTimeout);
					if (m_vResponseData.Count != vFunctions.Count)
					{
						throw new PosControlException("No response from the device.", ErrorCode.Failure);
					}
				}
				finally
				{
					lock (m_objWaitLock)
					{
						m_mapResponseInfo.Clear();
					}
				}
				for (int i = 0; i < vFunctions.Count; i++)
				{
					AnalyzePrinterFunction((int)vFunctions[i], (byte[])m_vResponseData[i]);
				}
				m_vResponseData.Clear();
			}
		}

		/// <summary>
		/// Type of the answer to GS I n (PrinterResponseConst), -1 when it is not asked.
		/// </summary>
		protected virtual int CheckPrinterFuncResType(int iFunctionType)
		{
			if (iFunctionType >= 1 && iFunctionType <= 3)
			{
				return PrinterResponseConst.PTR_INPUT_RES_GS;
			}
			if (iFunctionType >= 65 && iFunctionType <= 69)
			{
				return PrinterResponseConst.PTR_INPUT_RES_5FH_HEAD;
			}
			return -1;
		}

		/// <summary>
		/// Takes the answer to GS I n: 2 type ID, 3 firmware ID, 65 firmware version, 66 maker,
		/// 67 model name, 68 serial number, 69 characters (a text answer is "_" text NUL).
		/// </summary>
		protected virtual void AnalyzePrinterFunction(int iFunctionType, byte[] abyData)
		{
			string strText = (abyData.Length > 2) ? System.Text.Encoding.ASCII.GetString(abyData, 1, abyData.Length - 2) : "";
			switch (iFunctionType)
			{
				case 2:
					m_iTypeID = abyData[0];
					break;
				case 3:
					m_iFirmID = abyData[0];
					AnalyzeFirmwareVersionByID();
					break;
				case 65:
					m_strFirmVersion = strText;
					AnalyzeFirmwareVersionByString();
					break;
				case 66:
					m_strManufacturerName = strText;
					break;
				case 67:
					m_strDeviceName = strText;
					break;
				case 68:
					m_strSerialNo = strText;
					break;
				case 69:
					AnalyzeLanguage(strText);
					break;
			}
		}

		/// <summary>
		/// Reads the settings of the printer that the model has.
		/// </summary>
		protected virtual void CheckPrinterSetting()
		{
			CheckUserSetting();
		}

		protected virtual void CheckUserSetting()
		{
		}

		/// <summary>
		/// Sends the offline answer setting, the model's user settings and the service's
		/// commands, then the factory settings of the model.
		/// </summary>
		protected virtual void UpdatePrinterSetting()
		{
			MemoryStream objOut = new MemoryStream();
			byte[] abyUser = CreateOtherUserSettingCommand();
			objOut.Write(m_abyOfflineResponseSetting, 0, m_abyOfflineResponseSetting.Length);
			objOut.Write(abyUser, 0, abyUser.Length);
			objOut.Write(m_abyPrinterSetting, 0, m_abyPrinterSetting.Length);
			if (objOut.Length > 0)
			{
				OutputData(objOut.ToArray(), true);
			}
			UpdateFactorySetting();
		}

		protected virtual byte[] CreateOtherUserSettingCommand()
		{
			return new byte[0];
		}

		protected virtual void UpdateFactorySetting()
		{
		}

		protected virtual void DecidePrinterSetting()
		{
		}

		protected virtual void AnalyzeFirmwareVersionByID()
		{
		}

		protected virtual void AnalyzeFirmwareVersionByString()
		{
		}

		/// <summary>
		/// Takes the characters the printer has from its answer (PTR_FONT_*).
		/// </summary>
		protected virtual void AnalyzeLanguage(string strLanguage)
		{
			string strName = strLanguage.ToUpperInvariant();
			if (strName.IndexOf("JAPAN") >= 0)
			{
				m_iDeviceLanguageType = PrinterInitializeConst.PTR_FONT_JAPANESE;
			}
			else if (strName.IndexOf("GB18030") >= 0)
			{
				m_iDeviceLanguageType = PrinterInitializeConst.PTR_FONT_GB18030;
			}
			else if (strName.IndexOf("CHINA") >= 0 || strName.IndexOf("GB2312") >= 0)
			{
				m_iDeviceLanguageType = PrinterInitializeConst.PTR_FONT_SIMPLIFIED;
			}
			else if (strName.IndexOf("TAIWAN") >= 0 || strName.IndexOf("BIG5") >= 0)
			{
				m_iDeviceLanguageType = PrinterInitializeConst.PTR_FONT_TRADITIONAL;
			}
			else
			{
				m_iDeviceLanguageType = PrinterInitializeConst.PTR_FONT_ANK;
			}
		}

		/// <summary>
		/// The status bits of the ASB (the standard positions).
		/// </summary>
		protected virtual void InitializeASBInformation()
		{
			m_PrinterStateCapStruct = new PrinterStateCapStruct();
		}

		#endregion

		#region Requests and answers

		/// <summary>
		/// Sends data to the printer and waits until it is written; bWait writes it without a SendEvent.
		/// </summary>
		/// <exception cref="PosControlException">It could not be written (NoHardware when the power is off).</exception>
		protected virtual void OutputData(byte[] abyData, bool bWait)
		{
			try
			{
				if (bWait)
				{
					m_objPortControl.WritePortSync(abyData, 0, abyData.Length, 0, -1, this);
				}
				else
				{
					m_objPortControl.WritePort(abyData, abyData.Length, 0, 0, 0, -1, this);
				}
			}
			catch (CommControlException e)
			{
				throw new PosControlException("Could not send to the device.",
					(e.GetErrorCode() == ResCommException.ERR_POWEROFF) ? ErrorCode.NoHardware : ErrorCode.Failure, e);
			}
		}

		/// <summary>
		/// The next answer of a type goes to m_abyResponseData.
		/// </summary>
		protected virtual void SetWaitResponceMode(int iResponseType)
		{
			lock (m_objWaitLock)
			{
				m_abyResponseData = null;
				m_iWaitResponseType = iResponseType;
			}
		}

		protected virtual void ResetWaitResponceMode()
		{
			lock (m_objWaitLock)
			{
				m_iWaitResponseType = -1;
			}
		}

		/// <summary>
		/// Waits up to the timeout for the answer that SetWaitResponceMode named; m_abyResponseData
		/// stays null when none came.
		/// </summary>
		protected virtual void WaitResponse(int iResponseType, long lTimeout)
		{
			long lEnd = DateTime.Now.Ticks / 10000 + lTimeout;
			lock (m_objWaitLock)
			{
				while (m_abyResponseData == null && DateTime.Now.Ticks / 10000 < lEnd)
				{
					Monitor.Wait(m_objWaitLock, (int)Math.Max(1, lEnd - DateTime.Now.Ticks / 10000));
				}
				m_iWaitResponseType = -1;
			}
		}

		/// <summary>
		/// Waits up to the timeout for an answer to each request of the map.
		/// </summary>
		protected virtual void WaitResponse(Hashtable mapResponseInfo, long lTimeout)
		{
			long lEnd = DateTime.Now.Ticks / 10000 + lTimeout;
			lock (m_objWaitLock)
			{
				while (m_vResponseData.Count < mapResponseInfo.Count && DateTime.Now.Ticks / 10000 < lEnd)
				{
					Monitor.Wait(m_objWaitLock, (int)Math.Max(1, lEnd - DateTime.Now.Ticks / 10000));
				}
			}
		}

		/// <summary>
		/// Waits for the printer to come back after a setting made it reset.
		/// </summary>
		/// <exception cref="PosControlException">It did not come back in ten times the timeout (Timeout).</exception>
		protected virtual void WaitDeviceReset()
		{
			long lEnd = DateTime.Now.Ticks / 10000 + m_lTimeout * 10;
			lock (m_objWaitLock)
			{
				while (m_bWaitingOnline && DateTime.Now.Ticks / 10000 < lEnd)
				{
					Monitor.Wait(m_objWaitLock, (int)Math.Max(1, lEnd - DateTime.Now.Ticks / 10000));
				}
				if (m_bWaitingOnline)
				{
					m_bWaitingOnline = false;
					throw new PosControlException("Could not complete processing within the given amount of time.", ErrorCode.Timeout);
				}
			}
		}

		/// <summary>
		/// Sends a request and waits for its answer.
		/// </summary>
		/// <exception cref="PosControlException">No answer came (Failure).</exception>
		private void SendRequest(byte[] abyCommand, int iResponseType)
		{
			SetWaitResponceMode(iResponseType);
			try
			{
				OutputData(abyCommand, true);
				WaitResponse(iResponseType, m_lTimeout);
			}
			finally
			{
				ResetWaitResponceMode();
			}
			if (m_abyResponseData == null)
			{
				throw new PosControlException("No response from the device.", ErrorCode.Failure);
			}
		}

		/// <summary>
		/// Splits what the port read into answers (PrinterResponseAnalyzer.GetResponseLength),
		/// keeps the ASB and hands the answers to the step that waits.
		/// </summary>
		private void CommDataOccurred(CommDataEvent objEvent)
		{
			lock (m_objWaitLock)
			{
				byte[] abyData = new byte[m_abyPending.Length + objEvent.GetLength()];
				Array.Copy(m_abyPending, abyData, m_abyPending.Length);
				Array.Copy(objEvent.GetData(), 0, abyData, m_abyPending.Length, objEvent.GetLength());
				int iOffset = 0;
				while (iOffset < abyData.Length)
				{
					int iType;
					int iLength = PrinterResponseAnalyzer.GetResponseLength(abyData, iOffset, abyData.Length - iOffset, out iType);
					if (iLength == 0)
					{
						break;
					}
					byte[] abyResponse = new byte[iLength];
					Array.Copy(abyData, iOffset, abyResponse, 0, iLength);
					iOffset += iLength;
					if (iType == PrinterResponseConst.PTR_INPUT_RES_ASB)
					{
						m_iLastASB = PrinterResponseAnalyzer.GetASB(abyResponse, 0);
					}
					if (iType == m_iWaitResponseType && m_abyResponseData == null)
					{
						m_abyResponseData = abyResponse;
					}
					else if (m_mapResponseInfo.Count > m_vResponseData.Count && m_mapResponseInfo.ContainsValue(iType))
					{
						m_vResponseData.Add(abyResponse);
					}
				}
				m_abyPending = new byte[abyData.Length - iOffset];
				Array.Copy(abyData, iOffset, m_abyPending, 0, m_abyPending.Length);
				Monitor.PulseAll(m_objWaitLock);
			}
		}

		/// <summary>
		/// Notes the printer's going off and its coming back for WaitDeviceReset.
		/// </summary>
		private void CommPowerOccurred(CommPowerEvent objEvent)
		{
			lock (m_objWaitLock)
			{
				if (objEvent.GetPower() == 0)
				{
					if (m_bWaitingOnline && m_lOfflineTime != 0)
					{
						m_bWaitingOnline = false;
						Monitor.PulseAll(m_objWaitLock);
					}
				}
				else
				{
					m_lOfflineTime = DateTime.Now.Ticks / 10000;
					m_abyPending = new byte[0];
				}
			}
		}

		#endregion
	}
}
