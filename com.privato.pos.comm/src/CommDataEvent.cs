using System;

namespace com.privato.pos.comm
{
	/// <summary> Data received from the port (BasePortControl.DataEvent). </summary>
	public class CommDataEvent : EventArgs
	{
		private byte[] m_abyData;
		private int m_iLength;

		/// <summary>Constructor</summary>
		public CommDataEvent(byte[] abyData, int iLength)
		{
			m_abyData = abyData;
			m_iLength = iLength;
		}

		/// <summary> Gets the received bytes (exactly GetLength() of them). </summary>
		public virtual byte[] GetData() { return m_abyData; }

		/// <summary> Gets the number of received bytes. </summary>
		public virtual int GetLength() { return m_iLength; }
	}
}
