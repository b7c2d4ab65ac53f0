using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;

namespace com.privato.upos.check.scan
{
	using pntr.io;

	using pntr.state;

	using pos.comm;

	/// <summary> Drives the scanner through the printer's port: it sends the scan requests, takes
	/// the scanner's packets from the printer response analyzer (GetPrinterResponseHandler), hands
	/// them to the scan process (AsciiPacketAnalyzer) and reports the end of a scan as ScanComplete
	/// or ScanError.
	/// </summary>
	/// <remarks>
	/// A request is FS ( S pL pH fn [parameters] (pL + pH * 256 bytes from fn on):
	/// fn '1' scan: area type, side, color, format, x and y resolution (2 bytes each, low byte
	/// first), threshold + 128, sharpness, prescan, store (1: into the device memory), index (2
	/// bytes), clamp time in ms (2 bytes), read area and then each filter area as left, top, width,
	/// height in millimetres of the scanner's frame, the filter areas after their number;
	/// '2' send the image stored under an index (2 bytes) again, index 0 the last image scanned;
	/// '3' prescan: side; '4' free memory size; '5' list of the stored indexes; '6' cancel the scan.
	/// The scanner answers with packets of a 37h 74h block: the scan ones (CommonPacketAnalyzer),
	/// 'P' prescan done, 'M' free bytes and 'L' the indexes (decimal numbers, comma separated).
	/// </remarks>
	public class CommonScanningControl : BaseScanningControl
	{
		/// <summary> Functions of a request</summary>
		public const byte FN_SCAN = (byte) '1';
		public const byte FN_RETRIEVE = (byte) '2';
		public const byte FN_PRESCAN = (byte) '3';
		public const byte FN_FREE_MEMORY = (byte) '4';
		public const byte FN_STORAGE_LIST = (byte) '5';
		public const byte FN_CANCEL = (byte) '6';

		/// <summary> Identification statuses of the answers</summary>
		public const byte ID_PRESCAN = (byte) 'P';
		public const byte ID_MEMORY = (byte) 'M';
		public const byte ID_LIST = (byte) 'L';

		/// <summary> Check state: a check is set</summary>
		private const int CHECK_STATE_SLIP_SET = 1131;

		protected BasePortControl m_objPort;
		protected BaseCheckState m_objState;
		protected ScanCapStruct m_objCapStruct;
		protected CommonPacketAnalyzer m_objProcess;
		protected ScanSettingStruct m_objSetting = new ScanSettingStruct();
		protected NotifyPrinterResponse m_objResponseHandler;

		protected int m_iFirstBlockTimeout = 80000;
		protected int m_iPacketTimeout = 5000;
		protected int m_iClampTime;
		protected bool m_bPreScanCancel;
		protected int m_iFreeMemorySize;
		protected string m_strStorageList = "";

		/// <summary> A scan is running; its packets are awaited, a file information block first</summary>
		protected bool m_bScanning;
		protected bool m_bWaitFileInfo;
		/// <summary> Watches the time until the next packet</summary>
		protected Timer m_objTimer;

		/// <summary> Answer awaited by Ask and the answer</summary>
		private object m_objReply = new object();
		private byte m_byReplyID;
		private byte[] m_abyReply;

		public event ScanCompleteHandler ScanComplete;
		public event ScanErrorHandler ScanError;

		/// <summary> Binds the control to the port and the check state</summary>
		public virtual void InitializeInstance(BasePortControl objPort, BaseCheckState objState, ScanCapStruct objCapStruct)
		{
			m_objPort = objPort;
			m_objState = objState;
			m_objCapStruct = objCapStruct;
			m_objProcess = new AsciiPacketAnalyzer();
			m_objResponseHandler = new NotifyPrinterResponse(NotifyPrinterResponse);
			m_objTimer = new Timer(new TimerCallback(NotifyTimeout));
		}

		/// <summary> Ends a running scan and releases the control</summary>
		public virtual void DeleteInstance()
		{
			Cancel();
			m_objTimer.Dispose();
		}

