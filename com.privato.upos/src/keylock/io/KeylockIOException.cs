namespace com.privato.upos.keylock.io
{
	/// <summary> 
	/// Define the exception of Keylock.
	/// </summary>
	public class KeylockIOException : System.Exception
	{
		/// <summary> 
		/// Return the OPOS-defined error codes.
		/// </summary>
		/// <returns> current OPOS-defined error code.</returns>
		public virtual int GetErrorCode()
		{
			return m_iErrorCode;
		}
		
		/// <summary> 
		/// Return the OPOS-defined extended error codes.
		/// </summary>
		/// <returns> current OPOS-defined extended error code.</returns>
		public virtual int GetErrorCodeExtended()
		{
			// Zero when the exception was built with only the main error code.
			return m_iErrorCodeExtended;
		}
		
		/// <summary> 
		/// gets Original Exception
		/// </summary>
		public virtual System.Exception GetOrgException()
		{
			// Null unless the four-argument constructor was given an inner exception.
			return m_objException;
		}
		
		/// <summary> 
		/// Constructor
		/// </summary>
		/// <param name="iErrorCode">
		/// The cause of the exception.
		/// </param>
		public KeylockIOException(int iErrorCode):this(iErrorCode, 0)
		{
		}
		
		/// <summary> 
		/// Constructor
		/// </summary>
		/// <param name="iErrorCode">
		/// The error code
		/// </param>
		/// <param name="iErrorCodeExtended">
		/// Uses to set the cause when "errorCode" is ERROR_FAILURE.
		/// </param>
		public KeylockIOException(int iErrorCode, int iErrorCodeExtended):this(iErrorCode, iErrorCodeExtended, "")
		{
		}
		
		/// <summary> 
		/// Constructor
		/// </summary>
		/// <param name="iErrorCode">
		/// The error code
		/// </param>
		/// <param name="iErrorCodeExtended">
		/// Uses to set the cause when "errorCode" is ERROR_FAILURE.
		/// </param>
		/// <param name="strMessage">
		/// The detail message saved for later retrieval by the getMessage method.
		/// </param>
		public KeylockIOException(int iErrorCode, int iErrorCodeExtended, string strMessage):this(iErrorCode, iErrorCodeExtended, strMessage, null)
		{
		}
		
		/// <summary> 
		/// Constructor
		/// </summary>
		/// <param name="iErrorCode">
		/// The error code
		/// </param>
		/// <param name="iErrorCodeExtended">
		/// Uses to set the cause when "errorCode" is ERROR_FAILURE.
		/// </param>
		/// <param name="strMessage">
		/// The detail message saved for later retrieval by the getMessage method.
		/// </param>
		/// <param name="objException">
		/// The original exception, if any
		/// </param>
		public KeylockIOException(int iErrorCode, int iErrorCodeExtended, string strMessage, System.Exception objException):base(strMessage)
		{
			// The error codes are kept apart from the message so callers can map them to OPOS
			// results.
			m_iErrorCode = iErrorCode;
			m_iErrorCodeExtended = iErrorCodeExtended;
			m_objException = objException;
		}

        #region Private Field

        private int m_iErrorCode;
        private int m_iErrorCodeExtended;
        private System.Exception m_objException;

        #endregion
    }
}
