/*
 * Hooks for firmware start and end, device checks and the port name.
 */
namespace com.privato.upos.firm
{
	public interface BaseNotifyFirmProcess
	{
		void ProcessStartOfFirm();
		void ProcessEndOfFirm();

		void CheckDeviceCondition();

		string GetConnectedPortName();
	}
}
