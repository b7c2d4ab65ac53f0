namespace com.privato.upos.check.image
{
	/// <summary> Encoded image: what the scanner sends (format 0 gray dots, 1 binary (uncompressed)
	/// dots, 2 TIFF, 3 JPEG) or what a codec made (the codec's format: 1 BMP, 2 TIFF, 3 JPEG).
	/// </summary>
	public class ImageDataStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary> Formats of scanned data</summary>
		public const int FORMAT_GRAY = 0;
		public const int FORMAT_BINARY = 1;

		private int m_iColor = ImageData.COLOR_MONO;
		private int m_iFormat;
		private byte[] m_abyData;
		private int m_iWidth;
		private int m_iHeight;
		private int m_iXResolution = 200;
		private int m_iYResolution = 200;

		public virtual int GetColor()
		{
			return m_iColor;
		}

		public virtual void SetColor(int iColor)
		{
			m_iColor = iColor;
		}

		public virtual int GetFormat()
		{
			return m_iFormat;
		}

		public virtual void SetFormat(int iFormat)
		{
			m_iFormat = iFormat;
		}

		public virtual byte[] GetData()
		{
			return m_abyData;
		}

		public virtual void SetData(byte[] abyData)
		{
			m_abyData = abyData;
		}

		public virtual int GetWidth()
		{
			return m_iWidth;
		}

		public virtual void SetWidth(int iWidth)
		{
			m_iWidth = iWidth;
		}

		public virtual int GetHeight()
		{
			return m_iHeight;
		}

		public virtual void SetHeight(int iHeight)
		{
			m_iHeight = iHeight;
		}

		public virtual int GetXResolution()
		{
			return m_iXResolution;
		}

		public virtual void SetXResolution(int iXResolution)
		{
			m_iXResolution = iXResolution;
		}

		public virtual int GetYResolution()
		{
			return m_iYResolution;
		}

		public virtual void SetYResolution(int iYResolution)
		{
			m_iYResolution = iYResolution;
		}
	}
}
