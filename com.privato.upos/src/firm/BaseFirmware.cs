/*
 * Firmware lifecycle: initialize from a struct, compare or update against a file, finalize, and
 * suspend recovery.
 */
namespace com.privato.upos.firm
{
	public interface BaseFirmware
	{
		bool InitializeFirmware(FirmwareInitStruct objFirmwareInitStruct);
		void FinalizeFirmware();

		int CompareFirmware(string strFileName);
		void UpdateFirmware(string strFileName);
		void SuspendRecoverFromFirmwareProcess();

		bool IsSuspendRecoverFromFirmwareProcess();
	}
}
