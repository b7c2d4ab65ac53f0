using System;
using System.Collections;
using System.Reflection;
using System.Threading;

namespace com.privato.pos.comm
{
	/// <summary>
	/// The port control object of PortControlFactory. InitPort creates the port I/O class that the PortInitStruct
	/// names (PortHandlerIO, TmlptParallelIO) and initializes it. While the port is open, three threads work on it:
	/// the writer sends the queued WritePort data in order and raises SendEvent for each, the reader reads the port
	/// in asynchronous mode and raises DataEvent, and a PowerControl raises PowerEvent on each power change.
	/// Every call of the port I/O is serialized.
	/// </summary>
	public class PortControl : PortControl_USBSerialCompatible
	{
		public event CommDataOccurred DataEvent;
		public event CommPowerOccurred PowerEvent;
		public event CommPortOccurred PortEvent;
		public event CommSendOccurred SendEvent;

		/// <summary>Communication setting.</summary>
		protected PortInitStruct m_objPortInitStruct = null;
		/// <summary>Port I/O.</summary>
		protected CommonPortIO m_objPortIO = null;
		/// <summary>Serializes the calls of the port I/O.</summary>
		protected object m_objIOLock = new object();
		/// <summary>Guards the open counter.</summary>
		protected object m_objOpenLock = new object();
		/// <summary>Guards the send queue; pulsed when it changes.</summary>
		protected object m_objQueueLock = new object();
		/// <summary>Data waiting to be sent (SendItem).</summary>
		protected ArrayList m_vSendQueue = new ArrayList();
		/// <summary>Number of users that opened the port.</summary>
		protected int m_iOpenCounter = 0;
		/// <summary>Asynchronous mode.</summary>
		protected volatile bool m_bAsyncMode = true;
		/// <summary>Last port power status seen by the power watcher.</summary>
		protected volatile int m_iPowerStatus = PowerControl.POWER_STS_UNKNOWN;
		/// <summary>USB serial compatible mode.</summary>
		protected bool m_bUSBSerialMode = false;
		/// <summary>The threads must end.</summary>
		protected volatile bool m_bStopThreads = false;
		private Thread m_objReadThread = null;
		private Thread m_objWriteThread = null;
		private PowerControl m_objPowerControl = null;

		/// <summary> Endorsement font mode of the device in USB serial compatible mode. </summary>
		public bool EndorseFontMode { get; set; }

		/// <summary> Creates the port I/O class named by the setting and initializes it. </summary>
		/// <exception cref="CommControlException"> The class cannot be created, or its Init fails. </exception>
		public virtual void InitPort(PortInitStruct pis)
		{
			if (pis == null)
			{
				throw new CommControlException(ResCommException.ERR_ILLEGAL_PARAMETER);
			}
			Type objType = null;
			try
			{
				Assembly objAssembly = (pis.GetAssemblyName().Length == 0) ? typeof(PortControl).Assembly : Assembly.Load(pis.GetAssemblyName());
				objType = objAssembly.GetType(pis.GetIoClassName(), true);
				m_objPortIO = (CommonPortIO) Activator.CreateInstance(objType, true);
			}
			catch (TargetInvocationException e)
			{
				// The static constructor of the I/O class loads its native module; a missing module fails here.
				Exception objCause = e;
				while (objCause.InnerException != null)
				{
					objCause = objCause.InnerException;
				}
				throw new CommControlException(ResCommException.ERR_NATIVE_METHOD, objCause.Message);
			}
			catch (Exception e)
			{
				throw new CommControlException(ResCommException.ERR_ILLEGAL_INIT_STRUCT, e.Message);
			}
			m_objPortIO.Init(pis);
			m_objPortInitStruct = pis;
		}

		/// <summary> Closes the port whatever its users and ends the port I/O. </summary>
		public virtual void TermPort()
		{
			lock (m_objOpenLock)
			{
				try
				{
					if (m_iOpenCounter > 0)
					{
						m_iOpenCounter = 1;
						ClosePort();
					}
				}
				finally
				{
					m_objPortIO.Term();
				}
			}
		}

		public virtual void OpenPort()
		{
			lock (m_objOpenLock)
			{
				if (m_iOpenCounter == 0)
				{
					if (m_objPortIO is BasePortIOForPH)
					{
						((BasePortIOForPH) m_objPortIO).SetUSBSerialMode(m_bUSBSerialMode);
					}
					lock (m_objIOLock)
					{
						m_objPortIO.PortOpen();
					}
					m_iPowerStatus = CheckPowerStatus();
					StartThreads();
				}
				m_iOpenCounter++;
			}
		}

		public virtual void OpenPort(object objSender)
		{
			OpenPort();
		}

