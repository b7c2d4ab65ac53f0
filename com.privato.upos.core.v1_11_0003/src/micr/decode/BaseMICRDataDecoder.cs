/*
 * Declares a decoder that receives one string through DecodeData. Its getters return the fields as
 * strings, except check type and country code, which are integers.
 */
namespace com.privato.upos.micr.decode
{
	/// <summary>
	/// Summary description for BaseDataDecoder.
	/// </summary>
	public interface BaseMICRDataDecoder
	{
		void DecodeData(string strData);
		void SetSetting(int iSetting);
		void SetDigitEnable(int iEnable);
		string GetRawData();
		string GetAccountNumber();
		string GetAmount();
		string GetBankNumber();
		string GetEPC();
		string GetSerialNumber();
		string GetTransitNumber();
		int GetCheckType();
		int GetCountryCode();
	}
}
