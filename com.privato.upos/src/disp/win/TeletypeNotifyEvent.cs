using System;

namespace com.privato.upos.disp.win
{
	/// <summary>
	/// Sent by a teletype after each character it output: what the window now shows.
	/// </summary>
	public class TeletypeNotifyEvent : EventArgs
	{
		private TextDisplayData m_objTextDisplayData;

		public TeletypeNotifyEvent(TextDisplayData objTextDisplayData)
		{
			m_objTextDisplayData = objTextDisplayData;
		}

		public virtual TextDisplayData GetTextDisplayData()
		{
			return m_objTextDisplayData;
		}
	}
}
