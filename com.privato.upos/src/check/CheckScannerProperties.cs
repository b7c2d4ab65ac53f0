/*
 * Keeps the check scanner's UnifiedPOS property values for the service as plain fields, each with
 * a getter and often a setter that store and return a value without range checks. The properties
 * tied to a scan station (auto size, color, concurrent MICR, image format, validation device,
 * contrast, quality) are not held here. They are forwarded to whichever StationProperties object
 * SetStationProperties last received. Reset restores only this class's own fields to their values
 * after Open. It leaves the station object untouched, so station settings survive a reset.
 * CapAutoGenerateFileID and CapAutoGenerateImageTagData have no setter here, so they are always
 * false.
 */
namespace com.privato.upos.check
{
	/// <summary> The UnifiedPOS properties of a check scanner. Those of the scan station (color,
	/// image format, quality, contrast, ...) are read from and written to the station's properties
	/// (SetStationProperties).
	/// </summary>
	public class CheckScannerProperties : CommonProperties
	{
		/// <summary> Crop areas an application can define</summary>
		private const int MAX_CROP_AREAS = 10;

		/// <summary>
		/// Starts as a fresh StationProperties, so the station getters return that object's
		/// defaults (false, 0, an empty quality list) before SetStationProperties is called,
		/// instead of failing.
		/// </summary>
		private StationProperties m_objStation = new StationProperties();
		private bool m_bCapAutoGenerateFileID;
		private bool m_bCapAutoGenerateImageTagData;
		private bool m_bCapDefineCropArea;
		private bool m_bCapImageTagData;
		private bool m_bCapMICRDevice;
		private bool m_bCapStoreImageFiles;
		private int m_iCropAreaCount;
		private int m_iDocumentHeight;
		private int m_iDocumentWidth;
		private string m_strFileID = "";
		private int m_iFileIndex;
		private byte[] m_abyImageData;
		private int m_iImageMemoryStatus;
		private string m_strImageTagData = "";
		private int m_iMapMode;
		private int m_iMaxCropAreas;
		private int m_iRemainingImagesEstimate;

		/// <summary> Constructor</summary>
		/// <param name="objCommonProperties">common properties of POS for .NET</param>
		public CheckScannerProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objCommonProperties) : base(objCommonProperties)
		{
		}

		/// <summary> Sets the properties back to their values after Open</summary>
		public override void Reset()
		{
			// The base properties are reset first; the fields below then follow, so nothing set
			// before Reset is kept.
			base.Reset();
			m_bCapAutoGenerateFileID = false;
			m_bCapAutoGenerateImageTagData = false;
			m_bCapDefineCropArea = false;
			m_bCapImageTagData = false;
			m_bCapMICRDevice = false;
			m_bCapStoreImageFiles = false;
			m_iCropAreaCount = 0;
			m_iDocumentHeight = 0;
			m_iDocumentWidth = 0;
			m_strFileID = "";
			m_iFileIndex = 0;
			// After Reset, GetImageData returns null until SetImageData stores the image of a
			// DataEvent, so readers must allow for null.
			m_abyImageData = null;
			// ImageMemoryStatus and RemainingImagesEstimate are stored values, not computed here;
			// they only change when their setters are called.
			m_iImageMemoryStatus = (int) Microsoft.PointOfService.ImageMemoryStatus.Empty;
			m_strImageTagData = "";
			// MapMode starts at Dots; no getter or setter here converts the document size or any
			// other value by the map mode.
			m_iMapMode = (int) Microsoft.PointOfService.MapMode.Dots;
			// MaxCropAreas returns to 10 on every Reset, even when SetMaxCropAreas changed it
			// before.
			m_iMaxCropAreas = MAX_CROP_AREAS;
			m_iRemainingImagesEstimate = 0;
		}

		/// <summary> Takes the properties of the scan station</summary>
		public virtual void SetStationProperties(StationProperties objStation)
		{
			// Keeps the object by reference, so changes made later through the object's own
			// setters show here. The setters below change that same object. It must not be null,
			// or every station getter and setter below throws.
			m_objStation = objStation;
		}

		public virtual bool GetCapAutoGenerateFileID()
		{
			return m_bCapAutoGenerateFileID;
		}

		public virtual bool GetCapAutoGenerateImageTagData()
		{
			return m_bCapAutoGenerateImageTagData;
		}

		public virtual bool GetCapDefineCropArea()
		{
			return m_bCapDefineCropArea;
		}

		public virtual void SetCapDefineCropArea(bool bValue)
		{
			m_bCapDefineCropArea = bValue;
		}

		public virtual bool GetCapImageTagData()
		{
			return m_bCapImageTagData;
		}

		public virtual void SetCapImageTagData(bool bValue)
		{
			m_bCapImageTagData = bValue;
		}

		public virtual bool GetCapMICRDevice()
		{
			return m_bCapMICRDevice;
		}

		public virtual void SetCapMICRDevice(bool bValue)
		{
			m_bCapMICRDevice = bValue;
		}

