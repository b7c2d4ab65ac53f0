/*
 * Gives EJ components access to their host service: transmit type and timeout, buffer, processing
 * and file size limits, header details, event firing, state updates, and conversion of printer
 * state exceptions into POS exceptions.
 */
namespace com.privato.upos.ej
{
	using Microsoft.PointOfService;

	using com.privato.upos.pntr.state;
	using com.privato.upos.stat;

	public interface AccessToEJService
	{
		int GetTransmitType();
		long GetTransmitTimeout();
		int GetOutputBufferSize();
		int GetMaxProcessingSize();
		long GetMaxFileSize();
		long GetMaxMarkerFileSize();
		long GetMaxQueryFileSize();
		/// <summary>
		/// Returns the logical name, device name, port name and directory through out parameters.
		/// </summary>
		void GetHeaderVeriSpecifics(out string strLogicalName, out string strDeviceName, out string strPortname, out string strDirectory);
		void FireOposEvent(object EventToService, object source);
		EJProperties GetEJProperties();
		void SetBinaryWriteRunnerToQueue();
		void SetStatisticsPrintData(StatisticsPrintStruct statPrintStruct);
		void SetSizeDummyDataToSend(int SizeToSend);
		void SetCommonState(int iState);
		bool Suspended {get;}
		void ConfirmCondition();
		PosControlException CreateUPOSException(PrinterStateException objPSE);
	}
}
