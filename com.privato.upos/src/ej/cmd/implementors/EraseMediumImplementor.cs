using System;
using Microsoft.PointOfService;
using com.privato.upos.ej.io;
using com.privato.uposcommon.util;

namespace com.privato.upos.ej.cmd.implementors
{
	/// <summary>
	/// Erases the journal: deletes its data files and its markers. Run synchronously, an error
	/// goes to the caller; on its own thread the end is an OutputCompleteEvent or an ErrorEvent.
	/// </summary>
	public class EraseMediumImplementor : CommonThread
	{
		protected AccessToEJService m_EJService;
		protected BinaryIO m_objBinaryIO;
		protected MarkerIO m_objMarkerIO;
		protected bool m_bAsync;
		protected int m_iOutputID;

		public virtual void SetInstance(AccessToEJService objEJService, BinaryIO objBinaryIO, MarkerIO objMarkerIO)
		{
			m_EJService = objEJService;
			m_objBinaryIO = objBinaryIO;
			m_objMarkerIO = objMarkerIO;
		}

		public virtual void SetAsync(bool bAsync, int iOutputID)
		{
			m_bAsync = bAsync;
			m_iOutputID = iOutputID;
		}

		/// <summary>Erases once.</summary>
		public override void Run()
		{
			m_bStop = false;
			try
			{
				ThreadProcess();
			}
			catch (Exception e)
			{
				if (!m_bAsync)
				{
					throw EJException.CreatePosControlException(e);
				}
				PosControlException pce = EJException.CreatePosControlException(e);
				m_EJService.FireOposEvent(new DeviceErrorEventArgs(pce.ErrorCode, pce.ErrorCodeExtended,
					ErrorLocus.Output, ErrorResponse.Clear), this);
				return;
			}
			finally
			{
				m_bStop = true;
			}
			if (m_bAsync)
			{
				m_EJService.FireOposEvent(new OutputCompleteEventArgs(m_iOutputID), this);
			}
		}

		protected override void ThreadProcess()
		{
			m_objBinaryIO.Erase();
			m_objMarkerIO.Erase();
		}
	}
}
