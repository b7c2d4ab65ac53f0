using System;
using System.Collections;
using com.privato.pos.comm;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.state;

namespace com.privato.upos.pntr.io
{
	/// <summary>
	/// Reads what the printer sends on its port (ResponseAnalyzerFactory keeps one for each port):
	/// it splits the bytes into responses, hands the statuses to the printer state
	/// (BaseStateAnalyzer) and tells the listeners the automatic status backs and the printer's
	/// coming back after its power was off (PrinterResponseEvent).
	/// </summary>
	/// <remarks>
	/// A response is told by its first byte (GetResponseLength): a block that starts with 37h,
	/// 3Dh, 5Fh, 5Bh or 7Bh runs to a NUL; xxx1xx00b starts the four bytes of an automatic status
	/// back; 0xx1xx10b is a DLE EOT status; any other byte is a one-byte answer (GS I, GS r).
	/// </remarks>
	public class PrinterResponseAnalyzer : BasePrinterResponseAnalyzer
	{
		/// <summary>A listener and the response type it hears (0 all); one that hears first stands first in the list.</summary>
		private class Listener
		{
			public NotifyPrinterResponse m_objListener;
			public int m_iResponseType;
		}

		protected BasePortControl m_objPort;
		protected BaseStateAnalyzer m_objStateAnalyze;
		protected BaseOutputResponse m_objOutputResponse;

		/// <summary>Count of the printer's resets (its power coming back).</summary>
		protected int m_iPowerCounter;

		/// <summary>UnifiedPOS power state last heard, 0 while none was.</summary>
		protected int m_iPowerState;

		/// <summary>Bytes of a response not complete yet.</summary>
		private byte[] m_abyPending = new byte[0];

		private ArrayList m_vListeners = new ArrayList();

		public PrinterResponseAnalyzer()
		{
		}

		/// <summary>
		/// Length of the response at the start of abyData[iOffset, iOffset + iLength) and its kind
		/// (PrinterResponseConst.PTR_INPUT_RES_*), 0 while it is not complete.
		/// </summary>
		public static int GetResponseLength(byte[] abyData, int iOffset, int iLength, out int iType)
		{
			byte byHead = abyData[iOffset];
			switch (byHead)
			{
				case 0x37:
					iType = PrinterResponseConst.PTR_INPUT_RES_37H_HEAD;
					break;
				case 0x3D:
					iType = PrinterResponseConst.PTR_INPUT_RES_3DH_HEAD;
					break;
				case 0x5F:
					iType = PrinterResponseConst.PTR_INPUT_RES_5FH_HEAD;
					break;
				case 0x5B:
					iType = PrinterResponseConst.PTR_INPUT_RES_5BH_HEAD;
					break;
				case 0x7B:
					iType = PrinterResponseConst.PTR_INPUT_RES_7BH_HEAD;
					break;
				default:
					if ((byHead & 0x93) == 0x10)
					{
						iType = PrinterResponseConst.PTR_INPUT_RES_ASB;
						return (iLength >= 4) ? 4 : 0;
					}
					iType = ((byHead & 0x93) == 0x12) ? PrinterResponseConst.PTR_INPUT_RES_DLE_EOT : PrinterResponseConst.PTR_INPUT_RES_GS;
					return 1;
			}
			int iEnd = (iLength > 1) ? Array.IndexOf(abyData, (byte)0, iOffset + 1, iLength - 1) : -1;
			return (iEnd < 0) ? 0 : iEnd - iOffset + 1;
		}

		/// <summary>
		/// The four bytes of an automatic status back as one int, the first byte highest.
		/// </summary>
		public static int GetASB(byte[] abyData, int iOffset)
		{
			return (abyData[iOffset] << 24) | (abyData[iOffset + 1] << 16) | (abyData[iOffset + 2] << 8) | abyData[iOffset + 3];
		}

		/// <summary>
		/// Takes the state that hears the statuses; it hears the power state known already.
		/// </summary>
		public virtual void SetStateAnalyze(BaseStateAnalyzer stateAnalyze)
		{
			m_objStateAnalyze = stateAnalyze;
			if (stateAnalyze != null && m_iPowerState != 0)
			{
				stateAnalyze.AnalyzePowerState(m_iPowerState);
			}
		}

