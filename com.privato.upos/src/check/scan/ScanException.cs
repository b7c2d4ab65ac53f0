using System;

namespace com.privato.upos.check.scan
{
	/// <summary> A scan request failed: 201 no answer in time, 202 illegal sequence, 203 a scan is
	/// running, 204 power off, 205 the scanner refused the command, 301 port error (the cause is a
	/// CommControlException), 302 state error (a PrinterStateException).
	/// </summary>
	public class ScanException : Exception
	{
		public const int RECEIVE_TIMEOUT = 201;
		public const int SCANNING = 203;
		public const int COMM_EXCEPTION = 301;

		private int m_iErrorCode;

		public ScanException(int iErrorCode, string strMessage) : base(strMessage)
		{
			m_iErrorCode = iErrorCode;
		}

		public ScanException(int iErrorCode, string strMessage, Exception objCause) : base(strMessage, objCause)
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

		/// <summary> The cause</summary>
		public virtual Exception GetThrowable()
		{
			return InnerException;
		}
	}
}
