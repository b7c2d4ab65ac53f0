namespace com.privato.upos.keylock.io
{
	/// <summary> What the keylock hook driver keeps for one listener: whether its DataEvents are enabled. </summary>
	public class KeylockEventInfo
	{
		/// <summary> Whether the listener gets events; a new listener gets none </summary>
		private bool m_bEventEnable;

		/// <summary> Returns whether the listener gets events. </summary>
		public virtual bool IsEventEnable()
		{
			return m_bEventEnable;
		}

		/// <summary> Enables the listener's events. </summary>
		public virtual void EventEnable()
		{
			m_bEventEnable = true;
		}

		/// <summary> Disables the listener's events. </summary>
		public virtual void EventDisable()
		{
			m_bEventEnable = false;
		}
	}
}
