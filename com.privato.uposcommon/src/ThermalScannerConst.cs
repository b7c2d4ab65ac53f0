namespace com.privato.uposcommon
{
	/// <summary>
	/// Title: ThermalScannerConst.cs
	///
	/// Description: Constant of Scanner.<br>
	/// 
	/// </summary>
	public class ThermalScannerConst
	{
		/// <summary>
		/// DirectIO command:
		/// output.
		/// </summary>
		public const int SCAN_DI_OUTPUT = 0;

		/// <summary>
		/// Datalogic independent Setting to output.
		/// </summary>
		public const int UPOS_ESCAN_PORTCOMM = 6001;

		/// <summary>
		/// DirectIO command number =Scan Data format
		/// dataFormatKONO = 0 Indication of a source of barcode = OPOS(1.8) previous edition
		/// dataFormatKONO = 1 Indication of a source of barcode = Aida standard (only Datalogic)
		/// dataFormatKONO = 2 Indication of a source of barcode = Symbol length/Symboldigit number/barcode/Symbol type
		/// </summary>
		public const int UPOS_ESCAN_DATAFORMAT = 6002;

		/// <summary>
		/// Set datasending end processing.
		/// dataEndProtocol = 0 CR+LF
		/// dataEndProtocol = 1 CR
		/// dataEndProtocol = 2 LF
		/// dataEndProtocol = 3 No
		/// 
		/// for EAN13 only
		/// dataEndProtocol = 4 Outside format JAN No. 1
		/// dataEndProtocol = 5 Outside format JAN No. 2
		/// dataEndProtocol = 6 Outside format JAN No. 3
		/// dataEndProtocol = 7 Outside format  No. 1
		/// dataEndProtocol = 8 Outside format  No. 2
		/// dataEndProtocol = 9 Outside format  No. 3
		/// dataEndProtocol = 10 Outside format  other  No. 1
		/// dataEndProtocol = 11 Outside format  other No. 2
		/// dataEndProtocol = 12 Inside format
		/// </summary>
		public const int UPOS_ESCAN_DATAEND = 6003;
	
	}
}
