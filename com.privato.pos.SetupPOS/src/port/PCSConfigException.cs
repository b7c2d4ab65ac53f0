using System;

namespace com.privato.pos.SetupPOS.port
{
	/// <summary>
	/// Exceptions thrown by PCSConfig.
	/// </summary>
	public class PCSConfigException : Exception 
	{
		/// <summary>
		/// Stored as given; no range is enforced.
		/// </summary>
		int m_unErrorCode = 0;

		public PCSConfigException(int unErrorCode) 
		{
			m_unErrorCode = unErrorCode;
		}

		/// <summary>
		/// Get the error code associated with this exception.
		/// </summary>
		public int GetErrorCode() 
		{
			return m_unErrorCode;
		}
	}
}
