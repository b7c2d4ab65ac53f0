namespace com.privato.upos.msr.decode
{
	/// <summary>
	/// One track as a BaseMSRDataDecoder decodes it, collected by BaseCheckMSRData.AddTrackData.
	/// </summary>
	public class MSRDecodeStruct : com.privato.uposcommon.util.CommonStruct
	{
	}
}
