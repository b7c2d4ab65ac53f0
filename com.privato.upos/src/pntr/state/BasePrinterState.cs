/*
 * Adds ink and property structs, slip selection, async output and clear flags to BaseConfirmState.
 * It also declares Start and End methods, without arguments, for both firmware process and
 * firmware update. GetPrintSide returns the side as an int.
 */
namespace com.privato.upos.pntr.state
{
    public interface BasePrinterState : BaseConfirmState
    {
        PrinterStateInkStruct GetPrinterInkStruct();
        PrinterStatePropStruct GetPrinterPropStruct();
        void SetNotifyType(int iNotifyType);
        void SetSlipSelect(int iSlipSelect);
        void SetAsyncOutput(bool bAsync);
        void SetClear(bool bSet);
        void SetFormControlMode(int iFormControl);
        void SelectSlipInstance(int iInstance);
        void StartFirmwareProcess();
        void EndFirmwareProcess();
        void StartFirmwareUpdate();
        void EndFirmwareUpdate();
        void SetBuzzer(bool bSet);
        void SetUsbSerialMode(bool bSet);
        int GetPrintSide();
    }
    
}
