/*
 * Initialize receives the same int reset counter that BasePrinterInitialization.InitializeDevice,
 * BaseConfirmState.StartInitialize and BaseStatistics.NotifyInitialization take.
 */
namespace com.privato.upos.pntr.init
{
    public interface BaseInitializationCallback
    {
        void Initialize(int iResetCounter);
    }
    
}
