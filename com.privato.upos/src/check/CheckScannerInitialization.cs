using System.Text;
using Microsoft.PointOfService;
using com.privato.upos.pntr.init;

namespace com.privato.upos.check
{
	/// <summary> Initialization of a printer with a check scanner: the printer's, and the scanner's
	/// functions, which the scanner tells on the request FS ( S 01 00 '0' as the 37h block "7tI"
	/// slip functions "," other functions NUL (decimal; slip 16 check scanning, 32 card scanning;
	/// other 1 device memory, 4 sharpness, 8 binary transfer).
	/// </summary>
	public class CheckScannerInitialization : CommonPrinterInitialization
	{
		/// <summary> Request of the scanner's functions</summary>
		private static readonly byte[] FUNCTION_REQUEST = new byte[] { 0x1C, 0x28, 0x53, 0x01, 0x00, 0x30 };

		/// <summary> Asks the printer's and then the scanner's functions</summary>
		/// <exception cref="PosControlException">An answer is missing or cannot be read (Failure).</exception>
		protected override void CheckPrinterFunction()
		{
			base.CheckPrinterFunction();
			lock (m_lockResponse)
			{
				SetWaitResponceMode(PrinterResponseConst.PTR_INPUT_RES_37H_HEAD);
				try
				{
					OutputData(FUNCTION_REQUEST, true);
					WaitResponse(PrinterResponseConst.PTR_INPUT_RES_37H_HEAD, m_lTimeout);
				}
				finally
				{
					ResetWaitResponceMode();
				}
				byte[] abyData = m_abyResponseData;
				string[] astrValues = (abyData == null || abyData.Length < 4 || abyData[1] != 0x74 || abyData[2] != 'I') ? new string[0]
					: Encoding.ASCII.GetString(abyData, 3, abyData.Length - 4).Split(',');
				if (astrValues.Length != 2 || !int.TryParse(astrValues[0], out m_iSlipFunction)
					|| !int.TryParse(astrValues[1], out m_iOtherFunction))
				{
					throw new PosControlException("No response from the device.", ErrorCode.Failure);
				}
			}
		}
	}
}
