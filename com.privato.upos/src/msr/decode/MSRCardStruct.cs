/*
 * Holds one card's data as plain get and set pairs over private fields: the account number,
 * expiration date, service code and name parts as strings, and the whole and discretionary bytes
 * of the tracks. Every accessor is virtual, so a subclass can replace any of them without changing
 * callers.
 */
namespace com.privato.upos.msr.decode
{
	/// <summary>
	/// The data of one card as BaseCheckMSRData gives it: the tracks and the fields parsed from them.
	/// Text fields start empty and tracks as empty arrays, never null.
	/// </summary>
	public class MSRCardStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary>
		/// Each setter stores exactly the value it is given, with no trimming and no check of
		/// length or format.
		/// </summary>
		public virtual string GetAccountNumber() { return m_strAccountNumber; }
		public virtual void SetAccountNumber(string strAccountNumber) { m_strAccountNumber = strAccountNumber; }
		public virtual string GetExpirationDate() { return m_strExpirationDate; }
		public virtual void SetExpirationDate(string strExpirationDate) { m_strExpirationDate = strExpirationDate; }
		public virtual string GetFirstName() { return m_strFirstName; }
		public virtual void SetFirstName(string strFirstName) { m_strFirstName = strFirstName; }
		public virtual string GetMiddleInitial() { return m_strMiddleInitial; }
		public virtual void SetMiddleInitial(string strMiddleInitial) { m_strMiddleInitial = strMiddleInitial; }
		public virtual string GetServiceCode() { return m_strServiceCode; }
		public virtual void SetServiceCode(string strServiceCode) { m_strServiceCode = strServiceCode; }
		public virtual string GetSuffix() { return m_strSuffix; }
		public virtual void SetSuffix(string strSuffix) { m_strSuffix = strSuffix; }
		public virtual string GetSurname() { return m_strSurname; }
		public virtual void SetSurname(string strSurname) { m_strSurname = strSurname; }
		public virtual string GetTitle() { return m_strTitle; }
		public virtual void SetTitle(string strTitle) { m_strTitle = strTitle; }
		/// <summary>
		/// Track arrays go in and out by reference, not copied, so a caller that changes a returned
		/// array changes what this card holds.
		/// </summary>
		public virtual byte[] GetTrack1Data() { return m_abyTrack1Data; }
		public virtual void SetTrack1Data(byte[] abyTrack1Data) { m_abyTrack1Data = abyTrack1Data; }
		/// <summary>
		/// Discretionary bytes are kept apart from the whole track only for tracks 1 and 2; tracks
		/// 3 and 4 have just their data.
		/// </summary>
		public virtual byte[] GetTrack1DiscretionaryData() { return m_abyTrack1DiscretionaryData; }
		public virtual void SetTrack1DiscretionaryData(byte[] abyData) { m_abyTrack1DiscretionaryData = abyData; }
		public virtual byte[] GetTrack2Data() { return m_abyTrack2Data; }
		public virtual void SetTrack2Data(byte[] abyTrack2Data) { m_abyTrack2Data = abyTrack2Data; }
		public virtual byte[] GetTrack2DiscretionaryData() { return m_abyTrack2DiscretionaryData; }
		public virtual void SetTrack2DiscretionaryData(byte[] abyData) { m_abyTrack2DiscretionaryData = abyData; }
		public virtual byte[] GetTrack3Data() { return m_abyTrack3Data; }
		public virtual void SetTrack3Data(byte[] abyTrack3Data) { m_abyTrack3Data = abyTrack3Data; }
		public virtual byte[] GetTrack4Data() { return m_abyTrack4Data; }
		public virtual void SetTrack4Data(byte[] abyTrack4Data) { m_abyTrack4Data = abyTrack4Data; }

		/// <summary>
		/// The name parts are separate strings, and nothing here joins them or matches them against
		/// the track bytes.
		/// </summary>
		private string m_strAccountNumber = "";
		private string m_strExpirationDate = "";
		private string m_strFirstName = "";
		private string m_strMiddleInitial = "";
		private string m_strServiceCode = "";
		private string m_strSuffix = "";
		private string m_strSurname = "";
		private string m_strTitle = "";
		/// <summary>
		/// Each array starts at length 0, so Length can be read before any setter is called.
		/// </summary>
		private byte[] m_abyTrack1Data = new byte[0];
		private byte[] m_abyTrack1DiscretionaryData = new byte[0];
		private byte[] m_abyTrack2Data = new byte[0];
		private byte[] m_abyTrack2DiscretionaryData = new byte[0];
		private byte[] m_abyTrack3Data = new byte[0];
		private byte[] m_abyTrack4Data = new byte[0];
	}
}
