namespace com.privato.upos.pntr.init
{
	/// <summary>
	/// Tells the listeners of a printer initialization that the initialization of a reset count
	/// (a run of InitializeDevice) has ended.
	/// </summary>
	public class PrinterInitializeEvent
	{
		/// <summary>Reset count of the run that ended.</summary>
		private int m_iResetCount;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="iResetCount">Reset count of the run</param>
		public PrinterInitializeEvent(int iResetCount)
		{
			m_iResetCount = iResetCount;
		}

		public virtual int GetResetCount()
		{
			return m_iResetCount;
		}
	}
}
