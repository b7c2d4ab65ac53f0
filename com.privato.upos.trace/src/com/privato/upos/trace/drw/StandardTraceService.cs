/*
 * Registers a CashDrawer service object named Standard. Its constructor has the helper create the
 * inner service from a type name string, and stores the device name in an inherited field.
 */
using Microsoft.PointOfService;

namespace com.privato.upos.trace.drw {
    [ServiceObject(DeviceType.CashDrawer, "Standard", "Standard CashDrawer", 1, 11)]
    public class StandardTraceService : CommonCashDrawerTraceService {
        /// <summary>
        /// Creates a new instance of the StandardTraceService class.
        /// </summary>
        public StandardTraceService() {
            // The explicit cast fails at run time if the created object is not a CashDrawer.
            m_objInnerService = (CashDrawer)m_objHelper.CreateServiceInstance("com.privato.upos.drw.StandardService");
            m_strDeviceName = "Standard";
        }
    }
}
