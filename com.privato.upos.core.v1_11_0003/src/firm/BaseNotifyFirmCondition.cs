namespace com.privato.upos.firm
{
	/// <summary>
	///  Interface notifies firmware information.
	///  <para>TabSize=4 </para>
	///  </summary>
	public interface BaseNotifyFirmCondition
	{
		/// <summary>Notifies firmware progress.
		/// 
		/// </summary>
		/// <param name="iProgress">
		/// Firmware progress.
		/// Firmward progress will be length from 0 to 100.
		/// 
		/// </param>
		void NotifyProgress(int iProgress);

		/// <summary>Notifies firmware end.
		/// 
		/// </summary>
		/// <param name="iResult">
		/// Result
		/// 
		/// </param>
		void NotifyProcessEnd(int iResult);
	}
}
