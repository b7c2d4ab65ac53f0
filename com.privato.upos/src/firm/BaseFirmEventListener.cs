/*
 * Receives firmware progress, process-end and process-error events, one method for each event
 * type.
 */
namespace com.privato.upos.firm
{

	public interface BaseFirmEventListener
	{
		void FirmProgressEventOccurred(FirmProgressEvent objEvent);
		void FirmProcessEndEventOccurred(FirmProcessEndEvent objEvent);
		void FirmProcessErrorEventOccurred(FirmProcessErrorEvent objEvent);
	}
}
