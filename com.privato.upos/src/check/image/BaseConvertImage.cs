/*
 * Takes an image configuration, then converts image data using a color value.
 */
namespace com.privato.upos.check.image
{

	public interface BaseConvertImage
	{
		void SetImageConfig(ImageConfigStruct objConfig);
		ImageData ExecuteConvert(ImageData objImage, int iColor);
	}
}