		public virtual bool GetCapStoreImageFiles()
		{
			return m_bCapStoreImageFiles;
		}

		public virtual void SetCapStoreImageFiles(bool bValue)
		{
			m_bCapStoreImageFiles = bValue;
		}

		public virtual int GetCropAreaCount()
		{
			return m_iCropAreaCount;
		}

		public virtual void SetCropAreaCount(int iValue)
		{
			m_iCropAreaCount = iValue;
		}

		/// <summary> Document size in dots</summary>
		public virtual int GetDocumentHeight()
		{
			return m_iDocumentHeight;
		}

		public virtual void SetDocumentHeight(int iValue)
		{
			m_iDocumentHeight = iValue;
		}

		public virtual int GetDocumentWidth()
		{
			return m_iDocumentWidth;
		}

		public virtual void SetDocumentWidth(int iValue)
		{
			m_iDocumentWidth = iValue;
		}

		public virtual string GetFileID()
		{
			return m_strFileID;
		}

		public virtual void SetFileID(string strValue)
		{
			m_strFileID = strValue;
		}

		public virtual int GetFileIndex()
		{
			return m_iFileIndex;
		}

		public virtual void SetFileIndex(int iValue)
		{
			m_iFileIndex = iValue;
		}

		/// <summary> Image file of the last DataEvent</summary>
		public virtual byte[] GetImageData()
		{
			return m_abyImageData;
		}

		public virtual void SetImageData(byte[] abyValue)
		{
			m_abyImageData = abyValue;
		}

		public virtual int GetImageMemoryStatus()
		{
			return m_iImageMemoryStatus;
		}

		public virtual void SetImageMemoryStatus(int iValue)
		{
			m_iImageMemoryStatus = iValue;
		}

		public virtual string GetImageTagData()
		{
			return m_strImageTagData;
		}

		public virtual void SetImageTagData(string strValue)
		{
			m_strImageTagData = strValue;
		}

		public virtual int GetMapMode()
		{
			return m_iMapMode;
		}

		public virtual void SetMapMode(int iValue)
		{
			m_iMapMode = iValue;
		}

		public virtual int GetMaxCropAreas()
		{
			return m_iMaxCropAreas;
		}

		public virtual void SetMaxCropAreas(int iValue)
		{
			m_iMaxCropAreas = iValue;
		}

		public virtual int GetRemainingImagesEstimate()
		{
			return m_iRemainingImagesEstimate;
		}

		public virtual void SetRemainingImagesEstimate(int iValue)
		{
			m_iRemainingImagesEstimate = iValue;
		}

		public virtual void SetDataCount(int iValue)
		{
		}

		// the properties of the scan station
		public virtual bool GetCapAutoSize()
		{
			// Every station property reads and writes m_objStation at the time of the call, so
			// replacing the station switches all of them at once.
			return m_objStation.GetCapAutoSize();
		}

		public virtual void SetCapAutoSize(bool bValue)
		{
			m_objStation.SetCapAutoSize(bValue);
		}

		public virtual int GetCapColor()
		{
			return m_objStation.GetCapColor();
		}

		public virtual bool GetCapConcurrentMICR()
		{
			return m_objStation.GetCapConcurrentMICR();
		}

		public virtual int GetCapImageFormat()
		{
			return m_objStation.GetCapImageFormat();
		}

		public virtual bool GetCapValidationDevice()
		{
			return m_objStation.GetCapValidationDevice();
		}

		public virtual bool GetCapAutoContrast()
		{
			return m_objStation.GetCapAutoContrast();
		}

		public virtual bool GetCapContrast()
		{
			return m_objStation.GetCapContrast();
		}

		public virtual int GetColor()
		{
			return m_objStation.GetColor();
		}

		public virtual void SetColor(int iValue)
		{
			m_objStation.SetColor(iValue);
		}

		public virtual bool GetConcurrentMICR()
		{
			return m_objStation.GetConcurrentMICR();
		}

		public virtual void SetConcurrentMICR(bool bValue)
		{
			m_objStation.SetConcurrentMICR(bValue);
		}

		public virtual int GetImageFormat()
		{
			return m_objStation.GetImageFormat();
		}

		public virtual void SetImageFormat(int iValue)
		{
			m_objStation.SetImageFormat(iValue);
		}

		public virtual int GetQuality()
		{
			return m_objStation.GetQuality();
		}

		public virtual void SetQuality(int iValue)
		{
			m_objStation.SetQuality(iValue);
		}

		/// <summary>
		/// Returns the station's own array, so changing its elements changes the station's quality
		/// list.
		/// </summary>
		public virtual int[] GetQualityList()
		{
			return m_objStation.GetQualityList();
		}

		public virtual int GetContrast()
		{
			return m_objStation.GetContrast();
		}

		public virtual void SetContrast(int iValue)
		{
			m_objStation.SetContrast(iValue);
		}
	}
}
