using Microsoft.PointOfService;

namespace com.privato.upos.check
{
	/// <summary>
	/// The attribute registers this class with Point of Service as a CheckScanner device named
	/// "Standard", version 1.11. Its device-information file (ConfigurationFile) describes the
	/// device "CheckScanner".
	/// </summary>
	[ServiceObject(DeviceType.CheckScanner, "Standard", "Standard CheckScanner", 1, 11)]
	public class StandardService : CommonCheckScannerService
	{
		public StandardService()
		{
			this.CommonProperties.DeviceName = "CheckScanner";
			this.CommonProperties.DeviceDescription = "Standard CheckScanner";
			this.CommonProperties.ServiceObjectDescription = "Standard CheckScanner Service Driver";
		}
	}
}
