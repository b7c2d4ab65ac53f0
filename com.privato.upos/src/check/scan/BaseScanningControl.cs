/*
 * Declares the scanner control: bind it to a port, a check state and a capability struct; send
 * output; scan, store and retrieve by ID; track free memory and storage; tune timeouts; and raise
 * completion or error events.
 */
namespace com.privato.upos.check.scan
{
	using pntr.io;

	using pntr.state;

	using pos.comm;

	public interface BaseScanningControl
	{
		void InitializeInstance(BasePortControl objPort, BaseCheckState objState, ScanCapStruct objCapStruct);
		void DeleteInstance();
		NotifyPrinterResponse GetPrinterResponseHandler();

		void Output(byte[] abyData, bool bFlow, bool bExclusive);
		void Scan();
		void Store(int iID);
		void Retrieve(int iID);
		void PreScan(int iSlipSide);
		ScanCapStruct GetCapStruct();
		int GetFreeMemorySize();
		string GetStorageList();
		void Cancel();
		void ResetScanProcess();
		void UpdateFreeMemorySize();
		void UpdateStorageList();
		/// <summary>
		/// Takes separate timeouts for the first block and for later packets.
		/// </summary>
		void SetReadTimeout(int iFirstBlock, int iPacket);
		void SetClampTime(int iTime);
		void SetScanSetting(ScanSettingStruct objSetting);
		void SetPreScanCancel(bool bFlag);
		event ScanCompleteHandler ScanComplete;
		event ScanErrorHandler ScanError;
	}

	public delegate void ScanCompleteHandler(ScanCompleteEvent objEvent);

	public delegate void ScanErrorHandler(ScanErrorEvent objEvent);
}
