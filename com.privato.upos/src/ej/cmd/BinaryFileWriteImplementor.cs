using System;
using Microsoft.PointOfService;
using com.privato.upos.ej.io;
using com.privato.uposcommon.util;

namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// Records the printer output the printer service queued: each output becomes a record of
	/// the journal's data files and a document marker. The thread ends when the queue is empty;
	/// the next output queued starts a new one. When recording fails (a full medium), the queued
	/// outputs are dropped and an ErrorEvent tells so.
	/// </summary>
	public class BinaryFileWriteImplementor : CommonThread
	{
		protected AccessToEJService m_EJService;
		protected TransactionDataQueue m_objDataQueue;
		protected BinaryIO m_objBinaryIO;
		protected MarkerIO m_objMarkerIO;

		public virtual void SetInstance(AccessToEJService objEJService, TransactionDataQueue objDataQueue,
			BinaryIO objBinaryIO, MarkerIO objMarkerIO)
		{
			m_EJService = objEJService;
			m_objDataQueue = objDataQueue;
			m_objBinaryIO = objBinaryIO;
			m_objMarkerIO = objMarkerIO;
		}

		/// <summary>Records the first queued output.</summary>
		protected override void ThreadProcess()
		{
			OutputToEJStruct objData = m_objDataQueue.Peek();
			if (objData == null)
			{
				// Ends under the queue's lock, so an output queued now starts the next thread.
				lock (m_objDataQueue.GetSyncRoot())
				{
					if (m_objDataQueue.GetCount() == 0)
					{
						m_bStop = true;
					}
				}
				return;
			}
			try
			{
				m_objMarkerIO.AddDocument(m_objBinaryIO.WriteContent(objData));
			}
			catch (Exception e)
			{
				m_bStop = true;
				AnalyzeandFireErrorEvent(e);
				return;
			}
			m_objDataQueue.Poll();
		}

		/// <summary>
		/// Drops the queued outputs, so the next one starts the recording again, and reports the
		/// error as an output ErrorEvent.
		/// </summary>
		public virtual void AnalyzeandFireErrorEvent(Exception e)
		{
			m_objDataQueue.Clear();
			PosControlException pce = EJException.CreatePosControlException(e);
			m_EJService.FireOposEvent(new DeviceErrorEventArgs(pce.ErrorCode, pce.ErrorCodeExtended,
				ErrorLocus.Output, ErrorResponse.Clear), this);
		}
	}
}
