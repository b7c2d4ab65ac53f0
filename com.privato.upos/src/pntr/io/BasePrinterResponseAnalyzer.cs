/*
 * Passes printer responses to NotifyPrinterResponse listeners, each of which receives a
 * PrinterResponseEvent. A listener can be added for all responses or for one int response type,
 * with a bool priority in either case, and is removed by the same delegate. The BaseStateAnalyzer,
 * BaseOutputResponse and BasePortControl it works with arrive through setters.
 */
namespace com.privato.upos.pntr.io
{
    using Opos.PointOfService;
    using com.privato.pos.comm;



    public delegate void NotifyPrinterResponse(PrinterResponseEvent objEvent);
    public interface BasePrinterResponseAnalyzer
    {
        void SetStateAnalyze(pntr.state.BaseStateAnalyzer stateAnalyze);
        void SetOutputResponse(BaseOutputResponse outputResponse);
        void SetBasePortControl(BasePortControl portControl);
        void AddPrinterResponseListener(NotifyPrinterResponse notifyPrinterResponse, bool bPriority);
        void AddPrinterResponseListener(NotifyPrinterResponse notifyPrinterResponse, int iResponseType, bool bPriority);
        void RemovePrinterResponseListener(NotifyPrinterResponse objListener);
        void FirePowerEvent(NotifyPrinterResponse objResponse);
        void SetPowerCounter(int iPowerCounter);
    }
}
