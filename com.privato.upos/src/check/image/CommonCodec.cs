using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace com.privato.upos.check.image
{
	/// <summary> Encodes images into and decodes them from an image file format through
	/// System.Drawing; itself the BMP codec, and the base of TiffCodec and JpegCodec.
	/// </summary>
	public class CommonCodec : BaseImageEncoder, BaseImageDecoder
	{
		/// <summary> MIME type of the format</summary>
		protected string m_strFormatString;

		/// <summary> Format number (ScanImageConverter formats: 1 BMP, 2 TIFF, 3 JPEG)</summary>
		protected int m_iFormat;

		/// <summary> Whether the encoder of a MIME type takes 1 and 8 bit indexed bitmaps</summary>
		private static Hashtable g_mapIndexed = new Hashtable();

		/// <summary> Constructor</summary>
		public CommonCodec()
		{
			m_strFormatString = "image/bmp";
			m_iFormat = 1;
		}

		/// <summary> Format number</summary>
		public virtual int GetFormat()
		{
			return m_iFormat;
		}

		/// <summary> Encodes an image at its own resolution</summary>
		public virtual ImageDataStruct Encode(ImageData objImage)
		{
			return Encode(objImage, objImage.GetXResolution(), objImage.GetYResolution());
		}

		/// <summary> Encodes an image</summary>
		/// <param name="objImage">image</param>
		/// <param name="iXResolution">horizontal resolution in dots per inch</param>
		/// <param name="iYResolution">vertical resolution in dots per inch</param>
		/// <returns>the encoded image</returns>
		public virtual ImageDataStruct Encode(ImageData objImage, int iXResolution, int iYResolution)
		{
			Bitmap objRendered = CreateBitmap(objImage, TakesIndexed(m_strFormatString));
			objRendered.SetResolution(iXResolution, iYResolution);
			ImageDataStruct objData = new ImageDataStruct();
			objData.SetData(EncodeImage(objImage, objRendered, CreateEncodeParam(objImage)));
			objData.SetFormat(m_iFormat);
			objData.SetColor(objImage.GetColor());
			objData.SetWidth(objImage.GetWidth());
			objData.SetHeight(objImage.GetHeight());
			objData.SetXResolution(iXResolution);
			objData.SetYResolution(iYResolution);
			return objData;
		}

		/// <summary> Decodes an image file</summary>
		public virtual Bitmap Decode(ImageDataStruct objImage)
		{
			return DecodeImage(objImage);
		}

		/// <summary> Writes a bitmap in the format</summary>
		/// <returns>the file bytes</returns>
		protected virtual byte[] EncodeImage(ImageData objImage, Bitmap objRendered, EncoderParameters objEncode)
		{
			MemoryStream objStream = new MemoryStream();
			objRendered.Save(objStream, GetEncoder(m_strFormatString), objEncode);
			return objStream.ToArray();
		}

		/// <summary> Encoder parameters of the format (none)</summary>
		protected virtual EncoderParameters CreateEncodeParam(ImageData objImage)
		{
			return null;
		}

		/// <summary> Reads an image file; a monochrome image becomes a 1 bit bitmap whose color 0 is
		/// white and color 1 black.</summary>
		protected virtual Bitmap DecodeImage(ImageDataStruct objImage)
		{
			Bitmap objBitmap = new Bitmap(new MemoryStream(objImage.GetData()));
			if (objImage.GetColor() == ImageData.COLOR_MONO && objBitmap.PixelFormat != PixelFormat.Format1bppIndexed)
			{
				objBitmap = CreateBitmap(ToImageData(objBitmap, ImageData.COLOR_MONO), true);
			}
			return objBitmap;
		}

		/// <summary> Encoder of a MIME type</summary>
		protected static ImageCodecInfo GetEncoder(string strMimeType)
		{
			foreach (ImageCodecInfo objInfo in ImageCodecInfo.GetImageEncoders())
			{
				if (objInfo.MimeType.Equals(strMimeType))
				{
					return objInfo;
				}
			}
			throw new ImageException((int) Microsoft.PointOfService.ErrorCode.Failure, "No encoder of " + strMimeType);
		}

		/// <summary> Whether the encoder of a MIME type writes indexed bitmaps (the TIFF encoder of
		/// libgdiplus takes only RGB ones); tried once with a 1 dot image.</summary>
		protected static bool TakesIndexed(string strMimeType)
		{
			lock (g_mapIndexed)
			{
				bool bTakes;
				if (!g_mapIndexed.ContainsKey(strMimeType))
				{
					try
					{
						new Bitmap(1, 1, PixelFormat.Format1bppIndexed).Save(new MemoryStream(), GetEncoder(strMimeType), null);
						bTakes = true;
					}
					catch (Exception)
					{
						bTakes = false;
					}
					g_mapIndexed[strMimeType] = bTakes;
				}
				return (bool)g_mapIndexed[strMimeType];
			}
		}

		/// <summary> Bitmap of an image: indexed (1 bit for monochrome, 8 bit gray) or 24 bit RGB</summary>
		public static Bitmap CreateBitmap(ImageData objImage, bool bIndexed)
		{
			int iWidth = objImage.GetWidth();
			int iHeight = objImage.GetHeight();
			bool bMono = objImage.GetColor() == ImageData.COLOR_MONO;
			PixelFormat iFormat = !bIndexed ? PixelFormat.Format24bppRgb
				: bMono ? PixelFormat.Format1bppIndexed : PixelFormat.Format8bppIndexed;
			Bitmap objBitmap = new Bitmap(iWidth, iHeight, iFormat);
			if (bIndexed)
			{
				ColorPalette objPalette = objBitmap.Palette;
				for (int i = 0; i < objPalette.Entries.Length; i++)
				{
					int iLevel = bMono ? 255 - 255 * i : i;
					objPalette.Entries[i] = Color.FromArgb(iLevel, iLevel, iLevel);
				}
				objBitmap.Palette = objPalette;
			}
			BitmapData objLock = objBitmap.LockBits(new Rectangle(0, 0, iWidth, iHeight), ImageLockMode.WriteOnly, iFormat);
			byte[] abyRows = new byte[objLock.Stride * iHeight];
			byte[] abyDots = objImage.GetData();
			for (int iY = 0; iY < iHeight; iY++)
			{
				for (int iX = 0; iX < iWidth; iX++)
				{
					byte byDot = abyDots[iY * iWidth + iX];
					int iRow = iY * objLock.Stride;
					if (iFormat == PixelFormat.Format1bppIndexed)
					{
						if (byDot < 128)
						{
							abyRows[iRow + iX / 8] |= (byte) (0x80 >> (iX % 8));
						}
					}
					else if (iFormat == PixelFormat.Format8bppIndexed)
					{
						abyRows[iRow + iX] = byDot;
					}
					else
					{
						abyRows[iRow + iX * 3] = abyRows[iRow + iX * 3 + 1] = abyRows[iRow + iX * 3 + 2] = byDot;
					}
				}
			}
			Marshal.Copy(abyRows, 0, objLock.Scan0, abyRows.Length);
			objBitmap.UnlockBits(objLock);
			return objBitmap;
		}

		/// <summary> Image of a bitmap: the brightness of each dot; a monochrome image makes dots
		/// darker than half black and the others white.</summary>
		public static ImageData ToImageData(Bitmap objSource, int iColor)
		{
			int iWidth = objSource.Width;
			int iHeight = objSource.Height;
			Bitmap objBitmap = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
			using (Graphics objGraphics = Graphics.FromImage(objBitmap))
			{
				objGraphics.DrawImage(objSource, 0, 0, iWidth, iHeight);
			}
			BitmapData objLock = objBitmap.LockBits(new Rectangle(0, 0, iWidth, iHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] abyRows = new byte[objLock.Stride * iHeight];
			Marshal.Copy(objLock.Scan0, abyRows, 0, abyRows.Length);
			objBitmap.UnlockBits(objLock);
			ImageData objImage = new ImageData(iWidth, iHeight, iColor);
			byte[] abyDots = objImage.GetData();
			for (int iY = 0; iY < iHeight; iY++)
			{
				for (int iX = 0; iX < iWidth; iX++)
				{
					int i = iY * objLock.Stride + iX * 4;
					int iLevel = (abyRows[i] * 114 + abyRows[i + 1] * 587 + abyRows[i + 2] * 299 + 500) / 1000;
					if (iColor == ImageData.COLOR_MONO)
					{
						iLevel = iLevel < 128 ? 0 : 255;
					}
					abyDots[iY * iWidth + iX] = (byte) iLevel;
				}
			}
			objImage.SetXResolution((int) Math.Round(objSource.HorizontalResolution));
			objImage.SetYResolution((int) Math.Round(objSource.VerticalResolution));
			return objImage;
		}
	}
}
