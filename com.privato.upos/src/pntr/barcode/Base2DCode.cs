/*
 * Extends BaseCode with queries for the top and bottom margins.
 */
namespace com.privato.upos.pntr.barcode
{

	public interface Base2DCode : BaseCode
	{
		int GetTopMargin();
		int GetBottomMargin();
	}
}
