using System;
using Microsoft.PointOfService;
using com.privato.upos.ej.io;
using com.privato.upos.ej.state;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;
using com.privato.uposcommon.util;

namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// Prints the journal's records, one printer output after the other, from a data source (the
	/// journal's files or a query file) to the printer. Run synchronously, an error goes to the
	/// caller; on its own thread it becomes an ErrorEvent and the thread waits, suspended, at the
	/// record that failed until ResumePrintContent retries it or it is stopped.
	/// </summary>
	public class PrintLogImplementor : CommonThread
	{
		protected DataSourceProvider m_DataIO;
		protected AccessToEJService m_EJService;
		protected LogDataPrinter m_OutputToPrinter;
		protected bool m_bCloseDataSourceProvider;
		protected bool m_bAsync;
		protected int m_OutputID;
		protected bool m_IsInit;
		/// <summary>Transaction of the data source before the record being printed.</summary>
		protected long m_CurrentTrans;

		/// <summary>
		/// Sets what is printed from, by whom, and where to.
		/// </summary>
		/// <param name="bCloseDataSourceProvider">True to close the data source after the last record.</param>
		public virtual void SetInstance(DataSourceProvider DataIO,
			AccessToEJService ejService,
			LogDataPrinter outputToPrinter, bool bCloseDataSourceProvider)
		{
			m_DataIO = DataIO;
			m_EJService = ejService;
			m_OutputToPrinter = outputToPrinter;
			m_bCloseDataSourceProvider = bCloseDataSourceProvider;
			m_IsInit = true;
		}

		/// <summary>Whether the printing runs on its own thread, and the OutputID it completes.</summary>
		public virtual void SetAsync(bool bAsync, int iOutputID)
		{
			m_bAsync = bAsync;
			m_OutputID = iOutputID;
		}

		public override void Run()
		{
			m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_BUSY);
			if (m_bAsync)
			{
				m_EJService.SetCommonState(m_EJService.GetEJProperties().GetState());
			}
			m_bStop = false;
			m_bSuspend = false;
			base.Run();
		}

		public override void StopThread()
		{
			m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
			base.StopThread();
		}

		/// <summary>Prints the next record; after the last one the printing ends.</summary>
		protected override void ThreadProcess()
		{
			if (!m_IsInit)
			{
				throw new EJException(EJConst.IO_E_ILLEGAL, "Thread not initialized");
			}
			m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_BUSY);

			OutputDataStruct outputData;
			try
			{
				lock (m_DataIO)
				{
					m_CurrentTrans = m_DataIO.GetCurrentTransaction();
					outputData = m_DataIO.ReadDataSimple();
				}
			}
			catch (Exception e)
			{
				if (!m_bAsync)
				{
					m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
					throw;
				}
				m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_ERROR);
				m_DataIO.SetCurrentTransaction(m_CurrentTrans);
				m_bSuspend = true;
				AnalyzeandFireErrorEvent(e);
				return;
			}

			if (outputData == null)
			{
				if (m_bCloseDataSourceProvider)
				{
					m_DataIO.CloseCurrentFile();
				}
				m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
				this.m_bStop = true;
				if (m_bAsync)
				{
					m_EJService.FireOposEvent(new OutputCompleteEventArgs(m_OutputID), this);
				}
				return;
			}

			try
			{
				lock (m_OutputToPrinter)
				{
					try
					{
						// Nothing is sent while the printer reports an error.
						m_EJService.ConfirmCondition();
					}
					catch (PrinterStateException e)
					{
						// Electronic journal does not exist
						if (e.GetErrorCodeExtended() == 1024)
						{
							throw new PosControlException(e.Message, ErrorCode.Failure, 1024, e);
						}
						throw m_EJService.CreateUPOSException(e);
					}
					m_OutputToPrinter.EJOutputToPrinter(outputData);
				}
			}
			catch (PosControlException pce)
			{
				m_EJService.SetSizeDummyDataToSend(m_DataIO.GetDummyDataLength());
				if (!m_bAsync)
				{
					m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_IDLE);
					throw;
				}
				m_EJService.GetEJProperties().GetStateStruct().SetPrintingFromFileState(EJState.EJ_ERROR);
				// The record is read again when the printing is resumed.
				m_DataIO.SetCurrentTransaction(m_CurrentTrans);
				m_bSuspend = true;
				AnalyzeandFireErrorEvent(pce);
			}
		}

		/// <summary>Reports an error of the printing as an output ErrorEvent.</summary>
		public virtual void AnalyzeandFireErrorEvent(Exception e)
		{
			PosControlException pce = EJException.CreatePosControlException(e);
			m_EJService.FireOposEvent(new DeviceErrorEventArgs(pce.ErrorCode, pce.ErrorCodeExtended,
				ErrorLocus.Output, ErrorResponse.Retry), this);
		}
	}
}
