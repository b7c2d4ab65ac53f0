namespace com.privato.upos.pntr.barcode
{
	/// <summary>	Defines the interface for 1D Barcode.  </summary>
	public interface Base1DCode: BaseCode
	{
		/// <summary>
		/// Sets where the human-readable text is printed with the barcode.
		/// </summary>
		void SetText(int iText);
		void SetSymbologyType(int iSymbologyType);
		void SetFont(int iFont);
		/// <summary>
		/// Height of the text font, so it can be added to the total barcode height.
		/// </summary>
		int GetFontHeight(int iFontType);
	}
}
