namespace com.privato.upos.firm
{
	/// <summary>
	/// Summary description for BaseFirmware.
	/// </summary>
	public interface BaseFirmware
	{
		/// <summary>Initializes firmware.
		/// 
		/// </summary>
		/// <param name="objFirmwareInitStruct">Structure included port setting information.
		/// 
		/// </param>
		/// <returns>True if succeeded in initializing firmware.</returns>
		bool InitializeFirmware(FirmwareInitStruct objFirmwareInitStruct);
		/// <summary>Finalizes firmware.
		/// 
		/// </summary>
		void FinalizeFirmware();
		/// <summary>Compares between specified firmware and firmware currently stored in
		/// printer to determine if they are the same or not.
		/// 
		/// </summary>
		/// <param name="strFileName">Compared firmware name
		/// 
		/// </param>
		/// <returns>0 if the firmware revisions are the same or if
		/// the firmware stored in the printer is in working,
		/// 1 if the firmware revisions are different,
		/// 2 if there is something wrong in the downloaded firmware in the printer.
		/// 
		/// </returns>
		int CompareFirmware(string strFileName);
		/// <summary>Downloads new firmware to printer.
		/// 
		/// </summary>
		/// <param name="strFileName">The new firmware name.
		/// 
		/// </param>
		void UpdateFirmware(string strFileName);
		/// <summary>Suspends recovery firmware.
		/// 
		/// </summary>
		void SuspendRecoverFromFirmwareProcess();
		/// <summary>Recovery if fimrware is suspended.
		/// 
		/// </summary>
		/// <returns>True if firmwrea is suspended.
		/// 
		/// </returns>
		bool IsSuspendRecoverFromFirmwareProcess();
	}
}
