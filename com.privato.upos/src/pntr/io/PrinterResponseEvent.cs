namespace com.privato.upos.pntr.io
{
	/// <summary>
	/// A response of the printer, sent by the response analyzer to its listeners.
	/// </summary>
	public class PrinterResponseEvent
	{
		/// <summary>Response type: an automatic status back; GetResponseInt gives the four status bytes.</summary>
		public const int AUTO_STATUS_BACK = 1;

		/// <summary>
		/// Response type: the printer answered DLE EOT n again after its power came back, so it
		/// has been reset; GetResetCounter gives the count of that reset.
		/// </summary>
		public const int DLE_EOT_N = 8;

		/// <summary>
		/// Response type: a block the printer sent in answer to a request (37h header); the
		/// listener tells the request by its second byte.
		/// </summary>
		public const int BLOCK_RESPONSE = 64;

		/// <summary>Object type: the response is a status of the printer (ASB).</summary>
		public const int ASB = 0x40000000;

		/// <summary>Response value of DLE_EOT_N: the printer is back and must be initialized.</summary>
		public const int RESPONSE_OK = 1;

		private int m_iResponseType;
		private int m_iResponseObjectType;
		private int m_iResponseInt;
		private byte[] m_abyResponse;
		private int m_iResetCounter;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="iResponseType">Response type (AUTO_STATUS_BACK, DLE_EOT_N, BLOCK_RESPONSE)</param>
		/// <param name="iResponseObjectType">Object type (ASB)</param>
		/// <param name="iResponseInt">Value of the response</param>
		/// <param name="abyResponse">Bytes of the response</param>
		/// <param name="iResetCounter">Reset count of the printer</param>
		public PrinterResponseEvent(int iResponseType, int iResponseObjectType, int iResponseInt, byte[] abyResponse, int iResetCounter)
		{
			m_iResponseType = iResponseType;
			m_iResponseObjectType = iResponseObjectType;
			m_iResponseInt = iResponseInt;
			m_abyResponse = (abyResponse == null) ? new byte[0] : abyResponse;
			m_iResetCounter = iResetCounter;
		}

		public virtual int GetResponseType()
		{
			return m_iResponseType;
		}

		public virtual int GetResponseObjectType()
		{
			return m_iResponseObjectType;
		}

		public virtual int GetResponseInt()
		{
			return m_iResponseInt;
		}

		/// <summary>
		/// The first byte of the response (0 when it has none).
		/// </summary>
		public virtual byte GetResponseByte()
		{
			return (m_abyResponse.Length == 0) ? (byte)0 : m_abyResponse[0];
		}

		public virtual byte[] GetResponseByteArray()
		{
			return m_abyResponse;
		}

		public virtual int GetResetCounter()
		{
			return m_iResetCounter;
		}
	}
}
