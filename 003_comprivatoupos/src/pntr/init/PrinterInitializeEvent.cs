namespace com.privato.upos.pntr.init
{
	/// <summary>
	/// Tells the listeners of a printer initialization that the initialization of a reset count
	/// (a run of InitializeDevice) has ended.
	/// </summary>
	public class PrinterInitializeEvent
	{
		/// <summary>The initialization that raised the event.</summary>
		private object m_objSource;

		/// <summary>Reset count of the run that ended.</summary>
		private int m_iResetCount;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objSource">Initialization that ended</param>
		/// <param name="iResetCount">Reset count of the run</param>
		public PrinterInitializeEvent(object objSource, int iResetCount)
		{
			m_objSource = objSource;
			m_iResetCount = iResetCount;
		}

		public virtual int GetResetCount()
		{
			return m_iResetCount;
		}
	}
}
