using com.privato.uposcommon.util;

namespace com.privato.upos.stat
{
	/// <summary>
	/// What a statistics object is made of and reports of its device: the statistics class and
	/// its assembly, and the device's name, serial number, firmware version, port type and the
	/// UnifiedPOS version of the service.
	/// </summary>
	public class StatisticsDataStruct : CommonStruct
	{
		private string m_strClassName = "";
		private string m_strAssemName = "";
		private string m_strPhysicalName = "";
		private string m_strUPOSVersion = "";
		private string m_strSerialNumber = "";
		private string m_strFirmwareVersion = "";
		private int m_iPortType;

		public string GetClassName() {
			return m_strClassName;
		}
		public void SetClassName(string value) {
			m_strClassName = value;
		}

		public string GetAssemName() {
			return m_strAssemName;
		}
		public void SetAssemName(string value) {
			m_strAssemName = value;
		}

		public string GetPhysicalName() {
			return m_strPhysicalName;
		}
		public void SetPhysicalName(string value) {
			m_strPhysicalName = value;
		}

		public string GetUPOSVersion() {
			return m_strUPOSVersion;
		}
		public void SetUPOSVersion(string value) {
			m_strUPOSVersion = value;
		}

		public string GetSerialNumber() {
			return m_strSerialNumber;
		}
		public void SetSerialNumber(string value) {
			m_strSerialNumber = value;
		}

		public string GetFirmwareVersion() {
			return m_strFirmwareVersion;
		}
		public void SetFirmwareVersion(string value) {
			m_strFirmwareVersion = value;
		}

		public int GetPortType() {
			return m_iPortType;
		}
		public void SetPortType(int value) {
			m_iPortType = value;
		}
	}
}