		public virtual void SetOutputResponse(BaseOutputResponse outputResponse)
		{
			m_objOutputResponse = outputResponse;
		}

		/// <summary>
		/// Starts (or, with null, ends) reading the port; the power state of an open port is
		/// taken at once.
		/// </summary>
		public virtual void SetBasePortControl(BasePortControl portControl)
		{
			if (m_objPort != null)
			{
				m_objPort.DataEvent -= CommDataOccurred;
				m_objPort.PowerEvent -= CommPowerOccurred;
			}
			m_objPort = portControl;
			if (m_objPort != null)
			{
				m_objPort.DataEvent += CommDataOccurred;
				m_objPort.PowerEvent += CommPowerOccurred;
				try
				{
					m_iPowerState = GetPowerState(m_objPort.GetPowerStatus());
				}
				catch (CommControlException)
				{
				}
			}
		}

		public virtual void AddPrinterResponseListener(NotifyPrinterResponse notifyPrinterResponse, bool bPriority)
		{
			AddPrinterResponseListener(notifyPrinterResponse, 0, bPriority);
		}

		public virtual void AddPrinterResponseListener(NotifyPrinterResponse notifyPrinterResponse, int iResponseType, bool bPriority)
		{
			if (notifyPrinterResponse == null)
			{
				return;
			}
			lock (m_vListeners)
			{
				RemovePrinterResponseListener(notifyPrinterResponse);
				Listener objItem = new Listener();
				objItem.m_objListener = notifyPrinterResponse;
				objItem.m_iResponseType = iResponseType;
				if (bPriority)
				{
					m_vListeners.Insert(0, objItem);
				}
				else
				{
					m_vListeners.Add(objItem);
				}
			}
		}

