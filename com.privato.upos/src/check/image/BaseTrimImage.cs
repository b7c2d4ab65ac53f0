/*
 * Takes a trim configuration, then trims the given image data, returning nothing.
 */
namespace com.privato.upos.check.image
{

	public interface BaseTrimImage
	{
		void SetTrimConfig(TrimConfigStruct objConfig);
		void ExecuteTrim(ImageData objImage);
	}
}
