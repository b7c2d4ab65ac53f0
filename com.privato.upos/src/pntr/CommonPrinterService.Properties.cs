using System; 
using Opos.PointOfService.BasicShimServiceObjects; 
using opos.UnifiedPOS.Constants ;
using System.Collections;
using System.IO;
using Microsoft.PointOfService;
using System.Runtime.InteropServices ;
using System.Drawing ;
using System.Security.Permissions;

using com.privato.upos.pntr;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.comm;
using com.privato.upos.pntr.prop;
using com.privato.upos.firm;
using com.privato.uposcommon ;
using com.privato.uposcommon.exc ;
using com.privato.uposcommon.util ;
using com.privato.uposcommon.tb;
using com.privato.thermalservice;
using com.privato.upos.pntr.cmd.toRoot ;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.image;
using Service.com.privato.upos;


namespace com.privato.upos.pntr
{
	public abstract partial class CommonPrinterService:PosPrinterShimBasic ,
		BaseAccessToService ,
		CheckHealthCallback,
		BaseConfigProperties,
		BaseNotifyFirmProcess,
		BaseFirmEventListener,
		BaseGetConfirmState
	{


        static CommonPrinterService()
        {
            // Runs once per process, before the first service instance is created.
            opos.process.NativeInitializer.InitializeNativeModule("ThermalCSFirmNativeAccess.dll");
        }

        #region ProtectedField

		/// <summary>
		/// Printer station setting class
		/// </summary>
		protected BaseStationSetting[] m_aobjStationSetting = new BaseStationSetting[5] ;

		/// <summary>
		/// Command setter class
		/// </summary>
		protected BaseCommandSetter[] m_aobjCommandSetter = new BaseCommandSetter[3] ;	

		/// <summary>
		/// Class for transaction print
		/// </summary>
		protected BaseTransactionPrint[] m_aobjTransactionPrint = new BaseTransactionPrint[3] ;

		/// <summary>
		/// BaseRotatePrint
		/// </summary>
		protected BaseRotatePrint[] m_aobjRotatePrint = new BaseRotatePrint[3] ;

		/// <summary>
		/// BasePageMode
		/// </summary>
		protected BasePageMode[] m_aobjPageMode = new BasePageMode[3] ;

		/// <summary>
		/// BaseSetLogo
		/// </summary>
		protected ImageDataStruct[] m_aobjImageDataStruct = new ImageDataStruct[3] ;
		protected ImageCommandControl m_objImageCommandControl = new ImageCommandControl() ;

		/// <summary>
		/// BaseSetBitmap
		/// </summary>
		protected BaseSetBitmap[] m_aobjSetBitmap = new BaseSetBitmap[3] ;

		/// <summary>
		/// Conversion data of barcode symbology
		/// </summary>
		protected Hashtable[] m_aMapBarCodeType = new Hashtable[3] ;

		protected object m_objWaitErrorResponse = new Object();

		/// <summary>
		/// -1 means no error response has been received yet.
		/// </summary>
		protected int m_iErrorResponse = -1 ;

		protected int m_iSlipEmphasis = -1 ;
		
		/// <summary>
		/// Starts at the primary slip index; the slip selection may move it to another slip slot.
		/// </summary>
		protected int m_iCurrentSlipIndex = BaseStationSetting.SLIP ;

		/// <summary>
		/// Timeout time In XML DirectIO method execution
		/// </summary>
		protected long m_iXMLDirectIOEventTimeout = 5000L ;

		/// <summary>
		/// The first initialize method execution flag for firmware recovery
		/// </summary>
		protected bool m_bFirstInitializeFirmwareRecovery = true ;

		/// <summary>
		/// Last select station
		/// </summary>
		protected int m_iLastSelectStation = -1 ;

		#endregion

		#region Field for XML Config

		/// <summary>
		/// Printer initial setting confirmation interval for XML Config
		/// </summary>
		protected int m_iXmlInitThreadTime = 1000 ;

		/// <summary>
		/// Device Xml's File
		/// </summary>
		protected string m_strXmlConfigFile = "" ;

		/// <summary>
		/// Printer status confirmation interval for XML Config
		/// </summary>
		protected int m_iXmlInitializeResponseTimeout = 1000 ;

		/// <summary>
		/// String type to incorporate into integral number type of Output Complete Type for XML Config
		/// </summary>
		protected int m_iXmlOutputCompleteType = 2 ;

        /// <summary>Specifies the processing mechanism for asynchronous output.</summary>
        protected int m_iXmlAsyncProcessingSize = 2;
	    /// <summary>Specifies the paper width for receipt printing.</summary>
        protected int m_iXmlRecPaperSize = 80;
	    /// <summary>
	    /// The level bit information
	    /// </summary>
	    protected int m_iXmlNVRAMLevel = 1;
	    /// <summary>
	    /// Set the timeout period for data communication, based on the output volume.
	    /// </summary>
	    protected long m_lXmlTransmitTimeout = 30000;
	    /// <summary>
	    /// Specifies the size of the spool buffer.
	    /// </summary>
	    protected int m_iXmlOutputBufferSize = 62;


		#endregion

		#region Field for BarCode

		/// <summary>
		/// Module Element of Minimum value for barcode printing
		/// </summary>
		protected int[] m_aiBarcodeMinimumModuleElement = new int[3] ;

		#endregion

        #region Field for Character
        protected string m_strXmlRecCharactersPerLine = "";
        protected string m_strXmlSlipCharactersPerLine = "";
        #endregion

        #region Field for Print Space
        /// <summary>
        /// -1 means the XML configuration gave no line spacing.
        /// </summary>
        protected int m_iXmlRecLineSpacing = -1;
		protected int m_iXmlSlipLineSpacing = -1 ;
		#endregion

		#region Field for Assembly Name

		/// <summary>
		/// Class name corresponding to Command
		/// </summary>
		protected string[] m_astrXmlCmdSetClass = new string[3] ;

		/// <summary>
		/// Class name corresponding to Normal Print
		/// </summary>
		protected string[] m_astrXmlNormalClass = new string[3] ;

		/// <summary>
		/// Class name corresponding to Transaction print
		/// </summary>
		protected string[] m_astrXmlTransClass = new string[3] ;

		/// <summary>
		/// Class name corresponding with Rotating print
		/// </summary>
		protected string[] m_astrXmlRotateClass = new string[3] ;

		/// <summary>
		/// Class name corresponding with PageMode
		/// </summary>
		protected string[] m_astrXmlPageModeClass = new string[3] ;

		/// <summary>
		/// Assembly containing a class name corresponding to Command
		/// </summary>
		protected string[] m_astrXmlCmdSetClassAssem = new string[3] ;

		/// <summary>
		/// Assembly containing a class name corresponding to Normal Print
		/// </summary>
		protected string[] m_astrXmlNormalClassAssem = new string[3] ;

		/// <summary>
		/// Assembly containing a class name corresponding to Transaction print
		/// </summary>
		protected string[] m_astrXmlTransClassAssem = new string[3] ;

		/// <summary>
		/// Assembly containing a class name corresponding to Rotating print
		/// </summary>
		protected string[] m_astrXmlRotateClassAssem = new string[3] ;

		/// <summary>
		/// Assembly containing a class name corresponding to PageMode
		/// </summary>
		protected string[] m_astrXmlPageModeClassAssem = new string[3] ;

		#endregion

		/// <summary>
		/// Service-specific current barcode symbology
		/// </summary>
		protected int m_iBarCodeSymbology = 1 ;

		/// <summary>
		/// Time to change the property value
		/// </summary>
		protected long m_lDelayTime = -1 ;

		protected string m_strLogicalName = "" ;
		protected string m_strPhysicalDeviceName = "";
		protected string m_strSerialNumber = "" ;

		public CommonPrinterService()
		{
			base.CommonProperties.ServiceObjectVersion = new Version(1, 11) ;
			m_objServiceHelper = new CommonServiceHelper(base.CommonProperties) ;
		}

		#region PosPrinterShimProperties

		/// <summary>
		/// Gets or sets the height of a line of print on the journal station, in UnitsPerInch.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when the specified parameter is incorrect</exception>
		public override int JrnLineHeight	
		{
			get			
			{ 
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.JOURNAL) ;
				int v = GetLineHeight(BaseStationSetting.JOURNAL) ;
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.JOURNAL)) ;
				return v;
			} 
			set			
			{
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.JOURNAL) ;
				int v = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.JOURNAL)) ;
				SetLineHeight(BaseStationSetting.JOURNAL,v);
			} 

		}

		/// <summary>
		/// Gets or sets the height of a line of print on the receipt station, in UnitsPerInch.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when the specified parameter is incorrect</exception>
		public override int RecLineHeight	
		{
			get			
			{
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.RECEIPT) ;
				int v = GetLineHeight(BaseStationSetting.RECEIPT) ;
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.RECEIPT)) ;
				return v;
			} 
			set			
			{
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.RECEIPT) ;
				int v = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.RECEIPT)) ;
				SetLineHeight(BaseStationSetting.RECEIPT,v);
			} 

		}

		/// <summary>
		/// Gets or sets the height of a line of print on the slip station, in UnitsPerInch.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when the specified parameter is incorrect</exception>
		public override int SlpLineHeight	
		{
			get			
			{
				CheckOpenClaimEnable();
				// The slip properties read and write the currently selected slip index, which may
				// not be BaseStationSetting.SLIP, while the capability check is always made
				// against SLIP.
				int nSelect = m_objProperties.GetSlipSelection();
				ConfirmStation(BaseStationSetting.SLIP);
				int v = GetLineHeight(nSelect) ;
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nSelect)) ;
				return v;
			} 
			set			
			{
				CheckOpenClaimEnable();
				int nSelect = m_objProperties.GetSlipSelection();
				ConfirmStation(BaseStationSetting.SLIP);
				int v = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nSelect)) ;
				SetLineHeight(nSelect,v);
			} 

		}
		/// <summary>
		/// Gets or sets the vertical space between lines in on the journal station, in UnitsPerInch.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when the specified parameter is incorrect</exception>
		/// <exception cref="PosControlException">(3)Thrown when it cannot get or set step information from HW</exception>
		public override int JrnLineSpacing	
		{
			get			
			{ 
				CheckOpenClaimEnable(); 
				ConfirmStation(BaseStationSetting.JOURNAL) ;
				int v = GetLineSpacing(BaseStationSetting.JOURNAL) ;
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.JOURNAL)) ;
				return v;
			} 
			set			
			{ 
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.JOURNAL) ;
				int v = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.JOURNAL)) ;
				SetLineSpacing(BaseStationSetting.JOURNAL,v);
			} 

		}

		/// <summary>
		/// Gets or sets the vertical space between lines in on the receipt station, in UnitsPerInch.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when the specified parameter is incorrect</exception>
		/// <exception cref="PosControlException">(3)Thrown when it cannot get or set step information from HW</exception>
		public override int RecLineSpacing	
		{
			get			
			{ 
				CheckOpenClaimEnable(); 
				ConfirmStation(BaseStationSetting.RECEIPT) ;
				int v = GetLineSpacing(BaseStationSetting.RECEIPT) ;
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.RECEIPT)) ;
				return v;
			} 
			set			
			{ 
				CheckOpenClaimEnable(); 
				ConfirmStation(BaseStationSetting.RECEIPT) ;
				int v = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(BaseStationSetting.RECEIPT)) ;
				SetLineSpacing(BaseStationSetting.RECEIPT,v) ;
				// A change to receipt spacing also changes how many lines fit before the cutter
				// and how many sideways lines fit, so both values are recomputed after the spacing
				// is stored.
				UpdateRecLinesToPaperCut();
				UpdateSidewaysMaxLines(BaseStationSetting.RECEIPT) ;
			} 

		}

		/// <summary>
		/// Get or set the vertical space between lines in on the slip station, in UnitsPerInch.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when the specified parameter is incorrect</exception>
		/// <exception cref="PosControlException">(3)Throws if we cannot get the step.</exception>
		/// <exception cref="PosControlException">(4)Thrown when it cannot set step information to HW</exception>
		public override int SlpLineSpacing	
		{
			get			
			{ 
				CheckOpenClaimEnable(); 
				ConfirmStation(BaseStationSetting.SLIP);
				int nSelect = m_objProperties.GetSlipSelection();
				ConfirmStation(BaseStationSetting.SLIP);
				int v = GetLineSpacing(nSelect) ;
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nSelect)) ;
				return v;
			} 
			set			
			{ 
				CheckOpenClaimEnable(); 
				int nSelect = m_objProperties.GetSlipSelection();
				ConfirmStation(BaseStationSetting.SLIP);
				int v = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nSelect)) ;
				SetLineSpacing(nSelect,v) ;
				// The slip has no paper-cut line count; only the sideways line limit is
				// recomputed, for the selected slip.
				UpdateSidewaysMaxLines(nSelect) ;
			} 

		}

		/// <summary>
		/// Gets the printable width of the journal in DeviceUnits
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when it cannot get or set step information from HW</exception>
		public override int JrnLineWidth	
		{
			get			
			{ 
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.JOURNAL);
				// Width is read in dots and converted to map units unless the map mode is Dots.
				int width = GetLineWidth(BaseStationSetting.JOURNAL,true) ;
				
				return width ; 
			} 
		}

		/// <summary>
		/// Gets the printable width of a line of print on the receipt station, in DeviceUnits
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when a non-supported station is specified</exception>
		/// <exception cref="PosControlException">(2)Thrown when it cannot get or set step information from HW</exception>
		public override int RecLineWidth	
		{
			get			
			{
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.RECEIPT);
				int width = GetLineWidth(BaseStationSetting.RECEIPT,true) ;
				
				return width ; 
			} 
		}

		/// <summary>
		/// Gets the printable width of a line of print on the slip station, in DeviceUnits
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when it cannot get or set step information from HW</exception>
		public override int SlpLineWidth	
		{
			get			
			{ 
				CheckOpenClaimEnable();
				int nSelect = m_objProperties.GetSlipSelection() ;
				ConfirmStation(BaseStationSetting.SLIP);
				int width = GetLineWidth(nSelect,true) ;
				
				return width ; 
			} 

		}

		/// <summary>
		/// Returns true if the journal station paper is near its end, false if paper is not near its end.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when it cannot obtain device information from HW</exception>
	
		public override bool JrnNearEnd	
		{
			get			
			{ 
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.JOURNAL);
				return GetNearEnd(BaseStationSetting.JOURNAL) ;
			} 

		}

		/// <summary>
		/// Returns true if the receipt station paper is near its end, false if paper is not near its end.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when it cannot obtain device information from HW</exception>
		public override bool RecNearEnd	
		{
			get			
			{
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.RECEIPT);
				return GetNearEnd(BaseStationSetting.RECEIPT) ;
			} 

		}

		/// <summary>
		/// Returns true if the slip station paper is near its end, false if paper is not near its end.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown when it cannot obtain device information from HW</exception>
		public override bool SlpNearEnd	
		{
			get			
			{ 
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.SLIP);
				// The slip near-end value always uses the SLIP index, not the selected slip.
				return GetNearEnd(BaseStationSetting.SLIP) ;
			} 

		}
		/// <summary>
		/// Returns the maximum number of characters per line for sideways printing on the receipt station.
		/// </summary>
		/// <exception cref="PosControlException">(1)No maximum value</exception>
		/// <exception cref="PosControlException">(2)Cannot obtain information from HW</exception>

		public override int RecSidewaysMaxChars	
		{
			get			
			{
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.RECEIPT);
				return GetSidewaysMaxChars(BaseStationSetting.RECEIPT) ;
			} 
		}

		/// <summary>
		/// Returns the maximum number of characters per line for sideways printing on the slip station.
		/// </summary>
		/// <exception cref="PosControlException">(1)No maximum value</exception>
		/// <exception cref="PosControlException">(2)Cannot obtain information from HW</exception>
		public override int SlpSidewaysMaxChars	
		{
			get			
			{ 
				CheckOpenClaimEnable();
				int nSelect = m_objProperties.GetSlipSelection() ;
				ConfirmStation(BaseStationSetting.SLIP);
				return GetSidewaysMaxChars(nSelect) ;
			} 

		}

		/// <summary>
		/// Returns the maximum number of lines for sideways printing on the receipt station.
		/// </summary>
		/// <exception cref="PosControlException">(1)No maximum value</exception>
		/// <exception cref="PosControlException">(2)Cannot obtain information from HW</exception>
		public override int RecSidewaysMaxLines	
		{
			get			
			{
				CheckOpenClaimEnable();
				ConfirmStation(BaseStationSetting.RECEIPT);
				return GetSidewaysMaxLines(BaseStationSetting.RECEIPT) ;
			} 
		}

		/// <summary>
		/// Returns the maximum number of lines for sideways printing on the slip station.
		/// </summary>
		/// <exception cref="PosControlException">(1)No maximum value</exception>
		/// <exception cref="PosControlException">(2)Cannot obtain information from HW</exception>
		public override int SlpSidewaysMaxLines	
		{
			get			
			{
				CheckOpenClaimEnable();
				int nSelect = m_objProperties.GetSlipSelection() ;
				ConfirmStation(BaseStationSetting.SLIP);
				return GetSidewaysMaxLines(nSelect) ;
			} 

		}

		/// <summary>
		/// True if the printer supports simultaneous Page Mode printing on multiple printer stations using the PrintNormal and PrintImmediate methods; otherwise, false.
		/// </summary>
		public override bool CapConcurrentPageMode	
		{ 
			get
			{ 
				CheckOpen(); 
				return m_objProperties.GetCapConcurrentPageMode() ;
			} 
		}

		/// <summary>
		/// True if the receipt station supports Page Mode, false if it does not.
		/// </summary>
		public override bool CapRecPageMode	
		{ 
			get
			{ 
				CheckOpen(); 
				return m_objProperties.GetCapStnPageMode(BaseStationSetting.RECEIPT) ; 
			} 

		}

		/// <summary>
		/// True if the slip station supports Page Mode, false if it does not.
		/// </summary>
		public override bool CapSlpPageMode	
		{ 
			get
			{ 
				CheckOpen(); 
				return m_objProperties.GetCapStnPageMode(BaseStationSetting.SLIP) ; 
			} 

		}

		/// <summary>
		/// Size of the Page Mode print area, in PageModePrintDirection direction. The height is vertical and the width is horizontal. This property is read-only.
		/// </summary>
		public override System.Drawing.Point PageModeArea
		{ 
			get 
			{ 
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				// With no page mode station every page mode getter returns zero or None, while
				// every setter throws error 1005.
				if((int) PrinterStation.None == nStation)
				{
					return new Point(0,0) ;
				}
				int nIndex = GetStationIndex(nStation) ;
				Size size = m_objProperties.GetPageModeArea(nIndex) ;
				int nWidth = size.Width ;
				int nHeight = size.Height ;
				// Page mode values are stored under the SLIP index, but the dot density comes from
				// the slip that is currently selected.
				if(BaseStationSetting.SLIP == nIndex)
				{
					nIndex = m_objProperties.GetSlipSelection() ;
				}
				nWidth = UnitConversion.ConvertDotToMap(nWidth,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				nHeight = UnitConversion.ConvertDotToMap(nHeight,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				return new Point(nWidth,nHeight) ;
			} 
		}

		/// <summary>
		/// Page Mode functions supported by the current Page Mode station.
		/// </summary>
		public override PageModeDescriptors PageModeDescriptor
		{
			get
			{
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					return PageModeDescriptors.None ;
				}
				int nIndex = GetStationIndex(nStation) ;
				int iDescriptor = m_objProperties.GetPageModeDescriptor(nIndex) ;
				return (PageModeDescriptors) iDescriptor ;
			}
		}

		/// <summary>
		/// Horizontal position of the Page Mode print area, as an offset from the left of the printable area of the print station.
		/// </summary>
		public override int PageModeHorizontalPosition
		{
			get
			{
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					return 0 ;
				}
				int nIndex = GetStationIndex(nStation) ;
				int v = m_objProperties.GetPageModeHorizontalPosition(nIndex) ;
				if(BaseStationSetting.SLIP == nIndex)
				{
					nIndex = m_objProperties.GetSlipSelection() ;
				}
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				return v;
			}
			set
			{
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					throw new PosControlException(
						"Invalid value is set to the PageModeStation property.",
						ErrorCode.Illegal,1005) ;
				}
				if(value < 0)
				{
					throw new PosControlException(
						"Parameter is illegal.",
						ErrorCode.Illegal,1004) ;
				}
				int nIndex = GetStationIndex(nStation) ;
				// The original station index is kept for storage, while nIndex may be switched to
				// the selected slip for looking up the density.
				int xStation = nIndex ;
				if(BaseStationSetting.SLIP == nIndex)
				{
					nIndex = m_objProperties.GetSlipSelection() ;
				}

				int x = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				m_objProperties.SetPageModeHorizontalPosition(x,xStation) ;
			}
		}

        public override System.Drawing.Rectangle PageModePrintArea
		{ 
			get 
			{ 
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					return new Rectangle(0,0,0,0) ;
				}
				int nIndex = GetStationIndex(nStation) ;
				Rectangle rect = m_objProperties.GetPageModePrintArea(nIndex) ;
				int x = rect.X ;
				int y = rect.Y ;
				int nWidth = rect.Width ;
				int nHeight = rect.Height ;
				if(BaseStationSetting.SLIP == nIndex)
				{
					nIndex = m_objProperties.GetSlipSelection() ;
				}
				x = UnitConversion.ConvertDotToMap(x,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				y = UnitConversion.ConvertDotToMap(y,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				nWidth = UnitConversion.ConvertDotToMap(nWidth,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				nHeight = UnitConversion.ConvertDotToMap(nHeight,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				return new Rectangle(x,y,nWidth,nHeight) ;
			} 
			set 
			{
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					throw new PosControlException(
						"Invalid value is set to the PageModeStation property.",
						ErrorCode.Illegal,1005) ;
				}
				int nIndex = GetStationIndex(nStation) ;
				int yStation = nIndex ;
				if(BaseStationSetting.SLIP == nIndex)
				{
					nIndex = m_objProperties.GetSlipSelection() ;
				}
				Size size = m_objProperties.GetPageModeArea(yStation) ;
				int nPageWidth = UnitConversion.ConvertDotToMap(size.Width ,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				int nPageHeight = UnitConversion.ConvertDotToMap(size.Height ,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				// Bounds are first checked in caller units against the page area converted from
				// dots, so a rectangle that fits in caller units can still exceed the area by a
				// dot or two after rounding.
				if ( nPageWidth <  value.X + value.Width ||
					nPageHeight < value.Y + value.Height )
					throw new PosControlException(
						"Parameter is illegal.",
						ErrorCode.Illegal,1004) ;
				int x = UnitConversion.ConvertMapToDot(value.X,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				int y = UnitConversion.ConvertMapToDot(value.Y,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				int nWidth = UnitConversion.ConvertMapToDot(value.Width,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiX(nIndex)) ;
				int nHeight = UnitConversion.ConvertMapToDot(value.Height ,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				if(x < 0 || y < 0 || nWidth < 0 || nHeight < 0)
				{
					throw new PosControlException(
						"Parameter is illegal.",
						ErrorCode.Illegal,1004) ;
				}
				// An overrun of 1 dot is absorbed by shrinking the size, and an overrun of 2 dots
				// by shrinking the size and moving the origin back by one dot each. For example,
				// with a page width of 576, x = 300 and width = 278 give an overrun of 2, so x
				// becomes 299 and width 277. Overruns larger than 2 dots are passed on unchanged.
				if( size.Width  < x + nWidth  ||
					size.Height < y + nHeight  )
				{
					int nNeedDot = x + nWidth - size.Width ;
					if ( 1 == nNeedDot )
						nWidth  --;
					if ( 2 == nNeedDot )
					{
						nWidth  --;
						x  --;
					}
					nNeedDot = y + nHeight - size.Height ;
					if ( 1 == nNeedDot )
						nHeight --;
					if ( 2 == nNeedDot )
					{
						nHeight  --;
						y --;
					}
				}
				m_objProperties.SetPageModePrintArea(new Rectangle(
					x,y,nWidth,nHeight),yStation) ;



			} 

		}

		/// <summary>
		/// Direction(s) of print in Page Mode. This property uses values defined in the PageModePrintDirection enumeration. Changes to this property take effect the next time the PrintArea property is set.
		/// </summary>
		public override PageModePrintDirection PageModePrintDirection	
		{ 
			get 
			{ 
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					return PageModePrintDirection.None;
				}
				int nIndex = GetStationIndex(nStation) ;
				int iDirection = m_objProperties.GetPageModePrintDirection(nIndex) ;
				return (PageModePrintDirection) iDirection; 
			} 
			set 
			{ 
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					throw new PosControlException(
						"Invalid value is set to the PageModeStation property.",
						ErrorCode.Illegal,1005) ;
				}


				// Only the four single directions are accepted; None and any other value are
				// rejected.
				switch((int)value)
				{
					case (int) PageModePrintDirection.LeftToRight:
					case (int) PageModePrintDirection.BottomToTop:
					case (int) PageModePrintDirection.RightToLeft:
					case (int) PageModePrintDirection.TopToBottom:
						break;
					default:
						throw new PosControlException(
							"Parameter is illegal.",
							ErrorCode.Illegal,1004) ;
				}
				int nIndex = GetStationIndex(nStation) ;
				m_objProperties.SetPageModePrintDirection((int)value,nIndex) ;
			} 

		}

		/// <summary>
		/// Printer station used for Page Mode. This property uses values defined by the PrinterStation parameter of the BeginInsertion and BeginRemoval methods.
		/// </summary>
		/// <exception cref="PosControlException">(1)Thrown by setting this property when a non-supported station is specified </exception>
		/// <exception cref="PosControlException">(2)Thrown by setting this property when the station does not support Page Mode</exception>
		public override PrinterStation PageModeStation	
		{ 
			get 
			{ 
				CheckOpen();
				return (PrinterStation) m_objProperties.GetPageModeStation() ;
			} 
			set 
			{ 

				CheckOpen();

				int iStation = 0 ;
				// Only Receipt and Slip can be page mode stations; Journal and None are rejected
				// with 1004 before the capability check.
				switch((int)value)
				{
					case (int) PrinterStation.Receipt :
						iStation = BaseStationSetting.RECEIPT ;
						break;
					case (int) PrinterStation.Slip :
						iStation = BaseStationSetting.SLIP ;
						break;
					default:
						throw new PosControlException(
							"Parameter is illegal.",
							ErrorCode.Illegal,1004) ;
				}

				// A station that is valid but has no page mode capability throws 1003, which is
				// distinct from the 1004 thrown for a bad station value.
				bool bCap = m_objProperties.GetCapStnPageMode(iStation) ;
				if(!bCap)
					throw new PosControlException(
						"Station that was specified with the PageModeStation property is not supporting this function.",
						ErrorCode.Illegal,1003) ;
				
				m_objProperties.SetPageModeStation((int)value);


			} 

		}

   
		/// <summary>
		/// Vertical position of the Page Mode print area, as an offset from the top of the printable area of the print station. Changes to this property take effect the next time the PrintArea property is set.
		/// </summary>
		public override int PageModeVerticalPosition	
		{ 
			get 
			{ 
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					return 0 ;
				}
				int nIndex = GetStationIndex(nStation) ;
				int v = m_objProperties.GetPageModeVerticalPosition(nIndex) ;
				if(BaseStationSetting.SLIP == nIndex)
				{
					nIndex = m_objProperties.GetSlipSelection() ;
				}
				v = UnitConversion.ConvertDotToMap(v,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				return v; 
			} 
			set 
			{ 
				CheckOpen();
				int nStation = m_objProperties.GetPageModeStation() ;
				if((int) PrinterStation.None == nStation)
				{
					throw new PosControlException(
						"Invalid value is set to the PageModeStation property.",
						ErrorCode.Illegal,1005) ;
				}
				if(value < 0)
				{
					throw new PosControlException(
						"Parameter is illegal.",
						ErrorCode.Illegal,1004) ;
				}
				int nIndex = GetStationIndex(nStation) ;
				int yStation = nIndex ;
				if(BaseStationSetting.SLIP == nIndex)
				{
					nIndex = m_objProperties.GetSlipSelection() ;
				}

				int y = UnitConversion.ConvertMapToDot(value,m_objProperties.GetMapMode(),m_objCapStruct.GetPrintDpiY(nIndex)) ;
				m_objProperties.SetPageModeVerticalPosition(y,yStation) ;
			} 

		}
        #endregion


		#region Protected Method for Properties

		/// <summary>
		/// Gets a value indicating support two-color printing.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supporting two-color printing.</returns>
		protected virtual bool GetCap2Color(int iStationIndex)
		{
			return m_objProperties.GetCapStn2Color(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support printing barcodes.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns></returns>
		protected virtual bool GetCapBarCode(int iStationIndex)
		{
			return m_objProperties.GetCapStnBarCode(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support printing a bitmap.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supporting printing a bitmap.</returns>
		protected virtual bool GetCapBitmap(int iStationIndex)
		{
			return m_objProperties.GetCapStnBitmap(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support printing in boldface
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supports printing boldface.</returns>
		protected virtual bool GetCapBold(int iStationIndex)
		{
			return m_objProperties.GetCapStnBold(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support ink or ribbon servo.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Cartridge sensor capability of the station</returns>
		protected virtual int GetCapCartridgeSensor(int iStationIndex)
		{
			return m_objProperties.GetCapStnCartridgeSensor(iStationIndex) ;
		}

		/// <summary>
		/// Gets the type of print color capable by a printer.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Color capabilities of the station</returns> 
		protected virtual int GetCapColor(int iStationIndex)
		{
			return m_objProperties.GetCapStnColor(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating;whether supporing double-high printing
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supports double-high printing</returns>
		protected virtual bool GetCapDHigh(int iStationIndex)
		{
			return m_objProperties.GetCapStnDhigh(iStationIndex) ;
		}


		/// <summary>
		/// Gets a value indicating support double-wide printing.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supports double-wide printing.</returns>
		protected virtual bool GetCapDWide(int iStationIndex)
		{
			return m_objProperties.GetCapStnDwide(iStationIndex) ;

		}

		/// <summary>
		/// ダブル幅と２倍角の印字機能対応状態を取得する
		/// </summary>
		/// <param name="iStationIndex"></param>
		/// <returns></returns>
		protected virtual bool GetCapDWideDHigh(int iStationIndex)
		{
			return m_objProperties.GetCapStnDwideDhigh(iStationIndex) ;
		}

		/// <summary>
		/// インク紙なしセンサーの取得
		/// </summary>
		/// <param name="iStationIndex"></param>
		/// <returns></returns>
		protected virtual bool GetCapEmptySensor(int iStationIndex)
		{
			return m_objProperties.GetCapStnEmptySensor(iStationIndex) ;

		}

		/// <summary>
		/// 斜体体の印字機能対応状態を取得する
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supports italic printing.</returns>
		protected virtual bool GetCapItalic(int iStationIndex)
		{
			return m_objProperties.GetCapStnItalic(iStationIndex) ;
		}

		/// <summary>
		/// 左90°印字機能対応状態を取得する
		/// </summary>
		/// <param name="iStationIndex"></param>
		/// <returns></returns>
		protected virtual bool GetCapLeft90(int iStationIndex)
		{
			return m_objProperties.GetCapStnLeft90(iStationIndex) ;
		}

		/// <summary>
		/// インク色カートリッジの残量が減り、ニアエンドになったことを検出するニアエンドセンサーの対応状態を取得する
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if a near-end sensor is supported.</returns> 
		protected virtual bool GetCapNearEndSensor(int iStationIndex)
		{
			return m_objProperties.GetCapStnNearEndSensor(iStationIndex) ;
		}

		/// <summary>
		/// インクカートリッジ着脱機構対応状態を取得する
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if a cartridge removal function is supported.</returns>
		protected virtual bool GetCapPresent(int iStationIndex)
		{
			return m_objProperties.GetCapStnPresent(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support right-90 degree rotation printing.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supports right-90ﾟ rotation printing.</returns>
		protected virtual bool GetCapRight90(int iStationIndex)
		{
			return m_objProperties.GetCapStnRight90(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support 180° rotation printing.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if supports 180° rotation printing.</returns>
		protected virtual bool GetCapRotate180(int iStationIndex)
		{
			return m_objProperties.GetCapStnRotate180(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support underline printing.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if support underline printing.</returns>
		protected virtual bool GetCapUnderline(int iStationIndex)
		{
			return m_objProperties.GetCapStnUnderline(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support rotation printing of barcodes.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Supported rotations for barcodes</returns>
		protected virtual int[] GetBarCodeRotationList(int iStationIndex)
		{
			return m_objProperties.GetStnBarCodeRotationList(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating support rotation printing of bitmaps.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Supported rotations for bitmaps</returns>
		protected virtual int[] GetBitmapRotationList(int iStationIndex)
		{
			return m_objProperties.GetStnBitmapRotationList(iStationIndex) ;
		}

		/// <summary>
		/// Gets the status of the ink cartridge.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns> Returns the cartridge state of the station, or the ignore value
		///			when cartridge notification is disabled or the device is not enabled.
		/// </returns> 
		protected virtual int GetCartridgeState(int iStationIndex)
		{
			try
			{
				// Reading CartridgeNotify or DeviceEnabled can throw when the device is not ready;
				// both that case and disabled notification return 268435456 instead of the stored
				// state.
				if( CartridgeNotify == PrinterCartridgeNotify.Disabled || 
					false == DeviceEnabled  )
					return 268435456 ;
			}
			catch(PosControlException)
			{
				return 268435456 ;
			}
			return m_objProperties.GetStnCartridgeState(iStationIndex) ;
		}

		/// <summary>
		/// Gets the color of the ink cartridge that is being used
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Current cartridge of the station</returns>
		protected virtual int GetCurrentCartridge(int iStationIndex)
		{
			return m_objProperties.GetStnCurrentCartridge(iStationIndex) ;
		}

		/// <summary>
		/// Sets the ink cartridge color that is to be used.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <param name="iCartridge">Color Cartridge</param>
		/// <exception cref="PosControlException">Thrown if the specified cartridge is not supported by the color capability of the station</exception>
		protected virtual void SetCurrentCartridge(int iStationIndex,int iCartridge)
		{
			bool bParamCheck = false ;
			int iCapColor = GetCapColor(iStationIndex) ;
			// int.MinValue is the sign bit; when it is set in the station's color capability the
			// cartridge must be one of 1, 256, 512 or 1024, and otherwise it must be a single bit
			// from 1 to 64 that is also set in the capability mask.
			if((int.MinValue & iCapColor) == int.MinValue)
			{
				switch(iCartridge)
				{
					case 1 :
					case 256 :
					case 512 :
					case 1024 :
						bParamCheck = false ;
						break;
					default :
						bParamCheck = true ;
						break;
				}
			}
			else
			{
				switch(iCartridge)
				{
					case 1 :
					case 2 :
					case 4 :
					case 8 :
					case 16 :
					case 32 :
					case 64 :
						// Single-bit check: for example a capability of 3 accepts cartridge 2 (3 &
						// 2 = 2) but rejects cartridge 4 (3 & 4 = 0).
						if((iCapColor & iCartridge) != 0 )
							bParamCheck = false ;
						else
							bParamCheck = true ;
						break;
					default :
						bParamCheck = true ;
						break;
				}
			}
			if(true == bParamCheck)
			{
				throw new PosControlException(
					"Parameter is illegal.",
					ErrorCode.Illegal,1004) ;
			}
			// The cartridge state is refreshed from the printer's ink information only when the
			// stored cartridge notify value is 1; otherwise only the current cartridge is stored.
			if( 1 == m_objProperties.GetCartridgeNotify() )
			{
				PrinterStateInkStruct infoInk = m_objConfirmState.GetPrinterInkStruct() ;
				// Ink slot 1 is read only for cartridge 2; every other cartridge reads slot 0.
				int iIndex = 0 ;
				if(2 == iCartridge)
					iIndex = 1 ;
				try
				{
					int iState = infoInk.GetInkCartridgeState(iIndex) ;
					// Maps the ink status codes 0, 1011, 1013, 1014 and 1012 to the cartridge
					// state values 0, 4, 2, 1 and 8; any other code becomes 268435456, the same
					// value GetCartridgeState returns when it reports nothing.
					switch(iState)
					{
						case 0 :
							iState = 0 ;
							break;
						case 1011 :
							iState = 4 ;
							break;
						case 1013 :
							iState = 2 ;
							break ;
						case 1014 :
							iState = 1 ;
							break;
						case 1012 :
							iState = 8 ;
							break;
						default:
							iState = 268435456 ;
							break;
					}
					m_objProperties.SetStnCartridgeState(iState,iStationIndex) ;
				}
				catch(IllegalParameterException)
				{
				}

			}
			m_objProperties.SetStnCurrentCartridge(iCartridge,iStationIndex);
		}

		/// <summary>
		/// Gets a value indicating current paper.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if paper is not loaded.</returns> 
		protected virtual bool GetEmpty(int iStationIndex)
		{
			return m_objProperties.GetStnEmpty(iStationIndex) ;
		}

		/// <summary>
		/// Gets a value indicating Printing mode is Normal or Letter Quality
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Returns true if it is letter quality.</returns>
		protected virtual bool GetLetterQuality(int iStationIndex)
		{
			return m_objProperties.GetStnLetterQuality(iStationIndex) ;
		}

		/// <summary>
		/// Sets a character quality as Nomal or Letter Quality 
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <param name="bLetterQuality">true if Letter Quality</param>
		protected virtual void SetLetterQuality(int iStationIndex,bool bLetterQuality)
		{
			m_objProperties.SetStnLetterQuality(bLetterQuality,iStationIndex) ;
			m_objPrinterSetting.SetStation(iStationIndex) ;
			int iLetterQuality = 0 ;
			if(bLetterQuality)
				iLetterQuality = 1 ;
			m_objPrinterSetting.SetLetterQuality(iLetterQuality);
		}

		/// <summary>
		/// Gets a number of columns for printing on a single line.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Max character numbers</returns>
		protected virtual int GetLineChars(int iStationIndex)
		{
			return m_objProperties.GetStnLineChars(iStationIndex) ;
		}

		/// <summary>
		/// Sets a number of columns for printing on a single line.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <param name="iLineChars">Max character numbers</param>
		protected virtual void SetLineChars(int iStationIndex,int iLineChars)
		{
			int[] arrLineChars = GetLineCharsList(iStationIndex) ;
			// Valid range is 1 to the last list entry, so the list is taken to be in ascending
			// order; an empty list throws IndexOutOfRangeException here before any checking.
			if(iLineChars <= 0 || iLineChars > arrLineChars[arrLineChars.Length -1])
				throw new PosControlException(
					"Parameter is illegal.",
					ErrorCode.Illegal,1004) ;
			int iFontIndex = 0 ;
			int iCharSize = iLineChars ;
			// Picks the first font whose column count is at least the request and stores that
			// count. For example, with a list of {42, 56} a request of 50 selects font index 1 and
			// stores 56.
			for(iFontIndex = 0 ; iFontIndex < arrLineChars.Length ; iFontIndex ++ )
			{
				if ( arrLineChars[iFontIndex] >= iLineChars )
				{
					iCharSize = arrLineChars[iFontIndex] ;
					break ;
				}
			}
			m_objPrinterSetting.GetStationSettingObject(iStationIndex).SetFontIndex(iFontIndex) ;
			m_objProperties.SetStnLineChars(iCharSize,iStationIndex) ;
			SetCharcterFontInfo(iStationIndex) ;
		}

		/// <summary>
		/// Gets a list of the number of CharactersPerLine printable by the printer.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>array of the number of characters that can be printed on one line</returns>
		protected virtual int[] GetLineCharsList(int iStationIndex)
		{
			// Returns a copy, so callers cannot change the stored list.
			return (int[]) m_objProperties.GetStnLineCharsList(iStationIndex).Clone();
		}

		/// <summary>
		/// Gets the height of a line of printing (per the current LineSpacing value).
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns>Height of a line of printing</returns>
		protected virtual int GetLineHeight(int iStationIndex)
		{
			return m_objProperties.GetStnLineHeight(iStationIndex) ;
		}

		/// <summary>
		/// Validates the line height; the value itself is not applied.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <param name="iLineHeight">Height of a line of printing</param>
		protected virtual void SetLineHeight(int iStationIndex,int iLineHeight)
		{
			// Rejects only zero or negative dot heights; a positive height is not stored anywhere,
			// so the getter keeps returning the stored height.
			if ( iLineHeight <= 0 )
				throw new PosControlException(
					"Parameter is illegal.",
					ErrorCode.Illegal,1004) ;

		}

		/// <summary>
		/// Gets the number of dots moved when the printer receives a line-feed command.
		/// </summary>
		/// <param name="iStationIndex">Printer station Index</param>
		/// <returns></returns>
		protected virtual int GetLineSpacing(int iStationIndex)
		{
			int iSpace = m_objProperties.GetStnLineSpacing(iStationIndex) ;
			return iSpace ;
		}
		/// <summary>
		/// Sets a value for line spacing.
		/// </summary>
		/// <param name="iStationIndex">Printer station index</param>
		/// <param name="iLineSpacing">The number of pixels to advance</param>
		/// <exception cref="PosControlException">Throws an exception if number of dots per line is less than min</exception>
		protected virtual void SetLineSpacing(int iStationIndex,int iLineSpacing)
		{
			SetLineSpacing(iStationIndex,iLineSpacing,true);
		}

		/// <summary>
		/// Sets a value for line spacing.
		/// </summary>
		/// <param name="iStationIndex">Printer station index</param>
		/// <param name="iLineSpacing">The number of pixels to advance</param>
		/// <param name="performCheck">Determines if we should do range checking of parameters?</param>
		/// <exception cref="PosControlException">Throws an exception if number of dots per line is less than min; values above max are clamped</exception>
		protected virtual void SetLineSpacing(int iStationIndex, int iLineSpacing, bool performCheck)
		{
		    // With performCheck false the value is stored and sent to the printer with no minimum
		    // or maximum check.
		    if (performCheck)
		    {
		        if (iLineSpacing < m_objCapStruct.GetLineSpacingMin(iStationIndex))
		        {
		            throw new PosControlException(
		                             "Parameter is illegal.",
		                             ErrorCode.Illegal, 1004);
		        }

		        int max = m_objCapStruct.GetLineSpacingMax(iStationIndex);
		        // Values above the maximum are clamped to it rather than rejected, while values
		        // below the minimum throw.
		        if (iLineSpacing > max)
		        {
		            iLineSpacing = max;
		        }
		    }
		    // The value is kept in three places in this order: the property store, the station
		    // setting, and then the printer command settings.
		    m_objProperties.SetStnLineSpacing(iLineSpacing ,iStationIndex) ;
		    m_aobjStationSetting[iStationIndex].SetLineSpacing(iLineSpacing);

		    SetPrinterSetting(iStationIndex);
		}

		/// <summary>
		/// Gets the width of a line of print that is printable for the given station.
		/// </summary>
		/// <param name="iStationIndex">Printer station index</param>
		/// <param name="bConvert"></param>
		/// <returns></returns>
		protected virtual int GetLineWidth(int iStationIndex,bool bConvert)
		{
			int nWidth = m_objProperties.GetStnLineWidth(iStationIndex) ;
			if ( bConvert )
			{
				int convertMode = m_objProperties.GetMapMode();
				// Widths are stored in dots, so no conversion is needed in Dots map mode.
				if (convertMode != (int) MapMode.Dots)
				{
					int iHorizontalPrintingDensity = m_objCapStruct.GetPrintDpiX(iStationIndex);
					nWidth = UnitConversion.ConvertDotToMap(nWidth, convertMode, iHorizontalPrintingDensity);
                }
            }
            return nWidth;
		}

		/// <summary>
		/// Gets the maximum height of the page-mode print area for the descending page-mode print direction modes.
		/// </summary>
		/// <param name="iStationIndex">Printer station index</param>
		/// <param name="bConvert"></param>
		/// <returns></returns>
		protected virtual int GetMaxPageHeight(int iStationIndex,bool bConvert)
		{
			// The page height is converted with the horizontal (X) density, not the vertical one.
			int nWidth = m_objCapStruct.GetMaxPageHeight(iStationIndex) ;
			if ( bConvert )
			{
				int convertMode = m_objProperties.GetMapMode();
				if (convertMode != (int) MapMode.Dots)
				{
					int iHorizontalPrintingDensity = m_objCapStruct.GetPrintDpiX(iStationIndex);
					nWidth = UnitConversion.ConvertDotToMap(nWidth, convertMode, iHorizontalPrintingDensity);
				}
			}
			return nWidth;
		}

		/// <summary>
		/// Gets the value indicating the data of the near end sensor.
		/// </summary>
		/// <param name="iStationIndex">Printer station index</param>
		/// <returns></returns>
		protected virtual bool GetNearEnd(int iStationIndex)
		{
			return m_objProperties.GetStnNearEnd(iStationIndex);
		}

		/// <summary>
		/// Gets the value indicating the SidewaysMaxChars
		/// </summary>
		/// <param name="iStationIndex">Printer station index</param>
		/// <returns></returns>
		protected virtual int GetSidewaysMaxChars(int iStationIndex)
		{
			return m_objProperties.GetStnSidewaysMaxChars(iStationIndex);
		}

		/// <summary>
		/// Gets the value indicating he SidewaysMaxLines
		/// </summary>
		/// <param name="iStationIndex">Printer station index</param>
		/// <returns>Return 0 if printer does not support SideWays printing.<br />
		/// Otherwise, return max lines value.</returns>
		protected virtual int GetSidewaysMaxLines(int iStationIndex)
		{
			// Returns 0 when the station cannot rotate left 90 degrees, whatever value is stored.
			if(!GetCapLeft90(iStationIndex))
				return 0;
			return m_objProperties.GetStnSidewaysMaxLines(iStationIndex);
		}

		#endregion

	}
}
