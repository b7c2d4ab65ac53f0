/*
 * Bundles the port setup, callbacks, logging and progress settings that are handed to a firmware
 * process into one object. Every value sits behind a plain getter and setter with no checks, so
 * nulls and any integer are stored exactly as given.
 */
using System;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;

using com.privato.pos.comm;
namespace com.privato.upos.firm
{

	/// <summary>
	/// Firmware Initialization structure. Used when passing information
	/// around to IFirmProcess object. Object is managed via 
	/// BaseFactoryFirmReceipt.FirmContext and used thru IFirmProcess.GetInfo.
	/// </summary>
	public class FirmwareInitStruct:CommonStruct
	{
		/// <summary>
		/// This and the other reference fields stay null until set; the progress range defaults to
		/// zero and the flag to false.
		/// </summary>
		private PortInitStruct m_objPortInitStruct ;
		private BaseNotifyFirmProcess m_objNotifyProcess ;
		private BaseFirmEventListener m_objFirmEventListener ; 
		private FirmwareLogStruct  m_objLogStruct ;
		private int m_iFirmProgressRange ;
		private bool m_bNotifyAllProgressEvent ;

		public PortInitStruct GetPortInitStruct() {
			return m_objPortInitStruct;
		}
		public void SetPortInitStruct(PortInitStruct value) {
			this.m_objPortInitStruct = value;
		}
		
		public BaseNotifyFirmProcess GetNotifyProcess() {
			return m_objNotifyProcess;
		}
		public void SetNotifyProcess(BaseNotifyFirmProcess value) {
			this.m_objNotifyProcess = value;
		}
		
		public BaseFirmEventListener GetFirmEventListener() {
			return m_objFirmEventListener;
		}
		public void SetFirmEventListener(BaseFirmEventListener value) {
			this.m_objFirmEventListener = value;
		}
		
		public FirmwareLogStruct GetLogStruct() {
			return m_objLogStruct;
		}
		public void SetLogStruct(FirmwareLogStruct value) {
			this.m_objLogStruct = value;
		}
		
		public int GetFirmProgressRange() {
			return m_iFirmProgressRange;
		}
		public void SetFirmProgressRange(int value) {
			this.m_iFirmProgressRange = value;
		}
		
		public bool GetNotifyAllProgressEvent() {
			return m_bNotifyAllProgressEvent;
		}
		public void SetNotifyAllProgressEvent(bool value) {
			this.m_bNotifyAllProgressEvent = value;
		}
	}
}
