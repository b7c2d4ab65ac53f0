namespace com.privato.upos.pntr.barcode
{
	/// <summary>Defines the interface for 2D Barcode.  </summary>
	public interface Base2DCode: BaseCode
	{
		/// <summary>
		/// Top and bottom margins of a 2D code, around its printed height.
		/// </summary>
		int GetTopMargin();

		int GetBottomMargin();
	}
}
