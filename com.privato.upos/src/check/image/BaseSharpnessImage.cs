/*
 * Takes a sharpness configuration, then sharpens image data using a color value.
 */
namespace com.privato.upos.check.image
{

	public interface BaseSharpnessImage
	{
		void SetSharpnessConfig(SharpnessConfigStruct objConfig);
		ImageData ExecuteShapness(ImageData objImage, int iColor);
	}
}
