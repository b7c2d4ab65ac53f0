namespace com.privato.upos.pntr.io
{
	using System;
	using System.Threading;
	using Microsoft.PointOfService;

	/// <summary>
	/// Outputs the asynchronous data of the printer service in the order queued (AsyncDataQueue):
	/// data that was output ends with an OutputCompleteEvent, data that failed with an output
	/// ErrorEvent whose answer the service waits for (a retry leaves the data queued, a clear
	/// removes it). The service suspends it while the device is disabled and holds it while it
	/// sends immediate data (WaitImmediateRequest).
	/// </summary>
	public class AsyncThread
	{
		protected BaseOutputToPrinter m_objOutputToPrinter;
		protected BaseAccessToService m_objService;
		protected object m_objListener;
		protected AsyncDataQueue m_objDataQueue;

		private Thread m_objThread;
		private object m_objLock = new object();
		private volatile bool m_bStop;
		private bool m_bSuspend;
		private bool m_bImmediate;
		private bool m_bProcessing;

		public AsyncThread()
		{
		}

		/// <summary>
		/// Takes the output, the service, a listener (unused here) and the queue.
		/// </summary>
		public virtual void SetInstance(BaseOutputToPrinter objOutputToPrinter, BaseAccessToService objService, object objListener, AsyncDataQueue objDataQueue)
		{
			m_objOutputToPrinter = objOutputToPrinter;
			m_objService = objService;
			m_objListener = objListener;
			m_objDataQueue = objDataQueue;
		}

		public virtual void Start()
		{
			m_bStop = false;
			m_objThread = new Thread(Run);
			m_objThread.IsBackground = true;
			m_objThread.Start();
		}

		public virtual void StopThread()
		{
			m_bStop = true;
			lock (m_objLock)
			{
				Monitor.PulseAll(m_objLock);
			}
			if (m_objThread != null)
			{
				m_objThread.Interrupt();
				m_objThread.Join(5000);
				m_objThread = null;
			}
		}

		/// <summary>
		/// No further data is output until ResumeThread (the data being output ends).
		/// </summary>
		public virtual void SuspendThread()
		{
			lock (m_objLock)
			{
				m_bSuspend = true;
			}
		}

		public virtual void ResumeThread()
		{
			lock (m_objLock)
			{
				m_bSuspend = false;
				Monitor.PulseAll(m_objLock);
			}
		}

		/// <summary>
		/// Whether it is suspended and outputs nothing.
		/// </summary>
		public virtual bool IsSuspend()
		{
			lock (m_objLock)
			{
				return m_bSuspend && !m_bProcessing;
			}
		}

		/// <summary>
		/// With true, holds the output and waits up to the timeout [ms] for the data being output
		/// to end, so that the service can send immediate data; with false, lets it go on.
		/// </summary>
		public virtual void WaitImmediateRequest(bool bRequest, long lTimeout)
		{
			lock (m_objLock)
			{
				m_bImmediate = bRequest;
				Monitor.PulseAll(m_objLock);
				long lEnd = DateTime.Now.Ticks / 10000 + lTimeout;
				while (bRequest && m_bProcessing && DateTime.Now.Ticks / 10000 < lEnd)
				{
					Monitor.Wait(m_objLock, (int)Math.Max(1, lEnd - DateTime.Now.Ticks / 10000));
				}
			}
		}

		/// <summary>
		/// Takes the queued data one by one and outputs it.
		/// </summary>
		protected virtual void Run()
		{
			while (!m_bStop)
			{
				try
				{
					lock (m_objLock)
					{
						while ((m_bSuspend || m_bImmediate) && !m_bStop)
						{
							Monitor.Wait(m_objLock);
						}
					}
					OutputDataStruct objData = m_objDataQueue.GetOutputDataStruct();
					if (objData == null || m_bStop)
					{
						continue;
					}
					lock (m_objLock)
					{
						if (m_bSuspend || m_bImmediate)
						{
							m_objDataQueue.DecrementProcessingCount();
							continue;
						}
						m_bProcessing = true;
					}
					try
					{
						Output(objData);
					}
					finally
					{
						lock (m_objLock)
						{
							m_bProcessing = false;
							Monitor.PulseAll(m_objLock);
						}
					}
				}
				catch (ThreadInterruptedException)
				{
				}
			}
		}

		/// <summary>
		/// Outputs one data: OutputCompleteEvent when it was output, else an output ErrorEvent.
		/// </summary>
		protected virtual void Output(OutputDataStruct objData)
		{
			try
			{
				m_objOutputToPrinter.OutputToPrinter(objData);
			}
			catch (PosControlException e)
			{
				m_objDataQueue.DecrementProcessingCount();
				int[] aiStation = objData.GetStationIndex();
				m_objService.SetErrorEventInformation((aiStation == null || aiStation.Length == 0) ? -1 : aiStation[0], (int)PrinterErrorLevel.Recoverable, e.Message);
				m_objService.FireOposEvent(new DeviceErrorEventArgs(e.ErrorCode, e.ErrorCodeExtended, ErrorLocus.Output, ErrorResponse.Retry));
				m_objService.WaitErrorEventResponse();
				return;
			}
			m_objDataQueue.RemoveAt(objData.GetOutputID());
			m_objDataQueue.DecrementProcessingCount();
			m_objService.FireOposEvent(new OutputCompleteEventArgs(objData.GetOutputID()));
		}
	}
}
