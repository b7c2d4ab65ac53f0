/*
 * Sends EJ output structs to a printer; setters supply the EJ service, the transaction data queue
 * and the confirm state.
 */
namespace com.privato.upos.ej
{
	using com.privato.upos.ej.io;
	using com.privato.upos.pntr.io;
	using com.privato.upos.pntr.state;

	public interface LogDataPrinter
	{
		void EJOutputToPrinter(OutputDataStruct printerStruct);
		void SetEJRelatedInstances(AccessToEJService EJService, TransactionDataQueue dataQueue);
	    void SetConfirmState(BaseConfirmState confirmState);
	}
}