		public virtual NotifyPrinterResponse GetPrinterResponseHandler()
		{
			return m_objResponseHandler;
		}

		/// <summary> Writes to the port with the flow control of the port or none, and waits for the end;
		/// exclusive writes without a SendEvent</summary>
		/// <exception cref="ScanException">the port failed (COMM_EXCEPTION)</exception>
		public virtual void Output(byte[] abyData, bool bFlow, bool bExclusive)
		{
			try
			{
				int iFlow = bFlow ? CommHelper.GetFlowType(m_objPort.GetPortInitStruct()) : 0;
				if (bExclusive)
				{
					m_objPort.WritePortSync(abyData, 0, abyData.Length, iFlow, -1, this);
				}
				else
				{
					m_objPort.WritePort(abyData, abyData.Length, 0, 0, iFlow, -1, this);
				}
			}
			catch (CommControlException e)
			{
				throw new ScanException(ScanException.COMM_EXCEPTION, e.Message, e);
			}
		}

		/// <summary> Scans with the scan setting; the image comes as ScanComplete</summary>
		public virtual void Scan()
		{
			StartScan(CreateScanRequest(false));
		}

		/// <summary> Scans with the scan setting and stores the image in the device memory under an
		/// index</summary>
		public virtual void Store(int iID)
		{
			m_objSetting.SetID(iID);
			StartScan(CreateScanRequest(true));
		}

		/// <summary> Reads the image stored under an index again</summary>
		public virtual void Retrieve(int iID)
		{
			StartScan(Request(FN_RETRIEVE, (byte) iID, (byte) (iID >> 8)));
		}

		/// <summary> Prescans a side; the check is set again when the scanner answers</summary>
		public virtual void PreScan(int iSlipSide)
		{
			if (!m_bPreScanCancel)
			{
				Output(Request(FN_PRESCAN, (byte) iSlipSide), true, true);
			}
		}

		public virtual ScanCapStruct GetCapStruct()
		{
			return m_objCapStruct;
		}

		public virtual int GetFreeMemorySize()
		{
			return m_iFreeMemorySize;
		}

		public virtual string GetStorageList()
		{
			return m_strStorageList;
		}

		/// <summary> Cancels a running scan</summary>
		public virtual void Cancel()
		{
			lock (this)
			{
				if (!m_bScanning)
				{
					return;
				}
				StopScan();
				m_objProcess.CancelScanProcess();
			}
			try
			{
				Output(Request(FN_CANCEL), false, true);
			}
			catch (ScanException) {}
			m_objProcess.NotifyCanceled();
		}

		/// <summary> Ends the scan process after a scan</summary>
		public virtual void ResetScanProcess()
		{
			lock (this)
			{
				StopScan();
				m_objProcess.EndScanProcess();
			}
		}

		/// <summary> Asks the scanner for its free memory</summary>
		/// <exception cref="ScanException">no answer in time, or the port failed</exception>
		public virtual void UpdateFreeMemorySize()
		{
			m_iFreeMemorySize = int.Parse(Ask(FN_FREE_MEMORY, ID_MEMORY));
		}

		/// <summary> Asks the scanner for the indexes it stores</summary>
		public virtual void UpdateStorageList()
		{
			m_strStorageList = Ask(FN_STORAGE_LIST, ID_LIST);
		}

		/// <summary> Time to wait for the first packet of a scan and for each further one</summary>
		public virtual void SetReadTimeout(int iFirstBlock, int iPacket)
		{
			m_iFirstBlockTimeout = iFirstBlock;
			m_iPacketTimeout = iPacket;
		}

		public virtual void SetClampTime(int iTime)
		{
			m_iClampTime = iTime;
		}

		public virtual void SetScanSetting(ScanSettingStruct objSetting)
		{
			m_objSetting = objSetting;
		}

		/// <summary> Whether PreScan is left undone</summary>
		public virtual void SetPreScanCancel(bool bFlag)
		{
			m_bPreScanCancel = bFlag;
		}

