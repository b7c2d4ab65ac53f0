/*
 * Checks MSR track data: configure sentinels, supported encodings, writable tracks, the maximum
 * encoding length, and decode and error-reporting options; then clear, add track structs and
 * check. GetMSRCardStruct returns the card struct.
 */
namespace com.privato.upos.msr.decode
{
	using MSRConstants = Microsoft.PointOfService.MagneticStripeReaderConstants;

	public interface BaseCheckMSRData
	{
		MSRCardStruct GetMSRCardStruct();
		void SetStartSentinels(char[] acStartSentinel);
		void SetEndSentinels(char[] acEndSentinel);
		void SetCapISO(bool bSupport);
		void SetCapJISOne(bool bSupport);
		void SetCapJISTwo(bool bSupport);
		void SetCapTransmitSentinels(bool bSupport);
		void SetCapWritableTracks(int iCapWritableTracks);
		void SetEncodingMaxLength(int iEncodingMaxLength);
		void SetDecodeData(bool bSupport);
		void SetErrorReportingType(int iType);
		void SetParseDecodeData(bool bSupport);
		void SetTracksToRead(int iTracks);
		void SetTracksToWrite(int iTracks);

		void ClearDatas();
		void AddTrackData(MSRDecodeStruct objMSRDecodeStruct);
		void CheckData();
	}
}
