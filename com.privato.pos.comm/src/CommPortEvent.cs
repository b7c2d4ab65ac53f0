using System;

namespace com.privato.pos.comm
{
	/// <summary> Error of the port while it was read (BasePortControl.PortEvent). </summary>
	public class CommPortEvent : EventArgs
	{
		private int m_iErrorCode;

		/// <summary>Constructor</summary>
		public CommPortEvent(int iErrorCode)
		{
			m_iErrorCode = iErrorCode;
		}

		/// <summary> Gets the error code (ResCommException.ERR_*). </summary>
		public virtual int GetErrorCode() { return m_iErrorCode; }
	}
}
