/*
 * Builds barcode printer commands: it reports alignment, rotation and text capabilities, takes
 * size, limit, font and margin settings, and then creates a command struct.
 */
namespace com.privato.upos.pntr.barcode
{

	public interface BaseBarCodeCommandCreator
	{
		int GetCapAlignment();
		int GetCapRotateMode();
		int GetCapText();
		void SetAlignment(int iAlignment);
		void SetHeight(int iHeight);
		void SetWidth(int iWidth);
		void SetMaxHeight(int iMaxHeight);
		void SetMaxWidth(int iMaxWidth);
		void SetRotateMode(int iRotateMode);
		void SetText(int iText);
		void SetFont(int iFont);
		void SetWithMargin(bool bMargin);
		void SetFontHeight(int iFontHeight);
		/// <summary>
		/// Takes a symbology type and raw barcode bytes, and can include a rotate command.
		/// </summary>
		BarCodeCommandStruct CreateBarCodeCommand(int iSymbologyType, byte[] abyBarCodeData, bool bWithRotateCommand);
		void SetMinimumModuleSize(int iSize);


	}
}
