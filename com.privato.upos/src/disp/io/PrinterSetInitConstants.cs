using com.privato.upos.pntr.init;

namespace com.privato.upos.disp.io
{
	/// <summary>
	/// Settings that a display behind a printer gives the printer's initialization
	/// (BasePrinterInitialization.SetDeviceSetting).
	/// </summary>
	public class PrinterSetInitConstants
	{
		/// <summary>The memory switch of the entry.</summary>
		public const int IF_MEMORYSWITCH = PrinterInitializeConst.PTR_SET_ID_MEM_SW;
		/// <summary>The output buffer size of the entry.</summary>
		public const int IF_XMLOUTPUTBUFFERSIZE = PrinterInitializeConst.PTR_SET_ID_OUTPUT_BUFFER_SIZE;
	}
}
