/*
 * Adds check selection, check mode and form control to BaseConfirmState. GetAsyncOutputStatus
 * repeats the inherited signature, so one public method in an implementer serves both.
 */
namespace com.privato.upos.pntr.state
{
    public interface BaseCheckState : BaseConfirmState
    {
        int GetCheckSelect();
        void SetCheckSelect(int iCheckSelect);
        int GetCheckMode();
        void SetCheckMode(int iCheckMode);
        void SetFormControlMode(int iFormControl);
        bool GetAsyncOutputStatus();
    }
}
