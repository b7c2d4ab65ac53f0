using System.Drawing;

namespace com.privato.upos.check.image
{
	/// <summary> How ScanImageConverter turns a scanned image into the image an application gets.
	/// </summary>
	public class ImageConfigStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary> Rotations</summary>
		public const int ROTATE_NONE = 0;
		public const int ROTATE_270 = 1;

		/// <summary> Dots darker than this (0 to 255) become black in a monochrome image</summary>
		private int m_iThreshold = 128;
		private int m_iRotate = ROTATE_NONE;
		/// <summary> JPEG quality</summary>
		private int m_iQuality = 75;
		/// <summary> Contrast in percent, 50 leaves the image as it is</summary>
		private int m_iContrast = 50;
		private bool m_bSharpness;
		private bool m_bTrim;
		/// <summary> Part of the scanned image that is kept (empty: all of it)</summary>
		private Rectangle m_objDefaultRect = Rectangle.Empty;

		public virtual int GetThreshold()
		{
			return m_iThreshold;
		}

		public virtual void SetThreshold(int iThreshold)
		{
			m_iThreshold = iThreshold;
		}

		public virtual int GetRotate()
		{
			return m_iRotate;
		}

		public virtual void SetRotate(int iRotate)
		{
			m_iRotate = iRotate;
		}

		public virtual int GetQuality()
		{
			return m_iQuality;
		}

		public virtual void SetQuality(int iQuality)
		{
			m_iQuality = iQuality;
		}

		public virtual int GetContrast()
		{
			return m_iContrast;
		}

		public virtual void SetContrast(int iContrast)
		{
			m_iContrast = iContrast;
		}

		public virtual bool GetSharpness()
		{
			return m_bSharpness;
		}

		public virtual void SetSharpness(bool bSharpness)
		{
			m_bSharpness = bSharpness;
		}

		public virtual bool GetTrim()
		{
			return m_bTrim;
		}

		public virtual void SetTrim(bool bTrim)
		{
			m_bTrim = bTrim;
		}

		public virtual Rectangle GetDefaultRect()
		{
			return m_objDefaultRect;
		}

		public virtual void SetDefaultRect(Rectangle objDefaultRect)
		{
			m_objDefaultRect = objDefaultRect;
		}
	}
}
