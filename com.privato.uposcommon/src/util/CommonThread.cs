using System;
using System.Threading;

namespace com.privato.uposcommon.util
{
	
	
	
	/// <summary>Thread control common processing.</summary>
	/// <since>1.11.4253.10500</since>
	public abstract class CommonThread
	{
		
		/// <summary>thread object</summary>
		protected System.Threading.Thread m_objThread = null;
		
		/// <summary>Thread execution state flag
		/// </summary>
		protected bool m_bStop = true;
		
		/// <summary>Thread suspended state flag.</summary>
		protected bool m_bSuspend = false;
		
		/// <summary>Thread suspended state flag.
		/// <br>True:  Suspended</br></br>
		/// <br>False: In operation</br>
		/// </summary>
		protected bool m_bSuspendedThread = false;

		/// <summary>Thread timeout time.</summary>
		protected long m_lStopTimeout = 10000;
		
		/// <summary>Thread sleep time.</summary>
		protected long m_lSleepTimeout = 25;
		
		
		/// <summary>Processing in thread class.</summary>
		/// <since> 1.11.4253.10500 </since>
		protected abstract void  ThreadProcess();
		
		
		/// <summary>The function checks whether the thread is running.</summary>
		/// <returns><br>true :Running.</br><br>false: Do not run.</br></returns>
		/// <since>1.11.4253.10500</since>
		public virtual bool IsAlive()
		{
			// Throws if Start has never been called, since m_objThread is still null.
			return m_objThread.IsAlive;
		}
		
		
		/// <summary>The function checks whether the thread is suspended.</summary>
		/// <returns><br>true :Suspended.</br><br>false: Not suspended.</br></returns>                
		/// <seealso cref="SuspendThread"/>
		/// <seealso cref="ResumeThread"/>
		/// <since>1.11.4253.10500</since>
		public virtual bool IsSuspend()
		{
			return m_bSuspendedThread;
		}
		
		
		/// <summary>This function start the thread operation.</summary>
		/// <seealso cref="SuspendThread"/>
		/// <seealso cref="ResumeThread"/>
		/// <seealso cref="StopThread"/>
		/// <since>1.11.4253.10500</since>
		public virtual void  Start()
		{
			// Each Start creates a new thread; flags are reset before it starts so Run does not
			// exit at once.
			m_objThread = new System.Threading.Thread(new System.Threading.ThreadStart(Run));
			m_bStop = false;
			m_bSuspend = false;
			m_objThread.Start();
		}
		
		
		/// <summary>This function stop the thread operation.
		/// <br>End processing when the stop flag is ON or timeout.</br></summary>
		/// <seealso cref="Start"/>
		/// <since>1.11.4253.10500</since>
		public virtual void  StopThread()
		{
			m_bStop = true;
			// The interrupt wakes the worker from Sleep or Wait so it can see m_bStop promptly.
			Interrupt();
			
			long beginTime;
			System.DateTime nowTime = System.DateTime.Now;
			
			// Ticks are 100 ns units, so dividing by 10000 gives milliseconds to compare with
			// m_lStopTimeout.
			beginTime = nowTime.Ticks / 10000;
			
			while(m_objThread.IsAlive)
			{
				try
				{
					System.Threading.Thread.Sleep(25);
				}
				catch
				{
					//Do Nothing.
				}
				
				if (System.DateTime.Now.Ticks / 10000 - beginTime > m_lStopTimeout)
				{
					// After 10000 ms by default the thread is aborted rather than waited on any
					// longer.
					m_objThread.Abort();
					break;
				}
			}
		}
		
		
		/// <summary>This function suspend the thread operation.</summary>
		/// <seealso cref="Start"/>                    
		/// <seealso cref="SuspendThread"/>
		/// <seealso cref="ResumeThread"/>
		/// <since>1.11.4253.10500</since>
		public virtual void  SuspendThread()
		{
			lock (this)
			{
				m_bSuspend = true;
				// The interrupt breaks the current Sleep so the worker enters the suspended wait
				// on its next loop.
				Interrupt();
			}
		}
		
		
		/// <summary>This function resume the thread operation.</summary>
		/// <seealso cref="Start"/>                    
		/// <seealso cref="SuspendThread"/>
		/// <seealso cref="ResumeThread"/>
		/// <since>1.11.4253.10500</since>
		public virtual void  ResumeThread()
		{
			lock (this)
			{
				m_bSuspend = false;
				// The interrupt wakes the Monitor.Wait, since nothing calls Pulse; the worker then
				// sees m_bSuspend false.
				Interrupt();
			}
		}
		
		
		/// <summary>The function issues the thread interruption signal.</summary>
		/// <since>1.11.4253.10500</since>
		public virtual void  Interrupt()
		{
			if (m_objThread != null) 
			{
				try
				{
					// Interrupt is a no-op until Start has created the thread.
					m_objThread.Interrupt();
				}
				catch(System.Threading.ThreadInterruptedException e)
				{
				}
			}
		}
		
		
		/// <summary>Thread processing.</summary>
		/// <seealso cref="Start"/>                    
		/// <seealso cref="SuspendThread"/>
		/// <seealso cref="ResumeThread"/>
		/// <since>1.11.4253.10500</since>
		public virtual void Run()
		{
			while (m_bStop == false)
			{
				if (m_bSuspend == true) 
				{
					// suspended state : Wait state
					try
					{
						lock (this)
						{
							m_bSuspendedThread = true;
							// Waits until interrupted; the exception is swallowed and the loop
							// rechecks both flags.
							System.Threading.Monitor.Wait(this);
						}
					}
					catch (System.Exception e)
					{
						//Do Nothing.
					}
				}
				else
				{
					m_bSuspendedThread = false;
					
					try
					{
						// Only interruption is caught here; other exceptions from ThreadProcess
						// end the thread.
						ThreadProcess();
					}
					catch (System.Threading.ThreadInterruptedException e)
					{
						//Do Nothing.
					}
					
					try
					{
						// Pause of m_lSleepTimeout ms, 25 by default, between calls to
						// ThreadProcess.
						System.Threading.Thread.Sleep((int)m_lSleepTimeout);
					}
					catch(System.Exception e)
					{
						// Do Nothing.
					}
				}
			}
		}
	}
}
