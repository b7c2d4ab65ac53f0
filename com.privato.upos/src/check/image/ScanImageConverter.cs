using System.Drawing;
using System.IO;
using com.privato.uposcommon;

namespace com.privato.upos.check.image
{
	/// <summary> Turns a scanned image into the image the application gets: the part the default
	/// rectangle keeps, trimmed to the document, sharpened, with its contrast, rotated and in the
	/// color and file format asked for; it keeps that image for the crop areas.
	/// </summary>
	public class ScanImageConverter
	{
		/// <summary> Error code of an illegal parameter</summary>
		private const int ILLEGAL_PARAMETER = 1004;

		protected ImageComponentFactory m_objFactory;
		protected int m_iColor = ImageData.COLOR_MONO;
		/// <summary> File format: 0 default (BMP), 1 BMP, 2 TIFF, 3 JPEG</summary>
		protected int m_iFormat;
		protected int m_iXResolution = 200;
		protected int m_iYResolution = 200;
		protected ImageConfigStruct m_objImageConfig = new ImageConfigStruct();
		protected SharpnessConfigStruct m_objSharpnessConfig = new SharpnessConfigStruct();
		protected TrimConfigStruct m_objTrimConfig = new TrimConfigStruct();
		protected ContrastConfigStruct m_objContrastConfig = new ContrastConfigStruct();

		/// <summary> The converted image and its file</summary>
		protected ImageData m_objImage;
		protected byte[] m_abyImageData;

		/// <summary> Creates the image components</summary>
		public virtual void InitializeInstance()
		{
			m_objFactory = new ImageComponentFactory();
		}

		/// <summary> Color of the result (ImageData.COLOR_*)</summary>
		/// <exception cref="IllegalParameterException">neither monochrome nor gray scale</exception>
		public virtual void SetColor(int iColor)
		{
			if (iColor != ImageData.COLOR_MONO && iColor != ImageData.COLOR_GRAY)
			{
				throw new IllegalParameterException(ILLEGAL_PARAMETER, "color");
			}
			m_iColor = iColor;
		}

		public virtual void SetFormat(int iFormat)
		{
			m_iFormat = iFormat;
		}

		public virtual void SetXResolution(int iXResolution)
		{
			m_iXResolution = iXResolution;
		}

		public virtual void SetYResolution(int iYResolution)
		{
			m_iYResolution = iYResolution;
		}

		public virtual void SetImageConfig(ImageConfigStruct objConfig)
		{
			m_objImageConfig = (ImageConfigStruct) Check(objConfig);
		}

		public virtual void SetSharpnessConfig(SharpnessConfigStruct objConfig)
		{
			m_objSharpnessConfig = (SharpnessConfigStruct) Check(objConfig);
		}

		public virtual void SetTrimConfig(TrimConfigStruct objConfig)
		{
			m_objTrimConfig = (TrimConfigStruct) Check(objConfig);
		}

		public virtual void SetContrastConfig(ContrastConfigStruct objConfig)
		{
			m_objContrastConfig = (ContrastConfigStruct) Check(objConfig);
		}

		/// <summary> Converts a scanned image</summary>
		/// <exception cref="ImageException">the scanned data is not a readable image</exception>
		public virtual void ConvertImage(ImageDataStruct objScan)
		{
			ImageData objImage = m_objFactory.CreateImageCodec().Decode(objScan);
			Rectangle objDefault = m_objImageConfig.GetDefaultRect();
			if (!objDefault.IsEmpty)
			{
				objImage = objImage.Crop(objDefault) ?? objImage;
			}
			if (m_objImageConfig.GetTrim())
			{
				BaseTrimImage objTrim = m_objFactory.CreateTrim(m_objTrimConfig);
				objTrim.SetTrimConfig(m_objTrimConfig);
				objTrim.ExecuteTrim(objImage);
			}
			if (m_objImageConfig.GetSharpness())
			{
				BaseSharpnessImage objSharpness = m_objFactory.CreateSharpness(m_objSharpnessConfig);
				objSharpness.SetSharpnessConfig(m_objSharpnessConfig);
				objImage = objSharpness.ExecuteShapness(objImage, m_iColor);
			}
			BaseContrastImage objContrast = m_objFactory.CreateContrast(m_objContrastConfig);
			objContrast.SetContrastConfig(m_objContrastConfig);
			objImage = objContrast.ExecuteContrast(objImage, m_objImageConfig.GetContrast());
			BaseConvertImage objConvert = m_objFactory.CreateConvert(m_objImageConfig);
			objConvert.SetImageConfig(m_objImageConfig);
			objImage = objConvert.ExecuteConvert(objImage, m_iColor);
			objImage.SetXResolution(m_iXResolution);
			objImage.SetYResolution(m_iYResolution);
			objImage.SetCompressQuality(m_objImageConfig.GetQuality());
			m_objImage = objImage;
			m_abyImageData = m_objFactory.CreateImageCodec().Encode(objImage, m_iFormat).GetData();
		}

		/// <summary> Takes an image file in place of the converted image (a stored image read again)</summary>
		/// <exception cref="IllegalParameterException">no data</exception>
		public virtual void UpdateImageDataBytes(byte[] abyImageData)
		{
			if (abyImageData == null || abyImageData.Length == 0)
			{
				throw new IllegalParameterException(ILLEGAL_PARAMETER, "abyImageData");
			}
			m_objImage = CommonCodec.ToImageData(new Bitmap(new MemoryStream(abyImageData)), m_iColor);
			m_abyImageData = abyImageData;
		}

		/// <summary> Width of the converted image in dots (0 without one)</summary>
		public virtual int GetImageWidth()
		{
			return m_objImage == null ? 0 : m_objImage.GetWidth();
		}

		public virtual int GetImageHeight()
		{
			return m_objImage == null ? 0 : m_objImage.GetHeight();
		}

		/// <summary> File of the converted image (null without one)</summary>
		public virtual byte[] GetImageDataBytes()
		{
			return m_abyImageData;
		}

		/// <summary> File of a part of the converted image</summary>
		/// <param name="objArea">the part in dots</param>
		/// <returns>the file, or null when the part is empty or outside the image</returns>
		public virtual byte[] GetImageDataBytes(Rectangle objArea)
		{
			ImageData objPart = (m_objImage == null || objArea.IsEmpty) ? null : m_objImage.Crop(objArea);
			if (objPart == null)
			{
				return null;
			}
			return m_objFactory.CreateImageCodec().Encode(objPart, m_iFormat).GetData();
		}

		/// <summary> A configuration that is not null</summary>
		private static object Check(object objConfig)
		{
			if (objConfig == null)
			{
				throw new IllegalParameterException(ILLEGAL_PARAMETER, "objConfig");
			}
			return objConfig;
		}
	}
}
