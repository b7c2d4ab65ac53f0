/*
 * Shared barcode contract: height, width, limits, margins, minimum module size, and command
 * creation from raw barcode bytes.
 */
namespace com.privato.upos.pntr.barcode
{

	public interface BaseCode
	{
		int GetHeight();
		void SetHeight(int iHeight);
		int GetWidth();
		void SetWidth(int iWidth);
		void SetMaxHeight(int iMaxHeight);
		void SetMaxWidth(int iMaxWidth);
		int GetLeftMargin();
		int GetRightMargin();
		byte[] CreateBarCodeCommand(byte[] abyBarCodeData);
		void SetMinimumModuleSize(int iSize);
	}
}
