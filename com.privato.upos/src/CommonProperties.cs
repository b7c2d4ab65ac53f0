using System;

using Microsoft.PointOfService;

namespace com.privato.upos {
	/// <summary>
	/// The UnifiedPOS properties that every device service keeps (State, PowerState, the
	/// capabilities, ...), base of the properties class of each device.
	/// </summary>
	/// <remarks>
	/// Made with the common properties of POS for .NET, the capabilities that POS for .NET
	/// reports itself (CapPowerReporting, CapCompareFirmwareVersion, CapUpdateFirmware) are kept
	/// there, so that what the service sets is what the application reads.
	/// </remarks>
	public class CommonProperties {

		#region Constants
		/// <summary>PosPrinter station: journal (UnifiedPOS PTR_S_JOURNAL).</summary>
		public const int PTR_S_JOURNAL = 1;
		/// <summary>PosPrinter station: receipt (UnifiedPOS PTR_S_RECEIPT).</summary>
		public const int PTR_S_RECEIPT = 2;
		/// <summary>PosPrinter station: slip (UnifiedPOS PTR_S_SLIP).</summary>
		public const int PTR_S_SLIP = 4;
		/// <summary>PowerState unknown (UnifiedPOS PS_UNKNOWN).</summary>
		public const int PTR_PS_UNKNOWN = 2000;
		/// <summary>Map mode: dots (UnifiedPOS PTR_MM_DOTS).</summary>
		public const int PTR_MM_DOTS = 1;
		/// <summary>Rotation: right 90 degrees (UnifiedPOS PTR_RP_RIGHT90).</summary>
		public const int PTR_RP_RIGHT90 = 0x0101;
		/// <summary>Rotation: left 90 degrees (UnifiedPOS PTR_RP_LEFT90).</summary>
		public const int PTR_RP_LEFT90 = 0x0102;
		/// <summary>Bar code symbology Code 128 (UnifiedPOS PTR_BCS_Code128).</summary>
		public const int PTR_BCS_CODE128 = 110;
		/// <summary>BinaryConversion: none (UnifiedPOS BC_NONE).</summary>
		public const int BINARYCONVERSION_NONE = 0;
		/// <summary>BinaryConversion: nibble (UnifiedPOS BC_NIBBLE).</summary>
		public const int BINARYCONVERSION_NIBBLE = 1;
		/// <summary>BinaryConversion: decimal (UnifiedPOS BC_DECIMAL).</summary>
		public const int BINARYCONVERSION_DECIMAL = 2;
		#endregion

		/// <summary>
		/// Common properties of POS for .NET, or null.
		/// </summary>
		protected Microsoft.PointOfService.BasicServiceObjects.CommonProperties m_objCommonProperties;

		private string	m_strCheckHealthText = "";
		private int		m_iOutputID;
		private int		m_iPowerNotify;
		private int		m_iPowerState = (int)PowerState.Unknown;
		private int		m_iState = (int)ControlState.Idle;
		private int		m_iCapPowerReporting;
		private bool	m_bCapStatisticsReporting;
		private bool	m_bCapUpdateStatistics;
		private bool	m_bCapCompareFirmwareVersion;
		private bool	m_bCapUpdateFirmware;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CommonProperties() : this(null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objCommonProperties">
		/// Common properties of POS for .NET that hold the capabilities it reports
		/// </param>
		public CommonProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objCommonProperties) {
			m_objCommonProperties = objCommonProperties;
		}

		/// <summary>
		/// Tells which UnifiedPOS behaviour the services follow: "true" for UnifiedPOS 1.11 and
		/// later (the device is initialized in Claim), "false" for UnifiedPOS 1.10 (it is
		/// initialized when it is enabled). The version is the one of the POS for .NET library
		/// that hosts the services.
		/// </summary>
		/// <returns>"true" or "false"</returns>
		public static string GetUposVersion() {
			Version objVersion = typeof(PosCommon).Assembly.GetName().Version;
			if(objVersion.Major > 1 || (objVersion.Major == 1 && objVersion.Minor >= 11)){
				return "true";
			}
			return "false";
		}

