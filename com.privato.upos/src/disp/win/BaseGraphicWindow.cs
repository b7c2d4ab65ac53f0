/*
 * Extends the display window with a bitmap setter, multibyte character width and an image check.
 */
namespace com.privato.upos.disp.win
{
	using image;

	public interface BaseGraphicWindow : BaseDisplayWindow
	{
		void SetBaseSetImage(BaseSetImage objSetIamge);
		void SetMultibyteCharWidth(int iWidth);
		bool IsDisplayImage(int iImageNumber);
	}
}
