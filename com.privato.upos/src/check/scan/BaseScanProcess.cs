/*
 * Scan lifecycle: start with settings, receive data or error packets, and handle cancel, timeout
 * or end.
 */
namespace com.privato.upos.check.scan
{

	public interface BaseScanProcess
	{
		void StartScanProcess(ScanSettingStruct objSetting);
		int ReceiveDataPacket(byte[] abyData);
		int ReceiveErrorPacket();
		void CancelScanProcess();
		void NotifyCanceled();
		void EndScanProcess();
		void NotifyReceiveTimeout();
	}
}
