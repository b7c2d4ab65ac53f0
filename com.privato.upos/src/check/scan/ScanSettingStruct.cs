using System.Drawing;

namespace com.privato.upos.check.scan
{
	/// <summary> What a scan asks of the scanner. Areas are in millimetres of the scanner's frame.
	/// </summary>
	public class ScanSettingStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary> Part of the scanner's frame that is read (empty: all of it)</summary>
		private Rectangle m_objReadArea = Rectangle.Empty;
		/// <summary> Areas the scanner blanks out (empty ones are not used)</summary>
		private Rectangle[] m_aobjFilterAreas;
		private bool m_bPreScan;
		/// <summary> Index the image is stored under in the device memory</summary>
		private int m_iID = 1;
		/// <summary> Threshold of the monochrome image, -128 to 127 around the middle</summary>
		private int m_iThreshold;
		private int m_iXResolution = 200;
		private int m_iYResolution = 200;
		/// <summary> Scan area: 1 check, 2 card</summary>
		private int m_iType = 1;
		/// <summary> Color: 1 monochrome, 2 gray scale</summary>
		private int m_iColor = 1;
		/// <summary> Format of the data: 1 gray, 2 binary (uncompressed), 3 compressed (TIFF), 4 JPEG</summary>
		private int m_iFormat = 3;
		/// <summary> Side: 1 front, 2 back</summary>
		private int m_iSide = 1;
		/// <summary> The scanner sharpens the image</summary>
		private bool m_bSharpness;

		public virtual Rectangle GetReadArea()
		{
			return m_objReadArea;
		}

		public virtual void SetReadArea(Rectangle objReadArea)
		{
			m_objReadArea = objReadArea;
		}

		public virtual Rectangle[] GetFilterAreas()
		{
			return m_aobjFilterAreas;
		}

		public virtual void SetFilterAreas(Rectangle[] aobjFilterAreas)
		{
			m_aobjFilterAreas = aobjFilterAreas;
		}

		public virtual bool GetPreScan()
		{
			return m_bPreScan;
		}

		public virtual void SetPreScan(bool bPreScan)
		{
			m_bPreScan = bPreScan;
		}

		public virtual int GetID()
		{
			return m_iID;
		}

		public virtual void SetID(int iID)
		{
			m_iID = iID;
		}

		public virtual int GetThreshold()
		{
			return m_iThreshold;
		}

		public virtual void SetThreshold(int iThreshold)
		{
			m_iThreshold = iThreshold;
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

		public virtual int GetType()
		{
			return m_iType;
		}

		public virtual void SetType(int iType)
		{
			m_iType = iType;
		}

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

		public virtual int GetSide()
		{
			return m_iSide;
		}

		public virtual void SetSide(int iSide)
		{
			m_iSide = iSide;
		}

		public virtual bool GetSharpness()
		{
			return m_bSharpness;
		}

		public virtual void SetSharpness(bool bSharpness)
		{
			m_bSharpness = bSharpness;
		}
	}
}
