namespace com.privato.upos.pntr.io
{
	using System;
	using System.IO;
	using System.Threading;
	using Microsoft.PointOfService;
	using com.privato.pos.comm;
	using com.privato.upos.pntr.state;
	using com.privato.uposcommon;

	/// <summary>
	/// Sends the printer's output data (OutputDataStruct) over the port: it checks the stations'
	/// state, writes the data with a transmit ID and, by the data's transmit type, waits until it
	/// is sent (1) or also printed (2: the printer answers the command of GetResponseCommand).
	/// </summary>
	public class CommonOutputToPrinter : BaseOutputToPrinter
	{
		protected BaseAccessToService m_Service;
		protected BaseUPOSExceptionCreator m_UPOSExceptionCreator;
		protected BasePortControl m_objPort;
		protected BasePrinterResponseAnalyzer m_ResponseAnalyzer;

		/// <summary>Stations of the data being output.</summary>
		protected int[] m_aiStationIndex;
		/// <summary>For each station of the data, whether it waits for the slip's removal.</summary>
		protected bool[] m_abBecomeWaitRemoval;

		/// <summary>Transmit ID of the data being output and of the last data written.</summary>
		protected int m_iTransmitID;
		protected int m_iLastTransmitID;
		/// <summary>Last transmit ID sent, printed, ended by an error, ended by the printer's reset.</summary>
		protected int m_iLastSentID;
		protected int m_iLastPrintedID;
		protected int m_iLastErrorID;
		protected int m_iLastPowerONID;

		protected bool m_bSupportedClearBuffer;
		protected bool m_bAppendedLF;
		protected bool m_bIgnoreWaitPrint;

		/// <summary>Pulsed when data was printed, and when data was sent.</summary>
		protected object m_objLockPrinted = new object();
		protected object m_objLockTransmitted = new object();

		public CommonOutputToPrinter()
		{
		}

		public virtual void SetCreateExceptionClass(BaseUPOSExceptionCreator objUPOSExceptionCreator)
		{
			m_UPOSExceptionCreator = objUPOSExceptionCreator;
		}

		/// <summary>
		/// Takes the port and hears its writes end.
		/// </summary>
		public virtual void Open(BasePortControl port, BaseAccessToService service)
		{
			m_objPort = port;
			m_Service = service;
			if (port != null)
			{
				port.SendEvent += CommSendOccurred;
			}
		}

		public virtual void Open(BasePortControl port, BaseAccessToService service, BasePrinterResponseAnalyzer responseAnalyzer)
		{
			Open(port, service);
			m_ResponseAnalyzer = responseAnalyzer;
		}

		/// <summary>
		/// Writes the data and waits as its transmit type says.
		/// </summary>
		/// <exception cref="PosControlException">A station cannot take it, it could not be written, or it did not end in time (Failure, 1007; 5009 when the printer was reset).</exception>
		public virtual void OutputToPrinter(OutputDataStruct dataStruct)
		{
			lock (this)
			{
				if (dataStruct == null || m_objPort == null)
				{
					throw m_UPOSExceptionCreator.CreatePosControlException(-1, "", null);
				}
				m_aiStationIndex = dataStruct.GetStationIndex();
				if (dataStruct.GetFlowType() != 0)
				{
					CheckError(m_aiStationIndex, false);
				}
				MemoryStream objOut = new MemoryStream();
				if (dataStruct.GetAppendDeviceSelect())
				{
					objOut.Write(new byte[] { 0x1B, 0x3D, 0x01 }, 0, 3);
				}
				byte[] abyCommand = CreateOutputData(dataStruct);
				objOut.Write(abyCommand, 0, abyCommand.Length);
				m_iTransmitID = m_iLastTransmitID + 1;
				dataStruct.SetTransmitID(m_iTransmitID);
				int iTransmitType = dataStruct.GetTransmitType();
				if (iTransmitType == 2 && !m_bIgnoreWaitPrint)
				{
					byte[] abyResponse = GetResponseCommand(m_iTransmitID);
					objOut.Write(abyResponse, 0, abyResponse.Length);
				}
				try
				{
					m_objPort.WritePort(objOut.ToArray(), (int)objOut.Length, dataStruct.GetMaxOutputSize(), m_iTransmitID,
						dataStruct.GetFlowType(), dataStruct.GetPortTimeout() < 0 ? -1 : dataStruct.GetPortTimeout(), this);
				}
				catch (CommControlException e)
				{
					m_iTransmitID--;
					CheckError(m_aiStationIndex, false);
					throw m_UPOSExceptionCreator.CreatePosControlException(e);
				}
				m_iLastTransmitID = m_iTransmitID;
				bool bRet = true;
				if (iTransmitType == 1 || iTransmitType == 2)
				{
					bRet = WaitEndOfTransmit(dataStruct.GetTimeoutTime());
				}
				if (bRet && iTransmitType == 2 && !m_bIgnoreWaitPrint)
				{
					bRet = WaitEndOfPrint(m_iTransmitID, dataStruct.GetTimeoutTime());
				}
				if (!bRet)
				{
					CheckError(m_aiStationIndex);
					if (m_iLastPowerONID == m_iTransmitID)
					{
						throw m_UPOSExceptionCreator.CreatePosControlException((int)ErrorCode.Failure, 5009, "The printer power was restored.", null);
					}
					throw m_UPOSExceptionCreator.CreatePosControlException((int)ErrorCode.Failure, 1007, "It could not complete output within the specified period.", null);
				}
			}
		}

