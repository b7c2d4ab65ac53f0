using com.privato.uposcommon.util;

namespace com.privato.upos.ej.cmd
{
	/// <summary>
	/// CommonRunner controls Async actions.
	/// As classes which implements this abstract class control Print EJournal actions,
	/// In case of Async calling, these actions should run in a seperate thread.
	/// And an instance of CommonThread class, which implements threading routines, is created in this class.
	/// As CommonRunner is extended by PrintContentRunner class, three function 
	/// "SuspendThread", "StopThread", "ResumeThread" are opened to the descent class PrintContentRun.
	/// </summary>
	public abstract class CommonRunner
	{
		/// <summary>
		/// Reference of CommonThread.
		/// </summary>
		protected CommonThread m_RunnerImplementor;

		/// <summary>
		/// Indicates whether the caller is Async mode(TRUE) or NOT(FALSE)
		/// </summary>
		protected bool m_bAsync;

		/// <summary>
		/// The abstract method which runs PrintEJournal action.
		/// This function is implemented in the descended classes of CommonRunner.
		/// </summary>
		public abstract void Run();

		/// <summary>
		/// Suspend PrintEJournal action.
		/// </summary>
		/// <exception cref="EJException">
		/// <para>Error Codes:</para>
		/// <para>E_ILLEGAL             Not in Async mode.Function could not execute.</para>
		/// </exception>
		public virtual void SuspendThread()
		{
			// Thread control is only valid when SetRunnerSpecifics was called with bAsync true; a
			// sync run has no started thread, so calling this throws EJException with code 19.
			if(m_bAsync == false)
				throw new EJException(EJConst.IO_E_ILLEGAL, "Cannot call this method when not in Async mode");
			// Suspending a thread that already finished is skipped rather than treated as an
			// error.
			if(m_RunnerImplementor.IsAlive())
				m_RunnerImplementor.SuspendThread();
		}

		/// <summary>
		/// Stop PrintEJournal action.It kills thread to print EJournal.
		/// </summary>
		/// <exception cref="EJException">
		/// <para>Error Codes:</para>
		/// <para>E_ILLEGAL             Not in Async mode.Function could not execute.</para>
		/// </exception>
		public virtual void StopThread()
		{
			if(m_bAsync == false)
				throw new EJException(EJConst.IO_E_ILLEGAL, "Cannot call this method when not in Async mode");
			// A stop request for a thread that has already ended does nothing.
			if(m_RunnerImplementor.IsAlive())
				m_RunnerImplementor.StopThread();
		}

		/// <summary>
		/// Check whether thread to print EJournal is Alive.
		/// </summary>
		/// <exception cref="EJException">
		/// <para>Error Codes:</para>
		/// <para>E_ILLEGAL             Not in Async mode.Function could not execute.</para>
		/// </exception>
		public virtual bool IsAlive()
		{
			// Unlike the other calls, IsAlive throws in sync mode instead of returning false.
			if(m_bAsync == false)
				throw new EJException(EJConst.IO_E_ILLEGAL, "Cannot call this method when not in Async mode");
			return m_RunnerImplementor.IsAlive();
		}

		/// <summary>
		/// Resume thread to print EJournal.
		/// </summary>
		/// <exception cref="EJException">
		/// <para>Error Codes:</para>
		/// <para>E_ILLEGAL             Not in Async mode.Function could not execute.</para>
		/// </exception>
		public virtual void ResumeThread()
		{
			if(m_bAsync == false)
				throw new EJException(EJConst.IO_E_ILLEGAL, "Cannot call this method when not in Async mode");
			// Resume is only passed on while the thread lives; for a dead thread the call is
			// silently ignored.
			if(m_RunnerImplementor.IsAlive())
				m_RunnerImplementor.ResumeThread();
		}

		/// <summary>
		/// Check whether the thread to print EJournal is Suspend.
		/// </summary>
		/// <returns>TRUE --- Async thread is Suspend.(IsAlive)
		///          FALSE --- Async thread is not Suspend.</returns>
		public virtual bool IsSuspend()
		{
			// Unlike the other methods there is no async check here, so in sync mode it returns
			// false whenever the implementor is not alive.
			if(m_RunnerImplementor.IsAlive() == false)
				return false;
			return m_RunnerImplementor.IsSuspend();
		}
	}
}
