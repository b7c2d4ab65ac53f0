namespace com.privato.upos.pntr.barcode
{
	/// <summary>	Defines the interface that returns the barcode command array. Each
	/// barcode is derived from the class which interface is Base1DCode or
	/// Base2DCode.
	/// <para>Tabsize = 4</para>
	/// </summary>
	public interface BaseBarCodeCommandCreator
	{
		/// <summary>
		/// The capability getters tell which alignment, rotation and text options the device
		/// supports.
		/// </summary>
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
		/// <summary>
		/// Controls whether left and right margins are counted in the barcode width.
		/// </summary>
		void SetWithMargin(bool bMargin);
		void SetFontHeight(int iFontHeight); 

		/// <summary>
		/// Builds the full barcode command; bWithRotateCommand adds the rotation command when it is
		/// true.
		/// </summary>
		BarCodeCommandStruct CreateBarCodeCommand(int iSymbologyType, byte[] abyBarCodeData, bool bWithRotateCommand);
		/// <summary>
		/// Sets the smallest module size allowed for the barcode.
		/// </summary>
		void SetMinimumModuleSize(int iSize);
	}
}