		public virtual void ClosePort()
		{
			lock (m_objOpenLock)
			{
				CheckOpen();
				m_iOpenCounter--;
				if (m_iOpenCounter == 0)
				{
					StopThreads();
					RemoveItems(-1, 0, null, true);
					lock (m_objIOLock)
					{
						m_objPortIO.PortClose();
					}
				}
			}
		}

		public virtual void ClosePort(object objSender)
		{
			DeletePortReserveObject(objSender);
			ClosePort();
		}

		public virtual void WritePort(byte[] abyData, int iLength, int iMaxOutputSize, int iID, int iFlow, int iTimeout, object objSender)
		{
			WaitItem(AddItem(abyData, 0, iLength, iMaxOutputSize, iID, iFlow, iTimeout, objSender, true));
		}

		public virtual void WritePort(byte[] abyData, int iLength, int iMaxOutputSize, int iTimeout, object objSender)
		{
			WaitItem(AddItem(abyData, 0, iLength, iMaxOutputSize, 0, 0, iTimeout, objSender, true));
		}

		public virtual int WritePortSync(byte[] abyData, int iOffset, int iLength, int iFlow, int iTimeout, object objSender)
		{
			SendItem objItem = AddItem(abyData, iOffset, iLength, 0, 0, iFlow, iTimeout, objSender, false);
			WaitItem(objItem);
			return objItem.m_iWritten;
		}

		public virtual void RemoveData(int iType, int iID, object objSender)
		{
			RemoveItems(iType, iID, objSender, false);
		}

		public virtual void DeletePortReserveObject(object objSender)
		{
			RemoveItems(-1, 0, objSender, false);
		}

		public virtual void SetAsyncMode(bool bAsync)
		{
			m_bAsyncMode = bAsync;
		}

		public virtual bool GetAsyncMode()
		{
			return m_bAsyncMode;
		}

		public virtual int GetPowerStatus()
		{
			CheckOpen();
			return CheckPowerStatus();
		}

		public virtual int GetCapPowerStatus()
		{
			lock (m_objIOLock)
			{
				return m_objPortIO.GetCapPowerStatus();
			}
		}

		public virtual PortInitStruct GetPortInitStruct()
		{
			return m_objPortInitStruct;
		}

		public virtual void IoControl(CommonIOStruct cis)
		{
			CheckOpen();
			lock (m_objIOLock)
			{
				m_objPortIO.PortIoControl(cis);
			}
		}

		public virtual int GetOpenCounter()
		{
			return m_iOpenCounter;
		}

		public virtual void ResetPort()
		{
			CheckOpen();
			lock (m_objIOLock)
			{
				m_objPortIO.PortReset();
			}
		}

		public virtual bool IsPHInitialized()
		{
			return !(m_objPortIO is BasePortIOForPH) || ((BasePortIOForPH) m_objPortIO).IsPHInitialized();
		}

		public virtual string GetConnectedPortName()
		{
			return m_objPortInitStruct.GetPortName();
		}

		public virtual void SetUSBSerialMode(bool bSet)
		{
			m_bUSBSerialMode = bSet;
		}

		/// <summary> Checks the power and raises PowerEvent when it changed (called by PowerControl). </summary>
		public virtual void UpdatePowerStatus()
		{
			int iStatus = CheckPowerStatus();
			if (iStatus != m_iPowerStatus)
			{
				m_iPowerStatus = iStatus;
				CommPowerOccurred objHandler = PowerEvent;
				if (objHandler != null)
				{
					try { objHandler(new CommPowerEvent(iStatus)); } catch (Exception) { }
				}
			}
		}

		/// <summary> Throws ERR_NOT_OPENED unless a user has opened the port. </summary>
		protected virtual void CheckOpen()
		{
			if (m_iOpenCounter <= 0)
			{
				throw new CommControlException(ResCommException.ERR_NOT_OPENED);
			}
		}

		/// <summary> Port power status; POWER_STS_UNKNOWN when it cannot be read. </summary>
		protected virtual int CheckPowerStatus()
		{
			lock (m_objIOLock)
			{
				try
				{
					return m_objPortIO.CheckPowerStatus();
				}
				catch (CommControlException)
				{
					return PowerControl.POWER_STS_UNKNOWN;
				}
			}
		}

		private void StartThreads()
		{
			m_bStopThreads = false;
			m_objReadThread = new Thread(new ThreadStart(ReadLoop));
			m_objWriteThread = new Thread(new ThreadStart(WriteLoop));
			m_objReadThread.IsBackground = m_objWriteThread.IsBackground = true;
			m_objReadThread.Start();
			m_objWriteThread.Start();
			m_objPowerControl = new PowerControl(this, m_objPortInitStruct.GetStatusThreadInterval());
			m_objPowerControl.Start();
		}

