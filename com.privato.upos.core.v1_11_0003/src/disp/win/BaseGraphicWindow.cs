# region Using directives

using com.privato.upos.disp.image;

# endregion

namespace com.privato.upos.disp.win
{
	/// <summary>
	///  Interface of graphic display window.
	///  <para>TabSize=4</para>
	/// </summary>
	public interface BaseGraphicWindow: BaseDisplayWindow
	{
		/// <summary>
		/// Sets the image helper used for bitmap output; it is needed before images are displayed.
		/// </summary>
		void SetBaseSetImage(BaseSetImage objSetIamge);
		void SetMultibyteCharWidth(int iWidth);
		/// <summary>
		/// Reports whether the given image number can be displayed.
		/// </summary>
		bool IsDisplayImage(int iImageNumber);
	}
}
