using System;
using System.Threading;
using System.Runtime.Remoting;
using Microsoft.PointOfService;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
using com.privato.pos.comm;
using com.privato.upos.check.image;
using com.privato.upos.check.scan;
using com.privato.upos.pntr;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;

namespace com.privato.upos.check
{
	/// <summary>
	///  Check scanner common class
	/// </summary>
	public class CommonCheckScannerService : Opos.PointOfService.BasicShimServiceObjects.CheckScannerShimBasic, CheckHealthCallback, BaseConfigProperties, Service.com.privato.upos.BaseGetConfirmState
	{
		// values returned by the UPOS version setting
		private const string UPOS_FLAG_FALSE = "false";
		private const string UPOS_FLAG_TRUE = "true";

		// error code without definition
		private const ErrorCode ERROR_UNDEFINED = (ErrorCode)(-1);

		// extended error codes
		private const int EXT_NONE = 0;
		private const int EXT_NO_FUNCTION = 1003;
		private const int EXT_ILLEGAL_PARAMETER = 1004;
		private const int EXT_ILLEGAL_STATE = 1005;
		private const int EXT_TIMEOUT = 1007;
		private const int EXT_RETAINED = 1009;
		private const int EXT_COVER_OPEN = 1024;
		private const int EXT_INVALID_INSERTION = 201;
		private const int EXT_INVALID_REMOVAL = 202;
		private const int EXT_OFFLINE = 5008;
		private const int EXT_SCAN_DATA_ERROR = 9001;
		private const int EXT_SCAN_CANCELED = 9002;
		private const int EXT_SCAN_RECEIVE_TIMEOUT = 9004;
		private const int EXT_SCAN_READ_ERROR = 9005;
		private const int EXT_SCAN_COMM_ERROR = 9007;
		private const int EXT_SCAN_FORM_SIZE = 9008;
		private const int EXT_SCAN_COMPRESS_ERROR = 9009;
		private const int EXT_SCAN_NO_ROOM = 9010;
		private const int EXT_SCAN_STORE_ERROR = 9011;

		// check mechanism states
		private const int CHECK_STATE_NONE = -1;
		private const int CHECK_STATE_STANDBY = 1100;
		private const int CHECK_STATE_RELEASED = 1110;
		private const int CHECK_STATE_HOLD = 1114;
		private const int CHECK_STATE_REMOVE_WAIT = 1115;
		private const int CHECK_STATE_INSERT_WAIT = 1130;
		private const int CHECK_STATE_SLIP_SET = 1131;
		private const int CHECK_STATE_SCANNING = 1132;
		private const int CHECK_STATE_PRESCAN = 1133;
		private const int CHECK_STATE_EJECT = 1134;
		private const int CHECK_STATE_REINSERT = 1135;

		// state of the properties after clearing input
		private const int INPUT_STATE_CLEARED = 2;

		// form control modes
		private const int FORM_INSERT = 1;
		private const int FORM_INSERT_END = 2;
		private const int FORM_EJECT = 3;
		private const int FORM_EJECT_END = 4;

		// condition confirmed before form control
		private const int CONFIRM_COVER_AND_SLIP = 5;

		// state listener flags
		private const int STATE_LISTENER_FLAGS = 33;

		// option of the exception creator
		private const int EXCEPTION_NO_DATA = 5;

		// printer state errors
		private const int PRINTER_STATE_FAILURE = 1;
		private const int PRINTER_NOT_RESPONDING = -2;
		private const int PRINTER_OFF_OFFLINE = 2004;
		private const int POWER_OFF_ERROR = 2002;
		private const int POWER_STATUS_OFF = 4;

		// printer initialization
		private const int INIT_COMPLETED = 2;
		private const int NO_ASB = int.MinValue;
		private const int ASB_NONE = 0;
		private const int SETTING_MEMORY_SWITCH = 7;
		private const int SETTING_DIP_SWITCH = 9;
		private const int DIP_IGNORE_BACKGROUND = 1;

		// printer responses
		private const int RESPONSE_POWER_INIT = 8;
		private const int RESPONSE_POWER_OFF = 1;

		// state event types
		private const int EVENT_STATUS = 1;
		private const int EVENT_SLIP = 2;

		// slip sides
		private const int SLIP_SIDE_FRONT = 1;
		private const int SLIP_SIDE_BACK = 2;
		private const int SLIP_OUT = -1;

		// scan sides
		private const int SCAN_SIDE_FRONT = 1;
		private const int SCAN_SIDE_BACK = 2;

		// direct io commands
		private const int DIO_PRE_SCAN = 1;
		private const int DIO_READ_AREA = 2;
		private const int DIO_IMAGE_FILTER = 3;
		private const int DIO_BORDER_COLOR = 4;
		private const int DIO_STORAGE_SET_INDEX = 5;
		private const int DIO_STORAGE_GET_INFO = 6;
		private const int DIO_CHANGE_MODE = 7;
		private const int DIO_SHARPNESS_IMAGE = 8;
		private const int DIO_GET_SUPPORT_FUNCTION = 9;
		private const int DIO_PARAM_OFF = 0;
		private const int DIO_PARAM_ON = 1;

		// scan modes
		private const int SCAN_MODE_CHECK = 0;
		private const int SCAN_MODE_CARD = 1;

		// scan areas
		private const int SCAN_AREA_FRONT = 1;
		private const int SCAN_AREA_CARD = 2;

		// service functions
		private const int FUNC_FRONT_SCANNING = 1;
		private const int FUNC_CARD_SCANNING = 2;
		private const int FUNC_DEVICE_STORAGE = 4;

		// device functions
		private const int SLIP_SUPPORT_FRONT = 16;
		private const int SLIP_SUPPORT_CARD = 32;
		private const int OTHER_SUPPORT_MEMORY = 1;
		private const int OTHER_SUPPORT_SHARPNESS = 4;
		private const int OTHER_SUPPORT_BINARY = 8;

		// storage modes
		private const int STORAGE_TEMPORARY = 0;
		private const int STORAGE_DEVICE = 2;

		// read mode
		private const int READ_MODE_BINARY = 1;

		// sharpness mode processed by the device
		private const int SHARPNESS_BY_DEVICE = 0;

		// scan colors
		private const int SCAN_COLOR_MONO = 1;
		private const int SCAN_COLOR_GRAY = 2;

		// scan formats
		private const int SCAN_FORMAT_GRAY = 1;
		private const int SCAN_FORMAT_BINARY = 2;
		private const int SCAN_FORMAT_COMPRESSED = 3;
		private const int SCAN_FORMAT_JPEG = 4;

		// image data colors
		private const int IMAGE_COLOR_MONO = 1;
		private const int IMAGE_COLOR_GRAY = 2;

		// image data formats
		private const int IMAGE_FORMAT_GRAY = 0;
		private const int IMAGE_FORMAT_BINARY = 1;
		private const int IMAGE_FORMAT_COMPRESSED = 2;
		private const int IMAGE_FORMAT_JPEG = 3;

		// image converter formats
		private const int CONVERT_FORMAT_DEFAULT = 0;
		private const int CONVERT_FORMAT_BMP = 1;
		private const int CONVERT_FORMAT_TIFF = 2;
		private const int CONVERT_FORMAT_JPEG = 3;

		// rotation
		private const int ROTATE_NONE = 0;
		private const int ROTATE_270 = 1;

		// trim
		private const int TRIM_NONE = 0;
		private const int TRIM_DEFAULT_SIDES = 6;
		private const int TRIM_TYPE_SQUARE = 1;

		// automatic contrast
		private const int CONTRAST_AUTO = -1;

		// wait forever
		private const int TIMEOUT_FOREVER = -1;

		// USB port type
		private const int PORT_TYPE_USB = 2;

		// supported health check
		private const int SUPPORTED_HEALTH_CHECK = 4;

		// crop area ids
		private const int CROP_AREA_ALL = -1;
		private const int CROP_AREA_RESET = -2;

		// storage search keys
		private const int LOCATE_FILE_ID = 1;
		private const int LOCATE_FILE_INDEX = 2;
		private const int LOCATE_TAG = 3;

		// initial image memory status
		private const int MEMORY_STATUS_INITIAL = 1;

		// maximum clamp time
		private const int MAX_CLAMP_TIME = 6400;

		// statistics
		private const int STATISTICS_CLAIM_ERROR = 1012;
		private const int STATISTICS_SCAN_OK = 4001;
		private const int STATISTICS_SCAN_NG = 4002;

		// status update for data available
		private const int STATUS_DATA_AVAILABLE = 11;

		// responses to scan errors
		private const int ERROR_RESPONSE_IGNORE = 1;
		private const int ERROR_RESPONSE_BYPASS = 2;
		private const int ERROR_RESPONSE_RETRY = 3;

		// scan process errors
		private const int SCAN_NO_ERROR = 0;
		private const int SCAN_ERROR_NONE = -1;
		private const int SCAN_ERROR_MEMORY_READ = 1;
		private const int SCAN_ERROR_PROCESS_CANCELED = 2;
		private const int SCAN_ERROR_COVER_OPEN = 3;
		private const int SCAN_ERROR_SCAN_OPERATION = 4;
		private const int SCAN_ERROR_WRONG_CLIP_SIZE = 5;
		private const int SCAN_ERROR_INSERT_OPERATION = 6;
		private const int SCAN_ERROR_COMPRESS_IMAGE = 7;
		private const int SCAN_ERROR_FEED_OPERATION = 8;
		private const int SCAN_ERROR_MEMORY_FULL = 9;
		private const int SCAN_ERROR_MEMORY_WRITE = 10;
		private const int SCAN_ERROR_MEMORY_DELETE = 11;
		private const int SCAN_ERROR_MEMORY = 12;
		private const int SCAN_ERROR_TIMEOUT = 101;
		private const int SCAN_ERROR_RECEIVE = 102;

		// scan exception codes
		private const int SCAN_EX_RECEIVE_TIMEOUT = 201;
		private const int SCAN_EX_ILLEGAL_SEQUENCE = 202;
		private const int SCAN_EX_SCANNING = 203;
		private const int SCAN_EX_POWER_OFF = 204;
		private const int SCAN_EX_COMMAND = 205;
		private const int SCAN_EX_COMM_EXCEPTION = 301;
		private const int SCAN_EX_STATE_EXCEPTION = 302;

		/// <summary>
		/// processing class group related to the framework
		/// </summary>
		protected UPOSEntry m_objEntry = null;

		/// <summary>
		/// handling of device common properties
		/// </summary>
		protected CheckScannerProperties m_objProperties = null;

		/// <summary>
		/// the device initialization completion flag
		/// </summary>
		protected bool m_bInitialized = false;


		/// <summary>
		/// the DeviceEnabled property assigned processing flag during 
		/// </summary>
		protected bool m_bDuringDeviceEnabled = false;

		/// <summary>
		/// processing class group peculiar to the port control
		/// </summary>
		protected PortInitStruct m_objPortStruct = null;

		protected BasePortControl m_objPort = null;

		/// <summary>
		/// processing class group peculiar to the printer control
		/// </summary>
		protected BasePrinterResponseAnalyzer m_objPrinterResponse = null;
		protected BasePrinterInitialization m_objPrinterInit = null;
		protected BaseUPOSExceptionCreator m_objExceptionCreator = null;

		/// <summary>
		/// printer initialize counter
		/// </summary>
		protected int m_iPrinterInitializeCount;

		/// <summary>
		/// printer initialize time-out
		/// </summary>
		protected int m_iPrinterInitializeTimeout = 1000;

		/// <summary>
		/// printer initialize interval
		/// </summary>
		protected int m_iPrinterInitializeInterval = 25;

		/// <summary>
		/// printer storage switch
		/// </summary>
		protected int m_iPrinterMemorySwitch;

		/// <summary>
		/// class collectively controlling the state of the printer
		/// </summary>
		protected BaseCheckState m_objCheckState = null;

		/// <summary>
		/// analyzer class name value
		/// </summary>
		protected string m_strAnalyzerClassName;

		/// <summary>
		/// analyzer assembly name value
		/// </summary>
		protected string m_strAnalyzerAssemblyName;

		/// <summary>
		/// initialize class name value
		/// </summary>
		protected string m_strInitClassName;

		/// <summary>
		/// initialize assembly name value
		/// </summary>
		protected string m_strInitAssemblyName;

		/// <summary>
		/// device name value
		/// </summary>
		protected string m_strDeviceName;

		/// <summary>
		/// statistics class name value
		/// </summary>
		protected string m_strStatisticsClassName;

		/// <summary>
		/// statistics assembly name value
		/// </summary>
		protected string m_strStatisticsAssemblyName;

		/// <summary>
		/// UPOSException class name value
		/// </summary>
		protected string m_strExceptionClassName;

		/// <summary>
		/// UPOSException assembly name value
		/// </summary>
		protected string m_strExceptionAssemblyName;

		/// <summary>
		/// existence flag of statistics function
		/// </summary>
		protected bool m_bSupportStatistics = false;

		/// <summary>
		/// count data of claim error statistics
		/// </summary>
		protected int m_iClaimErrorCount = 0;

		/// <summary>
		/// handling class group concerning control of image pick-up
		/// </summary>
		protected BaseScanningControl m_objScanControl = null;
		protected ScanImageConverter m_objImageConverter = null;
		protected ImageComponentFactory m_objImageComponentFactory = null;

		/// <summary>
		/// class name value concerning control of image pick-up
		/// </summary>
		protected string m_strScanClassName;

		/// <summary>
		/// assembly name value concerning control of image pick-up
		/// </summary>
		protected string m_strScanAssemblyName;

		/// <summary>
		/// class name value concerning image conversion
		/// </summary>
		protected string m_strImageClassName;

		/// <summary>
		/// assembly name value concerning image conversion
		/// </summary>
		protected string m_strImageAssemblyName;

		/// <summary>
		/// GUI component class name value
		/// </summary>
		protected string m_strComponentClassName;

		/// <summary>
		/// GUI component assembly name value
		/// </summary>
		protected string m_strComponentAssemblyName;

		/// <summary>
		/// port open flag
		/// </summary>
		protected bool m_bPortOpen = false;

		/// <summary>
		/// scan result image queue
		/// </summary>
		protected System.Collections.Queue m_vImageDataQueue = null;

		/// <summary>
		/// synchronization object of scanning process
		/// </summary>
		protected object m_objScanning = null;

		/// <summary>
		/// scanning flag
		/// </summary>
		protected bool m_bScanning;

		/// <summary>
		/// scanning error code
		/// </summary>
		protected int m_iScanError = 0;

		/// <summary>
		/// crop area container
		/// </summary>
		protected CropAreaContainer m_objCropArea = null;

		/// <summary>
		/// memory control mechanism
		/// </summary>
		protected StorageMemory m_objStorageMemory = null;

		/// <summary>
		/// current scan station
		/// </summary>
		protected ScanStation m_objCurrentStation = null;

		/// <summary>
		/// scan station that CheckScanner Service Object can treat
		/// </summary>
		protected ScanStation[] m_aobjStationArray = null;

		/// <summary>
		/// CheckScanner Service Object setting
		/// </summary>
		protected CheckScannerConfigStruct m_objConfig;

		/// <summary>
		/// sharpness setting 
		/// </summary>
		protected SharpnessConfigStruct[] m_aobjSharpnessConfig = null;

		/// <summary>
		/// trim setting
		/// </summary>
		protected TrimConfigStruct[] m_aobjTrimConfig = null;

		/// <summary>
		/// contrast setting
		/// </summary>
		protected ContrastConfigStruct[] m_aobjContrastConfig = null;

		/// <summary>
		/// retrieveMemory method complete flag
		/// </summary>
		protected bool m_bExecutedRetrieveMemory = false;

		/// <summary>
		/// device model : binary support
		/// </summary>
		protected bool m_bSupportBinary = false;

		/// <summary>
		/// device model : card support
		/// </summary>
		protected bool m_bSupportCard = false;

		/// <summary>
		/// device model : sharpness support
		/// </summary>
		protected bool m_bSupportSharpness = false;

		/// <summary>
		/// device model : memory support
		/// </summary>
		protected bool m_bSupportStorage = false;

		/// <summary>
		/// wait time to wait until data reception in first one block
		/// </summary>
		protected int m_iFirstBlockTimeout = 80000;

		/// <summary>
		/// wait time to wait until it gets data to the next from data reception
		/// </summary>
		protected int m_iReadTimeout = 5000;

		/// <summary>
		/// counter of retry transmitting
		/// </summary>
		protected int m_iRetryCount = 0;

		/// <summary>
		/// maximum of retry transmitting
		/// </summary>
		protected int m_iMaxRetryCount = 3;

		/// <summary>
		/// capacity of device storage memory
		/// </summary>
		protected int m_iStorageMemoryCapacity = 16777216;

		/// <summary>
		/// image clamp time
		/// </summary>
		protected int m_iClampTime = 0;

		/// <summary>
		/// storage directory
		/// </summary>
		protected string m_strStorageDirectory = "";

		/// <summary>
		/// JPEG quality of gray scale images
		/// </summary>
		protected int m_iJpegGrayScaleQuality = 75;

		/// <summary>
		/// JPEG quality of monochrome images
		/// </summary>
		protected int m_iJpegMonoQuality = 15;

		/// <summary>
		/// service helper
		/// </summary>
		protected CommonServiceHelper m_objServiceHelper = null;

		/// <summary>
		/// slip state
		/// </summary>
		protected volatile int m_iSlipSide = -1;

		/// <summary>
		/// Status Update operation complete flag
		/// </summary>
		protected bool m_bStatusUpdateDone = false;

		public CommonCheckScannerService() : base()
		{
			CommonProperties.ServiceObjectVersion = new Version(1, 11, 1, 1);

			this.m_objProperties = new CheckScannerProperties(CommonProperties);

			this.m_objServiceHelper = new CommonServiceHelper(CommonProperties);
		}

