/*
 * Reports through StateCallback objects instead of UpdateState delegates. Its only analyze method
 * takes the ink ASB, and CheckDetailsOfInkASB and ConfirmCondition take a station index.
 */
namespace com.privato.upos.pntr.state
{
    public interface BaseInkState
    {
        void SetPrinterCapStruct(PrinterStateCapStruct objCapStruct);
        void SetCoverStatus(bool bCoverStatus);
        PrinterStateInkStruct GetPrinterInkStruct();
        void ConfirmCondition(int iStation);
        void CheckDetailsOfInkASB(int iInkASB, int iStationIndex);
        void AddStateCallback(StateCallback objCallback);
        void RemoveStateCallback(StateCallback objCallback);
        void AnalyzeInkASB(int iInkASB);
    }
}
