/*
 * Decodes a MICR string under setting and digit-enable values, then exposes its parsed fields, the
 * check type and the country code.
 */
namespace com.privato.upos.micr.decode
{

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
