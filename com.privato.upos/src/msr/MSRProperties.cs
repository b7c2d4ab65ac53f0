/*
 * Holds the properties of a magnetic stripe reader service, most in its own fields and power
 * reporting in the library's CommonProperties that it wraps. Card data lives in one MSRCardStruct,
 * which SetCardStruct stores as a clone and ResetTracks or Reset clears. Until a card struct is
 * set, or after Reset, the card setters do nothing and the getters return empty strings and empty
 * arrays. Reset puts every field back to the value it starts with, so the two places must change
 * together.
 */
namespace com.privato.upos.msr {
	using System;
	using Microsoft.PointOfService;
	using com.privato.upos.cmd;
	using com.privato.upos.msr.decode;
	
	
	public class MSRProperties : CommonProperties {
		/// <summary>
		/// Capability of power reporting is read from and written to this object, not kept here.
		/// </summary>
		protected Microsoft.PointOfService.BasicServiceObjects.CommonProperties m_objProperties;
		private bool m_bCapISO;
		private bool m_bCapJISOne;
		private bool m_bCapJISTwo;
		private bool m_bCapTransmitSentinels;
		private int m_icapWritableTracks;
		private int m_iEncodingMaxLength;
		/// <summary>
		/// Bit mask of tracks in the UnifiedPOS manner: 1, 2 and 4 for tracks 1 to 3, so 0x7 reads
		/// tracks 1, 2 and 3; Reset sets the same 7.
		/// </summary>
		private int m_iTracksToRead = 0x7;
		private int m_iTracksToWrite;
		private bool m_bDecodeData;
		private int m_iErrorReportingType;
		private bool m_bParseDecodeData;
		private bool m_bTransmitSentinels;
		/// <summary>
		/// Null means no card has been read, which every card getter and setter below checks.
		/// </summary>
		private MSRCardStruct m_objCardStruct;
		
		public MSRProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objProperties) {
			m_objProperties = objProperties;
		}
		
		public virtual void SetCardStruct(MSRCardStruct objCardStruct) {
			// The cast to object makes this a reference test, so no == operator that MSRCardStruct
			// may define is used.
			if((objCardStruct as object) == null) {
				m_objCardStruct = null;
				return ;
			}
			// A clone is kept, so the caller's own object is not the one that later setters and
			// ResetTracks change.
			m_objCardStruct = (MSRCardStruct) objCardStruct.Clone();
		}
		
		public override int GetCapPowerReporting() {
			// The enum is cast to int; SetCapPowerReporting casts back, so the int must be one of
			// the PowerReporting values.
			return(int) m_objProperties.CapPowerReporting;
		}
		
		public override void SetCapPowerReporting(int iCapPowerReporting) {
			m_objProperties.CapPowerReporting = (PowerReporting) iCapPowerReporting;
		}
		
		public virtual bool GetCapISO() {
			return m_bCapISO;
		}
		
		public virtual void SetCapISO(bool bCapISO) {
			m_bCapISO = bCapISO;
		}
		
		public virtual bool GetCapJISOne() {
			return m_bCapJISOne;
		}
		
		public virtual void SetCapJISOne(bool bCapJISOne) {
			m_bCapJISOne = bCapJISOne;
		}
		
		public virtual bool GetCapJISTwo() {
			return m_bCapJISTwo;
		}
		
		public virtual void SetCapJISTwo(bool bCapJISTwo) {
			m_bCapJISTwo = bCapJISTwo;
		}
		
		public virtual bool GetCapTransmitSentinels() {
			return m_bCapTransmitSentinels;
		}
		
		public virtual void SetCapTransmitSentinels(bool bCapTransmitSentinels) {
			m_bCapTransmitSentinels = bCapTransmitSentinels;
		}
		
		public virtual void SetCapWritableTracks(int iCapWritableTracks) {
			m_icapWritableTracks = iCapWritableTracks;
		}
		
		public virtual int GetCapWritableTracks() {
			return m_icapWritableTracks;
		}
		
		public virtual void SetEncodingMaxLength(int iEncodingMaxLength) {
			m_iEncodingMaxLength = iEncodingMaxLength;
		}
		
		public virtual int GetEncodingMaxLength() {
			return m_iEncodingMaxLength;
		}
		
