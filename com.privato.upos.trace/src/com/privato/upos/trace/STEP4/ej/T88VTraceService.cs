/*
 * Declares an ST-EP4 electronic journal service object whose constructor uses the inherited helper
 * to create an inner ElectronicJournal service from two names, then records the device name.
 */
using Microsoft.PointOfService;
using Microsoft.PointOfService.BaseServiceObjects;
using com.privato.upos.trace.ej;

namespace com.privato.upos.trace.STEP4.ej
{
    [ServiceObject(DeviceType.ElectronicJournal,
                   "ST-EP4",      // 裝置名稱 
                   "Thermal ST-EP4", // 裝置說明
                   1, 11)]          // 版本
    public class T88VTraceService : CommonElectronicJournalTraceService
    {
        public T88VTraceService()
            : base()
        {
            // The created object is cast to ElectronicJournal, so the named type must derive from
            // it or construction throws.
            this.m_objInnerService = (ElectronicJournal)this.m_objHelper.CreateServiceInstance("Thermal.opos.tm.service.STEP4", "com.privato.upos.STEP4.ej.STEP4Service");
            this.m_strDeviceName = "ST-EP4";
        }

    }
}
