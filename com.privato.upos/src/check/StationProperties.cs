/*
 * Holds one scan station's capability and setting values as plain fields, each with a getter and a
 * setter that store and return the value without checks. CheckScannerProperties forwards its
 * station-bound properties to an instance of this class. The instance last passed to its
 * SetStationProperties therefore supplies them, and the values stay with the instance across a
 * reset of CheckScannerProperties.
 */
namespace com.privato.upos.check
{
	/// <summary> The check scanner properties that belong to a scan station (check or card): what
	/// it can capture and how it captures the next image.
	/// </summary>
	public class StationProperties
	{
		private bool m_bCapAutoSize;
		private int m_iCapColor;
		private bool m_bCapConcurrentMICR;
		private int m_iCapImageFormat;
		private bool m_bCapValidationDevice;
		private bool m_bCapAutoContrast;
		private bool m_bCapContrast;
		/// <summary>
		/// Color, image format, quality and contrast start at 0. When they are set, they are not
		/// compared with the matching capability fields or with the quality list.
		/// </summary>
		private int m_iColor;
		private bool m_bConcurrentMICR;
		private int m_iImageFormat;
		private int m_iQuality;
		/// <summary>
		/// Starts as an empty array, not null, so GetQualityList returns a usable array before
		/// SetQualityList is called. SetQualityList keeps the array it is given, by reference, and
		/// also accepts null.
		/// </summary>
		private int[] m_aiQualityList = new int[0];
		private int m_iContrast;

		public virtual bool GetCapAutoSize()
		{
			return m_bCapAutoSize;
		}

		public virtual void SetCapAutoSize(bool bCapAutoSize)
		{
			m_bCapAutoSize = bCapAutoSize;
		}

		public virtual int GetCapColor()
		{
			return m_iCapColor;
		}

		public virtual void SetCapColor(int iCapColor)
		{
			m_iCapColor = iCapColor;
		}

		public virtual bool GetCapConcurrentMICR()
		{
			return m_bCapConcurrentMICR;
		}

		public virtual void SetCapConcurrentMICR(bool bCapConcurrentMICR)
		{
			m_bCapConcurrentMICR = bCapConcurrentMICR;
		}

		public virtual int GetCapImageFormat()
		{
			return m_iCapImageFormat;
		}

		public virtual void SetCapImageFormat(int iCapImageFormat)
		{
			m_iCapImageFormat = iCapImageFormat;
		}

		public virtual bool GetCapValidationDevice()
		{
			return m_bCapValidationDevice;
		}

		public virtual void SetCapValidationDevice(bool bCapValidationDevice)
		{
			m_bCapValidationDevice = bCapValidationDevice;
		}

		public virtual bool GetCapAutoContrast()
		{
			return m_bCapAutoContrast;
		}

		public virtual void SetCapAutoContrast(bool bCapAutoContrast)
		{
			m_bCapAutoContrast = bCapAutoContrast;
		}

		public virtual bool GetCapContrast()
		{
			return m_bCapContrast;
		}

		public virtual void SetCapContrast(bool bCapContrast)
		{
			m_bCapContrast = bCapContrast;
		}

		public virtual int GetColor()
		{
			return m_iColor;
		}

		public virtual void SetColor(int iColor)
		{
			m_iColor = iColor;
		}

		public virtual bool GetConcurrentMICR()
		{
			return m_bConcurrentMICR;
		}

		public virtual void SetConcurrentMICR(bool bConcurrentMICR)
		{
			m_bConcurrentMICR = bConcurrentMICR;
		}

		public virtual int GetImageFormat()
		{
			return m_iImageFormat;
		}

		public virtual void SetImageFormat(int iImageFormat)
		{
			m_iImageFormat = iImageFormat;
		}

		public virtual int GetQuality()
		{
			return m_iQuality;
		}

		public virtual void SetQuality(int iQuality)
		{
			m_iQuality = iQuality;
		}

		/// <summary>
		/// Returns the stored array itself, not a copy; changing its elements changes this
		/// station's list.
		/// </summary>
		public virtual int[] GetQualityList()
		{
			return m_aiQualityList;
		}

		public virtual void SetQualityList(int[] aiQualityList)
		{
			m_aiQualityList = aiQualityList;
		}

		public virtual int GetContrast()
		{
			return m_iContrast;
		}

		public virtual void SetContrast(int iContrast)
		{
			m_iContrast = iContrast;
		}
	}
}