		/// <summary>
		/// Tracks become empty arrays, not null, while account number, names and other card text
		/// are left as they are; with no card struct nothing happens.
		/// </summary>
		public virtual void ResetTracks() {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetTrack1Data(new byte[0]);
				m_objCardStruct.SetTrack1DiscretionaryData(new byte[0]);
				m_objCardStruct.SetTrack2Data(new byte[0]);
				m_objCardStruct.SetTrack2DiscretionaryData(new byte[0]);
				m_objCardStruct.SetTrack3Data(new byte[0]);
				m_objCardStruct.SetTrack4Data(new byte[0]);
			}
		}
		
		/// <summary>
		/// Like the other card setters here, the value is dropped when no card struct is set, so
		/// SetCardStruct must come first.
		/// </summary>
		public virtual void SetAccountNumber(string strAccountNumber) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetAccountNumber(strAccountNumber);
			}
		}
		
		public virtual void SetExpirationDate(string strExpirationDate) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetExpirationDate(strExpirationDate);
			}
		}
		
		public virtual void SetFirstName(string strFirstName) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetFirstName(strFirstName);
			}
		}
		
		public virtual void SetMiddleInitial(string strMiddleInitial) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetMiddleInitial(strMiddleInitial);
			}
		}
		
		public virtual void SetServiceCode(string strServiceCode) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetServiceCode(strServiceCode);
			}
		}
		
		public virtual void SetSuffix(string strSuffix) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetSuffix(strSuffix);
			}
		}
		
		public virtual void SetSurname(string strSurname) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetSurname(strSurname);
			}
		}
		
		public virtual void SetTitle(string strTitle) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetTitle(strTitle);
			}
		}
		
		/// <summary>
		/// Returns "" with no card struct; with one, returns whatever the struct holds.
		/// </summary>
		public virtual string GetAccountNumber() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetAccountNumber();
			}
			return strTemp;
		}
		
		public virtual bool GetDecodeData() {
			return m_bDecodeData;
		}
		
		public virtual void SetDecodeData(bool bDecodeData) {
			m_bDecodeData = bDecodeData;
		}
		
		public virtual int GetErrorReportingType() {
			return m_iErrorReportingType;
		}
		
		public virtual void SetErrorReportingType(int iErrorReportingType) {
			m_iErrorReportingType = iErrorReportingType;
		}
		
		public virtual string GetExpirationDate() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetExpirationDate();
			}
			return strTemp;
		}
		
		public virtual string GetFirstName() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetFirstName();
			}
			return strTemp;
		}
		
		public virtual string GetMiddleInitial() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetMiddleInitial();
			}
			return strTemp;
		}
		
		public virtual bool GetParseDecodeData() {
			return m_bParseDecodeData;
		}
		
		public virtual void SetParseDecodeData(bool bParseDecodeData) {
			m_bParseDecodeData = bParseDecodeData;
		}
		
		public virtual string GetServiceCode() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetServiceCode();
			}
			return strTemp;
		}
		
		public virtual string GetSuffix() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetSuffix();
			}
			return strTemp;
		}
		
		public virtual string GetSurname() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetSurname();
			}
			return strTemp;
		}
		
		public virtual string GetTitle() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetTitle();
			}
			return strTemp;
		}
		
		/// <summary>
		/// Returns the array that the card struct gives back, or a new empty array when there is no
		/// card struct, so callers never get null from the missing-card case.
		/// </summary>
		public virtual byte[] GetTrack1Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack1Data();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack1DiscretionaryData() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack1DiscretionaryData();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack2Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack2Data();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack2DiscretionaryData() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack2DiscretionaryData();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack3Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack3Data();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack4Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack4Data();
			}
			return byTemp;
		}
		
		public virtual int GetTracksToRead() {
			return m_iTracksToRead;
		}
		
		public virtual void SetTracksToRead(int iTracksToRead) {
			m_iTracksToRead = iTracksToRead;
		}
		
		public virtual int GetTracksToWrite() {
			return m_iTracksToWrite;
		}
		
		public virtual void SetTracksToWrite(int iTracksToWrite) {
			m_iTracksToWrite = iTracksToWrite;
		}
		
		public virtual bool GetTransmitSentinels() {
			return m_bTransmitSentinels;
		}
		
		public virtual void SetTransmitSentinels(bool bTransmitSentinels) {
			m_bTransmitSentinels = bTransmitSentinels;
		}
		
		/// <summary>
		/// base.Reset runs first, then the data events are turned off and the card data and
		/// capabilities go back to their starting values.
		/// </summary>
		public override void Reset() {
			base.Reset();
			//-----DeviceEneableをfalseにすることによりDataEventもfalseになる。
			SetDataEventEnabled(false);
			// Dropping the card struct makes all card getters return empty until SetCardStruct is
			// called again.
			m_objCardStruct = null;
			m_bCapISO = false;
			m_bCapJISOne = false;
			m_bCapJISTwo = false;
			m_bCapTransmitSentinels = false;
			m_icapWritableTracks = 0;
			m_iEncodingMaxLength = 0;
			// Same mask as the field's 0x7: tracks 1, 2 and 3.
			m_iTracksToRead = 7;
			m_iTracksToWrite = 0;
			m_bDecodeData = false;
			m_iErrorReportingType = 0;
			m_bParseDecodeData = false;
			m_bTransmitSentinels = false;
		}
	}
}
