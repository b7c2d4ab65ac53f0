using System;

namespace com.privato.upos.disp.win
{
	/// <summary>
	/// Error of a display window (DisplayConst.DISP_WE_*); an error caused by another exception
	/// carries it (GetThrowable).
	/// </summary>
	public class DisplayWindowException : Exception
	{
		private int m_iErrorCode;

		public DisplayWindowException(int iErrorCode, string strMessage) : base(strMessage)
		{
			m_iErrorCode = iErrorCode;
		}

		/// <summary>An error caused by another exception, with its message.</summary>
		public DisplayWindowException(int iErrorCode, Exception objCause) : base(objCause.Message, objCause)
		{
			m_iErrorCode = iErrorCode;
		}

		public virtual int GetErrorCode()
		{
			return m_iErrorCode;
		}

		public virtual string GetMessage()
		{
			return Message;
		}

		public virtual Exception GetThrowable()
		{
			return InnerException;
		}
	}
}
