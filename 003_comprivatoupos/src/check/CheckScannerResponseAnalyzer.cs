using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;

namespace com.privato.upos.check
{
	/// <summary> Response analyzer of a printer with a check scanner: besides what the printer
	/// analyzer does, it hands every 37h block (the scanner's packets and answers) to the listeners
	/// as a PrinterResponseEvent of type PTR_INPUT_RES_37H_HEAD with the block's bytes.
	/// </summary>
	public class CheckScannerResponseAnalyzer : PrinterResponseAnalyzer
	{
		protected override void AnalyzeResponse(byte[] abyResponse)
		{
			base.AnalyzeResponse(abyResponse);
			if (abyResponse.Length > 0 && abyResponse[0] == 0x37)
			{
				FireResponseEvent(new PrinterResponseEvent(PrinterResponseConst.PTR_INPUT_RES_37H_HEAD, 0, 0, abyResponse, m_iPowerCounter));
			}
		}
	}
}
