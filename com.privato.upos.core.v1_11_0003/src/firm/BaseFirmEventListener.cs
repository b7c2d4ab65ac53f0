namespace com.privato.upos.firm
{
	/// <summary>
	///  Interface to listen firmware process event.
	///  <para>TabSize=4 </para>
	///  </summary>
	public interface BaseFirmEventListener
	{
		/// <summary>Firmware progress event is occurred.
		/// 
		/// </summary>
		/// <param name="objEvent">Firmware progress event.
		/// 
		/// </param>
		void FirmProgressEventOccurred(FirmProgressEvent objEvent);

		/// <summary>Firmware end event is occurred.
		/// 
		/// </summary>
		/// <param name="objEvent">Firmware end event.
		/// 
		/// </param>
		void FirmProcessEndEventOccurred(FirmProcessEndEvent objEvent);

		/// <summary>Firmware error event is occurred.
		/// 
		/// </summary>
		/// <param name="objEvent">Firmware error event.
		/// 
		/// </param>
		void FirmProcessErrorEventOccurred(FirmProcessErrorEvent objEvent);
	}
}
