using System;
using Microsoft.PointOfService;
using com.privato.upos.ej.io;
using com.privato.upos.ej.state;
using com.privato.uposcommon.util;

namespace com.privato.upos.ej.cmd.implementors
{
	/// <summary>
	/// Writes the journal's records between two places into a query file, as they are stored.
	/// Run synchronously, an error goes to the caller; on its own thread the end is a DataEvent
	/// or an input ErrorEvent. Stopping it ends the query between two records.
	/// </summary>
	public class QueryContentImplementor : CommonThread
	{
		protected AccessToEJService m_EJService;
		protected BinaryIO m_objBinaryIO;
		protected QueryIO m_objQueryIO;
		protected string m_strFileName;
		protected long[] m_alRange;
		protected bool m_bAsync;

		/// <param name="alRange">Start data file, end data file, start position, end position.</param>
		public virtual void SetInstance(AccessToEJService objEJService, BinaryIO objBinaryIO, QueryIO objQueryIO,
			string strFileName, long[] alRange)
		{
			m_EJService = objEJService;
			m_objBinaryIO = objBinaryIO;
			m_objQueryIO = objQueryIO;
			m_strFileName = strFileName;
			m_alRange = alRange;
		}

		public virtual void SetAsync(bool bAsync)
		{
			m_bAsync = bAsync;
		}

		/// <summary>Queries once.</summary>
		public override void Run()
		{
			m_bStop = false;
			m_EJService.GetEJProperties().GetStateStruct().SetQueryState(EJState.EJ_BUSY);
			bool bStopped;
			try
			{
				ThreadProcess();
				bStopped = m_bStop;
			}
			catch (Exception e)
			{
				m_EJService.GetEJProperties().GetStateStruct().SetQueryState(EJState.EJ_IDLE);
				if (!m_bAsync)
				{
					throw EJException.CreatePosControlException(e);
				}
				PosControlException pce = EJException.CreatePosControlException(e);
				m_EJService.FireOposEvent(new DeviceErrorEventArgs(pce.ErrorCode, pce.ErrorCodeExtended,
					ErrorLocus.Input, ErrorResponse.Clear), this);
				return;
			}
			finally
			{
				m_objBinaryIO.CloseCurrentFile();
				m_objQueryIO.CloseCurrentFile();
				m_bStop = true;
			}
			m_EJService.GetEJProperties().GetStateStruct().SetQueryState(EJState.EJ_IDLE);
			if (m_bAsync && !bStopped)
			{
				m_EJService.FireOposEvent(new DataEventArgs(0), this);
			}
		}

		protected override void ThreadProcess()
		{
			m_objBinaryIO.LoadFiles((int)m_alRange[0], (int)m_alRange[1], m_alRange[2], m_alRange[3]);
			m_objQueryIO.LoadFile(m_strFileName, false);
			byte[] abyRecord;
			while (!m_bStop && (abyRecord = m_objBinaryIO.ReadDataAsIsSimple()) != null)
			{
				m_objQueryIO.WriteContent(abyRecord);
			}
		}
	}
}
