/*
 * Barcode contract that extends BaseCode with text, symbology and font settings.
 */
namespace com.privato.upos.pntr.barcode
{

	public interface Base1DCode : BaseCode
	{
		void SetText(int iText);
		void SetSymbologyType(int iSymbologyType);
		void SetFont(int iFont);
		int GetFontHeight(int iFontType);
	}
}
