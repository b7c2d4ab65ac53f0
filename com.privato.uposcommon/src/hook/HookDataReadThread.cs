using System.Threading;
using com.privato.uposcommon.util;

namespace com.privato.uposcommon.hook
{
	/// <summary>Thread for processing getting device information.</summary>
	/// <version> 1.03 </version>
	/// <since> 1.11.16080.0 </since>
	public class HookDataReadThread:CommonThread
	{
		
		/// <summary>Access class to hook driver.</summary>
		private BaseNativeAccess m_objHookDriver;
		
		
		/// <summary>Sets the end wait timeout time.</summary>
		/// <param name="lStopTime">End wait timeout time (ms)</param>
		/// <since>1.11.16080.0</since>
		public virtual void  SetStopTimeout(long lStopTime)
		{
			// Takes effect on the next StopThread call.
			lock (this)
			{
				m_lStopTimeout = lStopTime;
			}
		}
		
		
		/// <summary>Set the management class instance.</summary>
		/// <param name="objBaseNativeAccess">Management class instance</param>
		/// <since>3.1.1.0</since>
		public virtual void  SetNativeAccess(BaseNativeAccess objBaseNativeAccess)
		{
			// Must be set before Start, or ThreadProcess fails on a null driver.
			lock (this)
			{
				m_objHookDriver = objBaseNativeAccess;
			}
		}
		
		
		/// <summary>Thread processing.</summary>
		/// <since>1.11.16080.0</since>
		public override void Run()
		{
			// Unlike the base loop there is no sleep between reads, so ReadData itself must block
			// or pace the loop.
			while (m_bStop == false)
			{
				if (m_bSuspend == true)
				{
					// Suspend state : Wait state
					lock (this)
					{
						try
						{
							m_bSuspendedThread = true;
							System.Threading.Monitor.Wait(this);
						}
						catch (System.Threading.ThreadInterruptedException e)
						{
							// After an interrupt the loop rechecks the flags, so resume and stop
							// both leave the wait.
							continue;
						}
					}
				}
				else
				{
					m_bSuspendedThread = false;
					
					// Thread processing execution
					ThreadProcess();
				}
			}
		}
		
		
		/// <summary>Processing in thread class.</summary>
		/// <since>1.11.4253.10500</since>
		protected override void ThreadProcess()
		{
			// Exceptions from ReadData, including interruption, are not caught here and end the
			// thread.
			m_objHookDriver.ReadData();
		}
	}
}
