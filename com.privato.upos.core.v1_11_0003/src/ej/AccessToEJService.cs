using Microsoft.PointOfService;
using com.privato.upos.pntr.state;
using com.privato.upos.stat;

namespace com.privato.upos.ej
{
	/// <summary>	Defines the interface of EJ main class which has access by
	/// EJ interface classes (i.e. LogDataPrinter and EJFileWriter).
	/// <para>Tabsize = 4</para> 
	/// </summary>
	public interface AccessToEJService
	{
		/// <summary>	Gets the type how data is written to the spool file. </summary>
		/// <returns>	The type indicates 1) transmits JobEnd for every
		/// transaction or 2) transmits a JobEnd after a fixed time or
		/// whenever the job has become idle. </returns>
		int GetTransmitType();

		/// <summary>	Gets the timeout value. </summary>
		/// <returns>	The timeout value in millisecond </returns>
		long GetTransmitTimeout();

		/// <summary>	Gets the size of a block of data. </summary>
		/// <returns>	The buffer size to read EJ data returned by
		/// EJLogReader. </returns>
		int GetOutputBufferSize();

		/// <summary>	Gets the maximum size that EJ service reads at a time. </summary>
		/// <returns>	The maximum buffer size EJ service reads at a time. </returns>
		int GetMaxProcessingSize();

		/// <summary>	Gets the maximum file size. </summary>
		/// <returns>	The maximum size of a EJ log file.  </returns>
		long GetMaxFileSize();

		/// <summary>	Gets the maximum marker file size. </summary>
		/// <returns>	The maximim size of a marker file.  </returns>
		long GetMaxMarkerFileSize();

		/// <summary>
		///  Gets the maximum query file size.
		/// </summary>
		/// <returns>	The maximim size of a query file.  </returns>
		long GetMaxQueryFileSize();
		
		/// <summary>
		/// Returns the logical name, device name, port name and directory through out parameters,
		/// for use when building EJ file headers.
		/// </summary>
		void GetHeaderVeriSpecifics(
			out string strLogicalName,
			out string strDeviceName,
			out string strPortname,
			out string strDirectory);

		/// <summary>
		/// Passes an event object and its source to the service, which fires it on to the
		/// application.
		/// </summary>
		void FireOposEvent(object EventToService, object source);

		/// <summary>	Gets the value of all properties related to EJ. </summary>
		/// <returns>	Returns all values of properties related to EJ. </returns>
		EJProperties GetEJProperties();

		/// <summary>	Starts the data-writing thread to the EJ log file. </summary>
		void SetBinaryWriteRunnerToQueue();

		/// <summary>
		/// Hands the print statistics gathered for the current output to the service.
		/// </summary>
		void SetStatisticsPrintData(StatisticsPrintStruct statPrintStruct);

		/// <summary>	Sets the number of dummy data to send. The size depends
		/// on the leastLeftSpaceOfSpoolDirectory property value.
		/// </summary>
		/// <param name="SizeToSend">	The number of dummy data to write. </param>
		void SetSizeDummyDataToSend(int SizeToSend);

		/// <summary>
		/// Sets the shared state value that EJ classes read through the service.
		/// </summary>
		void SetCommonState(int iState);

		/// <summary>	Gets the value of Suspended property in AccessToEJService.
		/// The property shows whether the main thread writing data spool
		/// file is suspended or not.
		/// </summary>
		/// <returns>	True if the property is set, in other words, the main
		/// thread is suspended.
		/// </returns>
		bool Suspended
		{
			// Read-only here; the service alone changes the suspended state.
			get;
		}
		
		/// <summary>
		/// Checks the current device condition before EJ work goes on.
		/// </summary>
		void ConfirmCondition();

		/// <summary>
		/// Turns a printer state exception into the PosControlException reported to the
		/// application.
		/// </summary>
		PosControlException CreateUPOSException(PrinterStateException objPSE);

		/// <summary>	Gets the PortName property value. </summary>
		/// <returns>	The port name to denote the device compatible with. </returns>
		string GetCompatibleDevice();

		/// <summary>	Cancels the error condition. All data in the spool directory
		/// are deleted if the ClearPrintOnError property is set to 1 (true).
		/// If you choose <code>CANCEL</code> button when HTML error occurs, 
		/// this method is called to cancel the error state.
		/// </summary>
		void CancelError();

		/// <summary>	Gets the common state IBaseDeviceState object that has error
		/// situation for only common situation.
		/// </summary>
		/// <returns>	The common state IBaseDeviceState object that has error
		/// situation for the common situation.
		/// </returns>		
		BaseConfirmState GetConfirmStateCommon();
	}
}