		public virtual void RemovePrinterResponseListener(NotifyPrinterResponse objListener)
		{
			lock (m_vListeners)
			{
				for (int i = m_vListeners.Count - 1; i >= 0; i--)
				{
					if (((Listener) m_vListeners[i]).m_objListener == objListener)
					{
						m_vListeners.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Tells one listener that the printer has come back (DLE_EOT_N) with the current reset
		/// count, as after a reset of the printer.
		/// </summary>
		public virtual void FirePowerEvent(NotifyPrinterResponse objResponse)
		{
			if (objResponse != null)
			{
				objResponse(new PrinterResponseEvent(PrinterResponseEvent.DLE_EOT_N, PrinterResponseEvent.ASB, PrinterResponseEvent.RESPONSE_OK, null, m_iPowerCounter));
			}
		}

		/// <summary>
		/// Sets the reset count that the printer's next reset follows.
		/// </summary>
		public virtual void SetPowerCounter(int iPowerCounter)
		{
			m_iPowerCounter = iPowerCounter;
		}

		/// <summary>
		/// Splits what the port read into responses.
		/// </summary>
		protected virtual void CommDataOccurred(CommDataEvent objEvent)
		{
			ArrayList vResponses = new ArrayList();
			lock (this)
			{
				byte[] abyData = new byte[m_abyPending.Length + objEvent.GetLength()];
				Array.Copy(m_abyPending, abyData, m_abyPending.Length);
				Array.Copy(objEvent.GetData(), 0, abyData, m_abyPending.Length, objEvent.GetLength());
				int iOffset = 0;
				while (iOffset < abyData.Length)
				{
					int iType;
					int iLength = GetResponseLength(abyData, iOffset, abyData.Length - iOffset, out iType);
					if (iLength == 0)
					{
						break;
					}
					byte[] abyResponse = new byte[iLength];
					Array.Copy(abyData, iOffset, abyResponse, 0, iLength);
					vResponses.Add(abyResponse);
					iOffset += iLength;
				}
				m_abyPending = new byte[abyData.Length - iOffset];
				Array.Copy(abyData, iOffset, m_abyPending, 0, m_abyPending.Length);
			}
			foreach (byte[] abyResponse in vResponses)
			{
				AnalyzeResponse(abyResponse);
			}
		}

		/// <summary>
		/// An automatic status back goes to the state, the listeners and the output waiting for
		/// its data to be printed; a one-byte answer (GS r) tells that output that the printer
		/// has printed what came before; a 37h block goes to the listeners.
		/// </summary>
		protected virtual void AnalyzeResponse(byte[] abyResponse)
		{
			int iType;
			GetResponseLength(abyResponse, 0, abyResponse.Length, out iType);
			BaseOutputResponse objOutput = m_objOutputResponse;
			if (iType == PrinterResponseConst.PTR_INPUT_RES_ASB)
			{
				int iASB = GetASB(abyResponse, 0);
				if (m_objStateAnalyze != null)
				{
					m_objStateAnalyze.AnalyzeASB(iASB);
				}
				FireResponseEvent(new PrinterResponseEvent(PrinterResponseEvent.AUTO_STATUS_BACK, PrinterResponseEvent.ASB, iASB, abyResponse, m_iPowerCounter));
				if (objOutput != null)
				{
					// 2: a status came (1 is kept for the printer's reset).
					objOutput.NotifyStateResponse(2);
				}
			}
			else if (iType == PrinterResponseConst.PTR_INPUT_RES_GS && objOutput != null)
			{
				objOutput.NotifyID(0);
			}
			else if (iType == PrinterResponseConst.PTR_INPUT_RES_37H_HEAD)
			{
				FireResponseEvent(new PrinterResponseEvent(PrinterResponseEvent.BLOCK_RESPONSE, 0, 0, abyResponse, m_iPowerCounter));
			}
		}

		/// <summary>
		/// Takes the port's power status to the state; when the printer comes back after it was
		/// off, it has been reset: the reset count goes up and the listeners hear DLE_EOT_N.
		/// </summary>
		protected virtual void CommPowerOccurred(CommPowerEvent objEvent)
		{
			BasePortControl objPort = m_objPort;
			if (objPort == null)
			{
				return;
			}
			int iPowerState = GetPowerState(objEvent.GetPower());
			bool bReset = (iPowerState == 2001) && (m_iPowerState == 2002 || m_iPowerState == 2004);
			m_iPowerState = iPowerState;
			if (m_objStateAnalyze != null)
			{
				m_objStateAnalyze.AnalyzePowerState(iPowerState);
			}
			if (bReset)
			{
				lock (this)
				{
					m_abyPending = new byte[0];
					m_iPowerCounter++;
				}
				FireResponseEvent(new PrinterResponseEvent(PrinterResponseEvent.DLE_EOT_N, PrinterResponseEvent.ASB, PrinterResponseEvent.RESPONSE_OK, null, m_iPowerCounter));
				BaseOutputResponse objOutput = m_objOutputResponse;
				if (objOutput != null)
				{
					// 1: the printer was reset, what it had not printed is lost.
					objOutput.NotifyStateResponse(1);
				}
			}
		}

		/// <summary>
		/// The UnifiedPOS power state (2001-2004) of a power status of the port.
		/// </summary>
		protected virtual int GetPowerState(int iPortPower)
		{
			int iCapPower = m_objPort.GetCapPowerStatus();
			return CommHelper.GetEventPowerStatus(iPortPower, (iCapPower == 1 || iCapPower == 2) ? iCapPower : 0, m_objPort.GetPortInitStruct());
		}

		/// <summary>
		/// Tells the listeners of the response's type (the listeners of all types too).
		/// </summary>
		protected virtual void FireResponseEvent(PrinterResponseEvent objEvent)
		{
			Listener[] aobjListeners;
			lock (m_vListeners)
			{
				aobjListeners = (Listener[]) m_vListeners.ToArray(typeof(Listener));
			}
			foreach (Listener objItem in aobjListeners)
			{
				if (objItem.m_iResponseType == 0 || objItem.m_iResponseType == objEvent.GetResponseType())
				{
					try
					{
						objItem.m_objListener(objEvent);
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
