/*
 * Encodes image data into an image data structure, with or without explicit X and Y resolutions.
 */
namespace com.privato.upos.check.image
{

	public interface BaseImageEncoder
	{
		ImageDataStruct Encode(ImageData objImage, int iXResolution, int iYResolution);
		ImageDataStruct Encode(ImageData objImage);
	}
}
