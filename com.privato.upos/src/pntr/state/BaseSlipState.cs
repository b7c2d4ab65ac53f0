/*
 * Extends BaseRollState with selection, print side and check mode. ConfirmCondition(int) overloads
 * the inherited parameterless one, and GetSelect takes a station plus a flag for calling the
 * service.
 */
namespace com.privato.upos.pntr.state
{
    public interface BaseSlipState : BaseRollState
    {
        void SetSelect(int iSelect);
        int GetPrintSide();
        void SetPrintSide(int iPrintSide);
        int GetCheckMode();
        void SetCheckMode(int iCheckMode);
        void SetLastInstance(object objTarget);
        bool IsRemovalSuccess();
        void SetFormControlMode(int iFormControl);
        void ConfirmCondition(int iStation);
        int GetSelect(int iStation, bool bCallService);
    }
}
