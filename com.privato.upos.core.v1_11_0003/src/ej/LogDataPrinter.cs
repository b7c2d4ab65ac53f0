using com.privato.upos.ej.io;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;


namespace com.privato.upos.ej
{
	/// <summary>	Defines the interface that prints EJ data out.
	/// <para>TabSize = 4</para>
	/// </summary>
	public interface LogDataPrinter
	{
		/// <summary>	Prints EJ data out in alert or waitingpaper mode at the
		/// same time that printer service outputs a data.
		/// </summary>
		/// <param name="printerStruct">	The struct data to output </param>
		void EJOutputToPrinter(OutputDataStruct printerStruct);

		/// <summary>	Sets an AccessToEjService object and SynchronousQueue
		/// object for EJ's access to device service.
		/// </summary>
		/// <param name="EJService">	An instance of the interface to access to
		/// device service.
		/// </param>
		/// <param name="dataQueue">	An instance of the synchronous queue that
		/// stores data to print EJ data.
		/// </param> 
		void SetEJRelatedInstances(
			AccessToEJService EJService,
			TransactionDataQueue dataQueue);

		/// <summary>	Sets an instance of the common state IBaseDeviceState  </summary>
		/// <param name="confirmState">	Set an instance of the common state
		/// interface.
		/// </param>
		void SetConfirmState(BaseConfirmState confirmState);
	}
}
