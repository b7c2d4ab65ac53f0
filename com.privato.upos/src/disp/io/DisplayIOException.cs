using System;

namespace com.privato.upos.disp.io
{
	/// <summary>
	/// Error of the display's port control. The error codes are those of DisplayIOConst; an error
	/// caused by another exception carries it (GetThrowable): a PosControlException (UPOS_ERROR),
	/// a port error (COMMUNICATION_ERROR) or a printer state error (PRINTER_ERROR).
	/// </summary>
	public class DisplayIOException : Exception
	{
		public const int PORT_ALREADY_INITIALIZED = DisplayIOConst.DISPLAY_ERROR_INITIALIZED;
		public const int PORT_NOT_INITIALIZED = DisplayIOConst.DISPLAY_ERROR_NOT_INITIALIZED;
		public const int PORT_INITIALIZATION_FAILURE = DisplayIOConst.DISPLAY_ERROR_BADPORT;
		public const int PORT_ALREADY_OPEN = DisplayIOConst.DISPLAY_ERROR_OPENED;
		public const int PORT_NOT_OPEN = DisplayIOConst.DISPLAY_ERROR_NOT_OPENED;
		public const int TIMEOUT = DisplayIOConst.DISPLAY_ERROR_TIMEOUT;
		public const int POWER_OFF = DisplayIOConst.DISPLAY_ERROR_POWER_OFF;
		public const int OFFLINE = DisplayIOConst.DISPLAY_ERROR_OFFLINE;
		public const int BUSY = DisplayIOConst.DISPLAY_ERROR_OFF_OFFLINE;
		public const int NOT_OPEN = DisplayIOConst.UPOS_ERROR;
		public const int OTHERS_ERROR = DisplayIOConst.COMMUNICATION_ERROR;
		public const int PRINTER_ERROR = DisplayIOConst.PRINTER_ERROR;

		private int m_iErrorCode;

		public DisplayIOException(int iErrorCode, string strMessage) : this(iErrorCode, strMessage, null)
		{
		}

		/// <summary>An error caused by another exception, with its message.</summary>
		public DisplayIOException(int iErrorCode, Exception objCause) : this(iErrorCode, objCause.Message, objCause)
		{
		}

		public DisplayIOException(int iErrorCode, string strMessage, Exception objCause) : base(strMessage, objCause)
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

		/// <summary>The exception that caused this one, or null.</summary>
		public virtual Exception GetThrowable()
		{
			return InnerException;
		}
	}
}
