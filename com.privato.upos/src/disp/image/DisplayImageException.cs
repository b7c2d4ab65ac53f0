/*
 * Pairs an error code with a message and an optional cause; the two-argument constructor passes a
 * null cause to the three-argument one, and GetErrorCode returns the code unchanged.
 */
using System;

namespace com.privato.upos.disp.image
{
	/// <summary>
	/// An image cannot be read, registered or shown (DisplayConst.DISP_IE_*).
	/// </summary>
	public class DisplayImageException : Exception
	{
		private int m_iErrorCode;

		public DisplayImageException(int iErrorCode, string strMessage) : this(iErrorCode, strMessage, null)
		{
		}

		public DisplayImageException(int iErrorCode, string strMessage, Exception objCause) : base(strMessage, objCause)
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
	}
}