		/// <summary>
		/// Sets every property back to its value after Open.
		/// </summary>
		public virtual void Reset() {
			m_strCheckHealthText = "";
			m_iOutputID = 0;
			m_iPowerNotify = (int)PowerNotification.Disabled;
			m_iPowerState = (int)PowerState.Unknown;
			m_iState = (int)ControlState.Idle;
			SetCapPowerReporting((int)PowerReporting.None);
			m_bCapStatisticsReporting = false;
			m_bCapUpdateStatistics = false;
			SetCapCompareFirmwareVersion(false);
			SetCapUpdateFirmware(false);
		}

		/// <summary>
		/// Copies these properties.
		/// </summary>
		public virtual object Clone() {
			return MemberwiseClone();
		}

		public virtual string GetCheckHealthText() {
			return m_strCheckHealthText;
		}
		public virtual void SetCheckHealthText(string strCheckHealthText) {
			m_strCheckHealthText = strCheckHealthText;
		}

		// Claimed, DeviceEnabled, FreezeEvents and DataEventEnabled are the service's own; these keep nothing.
		public virtual void SetClaimed(bool bClaimed) {
		}

		public virtual void SetDeviceEnabled(bool bDeviceEnabled) {
		}

		public virtual void SetFreezeEvents(bool bFreezeEvents) {
		}

		public virtual void SetDataEventEnabled(bool bDataEventEnabled) {
		}

		public virtual int GetOutputID() {
			return m_iOutputID;
		}
		public virtual void SetOutputID(int iOutputID) {
			m_iOutputID = iOutputID;
		}

		public virtual int GetPowerNotify() {
			return m_iPowerNotify;
		}
		public virtual void SetPowerNotify(int iPowerNotify) {
			m_iPowerNotify = iPowerNotify;
		}

		public virtual int GetPowerState() {
			return m_iPowerState;
		}
		public virtual void SetPowerState(int iPowerState) {
			m_iPowerState = iPowerState;
		}

		public virtual int GetState() {
			return m_iState;
		}
		public virtual void SetState(int iState) {
			m_iState = iState;
		}

		public virtual int GetCapPowerReporting() {
			if(m_objCommonProperties != null){
				return (int)m_objCommonProperties.CapPowerReporting;
			}
			return m_iCapPowerReporting;
		}
		public virtual void SetCapPowerReporting(int iCapPowerReporting) {
			m_iCapPowerReporting = iCapPowerReporting;
			if(m_objCommonProperties != null){
				m_objCommonProperties.CapPowerReporting = (PowerReporting)iCapPowerReporting;
			}
		}

		public virtual bool GetCapStatisticsReporting() {
			return m_bCapStatisticsReporting;
		}
		public virtual void SetCapStatisticsReporting(bool bCapStatisticsReporting) {
			m_bCapStatisticsReporting = bCapStatisticsReporting;
		}

		public virtual bool GetCapUpdateStatistics() {
			return m_bCapUpdateStatistics;
		}
		public virtual void SetCapUpdateStatistics(bool bCapUpdateStatistics) {
			m_bCapUpdateStatistics = bCapUpdateStatistics;
		}

		public virtual bool GetCapCompareFirmwareVersion() {
			if(m_objCommonProperties != null){
				return m_objCommonProperties.CapCompareFirmwareVersion;
			}
			return m_bCapCompareFirmwareVersion;
		}
		public virtual void SetCapCompareFirmwareVersion(bool bCapCompareFirmwareVersion) {
			m_bCapCompareFirmwareVersion = bCapCompareFirmwareVersion;
			if(m_objCommonProperties != null){
				m_objCommonProperties.CapCompareFirmwareVersion = bCapCompareFirmwareVersion;
			}
		}

		public virtual bool GetCapUpdateFirmware() {
			if(m_objCommonProperties != null){
				return m_objCommonProperties.CapUpdateFirmware;
			}
			return m_bCapUpdateFirmware;
		}
		public virtual void SetCapUpdateFirmware(bool bCapUpdateFirmware) {
			m_bCapUpdateFirmware = bCapUpdateFirmware;
			if(m_objCommonProperties != null){
				m_objCommonProperties.CapUpdateFirmware = bCapUpdateFirmware;
			}
		}
	}
}
