using System.Drawing;

namespace com.privato.upos.check.image
{
	/// <summary> Turns scanned data into an image (ImageData) and an image into a file format,
	/// with the codec of each format.
	/// </summary>
	public class ImageCodec : CommonComponent
	{
		/// <summary> Codecs by format number: BMP (also the default), TIFF, JPEG</summary>
		protected CommonCodec[] m_aobjCodec = new CommonCodec[] { new CommonCodec(), new TiffCodec(), new JpegCodec() };

		/// <summary> Constructor</summary>
		/// <param name="objFactory">the factory of the image components</param>
		public ImageCodec(ImageComponentFactory objFactory) : base(objFactory)
		{
		}

		/// <summary> Codec of a format number; BMP for an unknown one</summary>
		public virtual CommonCodec GetCodec(int iFormat)
		{
			foreach (CommonCodec objCodec in m_aobjCodec)
			{
				if (objCodec.GetFormat() == iFormat)
				{
					return objCodec;
				}
			}
			return m_aobjCodec[0];
		}

		/// <summary> Encodes an image</summary>
		/// <param name="objImage">image</param>
		/// <param name="iFormat">format number (1 BMP, 2 TIFF, 3 JPEG)</param>
		public virtual ImageDataStruct Encode(ImageData objImage, int iFormat)
		{
			return GetCodec(iFormat).Encode(objImage);
		}

		/// <summary> Decodes scanned data: gray dots (a byte a dot), binary dots (uncompressed: a
		/// monochrome image a bit a dot, 1 black, each row filling whole bytes, the first dot in the high
		/// bit; a gray one a byte a dot), TIFF or JPEG.</summary>
		/// <exception cref="ImageException">the data is not a readable image</exception>
		public virtual ImageData Decode(ImageDataStruct objData)
		{
			int iWidth = objData.GetWidth();
			int iHeight = objData.GetHeight();
			byte[] abyData = objData.GetData();
			ImageData objImage;
			try
			{
				int iFormat = objData.GetFormat();
				if (iFormat == ImageDataStruct.FORMAT_BINARY && objData.GetColor() == ImageData.COLOR_MONO)
				{
					objImage = new ImageData(iWidth, iHeight, ImageData.COLOR_MONO);
					int iStride = (iWidth + 7) / 8;
					for (int iY = 0; iY < iHeight; iY++)
					{
						for (int iX = 0; iX < iWidth; iX++)
						{
							if ((abyData[iY * iStride + iX / 8] & (0x80 >> (iX % 8))) != 0)
							{
								objImage.GetData()[iY * iWidth + iX] = 0;
							}
						}
					}
				}
				else if (iFormat == ImageDataStruct.FORMAT_BINARY || iFormat == ImageDataStruct.FORMAT_GRAY)
				{
					objImage = new ImageData(iWidth, iHeight, objData.GetColor());
					System.Array.Copy(abyData, objImage.GetData(), iWidth * iHeight);
				}
				else
				{
					Bitmap objBitmap = GetCodec(iFormat).Decode(objData);
					objImage = CommonCodec.ToImageData(objBitmap, objData.GetColor());
				}
			}
			catch (System.Exception e)
			{
				throw new ImageException((int) Microsoft.PointOfService.ErrorCode.Failure, "The image data cannot be read.", e);
			}
			objImage.SetXResolution(objData.GetXResolution());
			objImage.SetYResolution(objData.GetYResolution());
			return objImage;
		}
	}
}
