/*
 * Declares two int callbacks. BasePrinterResponseAnalyzer and BaseOutputToPrinterForID both take
 * an instance through SetOutputResponse.
 */
namespace com.privato.upos.pntr.io
{
    public interface BaseOutputResponse
    {
        void NotifyID(int iID);
        void NotifyStateResponse(int iStateType);
    }
}
