/*
 * Registers a traced PosPrinter service object named ST-EP4 with UPOS version 1.11. Its
 * constructor loads an inner printer service by class name through the shared helper.
 */
using com.privato.upos.trace.pntr;
using com.privato.upos.trace;

namespace com.privato.upos.trace.STEP4.pntr
{
    [Microsoft.PointOfService.ServiceObject("PosPrinter",
                                                        "ST-EP4",
                                                        "Thermal ST-EP4",
                                                        1,
                                                        11)]
    public class T88VTraceService : CommonPosPrinterTraceService
    {
        public T88VTraceService()
        {
            // The cast throws if the loaded class is not a PosPrinter.
            m_objInnerService = (Microsoft.PointOfService.PosPrinter)(m_objHelper.CreateServiceInstance("Thermal.opos.tm.service.STEP4", "com.privato.upos.STEP4.pntr.STEP4Service"));
            m_strDeviceName = "ST-EP4";
        }
    }
}
