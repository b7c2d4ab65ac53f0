using System.Drawing;

namespace com.privato.upos.check
{
	/// <summary> Settings of the check scanner service: from its configuration entry, from the
	/// device's functions and from DirectIO.
	/// </summary>
	public class CheckScannerConfigStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary> Sharpness done by the device (0) or by the service</summary>
		private int m_iSharpnessMode;
		private bool m_bSharpness;
		private bool m_bRotate;
		/// <summary> Where a scanned image is kept: 0 the service only, 2 the device memory too</summary>
		private int m_iDeviceStorageMode;
		/// <summary> Index the next image is stored under in the device memory (1 to 65534)</summary>
		private int m_iStorageIndex = 1;
		private bool m_bPreScanEnable;
		/// <summary> Dots kept beside the trimmed document</summary>
		private int m_iTrimMargin;
		/// <summary> 1: the device sends binary dots where it can</summary>
		private int m_iReadMode;
		/// <summary> Threshold of monochrome images and the border, -128 to 127</summary>
		private int m_iThreshold;
		/// <summary> Area to read and areas to blank out, in dots (empty: not set)</summary>
		private Rectangle m_objReadArea = Rectangle.Empty;
		private Rectangle[] m_aobjFilterAreas;
		/// <summary> Scan mode: 0 check, 1 card</summary>
		private int m_iActiveScanMode;
		/// <summary> Functions of the device: 1 check scanning, 2 card scanning, 4 device memory</summary>
		private int m_iSupportFunction;

		public virtual int GetSharpnessMode()
		{
			return m_iSharpnessMode;
		}

		public virtual void SetSharpnessMode(int iSharpnessMode)
		{
			m_iSharpnessMode = iSharpnessMode;
		}

		public virtual bool GetSharpness()
		{
			return m_bSharpness;
		}

		public virtual void SetSharpness(bool bSharpness)
		{
			m_bSharpness = bSharpness;
		}

		public virtual bool GetRotate()
		{
			return m_bRotate;
		}

		public virtual void SetRotate(bool bRotate)
		{
			m_bRotate = bRotate;
		}

		public virtual int GetDeviceStorageMode()
		{
			return m_iDeviceStorageMode;
		}

		public virtual void SetDeviceStorageMode(int iDeviceStorageMode)
		{
			m_iDeviceStorageMode = iDeviceStorageMode;
		}

		public virtual int GetStorageIndex()
		{
			return m_iStorageIndex;
		}

		public virtual void SetStorageIndex(int iStorageIndex)
		{
			m_iStorageIndex = iStorageIndex;
		}

		public virtual bool GetPreScanEnable()
		{
			return m_bPreScanEnable;
		}

		public virtual void SetPreScanEnable(bool bPreScanEnable)
		{
			m_bPreScanEnable = bPreScanEnable;
		}

		public virtual int GetTrimMargin()
		{
			return m_iTrimMargin;
		}

		public virtual void SetTrimMargin(int iTrimMargin)
		{
			m_iTrimMargin = iTrimMargin;
		}

		public virtual int GetReadMode()
		{
			return m_iReadMode;
		}

		public virtual void SetReadMode(int iReadMode)
		{
			m_iReadMode = iReadMode;
		}

		public virtual int GetThreshold()
		{
			return m_iThreshold;
		}

		public virtual void SetThreshold(int iThreshold)
		{
			m_iThreshold = iThreshold;
		}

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

		public virtual int GetActiveScanMode()
		{
			return m_iActiveScanMode;
		}

		public virtual void SetActiveScanMode(int iActiveScanMode)
		{
			m_iActiveScanMode = iActiveScanMode;
		}

		public virtual int GetSupportFunction()
		{
			return m_iSupportFunction;
		}

		public virtual void SetSupportFunction(int iSupportFunction)
		{
			m_iSupportFunction = iSupportFunction;
		}
	}
}
