using System;

namespace com.privato.pos.comm
{
	/// <summary> I/O control request of the PortHandler driver (PortHandlerIO.PortIoControl): the data sent,
	///  the buffer for the reply and, after the call, the reply and its length. </summary>
	public class PortHandlerIOStruct : CommonIOStruct
	{
		/// <summary>Data sent.</summary>
		protected byte[] m_abySendData = null;
		/// <summary>Number of bytes sent.</summary>
		protected int m_iSendByte = 0;
		/// <summary>Buffer for the reply (null: no reply).</summary>
		protected byte[] m_abyRecvBuffer = null;
		/// <summary>Reply.</summary>
		protected byte[] m_abyRecvData = null;
		/// <summary>Number of bytes received.</summary>
		protected int m_iRecvByte = 0;

		/// <summary> Sets the data to send and its length. </summary>
		public virtual void SetSendData(byte[] abySendData, int iSendByte)
		{
			m_abySendData = abySendData;
			m_iSendByte = iSendByte;
		}

		/// <summary> Gets the data to send. </summary>
		public virtual byte[] GetSendData() { return m_abySendData; }

		/// <summary> Gets the number of bytes to send. </summary>
		public virtual int GetSendByte() { return m_iSendByte; }

		/// <summary> Sets the buffer for the reply. </summary>
		public virtual void SetRecvBuffer(byte[] abyRecvBuffer)
		{
			m_abyRecvBuffer = abyRecvBuffer;
		}

		/// <summary> Gets the buffer for the reply. </summary>
		public virtual byte[] GetRecvBuffer() { return m_abyRecvBuffer; }

		/// <summary> Sets the reply. </summary>
		public virtual void SetRecvData(byte[] abyRecvData)
		{
			m_abyRecvData = abyRecvData;
		}

		/// <summary> Gets the reply. </summary>
		public virtual byte[] GetRecvData() { return m_abyRecvData; }

		/// <summary> Sets the number of bytes received. </summary>
		public virtual void SetRecvByte(int iRecvByte)
		{
			m_iRecvByte = iRecvByte;
		}

		/// <summary> Gets the number of bytes received. </summary>
		public virtual int GetRecvByte() { return m_iRecvByte; }
	}
}
