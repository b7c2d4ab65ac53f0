/*
 * Like BaseInkState, reports through StateCallback. It takes the ASB, the extended ASB and raw
 * header bytes with the same signatures as BaseStateAnalyzer, yet does not extend it.
 */
namespace com.privato.upos.pntr.state
{
    public interface BaseRollState
    {
        void SetPrinterCapStruct(PrinterStateCapStruct objCapStruct);
        int GetPaperState();
        int GetPaperJamState();
        void ConfirmCondition();
        void AddStateCallback(StateCallback objCallback);
        void RemoveStateCallback(StateCallback objCallback);
        void AnalyzeASB(int iASB);
        void AnalyzeExtASB(int iExtASB);
        void Analyze37Header(byte[] abyData);
        void CheckDetailsOfASB(int iASB);
    }
}
