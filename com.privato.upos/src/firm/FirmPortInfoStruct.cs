using com.privato.uposcommon.util;

namespace com.privato.upos.firm
{
	/// <summary>
	/// The port that the firmware is written through (FirmNativeAccess): its name, its type
	/// (the port type of PortInitStruct) and, for a serial port, its baud rate (the library's
	/// byte size, parity and stop bit stay 0: PortInitStruct has none).
	/// </summary>
	public class FirmPortInfoStruct : CommonStruct
	{
		private string m_strPortName = "";
		private int m_iCommunicationType;
		private int m_iBaudRate;
		private int m_iByteSize;
		private int m_iParity;
		private int m_iStopBit;

		public string GetPortName() {
			return m_strPortName;
		}
		public void SetPortName(string value) {
			m_strPortName = value;
		}

		public int GetCommunicationType() {
			return m_iCommunicationType;
		}
		public void SetCommunicationType(int value) {
			m_iCommunicationType = value;
		}

		public int GetBaudRate() {
			return m_iBaudRate;
		}
		public void SetBaudRate(int value) {
			m_iBaudRate = value;
		}

		public int GetByteSize() {
			return m_iByteSize;
		}

		public int GetParity() {
			return m_iParity;
		}

		public int GetStopBit() {
			return m_iStopBit;
		}
	}
}
