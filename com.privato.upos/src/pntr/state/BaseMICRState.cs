/*
 * Adds MICR selection, form control and SetClear to BaseConfirmState. GetAsyncOutputStatus repeats
 * the inherited signature, so one method serves both.
 */
namespace com.privato.upos.pntr.state
{
    public interface BaseMICRState : BaseConfirmState
    {
        int GetMICRSelect();
        void SetMICRSelect(int iMicrSelect);
        void SetFormControlMode(int iFormControl);
        bool GetAsyncOutputStatus();
        void SetClear(bool bSet);
    }
}