		private void StopThreads()
		{
			m_bStopThreads = true;
			lock (m_objQueueLock)
			{
				Monitor.PulseAll(m_objQueueLock);
			}
			m_objPowerControl.Stop();
			foreach (Thread objThread in new Thread[] { m_objReadThread, m_objWriteThread })
			{
				if (objThread != Thread.CurrentThread)
				{
					objThread.Join(5000);
				}
			}
		}

		/// <summary> Reads the port in asynchronous mode and raises DataEvent, or PortEvent on the first error. </summary>
		private void ReadLoop()
		{
			byte[] abyBuffer = new byte[Math.Max(1, m_objPortInitStruct.GetInputBufferSize())];
			bool bFailed = false;
			while (!m_bStopThreads)
			{
				int iRead = 0;
				if (m_bAsyncMode)
				{
					int iError = 0;
					lock (m_objIOLock)
					{
						try
						{
							if (!m_bStopThreads)
							{
								iRead = m_objPortIO.PortRead(abyBuffer, abyBuffer.Length);
							}
						}
						catch (CommControlException e)
						{
							iError = e.GetErrorCode();
						}
					}
					if (iError != 0 && !bFailed)
					{
						CommPortOccurred objPortHandler = PortEvent;
						if (objPortHandler != null)
						{
							try { objPortHandler(new CommPortEvent(iError)); } catch (Exception) { }
						}
					}
					bFailed = (iError != 0);
					CommDataOccurred objHandler = DataEvent;
					if (iRead > 0 && objHandler != null)
					{
						byte[] abyData = new byte[iRead];
						Array.Copy(abyBuffer, abyData, iRead);
						try { objHandler(new CommDataEvent(abyData, iRead)); } catch (Exception) { }
					}
				}
				if (iRead == 0)
				{
					Thread.Sleep(Math.Max(1, m_objPortInitStruct.GetReadThreadInterval()));
				}
			}
		}

		/// <summary> Sends the queued data in order; each item ends with SendEvent when it asks for one. </summary>
		private void WriteLoop()
		{
			while (true)
			{
				SendItem objItem;
				lock (m_objQueueLock)
				{
					while (m_vSendQueue.Count == 0 && !m_bStopThreads)
					{
						Monitor.Wait(m_objQueueLock);
					}
					if (m_bStopThreads)
					{
						return;
					}
					objItem = (SendItem) m_vSendQueue[0];
					m_vSendQueue.RemoveAt(0);
				}
				Transmit(objItem);
				EndItem(objItem);
			}
		}

		/// <summary> Writes one item: in pieces, with the flow control it asks for, until its timeout. A controlled
		///  item waits up to the queuing-offline timeout while the power is off, then fails with ERR_POWEROFF. </summary>
		private void Transmit(SendItem objItem)
		{
			int iTimeout = (objItem.m_iTimeout < 0) ? m_objPortInitStruct.GetTransmitTimeout() : objItem.m_iTimeout;
			long lEnd = DateTime.Now.Ticks / 10000 + iTimeout;
			int iFlow = (objItem.m_iFlow == 0) ? CommConfig.FLOWCONTROL_OFF : CommConfig.FLOWCONTROL_PRINTER_DUTYCONTROL;
			int iPiece = (objItem.m_iMaxOutputSize > 0) ? objItem.m_iMaxOutputSize : objItem.m_iLength;
			int iOffset = objItem.m_iOffset;
			int iLast = objItem.m_iOffset + objItem.m_iLength;
			try
			{
				while (iOffset < iLast)
				{
					if (objItem.m_iFlow != 0 && m_iPowerStatus == PowerControl.POWER_STS_POWEROFF)
					{
						long lOfflineEnd = DateTime.Now.Ticks / 10000 + m_objPortInitStruct.GetQueuingOfflineTimeout();
						while (m_iPowerStatus == PowerControl.POWER_STS_POWEROFF && DateTime.Now.Ticks / 10000 < lOfflineEnd && !m_bStopThreads)
						{
							Thread.Sleep(25);
						}
						if (m_iPowerStatus == PowerControl.POWER_STS_POWEROFF)
						{
							throw new CommControlException(ResCommException.ERR_POWEROFF);
						}
					}
					int iWritten;
					lock (m_objIOLock)
					{
						if (m_objPortIO.GetFlowType() != iFlow)
						{
							m_objPortIO.SetFlowType(iFlow);
						}
						iWritten = m_objPortIO.PortWrite(objItem.m_abyData, iOffset, Math.Min(iPiece, iLast - iOffset), Math.Max(0, (int) (lEnd - DateTime.Now.Ticks / 10000)));
					}
					iOffset += iWritten;
					objItem.m_iWritten += iWritten;
					if (iOffset < iLast)
					{
						if (DateTime.Now.Ticks / 10000 >= lEnd || m_bStopThreads)
						{
							throw new CommControlException(ResCommException.ERR_IO, "The transmission became timeout.");
						}
						Thread.Sleep(Math.Max(1, m_objPortInitStruct.GetTransmitRetryTime()));
					}
				}
			}
			catch (CommControlException e)
			{
				objItem.m_objError = e;
			}
		}

