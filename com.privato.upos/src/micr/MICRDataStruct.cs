/*
 * Holds the values read from one check: string fields for the account, amount, bank, EPC, raw
 * data, serial and transit numbers, and integer fields for the check type and the country code.
 * Every string field starts empty. The constructor calls InitBlock, which sets both integer fields
 * to 99, the value its comments mark as unknown.
 */
namespace com.privato.upos.micr
{
	public class MICRDataStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary>
		/// Without this step both integer fields would keep the int default of 0.
		/// </summary>
		private void  InitBlock()
		{
			// Check type unknown
			m_iCheckType = 99;
			// Country code unknown
			m_iCountryCode = 99;
		}
		public virtual string GetAccountNumber()
		{
			return m_strAccountNumber;
		}
		public virtual void  SetAccountNumber(string strAccountNumber)
		{
			m_strAccountNumber = strAccountNumber;
		}
		public virtual string GetAmount()
		{
			return m_strAmount;
		}
		public virtual void  SetAmount(string strAmount)
		{
			m_strAmount = strAmount;
		}
		public virtual string GetBankNumber()
		{
			return m_strBankNumber;
		}
		public virtual void  SetBankNumber(string strBankNumber)
		{
			m_strBankNumber = strBankNumber;
		}
		/// <summary>
		/// Returns 99 until SetCheckType is called.
		/// </summary>
		public virtual int GetCheckType()
		{
			return m_iCheckType;
		}
		public virtual void  SetCheckType(int iCheckType)
		{
			m_iCheckType = iCheckType;
		}
		/// <summary>
		/// Returns 99 until SetCountryCode is called.
		/// </summary>
		public virtual int GetCountryCode()
		{
			return m_iCountryCode;
		}
		public virtual void  SetCountryCode(int iCountryCode)
		{
			m_iCountryCode = iCountryCode;
		}
		public virtual string GetEPC()
		{
			return m_strEPC;
		}
		public virtual void  SetEPC(string strEPC)
		{
			m_strEPC = strEPC;
		}
		public virtual string GetRawData()
		{
			return m_strRawData;
		}
		public virtual void  SetRawData(string strRawData)
		{
			m_strRawData = strRawData;
		}
		public virtual string GetSerialNumber()
		{
			return m_strSerialNumber;
		}
		public virtual void  SetSerialNumber(string strSerialNumber)
		{
			m_strSerialNumber = strSerialNumber;
		}
		public virtual string GetTransitNumber()
		{
			return m_strTransitNumber;
		}
		public virtual void  SetTransitNumber(string strTransitNumber)
		{
			m_strTransitNumber = strTransitNumber;
		}
		/// <summary>
		/// String fields start empty instead of null, so a getter for a field that was never set
		/// returns "".
		/// </summary>
		private string m_strAccountNumber = "";
		
		private string m_strAmount = "";
		
		private string m_strBankNumber = "";
		
		private int m_iCheckType;
		
		private int m_iCountryCode;
		
		private string m_strEPC = "";
		
		private string m_strRawData = "";
		
		private string m_strSerialNumber = "";
		
		private string m_strTransitNumber = "";
		/// <summary>
		/// The field initialisers run before this body, and InitBlock then sets the check type and
		/// the country code to 99.
		/// </summary>
		public MICRDataStruct()
		{
			InitBlock();
		}
	}
}
