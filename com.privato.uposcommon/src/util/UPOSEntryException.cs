using System;

namespace com.privato.uposcommon.util
{
	/// <summary>
	/// Title: UPOSEntryException.cs
	///
	/// Description: The UPOSEntryException class is used to report UPOS Entry exception, According to 'UWS'
	/// </summary>
	public class UPOSEntryException : System.Exception
	{
		/// <summary>
		/// Return value of "getErrorCode()" method
		/// </summary>
		private int m_iErrorCode;
		/// <summary>
		/// Constructor of UPOSEntryException.
		/// </summary>
		public UPOSEntryException(int iErrorCode):this(iErrorCode, "")
		{
		}
		/// <summary>
		/// Constructor of UPOSEntryException.
		/// </summary>
		public UPOSEntryException(int iErrorCode, string strMessage):base(strMessage)
		{
			this.m_iErrorCode = iErrorCode;
		}
		/// <summary>
		/// Return error code.
		/// </summary>
		public virtual int GetErrorCode()
		{
			// The stored sign is dropped only on read, so an exception built with -4 reports 4.
			int ierrorCode = this.m_iErrorCode;
			if (ierrorCode < 0)
			{
				ierrorCode *= - 1;
			}
			return ierrorCode;
		}
	}
}
