namespace com.privato.upos.ej.state
{
	/// <summary>
	/// What the electronic journal is doing: printing from its files, querying into a file,
	/// recording printer output inside a transaction. EJProperties.GetState turns it into the
	/// UnifiedPOS State.
	/// </summary>
	public class EJState
	{
		/// <summary>Nothing in progress.</summary>
		public const int EJ_IDLE = 0;
		/// <summary>In progress.</summary>
		public const int EJ_BUSY = 1;
		/// <summary>Stopped by an error that waits for ResumePrintContent or CancelError.</summary>
		public const int EJ_ERROR = 2;

		protected int m_iPrintingFromFileState = EJ_IDLE;
		protected int m_iQueryState = EJ_IDLE;
		protected bool m_bIsTransactionStart;

		public virtual int GetPrintingFromFileState()
		{
			return m_iPrintingFromFileState;
		}

		public virtual void SetPrintingFromFileState(int iState)
		{
			m_iPrintingFromFileState = iState;
		}

		public virtual int GetQueryState()
		{
			return m_iQueryState;
		}

		public virtual void SetQueryState(int iState)
		{
			m_iQueryState = iState;
		}

		/// <summary>
		/// True while the printer prints a transaction; its journal copies then carry the
		/// settings that differ from the defaults.
		/// </summary>
		public virtual bool GetIsTransactionStart()
		{
			return m_bIsTransactionStart;
		}

		public virtual void SetIsTransactionStart(bool bStart)
		{
			m_bIsTransactionStart = bStart;
		}
	}
}
