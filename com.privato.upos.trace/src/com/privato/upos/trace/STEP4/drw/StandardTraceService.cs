/*
 * Cash drawer service object whose constructor uses the base class's trace helper to create an
 * inner service instance and sets the device name; the inherited members forward to that instance
 * and trace each call.
 */
using System;
using Microsoft.PointOfService;

namespace com.privato.upos.trace.STEP4.drw
{
    // Sample Service Object
    [ServiceObject(DeviceType.CashDrawer, "Standard[ST-EP4]", "Standard CashDrawer", 1, 11)]
    public class StandardTraceService : trace.drw.CommonCashDrawerTraceService
    {
        public StandardTraceService()
        {
            this.m_objInnerService =
                (CashDrawer)m_objHelper.CreateServiceInstance(
                    "Thermal.opos.tm.service.STEP4",
                    "com.privato.upos.STEP4.drw.StandardService");
            this.m_strDeviceName = "Standard";
        }
    }
}