		/// <summary>
		/// An AutoGenerateFileId property provides an automatic generation capability for a CheckScanner device and the software driver/service used in a check scanning system. Before any Store Image command is issued, the property determines if the data file created is named by the device or service, or is named by the application.
		/// </summary>
		public override Boolean CapAutoGenerateFileId
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapAutoGenerateFileID();
			}
		}

		/// <summary>
		/// An AutoGenerateImageTagData property provides an automatic generation capability for a CheckScanner device and the software driver/service used in a check scanning system. Before any Store Image command is issued, the property determines if the data file created is named by the device or service, or is named by the application.
		/// </summary>
		public override Boolean CapAutoGenerateImageTagData
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapAutoGenerateImageTagData();
			}
		}

		/// <summary>
		/// A CapAutoSize property defines if the device has an automatic size detection capability.
		/// </summary>
		public override Boolean CapAutoSize
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapAutoSize();
			}
		}

		/// <summary>
		/// A CapColor property defines the color type (grayscale or monochrome) the device and service can capture.
		/// </summary>
		public override CheckColors CapColor
		{
			get
			{
				CheckOpen();

				return (CheckColors)m_objProperties.GetCapColor();
			}
		}

		/// <summary>
		/// A CapConcurrentMicr property defines if the device and service can process MICR and image data simultaneously.
		/// </summary>
		public override Boolean CapConcurrentMicr
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapConcurrentMICR();
			}
		}

		/// <summary>
		/// A CapDefineCropArea property defines if the CheckScanner device and services can define a specific crop area of the captured check image to be saved.
		/// </summary>
		public override Boolean CapDefineCropArea
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapDefineCropArea();
			}
		}

		/// <summary>
		/// A CapImageFormat property defines the image format types which the device and service can capture. The property returns the following flags. All other values are reserved. Multiple values in the range are bit-wise ORed together to derive the final value of the CapImageFormat capability.
		/// </summary>
		public override CheckImageFormats CapImageFormat
		{
			get
			{
				CheckOpen();

				return (CheckImageFormats)m_objProperties.GetCapImageFormat();
			}
		}

		/// <summary>
		/// An CapImageTagData property provides a Tag capability for a CheckScanner device and the software driver/service used in a check scanning system. A Tag may be manually created and set by an application, or automatically created by the driver/service, when a file is generated from the captured data.
		/// </summary>
		public override Boolean CapImageTagData
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapImageTagData();
			}
		}

		/// <summary>
		/// A CapMicrDevice property defines if the device can read MICR codeline.
		/// </summary>
		public override Boolean CapMicrDevice
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapMICRDevice();
			}
		}

		/// <summary>
		/// A CapStoreImageFiles property defines if the device provides device based image file storage for the CheckScanner device.
		/// </summary>
		public override Boolean CapStoreImageFiles
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapStoreImageFiles();
			}
		}

		/// <summary>
		/// A CapValidationDevice property is defines if the check validation of the CheckScanner device and the driver/service is supported.
		/// </summary>
		public override Boolean CapValidationDevice
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapValidationDevice();
			}
		}

		/// <summary>
		/// A Color property defines the color type (grayscale, monochrome, or device selected) in which the next scanned image will be captured. 
		/// The property can be set to a specific type until the InsertionComplete event fires.
		/// </summary>
		public override CheckColors Color
		{
			get
			{
				CheckOpen();

				return (CheckColors)m_objProperties.GetColor();
			}
			set
			{
				lock (this)
				{
					CheckOpen();

					int iValue = -1;
					switch (value)
					{
						case CheckColors.Mono:
							iValue = (int)CheckColors.Mono;
							break;
						case CheckColors.Grayscale:
							iValue = (int)CheckColors.Grayscale;
							break;
						case CheckColors.Color16:
							iValue = (int)CheckColors.Color16;
							break;
						case CheckColors.Color256:
							iValue = (int)CheckColors.Color256;
							break;
						case CheckColors.Full:
							iValue = (int)CheckColors.Full;
							break;
						case CheckColors.Grayscale | CheckColors.Mono:
							// for covering by if statement
							break;
						default:
							break;
					}
					// Only single color values pass. Combinations such as Grayscale | Mono fall
					// through with -1 and are rejected.
					if (iValue == -1)
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}

					int iSupportValue = m_objProperties.GetCapColor();
					// The value must also be one of the bits in the current station's CapColor.
					if ((iSupportValue & iValue) == 0)
					{
						throw new PosControlException("There is no function.",
							ErrorCode.Illegal, EXT_NO_FUNCTION);
					}

					m_objProperties.SetColor((int)value);
				}
			}
		}

		/// <summary>
		/// A ConcurrentMicr property defines if the device reads MICR data with image data simultaneously.
		/// </summary>
		public override Boolean ConcurrentMicr
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetConcurrentMICR();
			}
			set
			{
				lock (this)
				{
					CheckOpen();

					bool bCapConMicr = m_objProperties.GetCapConcurrentMICR();
					if (bCapConMicr == false)
					{
						// Turning concurrent MICR off is always accepted.
						if (value)
							throw new PosControlException("There is no function.",
								ErrorCode.Illegal, EXT_NO_FUNCTION);
					}
					m_objProperties.SetConcurrentMICR(value);
				}
			}
		}

		/// <summary>
		/// A CropAreaCount property is the number of crop areas defined by the CheckScanner device and services. If no crop areas are defined, the value of the property is set to 0.
		/// </summary>
		public override Int32 CropAreaCount
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCropAreaCount();
			}
		}

		/// <summary>
		/// A DocumentHeight property returns the height of the document to be scanned.
		/// </summary>
		public override Int32 DocumentHeight
		{
			get
			{
				CheckOpen();

				int iDoc = m_objProperties.GetDocumentHeight();
				// unit convert dot->map
				int iMode = m_objProperties.GetMapMode();
				int iQuality = m_objProperties.GetQuality();
				iDoc = UnitConversion.ConvertDotToMap(iDoc, iMode, iQuality);
				return iDoc;
			}
			set
			{
				CheckOpen();

				if (value < 0)
				{
					throw new PosControlException("Parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}

				// unit convert map->dot
				int iMode = m_objProperties.GetMapMode();
				int	iQuality = m_objProperties.GetQuality();
				int	iDoc = 0;
				// Values are stored in dots at the current Quality. Changing MapMode later changes
				// how the same stored size is reported.
				iDoc = UnitConversion.ConvertMapToDot(value, iMode, iQuality);
				m_objProperties.SetDocumentHeight(iDoc);
			}
		}

		/// <summary>
		/// A DocumentWidth property returns the width of the document to be scanned.
		/// </summary>
		public override Int32 DocumentWidth
		{
			get
			{
				CheckOpen();

				int iDoc = m_objProperties.GetDocumentWidth();
				// unit convert dot->map
				int iMode = m_objProperties.GetMapMode();
				int	iQuality = m_objProperties.GetQuality();
				iDoc = UnitConversion.ConvertDotToMap(iDoc, iMode, iQuality);
				return iDoc;
			}
			set
			{
				CheckOpen();

				if (value < 0)
				{
					throw new PosControlException("Parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}

				// unit convert map->dot
				int iMode = m_objProperties.GetMapMode();
				int	iQuality = m_objProperties.GetQuality();
				int	iDoc = 0;
				iDoc = UnitConversion.ConvertMapToDot(value, iMode, iQuality);
				m_objProperties.SetDocumentWidth(iDoc);
			}
		}

		/// <summary>
		/// This property sets the ID/file name of the following image to be stored/retrieved when the StoreImage or RetrieveImage method is called. The ID/file name can set by the user, but must be a valid file name for the device and operating system (for example, formatted without any illegal character) when an application sets this property value. An image file name (the FileID property value) must be unique within the Checkscanner device. If an image file is not found or an image index can not be found for the "fileId" property value specified when the RetrieveImage method is executed, an error is set.
		/// This property is initialized to an empty ("") string by the OPEN_RESULT_SUCCESS event.
		/// </summary>
		public override String FileId
		{
			get
			{
				CheckOpen();
				return m_objProperties.GetFileID();
			}
			set
			{
				lock (this)
				{
					CheckOpen();

					if (value == null)
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}
					// IDs and tags are limited to 1024 characters. Empty strings are accepted.
					if (value.Length > 1024)
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}

					m_objProperties.SetFileID(value);
				}
			}
		}

		/// <summary>
		/// A FileIndex propertycontains the FileIndex of the image last stored by a StoreImage method call, or the value of the FileIndex specified by a RetrieveMemory method call.
		/// </summary>
		public override Int32 FileIndex
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetFileIndex();
			}
			set
			{
				CheckOpen();

				if (value < 0)
				{
					throw new PosControlException("Parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}

				m_objProperties.SetFileIndex(value);
			}
		}

		/// <summary>
		/// The property contains the scanned image data when the DataEvent occurs.
		/// </summary>
		public override System.Drawing.Bitmap ImageData
		{
			get
			{
				CheckOpen();

				System.Drawing.Bitmap bitmap = null;
				byte[] byData = m_objProperties.GetImageData();
				if (byData != null)
				{
					System.IO.MemoryStream streamFile;
					streamFile = new System.IO.MemoryStream(byData);
					bitmap = new System.Drawing.Bitmap(streamFile);
				}
				return bitmap;
			}
		}

		/// <summary>
		/// A ImageFormat property defines the format in which the next scanned image will be captured. The property can be updated until the InsertionComplete event fires.
		/// </summary>
		public override CheckImageFormats ImageFormat
		{
			get
			{
				CheckOpen();

				return (CheckImageFormats)m_objProperties.GetImageFormat();
			}
			set
			{
				lock (this)
				{
					CheckOpen();

					int iValue = -1;
					switch (value)
					{
						case CheckImageFormats.Bmp:
							iValue = (int)CheckImageFormats.Bmp;
							break;
						case CheckImageFormats.Tiff:
							iValue = (int)CheckImageFormats.Tiff;
							break;
						case CheckImageFormats.Jpeg:
							iValue = (int)CheckImageFormats.Jpeg;
							break;
						case CheckImageFormats.Gif:
							iValue = (int)CheckImageFormats.Gif;
							break;
						case CheckImageFormats.Native:
							iValue = (int)CheckImageFormats.Native;
							break;
						case CheckImageFormats.Tiff | CheckImageFormats.Native:
							// for covering by if statement
							break;
						default:
							break;
					}
					if (iValue == -1)
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}

					int iSupportValue = m_objProperties.GetCapImageFormat();
					if ((iSupportValue & iValue) == 0)
					{
						throw new PosControlException("There is no function.",
							ErrorCode.Illegal, EXT_NO_FUNCTION);
					}

					m_objProperties.SetImageFormat((int)value);
				}
			}
		}

		/// <summary>
		/// A ImageMemoryStatus property provides the storage volume status of the image memory.
		///This status is checked when there is a memory access: ClearImage, RetrieveImage, RetrieveImageTag, RetrieveMemory, StoreImage, StoreImageTag.
		/// </summary>
		public override ImageMemoryStatus ImageMemoryStatus
		{
			get
			{
				CheckOpenClaim();

				return (Microsoft.PointOfService.ImageMemoryStatus)m_objProperties.GetImageMemoryStatus();
			}
		}

		/// <summary>
		/// A ImageTagData property defines the file name tag of the following stored image.
		/// </summary>
		public override String ImageTagData
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetImageTagData();
			}
			set
			{
				lock (this)
				{
					CheckOpen();

					if (value == null)
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}
					if (value.Length > 1024)
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}

					m_objProperties.SetImageTagData(value);
				}
			}
		}

		/// <summary>
		/// The logical unit in which the DocumentWidth and DocumentHeight properties and the crop area coordinates are interpreted.
		/// </summary>
		public override MapMode MapMode
		{
			get
			{
				CheckOpen();

				return (MapMode)m_objProperties.GetMapMode();
			}
			set
			{
				CheckOpen();

				bool bEnable = false;

				switch (value)
				{
					case MapMode.Dots:
						bEnable = true;
						break;
					case MapMode.English:
						bEnable = true;
						break;
					case MapMode.Metric:
						bEnable = true;
						break;
					case MapMode.Twips:
						bEnable = true;
						break;
				}
				if (!bEnable)
				{
					throw new PosControlException("Parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}

				m_objProperties.SetMapMode((int)value);
			}
		}

		/// <summary>
		/// A MaxCropAreas property defines the maximum number of crop areas supported by the CheckScanner device and services. Multiple crop areas are used for splitting the image created by CheckScanner into several independent images.
		/// </summary>
		public override Int32 MaxCropAreas
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetMaxCropAreas();
			}
		}

		/// <summary>
		/// A Quality property returns the quality resolution in dots per inch (dpi) that is being used.
		/// </summary>
		public override Int32 Quality
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetQuality();
			}
			set
			{
				lock (this)
				{
					CheckOpen();

					if ( ! CheckQualityList(value) )
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}
					m_objProperties.SetQuality(value);
				}
			}
		}

		/// <summary>
		/// A QualityList property returns the list of the quality resolutions which the device supports.
		/// </summary>
		public override Int32[] QualityList
		{
			get
			{
				CheckOpen();
				// A copy is returned so callers cannot change the stored list.
				return (Int32[])m_objProperties.GetQualityList().Clone();
			}
		}

		/// <summary>
		/// A RemainingImagesEstimate property returns the estimate of the remaining number of images that can be saved in the storage of the CheckScanner.
		/// </summary>
		public override Int32 RemainingImagesEstimate
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetRemainingImagesEstimate();
			}
		}

		/// <summary>
		///  quality checking
		/// </summary>
		/// <param name="iQuality"> quality</param>
		/// <returns>true if the quality is in the quality list</returns>
		protected virtual bool CheckQualityList(int iQuality)
		{
			int[] aiQuality = m_objProperties.GetQualityList();
			bool bCheck = false;
			int iBuff;
			int iQualityCount = aiQuality.Length;
			for (int i = 0;i < iQualityCount;i++)
			{
				iBuff = aiQuality[i];
				if (iBuff == iQuality)
				{
					bCheck = true;
					break;
				}
			}
			return bCheck;
		}

		/// <summary>
		/// A CapStatisticsReporting property defines if the driver/service and device can provide device statistics information through the RetrieveStatistics method.
		/// </summary>
		public override Boolean CapStatisticsReporting
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapStatisticsReporting();
			}
		}

		/// <summary>
		/// A CapUpdateStatistics Booean property defines if the driver/service and device can provide support for the UpdateStatistics method.
		/// </summary>
		public override Boolean CapUpdateStatistics
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapUpdateStatistics();
			}
		}

		/// <summary>
		/// The property returns a string of health text that describes the condicion of the CheckScanner device.
		/// </summary>
		public override String CheckHealthText
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCheckHealthText();
			}
		}

		/// <summary>
		/// A DeviceEnabled property is used to set the device driver logical state into enable or disable.
		/// When this property is set to TRUE, the device driver and device power must be in the ON state,
		/// or an error is reported.
		/// </summary>
		public override Boolean DeviceEnabled
		{
			get
			{
				CheckOpen();

				return base.DeviceEnabled;
			}
			set
			{
				lock (this)
				{
					string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
					if (m_objPrinterInit != null)
					{
						m_objPrinterInit.Set_service(this);
					}

					CheckOpenClaim();
                    
					// With the version flag "false", power is checked before the unchanged-value
					// shortcut. Enabling a device that is off fails even if it is already enabled
					// elsewhere in the sequence.
					if (strUposVersion == UPOS_FLAG_FALSE)
					{
						//In case onDeviceEnabled is TRUE
						try
						{
							if (value == true)
							{
								int iParam = m_objPort.GetPowerStatus();
								if (iParam == POWER_STATUS_OFF && !base.DeviceEnabled)
								{
									throw new PrinterStateException(POWER_OFF_ERROR, "The power supply of the device is off.");
								}
							}
						}
						catch (CommControlException objCCE)
						{
							try
							{
								// A mis-answered power query while disabled is treated as
								// power-off. Other communication errors are ignored here and
								// enabling continues.
								if (!base.DeviceEnabled && objCCE.Message == "Enpc response was incorrect.")
								{
									throw new PrinterStateException(POWER_OFF_ERROR, "The power supply of the device is off.");
								}
							}
							catch (PrinterStateException objPSE)
							{
								throw m_objExceptionCreator.CreatePosControlException(objPSE, false);
							}
						}
						catch (PrinterStateException objPSE)
						{
							throw m_objExceptionCreator.CreatePosControlException(objPSE, false);
						}
					}

					// Setting the current value again does nothing beyond the checks above.
					if (base.DeviceEnabled == value)
					{
						return;
					}

					base.DeviceEnabled = value;

					if ( strUposVersion == UPOS_FLAG_TRUE )
					{
						m_bStatusUpdateDone = false;
					}

					if ( strUposVersion == UPOS_FLAG_FALSE )
					{
						if ( value )
						{
							try 
							{
								m_objPrinterResponse.AddPrinterResponseListener(
									new NotifyPrinterResponse(NotifyPrinterResponse),
									false);
							}
							catch (IllegalParameterException e)
							{
								throw new PosControlException(e.GetMessage(),
									ERROR_UNDEFINED, EXT_NONE, e);
							}
					
							m_bDuringDeviceEnabled = true;
							// Before the first initialization, enabling starts device
							// initialization. The enable is completed by NotifyInitComplete
							// through m_bDuringDeviceEnabled.
							if (!m_bInitialized)
							{
								// Initialization
								int iCounter = m_objPrinterInit.GetResetCounter();
								iCounter = iCounter + 1;
								m_objPrinterResponse.SetPowerCounter(iCounter);

								// Power Off detection processing
								m_objPrinterInit.InitializeDevice(iCounter);
								if (m_objPrinterInit.CheckInitializeProgress(iCounter) != INIT_COMPLETED) 
								{
									// power on process 
									m_objServiceHelper.NotifyInitialization(true, iCounter);
									// no printer status change and event notification
									m_objCheckState.StartInitialize(iCounter);
								}
								// When initialization completed synchronously, status is published
								// now. DeviceStatusUpdate sets m_bStatusUpdateDone so the later
								// DoDeviceEnabled does not register the listener twice.
								if ( ! m_bInitialized )
								{
									// update printer status and notify event
									DeviceStatusUpdate();
								}
							}
							else
							{
								DoDeviceEnabled(value);
							}
						}
						else
						{
							DoDeviceEnabled(value);
						}
					}
					else if ( strUposVersion == UPOS_FLAG_TRUE )
					{
						DoDeviceEnabled(value);
					}
				}
			}
		}

		/// <summary>
		/// A PowerState property defines the power status of the CheckScanner device. When the device reports a power state change, the UPOS service object will pass this property value to the application through StatusUpdate event.
		/// </summary>
		public override PowerState PowerState
		{
			get
			{
				CheckOpen();
				return (PowerState)m_objProperties.GetPowerState();
			}
		}

		/// <summary>
		/// device status update
		/// </summary>
		protected virtual void DeviceStatusUpdate()
		{
			// register printer state update handler
			try
			{
				// Registration errors are ignored, so a listener that is already registered does
				// not stop enabling.
				m_objCheckState.AddStateListener(
					new UpdateState(UpdateState),
					STATE_LISTENER_FLAGS, false);
			}
			catch (IllegalParameterException) {}

			// update deviceEnabled
			base.DeviceEnabled = true;

			// notify printer status
			m_objCheckState.NotifyStatusUpdate(new UpdateState(UpdateState));

			m_bStatusUpdateDone = true;
		}

		protected virtual void DoDeviceEnabled(bool bDeviceEnabled)
		{
			string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (bDeviceEnabled)
			{
				// The state listener and status notification are done once per enable. The flag is
				// cleared on disable and on each enable with the version flag "true".
				if ( ! m_bStatusUpdateDone )
				{
					try
					{
						m_objCheckState.AddStateListener(
							new UpdateState(UpdateState),
							STATE_LISTENER_FLAGS, false);
					}
					catch (IllegalParameterException) {}

					base.DeviceEnabled = true;
					// Notify CheckState to UpdateState method call.
					m_objCheckState.NotifyStatusUpdate(new UpdateState(UpdateState));
				}

				if (strUposVersion == UPOS_FLAG_FALSE)
				{
					//if Claimed and Initsalized false, Initsalized processing
					if (!m_bInitialized)
					{
						// after claim processing completed, property initialization can be performed
						ExtendDeviceSetting();
						InitializeDeviceFunction();
						InitializeStatistics();
						CreateAndInitializeScanningControl();
					}
				}
			}
			else
			{
				m_bStatusUpdateDone = false;

				// do not need status update when device disable
				base.DeviceEnabled = false;
				try
				{
					m_objCheckState.RemoveStateListener(new UpdateState(UpdateState));
				}
				catch (IllegalParameterException) {}

				if (strUposVersion == UPOS_FLAG_FALSE)
				{
					try
					{
						m_objPrinterResponse.RemovePrinterResponseListener(
							new NotifyPrinterResponse(NotifyPrinterResponse));
					}
					catch (IllegalParameterException) {}
				}
				// The power state is reset to Unknown so that the first report after the next
				// enable passes the repeat filter in UpdateState.
				m_objProperties.SetPowerState((int)PowerState.Unknown);
			}
		}

		/// <summary>
		/// An AutoContrast property defines whether the contrast value ("Contrast") of the image to be scanned is automatically detected when scanning is performed.
		/// </summary>
		public override Boolean CapAutoContrast
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapAutoContrast();
			}
		}

		/// <summary>
		/// The property defines whether the contrast of the scanned image can be set.
		/// </summary>
		public override Boolean CapContrast
		{
			get
			{
				CheckOpen();

				return m_objProperties.GetCapContrast();
			}
		}

		/// <summary>
		/// A Contrast property sets the contrast value of the image to be scanned in 1% units (0 to 100), or automatic contrast.
		/// </summary>
		public override Int32 Contrast
		{
			get
			{
				CheckOpenClaimEnable();
				return m_objProperties.GetContrast();
			}
			set
			{
				lock (this)
				{
					CheckOpenClaimEnable();

					// Check if capability is supported
					bool bCapContrast = m_objProperties.GetCapContrast();
					if (bCapContrast == false)
					{
						throw new PosControlException("There is no function.",
							ErrorCode.Illegal, EXT_NO_FUNCTION);
					}

					// Valid values are 0..100, or -1 for automatic contrast when that is
					// supported.
					if ((value < 0 || value > 100) && value != CONTRAST_AUTO)
					{
						throw new PosControlException("Parameter is illegal.",
							ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}
					bool bAutoContrast = m_objProperties.GetCapAutoContrast();
					if ((bAutoContrast == false) && (value == CONTRAST_AUTO))
					{
						throw new PosControlException("There is no function.",
							ErrorCode.Illegal, EXT_NO_FUNCTION);
					}

					m_objProperties.SetContrast(value);
				}
			}
		}

		/// <summary>
		/// Open the Common Object for the CheckScanner service.
		/// </summary>
		/// <exception cref="PosControlException">
		/// Microsoft.PointOfService.ErrorCode.NoService
		/// </exception>
		public override void Open()
		{
			lock (this)
			{
				base.Open();

				// Create the entry class
				m_objEntry = m_objServiceHelper.CreateUPOSEntry(this);

				// A missing entry closes the base again so a failed Open leaves nothing open.
				if (m_objEntry == null)
				{
					base.Close();
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}

				// Initialize properties
				m_objProperties.Reset();

				// configure the check health text
				m_objServiceHelper.SetSupportCheckHealth(SUPPORTED_HEALTH_CHECK);
				m_objServiceHelper.ConfigCheckHealthDialog("CheckScanner Service",
					"Insert Check", true, "Read");

				try
				{
					// setting initialization by Entry class values
					InitializeServiceSetting();
					InitializePrinterSetting();

					// create port control class
					CreatePortControl();
				}
				catch (PosControlException e)
				{
					base.Close();
					throw e;
				}

				// set DevicePath.
				if (m_objPortStruct.GetPortType() == PORT_TYPE_USB)
				{
					DevicePath = "USB";
				}
				else
				{
					DevicePath = m_objPortStruct.GetPortName();
				}

				// load device info (include ConfigurationFile schema check)
				BaseXMLDeviceInfo objDeviceInfo = null;
				try
				{
					objDeviceInfo = LoadDeviceInfo(CommonProperties.DeviceName);
			 
					// setting initialization by Configuration values
					ReadDeviceConfig(objDeviceInfo);

					// create exceptions creator
					CreateUPOSExceptionCreator();

					// create image control class
					CreateImageInstance();

					ExtendOpen(objDeviceInfo);

					InitializeProperties();
					InitializeStation();
					CreateCropContainerInstance();
					CreateStorageMemoryInstance();
				}
				catch (PosControlException e)
				{
					DeleteImageInstance();
					DeleteUPOSExceptionCreator();
					DeletePortControl();
					base.Close();
					throw e;
				}

				m_vImageDataQueue = new System.Collections.Queue();

				// register event hook
				base.ErrorEvent += new Microsoft.PointOfService.DeviceErrorEventHandler(FireErrorEvent);
			}
		}

		/// <summary>
		/// Close the Common Object for the CheckScanner service.
		/// </summary>
		public override void Close()
		{
			lock (this)
			{
				CheckOpen();

				// release device exclusive control right
				if (base.Claimed)
				{
					((PosCommon)this).Release();
				}

				// Cleanup runs in reverse order of creation in Open, after any claim has been
				// released.
				ExtendClose();
				DeleteStorageMemoryInstance();
				DeleteCropContainerInstance();
				DeleteImageInstance();
				DeleteUPOSExceptionCreator();
				DeletePortControl();

				m_vImageDataQueue.Clear();

				m_vImageDataQueue = null;

				// call base class method
				base.Close();

				// remove the method connected to the event
				base.ErrorEvent -= new Microsoft.PointOfService.DeviceErrorEventHandler(FireErrorEvent);
			}
		}

		/// <summary>
		/// Get the exclusive control right for the CheckScanner service.
		/// </summary>
		/// <param name="timeout">request timeout. millisecond</param>
		/// <remarks>
		/// Before an application can access the CheckScanner device, first the device must be claimed. The claim method assures the caller of an exclusive access to the device.
		/// </remarks>
		public override void Claim(Int32 timeout)
		{
			lock (this)
			{
				CheckOpen();

				// check underlooking part
				if (timeout != -1 && timeout < 0)
				{
					throw new PosControlException("Parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}
				// Claiming while already claimed returns without reopening the port.
				if (base.Claimed)
				{
					return;
				}

				// call base class method
				base.Claim(timeout);

				// process service object
				try
				{
					OpenPort();
					StartDeviceControl();
				}
				catch (PosControlException e)
				{
					// A failure after the base claim closes the port and releases the claim, so
					// the service stays unclaimed.
					this.ClosePort();
					// call base class method for fall back
					base.Release();
					throw e;
				}
			}
		}

		/// <summary>
		/// Release the exclusive control right for the CheckScanner service.
		/// </summary>
		public override void Release()
		{
			lock (this)
			{
				CheckOpen();

				// if it does not have the right of device exclusive control, it declines.
				if (!base.Claimed)
				{
					throw new PosControlException("The exclusive access right had not been acquired.",
						ErrorCode.Illegal, EXT_NONE);
				}

				// switch back to the device to be disabled when device enabled property is true 
				if (base.DeviceEnabled)
				{
					DoDeviceEnabled(false);
				}

				EndDeviceControl();
				ClosePort();

				((Microsoft.PointOfService.CheckScanner)this).ClearInput();

				// call base class method
				base.Release();
			}
		}

		/// <summary>
		/// clear input
		/// </summary>
		protected override void ClearInputImpl()
		{
			DoClearInput();
		}

		/// <summary>
		/// clear input implement
		/// </summary>
		protected virtual void DoClearInput()
		{
			lock (m_vImageDataQueue.SyncRoot)
			{
				m_vImageDataQueue.Clear();
				m_objProperties.SetDataCount(0);
			}

			// reset the scanning state
			m_objProperties.SetState(INPUT_STATE_CLEARED);
		}

		/// <summary>
		/// A ClearInputProperties method clears all the properties which hold the CheckScanner data.
		/// </summary>
		public override void ClearInputProperties()
		{
			CheckOpenClaim();

			m_objProperties.SetImageData(null);
		}

		/// <summary>
		/// The method executes a self-diagnostic function test of the CheckScanner device and the self-diagnostic function of the driver/service. 
		/// If the level is interactive, a dialog box that requests user assistance will be displayed during the test's progress. 
		/// </summary>
		/// <param name="level">Specify health check level.</param>
		/// <returns>return value of health check</returns>
		public override String CheckHealth(HealthCheckLevel level)
		{
			System.Windows.Forms.Form objForm;
			CheckScannerHealthDialog objHealthDialog;

			string strHealthText;
			lock (this)
			{
				CheckOpenClaimEnable();

				// interactive mode : create dialog for display
				if (level == HealthCheckLevel.Interactive)
				{
					objForm = new System.Windows.Forms.Form();
					objHealthDialog = new CheckScannerHealthDialog(objForm);
					objForm = null;

				
					objHealthDialog.SetComponentFactory(m_objImageComponentFactory);

					m_objServiceHelper.SetHealthDialog(objHealthDialog);
				}

				try
				{
					// call helper's method
					m_objServiceHelper.CheckHealth((int)level, (CheckHealthCallback)this, (CheckHealthCallback)null, (CheckHealthCallback)null);
				}
				finally
				{
					// Only an interactive check copies the helper's text. Other levels leave
					// CheckHealthText as the helper set it through the callbacks.
					if (level == HealthCheckLevel.Interactive)
					{
						m_objProperties.SetCheckHealthText(m_objServiceHelper.GetCheckHealthText());
					}
					// The dialog reference is cleared even when the check throws, so later scans
					// are not treated as health scans with a stale dialog.
					m_objServiceHelper.SetHealthDialog(null);
				}

				strHealthText = m_objProperties.GetCheckHealthText();
			}
			return strHealthText;
		}

		/// <summary>
		/// A ResetStatistics method is used to clear the designated statistics information.
		/// </summary>
		/// <param name="statistics">Specifies the statistics to be cleared, or group of the statistics to clear if empty string.</param>
		protected override void ResetStatistics(string statistics)
		{
			lock (this)
			{
				CheckOpenClaimEnable();

				// call helper's method
				m_objServiceHelper.ResetStatistics(statistics);
			}
		}

		/// <summary>
		/// A RetrieveStatistics method is used to request the driver to fetch data derived from the instruction of the designated statistics information.
		/// </summary>
		/// <param name="statistics">[in]  Specifies a statistics or group of statistics all separated by commas for a string value.
		/// [out] The method obtains the comma separate statistics data desired.</param>
		protected override void RetrieveStatistics(ref String statistics)
		{
			lock (this)
			{
				CheckOpenClaimEnable();

				// call helper's method
				statistics = m_objServiceHelper.RetrieveStatistics(statistics);
			}
		}

		/// <summary>
		/// A UpdateStatistics method updates the designated statistics.
		/// </summary>
		/// <param name="statistics">Specifies statistics to be added to the statistics, or group of statistics to add.</param>
		protected override void UpdateStatistics(String statistics)
		{
			lock (this)
			{
				CheckOpenClaimEnable();

				// call helper's method
				m_objServiceHelper.UpdateStatistics(statistics);
			}
		}

		/// <summary>
		///  the UpdateFirmware method downloads & update the firmware of the device.
		/// </summary>
		/// <param name="strFirmwareFilePath"> downloaded firmware information</param>
		public override void UpdateFirmware(String strFirmwareFilePath)
		{
			lock (this)
			{
				CheckOpenClaimEnable();

				m_objServiceHelper.UpdateFirmware(strFirmwareFilePath);
			}
		}

		/// <summary>
		/// the CompareFirmwareVersion method compares target firmware version with version of device revision.
		/// </summary>
		/// <param name="strFirmwareFilePath"> firmware file</param>
		/// <param name="result">> comparison result</param>
		protected override void CompareFirmwareVersion(String strFirmwareFilePath, ref int result)
		{
			lock (this)
			{
				CheckOpenClaimEnable();

				result = (int)m_objServiceHelper.CompareFirmwareVersion(strFirmwareFilePath);
			}
		}

		/// <summary>
		/// A DirectIO method performs the designated CheckScanner device function.
		/// </summary>
		/// <param name="command">Specifies the command number of the device function.</param>
		/// <param name="data">Specifies an integer argument data.</param>
		/// <param name="obj">Specifies an object giving data for this direct IO command.</param> 
		protected override void DirectIO(Int32 command, ref Int32 data, ref object obj)
		{
			lock (this)
			{
				CheckOpenClaimEnable();

				// obj must be non-null for every command, including those that only use the
				// integer argument.
				if (obj == null)
				{
					throw new PosControlException("The 3rd parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}

				// The ref data is wrapped in a one-element array so the handlers can write a
				// result back. It is copied out to data after the switch, so a handler that throws
				// leaves the caller's data unchanged.
				int[] aiData = new int[]{data};
				object objData = obj;

				switch (command)
				{
					case DIO_PRE_SCAN:
						DirectIO_PreScan(aiData, objData);
						break;

					case DIO_READ_AREA:
						DirectIO_ReadArea(aiData, objData);
						break;

					case DIO_IMAGE_FILTER:
						DirectIO_ImageFilter(aiData, objData);
						break;

					case DIO_BORDER_COLOR:
						DirectIO_BorderColor(aiData, objData);
						break;

					case DIO_STORAGE_SET_INDEX:
						DirectIO_TMStoreSetIndex(aiData, objData);
						break;

					case DIO_STORAGE_GET_INFO:
						DirectIO_TMStoreGetFreeMemory(aiData, objData);
						break;

					case DIO_CHANGE_MODE:
						DirectIO_ChangeMode(aiData, objData);
						break;

					case DIO_SHARPNESS_IMAGE:
						DirectIO_SharpnessImage(aiData, objData);
						break;

					case DIO_GET_SUPPORT_FUNCTION:
						DirectIO_GetSupportFunction(aiData, objData);
						break;

					default:
						throw new PosControlException("Function is not supported.",
							ErrorCode.Illegal, EXT_NO_FUNCTION);
				}
				data = aiData[0];
				obj = objData;
			}
		}

		/// <summary>
		///  pre-scan processing
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_PreScan(int[] aiData, object objData)
		{
			// set current station
			UpdateCurrentStation();

			// check ststus of printer
			CheckPrinterCondition();

			// printer sensor state:check
			int iState = m_objCheckState.GetCheckSelect();
			// Prescan needs a set slip whose side is known from a slip event. m_iSlipSide is -1
			// until the first event and again after the slip leaves.
			if (iState != CHECK_STATE_SLIP_SET
				|| m_iSlipSide == -1)
			{
				throw new PosControlException(
					"Prescanning cannot be executed under the current condition.",
					ErrorCode.Illegal, EXT_ILLEGAL_STATE);
			}
			try
			{
				m_objCheckState.SetCheckSelect(CHECK_STATE_PRESCAN);
			}
			catch (PrinterStateException)
			{
				throw new PosControlException(
					"Prescanning cannot be executed under the current condition.",
					ErrorCode.Illegal, EXT_ILLEGAL_STATE);
			}
			catch (IllegalParameterException) {}

			// execute image pick-up PreScan processing
			int iSide = SCAN_SIDE_FRONT;
			// A back-side slip scans the back. Every other known side scans the front.
			if (m_iSlipSide == SLIP_SIDE_BACK)
			{
				iSide = SCAN_SIDE_BACK;
			}
			try
			{
				m_objScanControl.PreScan(iSide);
			}
			catch (ScanException e)
			{
				ChangeUnknownMode();
				throw CreateUPOSException(e);
			}

			// wait to change state;
			int iTimeoutState = CHECK_STATE_SLIP_SET;
			// The prescan must return to slip-set within 10 s. Otherwise the state is forced to
			// unknown and a timeout is reported.
			int iTimeout = 10000;
			try
			{
				WaitCheckStateChange(iTimeoutState, iTimeout);
			}
			catch (PosControlException)
			{
				ChangeUnknownMode();
				throw new PosControlException(
					"Could not complete processing within the specified period.",
					ErrorCode.Failure, EXT_TIMEOUT);
			}
		}

		/// <summary>
		///  Read Area setting
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_ReadArea(int[] aiData, object objData)
		{
			// check "objData"
			if (!(objData is System.String))
			{
				throw new PosControlException("The 3rd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			string strRective = (string)objData;
			m_objConfig.SetReadArea(CheckAndCreateDIORectangle(strRective));
		}

		/// <summary>
		/// Image Filter setting
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_ImageFilter(int[] aiData, object objData)
		{
			System.Drawing.Rectangle[] objRectangleArray = m_objConfig.GetFilterAreas();
			if (objRectangleArray == null)
			{
				throw new PosControlException("Function is not supported.",
					ErrorCode.Illegal, EXT_NO_FUNCTION);
			}

			// check "aiData"
			if (aiData == null || aiData.Length == 0)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			int iArea = aiData[0];

			// check "objData"
			if (!(objData is System.String))
			{
				throw new PosControlException("The 3rd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			string strRective = (string)objData;

			int iSize = objRectangleArray.Length;
			// Area 0 with an empty string clears all ten filter slots. Otherwise area is 1-based,
			// so area 1 writes slot 0.
			if (iArea == 0 && strRective.Equals(""))
			{
				for (int i = 0;i < iSize;i++)
				{
					objRectangleArray[i] = System.Drawing.Rectangle.Empty;
				}
				m_objConfig.SetFilterAreas(objRectangleArray);
				return;
			}
				
			if (iArea <= 0 || iArea > iSize)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			// An empty string for a valid area clears only that slot, because
			// CheckAndCreateDIORectangle returns Rectangle.Empty for "".
			objRectangleArray[iArea-1] = CheckAndCreateDIORectangle(strRective);
			m_objConfig.SetFilterAreas(objRectangleArray);
		}

		/// <summary>
		/// BorderColor Setting
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_BorderColor(int[] aiData, object objData)
		{
			// check "aiData"
			if (aiData == null || aiData.Length == 0)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			int iThreshold = aiData[0];
			// The threshold is limited to a signed byte range, -128..127. It is shifted by +128
			// when the converter is configured.
			if (iThreshold < -128 || 127 < iThreshold)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			m_objConfig.SetThreshold(iThreshold);
		}

		/// <summary>
		///  storage index setting
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_TMStoreSetIndex(int[] aiData, object objData)
		{
			int iSupportFunction = m_objConfig.GetSupportFunction();
			if((iSupportFunction & FUNC_DEVICE_STORAGE) == 0)
			{
				throw new PosControlException("Function is not supported.",
					ErrorCode.Illegal, EXT_NO_FUNCTION);
			}

			// check "aiData"
			if (aiData == null || aiData.Length == 0)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			int iStorageIndex = aiData[0];
			// Storage indexes run from 1 to 0xFFFE (65534). 0 and 65535 are rejected.
			if (iStorageIndex < 1 || 0xFFFE < iStorageIndex)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			m_objConfig.SetStorageIndex(iStorageIndex);
		}

		/// <summary>
		///  getting memory capacity   
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_TMStoreGetFreeMemory(int[] aiData, object objData)
		{
			int iSupportFunction = m_objConfig.GetSupportFunction();
			if((iSupportFunction & FUNC_DEVICE_STORAGE) == 0)
			{
				throw new PosControlException("Function is not supported.",
					ErrorCode.Illegal, EXT_NO_FUNCTION);
			}

			// check "aiData"
			if (aiData == null || aiData.Length == 0)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			// check printer
			CheckPrinterCondition();
			
			// scan cotrol class
			try
			{
				m_objScanControl.UpdateFreeMemorySize();
			}
			catch (ScanException e)
			{
				throw CreateUPOSException(e);
			}
			aiData[0] = m_objScanControl.GetFreeMemorySize();
		}

		/// <summary>
		/// modes change setting
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_ChangeMode(int[] aiData, object objData)
		{
			//check aiData
			if (aiData==null || aiData.Length == 0)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			int iMode = aiData[0];
			int iBackupMode = m_objConfig.GetActiveScanMode();
			// Requesting the mode already active returns before the support check, so it succeeds
			// even when that mode is not supported.
			if (iBackupMode == iMode)
			{
				return;
			}
			int iSupportFunction = m_objConfig.GetSupportFunction();
			int iAndChecker = -1;
			switch (iMode)
			{
				case SCAN_MODE_CHECK:
					iAndChecker = FUNC_FRONT_SCANNING;
					break;
				case SCAN_MODE_CARD:
					iAndChecker = FUNC_CARD_SCANNING;
					break;
			}
			if (iAndChecker <= -1)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			if ((iSupportFunction & iAndChecker) == 0)
			{
				throw new PosControlException("Function is not supported.",
					ErrorCode.Illegal, EXT_NO_FUNCTION);
			}
				
			// scan station
			ScanStation objStation = GetStationInstance(iMode);
			if (objStation == null)
			{
				throw new PosControlException("Function is not supported.",
					ErrorCode.Illegal, EXT_NO_FUNCTION);
			}
			// station properties
			StationProperties objProperties = objStation.GetStationProperties();
			// Switching mode replaces the visible station properties (color, format, quality list)
			// with the new station's set.
			m_objProperties.SetStationProperties(objProperties);
			// active scan mode
			m_objConfig.SetActiveScanMode(iMode);
		}

		/// <summary>
		/// adjust of sharp processing
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_SharpnessImage(int[] aiData, object objData)
		{
			// check "aiData"
			if (aiData == null || aiData.Length == 0)
			{
				throw new PosControlException("The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			int iSharpnessInstruction = aiData[0];
			switch (iSharpnessInstruction)
			{
				case DIO_PARAM_ON:
					// Sharpness on the device needs device support. Sharpness on the host needs
					// binary transfer support and a grayscale-capable station, because host
					// correction scans in gray.
					if (m_objConfig.GetSharpnessMode() == SHARPNESS_BY_DEVICE)
					{
						if (!m_bSupportSharpness)
						{
							throw new PosControlException(
								"Function is not supported.",
									ErrorCode.Illegal, EXT_NO_FUNCTION);
						}
					}
					else
					{
						int iColorType = m_objProperties.GetCapColor();
						if (!m_bSupportBinary || (iColorType & (int)CheckColors.Grayscale) == 0)
						{
							throw new PosControlException(
								"Function is not supported.",
									ErrorCode.Illegal, EXT_NO_FUNCTION);
						}
					}
					m_objConfig.SetSharpness(true);
					break;

				case DIO_PARAM_OFF:
					m_objConfig.SetSharpness(false);
					break;

				default:
					throw new PosControlException(
						"The 2nd parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
		}

		/// <summary>
		/// service support function
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_GetSupportFunction(int[] aiData, object objData)
		{
			// check "aiData"
			if (aiData == null || aiData.Length == 0)
			{
				throw new PosControlException(
					"The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			aiData[0] = m_objConfig.GetSupportFunction();
		}

		/// <summary>
		/// trim margin setting
		/// </summary>
		/// <param name="aiData">Integer type argument data</param>
		/// <param name="objData">Argument data of the object form</param>
		protected virtual void DirectIO_TrimImage(int[] aiData, object objData)
		{
			// check "aiData"
			if (aiData == null || aiData.Length == 0)
			{
				throw new PosControlException(
					"The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			int iMargine = aiData[0];
			if (iMargine < 0 || 100 < iMargine)
			{
				throw new PosControlException(
					"The 2nd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			m_objConfig.SetTrimMargin(iMargine);
		}


		/// <summary>
		/// rectangle data checking and creating
		/// </summary>
		/// <param name="strRectString">rectangle string</param>
		/// <returns>
		/// if empty string, return "Rectangle.Empty"
		/// </returns>
		protected virtual System.Drawing.Rectangle CheckAndCreateDIORectangle(string strRectString)
		{
			if (strRectString.Equals(""))
			{
				return System.Drawing.Rectangle.Empty;
			}
			// The string must hold exactly four comma-separated integers, "left,top,right,bottom",
			// in the current MapMode units.
			Tokenizer objTok = new Tokenizer(strRectString, ",");
			if (objTok.Count != 4)
			{
				throw new PosControlException("The 3rd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			string strToken = null;
			int[] aiSize = new int[4];
			int iMode = m_objProperties.GetMapMode();
			int	iQuality = m_objProperties.GetQuality();
			int iSize = 0;
			for (int i = 0;i < 4;i++)
			{
				strToken = objTok.NextToken();
				try
				{
					iSize = System.Int32.Parse(strToken);
				}
				catch (System.FormatException)
				{
					throw new PosControlException("The 3rd parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}
				if (iSize < 0)
				{
					throw new PosControlException("The 3rd parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}
				// Each value is converted to dots at the current Quality. The rectangle therefore
				// depends on MapMode and Quality at the time of the DirectIO call, not at scan
				// time.
				aiSize[i] = UnitConversion.ConvertMapToDot(iSize,iMode,iQuality);
			}
			// Right must be strictly greater than left, and bottom strictly greater than top.
			// Equal edges (zero size) are rejected.
			if (aiSize[0] >= aiSize[2] || aiSize[1] >= aiSize[3])
			{
				throw new PosControlException("The 3rd parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			System.Drawing.Rectangle objRect = System.Drawing.Rectangle.Empty;
			// Edges become origin plus size. For example "10,20,110,70" in dots gives X 10, Y 20,
			// width 100, height 50.
			objRect = new System.Drawing.Rectangle(
				aiSize[0],
				aiSize[1],
				aiSize[2] - aiSize[0],
				aiSize[3] - aiSize[1]);
			return objRect; 
		}

		/// <summary>
		/// rectangle correction
		/// </summary>
		/// <param name="objRect">rectangle</param>
		protected virtual System.Drawing.Rectangle AdjustCommandRectangle(System.Drawing.Rectangle objRect)
		{
			// An empty rectangle means "not set" and passes through unchanged, so unused filter
			// slots stay empty after adjustment.
			if (objRect == System.Drawing.Rectangle.Empty)
			{
				return System.Drawing.Rectangle.Empty;
			}

			int iLeft = objRect.X;
			int iTop = objRect.Y;
			int iWidth = objRect.Width;
			int iHeight = objRect.Height;
			int iDocWidth = 0;
			int iDocHeight = 0;
			iDocHeight = m_objProperties.GetDocumentHeight();
			iDocWidth = m_objProperties.GetDocumentWidth();
			int iQuality = m_objProperties.GetQuality();

			// unit convert dot -> millimetre
			iLeft = UnitConversion.ConvertDotToMap(iLeft, (int)MapMode.Metric, iQuality) / 100;
			// Each coordinate becomes Metric units (hundredths of a millimetre) and is then
			// divided by 100, so the rest of this method works in whole millimetres. The division
			// truncates, so for example 1.99 mm becomes 1.
			iTop = UnitConversion.ConvertDotToMap(iTop, (int)MapMode.Metric, iQuality) / 100;
			iWidth = UnitConversion.ConvertDotToMap(iWidth, (int)MapMode.Metric, iQuality) / 100;
			iHeight = UnitConversion.ConvertDotToMap(iHeight, (int)MapMode.Metric, iQuality) / 100;
			iDocWidth = UnitConversion.ConvertDotToMap(iDocWidth, (int)MapMode.Metric, iQuality) / 100;
			iDocHeight = UnitConversion.ConvertDotToMap(iDocHeight, (int)MapMode.Metric, iQuality) / 100;

			int iBuff = 0;
			// This block rotates the rectangle a quarter turn into the device's frame. The new
			// left is measured from the far edge of the document height, and the new top from the
			// far edge of the document width. Width and height swap. Example with a document of 80
			// x 200 mm and a rectangle at left 10, top 20, width 30, height 40: new left =
			// 200-20-40 = 140, new top = 80-10-30 = 40, width 40, height 30.
			iBuff = iDocWidth - iLeft - iWidth;
			iLeft = iDocHeight - iTop - iHeight;
			iTop = iBuff;
			iBuff = iWidth;
			iWidth = iHeight;
			iHeight = iBuff;

			// byte align
			int iPad = -2;
			iLeft = iLeft & iPad;
			iTop = iTop & iPad;
			iWidth = (iWidth + 1) & iPad;
			iHeight = (iHeight + 1) & iPad;

			// correct coordinate if range is over
			if (98 < iLeft)
			{
				iLeft = 98;
			}
			if (228 < iTop)
			{
				iTop = 228;
			}
			// A zero or negative size is forced to the 2 mm minimum rather than rejected. The
			// else-branch is skipped in that case, so a forced 2 is never trimmed further.
			if (iWidth <= 0)
			{
				iWidth = 2;
			}
			else if (100 < (iLeft + iWidth))
			{
				iWidth = 100 - iLeft;
			}
			if (iHeight <= 0)
			{
				iHeight = 2;
			}
			else if (230 < (iTop + iHeight))
			{
				iHeight = 230 - iTop;
			}

			System.Drawing.Rectangle objAdjustedRect = System.Drawing.Rectangle.Empty;
			objAdjustedRect = new System.Drawing.Rectangle(iLeft,iTop,iWidth,iHeight);
			return objAdjustedRect;
		}

		/// <summary>
		/// do interactive health check
		/// </summary>
		/// <param name="dlg">Health check's UI</param>
		public virtual void ActionCheckHealthInteractive(BaseCheckHealth dlg)
		{
			// execute using api
			bool bEndLoop = false;
			System.Windows.Forms.DialogResult intResult
				= System.Windows.Forms.DialogResult.None;

            // change state
            SetCheckHealthStation();
    
            do
			{
				try
				{
					// Each attempt waits 1 s for insertion. A timeout asks the operator to insert
					// a check, and OK tries again.
					DoBeginInsertion(1000);
       
					bEndLoop = true;
				}
				catch(PosControlException e)
				{
					if (e.ErrorCode == ErrorCode.Timeout)
					{
						intResult = System.Windows.Forms.MessageBox.Show("Please insert a check."
							, "beginInsertion", System.Windows.Forms.MessageBoxButtons.OKCancel
							, System.Windows.Forms.MessageBoxIcon.Asterisk);

						// retry when OK button pressed
						if (intResult == System.Windows.Forms.DialogResult.OK)
						{
							continue;
						}
						else
						{
							break;
						}
					}
					else
					{
						throw e;
					}
				}
			} while (!bEndLoop);

			// After the loop ends by success or Cancel, scanning is attempted. The removal in
			// finally always runs and its errors are discarded.
			try
			{
				DoEndInsertion();
			}
			finally
			{
				// Scanner reject slip
				try
				{
					DoBeginRemoval(0);
					DoEndRemoval();
      			}
				catch (PosControlException) {}
			}   
		}

		/// <summary>
		/// internal health check
		/// </summary>
		public virtual void DoCheckHealthInternal() {}

		/// <summary>
		/// external health check
		/// </summary>
		public virtual void DoCheckHealthExternal() {}

		/// <summary>
		/// A BeginInsertion method initiates the check scanning processing. 
		/// </summary>
		/// <param name="timeout">specifies the timeout value (in milliseconds) for the check insertion.
		/// </param>
		public override void BeginInsertion(Int32 timeout)
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			CheckOpenClaimEnable();
			if (strUposVersion == UPOS_FLAG_FALSE)
			{
				CheckInitialized();
			}
			if (timeout < 0 && timeout != TIMEOUT_FOREVER)
			{
				throw new PosControlException("Parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			// check Current Station
			UpdateCurrentStation();

			DoBeginInsertion(timeout);
		}

		/// <summary>
		/// DoBeginInsertion
		/// </summary>
		/// <param name="iTimeout">timeout</param>
		protected virtual void DoBeginInsertion(int iTimeout)
		{
			// check standby state
			int iState = 0;
			iState = m_objCheckState.GetCheckSelect();
			// check offline and overlapping
			CheckBeginInsertionFeasible(iState);

			// standby state -> wait insertion
			if (iState == CHECK_STATE_STANDBY)
			{
				ChangeWaitInsertionMode();
			}

			// wait until the slip is set
			int iTimeoutState = CHECK_STATE_SLIP_SET;
			WaitCheckStateChange(iTimeoutState, iTimeout);
		}

		/// <summary>
		/// CheckBeginInsertionFeasible
		/// </summary>
		/// <param name="iSlipState">slip state</param>
		protected virtual void CheckBeginInsertionFeasible(int iSlipState)
		{
			// The form-control mode and the condition check are made together under the state
			// object's lock, so another caller cannot change the mode between them.
			lock (m_objCheckState)
			{
				try
				{
					m_objCheckState.SetFormControlMode(FORM_INSERT);
					m_objCheckState.ConfirmCondition(CONFIRM_COVER_AND_SLIP);
				}
				catch (PrinterStateException e)
				{
					// Errors other than a plain state failure, such as offline or power-off, go
					// through the exception creator. Only state failures are split into cover-open
					// and illegal state here.
					if (e.GetErrorCode() != PRINTER_STATE_FAILURE)
					{
						throw CreateUPOSException(e);
					}
					if (e.GetErrorCodeExtended() == EXT_COVER_OPEN)
					{
						throw new PosControlException(e.Message,
							ErrorCode.Failure, EXT_COVER_OPEN, e);
					}
					throw new PosControlException(e.GetMessage(),
						ErrorCode.Illegal, EXT_ILLEGAL_STATE, e);
				}
				catch (IllegalParameterException e)
				{
					throw new PosControlException(e.GetMessage(), ERROR_UNDEFINED, e);
				}
			}
		}

		/// <summary>
		/// A BeginRemoval method starts the check removal processing.
		/// </summary>
		/// <param name="timeout">specifies the timeout value (in milliseconds) for the check to be removed.
		/// </param>
		public override void BeginRemoval(Int32 timeout)
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			CheckOpenClaimEnable();

			if (strUposVersion == UPOS_FLAG_FALSE)
			{
				CheckInitialized();
			}
			if (timeout < 0 && timeout != TIMEOUT_FOREVER)
			{
				throw new PosControlException("Parameter is illegal.",
					ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}

			DoBeginRemoval(timeout);
		}

		/// <summary>
		/// DoBeginRemoval
		/// </summary>
		/// <param name="iTimeout">timeout</param>
		protected virtual void DoBeginRemoval(int iTimeout)
		{
			// get condition of CheckScanner Mechanism slip
			int iState = 0;
			iState = m_objCheckState.GetCheckSelect();

			CheckBeginRemovalFeasible(iState);

			// eject the slip when it is set
			if (iState == CHECK_STATE_SLIP_SET)
			{
				try
				{
					ChangeEjectMode();
				}
				catch (PosControlException e)
				{
					throw e;
				}
			}

			// wait until standby
			int iTimeoutState = 0;
			iTimeoutState = CHECK_STATE_STANDBY;
			WaitCheckStateChange(iTimeoutState, iTimeout);
    
			// The result is not used here. The call is kept for whatever state the check-state
			// object updates in it.
			m_objCheckState.IsRemovalSuccess();
		}

		/// <summary>
		/// CheckBeginRemovalFeasible
		/// </summary>
		/// <param name="iSlipState">slip state</param>
		protected virtual void CheckBeginRemovalFeasible(int iSlipState)
		{
			lock (m_objCheckState)
			{
				try
				{
					m_objCheckState.SetFormControlMode(FORM_EJECT);
					m_objCheckState.ConfirmCondition(CONFIRM_COVER_AND_SLIP);
				}
				catch (PrinterStateException e)
				{
					// When the slip already left during a timeout, for example by passing through
					// the printer, a failed eject check while in standby counts as success.
					if (iSlipState == CHECK_STATE_STANDBY
						&& m_objCheckState.IsRemovalSuccess())
					{
						// The case that paper was ejected in timeout.
						// For example the slip passes through the printer.
						return;
					}

					if (e.GetErrorCode() != PRINTER_STATE_FAILURE)
					{
						throw CreateUPOSException(e);
					}
					throw new PosControlException(e.GetMessage(),
						ErrorCode.Illegal, EXT_ILLEGAL_STATE, e);
				}
				catch (IllegalParameterException e)
				{
					throw new PosControlException(e.GetMessage(), ERROR_UNDEFINED, e);
				}
			}
		}

		/// <summary>
		/// A EndInsertion method ends the check insertion and starts scanning the check.
		/// </summary>
		public override void EndInsertion()
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			CheckOpenClaimEnable();
			if (strUposVersion == UPOS_FLAG_FALSE)
			{
				CheckInitialized();
			}

			// check Current Station
			UpdateCurrentStation();

			DoEndInsertion();
		}

		/// <summary>
		/// DoEndInsertion
		/// </summary>
		protected virtual void DoEndInsertion()
		{
			// get condition of CheckScanner Mechanism slip
			int iState = 0;
			iState = m_objCheckState.GetCheckSelect();
			try
			{
				CheckEndInsertionFeasible(iState);
			}
			catch (PosControlException e)
			{
				// Only a pending insertion wait is cancelled. CancelWaitInsertionMode does nothing
				// in this class, and its errors are discarded so the original error is rethrown.
				if (iState == CHECK_STATE_INSERT_WAIT)
				{
					try
					{
						CancelWaitInsertionMode();
					}
					catch (PosControlException) {}
				}
				throw e;
			}
			// start acquire scanner image
			try
			{
				StartScanProcess();
			}
			catch (PosControlException e)
			{
				throw e;
			}

			// wait result & error proccesing
			try
			{
				// If waiting fails or reports a scan error, the scan is cancelled and the state is
				// forced to unknown. Only a successful scan reaches EndScanProcess.
				WaitScanEvent();
				EndScanProcess();
			}
			catch (PosControlException e)
			{
				CancelScanProcess();
				ChangeUnknownMode();
				throw e;
			}
		}

		/// <summary>
		/// CheckEndInsertionFeasible
		/// </summary>
		/// <param name="iSlipState">slip state</param>
		protected virtual void CheckEndInsertionFeasible(int iSlipState)
		{
			lock (m_objCheckState)
			{
				try
				{
					m_objCheckState.SetFormControlMode(FORM_INSERT_END);
					m_objCheckState.ConfirmCondition(CONFIRM_COVER_AND_SLIP);
				}
				catch (PrinterStateException e)
				{
					if (e.GetErrorCode() != PRINTER_STATE_FAILURE)
					{
						throw CreateUPOSException(e);
					}
					if (e.GetErrorCodeExtended() == EXT_COVER_OPEN)
					{
						throw new PosControlException(e.Message,
							ErrorCode.Failure, EXT_COVER_OPEN, e);
					}
					// Ending insertion when no slip was ever waited for (none, standby or
					// released) is reported as an invalid insertion, not as an illegal state.
					if (iSlipState == CHECK_STATE_NONE
						|| iSlipState == CHECK_STATE_STANDBY
						|| iSlipState == CHECK_STATE_RELEASED)
					{
						throw new PosControlException(e.GetMessage(),
							ErrorCode.Extended, EXT_INVALID_INSERTION, e);
					}
					throw new PosControlException(e.GetMessage(),
						ErrorCode.Illegal, EXT_ILLEGAL_STATE, e);
				}
				catch (IllegalParameterException e)
				{
					throw new PosControlException(e.GetMessage(),
						ERROR_UNDEFINED, e);
				}
			}
		}

		/// <summary>
		/// A EndRemoval method ends the check removal processing.
		/// </summary>
		public override void EndRemoval()
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			CheckOpenClaimEnable();
			if (strUposVersion == UPOS_FLAG_FALSE)
			{
				CheckInitialized();
			}

			DoEndRemoval();
		}

		/// <summary>
		/// DoEndRemoval
		/// </summary>
		protected virtual void DoEndRemoval()
		{
			// get condition of CheckScanner Mechanism slip
			int iState = 0;
			iState = m_objCheckState.GetCheckSelect();

			CheckEndRemovalFeasible(iState);
		}

		/// <summary>
		/// CheckEndRemovalFeasible
		/// </summary>
		/// <param name="iSlipState">slip state</param>
		protected virtual void CheckEndRemovalFeasible(int iSlipState)
		{
			lock (m_objCheckState)
			{
				try
				{
					m_objCheckState.SetFormControlMode(FORM_EJECT_END);
					m_objCheckState.ConfirmCondition(CONFIRM_COVER_AND_SLIP);
				}
				catch (PrinterStateException e)
				{
					if (e.GetErrorCode() != PRINTER_STATE_FAILURE)
					{
						throw CreateUPOSException(e);
					}
					// Ending removal while the slip is still held, awaiting removal, ejecting or
					// being reinserted is reported as an invalid removal.
					if (iSlipState == CHECK_STATE_HOLD
						|| iSlipState == CHECK_STATE_REMOVE_WAIT
						|| iSlipState == CHECK_STATE_EJECT
						|| iSlipState == CHECK_STATE_REINSERT)
					{
						throw new PosControlException(e.GetMessage(),
							ErrorCode.Extended, EXT_INVALID_REMOVAL, e);
					}
					throw new PosControlException(e.GetMessage(),
						ErrorCode.Illegal, EXT_ILLEGAL_STATE, e);
				}
				catch (IllegalParameterException e)
				{
					throw new PosControlException(e.GetMessage(),
						ERROR_UNDEFINED, e);
				}
			}
		}

		/// <summary>
		/// A DefineCropArea method defines a rectangular cropped image portion of the check image and assigns the specified image with a user-specified reference number.
		/// </summary>
		/// <param name="cropAreaId">Specifies the integer identifier for the crop area to be defined.</param>
		/// <param name="x">specifies the beginning x coordinate of the crop area.</param>
		/// <param name="y">specifies the beginning y coordinate of the crop area.</param>
		/// <param name="width">indicates the width of the crop area.</param>
		/// <param name="height">indicates the height of the crop area.</param>
		protected override void DefineCropArea(
			Opos.PointOfService.CropAreaID cropAreaId,
			Int32 x, 
			Int32 y,
			Opos.PointOfService.CropAreaPosition width,
			Opos.PointOfService.CropAreaPosition height
		)
		{
			int	iCropAreaId;
			int	iWidth;
			int	iHeight;
			lock (this)
			{
				CheckOpenClaimEnable();
				iCropAreaId = (int) cropAreaId;
				iWidth = (int) width;
				iHeight = (int) height;
				if (!m_objProperties.GetCapDefineCropArea() ) 
				{
					throw new PosControlException("There is no function.",
												  ErrorCode.Illegal, EXT_NO_FUNCTION);
				}
				int	iQuality = m_objProperties.GetQuality();

				int	iMode = m_objProperties.GetMapMode();
				switch (iCropAreaId)
				{
					// -2 removes all crop areas. -1 (whole image) defines nothing, and only the
					// count is refreshed.
					case CROP_AREA_RESET:
						m_objCropArea.RemoveAll();
						break;
					case CROP_AREA_ALL:
						break;
					default:
						// Coordinates are converted to dots. Negative values pass through
						// unconverted through ConvertMapToDot.
						m_objCropArea.DefineCropArea(iCropAreaId
							,ConvertMapToDot(x, iMode, iQuality)
							,ConvertMapToDot(y, iMode, iQuality)
							,ConvertMapToDot(iWidth, iMode, iQuality)
							,ConvertMapToDot(iHeight, iMode, iQuality));
						break;
				}
				m_objProperties.SetCropAreaCount(m_objCropArea.GetDefineCropCount());
			}
		}

		/// <summary>
		/// ConvertMapToDot
		/// </summary>
		/// <param name="iValue">value</param>
		/// <param name="iMapMode">mapmode</param>
		/// <param name="iQuality">quality</param>
		/// <returns>dot</returns>
		protected virtual int ConvertMapToDot(int iValue, int iMapMode, int iQuality)
		{
			// Negative values pass through unchanged, so special values reach the crop container
			// as given.
			if (iValue < 0)
			{
				return iValue;
			}
			return UnitConversion.ConvertMapToDot(iValue, iMapMode, iQuality);
		}

		/// <summary>
		/// A ClearImage method deletes stored check images from the image storage. 
		/// When all is specified, all the stored files are deleted. 
		/// </summary>
		/// <param name="by">Specifies target date being deleted.</param>
		public override void ClearImage(Microsoft.PointOfService.CheckImageClear by)
		{
			int	iFileIndex;
			int	iBy;
			lock (this)
			{
				CheckOpenClaimEnable();
				if (!m_objProperties.GetCapStoreImageFiles())
				{
					throw new PosControlException("There is no function.",
						ErrorCode.Illegal, EXT_NO_FUNCTION);
				}
				// this method is clear all
				if (by == CheckImageClear.All)
				{
					m_objStorageMemory.DeleteAll();
				}
				else
				{
					iFileIndex = 0;
					iBy = 0;
					switch (by)
					{
						case CheckImageClear.FileId:
							iBy = LOCATE_FILE_ID;
							break;
						case CheckImageClear.FileIndex:
							iBy = LOCATE_FILE_INDEX;
							break;
						case CheckImageClear.ImageTagData:
							iBy = LOCATE_TAG;
							break;
						default:
							// throw Exception when parameter was irregular.
							throw new PosControlException("Parameter is illegal."
								, ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
					}

					// find near FileIndex
					iFileIndex = GetStorageFileIndex(iBy);

					// delete itself
					m_objStorageMemory.DeleteAt(iFileIndex);
				}
				m_objProperties.SetRemainingImagesEstimate(m_objStorageMemory.GetRemainingImagesEstimate());
				m_objProperties.SetImageMemoryStatus(m_objStorageMemory.GetImageMemoryStatus());
			}
		}

		/// <summary>
		/// A method retrieves the image of the specified crop area and publishes it with a data event. 
		/// </summary>
		/// <param name="cropAreaId">Specifies the integer identifier for the crop area to be retrieved.</param>
		protected override void RetrieveImage(Opos.PointOfService.CropAreaID cropAreaId)
		{
			int	iCropAreaId;
			byte[]	abyImageData;
			int	iFileIndex;
			string	strFileId;
			string	strImageTagData;
			lock (this)
			{
				CheckOpenClaimEnable();
				iCropAreaId = (int) cropAreaId;

				// After RetrieveMemory the converter holds the retrieved image rather than a fresh
				// scan, so crop retrieval is blocked until the next scan.
				if (m_bExecutedRetrieveMemory)
				{
					throw new PosControlException("This function cannot be used after the RetrieveMemory.",
						ErrorCode.Illegal, EXT_ILLEGAL_STATE);
				}

				abyImageData = null;
				abyImageData = GetImageDataBytes(iCropAreaId);
				iFileIndex = 0;
				strFileId = null;
				strImageTagData = null;
				iFileIndex = m_objProperties.GetFileIndex();
				strFileId = m_objProperties.GetFileID();
				strImageTagData = m_objProperties.GetImageTagData();
				QueueDataEvent(abyImageData, iFileIndex, strFileId, strImageTagData);
			}
		}

		/// <summary>
		/// A method retrieves the check image and its image information from the image storage, and publishes it with a data event. 
		/// </summary>
		/// <param name="by">Specifies parameter to be searched.</param>
		public override void RetrieveMemory(Microsoft.PointOfService.CheckImageLocate by)
		{
			byte[]	abyImageData;
			string[]	astrFileID;
			string[]	astrImage;
			int	iFileIndex;
			string	astrBuff;
			System.IO.MemoryStream	objByteArrayInputStream;
			CheckScannerProperties	objCheckScannerProperties;
			lock (this)
			{
				CheckOpenClaimEnable();

				if (!m_objProperties.GetCapStoreImageFiles())
				{
					throw new PosControlException("There is no function.",
						ErrorCode.Illegal, EXT_NO_FUNCTION);
				}
				// initialize
				abyImageData = null;
				string[] strBuff = {""};
				astrFileID = strBuff;
				string[] strBuff1 = {""};
				astrImage = strBuff1;

				// get FileIndex
				iFileIndex = GetStorageFileIndex((int)by);

				// search by the image tag data
				if (CapImageTagData && by == CheckImageLocate.ImageTagData)
				{
					iFileIndex = 0;
						
						astrBuff = m_objProperties.GetImageTagData();
						astrImage[0] = astrBuff;
				}

				// update data
				abyImageData = m_objStorageMemory.Retrieve(ref iFileIndex, astrFileID, astrImage);  
				try
				{
					m_objImageConverter.UpdateImageDataBytes(abyImageData);
				}
				catch (IllegalParameterException e)
				{
					throw new PosControlException("retrieveMemory", ERROR_UNDEFINED, e);
				}
				// Building the bitmap decodes the bytes as an image. Undecodable data throws here,
				// before FileIndex, FileID, tag data or the data event are updated.
				objByteArrayInputStream = new System.IO.MemoryStream(abyImageData);
				new System.Drawing.Bitmap(objByteArrayInputStream);

				// Property update
				objCheckScannerProperties = null;
				objCheckScannerProperties = m_objProperties;
				objCheckScannerProperties.SetFileIndex(iFileIndex);
				objCheckScannerProperties.SetFileID(astrFileID[0]);
				objCheckScannerProperties.SetImageTagData(astrImage[0]);

				// event convert
				QueueDataEvent(abyImageData, iFileIndex, astrFileID[0], astrImage[0]);
				// Once set, RetrieveImage is refused until a new scan clears this flag in
				// UpdateImage.
				m_bExecutedRetrieveMemory = true;
			}
		}

		/// <summary>
		/// A StoreImage method stores the image of the specified crop area in the image storage.
		/// </summary>
		/// <param name="cropAreaId">Specifies the integer identifier for the crop area to be stored.</param>
		protected override void StoreImage(Opos.PointOfService.CropAreaID cropAreaId)
		{
			int	iCropAreaId;
			byte[]	abyImageData;
			int	iFileIndex;
			string	strFileId;
			string	strImageTagData;
			lock (this)
			{
				CheckOpenClaimEnable();
				iCropAreaId = (int) cropAreaId;

				if (!m_objProperties.GetCapStoreImageFiles())
				{
					throw new PosControlException("There is no function.",
						ErrorCode.Illegal, EXT_NO_FUNCTION);
				}

				// image of the crop area
				abyImageData = null;
				abyImageData = GetImageDataBytes(iCropAreaId);

				// store it into memory
				iFileIndex = 0;
				strFileId = null;
				strImageTagData = null;
				strFileId = m_objProperties.GetFileID();
				strImageTagData = m_objProperties.GetImageTagData();
				iFileIndex = m_objStorageMemory.Store(abyImageData, strFileId, strImageTagData);
				m_objProperties.SetFileIndex(iFileIndex);
				m_objProperties.SetRemainingImagesEstimate(m_objStorageMemory.GetRemainingImagesEstimate());
				m_objProperties.SetImageMemoryStatus(m_objStorageMemory.GetImageMemoryStatus());
			}
		}
		
		/// <summary>
		/// Before firing the posted event, updates the image data property.
		/// </summary>
		/// <param name="posEvent">Event information.</param>
		protected override void PreFireEvent(Microsoft.PointOfService.DataEventArgs posEvent)
		{
			// PreFireEvent and QueueDataEvent lock the same queue. Items therefore leave in the
			// order their events were queued, one item per DataEvent.
			lock (m_vImageDataQueue.SyncRoot)
			{
				if (m_vImageDataQueue.Count <= 0)
				{
					// An empty queue, for example after ClearInput between queueing and firing,
					// fires the event without changing ImageData.
					return;
				}
				DataEventItemStruct objData = (DataEventItemStruct) m_vImageDataQueue.Dequeue();

				// Data of the first element is written in a property. 
				CheckScannerProperties objProperties = m_objProperties;
				objProperties.SetImageData(objData.GetImageData());
				// DataCount reports the items still waiting after this one was taken. With three
				// queued it becomes 2.
				m_objProperties.SetDataCount(m_vImageDataQueue.Count);
			}

			// data event disable:It is necessary to set after setting ImageData!!
			m_objProperties.SetDataEventEnabled(false);
		}

		/// <summary>
		/// adapts to "PrinterResponseEvent". 
		/// </summary>
		/// <param name="printerResponseEvent">PrinterResponseEvent</param>
		public virtual void NotifyPrinterResponse(PrinterResponseEvent printerResponseEvent)
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			// Only power-init responses are handled. An off response starts re-initialization with
			// the device's reset counter, and a zero counter skips it.
			if (printerResponseEvent.GetResponseType() == RESPONSE_POWER_INIT)
			{
				// power off
				if (printerResponseEvent.GetResponseInt() == RESPONSE_POWER_OFF)
				{
					m_iPrinterInitializeCount = printerResponseEvent.GetResetCounter();

					// execute Printer Initialize
					if (m_iPrinterInitializeCount != 0
						&& m_objPrinterInit != null)
					{
						m_objPrinterInit.InitializeDevice(m_iPrinterInitializeCount);
						// When initialization is still in progress, the state object is held in
						// initializing mode (no status events) until NotifyInitComplete calls
						// EndInitialize with the same counter.
						if (m_objPrinterInit.CheckInitializeProgress(m_iPrinterInitializeCount) != INIT_COMPLETED) 
						{
							// STS, power on
							if (strUposVersion == UPOS_FLAG_FALSE)
							{
								m_bInitialized = false;
							}
							m_objServiceHelper.NotifyInitialization(true, m_iPrinterInitializeCount);
							// no printer status change and event notification
							m_objCheckState.StartInitialize(m_iPrinterInitializeCount);
						}
					}
				}
				else
				{
					// command related errors
					printerResponseEvent.GetResponseInt();
				}
			}
		}

		/// <summary>
		/// StateEvent Source handling
		/// </summary>
		/// <param name="stateEvent">StateEvent object that issued the event</param>
		public virtual void UpdateState(StateEvent stateEvent)
		{
			// slip event
			if (stateEvent.GetEventType() == EVENT_SLIP)
			{
				int iSlip = stateEvent.GetState();
				switch (iSlip)
				{
					case SLIP_SIDE_FRONT: // front
						m_iSlipSide = SLIP_SIDE_FRONT;
						break;

					case SLIP_SIDE_BACK: // back
						m_iSlipSide = SLIP_SIDE_BACK;
						break;

					// The side is volatile because slip events arrive on another thread and
					// PreScan reads it without a lock.
					case SLIP_OUT: // slip out
						m_iSlipSide = -1;
						break;

					default:
						break;
				}
				// Slip events never produce a power StatusUpdate.
				return;
			}

			// Not Status Event
			if (stateEvent.GetEventType() != EVENT_STATUS)
			{
				return;
			}

			// Printer Status notification
			lock (base.CommonProperties)
			{
				int iPower = (int)PowerState.Unknown;
				int iState = stateEvent.GetState();
				switch (iState)
				{
					case (int)PowerState.Online:
						iPower = (int)PowerState.Online;
						break;
					case (int)PowerState.Offline:
						iPower = (int)PowerState.Offline;
						break;
					case (int)PowerState.Off:
						iPower = (int)PowerState.Off;
						break;
					case (int)PowerState.OffOffline:
						iPower = (int)PowerState.OffOffline;
						break;
				}

				// notify only when power notification is enabled and the device is enabled
				if (PowerNotify != PowerNotification.Enabled
					|| !base.DeviceEnabled
					|| iPower == (int)PowerState.Unknown)
				{
					return;
				}
				// filter repeating event
				if (iPower == m_objProperties.GetPowerState())
				{
					return;
				}

				StatusUpdateEventArgs objStatusUpdateEvent
					= new StatusUpdateEventArgs(iState);
				m_objProperties.SetPowerState(iPower);
				QueueEvent(objStatusUpdateEvent);
			}
		}

		/// <summary>
		/// Completion of report initial
		/// </summary>
		/// <param name="e">Completion of report event</param>
		public virtual void NotifyInitComplete(PrinterInitializeEvent e)
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (strUposVersion == UPOS_FLAG_FALSE)
			{
				// When enabling is waiting on initialization, completion finishes the enable.
				// Otherwise only the current state is re-sent.
				if (m_bDuringDeviceEnabled)
				{
					DoDeviceEnabled(true);
					m_bDuringDeviceEnabled = false;
				}
				else
				{
					m_objCheckState.NotifyStatusUpdate(new UpdateState(UpdateState));
				}
				m_bInitialized = true;
			}
			if (m_bSupportStatistics)
			{
				// statistics processing
				m_objServiceHelper.NotifyInitialization(false, e.GetResetCount());
				// update statistics information
				m_objServiceHelper.SaveStatisticsData(false);

				// compare previous serial number and device serial number
				if (m_objPrinterInit.GetSerialNo() != null
					&& m_objPrinterInit.GetSerialNo().Length != 0
					&& m_objServiceHelper.GetDeviceSerialNumber() != null
					&& m_objServiceHelper.GetDeviceSerialNumber().Length != 0
					&& !m_objServiceHelper.GetDeviceSerialNumber().Equals(m_objPrinterInit.GetSerialNo()))
				{
					m_objServiceHelper.DeleteStatisticsInstance();
					InitializeStatistics();
				}
			}

			// Re-enabling on and event to confirm the state 
			m_objCheckState.EndInitialize(e.GetResetCount());
		}

		/// <summary>
		/// reponding scan complete event
		/// </summary>
		/// <param name="objEvent">ScanCompleteEvent instance</param>
		public virtual void ScanComplete(ScanCompleteEvent objEvent)
		{
			ScanImageDataStruct[] astrImageDataArray = objEvent.GetScanDataArray();
			bool bScanData = false;

			// owner object to execute the wait is performed.
			object tempObject;
			tempObject = m_objScanning;
			System.Threading.Monitor.Enter(tempObject);
			try
			{
				// Do not have the object waiting;
				if (!m_bScanning)
				{
					return;
				}
				// An image is taken only when exactly one data block with non-null data arrives.
				// Otherwise the scan still completes, but without data or a DataAvailable status.
				if (astrImageDataArray != null && astrImageDataArray.Length == 1
					&& astrImageDataArray[0].GetData() != null)
				{
					// extends conversion and generate image instance
					UpdateImage(astrImageDataArray[0]);
					bScanData = true;
				}

				// The scan is counted as successful even when no usable image data arrived.
				m_objServiceHelper.CountData(STATISTICS_SCAN_OK,1);

				// no data event in health check mode
				if (m_objServiceHelper.IsHealthMode() == false)
				{
					// notify data available
					if (bScanData)
					{
						StatusUpdateEventArgs objStatusUpdateEvent
							= new StatusUpdateEventArgs(STATUS_DATA_AVAILABLE);
						QueueEvent(objStatusUpdateEvent);
					}
				}

				// The flag is cleared and the waiter is pulsed under the same monitor that
				// WaitScanEvent holds, so the waiter cannot miss the change between its check and
				// its wait.
				m_bScanning = false;
				// The error code is reset on completion, so a storage error recorded earlier in a
				// bypassed scan does not reach WaitScanEvent.
				m_iScanError = 0;
				System.Threading.Monitor.Pulse(m_objScanning);
			}
			finally
			{
				System.Threading.Monitor.Exit(tempObject);
			}

		}

		/// <summary>
		/// reponding scan error event
		/// </summary>
		/// <param name="objEvent">ScanErrorEvent instance</param>
		public virtual void ScanError(ScanErrorEvent objEvent)
		{
			int	iErrorCode = objEvent.GetErrorCode();
			int	iResponse = ERROR_RESPONSE_IGNORE;

			// owner object to execute the wait is performed.
			object tempObject;
			tempObject = m_objScanning;
			System.Threading.Monitor.Enter(tempObject);
			try
			{
				// Do not have the object waiting;
				if (!m_bScanning)
				{
					return;
				}

				// call receiving error when communication error
				if (iErrorCode == SCAN_ERROR_RECEIVE)
				{
					// if retry counter is the pre-decided error count or more, 
					// end of scanning error process
					if (m_iRetryCount < m_iMaxRetryCount)
					{
						iResponse = ERROR_RESPONSE_RETRY;
						m_iRetryCount++;
					}
				}
				// un-recover error other than communication error：flash error 
				else if (iErrorCode == SCAN_ERROR_MEMORY_DELETE
					|| iErrorCode == SCAN_ERROR_MEMORY_FULL
					|| iErrorCode == SCAN_ERROR_MEMORY_WRITE)
				{
					// If the storage function is incorporated, choose to keep 
					// the captured image in driver level
					if (m_objConfig.GetDeviceStorageMode() == STORAGE_DEVICE)
					{
						iResponse = ERROR_RESPONSE_BYPASS;
					}
					// save error code and end the scanning latest
					m_iScanError = iErrorCode;
				}

				// if no response setting is performed, the scanning is ended
				if (iErrorCode != SCAN_ERROR_NONE && iResponse == ERROR_RESPONSE_IGNORE)
				{
					m_bScanning = false;
					// save the error code in the driver
					m_iScanError = iErrorCode;
					System.Threading.Monitor.Pulse(m_objScanning);
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(tempObject);
			}

			// count the scan error outside the synchronized block
			if (iErrorCode != SCAN_ERROR_NONE && iResponse == ERROR_RESPONSE_IGNORE)
			{
				m_objServiceHelper.CountData(STATISTICS_SCAN_NG,1);
			}
			// The chosen response goes back to the scanning control, which decides from it whether
			// to retry, bypass or stop.
			objEvent.SetErrorResponse(iResponse);
		}

		/// <summary>
		/// class initialize
		/// </summary>
		protected virtual void InitializeServiceSetting()
		{
			m_objConfig = new CheckScannerConfigStruct();

			int iBuffValue = 0;
			bool bBuffValue = false;
			string strBuffValue = "";
			try
			{
				m_bSupportStatistics = m_objEntry.GetBooleanValue("SupportStatistics");
				iBuffValue = m_objEntry.GetIntValue("SharpnessWith");
				m_objConfig.SetSharpnessMode(iBuffValue);
				bBuffValue = m_objEntry.GetBooleanValue("RotateImage");
				m_objConfig.SetRotate(bBuffValue);
				iBuffValue = m_objEntry.GetIntValue("DeviceStorageMode");
				m_objConfig.SetDeviceStorageMode(iBuffValue);
				bBuffValue = m_objEntry.GetBooleanValue("PreScan");
				m_objConfig.SetPreScanEnable(bBuffValue);
				iBuffValue = m_objEntry.GetIntValue("TrimMargin");
				m_objConfig.SetTrimMargin(iBuffValue);
				iBuffValue = m_objEntry.GetIntValue("ReadBinary");
				m_objConfig.SetReadMode(iBuffValue);
				iBuffValue = m_objEntry.GetIntValue("ReadTimeout");
				m_iReadTimeout = iBuffValue;
				iBuffValue = m_objEntry.GetIntValue("RetryCount");
				m_iMaxRetryCount = iBuffValue;
				strBuffValue = m_objEntry.GetStringValue("StorageDirectory");
				m_strStorageDirectory = strBuffValue;
				iBuffValue = m_objEntry.GetIntValue("JPEGCompressGrayScale");
				// The entry stores a compression percentage. JPEG quality is its complement, so a
				// setting of 25 gives quality 75.
				m_iJpegGrayScaleQuality = 100 - iBuffValue;
				iBuffValue = m_objEntry.GetIntValue("JPEGCompressMono");
				m_iJpegMonoQuality = 100 - iBuffValue;
			}
			catch (IllegalParameterException) {}
			catch (UPOSEntryException)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService);
			}
			InitializeSharpnessSetting();
			InitializeTrimSetting();
			InitializeContrastSetting();
			// Ten filter slots are allocated, which bounds the 1-based area number accepted by the
			// image-filter DirectIO.
			m_objConfig.SetFilterAreas(new System.Drawing.Rectangle[10]);
		}
  
		/// <summary>
		/// set initialize  sharp config
		/// </summary>
		protected virtual void InitializeSharpnessSetting()
		{
			SharpnessConfigStruct objConfig = new SharpnessConfigStruct();
			SharpnessConfigStruct objBackup = null;
			m_aobjSharpnessConfig = new SharpnessConfigStruct[2];
			int iIntValue = 0;
			float fFloatValue = 0;

			// Note : do not initialize the square size with this setting file.
			try
			{
				iIntValue = m_objEntry.GetIntValue("Threshold");
				objConfig.SetBiTonalThreshold(iIntValue);
				iIntValue = m_objEntry.GetIntValue("BlackThreshold");
				objConfig.SetBlackThreshold(iIntValue);
				iIntValue = m_objEntry.GetIntValue("WhiteThreshold");
				objConfig.SetWhiteThreshold(iIntValue);
				// The threshold settings are shared by both sharpness configurations. The clone
				// taken here becomes the monochrome set, index 0, and the original the grayscale
				// set, index 1.
				objBackup = (SharpnessConfigStruct) objConfig.Clone();
				fFloatValue = m_objEntry.GetFloatValue("SharpnessGrayScaleCenterWeight");
				objConfig.SetCenterWeight(fFloatValue);
				fFloatValue = m_objEntry.GetFloatValue("SharpnessGrayScaleEdgesWeight");
				// Edge weights are stored negated, so a configured 0.5 becomes -0.5.
				objConfig.SetBorderWeight(fFloatValue * -1);
				iIntValue = m_objEntry.GetIntValue("SharpnessGrayScaleTableSize");
				objConfig.SetMatrixSize(iIntValue);
				fFloatValue = m_objEntry.GetFloatValue("SharpnessMonoCenterWeight");
				objBackup.SetCenterWeight(fFloatValue);
				fFloatValue = m_objEntry.GetFloatValue("SharpnessMonoEdgesWeight");
				objBackup.SetBorderWeight(fFloatValue * -1);
				iIntValue = m_objEntry.GetIntValue("SharpnessMonoTableSize");
				objBackup.SetMatrixSize(iIntValue);
				m_aobjSharpnessConfig[0] = objBackup;
				m_aobjSharpnessConfig[1] = objConfig;
			}
			catch (IllegalParameterException) {}
			catch (UPOSEntryException)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService);
			}
		}

		/// <summary>
		/// set initialize trim config
		/// </summary>
		protected virtual void InitializeTrimSetting()
		{
			TrimConfigStruct objConfig = new TrimConfigStruct();
			m_aobjTrimConfig = new TrimConfigStruct[2];
			int iIntValue = 0;
                
			try
			{
				iIntValue = m_objEntry.GetIntValue("CropingThreshold");
				objConfig.SetThreshold(iIntValue);
				m_aobjTrimConfig[0] = (TrimConfigStruct) objConfig.Clone();
				m_aobjTrimConfig[1] = objConfig;
			}
			catch (IllegalParameterException) {}
			catch (UPOSEntryException)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService);
			}
			// The check station (index 0) trims default sides with maximums of 500. The card
			// station (index 1) does not trim.
			m_aobjTrimConfig[0].SetTrimSide(TRIM_DEFAULT_SIDES);
			m_aobjTrimConfig[0].SetMaxLeft(500);
			m_aobjTrimConfig[0].SetMaxBottom(500);
			m_aobjTrimConfig[1].SetTrimSide(TRIM_NONE);
		}
        
		/// <summary>
		/// Initialize contrast class
		/// </summary>
		protected internal virtual void InitializeContrastSetting()
		{
			ContrastConfigStruct objConfig = new ContrastConfigStruct();
			m_aobjContrastConfig = new ContrastConfigStruct[1];
			int iIntValue = 0;

			try
			{
				// Each contrast value is optional on its own. Any failure keeps that field's
				// default.
				try
				{
					iIntValue = m_objEntry.GetIntValue("ContrastType");
					objConfig.SetType(iIntValue);
				}
				catch (System.Exception) {}
				try
				{
					iIntValue = m_objEntry.GetIntValue("ContrastRatio");
					objConfig.SetRatio(iIntValue);
				}
				catch (System.Exception) {}

				m_aobjContrastConfig[0] = objConfig;
			}
			catch (IllegalParameterException) {}
			catch (UPOSEntryException)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService);
			}
		}

		/// <summary>
		/// setting initialization by Printer_Entry class values
		/// </summary>
		protected virtual void InitializePrinterSetting()
		{
			try
			{
				m_iPrinterInitializeTimeout = m_objEntry.GetIntValue("InitializeResponseTimeout");
			}
			catch
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService);
			}

			try
			{
				m_iPrinterInitializeInterval = m_objEntry.GetIntValue("InitializeThreadTime");
			}
			catch
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService);
			}

			try
			{
				m_iPrinterMemorySwitch = m_objEntry.GetIntValue("MemorySwitch");
			}
			catch
			{
				throw new PosControlException("The information is not described in XML.", ErrorCode.NoService);
			}
			
			// read first : CheckScanner only
			try
			{
				// The scanner-specific clamp time wins, then the default entry, then 0. The result
				// is clamped to 0..6400.
				m_iClampTime = m_objEntry.GetIntValue("CheckScannerSlpClampTime");
			}
			catch
			{
				// ignore
				try
				{
					m_iClampTime = m_objEntry.GetIntValue("DefaultSlpClampTime");
				}
				catch
				{
					// ignore
					m_iClampTime = 0;
				}
			}
			if (m_iClampTime < 0)
			{
				m_iClampTime = 0;
			}
			if (MAX_CLAMP_TIME < m_iClampTime)
			{
				m_iClampTime = MAX_CLAMP_TIME;
			}
		}


		/// <summary>
		/// Read device specific information
		/// </summary>
		/// <param name="strDeviceName">device name</param>
		/// <returns>
		/// BaseXMLDeviceInfo instance
		/// </returns>
		protected virtual BaseXMLDeviceInfo LoadDeviceInfo(string strDeviceName)
		{
			string	strPath = "";
			BaseXMLDeviceInfo	objXmlParser = null;

			// read from information XML File. 
			try
			{
				strPath = m_objEntry.GetStringValue("ConfigurationFile");
			}
			catch (System.Exception e)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService, e);
			}
			if (strPath.Length == 0)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService);
			}

			try
			{
				XMLParser.ExecuteParser(strPath);

				XMLParser objTmpDevParser = new XMLParser();
				objXmlParser = objTmpDevParser.GetDeviceInfo(strDeviceName);
			}
			catch (System.Exception e)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService, e);
			}
			return objXmlParser;
		}
        
		/// <summary>
		/// setting initialization by Configuration values
		/// </summary>
		/// <param name="objDeviceInfo">BaseXMLDeviceInfo instance</param>
		protected virtual void ReadDeviceConfig(BaseXMLDeviceInfo objDeviceInfo)
		{
			try
			{
				m_strDeviceName = objDeviceInfo.GetDeviceName();
        
				m_strStatisticsClassName = objDeviceInfo.GetValue("Common", "Statistics");
				m_strStatisticsAssemblyName = objDeviceInfo.GetValue("Common", "StatisticsAssem");
        
				m_strAnalyzerClassName = objDeviceInfo.GetValue("PrinterIO", "ResponseAnalyzer");
				m_strAnalyzerAssemblyName = objDeviceInfo.GetValue("PrinterIO", "ResponseAnalyzerAssem");
        
				m_strInitClassName = objDeviceInfo.GetValue("PrinterInitialize", "PrinterInitialization");
				m_strInitAssemblyName = objDeviceInfo.GetValue("PrinterInitialize", "PrinterInitializationAssem");
        
				m_strExceptionClassName = objDeviceInfo.GetValue("PrinterCommon", "UposException");
				m_strExceptionAssemblyName = objDeviceInfo.GetValue("PrinterCommon", "UposExceptionAssem");

				m_strScanClassName = objDeviceInfo.GetValue("CheckScannerScan", "CheckScanningControl");
				m_strScanAssemblyName = objDeviceInfo.GetValue("CheckScannerScan", "CheckScanningControlAssem");

				m_strImageClassName = objDeviceInfo.GetValue("CheckScannerImage", "CheckImageConverter");
				m_strImageAssemblyName = objDeviceInfo.GetValue("CheckScannerImage", "CheckImageConverterAssem");

				m_strComponentClassName = objDeviceInfo.GetValue("CheckScannerImage", "CheckImageComponentFactory");
				m_strComponentAssemblyName = objDeviceInfo.GetValue("CheckScannerImage", "CheckImageComponentFactoryAssem");

				string strVersion = objDeviceInfo.GetValue("CheckScannerVersion", "ServiceObjectVersion");
				// The version string is split by position: the first character is the major
				// version, the next three are the minor, and the rest is the build. For example
				// "1014002" gives 1.14.2. A string shorter than four characters throws, and the
				// general catch below reports it as an undefined error.
				CommonProperties.ServiceObjectVersion = new Version(
					System.Int32.Parse(strVersion.Substring(0, 1)),
					System.Int32.Parse(strVersion.Substring(1, 3)),
					System.Int32.Parse(strVersion.Substring(4)));

				string strDescription = m_objEntry.GetStringValue("DeviceDesc");
				string strReleasedYear = objDeviceInfo.GetValue("CheckScannerVersion", "UpdatedYear");
				CommonProperties.ServiceObjectDescription = m_objServiceHelper.CreateDeviceDescription(strDescription, strReleasedYear);
			}
			catch (XMLParserException e)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService, e);
			}
			catch (System.Exception e)
			{
				throw new PosControlException(e.Message, ERROR_UNDEFINED, e); 
			}
		}
        
		/// <summary>
		/// Property setting
		/// </summary>
		protected virtual void InitializeProperties()
		{
			int iRet = m_objPort.GetCapPowerStatus();
			switch (iRet)
			{
				// 2 means status-monitor power reporting (Advanced) and 1 means standard. Anything
				// else disables power reporting.
				case 2://StatusMonitor
					m_objProperties.SetCapPowerReporting((int)PowerReporting.Advanced);
					break;
				case 1://HardwareISR or Software
					m_objProperties.SetCapPowerReporting((int)PowerReporting.Standard);
					break;
				default:
					m_objProperties.SetCapPowerReporting((int)PowerReporting.None);
					break;
			}

			// function judgment that a device has
			m_objProperties.SetCapAutoSize(true);
			m_objProperties.SetCapDefineCropArea(true);
			m_objProperties.SetCapMICRDevice(true);

			m_objProperties.SetCapStoreImageFiles(true);
			m_objProperties.SetCapImageTagData(true);

			// statistics function
			m_objProperties.SetCapStatisticsReporting(m_bSupportStatistics);
			m_objProperties.SetCapUpdateStatistics(m_bSupportStatistics);
			m_objServiceHelper.SetCapability(m_bSupportStatistics, m_bSupportStatistics);
		}
			
		/// <summary>
		/// add the scan station
		/// </summary>
		protected virtual void InitializeStation()
		{
			m_aobjStationArray = new ScanStation[2];
			// check station
			m_aobjStationArray[0] = CreateCheckStationInstance();
			// card station
			m_aobjStationArray[1] = CreateCardStationInstance();
			ScanStation objCheck = m_aobjStationArray[0];
			StationProperties objProperties = objCheck.GetStationProperties();
			m_objProperties.SetStationProperties(objProperties);
			m_objCurrentStation = objCheck;
		}

		/// <summary>
		/// get Storage Directory Name
		/// </summary>
		/// <returns>the path string</returns>
		protected virtual string GetStorageDirectory()
		{
			string strStorageDirectory = m_strStorageDirectory;
			if (strStorageDirectory.Equals(""))
			{
				// directory name from the port name
				string strPortName = m_objPortStruct.GetPortName();
				
				strPortName = strPortName.Replace(System.IO.Path.DirectorySeparatorChar, '_');
				strPortName = strPortName.Replace('.', '_');
				// Port names become directory names. "COM3" becomes "Serial3" and "LPT1" becomes
				// "Parallel1", with path separators and dots replaced by underscores.
				if (strPortName.StartsWith("COM"))
				{
					strPortName = "Serial" + strPortName.Substring(3);
				}
				if (strPortName.StartsWith("LPT"))
				{
					strPortName = "Parallel" + strPortName.Substring(3);
				}


				// bind to the service temporary path
				string strPath = "";
				// An empty StorageDirectory setting stores images under the service temporary
				// "CSMemory" path, in one subfolder per port.
				strPath = XMLParser.GetServiceTemporaryPath("CSMemory");
				strPath = System.IO.Path.Combine(strPath, strPortName);
				strStorageDirectory = strPath;
			}
			return strStorageDirectory;
		}
            
		/// <summary>
		/// sets the read area and the filter areas of the scan setting
		/// </summary>
		/// <param name="objSetting">scan setting object</param>
		protected virtual void SetScanningAreaSetting(ScanSettingStruct objSetting)
		{
			// scan setting
			objSetting.SetReadArea(System.Drawing.Rectangle.Empty);
			objSetting.SetFilterAreas(null);

			// check scan range
			if (!m_objConfig.GetReadArea().Equals(System.Drawing.Rectangle.Empty))
			{
				objSetting.SetReadArea(
					AdjustCommandRectangle(m_objConfig.GetReadArea()));
			}

			// check filter 
			System.Drawing.Rectangle[] objPasteArray = m_objConfig.GetFilterAreas();
			if (objPasteArray == null)
			{
				return;
			}

			// Coordinate conversion
			int iSize = objPasteArray.Length;
			System.Drawing.Rectangle[] objAdjustedArray
				= new System.Drawing.Rectangle[iSize];
			for (int i = 0;i < iSize;i++)
			{
				objAdjustedArray[i] = AdjustCommandRectangle(objPasteArray[i]);
			}
			objSetting.SetFilterAreas(objAdjustedArray);
		}

		/// <summary>
		///  checks whether all image filter areas are empty
		/// </summary>
		protected virtual bool IsImageFilterEmpty()
		{
			bool bEmpty = true;
			System.Drawing.Rectangle[] objPasteArray = m_objConfig.GetFilterAreas();
			if (objPasteArray == null)
			{
				return bEmpty;
			}
			int iSize = objPasteArray.Length;
			for (int i = 0;(i < iSize) && bEmpty;i++)
			{
				if (!objPasteArray[i].Equals(System.Drawing.Rectangle.Empty))
				{
					bEmpty = false;
				}
			}
			return bEmpty;
		}

		/// <summary>
		/// create CheckStation instance
		/// </summary>
		/// <returns>instance of ScanStation</returns>
		protected virtual ScanStation CreateCheckStationInstance()
		{
			ScanStation objStation = new ScanStation();
			StationProperties objStationProperties = objStation.GetStationProperties();

			// instance variable
			objStation.SetStationType(SCAN_MODE_CHECK);
			objStation.SetScanStationFlag(SCAN_AREA_FRONT);
			objStation.SetStateFlag(FUNC_FRONT_SCANNING);

			// station property
			objStationProperties.SetCapAutoSize(true);
			objStationProperties.SetCapColor((int)(CheckColors.Mono | CheckColors.Grayscale));
			objStationProperties.SetCapConcurrentMICR(false);
			objStationProperties.SetCapImageFormat((int)(CheckImageFormats.Tiff
				| CheckImageFormats.Bmp
				| CheckImageFormats.Jpeg));
			objStationProperties.SetCapValidationDevice(false);
			objStationProperties.SetColor((int)CheckColors.Mono);
			objStationProperties.SetConcurrentMICR(false);
			objStationProperties.SetImageFormat((int)CheckImageFormats.Tiff);
			objStationProperties.SetQuality(200);
			objStationProperties.SetQualityList(new int[]{200});
			objStationProperties.SetCapAutoContrast(false);
			objStationProperties.SetCapContrast(true);
			objStationProperties.SetContrast(50);
			objStation.SetStationProperties(objStationProperties);
				
			// trim config
			objStation.SetTrimConfig(m_aobjTrimConfig[0]);

			// contrast config
			objStation.SetContrastConfig(m_aobjContrastConfig[0]);

			return objStation;
		}
		
		/// <summary>
		///create CardStation instance          
		/// </summary>
		/// <returns>instance of ScanStation</returns>
		protected virtual ScanStation CreateCardStationInstance()
		{
			ScanStation objStation = new ScanStation();
			StationProperties objStationProperties = objStation.GetStationProperties();

			// instance variable
			objStation.SetStationType(SCAN_MODE_CARD);
			objStation.SetScanStationFlag(SCAN_AREA_CARD);
			objStation.SetStateFlag(FUNC_CARD_SCANNING);

			// station property
			objStationProperties.SetCapAutoSize(true);
			objStationProperties.SetCapColor((int)CheckColors.Grayscale);
			objStationProperties.SetCapConcurrentMICR(false);
			objStationProperties.SetCapImageFormat((int)(CheckImageFormats.Tiff
				| CheckImageFormats.Bmp
				| CheckImageFormats.Jpeg));
			objStationProperties.SetCapValidationDevice(false);
			objStationProperties.SetColor((int)CheckColors.Grayscale);
			objStationProperties.SetConcurrentMICR(false);
			objStationProperties.SetImageFormat((int)CheckImageFormats.Jpeg);
			objStationProperties.SetQuality(200);
			objStationProperties.SetQualityList(new int[]{200});
			objStationProperties.SetCapAutoContrast(false);
			objStationProperties.SetCapContrast(true);
			objStationProperties.SetContrast(50);
			objStation.SetStationProperties(objStationProperties);
				
			// trim config
			objStation.SetTrimConfig(m_aobjTrimConfig[1]);

			// contrast config
			objStation.SetContrastConfig(m_aobjContrastConfig[0]);

			return objStation;
		}

		/// <summary>
		/// extended processing which is executed at the end of the Open method.
		/// </summary>
		/// <param name="objDeviceInfo">BaseXMLDeviceInfo instance</param>
		protected virtual void ExtendOpen(BaseXMLDeviceInfo objDeviceInfo) {}

		/// <summary>
		/// extended processing which is executed at the end of the Close method.
		/// </summary>
		protected virtual void ExtendClose() {}

		/// <summary>
		/// Device control
		/// </summary>
		protected virtual void StartDeviceControl()
		{
			string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			// create printer control class
			try
			{
				CreatePrinterInstance();
			}
			catch (PosControlException e)
			{
				throw e;
			}
			try
			{
				InitializePrinter();

				// Only when valid value
				ExtendDeviceSetting();
				
				// Set about device Common Function.
				InitializeDeviceFunction();

				// Create processing system instance which controls scanning processing.
				if (strUposVersion == UPOS_FLAG_TRUE)
				{
					CreateAndInitializeScanningControl();
				}

				// Commanding environment initialize processing
				InitializeCommand();
			} 
			catch (PosControlException e)
			{
				DeleteScanningControl();
				DeletePrinterInstance();
				throw e;
			}

			if (strUposVersion == UPOS_FLAG_TRUE)
			{
				InitializeStatistics();
			}
		}

		/// <summary>
		/// Disable the device
		/// </summary>
		protected virtual void EndDeviceControl()
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();

			// Statistics instance Clear
			DeleteStatistics();

			// delete ScanningControl instance
			DeleteScanningControl();
			
			// evicted printer instance
			DeletePrinterInstance();

			if (strUposVersion == UPOS_FLAG_FALSE)
			{
				m_bInitialized = false;
			}
		}

		/// <summary>
		/// The extended settings are executed peculiar to the device with the Claim processing.
		/// </summary>
		protected virtual void ExtendDeviceSetting()
		{
			int iData = m_objPrinterInit.GetOtherFunction();
			if ((iData & OTHER_SUPPORT_BINARY) != 0)
			{
				m_bSupportBinary = true;
			}
			else
			{
				m_bSupportBinary = false;
			}
		}

		/// <summary>
		/// Settings to have the function into the device common
		/// </summary>
		protected virtual void InitializeDeviceFunction()
		{
			int iData = 0;
			int iScn = 0;
			iData = m_objPrinterInit.GetSlipFunction();

			if ((iData & SLIP_SUPPORT_FRONT) != 0)
			{
				iScn = iScn | FUNC_FRONT_SCANNING;
			}
			if ((iData & SLIP_SUPPORT_CARD) != 0)
			{
				m_bSupportCard = true;
				iScn = iScn | FUNC_CARD_SCANNING;
			}
			iData = m_objPrinterInit.GetOtherFunction();
			if ((iData & OTHER_SUPPORT_MEMORY) != 0)
			{
				m_bSupportStorage = true;
				iScn = iScn | FUNC_DEVICE_STORAGE;
			}
			if ((iData & OTHER_SUPPORT_SHARPNESS) != 0)
			{
				m_bSupportSharpness = true;
			}
			m_objConfig.SetSupportFunction(iScn);
			// Without device memory, a configured device-storage mode falls back to temporary
			// storage, so scans still go to the host.
			if (!m_bSupportStorage)
			{
				int iDefaultStorageMode = m_objConfig.GetDeviceStorageMode();
				if (iDefaultStorageMode == STORAGE_DEVICE)
				{
					m_objConfig.SetDeviceStorageMode(STORAGE_TEMPORARY);
				}
			}
		}

		/// <summary>
		/// initializes the command environment of the device after the printer initialization.
		/// </summary>
		protected virtual void InitializeCommand() {}

		/// <summary>
		/// port control class generation
		/// </summary>
		protected virtual void CreatePortControl()
		{
			try
			{
				m_objPortStruct = CommHelper.GetIoStruct(m_objEntry);
			}
			catch
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService);
			}
			BasePortControl objPort = PortControlFactory.CreateInstance(m_objPortStruct);
			if (objPort == null)
			{
				m_objPortStruct = null;
				throw new PosControlException("Could not create an instance.",
					ErrorCode.NoService);
			}
			m_objPort = objPort;
		}

		/// <summary>
		/// port control class destruction
		/// </summary>
		protected virtual void DeletePortControl()
		{
			if (m_objPortStruct == null)
			{
				return;
			}
			PortControlFactory.DeleteInstance(m_objPortStruct);
			m_objPort = null;
			m_objPortStruct = null;
		}

		/// <summary>
		/// exception creator class generation
		/// </summary>
		protected virtual void CreateUPOSExceptionCreator()
		{
			m_objExceptionCreator =
				(BaseUPOSExceptionCreator)CreateInstance(m_strExceptionClassName,
				m_strExceptionAssemblyName);
		}

		/// <summary>
		/// exception creator class destruction
		/// </summary>
		protected virtual void DeleteUPOSExceptionCreator()
		{
			m_objExceptionCreator = null;
		}

		/// <summary>
		/// image class generation
		/// </summary>
		protected virtual void CreateImageInstance()
		{
			try
			{
				m_objImageConverter = (ScanImageConverter)CreateInstance(m_strImageClassName,
					m_strImageAssemblyName);
				m_objImageComponentFactory = (ImageComponentFactory)CreateInstance(m_strComponentClassName,
					m_strComponentAssemblyName);
			}
			catch (PosControlException e)
			{
				m_objImageConverter = null;
				m_objImageComponentFactory = null;
				throw e;
			}
			try
			{
				m_objImageConverter.InitializeInstance();
			}
			catch (ImageException e)
			{
				throw new ImageException(
					(int)ErrorCode.NoService,
					e.Message,e);
			}

		}

		/// <summary>
		///  processing to destroy image class
		/// </summary>
		protected virtual void DeleteImageInstance()
		{
			m_objImageConverter = null;

			if (m_objImageComponentFactory != null)
			{
				m_objImageComponentFactory.Reset();
				m_objImageComponentFactory = null;
			}
		}

		/// <summary>
		///  CropAreaContainer generation
		/// </summary>
		protected virtual void CreateCropContainerInstance()
		{
			// With no crop support or a maximum of 0, cropping is switched off and no container is
			// created.
			if (!m_objProperties.GetCapDefineCropArea()
				|| m_objProperties.GetMaxCropAreas() == 0)
			{
				// no crop area can be defined
				m_objProperties.SetMaxCropAreas(0);
				m_objProperties.SetCropAreaCount(0);
				// if 0 cannot be used, CheckScanner.CapDefineCropArea is set to false. 
				m_objProperties.SetCapDefineCropArea(false);
				return;
			}
			m_objCropArea = new CropAreaContainer();
			m_objCropArea.InitializeInstance(m_objProperties.GetMaxCropAreas());
		}

		/// <summary>
		///  CropAreaContainer destruction
		/// </summary>
		protected virtual void DeleteCropContainerInstance()
		{
			if (m_objCropArea != null)
			{
				m_objCropArea.DeleteInstance();
				m_objCropArea = null;
			}
		}

		/// <summary>
		///  StorageMemory generation
		/// </summary>
		protected virtual void CreateStorageMemoryInstance()
		{
			int iStatus = MEMORY_STATUS_INITIAL;
			int iEstimate = 0;
			if (m_objProperties.GetCapStoreImageFiles())
			{
				// create instance
				m_objStorageMemory = new StorageMemory();
				try
				{
					m_objStorageMemory.InitializeInstance(GetStorageDirectory(), m_iStorageMemoryCapacity);
					iStatus = m_objStorageMemory.GetImageMemoryStatus();
					iEstimate = m_objStorageMemory.GetRemainingImagesEstimate();
				}
				catch (PosControlException)
				{
					m_objStorageMemory = null;
					m_objProperties.SetCapStoreImageFiles(false);
				}
			}
			m_objProperties.SetImageMemoryStatus(iStatus);
			m_objProperties.SetRemainingImagesEstimate(iEstimate);
		}

		/// <summary>
		///  StorageMemory destruction
		/// </summary>
		protected virtual void DeleteStorageMemoryInstance()
		{
			if (m_objStorageMemory != null)
			{
				m_objStorageMemory.DeleteInstance();
				m_objStorageMemory = null;
			}
		}

		/// <summary>
		///    creates processing systems instance which controls scanning processing.
		/// </summary>
		protected virtual void CreateAndInitializeScanningControl()
		{
			// generate ScanningControl
			try
			{
				m_objScanControl = (BaseScanningControl)CreateInstance(m_strScanClassName,
					m_strScanAssemblyName);
			}
			catch (PosControlException)
			{
				m_objScanControl = null;
				throw new PosControlException("Could not create an instance.",
					ERROR_UNDEFINED); 
			}

			// initialize ScanningControl
			// capability structure
			ScanCapStruct objCapability = new ScanCapStruct();
			objCapability.SetSupportCard(m_bSupportCard);
			objCapability.SetSupportStorage(m_bSupportStorage);
			objCapability.SetSupportSharpness(m_bSupportSharpness);
			// Binary transfer is offered only when the device supports it and the ReadBinary
			// setting selects binary mode.
			if (m_bSupportBinary && m_objConfig.GetReadMode() == READ_MODE_BINARY)
			{
				objCapability.SetSupportBinary(true);
			}
			else
			{
				objCapability.SetSupportBinary(false);
			}
			m_objScanControl.InitializeInstance(m_objPort, m_objCheckState, objCapability);
			m_objScanControl.SetReadTimeout(m_iFirstBlockTimeout, m_iReadTimeout);
			m_objScanControl.SetClampTime(m_iClampTime);

			// event connect
			m_objScanControl.ScanComplete += new ScanCompleteHandler(ScanComplete);
			m_objScanControl.ScanError += new ScanErrorHandler(ScanError);
			m_objPrinterResponse.AddPrinterResponseListener(m_objScanControl.GetPrinterResponseHandler(),false);
		}

		/// <summary>
		///  ScanningControl destruction processing
		/// </summary>
		protected virtual void DeleteScanningControl()
		{
			if (m_objScanControl == null)
			{
				return;
			}
			// detach event
			m_objPrinterResponse.RemovePrinterResponseListener(m_objScanControl.GetPrinterResponseHandler());
			m_objScanControl.ScanComplete -= new ScanCompleteHandler(ScanComplete);
			m_objScanControl.ScanError -= new ScanErrorHandler(ScanError);
                
			// destruction processing inside ScanningControl
			m_objScanControl.DeleteInstance();
                
			// release instance
			m_objScanControl = null;
		}
		
		/// <summary>
		/// create instance extracting from class name
		/// </summary>
		/// <param name="strClassName"></param>
		/// <param name="strAssemblyName"></param>
		/// <returns></returns>
		/// <exception cref="PosControlException">
		/// Microsoft.PointOfService.ErrorCode.NoService
		/// </exception>
		protected virtual object CreateInstance(string strClassName, string strAssemblyName)
		{
			object objInstance = null;
			try
			{
				ObjectHandle	objObjectHandle;

                try
                {
                    // The assembly name is first tried as a display name and then as a file path.
                    objObjectHandle = System.Activator.CreateInstance(
                        strAssemblyName,
                        strClassName);
                }
                catch
                {
                    objObjectHandle = System.Activator.CreateInstanceFrom(
                        strAssemblyName,
                        strClassName);
                }

				objInstance = objObjectHandle.Unwrap();
			}
			catch (System.Exception e)
			{
				throw new PosControlException("Could not create an instance.",
					ErrorCode.NoService, e);
			}
			return objInstance;
		}
		
		/// <summary>
		/// printer instance generation
		/// </summary>
		protected virtual void CreatePrinterInstance()
		{
			m_objCheckState = (BaseCheckState)PrinterStateFactory.CreateInstance(
				m_objEntry,
				m_strDeviceName);
			m_objPrinterInit = PrinterInitializeFactory.CreateInstance(
				m_objPort,
				m_strInitClassName,
				m_strInitAssemblyName);
			m_objPrinterResponse = ResponseAnalyzerFactory.CreateInstance(
					m_objPort, m_strAnalyzerClassName, m_strAnalyzerAssemblyName);
			// The three printer objects live and die together. One failure deletes any that were
			// created.
			if (m_objCheckState == null
				|| m_objPrinterInit == null
				|| m_objPrinterResponse == null)
			{
				DeletePrinterInstance();
				throw new PosControlException("Could not create an instance.", ERROR_UNDEFINED);
			}
		}
		
		/// <summary>
		/// printer instance destruction
		/// </summary>
		protected virtual void DeletePrinterInstance()
		{
            string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (m_objPrinterResponse != null)
			{
				if (strUposVersion == UPOS_FLAG_TRUE)
				{
					m_objPrinterResponse.RemovePrinterResponseListener(
						new NotifyPrinterResponse(NotifyPrinterResponse));
				}
				ResponseAnalyzerFactory.DeleteInstance(m_objPort);
				m_objPrinterResponse = null;
			}
			if (m_objPrinterInit != null)
			{
				m_objPrinterInit.RemovePrinterInitializeListener(
					new NotifyInitComplete(NotifyInitComplete));
				PrinterInitializeFactory.DeleteInstance(m_objPort);
				m_objPrinterInit = null;
			}
			if (m_objCheckState != null)
			{
				PrinterStateFactory.DeleteInstance(m_objCheckState);
				m_objCheckState = null;
			}
		}
		
		/// <summary>
		/// printer initialize
		/// </summary>
		protected virtual void InitializePrinter()
		{
			string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			m_iPrinterInitializeCount = 0;

			// set PrinterStateCapStruct
			try
			{
				m_objCheckState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
			}
			catch (IllegalParameterException) {}

			// printer response event handler association
			m_objPrinterResponse.SetStateAnalyze((BaseStateAnalyzer)m_objCheckState);

			// initialization settings
			m_objPrinterInit.SetInitializeTimeout(m_iPrinterInitializeTimeout);
			m_objPrinterInit.SetInitializeThreadTime(m_iPrinterInitializeInterval);
			m_objPrinterInit.CheckDetailInformation(m_bSupportStatistics);

			// set memory switch of service setting
			m_objPrinterInit.SetDeviceSetting(
				SETTING_MEMORY_SWITCH,
				m_iPrinterMemorySwitch);
			// cannot switch by service setting
			// (since background slip is not supported by service setting)
			int iSwitchVal = DIP_IGNORE_BACKGROUND;
			m_objPrinterInit.SetDeviceSetting(
				SETTING_DIP_SWITCH,
				iSwitchVal);

			// printer HW asynchronous response check and initialization processing
			try
			{
				// A pending asynchronous output means the device is busy, and Claim fails as
				// offline.
				if (m_objCheckState.GetAsyncOutputStatus())
				{
					throw new PosControlException("The device is busy.",
						ErrorCode.Offline, EXT_NONE);
				}

				// initialize for Claim
				if (strUposVersion == UPOS_FLAG_TRUE)
				{
					m_objPrinterInit.InitializeDevice();

					// when initialize complete notification is dispatched
					m_objPrinterResponse.AddPrinterResponseListener(
						new NotifyPrinterResponse(NotifyPrinterResponse),
						false);
				}

				// wait for initialize complete notification
				m_objPrinterInit.AddPrinterInitializeListener(
					new NotifyInitComplete(NotifyInitComplete));
			}
			catch (PosControlException e)
			{
				// printer control exception
				m_iClaimErrorCount ++;

				// update CheckState to no response
				try
				{
					m_objCheckState.ConfirmCondition(-1);
				}
				catch (IllegalParameterException e1)
				{
					throw new PosControlException(e1.GetMessage(),
						ERROR_UNDEFINED, e1);
				}
				catch (PrinterStateException e1)
				{
					// power off or printer not existent
					if (e1.GetErrorCode() != PRINTER_NOT_RESPONDING
						&& e1.GetErrorCode() != PRINTER_OFF_OFFLINE
						)
					{
						throw CreateUPOSException(e1);
					}
				}

				int iLastASB = m_objPrinterInit.GetLastASB();
				int iLastInkASB = m_objPrinterInit.GetLastInkASB();
				// A recorded asynchronous status can turn the claim error into a more specific
				// one. Otherwise the original error is rethrown.
				if (iLastASB != NO_ASB)
				{
					// if last asynchronous status exists, changes an exception 
					// or suppress exception.
					try
					{
						m_objCheckState.CheckDetailsOfASB(iLastASB, iLastInkASB);
					}
					catch (PrinterStateException e1)
					{
						throw CreateUPOSException(e1);
					}
				}					

				// if not, throw claim error
				throw e;
			}

			// set PrinterStateCapStruct again when carrying out the initialize process.
			try
			{
				if (strUposVersion == UPOS_FLAG_TRUE)
				{
					PrinterStateCapStruct objStateCap = m_objPrinterInit.GetPrinterStateCapStruct();
					m_objCheckState.SetPrinterCapStruct(objStateCap);
				}
			}
			catch (IllegalParameterException) {}
		}

		/// <summary>
		///  Statistics data class generation
		/// </summary>
		protected virtual void InitializeStatistics()
		{
			if (!m_objProperties.GetCapStatisticsReporting()
				&& !m_objProperties.GetCapUpdateStatistics())
			{
				// do not init because they do not support statistics 
				return;
			}
			// Statistics need the printer objects and the port. They are created after
			// initialization, and the claim errors counted so far are added and then reset.
			m_objServiceHelper.CreateDataStruct(m_strStatisticsClassName,
				m_strStatisticsAssemblyName,
				m_objPrinterInit.GetSerialNo(),
				m_objPrinterInit.GetFirmVersion(),
				m_objPortStruct.GetPortType(),
				CommonProperties.DeviceName);
			m_objServiceHelper.CreateStatisticsInstance(m_objPort);

			// update statistics
			m_objServiceHelper.CountData(STATISTICS_CLAIM_ERROR,m_iClaimErrorCount);
			m_iClaimErrorCount = 0;
		}
		
		/// <summary>
		/// Statistics class destruction
		/// </summary>
		protected virtual void DeleteStatistics()
		{
			if (!m_objProperties.GetCapStatisticsReporting()
				&& !m_objProperties.GetCapUpdateStatistics())
			{
				// do not termination because they do not support statistics 
				return;
			}

			// update statistics information
			m_objServiceHelper.SaveStatisticsData(true);
			m_objServiceHelper.DeleteStatisticsInstance();
		}
		
		/// <summary>
		/// open port
		/// </summary>
		protected virtual void OpenPort()
		{
			if (m_bPortOpen)
			{
				return;
			}
			try
			{
				m_objPort.OpenPort();
			}
			catch (CommControlException e)
			{
				m_iClaimErrorCount ++;
				throw CreateUPOSException(e);
			}
			// synchronization object of the scan is created here.
			m_objScanning = new object();
			m_bPortOpen = true;
		}
		
		/// <summary>
		/// close port
		/// </summary>
		protected virtual void ClosePort()
		{
			if (!m_bPortOpen)
			{
				return;
			}
			try
			{
				m_objPort.ClosePort();
			}
			catch (CommControlException) {}
				
			// synchronization object of the scan is released here.
			m_objScanning = null;
			m_bPortOpen = false;
		}

		/// <summary>
		/// processing to confirm printer state
		/// </summary>
		protected virtual void CheckPrinterCondition()
		{
			CheckPrinterCondition(-1);
		}

		/// <summary>
		/// printer status confirmation method 
		/// </summary>
		/// <param name="iStation">scan station</param>
		protected virtual void CheckPrinterCondition(int iStation)
		{
			try
			{
				if (iStation != -1)
				{
					m_objCheckState.ConfirmCondition(iStation);
				}
				else
				{
					m_objCheckState.ConfirmOffline();
				}
			}
			catch (IllegalParameterException) {}
			catch (PrinterStateException e)
			{
				throw CreateUPOSException(e);
			}
		}

		/// <summary>
		///  determination method of being initialized
		/// </summary>
		protected void CheckInitialized()
		{
			if (!m_bInitialized)
			{
				int iLastASB = m_objPrinterInit.GetLastASB();
				int iLastInkASB = m_objPrinterInit.GetLastInkASB();
				// Uninitialized operations are refused only when a last asynchronous status
				// exists. Without one the call proceeds.
				if (iLastASB != ASB_NONE
					|| iLastInkASB != ASB_NONE)
				{
					try
					{
						// change or suppress the exception by the last status
						m_objCheckState.CheckDetailsOfASB(iLastASB, iLastInkASB);
					}
					catch (PrinterStateException e)
					{
						throw CreateUPOSException(e);
					}
					throw new PosControlException("It is not initialized.",
						ErrorCode.Failure);
				}
			}
		}

		/// <summary>
		/// change CommControlException into PosControlException
		/// </summary>
		/// <param name="objCCE"></param>
		/// <returns>PosControlException instance</returns>
		protected virtual PosControlException CreateUPOSException(CommControlException objCCE)
		{
			return m_objExceptionCreator.CreatePosControlException(objCCE);
		}

		/// <summary>
		/// change ScanException into PosControlException
		/// </summary>
		/// <param name="objSE"></param>
		/// <returns>PosControlException instance</returns>
		protected virtual PosControlException CreateUPOSException(ScanException objSE)
		{
			ErrorCode iCheckError = 0;
			int iScanError = 0;
			string strErrorString = objSE.GetMessage();
			PosControlException objOPOSException = null;
			switch (objSE.GetErrorCode())
			{
				// illegal sequence
				case SCAN_EX_ILLEGAL_SEQUENCE:
					iCheckError = ErrorCode.Illegal;
					iScanError = EXT_ILLEGAL_STATE;
					break;

					// timeout
				case SCAN_EX_RECEIVE_TIMEOUT:
					iCheckError = ErrorCode.Failure;
					iScanError = EXT_TIMEOUT;
					strErrorString = "Could not complete processing within the specified period.";
					break;

					// power-off
				case SCAN_EX_POWER_OFF:
					iCheckError = ErrorCode.NoHardware;
					iScanError = EXT_OFFLINE;
					strErrorString = "The power supply of the device is off.";
					break;

					// during scanning
				case SCAN_EX_SCANNING:
					iCheckError = ErrorCode.Failure;
					iScanError = EXT_RETAINED;
					break;

					// instruction wrong
				case SCAN_EX_COMMAND:
					iCheckError = ErrorCode.Extended;
					iScanError = EXT_INVALID_INSERTION;
					break;
					
					// PortControl Exception
				case SCAN_EX_COMM_EXCEPTION:
					// Communication and state errors wrapped in a ScanException are converted
					// through their own mapping, so they keep their specific codes.
					objOPOSException = CreateUPOSException((CommControlException)objSE.GetThrowable());
					break;

					// StateManager Exception
				case SCAN_EX_STATE_EXCEPTION:
					objOPOSException = CreateUPOSException((PrinterStateException)objSE.GetThrowable());
					break;
							
				default:
					iCheckError = ERROR_UNDEFINED;
					strErrorString = "createUPOSException";
					break;
			}
			if (objOPOSException == null)
			{
				objOPOSException = new PosControlException(strErrorString, iCheckError, iScanError);
			}
			return objOPOSException;
		}

		/// <summary>
		/// change PrinterStateException into PosControlException
		/// </summary>
		/// <param name="objPSE"></param>
		/// <returns>PosControlException instance</returns>
		protected virtual PosControlException CreateUPOSException(PrinterStateException objPSE)
		{
			return m_objExceptionCreator.CreatePosControlException(objPSE
				, EXCEPTION_NO_DATA, false);
		}

		/// <summary>
		/// waits until the check state becomes the expected state
		/// </summary>
		/// <param name="iState">state to determine</param>
		/// <param name="iTimeout">timeout time</param>
		protected virtual void WaitCheckStateChange(int iState, int iTimeout)
		{
			int	iSlipState = 0;
			long	lTimeout;
			long	lCurrentTime;
			bool	bResult = false;
			bool	bForever = false;
			object	objLock;

			System.DateTime now = System.DateTime.Now;
			// Ticks are 100 ns units, so Ticks / 10000 is milliseconds. The deadline is now +
			// iTimeout ms. With iTimeout = -1 the deadline is irrelevant because bForever keeps
			// the loop running.
			lTimeout = now.Ticks / 10000 + iTimeout;
			
			bResult = false;
			bForever = false;
			objLock = new object();
			if (iTimeout == -1)
			{
				bForever = true;
			}
			// The loop body runs at least once, so a zero timeout still checks the state once
			// before failing.
			do
			{
				// status acquisition
				iSlipState = m_objCheckState.GetCheckSelect();
				// determine if matched with the value expected
				if (iSlipState == iState)
				{
					bResult = true;
					break;
				}
    
				// state confirmation
				CheckPrinterCondition();
    
				// wait 0.05 seconds
				try
				{
					object tempLock;
					tempLock = objLock;
					System.Threading.Monitor.Enter(tempLock);
					try
					{
						// 500000 ticks is 50 ms. The lock object is local and nobody pulses it, so
						// this always behaves as a plain 50 ms sleep between polls.
						System.Threading.Monitor.Wait(objLock, new System.TimeSpan(500000));
					}
					finally
					{
						System.Threading.Monitor.Exit(tempLock);
					}
				}
				catch (System.Threading.ThreadInterruptedException) {}
				// waiting time confirmation
				now = System.DateTime.Now;
				lCurrentTime = now.Ticks / 10000;
			} while (lCurrentTime <= lTimeout || bForever);
    
			// case of unexpected timeout
			if (!bResult)
			{
				// The call only returns normally when the expected state was seen. Any other exit
				// raises Timeout.
				throw new PosControlException("Could not complete processing within the given amount of time.",
					ErrorCode.Timeout);
			}
		}

		/// <summary>
		/// Change CheckScaneer to illegal Mode
		/// </summary>
		protected virtual void ChangeUnknownMode()
		{
			try
			{
				m_objCheckState.SetCheckSelect(CHECK_STATE_NONE);
			}
			catch (IllegalParameterException) {}
			catch (PrinterStateException) {}
		}

		/// <summary>
		/// change CheckScanner to insertion wait mode
		/// </summary>
		protected virtual void ChangeWaitInsertionMode()
		{
			try
			{
				m_objCheckState.SetCheckSelect(CHECK_STATE_INSERT_WAIT);
			}
			catch (IllegalParameterException) {}
			catch (PrinterStateException) {}
		}
		
		/// <summary>
		/// cancel insertion wait mode of CheckScanner
		/// </summary>
		protected virtual void CancelWaitInsertionMode()
		{
		}

		/// <summary>
		/// change CheckScanner to slip ejection mode
		/// </summary>
		protected virtual void ChangeEjectMode()
		{
			byte[] aby;
			byte[] buff = new byte[1];
			buff[0] = (byte)'\f';
			aby = buff;
			try
			{
				// send form-feed command by direct output
				m_objScanControl.Output(aby, true, false);
			}
			catch (ScanException e)
			{
				throw CreateUPOSException(e);
			}

			try
			{
				m_objCheckState.SetCheckSelect(CHECK_STATE_EJECT);
			}
			catch (IllegalParameterException) {}
			catch (PrinterStateException) {}
		}

		/// <summary>
		///  pick-up data image
		/// </summary>
		protected virtual void StartScanProcess()
		{
			// acquire slip state
			try
			{
				m_objCheckState.SetCheckSelect(CHECK_STATE_SCANNING);
			}
			catch (IllegalParameterException) {}
			catch (PrinterStateException) {}

			// initialize ScanningControl
			int iSoter = m_objConfig.GetDeviceStorageMode();
			// Health checks always scan to temporary storage with the fixed health settings,
			// whatever storage mode is configured.
			if (m_objServiceHelper.IsHealthMode())
			{
				iSoter = STORAGE_TEMPORARY;
				// configure ScanningControl for health check
				ConfigureHealthScanningControl();
			}
			else
			{
				// configure image conversion
				ConfigureConvertImage();
				// configure ScanningControl for regular scanning 
				ConfigureScanningControl();
			}

			// scanning state
			m_bScanning = true;
			m_iScanError = 0;
			// The retry budget for receive errors starts again with every scan.
			m_iRetryCount = 0;

			// run scan
			try
			{
				// Any mode other than temporary stores the image in device memory under the index
				// set by the storage-index DirectIO.
				if (iSoter == STORAGE_TEMPORARY)
				{
					m_objScanControl.Scan();
				}
				else
				{
					// device memory destination specification
					int iDeivceContent = m_objConfig.GetStorageIndex();
					m_objScanControl.Store(iDeivceContent);
				}
			}
			catch (ScanException e)
			{
				// acquisition image error
				ChangeUnknownMode();
				throw CreateUPOSException(e);
			}
		}

		/// <summary>
		/// finish scanning process
		/// </summary>
		protected virtual void EndScanProcess()
		{
			// back to standby mode
			m_objScanControl.ResetScanProcess();
			
			int iTimeoutState = CHECK_STATE_STANDBY;
			try
			{
				// Failing to reach standby within 10 s is ignored, because the image has already
				// been received by this point.
				WaitCheckStateChange(iTimeoutState, 10000);
			}
			catch (PosControlException)
			{

			}
		}

		/// <summary>
		/// sychronzation error procesiing
		/// </summary>
		protected virtual void CancelScanProcess()
		{
			// cancel ScanningControl
			m_objScanControl.Cancel();
			m_objScanControl.ResetScanProcess();
		}

		/// <summary>
		/// waiting ScanCompleteEvent or ErrorEvent
		/// </summary>
		protected virtual void WaitScanEvent()
		{
			object tempLock;
			tempLock = m_objScanning;
			System.Threading.Monitor.Enter(tempLock);
			try
			{
				// wait in short intervals so that a lost notification does not block forever
				while (m_bScanning)
				{
					try
					{
						System.Threading.Monitor.Wait(m_objScanning, System.TimeSpan.FromMilliseconds(100));
					}
					catch (System.Threading.ThreadInterruptedException) {}
				}

				// determine error code
				if (m_iScanError != SCAN_NO_ERROR)
				{
					throw CreateScanProcessException(m_iScanError);
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(tempLock);
			}
		}

		/// <summary>
		/// scan error process
		/// </summary>
		/// <param name="iScanError">scan error code</param>
		/// <returns>PosControlException instance</returns>
		protected virtual PosControlException CreateScanProcessException(int iScanError)
		{
			ErrorCode	iOPOSError = ErrorCode.Illegal;
			int			iScanningError = EXT_SCAN_DATA_ERROR;

			string		strOutputStrBuff = "";

			PosControlException objException;

			switch (iScanError)
			{
				case SCAN_ERROR_MEMORY_READ:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_READ_ERROR;
					strOutputStrBuff = "Could not read the image data.";
					break;
						
				case SCAN_ERROR_PROCESS_CANCELED:
					iScanningError = EXT_SCAN_CANCELED;
					strOutputStrBuff = "The scanning operation was canceled.";
					break;

					// cover opened during scanning
				case SCAN_ERROR_COVER_OPEN:
					iScanningError = EXT_SCAN_CANCELED;
					strOutputStrBuff = "The cover was opened during the scanning operation.";
					break;

				case SCAN_ERROR_SCAN_OPERATION:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_COMM_ERROR;
					strOutputStrBuff = "An error occurred during the scanning operation.";
					break;

				case SCAN_ERROR_WRONG_CLIP_SIZE:
					iScanningError = EXT_SCAN_FORM_SIZE;
					strOutputStrBuff = "The form size is illegal.";
					break;

				case SCAN_ERROR_INSERT_OPERATION:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_COMM_ERROR;
					strOutputStrBuff = "An error occurred during the insertion operation.";
					break;

				case SCAN_ERROR_COMPRESS_IMAGE:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_COMPRESS_ERROR;
					strOutputStrBuff = "Failed to compress the image data.";
					break;

				case SCAN_ERROR_FEED_OPERATION:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_COMM_ERROR;
					strOutputStrBuff = "An error occurred during the paper feed operation.";
					break;

				case SCAN_ERROR_MEMORY_FULL:
					iScanningError = EXT_SCAN_NO_ROOM;
					strOutputStrBuff = "There is not enough free space of the device storage memory.";
					break;

				case SCAN_ERROR_MEMORY_WRITE:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_STORE_ERROR;
					strOutputStrBuff = "Failed to write in the image to the device storage memory.";
					break;

				case SCAN_ERROR_MEMORY_DELETE:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_STORE_ERROR;
					strOutputStrBuff = "Failed to delete the image that is stored in the device storage memory.";
					break;

					// response timeout
				case SCAN_ERROR_TIMEOUT:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_RECEIVE_TIMEOUT;
					strOutputStrBuff = "Could not receive the image data within the specified time.";
					break;

				case SCAN_ERROR_RECEIVE:
					iOPOSError = ErrorCode.Failure;
					iScanningError = EXT_SCAN_DATA_ERROR;
					strOutputStrBuff = "A communication error occurred during image data reception.";
					break;

				case SCAN_ERROR_NONE:
					iOPOSError = ERROR_UNDEFINED;
					strOutputStrBuff = "createScanProcessException:CHECK_ERROR_PROCESS_CANCELED";
					break;

				case SCAN_ERROR_MEMORY:
					iOPOSError = ERROR_UNDEFINED;
					strOutputStrBuff = "createScanProcessException:CHECK_ERROR_MEMORY_READ";
					break;
				default:
					iOPOSError = ERROR_UNDEFINED;
					strOutputStrBuff = "createScanProcessException:" + iScanError;
					break;
			}
			objException = null;
			objException = new PosControlException(strOutputStrBuff, iOPOSError, iScanningError);
			return objException;
		}

		/// <summary>
		/// set image conversion configuration
		/// </summary>
		protected virtual void ConfigureConvertImage()
		{
			CheckScannerProperties objProperties = null;
			// set convert setting
			ImageConfigStruct objConvert = new ImageConfigStruct();
			SharpnessConfigStruct objSharpness = null;
			TrimConfigStruct objTrim = null;
			ContrastConfigStruct objContrast = null;

			int iColor = (int)CheckColors.Mono;
			int iFormat = CONVERT_FORMAT_BMP;
			int iType = 0;
			int iQuality = 200;
			int iSquareSize = 0;
			iType = TRIM_TYPE_SQUARE;

          
			// Obtain CheckScannerProperties
			objProperties = m_objProperties;

			// ImageConfigStruct setting
			// set Threshold & Rotate
			objConvert.SetThreshold((m_objConfig.GetThreshold()) + 128);
			if (m_objConfig.GetRotate())
			{
				objConvert.SetRotate(ROTATE_270);
			}
			else
			{
				objConvert.SetRotate(ROTATE_NONE);
			}

			// set quality,Contrast,objSharpness
			int iCheckContrast = 50;
			// Monochrome uses a fixed contrast of 50 and the mono sharpness set. Grayscale uses
			// the Contrast property and the grayscale set.
			if (objProperties.GetColor() == (int)CheckColors.Mono)
			{
				// monochrome image
				objConvert.SetQuality(m_iJpegMonoQuality);
				objConvert.SetContrast(iCheckContrast);
				objSharpness =  m_aobjSharpnessConfig[0];
				iColor = (int)CheckColors.Mono;
			}
			else
			{
				// gray scale image
				objConvert.SetQuality(m_iJpegGrayScaleQuality);
				iCheckContrast = m_objProperties.GetContrast();
				objConvert.SetContrast(iCheckContrast);
				objSharpness = m_aobjSharpnessConfig[1];
				iColor = (int)CheckColors.Grayscale;
			}
			if (m_objConfig.GetSharpness())
			{
				if (m_objConfig.GetSharpnessMode() != SHARPNESS_BY_DEVICE)
				{
					objConvert.SetSharpness(true);
				}
				else
				{
					// Device sharpness trims a border of half the matrix size. A 5-element matrix
					// gives 2.
					iType = TRIM_TYPE_SQUARE;
					iSquareSize = objSharpness.GetMatrixSize() / 2;
				}
			}

			// set Format
			switch (objProperties.GetImageFormat())
			{
				case (int)CheckImageFormats.Bmp:
					iFormat = CONVERT_FORMAT_BMP;
					break;
				case (int)CheckImageFormats.Tiff:
					iFormat = CONVERT_FORMAT_TIFF;
					break;
				case (int)CheckImageFormats.Jpeg:
					iFormat = CONVERT_FORMAT_JPEG;
					break;
				default:
					iFormat = CONVERT_FORMAT_DEFAULT;
					break;
			}
			iQuality = objProperties.GetQuality();
				
			//Trim setting
			objTrim = m_objCurrentStation.GetTrimConfig();
			objTrim.SetHMargin(m_objConfig.GetTrimMargin());
			objTrim.SetFrameSize(iSquareSize);
			objTrim.SetTrimType(iType);
			// Automatic trimming applies only with no read area and no filters. Otherwise a
			// filter-only setup passes the whole document as the default rectangle.
			if (objTrim.GetTrimSide() != TRIM_NONE
				&& m_objConfig.GetReadArea().Equals(System.Drawing.Rectangle.Empty)
				&& IsImageFilterEmpty())
			{
				objConvert.SetTrim(true);
			}
			else
			{
				objConvert.SetTrim(false);

				// image area size acquisition
				if (objTrim.GetTrimSide() != TRIM_NONE)
				{
					objConvert.SetDefaultRect(CreateImageAreaRect());
				}
			}
				
			//set contrast config
			objContrast = m_objCurrentStation.GetContrastConfig();
				
			// set into the image converter
			try
			{
				m_objImageConverter.SetColor(iColor);
				m_objImageConverter.SetFormat(iFormat);
				m_objImageConverter.SetXResolution(iQuality);
				m_objImageConverter.SetYResolution(iQuality);
				m_objImageConverter.SetImageConfig(objConvert);
				m_objImageConverter.SetSharpnessConfig(objSharpness);
				m_objImageConverter.SetTrimConfig(objTrim);
				m_objImageConverter.SetContrastConfig(objContrast);
			}
			catch (IllegalParameterException) {}
		}

		/// <summary>
		/// ScanningControl configuration for scan insertion
		/// </summary>
		protected virtual void ConfigureScanningControl()
		{
			CheckScannerProperties objProperties = null;
			ScanCapStruct objCheckCap = null;
			ScanSettingStruct objScanConfig = new ScanSettingStruct();

			objProperties = m_objProperties;
			objCheckCap = m_objScanControl.GetCapStruct();

			int iColor = SCAN_COLOR_MONO;
			int iFormat = SCAN_FORMAT_BINARY;
			int iQuality = 200;
			bool bPreScan = m_objConfig.GetPreScanEnable();

			// confguration of ScanSettingStruct
			// color type setting
			switch (objProperties.GetColor())
			{
				case (int)CheckColors.Mono:
					iColor = SCAN_COLOR_MONO;
					break;
				case (int)CheckColors.Grayscale:
					iColor = SCAN_COLOR_GRAY;
					// Prescan is used only for monochrome scans.
					bPreScan = false; // no prescan in gray scale
					break;
				default:
					iColor = SCAN_COLOR_GRAY;
					bPreScan = false;
					break;
			}
			// format setting
			switch (objProperties.GetImageFormat())
			{
				case (int)CheckImageFormats.Bmp:
					iFormat = SCAN_FORMAT_BINARY;
					break;
				case (int)CheckImageFormats.Tiff:
					iFormat = SCAN_FORMAT_COMPRESSED;
					break;
				case (int)CheckImageFormats.Jpeg:
					iFormat = SCAN_FORMAT_JPEG;
					break;
				default:
					iFormat = SCAN_FORMAT_BINARY;
					break;
			}
			// check convertion mode
			if (iColor == SCAN_COLOR_MONO)
			{
				// Monochrome to temporary storage uses binary transfer only on USB with binary
				// support, and compressed transfer otherwise. Monochrome to device storage cannot
				// use JPEG and falls back to compressed.
				if (m_objConfig.GetDeviceStorageMode() == STORAGE_TEMPORARY)
				{
					// binary transfer only on USB when the device supports it
					if (objCheckCap.GetSupportBinary()
						&& m_objPortStruct.GetPortType() == PORT_TYPE_USB)
					{
						iFormat = SCAN_FORMAT_BINARY;
					}
					else
					{
						iFormat = SCAN_FORMAT_COMPRESSED;
					}		
				}
				else if (iFormat == SCAN_FORMAT_JPEG)
				{
					iFormat = SCAN_FORMAT_COMPRESSED;
				}
			}
			// sharpness correction setting
			if (m_objConfig.GetSharpness())
			{
				if (m_objConfig.GetSharpnessMode() == SHARPNESS_BY_DEVICE)
				{
					objScanConfig.SetSharpness(true);
				}
				else if (m_objConfig.GetDeviceStorageMode() == STORAGE_TEMPORARY
					&& (objProperties.GetCapColor() & (int)CheckColors.Grayscale) != 0)
				{
					// host side correction requires gray scale
					iFormat = SCAN_FORMAT_GRAY;
					iColor = SCAN_COLOR_GRAY;
				}
			}
			// call other setting
			iQuality = objProperties.GetQuality();
			objScanConfig.SetPreScan(bPreScan);
			objScanConfig.SetID(m_objConfig.GetStorageIndex());
			objScanConfig.SetThreshold(m_objConfig.GetThreshold());
			objScanConfig.SetXResolution(iQuality);
			objScanConfig.SetYResolution(iQuality);

			objScanConfig.SetType(m_objCurrentStation.GetScanStationFlag());
			objScanConfig.SetColor(iColor);
			objScanConfig.SetFormat(iFormat);
			objScanConfig.SetSide(SCAN_SIDE_FRONT);

			// acquisition area setting
			SetScanningAreaSetting(objScanConfig);

			// set into ScanningControl
			m_objScanControl.SetScanSetting(objScanConfig);
		}

		/// <summary>
		/// acquire image coverage setting for trim true configure
		/// </summary>
		/// <returns>rectangle</returns>
		protected virtual System.Drawing.Rectangle CreateImageAreaRect()
		{
			System.Drawing.Rectangle objRect = System.Drawing.Rectangle.Empty;

			//only when the read area is empty and a filter is set
			if (m_objConfig.GetReadArea().Equals(System.Drawing.Rectangle.Empty)
				&& ! IsImageFilterEmpty())
			{
				int	iDocWidth = m_objProperties.GetDocumentWidth();
				int	iDocHeight = m_objProperties.GetDocumentHeight();
				if (iDocWidth <= 0)
				{
					iDocWidth = 1;
				}
				if (iDocHeight <= 0)
				{
					iDocHeight = 1;
				}
				// Width and height are swapped to match the rotated device frame. Non-positive
				// sizes are raised to 1 so the rectangle is never empty.
				objRect = new System.Drawing.Rectangle(0,0,iDocHeight,iDocWidth);
			}
			return objRect;
		}
            
		/// <summary>
		/// ScanningControl configuration for Health
		/// </summary>
		protected virtual void ConfigureHealthScanningControl()
		{
			ScanCapStruct objCheckCap = null;
			ScanSettingStruct objScanConfig = new ScanSettingStruct();
			// acquisition area
			System.Drawing.Rectangle objHealthArea = System.Drawing.Rectangle.Empty;
			objCheckCap = m_objScanControl.GetCapStruct();

			// set color type
			int iColor = SCAN_COLOR_MONO;

			//set format 
			int iFormat = SCAN_FORMAT_BINARY;

			// set quality
			int iQuality = 200;

			// binary transfer only on USB when the device supports it
			if (objCheckCap.GetSupportBinary()
				&& m_objPortStruct.GetPortType() == PORT_TYPE_USB)
			{
				iFormat = SCAN_FORMAT_BINARY;
			}
			else
			{
				iFormat = SCAN_FORMAT_COMPRESSED;
			}		

			// set health check image pick-up area
			objHealthArea = new System.Drawing.Rectangle(0,0,40,20);

			objScanConfig.SetReadArea(objHealthArea);
			objScanConfig.SetXResolution(iQuality);
			objScanConfig.SetYResolution(iQuality);
			objScanConfig.SetType(m_objCurrentStation.GetScanStationFlag());
			objScanConfig.SetColor(iColor);
			objScanConfig.SetFormat(iFormat);
			objScanConfig.SetSide(SCAN_SIDE_FRONT);
			m_objScanControl.SetScanSetting(objScanConfig);
		}

		/// <summary>
		/// searches the FileIndex of the stored image
		/// </summary>
		/// <param name="iBy">search method</param>
		/// <returns></returns>
		protected virtual int GetStorageFileIndex(int iBy)
		{
			int iFileIndex = 0;
			string strFindString = null;

			switch (iBy)
			{
				case LOCATE_FILE_INDEX:
					iFileIndex = m_objProperties.GetFileIndex();
					break;
					
				case LOCATE_FILE_ID:
					strFindString = m_objProperties.GetFileID();
					break;
					
				case LOCATE_TAG:
					strFindString = m_objProperties.GetImageTagData();
					break;
					
				default:
					throw new PosControlException("Parameter is illegal.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
			}
			if (iBy != LOCATE_FILE_INDEX)
			{
				if (iBy == LOCATE_FILE_ID)
				{
					iFileIndex = m_objStorageMemory.GetFileIndexFromFileID(strFindString);
				}
				else if (iBy == LOCATE_TAG)
				{
					iFileIndex = m_objStorageMemory.GetFileIndexFromImageTagData(strFindString);
				}
			}
			// Any negative index from a lookup means no such image.
			if (iFileIndex < 0)
			{
				throw new PosControlException("No image data exist.",
					ErrorCode.NoExist);
			}
			return iFileIndex;
		}

		/// <summary>
		/// acquire the byte array of the image from CropAreaContainer
		/// </summary>
		/// <param name="iCropAreaID"></param>
		/// <returns>image data</returns>
		protected virtual byte[] GetImageDataBytes(int iCropAreaID)
		{
			byte[] abyImageData = null;
			// whole image
			if (iCropAreaID == CROP_AREA_ALL)
			{
				abyImageData = m_objImageConverter.GetImageDataBytes();
			}
			else
			{
				// if CapDefineCropArea = TRUE
				if (!m_objProperties.GetCapDefineCropArea() )
				{
					// A crop request on a service without crop support reports an illegal
					// parameter.
					throw new PosControlException("There is no function.",
						ErrorCode.Illegal, EXT_ILLEGAL_PARAMETER);
				}

				// size of the converted image
				int iWidth = m_objImageConverter.GetImageWidth();
				int iHeight = m_objImageConverter.GetImageHeight();
				// Without a converted image (zero size) no crop is attempted, and the check below
				// reports no data.
				if (iWidth > 0 && iHeight > 0)
				{
					System.Drawing.Rectangle objCropArea
						= m_objCropArea.GetCropArea(iCropAreaID, iWidth, iHeight);
					abyImageData = m_objImageConverter.GetImageDataBytes(objCropArea);
				}
			}

			if (abyImageData == null || abyImageData.Length == 0)
			{
				throw new PosControlException("No image data exist.",
					ErrorCode.Illegal, EXT_ILLEGAL_STATE);
			}
			return abyImageData;
		}

		/// <summary>
		/// update image in scan
		/// </summary>
		/// <param name="objScanImage">scan image</param>
		protected virtual void UpdateImage(ScanImageDataStruct objScanImage)
		{
			ImageDataStruct objImageData = new ImageDataStruct();
			CheckScannerHealthDialog objHealth;

			// color type
			switch (objScanImage.GetColor())
			{
				case SCAN_COLOR_MONO:
					objImageData.SetColor(IMAGE_COLOR_MONO);
					break;
				case SCAN_COLOR_GRAY:
					objImageData.SetColor(IMAGE_COLOR_GRAY);
					break;
			}

			// format
			switch (objScanImage.GetFormat())
			{
				case SCAN_FORMAT_GRAY:
					objImageData.SetFormat(IMAGE_FORMAT_GRAY);
					break;
				case SCAN_FORMAT_BINARY:
					objImageData.SetFormat(IMAGE_FORMAT_BINARY);
					break;
				case SCAN_FORMAT_COMPRESSED:
					objImageData.SetFormat(IMAGE_FORMAT_COMPRESSED);
					break;
				case SCAN_FORMAT_JPEG:
					objImageData.SetFormat(IMAGE_FORMAT_JPEG);
					break;
			}

			// data
			objImageData.SetData(objScanImage.GetData());
			objImageData.SetHeight(objScanImage.GetHeight());
			objImageData.SetWidth(objScanImage.GetWidth());
			objImageData.SetXResolution(objScanImage.GetXResolution());
			objImageData.SetYResolution(objScanImage.GetYResolution());

			// When in Health, don't queue to Event thread and send data to health write instance
			if (m_objServiceHelper.IsHealthMode())
			{
				objHealth = (CheckScannerHealthDialog) m_objServiceHelper.GetHealthDialog();
				objHealth.SetImageBytes(objImageData);
				return;
			}

			// convert image
			try
			{
				m_objImageConverter.ConvertImage(objImageData);
				m_objProperties.SetDocumentHeight(m_objImageConverter.GetImageHeight());
				m_objProperties.SetDocumentWidth(m_objImageConverter.GetImageWidth());
			}
			catch (IllegalParameterException) {}
			// A fresh scan makes RetrieveImage available again.
			m_bExecutedRetrieveMemory = false;
		}

		/// <summary>
		///  event generation
		/// </summary>
		/// <param name="abyImageData">read image data byte array</param>
		/// <param name="iFileIndex">file index</param>
		/// <param name="strFileID">file ID</param>
		/// <param name="strImageTagData">image tag data</param>
		protected virtual void QueueDataEvent(byte[] abyImageData,
			int iFileIndex,
			string strFileID,
			string strImageTagData)
		{
			// DataEventItemStruct instance generation
			DataEventItemStruct objItem = new DataEventItemStruct();
			objItem.SetImageData(abyImageData);
			objItem.SetFileIndex(iFileIndex);
			objItem.SetFileID(strFileID);
			objItem.SetImageTagData(strImageTagData);
            
			// Enqueue and QueueEvent share one lock so that each queued DataEvent has exactly one
			// matching item when PreFireEvent dequeues.
			lock (m_vImageDataQueue.SyncRoot)
			{
				// DataEventArgs instance generation
				DataEventArgs objDataEvent = new DataEventArgs(0);
				// add the item to the end of the queue
				m_vImageDataQueue.Enqueue(objItem);
				QueueEvent(objDataEvent);
			}

			// auto disable
			if (AutoDisable)
			{
				DoDeviceEnabled(false);
			}
		}

		/// <summary>
		/// error event for subclasses
		/// </summary>
		protected event DeviceErrorEventHandler ServiceErrorEvent;
            
		/// <summary>
		/// callback while ErrorEvent is occurred from DeviceService
		/// </summary>
		/// <param name="owner">the object that dispatch the event</param>
		/// <param name="e">DeviceErrorEventArgs instance</param>
		protected virtual void FireErrorEvent(object owner, DeviceErrorEventArgs e)
		{
			// call subclass Handler
			if (ServiceErrorEvent != null)
			{
				ServiceErrorEvent(owner, e);
			}
                	
			// clear the input for input errors or when the application chose to clear
			if (e.ErrorLocus == ErrorLocus.Input
				|| e.ErrorResponse == ErrorResponse.Clear)
			{
				try
				{
					base.ClearInput();
				}
				catch (PosControlException) {}
			}
		}

		/// <summary>
		/// returns the state class used for the condition confirmation.
		/// </summary>
		/// <returns></returns>
		public virtual BaseConfirmState GetConfirmStateCommon()
		{
			return m_objCheckState;
		}

		/// <summary>
		/// return instance of station for specified display
		/// </summary>
		/// <param name="iStation">station</param>
		/// <returns>instance of ScanStation</returns>
		protected virtual ScanStation GetStationInstance(int iStation)
		{
			int iLength = m_aobjStationArray.Length;
			ScanStation objStation = null;

			// station search
			for (int i = 0;i < iLength;i++)
			{
				if (m_aobjStationArray[i].GetStationType() == iStation)
				{
					objStation = m_aobjStationArray[i];
					break;
				}
			}

			// result
			return objStation;
		}

		/// <summary>
		/// updates the current scan station from the active scan mode
		/// </summary>
		protected virtual void UpdateCurrentStation()
		{
			int iMode = m_objConfig.GetActiveScanMode();
			ScanStation objStation = GetStationInstance(iMode);
			if (objStation == null)
			{
				System.Console.Error.WriteLine("getStationInstance");
				return;
			}
			m_objCurrentStation = objStation;
			try
			{
				// CheckState mode setting
				m_objCheckState.SetCheckMode(m_objCurrentStation.GetStateFlag());
			}
			catch (IllegalParameterException) {}
			catch (PrinterStateException e)
			{
				throw CreateUPOSException(e);
			}
		}

		/// <summary>
		/// sets the check station for the health check
		/// </summary>
		protected virtual void SetCheckHealthStation()
		{
			ScanStation objStation = GetStationInstance(SCAN_MODE_CHECK);
			if (objStation == null)
			{
				System.Console.Error.WriteLine("getStationInstance");
				return;
			}
			m_objCurrentStation = objStation;
			try
			{
				// CheckState mode setting
				m_objCheckState.SetCheckMode(m_objCurrentStation.GetStateFlag());
			}
			catch (IllegalParameterException) {}
			catch (PrinterStateException) {}
		}

		/// <summary>
		/// determine the state of the object.
		/// </summary>
		private void CheckOpen()
		{
			VerifyState(false, false);
		}

		/// <summary>
		/// determine the state of the object.
		/// </summary>
		private void CheckOpenClaim()
		{
			VerifyState(true, false);
		}

		/// <summary>
		/// determine the state of the object.
		/// </summary>
		private void CheckOpenClaimEnable()
		{
			VerifyState(true, true);
		}

		/// <summary>
		/// Gets the value of the device-specific configuration parameter specified as a string.
		/// </summary>
		/// <param name="strPropertyName">device property name</param>
		/// <returns>device Configuration Property</returns>
		public virtual string GetPropertyValue(string strPropertyName)
		{
			string strValue = "";
			switch (strPropertyName)
			{
				case "deviceCategory":
					strValue = GetServiceObjectAttribute().Type.ToString();
					break;
				case "jposVersion":
					int iUposVersionMajor = GetServiceObjectAttribute().UposVersionMajor;
					strValue = iUposVersionMajor.ToString();
					strValue += ".";
					strValue += GetServiceObjectAttribute().UposVersionMinor.ToString();
					break;
				default:
					strValue = GetConfigurationProperty(strPropertyName);
					break;
			}

			return strValue;
		}

		/// <summary>
		/// get ServiceObjectAttribute
		/// </summary>
		/// <returns>ServiceObjectAttribute</returns>
		protected ServiceObjectAttribute GetServiceObjectAttribute()
		{
			Type type = GetType();
			Object[] attribs = type.GetCustomAttributes(true);
			ServiceObjectAttribute returnValue = null;
			foreach (Object attrib in attribs)
			{
				if (attrib is ServiceObjectAttribute)
				{
					returnValue = (ServiceObjectAttribute) attrib;
					break;
				}
			}
			return returnValue;
		}
	}
}