		public virtual void Close()
		{
			if (m_objPort != null)
			{
				m_objPort.SendEvent -= CommSendOccurred;
			}
			m_objPort = null;
			m_Service = null;
			m_ResponseAnalyzer = null;
		}

		public virtual void DeleteService()
		{
			m_Service = null;
		}

		public virtual void SetSupportedBufferClear(bool bSupported)
		{
			m_bSupportedClearBuffer = bSupported;
		}

		public virtual void SetIgnoreWaitForPrint(bool bIgnore)
		{
			m_bIgnoreWaitPrint = bIgnore;
		}

		/// <summary>
		/// The output bytes: the data of each station, after the commands of the settings it starts
		/// with that the device does not have yet; a line feed where the data asks for one.
		/// </summary>
		protected virtual byte[] CreateOutputData(OutputDataStruct dataStruct)
		{
			MemoryStream objOut = new MemoryStream();
			byte[][] aabyData = dataStruct.GetOutputData();
			pntr.prop.BasePrinterSetting[] aobjStart = dataStruct.GetStartSetting();
			for (int i = 0; i < aabyData.Length; i++)
			{
				byte[] abyData = aabyData[i];
				if (aobjStart != null && i < aobjStart.Length && m_Service != null && m_Service.GetPrinterSetting() != null)
				{
					long lChanged = aobjStart[i].CompareProperties(m_Service.GetPrinterSetting());
					byte[] abySetting = (lChanged == 0) ? new byte[0] : m_Service.GetCommandCreator(Math.Max(0, aobjStart[i].GetStation())).GetAppendedCommand(lChanged, aobjStart[i]);
					objOut.Write(abySetting, 0, abySetting.Length);
				}
				if (abyData != null)
				{
					objOut.Write(abyData, 0, abyData.Length);
				}
			}
			m_bAppendedLF = dataStruct.GetAppendLF();
			if (m_bAppendedLF)
			{
				objOut.WriteByte(0x0A);
			}
			return objOut.ToArray();
		}

		/// <summary>
		/// The command whose answer tells that the data before it was printed (none here: sent
		/// counts as printed).
		/// </summary>
		protected virtual byte[] GetResponseCommand(int iTransmitID)
		{
			return new byte[0];
		}

		/// <summary>
		/// Waits up to the timeout [ms] until the data of m_iTransmitID was sent; false when it
		/// was not (or an error or the printer's reset ended it).
		/// </summary>
		protected virtual bool WaitEndOfTransmit(long lTimeout)
		{
			long lEnd = DateTime.Now.Ticks / 10000 + lTimeout;
			lock (m_objLockTransmitted)
			{
				while (m_iLastSentID < m_iTransmitID && m_iLastErrorID < m_iTransmitID && DateTime.Now.Ticks / 10000 < lEnd)
				{
					Monitor.Wait(m_objLockTransmitted, (int)Math.Max(1, lEnd - DateTime.Now.Ticks / 10000));
				}
				return m_iLastSentID >= m_iTransmitID;
			}
		}

		protected virtual bool WaitEndOfPrint(int iTransmitID, long lTimeout)
		{
			return true;
		}

		/// <summary>
		/// Throws the state error of a station that cannot take output.
		/// </summary>
		protected virtual void CheckError(int[] aiStationIndex, bool bAfterQueue)
		{
			if (aiStationIndex == null || m_Service == null)
			{
				return;
			}
			BaseConfirmState objState = m_Service.GetConfirmState();
			foreach (int iStation in aiStationIndex)
			{
				try
				{
					objState.ConfirmCondition(iStation);
				}
				catch (IllegalParameterException)
				{
				}
				catch (PrinterStateException e)
				{
					throw m_UPOSExceptionCreator.CreatePosControlException(e, bAfterQueue);
				}
			}
		}

		protected void CheckError(int[] aiStationIndex)
		{
			CheckError(aiStationIndex, true);
		}

		/// <summary>
		/// A write of this output ended: sent, or not completed (an error).
		/// </summary>
		private void CommSendOccurred(CommSendEvent objEvent)
		{
			if (objEvent.GetSender() != this)
			{
				return;
			}
			lock (m_objLockTransmitted)
			{
				if (objEvent.GetType() == CommSendConstants.COMMON_SUCCESS)
				{
					m_iLastSentID = Math.Max(m_iLastSentID, objEvent.GetID());
				}
				else
				{
					m_iLastErrorID = Math.Max(m_iLastErrorID, objEvent.GetID());
				}
				Monitor.PulseAll(m_objLockTransmitted);
			}
		}
	}
}
