/*
 * Decodes an MSR string into an MSRDecodeStruct.
 */
namespace com.privato.upos.msr.decode
{

	public interface BaseMSRDataDecoder
	{
		void DecodeData(string strData);
		MSRDecodeStruct GetMSRDecodeStruct();
	}
}