		/// <summary> Raises the SendEvent of an item, then marks it done for its waiter. </summary>
		private void EndItem(SendItem objItem)
		{
			CommSendOccurred objHandler = SendEvent;
			if (objItem.m_bSendEvent && objHandler != null)
			{
				int iType = (objItem.m_objError == null) ? CommSendConstants.COMMON_SUCCESS : CommSendConstants.COMMON_NOTCOMPLETE;
				try { objHandler(new CommSendEvent(iType, objItem.m_iFlow, objItem.m_iID, objItem.m_iWritten, objItem.m_objSender, this)); } catch (Exception) { }
			}
			lock (m_objQueueLock)
			{
				objItem.m_bDone = true;
				Monitor.PulseAll(m_objQueueLock);
			}
		}

		/// <summary> Queues data after checking the arguments, the open port and, for controlled data, the power. </summary>
		private SendItem AddItem(byte[] abyData, int iOffset, int iLength, int iMaxOutputSize, int iID, int iFlow, int iTimeout, object objSender, bool bSendEvent)
		{
			if (abyData == null || iOffset < 0 || iLength < 0 || abyData.Length - iOffset < iLength)
			{
				throw new CommControlException(ResCommException.ERR_ILLEGAL_PARAMETER);
			}
			CheckOpen();
			if (iFlow != 0 && m_iPowerStatus == PowerControl.POWER_STS_POWEROFF)
			{
				throw new CommControlException(ResCommException.ERR_POWEROFF);
			}
			SendItem objItem = new SendItem();
			objItem.m_abyData = (byte[]) abyData.Clone();
			objItem.m_iOffset = iOffset;
			objItem.m_iLength = iLength;
			objItem.m_iMaxOutputSize = iMaxOutputSize;
			objItem.m_iID = iID;
			objItem.m_iFlow = iFlow;
			objItem.m_iTimeout = iTimeout;
			objItem.m_objSender = objSender;
			objItem.m_bSendEvent = bSendEvent;
			if (Thread.CurrentThread == m_objWriteThread)
			{
				// Written at once by a handler of SendEvent, which runs on the writer thread.
				Transmit(objItem);
				EndItem(objItem);
				return objItem;
			}
			lock (m_objQueueLock)
			{
				m_vSendQueue.Add(objItem);
				Monitor.PulseAll(m_objQueueLock);
			}
			return objItem;
		}

		/// <summary> Waits until the item is done and throws its error. </summary>
		private void WaitItem(SendItem objItem)
		{
			lock (m_objQueueLock)
			{
				while (!objItem.m_bDone)
				{
					Monitor.Wait(m_objQueueLock);
				}
			}
			if (objItem.m_objError != null)
			{
				throw new CommControlException(objItem.m_objError.GetErrorCode(), objItem.m_objError.Message);
			}
		}

		/// <summary> Removes queued items of a type (-1: any) and ID, of a sender (null: any); they end as not sent. </summary>
		private void RemoveItems(int iType, int iID, object objSender, bool bAll)
		{
			lock (m_objQueueLock)
			{
				for (int i = m_vSendQueue.Count - 1; i >= 0; i--)
				{
					SendItem objItem = (SendItem) m_vSendQueue[i];
					if (bAll || ((objSender == null || objItem.m_objSender == objSender) && (iType == -1 || (iType == CommSendConstants.DATA_COMMON && iID == objItem.m_iID))))
					{
						m_vSendQueue.RemoveAt(i);
						objItem.m_objError = new CommControlException(ResCommException.ERR_NO_DATA, "The data was removed before it was sent.");
						objItem.m_bDone = true;
					}
				}
				Monitor.PulseAll(m_objQueueLock);
			}
		}

		/// <summary> Data of one write. </summary>
		protected class SendItem
		{
			public byte[] m_abyData;
			public int m_iOffset, m_iLength, m_iMaxOutputSize, m_iID, m_iFlow, m_iTimeout, m_iWritten;
			public object m_objSender;
			public bool m_bSendEvent, m_bDone;
			public CommControlException m_objError;
		}
	}
}
