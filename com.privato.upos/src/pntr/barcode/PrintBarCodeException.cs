using System;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// Thrown when barcode data or sizes cannot be printed; the error code is the UnifiedPOS
	/// extended code (1003 unsupported, 1004 illegal or too big).
	/// </summary>
	public class PrintBarCodeException : Exception
	{
		private int m_iErrorCode;

		public PrintBarCodeException(int iErrorCode, string strMessage)
			: base(strMessage)
		{
			m_iErrorCode = iErrorCode;
		}

		public int GetErrorCode()
		{
			return m_iErrorCode;
		}

		public string GetMessage()
		{
			return (Message == null) ? "" : Message;
		}
	}
}
