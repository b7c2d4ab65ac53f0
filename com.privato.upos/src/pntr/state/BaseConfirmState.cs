/*
 * Extends BaseStateAnalyzer, so every implementation also takes the raw ASB, ink, extended and
 * power values. UpdateState delegates come in through three overloads and are removed by delegate:
 * one for all notifications, one for an int notify type with a bool priority, and one with an int
 * priority. StartInitialize and EndInitialize take the same reset counter as
 * BasePrinterInitialization.InitializeDevice.
 */
namespace com.privato.upos.pntr.state
{
    public interface BaseConfirmState : BaseStateAnalyzer
    {
        void SetPowerNotify(bool bPowerNotify);
        bool GetAsyncOutputStatus();
        PrinterStateCapStruct GetPrinterCapStruct();
        void SetPrinterCapStruct(PrinterStateCapStruct objCapStruct);
        bool IsRemovalSuccess();
        void Initialize(PrinterStateClassNameStruct objClassStruct);
        void NotifyStatusUpdate(UpdateState objListener);
        void ConfirmCondition(int iStation);
        void ConfirmOffline();
        void CheckDetailsOfASB(int iASB, int iInkASB);
        void AddStateListener(UpdateState objListener);
        void AddStateListener(UpdateState objListener, int iNotifyType, bool bPriority);
        void AddStateListener(UpdateState objListener, int iNotifyType, int iPriority);
        void RemoveStateListener(UpdateState objListener);
        void StartInitialize(int iResetCounter);
        void EndInitialize(int iResetCounter);
    }
}
