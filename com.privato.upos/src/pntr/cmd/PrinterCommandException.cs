using System;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Thrown when print data cannot be turned into printer commands. It carries the UnifiedPOS
	/// ResultCode (106 illegal, 111 failure, ...) and, where one applies, the extended code.
	/// </summary>
	public class PrinterCommandException : Exception
	{
		/// <summary>Extended code of an illegal parameter value.</summary>
		public const int E_ILLEGAL = 1004;

		private int m_iErrorCode;
		private int m_iErrorCodeExtended;

		public PrinterCommandException(int iErrorCode, string strMessage)
			: this(iErrorCode, 0, strMessage)
		{
		}

		public PrinterCommandException(int iErrorCode, int iErrorCodeExtended, string strMessage)
			: base(strMessage)
		{
			m_iErrorCode = iErrorCode;
			m_iErrorCodeExtended = iErrorCodeExtended;
		}

		/// <summary>ResultCode.</summary>
		public int GetErrorCode()
		{
			return m_iErrorCode;
		}

		/// <summary>Extended code; 0 when none was given.</summary>
		public int GetErrorCodeExtended()
		{
			return m_iErrorCodeExtended;
		}

		public string GetMessage()
		{
			return (Message == null) ? "" : Message;
		}
	}
}
