/*
 * Registers a cash drawer service object named "Standard" whose constructor only sets its name and
 * descriptions; both initialization overrides are empty, so any other behavior is inherited from
 * CommonCashDrawerService.
 */
namespace com.privato.upos.drw {

    /// <summary>
    /// POS for .NET finds this class through the attribute, as a CashDrawer service object named
    /// Standard, version 1.11.
    /// </summary>
    [Microsoft.PointOfService.ServiceObject("CashDrawer", "Standard", "Standard CashDrawer", 1, 11)]
    public class StandardService : CommonCashDrawerService {
        public StandardService() {
            this.CommonProperties.DeviceName = "Standard";
            this.CommonProperties.DeviceDescription = "Standard CashDrawer";
            this.CommonProperties.ServiceObjectDescription = "Standard CashDrawer Service Driver, Copyright(c) IXVOMEX MIVOLIX CORPORATION 1999-2011";
        }

        /// <summary>
        /// Both overrides are empty.
        /// </summary>
        protected override void InitializeDeviceConfig() {
        }

        protected override void InitializeDeviceProperties() {
        }
    }
}
