/*
 * Takes a contrast configuration, then applies a contrast level to image data.
 */
namespace com.privato.upos.check.image
{

	public interface BaseContrastImage
	{
		void SetContrastConfig(ContrastConfigStruct objConfig);
		ImageData ExecuteContrast(ImageData objImage, int iContrast);
	}
}
