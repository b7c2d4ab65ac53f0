namespace com.privato.upos.check.scan
{
	/// <summary> An error during a scan; the listener answers how the scan goes on.
	/// </summary>
	public class ScanErrorEvent
	{
		/// <summary> Answers: end the scan, go on without storing, read the image again</summary>
		public const int RESPONSE_IGNORE = 1;
		public const int RESPONSE_BYPASS = 2;
		public const int RESPONSE_RETRY = 3;

		/// <summary> Scan error (1 to 12 the scanner's, 101 timeout, 102 receive error)</summary>
		private int m_iErrorCode;
		private int m_iErrorResponse = RESPONSE_IGNORE;

		public ScanErrorEvent(int iErrorCode)
		{
			m_iErrorCode = iErrorCode;
		}

		public virtual int GetErrorCode()
		{
			return m_iErrorCode;
		}

		public virtual int GetErrorResponse()
		{
			return m_iErrorResponse;
		}

		public virtual void SetErrorResponse(int iErrorResponse)
		{
			m_iErrorResponse = iErrorResponse;
		}
	}
}
