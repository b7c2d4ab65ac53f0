#region Using directives


#endregion

namespace com.privato.upos.pntr.barcode
{
	/// <summary>	Defines the interface for 1D and 2D Barcode.  </summary>
	public interface BaseCode
	{
		/// <summary>
		/// Width and height are kept within the maxima set by SetMaxWidth and SetMaxHeight.
		/// </summary>
		int GetHeight();
		void SetHeight(int iHeight);
		int GetWidth();
		void SetWidth(int iWidth);
		void SetMaxHeight(int iMaxHeight);
		void SetMaxWidth(int iMaxWidth);
		int GetLeftMargin();
		int GetRightMargin();
		/// <summary>
		/// Returns the command bytes for the given barcode data, using the size and margins set
		/// earlier.
		/// </summary>
		byte[] CreateBarCodeCommand(byte[] abyBarCodeData);
		void SetMinimumModuleSize(int iSize);
	}
}
