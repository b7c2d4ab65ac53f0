/*
 * Sends OutputDataStruct batches over a BasePortControl opened together with a
 * BaseAccessToService; the second Open overload also takes a BasePrinterResponseAnalyzer.
 * BaseOutputToPrinterForID adds an async send of the same struct, a wait on a station array for an
 * int process ID with a long timeout, and a PosControlException read per station array.
 */
namespace com.privato.upos.pntr.io
{
    using Microsoft.PointOfService;

    public interface BaseOutputToPrinter
    {
        void SetCreateExceptionClass(BaseUPOSExceptionCreator objUPOSExceptionCreator);
        void Open(com.privato.pos.comm.BasePortControl port, BaseAccessToService service);
        void Open(com.privato.pos.comm.BasePortControl port, BaseAccessToService service, BasePrinterResponseAnalyzer responseAnalyzer);
        void OutputToPrinter(OutputDataStruct dataStruct);
        void Close();
        void DeleteService();
        void SetSupportedBufferClear(bool bSupported);
        void SetIgnoreWaitForPrint(bool bIgnore);
    }

    public interface BaseOutputToPrinterForID : BaseOutputToPrinter
    {
        void SetOutputResponse(BaseOutputResponse outputResponse);
        BaseOutputResponse GetOutputResponse();
        bool WaitPrinted(int[] aiStationIndex, int iProcessID, long lTimeout);
        PosControlException GetError(int[] aiStation);
        void AsyncOutputToPrinter(OutputDataStruct dataStruct);
    }

    public interface BaseOutputToPrinterForID_EJ : BaseOutputToPrinterForID, BaseOutputToPrinter
    {
        /// <summary>
        /// Hides the inherited GetOutputResponse with the same signature. One public method in an
        /// implementing class satisfies both, and calls made through a BaseOutputToPrinterForID_EJ
        /// reference bind to this declaration.
        /// </summary>
        new BaseOutputResponse GetOutputResponse();
    }
}
