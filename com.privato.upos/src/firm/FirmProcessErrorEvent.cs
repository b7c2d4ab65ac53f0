using System;

namespace com.privato.upos.firm
{
	/// <summary>
	/// Error in a firmware update (BaseFirmEventListener.FirmProcessErrorEventOccurred), sent
	/// before its end event.
	/// </summary>
	public class FirmProcessErrorEvent : EventArgs
	{
		private Exception m_objException;

		/// <param name="objException">What went wrong.</param>
		public FirmProcessErrorEvent(Exception objException)
		{
			m_objException = objException;
		}

		public virtual Exception GetException()
		{
			return m_objException;
		}
	}
}
