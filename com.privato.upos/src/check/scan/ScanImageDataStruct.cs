/*
 * Holds one scanned image: its color, format, size in dots, resolutions and data bytes, each
 * stored by a setter without checks. CommonPacketAnalyzer sets the color, format and resolutions
 * from the file information block, and the width and height from the size information block. It
 * sets the data once the scan completes, and ScanCompleteEvent then carries the image to
 * listeners.
 */
namespace com.privato.upos.check.scan
{
	/// <summary> An image the scanner sent: color (1 monochrome, 2 gray scale), format (1 gray dots,
	/// 2 binary (uncompressed) dots, 3 compressed (TIFF), 4 JPEG), size in dots, resolution and data.
	/// </summary>
	public class ScanImageDataStruct : com.privato.uposcommon.util.CommonStruct
	{
		private int m_iColor;
		private int m_iFormat;
		private int m_iWidth;
		private int m_iHeight;
		private int m_iXResolution;
		private int m_iYResolution;
		/// <summary>
		/// Null until the last data block arrives and the bytes received match the count the file
		/// information announced.
		/// </summary>
		private byte[] m_abyData;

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

		public virtual byte[] GetData()
		{
			return m_abyData;
		}

		/// <summary>
		/// Keeps the array itself, not a copy, so later changes to that array show here.
		/// </summary>
		public virtual void SetData(byte[] abyData)
		{
			m_abyData = abyData;
		}
	}
}
