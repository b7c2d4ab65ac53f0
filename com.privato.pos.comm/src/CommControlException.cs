using System;

namespace com.privato.pos.comm
{
	/// <summary> Exception of the port layer. The error code is one of ResCommException.ERR_*. </summary>
	public class CommControlException : System.Exception
	{
		/// <summary>Error code.</summary>
		private int m_iErrorCode;

		/// <summary> Creates the exception with the default message of the code. </summary>
		public CommControlException(int iErrorCode) : this(iErrorCode, ResCommException.GetMessage(iErrorCode))
		{
		}

		/// <summary> Creates the exception with a message. </summary>
		public CommControlException(int iErrorCode, string strMessage) : base(strMessage)
		{
			m_iErrorCode = iErrorCode;
		}

		/// <summary> Gets the error code. </summary>
		public virtual int GetErrorCode() { return m_iErrorCode; }

		/// <summary> Gets the message. </summary>
		public virtual string GetMessage() { return Message; }
	}
}
