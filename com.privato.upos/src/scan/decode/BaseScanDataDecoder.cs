/*
 * DecodeData takes the raw string, and the results come back through three getters: label bytes,
 * data bytes and an int type. Symbology entries come from a BaseSymbologyInfo.
 */
namespace com.privato.upos.scan.decode
{
    public interface BaseScanDataDecoder
    {
        void DecodeData(string strRawData);
        byte[] GetScanData();
        byte[] GetScanDataLabel();
        int GetScanDataType();
        void SetSetting(int iSetting);
        void SetDigitEnable(int iEnable);
        void SetSymbologyInfo(BaseSymbologyInfo objSymbol);
    }
}