		/// <summary> Takes a response of the printer: the scanner's packets and answers</summary>
		public virtual void NotifyPrinterResponse(PrinterResponseEvent objEvent)
		{
			byte[] abyData = objEvent.GetResponseByteArray();
			if (abyData == null || abyData.Length < 3 || abyData[0] != 0x37 || abyData[1] != 0x74)
			{
				return;
			}
			switch (abyData[2])
			{
				case ID_PRESCAN:
					try
					{
						m_objState.SetCheckSelect(CHECK_STATE_SLIP_SET);
					}
					catch (Exception) {}
					return;
				case ID_MEMORY:
				case ID_LIST:
					lock (m_objReply)
					{
						if (m_byReplyID == abyData[2])
						{
							m_abyReply = abyData;
							Monitor.PulseAll(m_objReply);
						}
					}
					return;
			}
			ReceivePacket(abyData);
		}

		/// <summary> Takes a packet of the running scan</summary>
		protected virtual void ReceivePacket(byte[] abyData)
		{
			int iResult;
			lock (this)
			{
				// after a retry the rest of the image before is passed over
				if (!m_bScanning || (m_bWaitFileInfo && abyData[2] != CommonPacketAnalyzer.ID_FILE_INFO
					&& abyData[2] != CommonPacketAnalyzer.ID_ERROR))
				{
					return;
				}
				m_bWaitFileInfo = false;
				iResult = m_objProcess.ReceiveDataPacket(abyData);
				if (iResult == CommonPacketAnalyzer.RECEIVE_CONTINUE)
				{
					m_objTimer.Change(m_iPacketTimeout, Timeout.Infinite);
					return;
				}
				if (iResult == CommonPacketAnalyzer.RECEIVE_COMPLETE)
				{
					StopScan();
				}
			}
			if (iResult == CommonPacketAnalyzer.RECEIVE_COMPLETE)
			{
				ScanCompleteHandler objHandler = ScanComplete;
				if (objHandler != null)
				{
					objHandler(new ScanCompleteEvent(new ScanImageDataStruct[] { m_objProcess.GetScanImageData() }));
				}
				return;
			}
			NotifyScanError(m_objProcess.GetErrorCode());
		}

		/// <summary> Reports a scan error and goes on as the listener answers: reads the image again,
		/// takes the rest of the image, or cancels the scan</summary>
		protected virtual void NotifyScanError(int iErrorCode)
		{
			ScanErrorEvent objEvent = new ScanErrorEvent(iErrorCode);
			ScanErrorHandler objHandler = ScanError;
			if (objHandler != null)
			{
				objHandler(objEvent);
			}
			switch (objEvent.GetErrorResponse())
			{
				case ScanErrorEvent.RESPONSE_RETRY:
					try
					{
						Cancel();
						StartScan(Request(FN_RETRIEVE, 0, 0));
					}
					catch (ScanException)
					{
						NotifyScanError(CommonPacketAnalyzer.ERROR_RECEIVE);
					}
					break;
				case ScanErrorEvent.RESPONSE_BYPASS:
					lock (this)
					{
						if (m_bScanning)
						{
							m_objTimer.Change(m_iPacketTimeout, Timeout.Infinite);
						}
					}
					break;
				default:
					Cancel();
					break;
			}
		}

		/// <summary> No packet came in time</summary>
		protected virtual void NotifyTimeout(object objState)
		{
			lock (this)
			{
				if (!m_bScanning)
				{
					return;
				}
				m_objProcess.NotifyReceiveTimeout();
			}
			NotifyScanError(CommonPacketAnalyzer.ERROR_TIMEOUT);
		}

		/// <summary> Starts a scan process and sends its request</summary>
		/// <exception cref="ScanException">a scan is running (SCANNING), or the port failed</exception>
		protected virtual void StartScan(byte[] abyRequest)
		{
			lock (this)
			{
				if (m_bScanning)
				{
					throw new ScanException(ScanException.SCANNING, "The scanning is in progress.");
				}
				m_objProcess.StartScanProcess(m_objSetting);
				m_bScanning = true;
				m_bWaitFileInfo = true;
				m_objTimer.Change(m_iFirstBlockTimeout, Timeout.Infinite);
			}
			try
			{
				Output(abyRequest, true, true);
			}
			catch (ScanException)
			{
				lock (this)
				{
					StopScan();
				}
				throw;
			}
		}

