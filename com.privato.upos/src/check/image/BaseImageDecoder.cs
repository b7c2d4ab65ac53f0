/*
 * Decodes an image data structure into a System.Drawing Bitmap.
 */
namespace com.privato.upos.check.image
{
	using System.Drawing;

	public interface BaseImageDecoder
	{
		Bitmap Decode(ImageDataStruct objImage);
	}
}
