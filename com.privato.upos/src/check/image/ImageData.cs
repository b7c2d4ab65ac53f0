using System;
using System.Drawing;

namespace com.privato.upos.check.image
{
	/// <summary> Image in memory that the image components work on: one byte a dot, 0 black to 255
	/// white, row by row from the top left.
	/// </summary>
	public class ImageData
	{
		/// <summary> Color of the dots: 1 monochrome (only 0 and 255), 2 gray scale</summary>
		public const int COLOR_MONO = 1;
		public const int COLOR_GRAY = 2;

		protected int m_iWidth;
		protected int m_iHeight;
		protected int m_iColor = COLOR_GRAY;
		protected byte[] m_abyData = new byte[0];
		protected int m_iXResolution = 200;
		protected int m_iYResolution = 200;

		/// <summary> JPEG quality (0 to 100) that the image is encoded with</summary>
		protected int m_iCompressQuality = 75;

		/// <summary> Constructor</summary>
		public ImageData()
		{
		}

		/// <summary> Constructor of a white image</summary>
		/// <param name="iWidth">width in dots</param>
		/// <param name="iHeight">height in dots</param>
		/// <param name="iColor">color of the dots</param>
		public ImageData(int iWidth, int iHeight, int iColor)
		{
			m_iWidth = iWidth;
			m_iHeight = iHeight;
			m_iColor = iColor;
			m_abyData = new byte[iWidth * iHeight];
			for (int i = 0; i < m_abyData.Length; i++)
			{
				m_abyData[i] = 255;
			}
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

		public virtual int GetColor()
		{
			return m_iColor;
		}

		public virtual void SetColor(int iColor)
		{
			m_iColor = iColor;
		}

		/// <summary> The dots (width x height bytes)</summary>
		public virtual byte[] GetData()
		{
			return m_abyData;
		}

		public virtual void SetData(byte[] abyData)
		{
			m_abyData = abyData;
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

		public virtual int GetCompressQuality()
		{
			return m_iCompressQuality;
		}

		public virtual void SetCompressQuality(int iCompressQuality)
		{
			m_iCompressQuality = iCompressQuality;
		}

		/// <summary> Dot at x, y; a position outside the image takes the nearest dot of the edge</summary>
		public virtual int GetDot(int iX, int iY)
		{
			iX = Math.Max(0, Math.Min(m_iWidth - 1, iX));
			iY = Math.Max(0, Math.Min(m_iHeight - 1, iY));
			return m_abyData[iY * m_iWidth + iX];
		}

		/// <summary> A new image of the dots in a rectangle, which is first cut to the image</summary>
		/// <param name="objRect">rectangle in dots</param>
		/// <returns>the part of the image, or null when the rectangle does not touch the image</returns>
		public virtual ImageData Crop(Rectangle objRect)
		{
			objRect.Intersect(new Rectangle(0, 0, m_iWidth, m_iHeight));
			if (objRect.Width <= 0 || objRect.Height <= 0)
			{
				return null;
			}
			ImageData objImage = (ImageData) MemberwiseClone();
			objImage.m_iWidth = objRect.Width;
			objImage.m_iHeight = objRect.Height;
			objImage.m_abyData = new byte[objRect.Width * objRect.Height];
			for (int iY = 0; iY < objRect.Height; iY++)
			{
				Array.Copy(m_abyData, (objRect.Y + iY) * m_iWidth + objRect.X,
					objImage.m_abyData, iY * objRect.Width, objRect.Width);
			}
			return objImage;
		}
	}
}
