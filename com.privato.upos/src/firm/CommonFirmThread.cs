using com.privato.uposcommon.util;

namespace com.privato.upos.firm
{
	/// <summary>
	/// Base of the threads that run beside a firmware process and report to it
	/// (BaseNotifyFirmCondition), every interval.
	/// </summary>
	public class CommonFirmThread : CommonThread
	{
		/// <summary>
		/// The firmware process that the thread reports to.
		/// </summary>
		protected BaseNotifyFirmCondition m_objNotifyFirmCondition;

		/// <summary>
		/// Sets what the thread reports to and how often, in milliseconds.
		/// </summary>
		public virtual void SetNotifyFirmCondition(BaseNotifyFirmCondition objNotifyFirmCondition, int iInterval)
		{
			m_objNotifyFirmCondition = objNotifyFirmCondition;
			m_lSleepTimeout = iInterval;
		}

		/// <summary>
		/// One round of the thread; CommonThread.Run waits the interval between rounds.
		/// </summary>
		protected override void ThreadProcess()
		{
		}
	}
}
