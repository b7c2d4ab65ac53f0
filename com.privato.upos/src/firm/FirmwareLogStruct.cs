using System;
using com.privato.uposcommon.util;

namespace com.privato.upos.firm
{
	/// <summary>
	/// The log of firmware updates: its file and greatest size, and the service it is written for.
	/// </summary>
	public class FirmwareLogStruct : CommonStruct
	{
		private string m_strDeviceCategory = "";
		private string m_strDeviceName = "";
		private Version m_objServiceVersion;
		private string m_strLogFileName = "";
		private int m_iLogFileSize;

		public string GetDeviceCategory() {
			return m_strDeviceCategory;
		}
		public void SetDeviceCategory(string value) {
			m_strDeviceCategory = value;
		}

		public string GetDeviceName() {
			return m_strDeviceName;
		}
		public void SetDeviceName(string value) {
			m_strDeviceName = value;
		}

		public Version GetServiceVersion() {
			return m_objServiceVersion;
		}
		public void SetServiceVersion(Version value) {
			m_objServiceVersion = value;
		}

		public string GetLogFileName() {
			return m_strLogFileName;
		}
		public void SetLogFileName(string value) {
			m_strLogFileName = value;
		}

		/// <summary>
		/// Size in bytes that the log file is kept under.
		/// </summary>
		public int GetLogFileSize() {
			return m_iLogFileSize;
		}
		public void SetLogFileSize(int value) {
			m_iLogFileSize = value;
		}
	}
}
