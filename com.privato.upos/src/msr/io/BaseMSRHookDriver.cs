/*
 * MSR driver: set IO control info, add or remove a card-data listener, and open, close, enable or
 * disable the device.
 */
namespace com.privato.upos.msr.io
{

	public interface BaseMSRHookDriver
	{
		void SetMSRIOControlInfo(MSRIOControlInfo objMSRIOControlInfo);

		void AddCardDataListener(CardDataListener objCardDataListener);
		void RemoveCardDataListener();
		void OpenDevice();
		void CloseDevice();
		void EnableDevice();
		void DisableDevice();
	}
}