		/// <summary> Ends waiting for packets</summary>
		protected void StopScan()
		{
			m_bScanning = false;
			m_objTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		/// <summary> Sends a request and waits for the answer</summary>
		/// <returns>the text of the answer</returns>
		protected virtual string Ask(byte byFunction, byte byReplyID)
		{
			lock (m_objReply)
			{
				m_byReplyID = byReplyID;
				m_abyReply = null;
			}
			Output(Request(byFunction), true, true);
			lock (m_objReply)
			{
				DateTime objEnd = DateTime.Now.AddMilliseconds(m_iPacketTimeout);
				while (m_abyReply == null && DateTime.Now < objEnd)
				{
					Monitor.Wait(m_objReply, 50);
				}
				m_byReplyID = 0;
				if (m_abyReply == null)
				{
					throw new ScanException(ScanException.RECEIVE_TIMEOUT, "The scanner did not answer.");
				}
				int iEnd = Array.IndexOf(m_abyReply, (byte) 0);
				return Encoding.ASCII.GetString(m_abyReply, 3, (iEnd < 0 ? m_abyReply.Length : iEnd) - 3);
			}
		}

		/// <summary> The scan request of the scan setting</summary>
		protected virtual byte[] CreateScanRequest(bool bStore)
		{
			ScanSettingStruct objSetting = m_objSetting;
			ArrayList vParams = new ArrayList();
			vParams.Add((byte) objSetting.GetType());
			vParams.Add((byte) objSetting.GetSide());
			vParams.Add((byte) objSetting.GetColor());
			vParams.Add((byte) objSetting.GetFormat());
			AddShort(vParams, objSetting.GetXResolution());
			AddShort(vParams, objSetting.GetYResolution());
			vParams.Add((byte) (objSetting.GetThreshold() + 128));
			vParams.Add((byte) (objSetting.GetSharpness() ? 1 : 0));
			vParams.Add((byte) (objSetting.GetPreScan() ? 1 : 0));
			vParams.Add((byte) (bStore ? 1 : 0));
			AddShort(vParams, objSetting.GetID());
			AddShort(vParams, m_iClampTime);
			AddArea(vParams, objSetting.GetReadArea());
			ArrayList vFilters = new ArrayList();
			if (objSetting.GetFilterAreas() != null)
			{
				foreach (Rectangle objFilter in objSetting.GetFilterAreas())
				{
					if (!objFilter.IsEmpty)
					{
						vFilters.Add(objFilter);
					}
				}
			}
			vParams.Add((byte) vFilters.Count);
			foreach (Rectangle objFilter in vFilters)
			{
				AddArea(vParams, objFilter);
			}
			return Request(FN_SCAN, (byte[]) vParams.ToArray(typeof(byte)));
		}

		/// <summary> A request: FS ( S pL pH fn parameters</summary>
		protected static byte[] Request(byte byFunction, params byte[] abyParams)
		{
			int iLength = abyParams.Length + 1;
			byte[] abyRequest = new byte[5 + iLength];
			abyRequest[0] = 0x1C;
			abyRequest[1] = (byte) '(';
			abyRequest[2] = (byte) 'S';
			abyRequest[3] = (byte) iLength;
			abyRequest[4] = (byte) (iLength >> 8);
			abyRequest[5] = byFunction;
			abyParams.CopyTo(abyRequest, 6);
			return abyRequest;
		}

		private static void AddShort(ArrayList vParams, int iValue)
		{
			vParams.Add((byte) iValue);
			vParams.Add((byte) (iValue >> 8));
		}

		private static void AddArea(ArrayList vParams, Rectangle objArea)
		{
			vParams.Add((byte) objArea.X);
			vParams.Add((byte) objArea.Y);
			vParams.Add((byte) objArea.Width);
			vParams.Add((byte) objArea.Height);
		}
	}
}
