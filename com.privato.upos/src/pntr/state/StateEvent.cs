namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// A change of the printer state, sent to the state listeners.
	/// </summary>
	public class StateEvent
	{
		/// <summary>Event type: a status update (GetState gives the StatusUpdateEvent value).</summary>
		public const int STATUS_UPDATE = 1;

		/// <summary>Kind of event (STATUS_UPDATE).</summary>
		private int m_iEventType;

		/// <summary>New state: a UnifiedPOS StatusUpdateEvent value.</summary>
		private int m_iState;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="iEventType">Kind of event</param>
		/// <param name="iState">New state</param>
		public StateEvent(int iEventType, int iState)
		{
			m_iEventType = iEventType;
			m_iState = iState;
		}

		public virtual int GetEventType()
		{
			return m_iEventType;
		}

		public virtual int GetState()
		{
			return m_iState;
		}
	}
}
