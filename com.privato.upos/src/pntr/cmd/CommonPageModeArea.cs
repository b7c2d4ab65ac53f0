using System;
using System.Text;
using System.Drawing;
using System.Collections;
using com.privato.upos;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.barcode;
using com.privato.upos.stat;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Summary description for CommonPageModeArea.
	/// </summary>
	public class CommonPageModeArea : BasePageModeArea
	{

		/// <summary>
		/// Vendor specific escape sequence to cancel an individual status.
		/// </summary>
		protected const string ESC_BOLD_CANCEL = "!bC";
		/// <summary>
		/// Vendor specific escape sequence to cancel an individual status.
		/// </summary>
		protected const string ESC_ITALIC_CANCEL = "!iC";
		/// <summary>
		/// Vendor specific escape sequence to cancel an individual status.
		/// </summary>
		protected const string ESC_REVERSE_VIDEO_CANCEL = "!rvC";
		/// <summary>
		/// Vendor specific escape sequence to cancel an individual status.
		/// </summary>
		protected const string ESC_SUBSCRIPT_CANCEL = "!tbC";
		/// <summary>
		/// Vendor specific escape sequence to cancel an individual status.
		/// </summary>
		protected const string ESC_SUPERSCRIPT_CANCEL = "!tpC";

		/// <summary>
		/// STATION
		/// </summary>
		protected int m_iStationIndex = 0;

		/// <summary>
		/// Density
		/// </summary>
		protected int m_iDensity = 0;

		/// <summary>
		/// Page mode area (width)
		/// </summary>
		protected int m_iPageModeWidth = 0;

		/// <summary>
		/// Page mode area (height)
		/// </summary>
		protected int m_iPageModeHeight = 0;

		/// <summary>
		/// Page mode print area (x)
		/// </summary>
		protected int m_iPageModePrintAreaX = 0;

		/// <summary>
		/// Page mode print area (y)
		/// </summary>
		protected int m_iPageModePrintAreaY = 0;

		/// <summary>
		/// Page mode print area (width)
		/// </summary>
		protected int m_iPageModePrintAreaWidth = 0;

		/// <summary>
		/// Page mode print area (height)
		/// </summary>
		protected int m_iPageModePrintAreaHeight = 0;

		/// <summary>
		/// Page mode horizontal position
		/// </summary>
		protected int m_iHorizontalPosition = 0;

		/// <summary>
		/// Page mode vertical position
		/// </summary>
		protected int m_iVerticalPosition = 0;

		/// <summary>
		/// Current position (width - dot)
		/// </summary>
		protected int m_iWidthCursor = 0;

		/// <summary>
		/// Current position (width - character)
		/// </summary>
		protected int m_iWidthCharCursor = 0;

		/// <summary>
		/// Current position (height)
		/// </summary>
		protected int m_iHeightCursor = 0;

		/// <summary>
		/// Maximum character height
		/// </summary>
		protected int m_iMaxCharHeightDots = 0;

		/// <summary>
		/// Current value of segment feed （dot）
		/// </summary>
		protected int m_iFeedValue = 0;

		/// <summary>
		/// Depth from character base line to below line (dot)
		/// </summary>
		protected int m_iUnderLineDots = 0;

		/// <summary>
		/// Character attribute (bold)
		/// </summary>
		protected bool m_bBold = false;

		/// <summary>
		/// Character attribute (underline)
		/// </summary>
		protected int m_iUnderLineThickness = 0;

		/// <summary>
		/// Character attribute (italic)
		/// </summary>
		protected bool m_bItalic = false;

		/// <summary>
		/// Character attribute (color)
		/// </summary>
		protected int m_iColor = 0;

		/// <summary>
		/// Character attribute (reverse video)
		/// </summary>
		protected bool m_bReverseVideo = false;

		/// <summary>
		/// Character attribute (alignment)
		/// </summary>
		protected int m_iAlignment = -1;

		/// <summary>
		/// Character type face list
		/// </summary>
		protected int m_iFontTypeFaceList = 0;

		/// <summary>
		/// Page mode area (width)
		/// </summary>
		protected int m_iCopyPageModeWidth = 0;

		/// <summary>
		/// Page mode area (height)
		/// </summary>
		protected int m_iCopyPageModeHeight = 0;

		/// <summary>
		/// Copy of current value of segment feed （dot）
		/// </summary>
		protected int m_iCopyFeedValue = 0;

		/// <summary>
		/// Copy of current position (width-dot)
		/// </summary>
		protected int m_iCopyWidthCursor = 0;

		/// <summary>
		/// Copy of current position (width-character)
		/// </summary>
		protected int m_iCopyCursorPosition = 0;

		/// <summary>
		/// Copy of current position (height)
		/// </summary>
		protected int m_iCopyHeightCursor = 0;

		/// <summary>
		/// Copy of height from character base line to below line (dot)
		/// </summary>
		protected int m_iCopyAboveBaseLineDots = 0;

		/// <summary>
		/// Copy of maximum character height
		/// </summary>
		protected int m_iCopyMaxCharHeightDots = 0;

		/// <summary>
		/// Copy of depth from character base line to below line (dot)
		/// </summary>
		protected int m_iCopyUnderLineDots = 0;

		/// <summary>
		/// Copy of print direction
		/// </summary>
		protected int m_iCopyPrintDirection = 0;

		/// <summary>
		/// 変倍の影響を受けない文字・横幅（2バイトの場合は、漢字フォントの値）
		/// </summary>
		protected int m_iCurrentFontWidth = 0;
		/// <summary>
		/// 変倍の影響を受けない文字・縦幅（2バイトの場合は、漢字フォントの値）
		/// </summary>
		protected int m_iCurrentFontHeight = 0;
		/// <summary>
		/// 変倍の影響を受けない文字・単位（2バイトの場合は、漢字フォントの値）
		/// </summary>
		protected int m_iCurrentFontUnit = 0;
		/// <summary>
		/// Current print direction
		/// </summary>
		protected int m_iDirection = -1;

		/// <summary>
		/// Old print direction
		/// </summary>
		protected int m_iDirectionOld = -1;

		/// <summary>
		/// Height from character base line to below line (dot)
		/// </summary>
		protected int m_iAboveBaseLineDots = 21;

		/// <summary>
		/// depth from character base line to below line (dot)
		/// </summary>
		protected int m_iBelowBaseLineDots = 3;

		/// <summary>
		/// current base line position;
		/// </summary>
		protected int m_iCurrentBaseLine = 0;

		/// <summary>
		/// m_bFirstLine
		/// </summary>
		protected bool m_bFirstLine = false;

		protected bool m_bEmphasis = false;

		/// <summary>
		/// The device capability
		/// </summary>
		protected DeviceCapabilityStruct m_objDeviceCapabilityStruct = null;
		/// <summary>
		/// Start printer setting
		/// </summary>
		protected com.privato.upos.pntr.prop.PrinterCommonProperties m_objPrinterCommonProperties = null;
		/// <summary>
		/// Command creator
		/// </summary>
		protected BaseCommandCreator m_objCommandCreator = null;
		/// <summary>
		/// Start printer setting
		/// </summary>
		protected BasePrinterSetting m_objStartPrinterSetting = null;
		/// <summary>
		/// Current printer setting
		/// </summary>
		protected BasePrinterSetting m_objCurrentPrinterSetting = null;

		/// <summary>
		/// Character attribute (set bitmap)
		/// </summary>
		protected BaseSetBitmap m_objSetBitmap = null;

		/// <summary>
		/// By referring to CommonPrinterService, the method of the service class can be asked.
		/// </summary>
		protected CommonPrinterService m_objCommonPrinterService = null;

		/// <summary>
		/// StaticisPrintStruct
		/// </summary>
		protected StatisticsPrintStruct m_objPrintStruct = null;

		/// <summary>
		/// The page mode data list
		/// </summary>
		protected ArrayList m_listPageModeData = null;

		/// <summary>
		/// The byte array of the buffer.
		/// </summary>
		protected ByteArray m_objBufferData = null;

		/// <summary>
		/// The page mode data list for the restoration
		/// </summary>
		protected ArrayList m_listCopyPageModeData = null;

		/// <summary>
		/// The byte array of the buffer for the restoration
		/// </summary>
		protected ByteArray m_objCopyBufferData = null;

		/// <summary>
		/// Character magnification (width, height)
		/// </summary>
		protected int[] m_aiFontSize = new int[]{1, 1};
		

		/// <summary>
		/// Constructor
		/// </summary>
		public CommonPageModeArea()
		{
			// Color 1 is the neutral colour; ResetCharacterAttributes restores the same value, and
			// CreateNormalCommand emits a colour command only when the colour differs from 1.
			m_iColor = 1;
			// Alignment -1 is left, -2 is centre and -3 is right, throughout the class.
			m_iAlignment = -1;

			// Each entry holds a finished chunk of commands. GetPageModeData concatenates them in
			// order, so insertion order is output order.
			m_listPageModeData = new ArrayList();
			m_objBufferData = new ByteArray();

			// The copy list and buffer are the snapshot taken by SavePageModeData;
			// UndoPageModeData restores from them.
			m_listCopyPageModeData = new ArrayList();
			m_objCopyBufferData = new ByteArray();
		}

		/// <summary>
		/// Set the method by BaseSetbitMap 
		/// </summary>
		/// <param name="objSetBitmap">BaseSetBitmap</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		public virtual void SetImageInstance(BaseSetBitmap objSetBitmap)
		{
			if(objSetBitmap == null)
			{
				throw new IllegalParameterException(1004, "objSetBitmap");
			}

			this.m_objSetBitmap = objSetBitmap;
		}

		/// <summary>
		/// In order to transmit an error which was generated while creating a command, it refers to the FileIOService method. 
		/// </summary>
		/// <param name="objCommonPrinterService">CommonPrinterService</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		public virtual void SetPrinterService(CommonPrinterService objCommonPrinterService)
		{
			if(objCommonPrinterService == null)
			{
				throw new IllegalParameterException(1004, "objCommonPrinterService");
			}

			this.m_objCommonPrinterService = objCommonPrinterService;
		}

		/// <summary>
		/// Set the device capability
		/// </summary>
		/// <param name="objDeviceCapabilityStruct">The device capability</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		public virtual void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapabilityStruct)
		{
			if(objDeviceCapabilityStruct == null)
			{
				throw new IllegalParameterException(1004, "objDeviceCapability");
			}

			this.m_objDeviceCapabilityStruct = objDeviceCapabilityStruct;

			// Without a start setting there is no station to query yet, so the default baseline
			// stays until SetStartSetting supplies one.
			if(this.m_objStartPrinterSetting != null)
			{
				m_iAboveBaseLineDots = this.m_objDeviceCapabilityStruct.GetBaseLineDots(this.m_objStartPrinterSetting.GetStation());
			}
		}

		/// <summary>
		/// Set command creator
		/// </summary>
		/// <param name="objCommandCreator">Command creator</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		public virtual void SetCommandCreator(BaseCommandCreator objCommandCreator)
		{
			if(objCommandCreator == null)
			{
				throw new IllegalParameterException(1004, "objCommandCreator");
			}

			this.m_objCommandCreator = objCommandCreator;
		}

		/// <summary>
		/// Acquires the station for page mode.
		/// </summary>
		/// <returns>The page mode station</returns>
		public virtual int GetPageModeStation()
		{
			return m_iStationIndex;
		}

		/// <summary>
		/// Acquires the print direction for page mode.
		/// </summary>
		/// <returns>The page mode print direction</returns>
		public virtual int GetPrintDirection()
		{
			return m_iDirection;
		}

		/// <summary>
		/// Sets the print direction for page mode.
		/// </summary>
		/// <param name="iDirection">Page mode print direction</param>
		public virtual void SetPrintDirection(int iDirection)
		{
			// The previous direction is kept so that CreatePrintDirectionCommand emits a direction
			// command only when the direction actually changes.
			this.m_iDirectionOld = this.m_iDirection;
			this.m_iDirection = iDirection;
		}

		/// <summary>
		/// Acquires the horizontal position for page mode.
		/// </summary>
		/// <returns>The page mode horizontal position</returns>
		public virtual int GetHorizontalPosition()
		{
			return m_iHorizontalPosition;
		}

		/// <summary>
		/// Sets the horizontal position for page mode.
		/// </summary>
		/// <param name="iPosition">Page mode horizontal position</param>
		public virtual void SetHorizontalPosition(int iPosition)
		{
			m_iHorizontalPosition = iPosition;
		}

		/// <summary>
		/// Acquires the vertical position for page mode.
		/// </summary>
		/// <returns>The page mode vertical position</returns>
		public virtual int GetVerticalPosition()
		{
			return m_iVerticalPosition;
		}

		/// <summary>
		/// Sets the vertical position for page mode.
		/// </summary>
		/// <param name="iPosition">Page mode vertical position</param>
		public virtual void SetVerticalPosition(int iPosition)
		{
			m_iVerticalPosition = iPosition;
		}

		/// <summary>
		/// Acquires the print area for page mode.
		/// </summary>
		/// <returns>The page mode print area</returns>
		public virtual Rectangle GetPageModeArea()
		{
			Rectangle objArea = new Rectangle();

			objArea.X = m_iPageModePrintAreaX;
			objArea.Y = m_iPageModePrintAreaY;
			objArea.Width = m_iPageModePrintAreaWidth;
			objArea.Height = m_iPageModePrintAreaHeight;

			return objArea;
		}

		/// <summary>
		/// Sets the print area for page mode.
		/// </summary>
		/// <param name="objArea">Page mode print area</param>
		public virtual void SetPageModeArea(Rectangle objArea)
		{
			if(objArea == null)
			{
				return;
			}

			m_iPageModePrintAreaX = objArea.X;
			m_iPageModePrintAreaY = objArea.Y;
			m_iPageModePrintAreaWidth = objArea.Width;
			m_iPageModePrintAreaHeight = objArea.Height;
		}

		/// <summary>
		/// Acquires the printing data commands for page mode.
		/// </summary>
		/// <returns>Printing data commands</returns>
		public virtual byte[] GetPageModeData()
		{
			// Command order: print area first, then optional bold, then every buffered chunk, then
			// the dummy space if nothing was printed.
			ByteArray baCommand = new ByteArray();

			// Control station
			int iStation = m_iStationIndex;

			// Create commands

			// Print area
			Rectangle objArea;
			objArea = new Rectangle();
			objArea.X = m_iPageModePrintAreaX;
			objArea.Y = m_iPageModePrintAreaY;
			objArea.Width = m_iPageModePrintAreaWidth;
			objArea.Height = m_iPageModePrintAreaHeight;
			baCommand.Append(this.m_objCommandCreator.GetCommandPageModePrintArea(objArea));

			// Add bold command if it it need
			if(m_bEmphasis)
			{
				// Emphasis is applied once, in front of all the data, using the font index of the
				// latest setting.
				int iFont = m_objCurrentPrinterSetting.GetFontIndex();

				baCommand.Append(this.m_objCommandCreator.GetCommandBold(iFont, true, 0, 0, 0, iStation));
			}

			// Printing data between transactions
			if(m_listPageModeData.Count != 0)
			{
				for(int i = 0; i < m_listPageModeData.Count; i++)
				{
					object objBuffer = m_listPageModeData[i];

					// Only ByteArray entries are emitted; any other object in the list is skipped
					// silently.
					if(objBuffer is ByteArray)
					{
						baCommand.Append(((ByteArray)objBuffer).GetBytes());
					}
				}
			}

			// Add dummy command not to print with Uposstatus into bitmap
			// when printing data is empty or conrol code data or any control code.
			if(m_objPrintStruct == null || m_objPrintStruct.GetCharPrintedCount() == 0)
			{
				int iFontIndex = 0;
				int iCharWidth = m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation);
				int iCharHeight = m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation);

				CharacterInformationStruct objCharInfoStruct = null;
				bool bDefaultCharFound = false;

				// Searches font indexes upward until a font has exactly the default width and
				// height. GetFontInfo returning null ends the search, and then no dummy is added.
				while(true)
				{
					objCharInfoStruct = m_objDeviceCapabilityStruct.GetFontInfo(iFontIndex, iStation);

					if(objCharInfoStruct == null)
					{
						break;
					}
					else if(objCharInfoStruct.GetWidth() == iCharWidth
						&& objCharInfoStruct.GetHeight() == iCharHeight)
					{
						bDefaultCharFound = true;
						break;
					}

					++iFontIndex;
				}

				if(bDefaultCharFound)
				{
					ByteArray baDummy = new ByteArray();

					// The space is printed in direction 2 and direction 1 is then selected, so the
					// sequence always ends in direction 1.
					baDummy.Append(this.m_objCommandCreator.GetCommandPageModePrintDirection(2));
					baDummy.Append(this.m_objCommandCreator.GetCommandFont(iFontIndex, false, 0, 1, 1, iStation));
					baDummy.Append(32);															//space
					baDummy.Append(this.m_objCommandCreator.GetCommandPageModePrintDirection(1));

					baCommand.Append(baDummy.GetBytes());
				}
			}

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Getting method of starting printer setting
		/// </summary>
		/// <returns>Start printer setting</returns>
		public virtual BasePrinterSetting GetStartSetting()
		{
			return m_objStartPrinterSetting;
		}
		
		/// <summary>
		/// Setting method of start printer
		/// </summary>
		/// <param name="objPrinterSetting">An object that has a setup</param>
		public virtual void SetStartSetting(BasePrinterSetting objPrinterSetting)
		{
			m_objStartPrinterSetting = objPrinterSetting;

			if(this.m_objDeviceCapabilityStruct != null)
			{
				// The baseline comes from the device for the start station, and the below-baseline
				// depth is cleared to match.
				m_iAboveBaseLineDots = this.m_objDeviceCapabilityStruct.GetBaseLineDots(this.m_objStartPrinterSetting.GetStation());
				m_iBelowBaseLineDots = 0;
			}


			// Create a StatisticspPrintStruct When the number of stations provided to create 

			int iStation;

			if(m_objStartPrinterSetting != null)
			{
				iStation = this.m_objStartPrinterSetting.GetStation();
				// A new statistics struct starts with zero counts every time a start setting is
				// assigned.
				m_objPrintStruct = new StatisticsPrintStruct(iStation);
			}
		}

		/// <summary>
		/// Acquires the printer setting.
		/// </summary>
		/// <returns>Current printer setting</returns>
		public virtual BasePrinterSetting GetPrintSetting()
		{
			return this.m_objCurrentPrinterSetting;
		}

		/// <summary>
		/// Getting method of area of printing
		/// </summary>
		/// <returns>StatisticsPrintStruct</returns>
		public virtual StatisticsPrintStruct GetStatisticsPrintStruct()
		{
			if(this.m_objPrintStruct == null)
			{
				return null;
			}
			
			// Read-and-clear: the caller gets a copy of the counts and the live struct restarts
			// from zero, so a second call returns only what was counted in between.
			StatisticsPrintStruct objResultStruct = (StatisticsPrintStruct)this.m_objPrintStruct.Clone();

			this.m_objPrintStruct.ResetCountData();

			return objResultStruct;
		}

		/// <summary>
		/// Setting method of overstriking
		/// </summary>
		/// <param name="iEmphasis">Establish value</param>
		public virtual void SetEmphasis(int iEmphasis)
		{
			if(iEmphasis == 1)
			{
				m_bEmphasis = true;
			}
			else
			{
				m_bEmphasis = false;
			}
		}

		/// <summary>
		/// Setting method of printer
		/// </summary>
		/// <param name="objPrinterSetting">An object that has a setup</param>
		protected virtual void SetPrintSetting(BasePrinterSetting objPrinterSetting)
		{
			long lResult = 0;

			// On the first call the diff is taken against the start setting, with the independent
			// properties forced on so they are always emitted.
			if(this.m_objCurrentPrinterSetting == null)
			{
				// Compare to start printer setting
				lResult = this.m_objStartPrinterSetting.CompareProperties(objPrinterSetting);
				// Get exclusion of properties
				lResult |= objPrinterSetting.GetIndependentProperties();
				this.m_objCurrentPrinterSetting = objPrinterSetting;
			}
			else
			{
				// Compare to current printer setting
				lResult = this.m_objCurrentPrinterSetting.CompareProperties(objPrinterSetting);

				// The escape-sequence flag and the accumulated image transmit size belong to the
				// whole area. They carry over onto the new setting object instead of being reset.
				int iSequence = this.m_objCurrentPrinterSetting.GetIncludeEscSequence();

				int iPreImageSendSize = this.m_objCurrentPrinterSetting.GetTransmitImageSize();
				if(!object.ReferenceEquals(this.m_objCurrentPrinterSetting, objPrinterSetting))
				{
					objPrinterSetting.IncrementTransmitImageSize(iPreImageSendSize);	// Update trasmit size of image
				}

				this.m_objCurrentPrinterSetting = objPrinterSetting;
				this.m_objCurrentPrinterSetting.SetIncludeEscSequence(iSequence);
			}

			// A zero diff means the new setting matches the old one, so no setting commands are
			// appended.
			if(lResult != 0)
			{
				this.m_objBufferData.Append(this.m_objCommandCreator.GetAppendedCommand(lResult, objPrinterSetting));
			}
		}

		/// <summary>
		/// Initialize page mode 
		/// </summary>
		/// <param name="iStationIndex">Station to be used by page mode</param>
		/// <param name="objArea">Print area(pixel)</param>
		/// <param name="iDensity">Printing density</param>
		public virtual void InitializePageMode(int iStationIndex, Size objArea, int iDensity)
		{
			if(objArea == null)
			{
				return;
			}

			this.m_iStationIndex = iStationIndex;
			this.m_iPageModeWidth = objArea.Width;
			this.m_iPageModeHeight = objArea.Height;
			this.m_iDensity = iDensity;
		}

		/// <summary>
		/// Add the character string to the page mode data list
		/// </summary>
		/// <param name="strData">Print string</param>
		/// <param name="objPrinterSetting">An object that has a setup</param>
		/// <param name="objPrinterCommonProperties">An object that has a common setup</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		public virtual void AppendPrintData(string strData, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties)
		{
			// Parameter check

			if(strData == null)
			{
				throw new IllegalParameterException(1004, "strData");
			}

			if(objPrinterSetting == null)
			{
				throw new IllegalParameterException(1004, "objPrinterSetting");
			}

			if(objPrinterCommonProperties == null)
			{
				throw new IllegalParameterException(1004, "objPrinterCommonProperties");
			}

			// If data is blank, exit
			if(strData.Equals("") == true)
			{
				return;
			}

			// Compare and change printer setting

			SetPrintSetting(objPrinterSetting);

			// Get control station in current printer setting

			int iStation = this.m_objCurrentPrinterSetting.GetStation();
			// Station 1 is replaced by the slip selection for the font lookups below.
			if(iStation == 1)
			{
				// Slip selection
				iStation = this.m_objCurrentPrinterSetting.GetSlipSelection();
			}

			//----------------------
			// Initialize parameter
			//----------------------

			InitializePositionSetting();

			InitializeLineSetting();

			// Keep printer common properties
			this.m_objPrinterCommonProperties = objPrinterCommonProperties;

			// The baseline starts at the device baseline for the resolved station and is shifted
			// by the vertical position further down.
			m_iCurrentBaseLine = m_objDeviceCapabilityStruct.GetBaseLineDots(iStation);

			// Get printing area (width and height)
			int iPageModeWidth = 0;
			int iPageModeHeight = 0;

			// For directions 2 and 4 the area is rotated, so the logical line width is the
			// physical height and the reverse. Any other direction leaves both at 0.
			if(m_iDirection == 1
				|| m_iDirection == 3)
			{
				iPageModeWidth = m_iPageModePrintAreaWidth;
				iPageModeHeight = m_iPageModePrintAreaHeight;
			}
			else if(m_iDirection == 2
				|| m_iDirection == 4)
			{
				iPageModeWidth = m_iPageModePrintAreaHeight;
				iPageModeHeight = m_iPageModePrintAreaWidth;
			}

			// Declarations

			int iOffset = -1;

			int iLineSpace = m_objCurrentPrinterSetting.GetLineSpacing();

			// Get font info of current font size
			int iFontIndex = m_objCurrentPrinterSetting.GetFontIndex();
			CharacterInformationStruct objFontInfo = m_objDeviceCapabilityStruct.GetFontInfo(iFontIndex, iStation);

			// single=>byte
			int iFontWidth = objFontInfo.GetWidth();	// font width in font definition
			int iFontHeight = objFontInfo.GetHeight();	// font height in font definition
			int iFontUnit = objFontInfo.GetUnit();		// font width and font height measurement

			// double=>kanji
			int iKanjiWidth = objFontInfo.GetKanjiWidth();	// double-byte font width in font definition
			int iKanjiHeight = objFontInfo.GetKanjiHeight();	// double-byte font height in font definition
			int iKanjiUnit = objFontInfo.GetKanjiUnit();	// double-byte font width and font height measurement

			// Set initial value

			if(m_iAlignment == -1)
			{
				// With centre or right alignment the cursor is not reset to the horizontal
				// position, because the offset is computed later from the line width.
				m_iWidthCursor = m_iHorizontalPosition;
			}

			m_iHeightCursor = m_iVerticalPosition;
			m_iCurrentBaseLine += m_iVerticalPosition;

			// In the case of double density, Double transverse width, change font is necessary
			if(m_iDensity == 1)
			{
				// At double density widths are counted in half-dots. Width, cursor and dot-unit
				// font widths double (unit 0); fonts in another unit keep their width.
				iPageModeWidth *= 2;
				m_iWidthCursor *= 2;
				if(iFontUnit == 0)
				{
					iFontWidth *= 2;
				}

				if(iKanjiUnit == 0)
				{
					iKanjiWidth *= 2;
				}
			}

			// The first line written gets the direction and vertical position commands in front of
			// it, in CRLF.
			m_bFirstLine = true;

			m_iCurrentFontWidth = 0;
			m_iCurrentFontHeight = 0;
			m_iCurrentFontUnit = 0;

			int iPrintString = 0;
			int iPrintLine = 0;

			//---------------------------------
			// Create command
			//---------------------------------

			try
			{
				// Saved print data copy
				SavePageModeData();

				// Chanege byte array to current character code set
				this.m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));

				// Initialize character attribute parameter
				ResetCharacterAttributes();

				// Replace the logo starting character string
				string strReplace = AppendLogo(strData);

				int iLength = strReplace.Length;

				//---------------------------
				// Analysis by one character
				//---------------------------
				for(int i = 0; i < iLength; ++i)
				{
					char cCharacter = strReplace[i];

					// Line feed if it is LF
					if(cCharacter == '\n')
					{
						// Add real data
						iOffset = AppendActualStringData(strReplace, iOffset, i);

						// Add line and increment number of printing line if horizontal position is not 0
						if(m_iHeightCursor + iLineSpace <= iPageModeHeight)
						{
							if(m_iWidthCursor == 0)
							{
								m_iHeightCursor += iLineSpace;
							}

							++iPrintLine;
						}

						// linefeed process
						CRLF(m_objCurrentPrinterSetting.GetLineSpacing());

						// Line feed if it is LF + CR
						if(i < iLength - 1 && strReplace[i + 1] == '\r')
						{
							++i;
						}
					}
					// Line feed if it is CR
					else if(cCharacter == '\r')
					{
						// Add real data
						iOffset = AppendActualStringData(strReplace, iOffset, i);

						// Not add blank line when the printer that does not support adding blank line spe
						if(m_iWidthCursor != 0
							&& (i >= iLength -1 || strReplace[i + 1] != '\n') )
						{
							// A device whose minimum line spacing is 0 feeds nothing for CR;
							// otherwise it feeds one line spacing if that still fits strictly
							// inside the height.
							if(m_objDeviceCapabilityStruct.GetLineSpacingMin(iStation) == 0)
							{
								CRLF(0);
							}
							else
							{
								if(m_iHeightCursor + iLineSpace < iPageModeHeight)
								{
									CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
									m_iHeightCursor += m_objCurrentPrinterSetting.GetLineSpacing();

									++iPrintLine;
								}
							}
						}
					}
					// Tab processing
					else if(cCharacter == '\t')
					{
						// Set tab width of current font size
						int iTabWidth = m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation);
						int iTabHeight = m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation);

						// In the case of double density, Double transverse width, change font is necessary
						if(m_iDensity == 1)
						{
							iTabWidth *= 2;
						}

						// Tab stops are every 8 default-width characters.
						int iTabSkipTotal = iTabWidth * 8;		// tab multiple 

						// Calculate tab print position（Use only total = s multiple of tab）
						int iTabPos = (((m_iWidthCursor + iTabSkipTotal) / iTabSkipTotal) * iTabSkipTotal);

						// Change to line feed if it goes beyond right end of print area
						if(iTabPos > iPageModeWidth)
						{
							iOffset = AppendActualStringData(strReplace, iOffset, i);
							m_iWidthCursor = iPageModeWidth;
							CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
						}
						// In the case of left+ alignament, make add of rear control code
						else if(m_iAlignment == -1)
						{
							iOffset = AppendActualStringData(strReplace, iOffset, i);
							m_objBufferData.Append(cCharacter);
							m_iWidthCursor = iTabPos;
						}
						else
						{
							// Create command

							ByteArray baTabCommand = new ByteArray();
							// For centre and right alignment the tab becomes explicit spaces, so
							// the measured line width stays correct. Example: from 100 to 192 with
							// width 12 gives 7 spaces (integer division).
							int iFillSpaceCnt = (iTabPos - m_iWidthCursor) / iTabWidth;
							int iSpaceFontIndex = 0;
							CharacterInformationStruct objSpaceInfoStruct = null;

							// Find the font index of the default character size
							while(true)
							{
								objSpaceInfoStruct = m_objDeviceCapabilityStruct.GetFontInfo(iSpaceFontIndex, iStation);

								// Here the lack of a default-size font is an error, unlike the
								// dummy-space search in GetPageModeData.
								if(objSpaceInfoStruct == null)
								{
									throw new IllegalParameterException(-1, "Default font index was not found.");
								}
								else if(iTabWidth == objSpaceInfoStruct.GetWidth()
									&& iTabHeight == objSpaceInfoStruct.GetHeight())
								{
									break;
								}

								++iSpaceFontIndex;
							}

							// Set the default font to fill up to the tab position
							baTabCommand.Append(this.m_objCommandCreator.GetCommandFont(iSpaceFontIndex, false, 0, 1, 1, iStation));

							// Control of reverse video
							bool bReverse = m_bReverseVideo;

							// Reverse video is turned off around the fill spaces and turned back
							// on afterwards, so the padding is not printed inverted.
							if(bReverse)
							{
								baTabCommand.Append(CreateReverseVideoCommand(false, true));
							}

							// Add space until print is done
							for(int j = 0; j < iFillSpaceCnt; ++j)
							{
								baTabCommand.Append(32);
							}

							// Font set up is returned
							baTabCommand.Append(this.m_objCommandCreator.GetCommandFont(iFontIndex, m_bBold, m_iUnderLineThickness,
								m_aiFontSize[1], m_aiFontSize[0], iStation));

							// Control of reverse video
							if(bReverse)
							{
								baTabCommand.Append(CreateReverseVideoCommand(true, true));
							}

							//---------------------------------
							// Create command of one line unit
							//---------------------------------
							iOffset = AppendActualStringData(strReplace, iOffset, i);

							// Add command to buffer
							m_objBufferData.Append(baTabCommand.GetBytes());

							// Set cursor location 
							m_iWidthCursor = iTabPos;
						}
					}
					// Escape sequence process
					else if( strReplace.Substring(i).StartsWith("\u001B|") )
					{
						// Add real data
						iOffset = AppendActualStringData(strReplace, iOffset, i);

						// CheckESC writes how far to advance into this slot. It counts '|' plus
						// the sequence body, so together with the loop's ++i the whole sequence is
						// skipped. Example: for ESC|N it returns 2; i moves to 'N' and then past
						// it.
						int[] aiOffset = new int[1];
						// Control escape sequence
						m_objBufferData.Append(this.CheckESC(strReplace, i + 2, aiOffset));

						// Skip the characters of the executed escape sequence
						i += aiOffset[0];

						// A value of 1 means only '|' was consumed, so the sequence was not
						// recognised and its remaining characters are printed as text.
						if(aiOffset[0] > 1)
						{
							// Set escape sequence contenation flag
							m_objCurrentPrinterSetting.SetIncludeEscSequence(1);
						}
					}
					// Print character
					else if(cCharacter > 31)
					{
						// single
						int iWidthMag = 0, iHeightMag = 0;
						iWidthMag = m_aiFontSize[0];
						iHeightMag = m_aiFontSize[1];
						int iAboveLine = m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
						int iBelowLine = 0;

						int iFontWidthT = iFontWidth;
						int iFontHeightT = iFontHeight;
						m_iCurrentFontWidth = iFontWidth;
						m_iCurrentFontHeight = iFontHeight;
						m_iCurrentFontUnit = iFontUnit;
												
						// The part of the glyph below the baseline is the height minus the part
						// above it. Example: height 24 with 21 above gives 3 below.
						if(iFontHeightT > iAboveLine)
						{
							iBelowLine = iFontHeightT - iAboveLine;
						}

						// Double-byte
						if(IsTwoByteChar(cCharacter))
						{
							// kanji set
							if(m_objDeviceCapabilityStruct.GetKanjiFontNumber(iStation) > 0)
							{
								iAboveLine = m_objCurrentPrinterSetting.GetCurrent2ByteCharAboveBaseLine();
								iFontWidthT = m_objCurrentPrinterSetting.GetCurrent2ByteCharWidth();	// 全角
								iFontHeightT = m_objCurrentPrinterSetting.GetCurrent2ByteCharHeight();		// 全角
								m_iCurrentFontWidth = iKanjiWidth;
								m_iCurrentFontHeight = iKanjiHeight;
								m_iCurrentFontUnit = iKanjiUnit;

								if(iFontHeightT > iAboveLine)
								{
									iBelowLine = iFontHeightT - iAboveLine;
								}

								// If kanji font depth is 0 go to next character
								if(iAboveLine == 0 || iFontWidthT == 0 || iFontHeightT == 0)
								{
									continue;
								}
							}
							else
							{
								// No kanji font, go to next character
								continue;
							}
						}

						// Line feed before printing if needed before printing
						if(m_iWidthCursor + iFontWidthT * iWidthMag > iPageModeWidth)
						{
							// Add real data if offset exist
							iOffset = AppendActualStringData(strReplace, iOffset, i);

							// Change character string buffer to real data and push character string buffer on buffer
							CRLF(m_objCurrentPrinterSetting.GetLineSpacing());

							// Initialize cursor
							m_iWidthCursor = 0;
						}

						// Reset and add number when horizontal position is 0
						if(m_iWidthCursor == 0)
						{
							m_iAboveBaseLineDots = iAboveLine;
							m_iBelowBaseLineDots = iBelowLine;
						}

						int iMaxCharHeightDots = iFontHeightT * iHeightMag;

						m_iAboveBaseLineDots = System.Math.Max(m_iAboveBaseLineDots, iAboveLine * iHeightMag);
						m_iBelowBaseLineDots = System.Math.Max(m_iBelowBaseLineDots, iBelowLine * iHeightMag);

						// Compare height of character height and save it if it is bigger than old character height
						m_iMaxCharHeightDots = System.Math.Max(m_iMaxCharHeightDots, iMaxCharHeightDots);

						// If horizontal position is not 0, Set segment feed value if character height is bigger than current segment feed value
						if(m_iWidthCursor != 0 && m_iMaxCharHeightDots > m_iFeedValue)
						{
							// Calculate increase value of segment feed value
							int iAddValue = m_iMaxCharHeightDots - m_iFeedValue;

							// Check the valid print height
							if(m_iHeightCursor + iAddValue > iPageModeHeight)
							{
								throw new PrinterCommandException(106, 1004, "The print data is sticking out of the valid print area.");
							}

							// Change print height position
							m_iHeightCursor += iAddValue;

							// Set current segment feed value that added
							m_iFeedValue += iAddValue;
						}

						// Add segment feed value if horizontal position is 0
						if(m_iWidthCursor == 0)
						{
							// Set segment thickness of UnderLine 
							if(m_iUnderLineThickness > 0)
							{
								// The underline area reserves the thickness plus one dot below the
								// characters.
								m_iUnderLineDots = System.Math.Max(m_iUnderLineDots, m_iUnderLineThickness + 1);
							}

							// Calculate segment feed value that is multiplied by magnification to height of character
							int iAddValue = iMaxCharHeightDots + m_iUnderLineDots;

							// Adapt line spacing if line spacing is larger than maximum character height
							if(iLineSpace > iAddValue)
							{
								iAddValue = iLineSpace;
							}

							// Only the character itself (with underline) must fit; overflow
							// throws.
							if(m_iHeightCursor + (iMaxCharHeightDots + m_iUnderLineDots) > iPageModeHeight)
							{
								throw new PrinterCommandException(106, 1004, "The print data is sticking out of the valid print area.");
							}

							// Add or substitute segment feed value considering line spacing
							if(m_iHeightCursor + iAddValue > iPageModeHeight)
							{
								m_iHeightCursor += iMaxCharHeightDots + m_iUnderLineDots;
								m_iFeedValue = iMaxCharHeightDots + m_iUnderLineDots;
							}
							else
							{
								m_iHeightCursor += iAddValue;
								m_iFeedValue = iAddValue;
							}

						}

						// Set current horizontal position.
						m_iWidthCursor += iFontWidthT * iWidthMag;

						m_iWidthCharCursor += 1;

						// Only visible ASCII from '!' to '~' and double-byte characters are
						// counted; spaces and other characters are placed but not counted.
						if(cCharacter >= '!' 
							&& cCharacter <= '~')
						{
							// single
							++iPrintString;
						}
						else if(IsTwoByteChar(cCharacter))
						{
							// double
							++iPrintString;
						}

						// Set offset value if offset value is mininus
						if(iOffset == -1)
						{
							iOffset = i;
						}

					}
					// real data control character
					else
					{
						// Replace real data
						iOffset = AppendActualStringData(strReplace, iOffset, i);

						// Add command to buffer
						m_objBufferData.Append(cCharacter);
					}
				}

				// throw show off data
				iOffset = AppendActualStringData(strReplace, iOffset, iLength);

				// Text left on an unterminated last line is pushed out with an implicit line feed
				// and counted as one printed line.
				if(m_objBufferData.GetBytes().Length != 0)
				{
					this.CRLF(this.m_objCurrentPrinterSetting.GetLineSpacing());
					this.m_objPrintStruct.SetLinePrintedCount(1);
				}

				// To add a printing command to a printing command String representing
				this.m_objBufferData.Append(CreateNormalCommand());
				ResetCharacterAttributes();

				if(m_objBufferData.GetBytes().Length != 0)
				{
					// The buffer object itself goes into the list and a new one replaces it, so
					// later appends do not modify the stored chunk.
					this.m_listPageModeData.Add(this.m_objBufferData);
					this.m_objBufferData = new ByteArray();
					this.m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));

					this.m_objPrintStruct.SetCharPrintedCount(iPrintString);
					this.m_objPrintStruct.SetLineFeedCount(iPrintLine);
				}
			}
			catch(PrinterCommandException)
			{
				// Line feed if caracter is exist in buffer
				if(m_objBufferData.GetBytes().Length != 0)
				{
					// When data overflows the area, whatever was buffered is still finished and
					// committed, and the exception is not rethrown.
					this.CRLF(this.m_objCurrentPrinterSetting.GetLineSpacing());
					this.m_objPrintStruct.SetLinePrintedCount(1);
				}

				// Add control command
				this.m_objBufferData.Append(CreateNormalCommand());
				ResetCharacterAttributes();

				// Add to page mode command
				if(m_objBufferData.GetBytes().Length != 0)
				{
					this.m_listPageModeData.Add(this.m_objBufferData);
					this.m_objBufferData = new ByteArray();
					this.m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));

					this.m_objPrintStruct.SetCharPrintedCount(iPrintString);
					this.m_objPrintStruct.SetLineFeedCount(iPrintLine);
				}
			}
			finally
			{
				// The snapshot is always discarded, so the state saved at the start of this call
				// is no longer available once the call returns.
				FlushSavedPageModeData();
			}
		}

		/// <summary>
		/// Add the character string to the page mode data list
		/// </summary>
		/// <param name="objBarcodeStruct">BarCode command</param>
		/// <param name="objPrinterSetting">An object that has a setup</param>
		/// <param name="objPrinterCommonProperties">An object that has a common setup</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		public virtual void AppendBarcodeData(BarCodeCommandStruct objBarcodeStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties)
		{
			// Parameter check

			if(objBarcodeStruct == null)
			{
				throw new IllegalParameterException(1004, "objBarcodeStruct");
			}

			if(objPrinterSetting == null)
			{
				throw new IllegalParameterException(1004, "objPrinterSetting");
			}

			if(objPrinterCommonProperties == null)
			{
				throw new IllegalParameterException(1004, "objPrinterCommonProperties");
			}
			// Compare and change printer setting

			SetPrintSetting(objPrinterSetting);

			// Get control station in current printer setting

			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			//----------------------
			// Initialize parameter
			//----------------------

			InitializePositionSetting();

			InitializeLineSetting();

			// Keep printer common properties
			this.m_objPrinterCommonProperties = (PrinterCommonProperties)objPrinterCommonProperties.Clone();

			m_iWidthCursor = 0;
			int iPageModeWidth = 0;
			int iPageModeHeight = 0;
			int iPrintX = 0;
			int iPrintY = 0;

			int iBarcodeWidth = objBarcodeStruct.GetWidth();
			int iAboveLine = objBarcodeStruct.GetAboveLine();
			int iBelowLine = objBarcodeStruct.GetBelowLine();
			int iBarcodeHeight = iAboveLine + iBelowLine;

			int iAlignment = objBarcodeStruct.GetAlignment();
			try
			{
				iPrintY = m_iVerticalPosition + iBarcodeHeight;

				//--Checking of Alignament---
				if(iAlignment == -1)
				{
					// Left
					iPrintX = m_iHorizontalPosition + iBarcodeWidth;
					m_iAlignment = -1;
					m_iWidthCursor = iBarcodeWidth;
				}
				else if(iAlignment == -2)
				{
					// Center
					iPrintX = iBarcodeWidth;
					m_iAlignment = -2;
					m_iWidthCursor = iBarcodeWidth;
				}
				else if(iAlignment == -3)
				{
					// Right
					iPrintX = iBarcodeWidth;
					m_iAlignment = -3;
					m_iWidthCursor = iBarcodeWidth;
				}
				else if(iAlignment >= 0)
				{
					iPrintX = iAlignment + iBarcodeWidth;
					m_iAlignment = -1;
					m_iWidthCursor = iBarcodeWidth;
				}
				else
				{
					throw new IllegalParameterException(1004, "Alignment");
				}

				// Set printing area (width and height)
				if(m_iDirection == 1
					|| m_iDirection == 3)
				{
					iPageModeWidth = m_iPageModePrintAreaWidth;
					iPageModeHeight = m_iPageModePrintAreaHeight;
				}
				else if(m_iDirection == 2
					|| m_iDirection == 4)
				{
					iPageModeWidth = m_iPageModePrintAreaHeight;
					iPageModeHeight = m_iPageModePrintAreaWidth;
				}
				else
				{
					throw new IllegalParameterException(1004, "PageModePrintDirection");
				}

				//--Check of printing position
				if(iPrintX > iPageModeWidth)
				{
					throw new PrinterCommandException(106, 1004, "The bar code width is sticking out from the valid print area.");
				}
				if(iPrintY > iPageModeHeight)
				{
					throw new PrinterCommandException(106, 1004, "The bar code height is sticking out from the valid print area.");
				}

				m_bFirstLine = true;

				//---------------------------------
				// Create command
				//---------------------------------
				this.m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));

				this.m_objBufferData.Append(objBarcodeStruct.GetCommand());

				// The barcode height above the baseline acts as the line's extent, and the part
				// below it becomes the feed, so the next line starts under the barcode.
				this.m_iAboveBaseLineDots = objBarcodeStruct.GetAboveLine();
				this.CRLF(objBarcodeStruct.GetBelowLine());

				// Barcode area is turned into equivalent character and line counts from the
				// default character size and line spacing.
				this.m_objPrintStruct.SetCharPrintedCount(iBarcodeHeight, objBarcodeStruct.GetWidth(),
						m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation),
						this.m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation),
						this.m_objCurrentPrinterSetting.GetLineSpacing());
				this.m_objPrintStruct.SetBarCodePrintedCount(1);
			}
			catch(PrinterCommandException ePCE)
			{
			}
			finally
			{
				FlushSavedPageModeData();
			}
		}

		/// <summary>
		/// Add image to the page mode data list.
		/// </summary>
		/// <param name="objPageModeImageStruct">A structure that has printing image command</param>
		/// <param name="objPrinterSetting">An object that has a setup</param>
		/// <param name="objPrinterCommonProperties">An object that has a common setup</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		public virtual void AppendBitmapData(PageModeImageStruct objPageModeImageStruct, BasePrinterSetting objPrinterSetting, com.privato.upos.pntr.prop.PrinterCommonProperties objPrinterCommonProperties)
		{
			if(objPageModeImageStruct == null)
			{
				throw new IllegalParameterException(1004, "objPageModeImageStruct");
			}

			if(objPrinterSetting == null)
			{
				throw new IllegalParameterException(1004, "objPrinterSetting");
			}

			if(objPrinterCommonProperties == null)
			{
				throw new IllegalParameterException(1004, "objPrinterCommonProperties");
			}
			
			// Compare and change printer setting
			SetPrintSetting(objPrinterSetting);

			//----------------------
			// Initialize parameter
			//----------------------
			this.InitializePositionSetting();

			this.InitializeLineSetting();

			//----------------------

			m_iHeightCursor = m_iVerticalPosition;
			
			m_bFirstLine = true;

			try
			{
				this.AppendBitmapDataImpl(objPageModeImageStruct, objPrinterSetting, objPrinterCommonProperties);
			}
			finally
			{
				this.FlushSavedPageModeData();
			}
		}

		/// <summary>
		/// Add image to the page mode data list.
		/// </summary>
		/// <param name="objPageModeImageStruct">A structure that has printing image command</param>
		/// <param name="objPrinterSetting">An object that has a setup</param>
		/// <param name="objPrinterCommonProperties">An object that has a common setup</param>
		/// <exception cref="IllegalParameterException">If any of the arguments are invalid</exception>
		protected virtual void AppendBitmapDataImpl(PageModeImageStruct objPageModeImageStruct, BasePrinterSetting objPrinterSetting, com.privato.upos.pntr.prop.PrinterCommonProperties objPrinterCommonProperties)
		{
			// Parameter check
			if(objPageModeImageStruct == null)
			{
				throw new IllegalParameterException(1004, "objPageModeImageStruct");
			}

			if(objPrinterSetting == null)
			{
				throw new IllegalParameterException(1004, "objPrinterSetting");
			}

			if(objPrinterCommonProperties == null)
			{
				throw new IllegalParameterException(1004, "objPrinterCommonProperties");
			}

			try
			{
				// Compare and change printer setting
				SetPrintSetting(objPrinterSetting);

				// Get control station in current printer setting

				int iStation = this.m_objCurrentPrinterSetting.GetStation();

				// Keep printer common properties
				this.m_objPrinterCommonProperties = (PrinterCommonProperties)objPrinterCommonProperties.Clone();

				// Set printing area (width and height)
				int iPageModeWidth = 0;
				int iPageModeHeight = 0;

				if(m_iDirection == 1
					|| m_iDirection == 3)
				{
					iPageModeWidth = m_iPageModePrintAreaWidth;
					iPageModeHeight = m_iPageModePrintAreaHeight;
				}
				else if(m_iDirection == 2
					|| m_iDirection == 4)
				{
					iPageModeWidth = m_iPageModePrintAreaHeight;
					iPageModeHeight = m_iPageModePrintAreaWidth;
				}

				int imageMode = objPageModeImageStruct.GetCommandType();

				int iBitmapHeight = objPageModeImageStruct.GetDotHeight();
				int iBitmapWidth = objPageModeImageStruct.GetDotWidth();
				
				// Base line number of image
				int iFontBaseline = this.m_objDeviceCapabilityStruct.GetBaseLineDots(iStation);

				if(iBitmapWidth > iPageModeWidth)
				{
					throw new PrinterCommandException(106, 1004, "The bitmap width is sticking out from the valid print area.");
				}

				if(m_iHeightCursor + iBitmapHeight > iPageModeHeight)
				{
					throw new PrinterCommandException(106, 1004, "The bitmap height is sticking out from the valid print area.");
				}

				// An image always starts on a fresh line; pending text is flushed first.
				if(m_iWidthCursor != 0)
				{
					CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
				}

				//---------------------------------
				// Create the command
				//---------------------------------

				this.m_iWidthCursor = iBitmapWidth;

				this.m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));

				// Set aboveline and line feed according to properties of bitmap
				switch(imageMode)
				{
					case 1:
					{
						byte[] byCommand = objPageModeImageStruct.GetPrintingCommand();
						// Commands of 3 bytes or fewer are not appended for type 1, but the line
						// feed below is still issued.
						if(byCommand.Length > 3)
						{
							m_objBufferData.Append(byCommand);
						}

						this.m_iAboveBaseLineDots = iFontBaseline;
						this.CRLF(objPageModeImageStruct.GetLineFeedDots());
						break;
					}
					case 2:
					case 257:
					case 289:
					case 290:
					case 801:
					case 802:
					{
						this.m_objBufferData.Append(objPageModeImageStruct.GetPrintingCommand());

						// These types feed by their own height and then by the font baseline.
						this.m_iAboveBaseLineDots = iBitmapHeight;
						this.CRLF(iFontBaseline);
						break;
					}
					case 17:
					case 33:
					case 34:
					{
						this.m_objBufferData.Append(objPageModeImageStruct.GetPrintingCommand());

						// Compare line feed amount of bitmap and measurement of printed font and choose the larger one
						int iBitmapFontBaseline = objPageModeImageStruct.GetLineFeedDots();
						int iBaseline = this.m_objDeviceCapabilityStruct.GetBaseLineDots(iStation);

						// For these types the above-baseline extent is the larger of the image's
						// feed and the device baseline.
						if(iBitmapFontBaseline > iBaseline)
						{
							this.m_iAboveBaseLineDots = iBitmapFontBaseline;
						}
						else
						{
							this.m_iAboveBaseLineDots = iBaseline;
						}

						this.CRLF(iFontBaseline);
						break;
					}
				}

				// The height cursor advances by the image height whatever feed CRLF applied.
				m_iHeightCursor += iBitmapHeight;

				m_iWidthCursor = 0;
			}
			catch(PrinterCommandException ePCE)
			{
			}
		}

		/// <summary>
		/// Discard the print data of a page mode area
		/// </summary>
		public virtual void FlushPageModeData()
		{
			// Clears all data, cursors and statistics. m_objPrintStruct stays null until
			// SetStartSetting creates a new one.
			this.m_iWidthCursor = 0;
			this.m_iWidthCharCursor = 0;
			this.m_iHeightCursor = 0;

			this.m_objBufferData = null;
			this.m_objBufferData = new ByteArray();

			this.m_listPageModeData.Clear();
			this.m_listPageModeData = new ArrayList();

			this.m_objPrintStruct = null;

			FlushSavedPageModeData();
		}

		/// <summary>
		/// Discard the print data of a saved page mode area
		/// </summary>
		protected virtual void FlushSavedPageModeData()
		{
			this.m_listCopyPageModeData.Clear();
			this.m_listCopyPageModeData = null;
			this.m_listCopyPageModeData = new ArrayList();

			this.m_objCopyBufferData = null;
			this.m_objCopyBufferData = new ByteArray(0);

			this.m_iCopyFeedValue = 0;
			this.m_iCopyPageModeHeight = 0;
			this.m_iCopyPageModeWidth = 0;
			this.m_iCopyWidthCursor = 0;
			this.m_iCopyCursorPosition = 0;
			this.m_iCopyHeightCursor = 0;
			this.m_iCopyAboveBaseLineDots = 0;
			this.m_iCopyMaxCharHeightDots = 0;
			this.m_iCopyUnderLineDots = 0;
		}

		/// <summary>
		/// linefeed process
		/// </summary>
		/// <param name="iLineFeedDots">The linefeed value</param>
		protected virtual void CRLF(int iLineFeedDots)
		{
			ByteArray baCommand = new ByteArray();

			// Calculate space from top of print area to top of character
			int iBaseLine = 0;
			// The default baseline is the distance from the top of a line to the baseline of a
			// standard-size character.
			int iBaseDefualt = m_objDeviceCapabilityStruct.GetBaseLineDots(m_iStationIndex);

			// Horizontal position of the line
			int iHorizontalPosition = 0;

			// Linefeed value
			int iLF = 0;
			int iLimitDots = 0;

			// Get print area (width and height)
			if(m_iDirection == 1
				|| m_iDirection == 3)
			{
				iLimitDots = m_iPageModePrintAreaHeight;
			}
			else if(m_iDirection == 2
				|| m_iDirection == 4)
			{
				iLimitDots = m_iPageModePrintAreaWidth;
			}

			// Count space from top of print area to character
			if(m_iAboveBaseLineDots > iBaseDefualt)
			{
				iBaseLine = m_iAboveBaseLineDots - iBaseDefualt;
			}

			// Checking feed amount exceeding the printable area
			// If it exceed, this line has not printed command added.
			if(m_iCurrentBaseLine + iBaseLine > iLimitDots)
			{
				m_iCurrentBaseLine = iLimitDots;

				// Reset buffer
				m_objBufferData = null;
				m_objBufferData = new ByteArray();
				m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));
				return;
			}

			// Get The biggest one of linefeedvalue and under-line area
			iLF = iLineFeedDots;
			// The feed is at least as deep as the descenders on the line.
			if(m_iBelowBaseLineDots > iLF)
			{
				iLF = m_iBelowBaseLineDots;
			}

			// Calculate feed amount not to overlap the under line
			int iUnderLineDots = 0;

			// The underline is fed only where the line spacing gap cannot hold it. Example:
			// underline 2 and max height 24 need 2 extra dots with spacing 24, 1 with spacing 25,
			// and none with spacing 30.
			if(this.m_iUnderLineDots != 0)
			{
				int iFontHeight = m_iMaxCharHeightDots;
				int iGap = m_objCurrentPrinterSetting.GetLineSpacing() - iFontHeight;

				if(iGap <= 0)
				{
					iUnderLineDots = m_iUnderLineDots;
				}
				else if(iGap < m_iUnderLineDots)
				{
					iUnderLineDots = m_iUnderLineDots - iGap;
				}
				else
				{
					iUnderLineDots = 0;
				}
			}

			// Set the height of prining position
			iLF += iUnderLineDots;

			// Adjust horizontal position in case alignament is left
			if(m_iAlignment == -1
				&& m_bFirstLine == true)
			{
				iHorizontalPosition = m_iHorizontalPosition;
			}

			// If this line is the fist line in page mode area , Print direction commands, horizontal position commands, and vertical position command are put at the head
			if(m_bFirstLine == true)
			{
				// Print direction command
				baCommand.Append(CreatePrintDirectionCommand(true));
				// Vertical position command
				baCommand.Append(CreateVerticalPositionCommand(m_iVerticalPosition + iBaseDefualt, true));
			}

			// Linefeed command
			if(iBaseLine != 0)
			{
				baCommand.Append(this.m_objCommandCreator.GetCommandUnitFeed(iBaseLine));
			}

			// Horizontal position command
			baCommand.Append(CreateHorizontalPositionCommand(iHorizontalPosition, true));

			// Add print data
			baCommand.Append(this.m_objBufferData.GetBytes());

			// Add linefeed command
			baCommand.Append(this.m_objCommandCreator.GetCommandUnitFeed(iLF));
			// The baseline advances by the extra drop plus the feed, keeping it in step with the
			// lines already emitted.
			m_iCurrentBaseLine = iBaseLine + m_iCurrentBaseLine + iLF;

			// Add to page mode command
			this.m_listPageModeData.Add(baCommand);

			// Create a new command byte array
			this.m_objBufferData = new ByteArray();
			this.m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));

			// Reset print value
			this.m_iWidthCursor = 0;
			this.m_iMaxCharHeightDots = 0;
			this.m_iUnderLineDots = 0;
			// The next line starts with the current setting's above-baseline height as its
			// minimum.
			this.m_iAboveBaseLineDots = m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
			this.m_iBelowBaseLineDots = 0;
			this.m_iFeedValue = 0;
			this.m_bFirstLine = false;
		}

		/// <summary>
		/// Replace the character that expresses the logo starting position.
		/// </summary>
		/// <param name="strData">Print string</param>
		/// <returns>String that replace the character</returns>
		protected virtual string AppendLogo(string strData)
		{
			string strLogo = "\u001B|tL";
			string strTransactionLogo = "\u001B|bL";

			// The copy ensures the replacements never touch the caller's string.
			string strReplace = new string(strData.ToCharArray());

			strReplace = strReplace.Replace(strLogo, this.m_objCommandCreator.GetLogo(1));
			strReplace = strReplace.Replace(strTransactionLogo, this.m_objCommandCreator.GetLogo(2));

			return strReplace;
		}

		/// <summary>
		/// Whether the character is a double-byte character
		/// </summary>
		/// <param name="cInput">Whether the object character is a double-byte character</param>
		/// <returns>If double-byte character, the return value is true</returns>
		protected virtual bool IsTwoByteChar(char cInput)
		{
			bool bTwoByte = false;

			char cCharacter = cInput;

			// Character code set
			int iCodePage = ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet());

			switch(iCodePage)
			{
				// For these code pages a character counts as double-byte when it encodes to
				// exactly two bytes. For code page 14 it counts when it encodes to two or more.
				case 6:
				case 7:
				case 8:
				{
					try
					{
						byte[] byCharacter = System.Text.Encoding.GetEncoding(ByteArray.GetCodePageString(iCodePage)).GetBytes(cCharacter.ToString());

						if(byCharacter.Length == 2)
						{
							bTwoByte = true;
						}
					}
					catch(Exception e)
					{
					}
						
					break;
				}

				case 14:
				{
					try
					{
						byte[] byteCode = System.Text.Encoding.GetEncoding(ByteArray.GetCodePageString(iCodePage)).GetBytes(cCharacter.ToString());

						if(byteCode.Length >= 2)
						{
							bTwoByte = true;
						}
					}
					catch(Exception e)
					{
					}
					break;
				}

			}

			return bTwoByte;
		}

		/// <summary>
		/// Cancel the character attribute command received by escape sequence
		/// </summary>
		protected virtual void ResetCharacterAttributes()
		{
			m_bBold = false;
			m_iUnderLineThickness = 0;
			m_bItalic = false;
			m_iColor = 1;
			m_bReverseVideo = false;

			// Index 0 is the width magnification and index 1 the height, everywhere in this class.
			m_aiFontSize[0] = 1;
			m_aiFontSize[1] = 1;

			m_iAlignment = -1;
		}

		/// <summary>
		/// Split buffer as an actual data.
		/// </summary>
		/// <param name="strData">Print string</param>
		/// <param name="iOffset">Start position</param>
		/// <param name="iEnd">End position</param>
		/// <returns>Returns offset value</returns>
		protected virtual int AppendActualStringData(string strData, int iOffset, int iEnd)
		{
			// Copies the open run [iOffset, iEnd) into the buffer and always returns -1 to close
			// it. A failing Substring is ignored, so nothing is copied.
			if(iOffset != -1)
			{
				try
				{
					m_objBufferData.Append(strData.Substring(iOffset, iEnd - iOffset));
				}
				catch(Exception e)
				{
				}
			}

			return -1;
		}

		/// <summary>
		/// Save page mode data
		/// </summary>
		protected virtual void SavePageModeData()
		{
			// Create a copy print data
			m_listCopyPageModeData.Clear();
			m_listCopyPageModeData = null;
			// ArrayList.Clone is shallow, so the snapshot shares the chunk objects with the live
			// list. Restoring is correct only because chunks are never modified after being added.
			m_listCopyPageModeData = (ArrayList)m_listPageModeData.Clone();

			m_objCopyBufferData = new ByteArray(m_objBufferData.GetBytes());
			m_objCopyBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));

			this.m_iCopyFeedValue = this.m_iFeedValue;
			this.m_iCopyPageModeHeight = this.m_iPageModeHeight;
			this.m_iCopyPageModeWidth = this.m_iPageModeWidth;

			this.m_iCopyPrintDirection = this.m_iDirection;

			this.m_iCopyWidthCursor = this.m_iWidthCursor;
			this.m_iCopyCursorPosition = this.m_iWidthCharCursor;
			this.m_iCopyHeightCursor = this.m_iHeightCursor;

			this.m_iCopyAboveBaseLineDots = this.m_iAboveBaseLineDots;
			this.m_iCopyMaxCharHeightDots = this.m_iMaxCharHeightDots;
			this.m_iCopyUnderLineDots = this.m_iUnderLineDots;
		}

		/// <summary>
		/// Create commands to execute attributes by escape sequences
		/// </summary>
		/// <param name="strData">Print string</param>
		/// <param name="iOffset">Search start position</param>
		/// <param name="aiNextOffset">The count of characters that executed the escape sequence</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CheckESC(string strData, int iOffset, int[] aiNextOffset)
		{
			int iStringCnt = 0;

			// Check exception
			if(strData == null || aiNextOffset == null)
			{
				return new byte[0];
			}

			// An ESC| at the very end of the string gets back an empty command and an unchanged
			// offset slot.
			if(iOffset > strData.Length - 1)
			{
				return new byte[0];
			}

			ByteArray baESCCommand = new ByteArray();

			int iNumber = 0;
			bool bNumberFlag = false;

			// The count starts at 1 for the '|' after ESC. Each branch adds the length of the code
			// it recognises.
			int iNextOffset = 1;					// Escape sequence contains only control character
			bool bLoop = true;						// Loop flag
			bool bHorizontal = false;

			try
			{
				// ESC parameter parse is numeric
				if(Char.IsDigit(strData[iOffset]))
				{
					int i = iOffset;
					double dNumber = 0.0;

					try
					{
						// The digit loop has no length check. Running off the end throws, which is
						// taken as the number ending the data; only '|' is then consumed.
						for(; Char.IsDigit(strData[i]) == true; ++i)
						{
							++iStringCnt;

							dNumber = dNumber * 10.0 + (double)Char.GetNumericValue(strData[i]);
							// Values above int.MaxValue stop updating iNumber, which keeps the
							// last value that fit. bLoop=false stops the number being applied. The
							// digits are still consumed unless the value reaches about 9.2e17.
							if(dNumber > 0x7fffffff)
							{
								bLoop = false;
								if(dNumber >= 9.223372036854776e+17)
								{
									break;
								}

								continue;
							}

							iNumber = (int)dNumber;
						}
					}
					catch(Exception)
					{
						// The number reaches the end of the data
						aiNextOffset[0] = 1;
						return baESCCommand.GetBytes();
					}

					// Escape Character length
					iNextOffset += (i - iOffset);

					iOffset = i;
					bNumberFlag = true;
				}
					// Top logo "tL"
				else if(strData.Substring(iOffset).StartsWith("tL"))
				{
					iNextOffset += 2;
					bLoop = false;
				}
					// Bottom logo "bL"
				else if(strData.Substring(iOffset).StartsWith("bL"))
				{
					iNextOffset += 2;
					bLoop = false;
				}
					// Stamp logo "sL"
				else if(strData.Substring(iOffset).StartsWith("sL"))
				{
					iNextOffset += 2;
					bLoop = false;
				}
					// Bold "bC"
				else if(strData.Substring(iOffset).StartsWith("bC"))
				{
					iNextOffset += 2;
					baESCCommand.Append(CreateBoldCommand(true, bHorizontal));
					bLoop = false;
				}
					// Italic "iC"
				else if(strData.Substring(iOffset).StartsWith("iC"))

				{
					iNextOffset += 2;
					baESCCommand.Append(CreateItalicCommand(true, bHorizontal));
					bLoop = false;
				}
					// Reverse video "rvC"
				else if(strData.Substring(iOffset).StartsWith("rvC"))
				{
					iNextOffset += 3;
					baESCCommand.Append(CreateReverseVideoCommand(true, bHorizontal));
					bLoop = false;
				}
					// Subscript "tbC"
				else if(strData.Substring(iOffset).StartsWith("tbC"))
				{
					iNextOffset += 3;
					baESCCommand.Append(CreateSubScriptCommand(true, bHorizontal));
					bLoop = false;
				}
					// Superscript "tpC"
				else if(strData.Substring(iOffset).StartsWith("tpC"))
				{
					iNextOffset += 3; 
					baESCCommand.Append(CreateSuperScriptCommand(true, bHorizontal));
					bLoop = false;
				}
					// Alignment "cA" -> center
				else if(strData.Substring(iOffset).StartsWith("cA"))
				{
					iNextOffset += 2;
					m_iAlignment = -2;
					bLoop = false;
				}
					// Alignment "rA" -> right
				else if(strData.Substring(iOffset).StartsWith("rA"))
				{
					iNextOffset += 2;
					m_iAlignment = -3;
					bLoop = false;
				}
					// Standard "N"
				else if(strData.Substring(iOffset).StartsWith("N"))
				{
					iNextOffset += 1;
					// "N" resets the alignment to left as well as clearing all attributes.
					baESCCommand.Append(this.CreateNormalCommand(false));
					this.ResetCharacterAttributes();
					bLoop = false;
				}
					// Left"lA"
				else if(strData.Substring(iOffset).StartsWith("lA"))
				{
					iNextOffset += 2;
					m_iAlignment = -1;
					bLoop = false;
				}
					// Cancel bold
				else if(strData.Substring(iOffset).StartsWith(ESC_BOLD_CANCEL))
				{
					iNextOffset += ESC_BOLD_CANCEL.Length;
					baESCCommand.Append(CreateBoldCommand(false, bHorizontal));
					bLoop = false;
				}
					// Cancel italic
				else if(strData.Substring(iOffset).StartsWith(ESC_ITALIC_CANCEL))
				{
					iNextOffset += ESC_ITALIC_CANCEL.Length;
					baESCCommand.Append(CreateItalicCommand(false, bHorizontal));
					bLoop = false;
				}
					// Cancel reverse video
				else if(strData.Substring(iOffset).StartsWith(ESC_REVERSE_VIDEO_CANCEL))
				{
					iNextOffset += ESC_REVERSE_VIDEO_CANCEL.Length;
					baESCCommand.Append(CreateReverseVideoCommand(false, bHorizontal));
					bLoop = false;
				}
					// Cancel subscript
				else if(strData.Substring(iOffset).StartsWith(ESC_SUBSCRIPT_CANCEL))
				{
					iNextOffset += ESC_SUBSCRIPT_CANCEL.Length;
					baESCCommand.Append(CreateSubScriptCommand(false, bHorizontal));
					bLoop = false;
				}
					// Cancel superscript
				else if(strData.Substring(iOffset).StartsWith(ESC_SUPERSCRIPT_CANCEL))
				{
					iNextOffset += ESC_SUPERSCRIPT_CANCEL.Length;
					baESCCommand.Append(CreateSuperScriptCommand(false, bHorizontal));
					bLoop = false;
				}

				// Codes that take a numeric prefix are checked only when no earlier code matched
				// and the number did not overflow.
				if(bLoop == true)
				{
					// Lagacy printer paper feed "P"
					if(strData.Substring(iOffset).StartsWith("P"))
					{
						++iNextOffset;
					}
						// Form feed "fP"
					else if(strData.Substring(iOffset).StartsWith("fP"))
					{
						iNextOffset += 2;
					}
						// Line feed "sP"
					else if(strData.Substring(iOffset).StartsWith("sP"))
					{
						iNextOffset += 2;
					}
						// Bitmap "B"
					else if(strData.Substring(iOffset).StartsWith("B"))
					{
						++iNextOffset;
						// The bitmap is appended straight into the area by CreateBitmapCommand,
						// and its return value is ignored.
						CreateBitmapCommand(iNumber, bHorizontal);
					}
						// Line feed "lF"
					else if(strData.Substring(iOffset).StartsWith("lF"))
					{
						iNextOffset += 2;
						baESCCommand.Append(CreateFeedLinesCommand(bNumberFlag, iNumber, bHorizontal));
						// The number is counted as fed lines even when no number was given
						// (iNumber 0) or CreateFeedLinesCommand adjusted it.
						m_objPrintStruct.SetLineFeedCount(iNumber);
					}
						// Unit feed "uF"
					else if(strData.Substring(iOffset).StartsWith("uF"))
					{
						iNextOffset += 2;
						baESCCommand.Append(CreateFeedUnitsCommand(bNumberFlag, iNumber, bHorizontal));
					}
						// Relative vertival print position "rF"
					else if(strData.Substring(iOffset).StartsWith("rF"))
					{
						iNextOffset += 2;
					}
						// Character ruling line "E"
					else if(strData.Substring(iOffset).StartsWith("E"))
					{
						++iNextOffset;
					}
						// Font typeface "fT"
					else if(strData.Substring(iOffset).StartsWith("fT"))
					{
						if(bNumberFlag == false)
						{
							// if there is no number, It treats font 0 constantly
							iNumber = 0;
						}
						
						iNextOffset += 2;
						byte[] baCommand = CreateFontTypefaceCommand(iNumber, bHorizontal);
						baESCCommand.Append(baCommand);
					}
						// Underline "uC"
					else if(strData.Substring(iOffset).StartsWith("uC"))
					{
						iNextOffset += 2;
						baESCCommand.Append(CreateUnderlineCommand(bNumberFlag, iNumber, bHorizontal));
					}
						// Character print color "rC"
					else if(strData.Substring(iOffset).StartsWith("rC"))
					{
						iNextOffset += 2;
						baESCCommand.Append(CreateColorCommand(bNumberFlag, iNumber, bHorizontal));
					}
						// Shading "sC"
					else if(strData.Substring(iOffset).StartsWith("sC"))
					{
						iNextOffset += 2;
						baESCCommand.Append(CreateShadingCommand(bNumberFlag, iNumber, bHorizontal));
					}
						// (iNumber magnification)
					else if(strData.Substring(iOffset).StartsWith("C"))
					{
						++iNextOffset;
						int iHeight = 1, iWidth = 1;

						// The number selects a magnification: 1 is normal, 2 is double width, 3 is
						// double height, 4 is both. Any other value leaves the sequence
						// unrecognised.
						switch(iNumber)
						{
							case 1:
								break;
							case 2:
								iWidth = 2;
								break;
							case 3:
								iHeight = 2;
								break;
							case 4:
								iHeight = 2;
								iWidth = 2;
								break;

							default:
							{
								aiNextOffset[0] = 1;
								return baESCCommand.GetBytes();
							}
						}
						byte[] baCommand = new byte[0];

						baCommand = CreateFontSizeCommand(iHeight, iWidth,	bHorizontal);
						baESCCommand.Append(baCommand);
					}
						// Horizontal magnification "hC"
					else if(strData.Substring(iOffset).StartsWith("hC"))
					{
						iNextOffset += 2;

						if(bNumberFlag == false)
						{
							iNumber = 1;
						}

						// hC changes only the width and keeps the current height.
						baESCCommand.Append(CreateFontSizeCommand(m_aiFontSize[1], iNumber, bHorizontal));
					}
						// Vertical magnification "vC"
					else if(strData.Substring(iOffset).StartsWith("vC"))
					{
						iNextOffset += 2;

						if(bNumberFlag == false)
						{
							iNumber = 1;
						}

						baESCCommand.Append(CreateFontSizeCommand(iNumber, m_aiFontSize[0], bHorizontal));
					}
						// Print character color "fC"
					else if(strData.Substring(iOffset).StartsWith("fC"))
					{
						iNextOffset += 2;
						baESCCommand.Append(CreateRGBColorCommand(bNumberFlag, iNumber, bHorizontal));
					}
						// Bar code printing "R"
					else if(strData.Substring(iOffset).StartsWith("R"))
					{
						++iNextOffset;

						// Ignore the sequence if the number is too large
						if(iNumber > 999999999
							|| iStringCnt > 9)
						{
							iNextOffset = 1;
						}
						else
						{
							string strAttribute = strData.Substring(iOffset + 1);

							// Check the length of the specified data
							if(strAttribute == "" || iNumber == 0 || strAttribute.Length < iNumber)
							{
								if(bHorizontal)
								{
									throw new PrinterCommandException(106, "Embedded data length is shorter than specified length.");
								}

								if(iNumber == 0)
								{
									aiNextOffset[0] = iNextOffset;
									return new byte[0];
								}

								iNumber = strAttribute.Length;
							}

							// When the specified data length is less than real data, the specified length is treated as real data length.
							if(strAttribute.Length > iNumber)
							{
								strAttribute = strAttribute.Substring(0, iNumber);
							}

							byte[] baCommand = new byte[0];

							baCommand = CreateBarCodeCommand(iNumber, strAttribute, bHorizontal);
							baESCCommand.Append(baCommand);
							// The embedded barcode data is skipped so it is not printed as text.
							iNextOffset += iNumber;
						}
						
					}
				}
				else if(strData.Substring(iOffset).StartsWith("R"))
				{
					iNextOffset = 1;
				}
			}
			catch(PrinterCommandException ePCE)
			{
				throw ePCE;
			}

			aiNextOffset[0] = iNextOffset;
			return baESCCommand.GetBytes();
		}

		/// <summary>
		/// Create emphasis font specification command for standard of print type.
		/// </summary>
		/// <param name="bBold">boolean value see to creation</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateBoldCommand(bool bBold, bool bThrowException)
		{
			int iStation = this.m_objCurrentPrinterSetting.GetStation();
			bool bCap = this.m_objPrinterCommonProperties.GetCapStnBold(iStation);
			// Do not print command if not supported
			if(!bCap)
			{
				return new byte[0];
			}

			// Do not print bold command when of OCR-B font
			int iFontIndex = this.m_objCurrentPrinterSetting.GetFontIndex();
			// Bold is never switched on for an OCR-B typeface, though switching it off is still
			// allowed.
			if(m_objCurrentPrinterSetting.GetFontTypeface() != 0 && m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
			{
				if(bBold == true)
				{
					return new byte[0];
				}
			}
			m_bBold = bBold;
			return this.m_objCommandCreator.GetCommandBold(iFontIndex, m_bBold, m_iUnderLineThickness, m_aiFontSize[1], m_aiFontSize[0], iStation);
		}

		/// <summary>
		/// Create italic command  for standard of print type.
		/// </summary>
		/// <param name="bItalic">boolean value see to creation</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateItalicCommand(bool bItalic, bool bThrowException)
		{
			int iStation = this.m_objCurrentPrinterSetting.GetStation();
			bool bCap = this.m_objPrinterCommonProperties.GetCapStnItalic(iStation);

			// Do not print command if not supported
			if(!bCap)
			{
				return new byte[0];
			}

			// Only the italic state is kept, no command is generated
			m_bItalic = bItalic;
			return new byte[0];
		}

		/// <summary>
		/// Create reverse video command  for standard of print type.
		/// </summary>
		/// <param name="bReverseVideo">boolean value see to creation</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateReverseVideoCommand(bool bReverseVideo, bool bThrowException)
		{
			int iStation = this.m_objCurrentPrinterSetting.GetStation();
			bool bCap = this.m_objDeviceCapabilityStruct.GetCapReverseVideo(iStation);

			// Do not print command if not supported
			if(!bCap)
			{
				return new byte[0];
			}

			// Do not print reverse video command when of OCR-B font
			if(m_objCurrentPrinterSetting.GetFontTypeface() != 0 && m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
			{
				if(bReverseVideo == true)
				{
					return new byte[0];
				}
			}

			m_bReverseVideo = bReverseVideo;

			return this.m_objCommandCreator.GetCommandReverseVideo(bReverseVideo, iStation);
		}

		/// <summary>
		/// Create SubScript command  for standard of print type.
		/// </summary>
		/// <param name="bSubScript">boolean value see to creation</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateSubScriptCommand(bool bSubScript, bool bThrowException)
		{
			return new byte[0];
		}

		/// <summary>
		/// Create SuperScript command  for standard of print type.
		/// </summary>
		/// <param name="bSuperScript">boolean value see to creation</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateSuperScriptCommand(bool bSuperScript, bool bThrowException)
		{
			return new byte[0];
		}

		/// <summary>
		/// Create the alignment control command
		/// </summary>
		/// <param name="iAlignment">The align value</param>
		/// <param name="bThrowException">When there is impossible command specification,
		/// if specifying it with "true" to throw exception and specifying "false",
		/// processing without exception</param> 
		/// <returns>The result command</returns>
		protected virtual byte[] CreateAlignmentCommand(int iAlignment, bool bThrowException)
		{
			int iStation = this.m_objCurrentPrinterSetting.GetStation();
			bool bCap = this.m_objDeviceCapabilityStruct.GetCapAlignment(iStation);

			// Do not generated command in the case which print type is not supported.
			if(!bCap)
			{
				return new byte[0];
			}

			ByteArray baCommand = new ByteArray();

			// Check whether the minimum line spacing is 0
			bool bLS = this.m_objDeviceCapabilityStruct.GetLineSpacingMin(iStation) == 0 ? true : false;

			if(iAlignment == -2
				|| iAlignment == -3)
			{
				// Centre and right alignment on a device with zero minimum line spacing end a
				// started line with CR first.
				if(m_iWidthCharCursor != 0)
				{
					if(bLS)
					{
						// Insert CR to end the current line
						baCommand.Append("\r");
					}
				}
			}

			baCommand.Append(this.m_objCommandCreator.GetCommandAlignment(iAlignment, iStation));
			m_iAlignment = iAlignment;

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create the standard command
		/// </summary>
		/// <param name="bInclCR">If false, the alignment is reset to left</param>
		/// <returns>The result command</returns>
		protected virtual byte[] CreateNormalCommand(bool bInclCR)
		{
			if(!bInclCR)
			{
				m_iAlignment = -1;
			}

			byte[] baCommand = CreateNormalCommand();

			return baCommand;
		}

		/// <summary>
		/// Create the standard command
		/// </summary>
		/// <returns>The result command</returns>
		protected virtual byte[] CreateNormalCommand()
		{
			ByteArray baCommand = new ByteArray();

			try
			{
				int iStation = this.m_objCurrentPrinterSetting.GetStation();
				bool bThrowException = false;

				// Check whether the minimum line spacing is 0
				bool bLS = this.m_objDeviceCapabilityStruct.GetLineSpacingMin(iStation) == 0 ? true : false;

				// In the case of in the middle
				if(this.m_iAlignment != -1
					&& m_iWidthCharCursor != 0)
				{
					if(bLS)
					{
						baCommand.Append("\r");
						m_iWidthCharCursor = 0;
					}
				}

				// Command at the time pf printing start
				int iFontIndex = this.m_objCurrentPrinterSetting.GetFontIndex();

				// The base font is restored only when no special typeface is active.
				if(m_objCurrentPrinterSetting.GetFontTypeface() == 0)
				{
					baCommand.Append(this.m_objCommandCreator.GetCommandFont(iFontIndex, false, 0, 1, 1, iStation));
				}

				// Boldface
				if(this.m_bBold)
				{
					baCommand.Append(CreateBoldCommand(false, bThrowException));
				}

				// Add under-line
				if(this.m_iUnderLineThickness != 0)
				{
					baCommand.Append(this.CreateUnderlineCommand(true, 0, bThrowException));
				}

				// Double
				if(this.m_aiFontSize[0] != 1
					|| this.m_aiFontSize[1] != 1)
				{
					baCommand.Append(CreateFontSizeCommand(1, 1, bThrowException));
				}

				// Italic
				if(this.m_bItalic)
				{
					baCommand.Append(CreateItalicCommand(false, bThrowException));
				}

				// Color
				baCommand.Append(CreateRGBColorCommand(true, 0, bThrowException));

				// Print color
				if(this.m_iColor != 1)
				{
					baCommand.Append(this.CreateColorCommand(true, 1, bThrowException));
				}

				// Reverse video
				if(this.m_bReverseVideo == true)
				{
					baCommand.Append(this.CreateReverseVideoCommand(false, bThrowException));
				}
			}
			catch(Exception e)
			{
			}

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Parsing barcode header attribute from strData.
		/// </summary>
		/// <param name="strData">The string attribute of barcode</param>
		/// <param name="strParseStart">The string to search for start parameter</param>
		/// <param name="strParseEnd">The string to search for end parameter</param>
		/// <param name="iOffset">Start parameter position</param> 
		/// <returns>The parsed attribute value</returns>
		protected virtual int ParseBarCodeAttribute(string strData, string strParseStart, string strParseEnd, ref int iOffset)
		{
			// Check error 
			if(iOffset < 0)
			{
				return -1;
			}

			// The start marker must sit exactly at iOffset. Each call leaves iOffset at the end
			// marker, which is the next call's start marker. Example: for "s10h50w2a-1t0d1234e",
			// "s" to "h" gives 10 and leaves iOffset on 'h'.
			if(strData.IndexOf(strParseStart, iOffset) != iOffset)
			{
				iOffset = -1;
				return -1;
			}
			
			// parsing
			// Position of the last character of the start string
			int iStart = strData.IndexOf(strParseStart, iOffset) + strParseStart.Length - 1;

			int iEnd = strData.IndexOf(strParseEnd, iOffset);

			// Any failure sets iOffset to -1, and every later call then returns -1 at once.
			if(iStart < 0 || iEnd < iStart)
			{
				iOffset = -1;
				return -1;
			}

			string strValue = strData.Substring(iStart + 1, iEnd - iStart-1);

			try
			{
				int iReturn = Int32.Parse(strValue);

				iOffset = iEnd;

				return iReturn;
			}
			catch
			{
				
			}

			iOffset = -1;

			return -1;
		}

		/// <summary>
		/// Create barcode print command for standard of print type
		/// </summary>
		/// <param name="iNumber">Number to be printed</param>
		/// <param name="strAttribute">Embedded barcode attribute and data</param>
		/// <param name="bThrowException">invalid command indication when there is,specifying the "true" it performs exception,specifying [false], processing is done without exception</param>
		/// <returns>The result command</returns>
		protected virtual byte[] CreateBarCodeCommand(int iNumber, string strAttribute, bool bThrowException)
		{
			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			if(iStation == 1)
			{
				iStation = this.m_objCurrentPrinterSetting.GetSlipSelection();
			}

			// Check the specified data is printable with bitmap
			// In the case of unsupported " do not generate command.
			bool bCap = this.m_objPrinterCommonProperties.GetCapStnBarCode(iStation) & this.m_objPrinterCommonProperties.GetCapStnPageModeBarCode(iStation);
			if(!bCap)
			{
				return new byte[0];
			}

			// Control direction
			int iDirection = GetPrintDirection();

			if(iDirection != 1
				&& iDirection != 3
				&& iDirection != 2
				&& iDirection != 4)
			{
				return new byte[0];
			}

			if(iStation == 4)
			{
				return new byte[0];
			}

			ByteArray baCommand = new ByteArray();

			if(m_iWidthCharCursor != 0)
			{
				baCommand.Append("\n");
			}

			// Scan attribute parameter
			int iParseStart = 0;

			// The attribute must start with 's' and end with 'e'; otherwise it is rejected.
			if(!strAttribute.StartsWith("s") || !strAttribute.EndsWith("e"))
			{
				if(bThrowException)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				return new byte[0];
			}

			int iSymbology = ParseBarCodeAttribute(strAttribute, "s", "h", ref iParseStart);
			int iHeight = ParseBarCodeAttribute(strAttribute, "h", "w", ref iParseStart);
			int iWidth = ParseBarCodeAttribute(strAttribute, "w", "a", ref iParseStart);
			int iAlignment = ParseBarCodeAttribute(strAttribute, "a", "t", ref iParseStart);
			int iTextPosition = ParseBarCodeAttribute(strAttribute, "t", "d", ref iParseStart);
			int iParseData = iParseStart;

			int iParseEnd = strAttribute.Length - 1;

			// Alignment and text position may be -1 from a failed parse without rejecting the
			// barcode, while symbology, height, width and the data position may not.
			if(iSymbology < 0
				|| iHeight <= 0
				|| iWidth <= 0
				|| iParseData < 0
				|| iParseEnd < 0
				|| iParseData > iParseEnd)
			{
				if(bThrowException)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}

				return new byte[0];
			}
			
			// Data lies between the 'd' marker and the trailing 'e'. For "...d1234e" it is "1234".
			string strData = strAttribute.Substring(iParseData + 1, iParseEnd - iParseData - 1);

			// Rotation mode
			int iRotation = this.m_objCurrentPrinterSetting.GetRotationMode();

			// Barcode creator
			BaseBarCodeCommandCreator objBarCodeCreator = null;
			BarCodeCommandStruct objBarCodeStruct = null;

			try
			{
				// Create barcode class
				objBarCodeCreator = m_objCommonPrinterService.CreateBarCodeInstance(
					iStation, iHeight, iWidth, iAlignment, iTextPosition, iRotation);

				// Create barcode data
				byte[] byteBarCodeData = m_objCommonPrinterService.ConvertBarCodeData(strData, iSymbology);

				// Create barcode command
				objBarCodeStruct = objBarCodeCreator.CreateBarCodeCommand(iSymbology, byteBarCodeData, false);

				// Add barcode command
				AppendBarcodeData(objBarCodeStruct, m_objCurrentPrinterSetting, m_objPrinterCommonProperties);
			}
			// Error Processing
			catch(PrinterCommandException ePCE)
			{
				throw ePCE;
			}
			catch(Exception e)
			{
				if(bThrowException)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
			}

			return new byte[0];
		}

		/// <summary>
		/// Create image print command for the standard of print type.
		/// </summary>
		/// <param name="iNumber">bitmap number</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The result command</returns>
		protected virtual byte[] CreateBitmapCommand(int iNumber, bool bThrowException)
		{
			// Blank if not supportd
			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			if(iStation == 1)
			{
				iStation = this.m_objCurrentPrinterSetting.GetSlipSelection();
			}

			bool bCap = this.m_objPrinterCommonProperties.GetCapStnBitmap(iStation);

			if(!bCap)
			{
				return new byte[0];
			 }

			//Invalid bmp number
			if(iNumber < 1
				|| iNumber > 20)
			{
				return new byte[0];
			}
	
			int iDirection = GetPrintDirection();
			
			int iWisth = 0;

			// The width passed to the bitmap lookup is the logical line width for the current
			// direction.
			if(iDirection == 1
				|| iDirection == 3)
			{
				iWisth = m_iPageModePrintAreaWidth;
			}
			else if(iDirection == 2
				|| iDirection == 4)
			{
				iWisth = m_iPageModePrintAreaHeight;
			}
			else
			{
				return new byte[0];
			}

			if(iStation == 4)
			{
				return new byte[0];
			}

			ByteArray baCommand = new ByteArray();

			if(m_iWidthCharCursor != 0)
			{
				baCommand.Append("\n");
			}

			try
			{
				// Create Print-Bitmap command by bitmap class
				PageModeImageStruct sPageModeImageStruct = m_objSetBitmap.GetPageModeImageStruct(iNumber, iDirection, m_iVerticalPosition, iWisth);

				AppendBitmapDataImpl(sPageModeImageStruct, m_objCurrentPrinterSetting, m_objPrinterCommonProperties);

				// Bitmap area is turned into equivalent character counts. It is counted even if
				// AppendBitmapDataImpl dropped the image for overflowing.
				m_objPrintStruct.SetCharPrintedCount(sPageModeImageStruct.GetDotWidth(), sPageModeImageStruct.GetDotWidth(),
					sPageModeImageStruct.GetDotHeight(), 
					m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation),
					this.m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation),
					this.m_objCurrentPrinterSetting.GetLineSpacing());
			}
			//Error Processing
			catch(PrinterCommandException ePCE)
			{
				throw ePCE;
			}
			catch(Exception e)
			{
			}

			return new byte[0];
		}

		/// <summary>
		/// Create linefeed command according to numbers
		/// </summary>
		/// <param name="bNumFlag">Whether the iNumber value is set</param>
		/// <param name="iNumber">The size of linefeed</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateFeedLinesCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{ 
			// Create the new ByteArray
			ByteArray baCommand = new ByteArray();

			// Set 1 line of linefeed value if not declared
			if(bNumFlag == false)
			{
				iNumber = 1;
			}
			else if(iNumber > 10000)
			{
				iNumber = 9999;
			}

			int iLimitDots = 0;

			// Get print area (width and height)
			if(m_iDirection == 1
				|| m_iDirection == 3)
			{
				iLimitDots = m_iPageModePrintAreaHeight;
			}
			else if(m_iDirection == 2
				|| m_iDirection == 4)
			{
				iLimitDots = m_iPageModePrintAreaWidth;
			}
			else
			{
				throw new PrinterCommandException(106, 1004, "PageModeDirection");
			}

			// Calculate movement of linefeed vertical
			int iFeedValue = iNumber * this.m_objCurrentPrinterSetting.GetLineSpacing();

			// Check print position has exceeded the printable area
			if(m_iHeightCursor + iFeedValue > iLimitDots)
			{
				throw new PrinterCommandException(106, 1004, "The print data is sticking out of the valid print area.");
			}

			// Move vertical height printing position
			m_iHeightCursor += iFeedValue;

			// Add the line feed command
			baCommand.Append(this.m_objCommandCreator.GetCommandPrintLF(iNumber));

			// Initialize line cursor
			m_iWidthCharCursor = 0;

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create milli-inch feed command used page mode
		/// </summary>
		/// <param name="bNumFlag">Whether the iNumber value is set</param>
		/// <param name="iNumber">The size of linefeed</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateFeedUnitsCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{   
			// Get current station
			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			// Create new ByteArray
			ByteArray baCommand = new ByteArray();

			if(bNumFlag == false)
			{
				iNumber = 1;
			}
			else if(iNumber > 9999)
			{
				iNumber = 9999;
			}

			// Convert unit
			int iLimitDots = 0;

			// Get print area
			if(m_iDirection == 1
				|| m_iDirection == 3)
			{
				iLimitDots = m_iPageModePrintAreaHeight;
			}
			else if(m_iDirection == 2
				|| m_iDirection == 4)
			{
				iLimitDots = m_iPageModePrintAreaWidth;
			}
			else
			{
				throw new PrinterCommandException(106, 1004, "PageModeDirection");
			}

			// The amount is given in the current map mode and converted to dots using the
			// station's vertical DPI.
			int iFeedValue = UnitConversion.ConvertMapToDot(iNumber, m_objPrinterCommonProperties.GetMapMode(), m_objDeviceCapabilityStruct.GetPrintDpiY(iStation));

			// check print position has exceeded the printable area
			if(m_iHeightCursor + iFeedValue > iLimitDots)
			{
				throw new PrinterCommandException(106, 1004, "The print data is sticking out of the valid print area.");
			}

			// Move height cursor
			m_iHeightCursor += iFeedValue;

			// Add linefeed command of unit form feed
			baCommand.Append(this.m_objCommandCreator.GetCommandUnitFeed(iFeedValue));

			// Initialize width cursor
			m_iWidthCharCursor = 0;

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create the external character font type command according to standard of print type.
		/// </summary>
		/// <param name="iNumber">attribute method</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception(if it excutes)</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateFontTypefaceCommand(int iNumber, bool bThrowException)
		{
			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			if(iStation == 1)
			{
				iStation = this.m_objCurrentPrinterSetting.GetSlipSelection();
			}

			string[] strTypeface = m_objPrinterCommonProperties.GetFontTypefaceList();

			if(strTypeface == null 
				|| (strTypeface.Length == 1 && strTypeface[0].Equals("")) )
			{
				return new byte[0];
			}

			// Typeface 0 means the default font. Values 1 to Length index the list from 1.
			if(iNumber < 0 || iNumber > strTypeface.Length)
			{
				return new byte[0];
			}

			ByteArray baCommand = new ByteArray();

			// Switching into or out of OCR-B sends commands. When leaving it, the font, quality,
			// bold, underline, size and reverse video are all restored, because OCR-B suppressed
			// them. Any other typeface change is only recorded.
			if(m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B")
				|| (iNumber >= 1 && strTypeface[iNumber   - 1].Equals("OCR-B")))
			{
				// Create font setup command for restoring
				int iLQ = 0;

				if(this.m_objPrinterCommonProperties.GetStnLetterQuality(iStation))
				{
					iLQ = 1;
				}
				m_objCurrentPrinterSetting.SetFontTypeface(iNumber);

				// Return font name specified
				if(iNumber == 0)
				{
					int iFontIndex = this.m_objCurrentPrinterSetting.GetFontIndex();
					m_objCurrentPrinterSetting.SetFontTypefaceName("");

					baCommand.Append(this.m_objCommandCreator.GetCommandFont(iFontIndex, this.m_bBold, m_iUnderLineThickness, 
						m_aiFontSize[1], m_aiFontSize[0], iStation));
					baCommand.Append(this.m_objCommandCreator.GetCommandQuality(iLQ, iStation));
					baCommand.Append(CreateBoldCommand(m_bBold, bThrowException));
					baCommand.Append(CreateUnderlineCommand(true, m_iUnderLineThickness, bThrowException));
					baCommand.Append(CreateFontSizeCommand(m_aiFontSize[1], m_aiFontSize[0], bThrowException));
					baCommand.Append(CreateReverseVideoCommand(m_bReverseVideo, bThrowException));
				}
				else // Change to OCRb
				{
					m_objCurrentPrinterSetting.SetFontTypefaceName(strTypeface[iNumber - 1]);
					baCommand.Append(this.m_objCommandCreator.GetCommandFontType(1, iStation));
					baCommand.Append(this.m_objCommandCreator.GetCommandQuality(1, iStation));
				}
			}
			else
			{
				m_objCurrentPrinterSetting.SetFontTypeface(iNumber);

				if(iNumber >= 1)
				{
					m_objCurrentPrinterSetting.SetFontTypefaceName(strTypeface[iNumber - 1]);
				}
				else
				{
					m_objCurrentPrinterSetting.SetFontTypefaceName("");
				}


				return new byte[0];
			}

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create the under-line command according to standard of print type.
		/// </summary>
		/// <param name="bNumFlag">Whether the iNumber value is set</param>
		/// <param name="iNumber">The argment specified by escape sequence of print data</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception(if it excutes)</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateUnderlineCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{
			// Check whether supportec character width maximum
			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			int iUnderLine = this.m_objDeviceCapabilityStruct.GetUnderLineThicknessMax(iStation);
			bool bCap = iUnderLine > 0;

			// Do not generate if the printer does not support the under-line
			if(!bCap)
			{
				return new byte[0];
			}

			// Set flag up if parameter does not exit
			if(bNumFlag == false)
			{
				iNumber = 1;
			}

			// Limit to the maximum thickness
			if(iNumber > iUnderLine)
			{
				iNumber = iUnderLine;
			}

			// isn't command when  of OCR-B font
			if(m_objCurrentPrinterSetting.GetFontTypeface() != 0  && m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B") && iNumber != 0)
			{
				return new byte[0];
			}

			int iFontIndex = this.m_objCurrentPrinterSetting.GetFontIndex();

			// Generate command
			ByteArray baCommand = new ByteArray();

			baCommand.Append(this.m_objCommandCreator.GetCommandUnderline(iFontIndex, this.m_bBold, iNumber, m_aiFontSize[1], m_aiFontSize[0], iStation));

			// Keep the printer setting
			m_iUnderLineThickness = iNumber;

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create the color command according to standard of print type.
		/// </summary>
		/// <param name="bNumflag">Whether the iNumber value is set</param>
		/// <param name="iNumber">The argment specified by escape sequence of print data</param>
		/// <param name="bThrowException">When there is impossible command specification,
		/// if specifying it with "true" to throw exception and specifying "false", processing without exception(if it excutes)</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateColorCommand(bool bNumflag, int iNumber, bool bThrowException)
		{
			// Change default value to 2
			if(!bNumflag)
			{
				iNumber = 2;
			}

			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			// isn't command when  of OCR-B font
			if(m_objCurrentPrinterSetting.GetFontTypeface() != 0 
				&& m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B") 
				&& iNumber != 1)
			{
				return new byte[0];
			}

			// Generate command
			ByteArray baCommand = new ByteArray();

			baCommand.Append(this.m_objCommandCreator.GetCommandColor(iNumber, iStation));

			// Keep printer setting
			m_iColor = iNumber;

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create the shading command according to standard of print type.
		/// </summary>
		/// <param name="bNumflag">Whether the iNumber value is set</param>
		/// <param name="iNumber">The argment specified by escape sequence of print data</param>
		/// <param name="bThrowException">When there is impossible command specification,
		/// if specifying it with "true" to throw exception and specifying "false", processing without exception(if it excutes)</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateShadingCommand(bool bNumflag, int iNumber, bool bThrowException)
		{
			// Check capability

			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			bool bCap = this.m_objDeviceCapabilityStruct.GetCapShading(iStation);

			// Do not generate commanc if the printer does not support character shading
			if(!bCap)
			{
				return new byte[0];
			}

			return new byte[0];
		}

		/// <summary>
		/// Create Character font Magnification command
		/// </summary>
		/// <param name="iHeight">Vertical magnification</param> 
		/// <param name="iWidth">Horizontal magnification</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception(if it excutes)</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateFontSizeCommand(int iHeight, int iWidth, bool bThrowException)
		{
			int iStation = this.m_objCurrentPrinterSetting.GetStation();

			// Change to default value if boundary value is exceeded 
			if(iHeight < 1 || iHeight > m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStation)
				|| iWidth < 1 || iWidth > m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStation))
			{
				if(iHeight == 0)
				{
					iHeight = 1;
				}
				else if(iHeight > m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStation))
				{
					iHeight = m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStation);
				}
				else
				{
					return new byte[0];
				}

				if(iWidth == 0)
				{
					iWidth = 1;
				}
				else if(iWidth > m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStation))
				{
					iWidth = m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStation);
				}
				else
				{
					return new byte[0];
				}
			}

			// isn't command when  of OCR-B font
			if(m_objCurrentPrinterSetting.GetFontTypeface() != 0 
				&& m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
			{
				// OCR-B allows only normal 1x1 size.
				if(iHeight != 1 || iWidth != 1)
				{
					return new byte[0];
				}
			}

			// Generate command

			ByteArray baCommand = new ByteArray();

			baCommand.Append(this.m_objCommandCreator.GetCommandFontSize(this.m_objCurrentPrinterSetting.GetFontIndex(), this.m_bBold,
				this.m_iUnderLineThickness,
				iHeight, iWidth, iStation));

			// Keep printer setting
			m_aiFontSize[0] = iWidth;
			m_aiFontSize[1] = iHeight;

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create Print character color command
		/// </summary>
		/// <param name="bNumFlag">Whether the iNumber value is set</param>
		/// <param name="iNumber">The argment specified by escape sequence of print data</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception(if it excutes)</param> 
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateRGBColorCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{
			//Not used in page mode
			return new byte[0];
		}

		/// <summary>
		/// Create horizontal position command according to standard of print type.
		/// </summary>
		/// <param name="iPosition">The movement between columns of page mode</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateHorizontalPositionCommand(int iPosition, bool bThrowException)
		{
			// Get print area horizontal length
			int iWidth = 0;
			int iOffset = 0;

			if(m_iDirection == 1
				|| m_iDirection == 3)
			{
				iWidth = m_iPageModePrintAreaWidth;
			}
			else if(m_iDirection == 2
				|| m_iDirection == 4)
			{
				iWidth = m_iPageModePrintAreaHeight;
			}

			if(m_iDensity == 1)
			{
				iWidth *= 2;
			}

			// When centered
			if(m_iAlignment == -2)
			{
				// Centres the measured line. Example: width 576 and cursor 200 give an offset of
				// 188. At double density both values are in half-dots, so the result is halved
				// back to dots.
				iOffset = (iWidth - m_iWidthCursor) / 2;

				if(m_iDensity == 1)
				{
					iOffset = iOffset / 2;
				}

			}
			else if(m_iAlignment == -3)
			{
				// Right alignment leaves one dot of margin, and the offset never goes negative.
				iOffset = iWidth - (m_iWidthCursor + 1);

				if(iOffset < 0)
				{
					iOffset = 0;
				}
				
				if(m_iDensity == 1)
				{
					iOffset = iOffset / 2;
				}
			}
			else if(m_iAlignment == -1)
			{
				iOffset = iPosition;
			}
			else if(iPosition >= 0)
			{
				iOffset = UnitConversion.ConvertMapToDot(iPosition, m_objPrinterCommonProperties.GetMapMode(), m_objDeviceCapabilityStruct.GetPrintDpiX(this.m_iStationIndex));
			}
			

			// The offset is capped at the physical line width in dots.
			if(m_iDensity == 1)
			{
				if(iOffset > iWidth / 2)
				{
					iOffset = iWidth / 2;
				}
			}
			else
			{
				if(iOffset > iWidth)
				{
					iOffset = iWidth;
				}
			}

			ByteArray baCommand = new ByteArray();

			baCommand.Append(this.m_objCommandCreator.GetCommandPosition(0, iOffset));

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create vertival position command according to standard of print type.
		/// </summary>
		/// <param name="iPosition">moving of page mode vertival line</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreateVerticalPositionCommand(int iPosition, bool bThrowException)
		{
			// Get print area vertival length
			int iHeight = 0;
			int iOffset = 0;

			if(m_iDirection == 1
				|| m_iDirection == 3)
			{
				iHeight = m_iPageModePrintAreaHeight;
			}
			else if(m_iDirection == 2
				|| m_iDirection == 4)
			{
				iHeight = m_iPageModePrintAreaWidth;
			}

			iOffset = iPosition;

			// At normal density the position is 0-based, so 1 is subtracted. The result is then
			// kept between 0 and the area height.
			if(m_iDensity == 0)
			{
				iOffset -= 1;
			}

			if(iOffset > iHeight)
			{
				iOffset = iHeight;
			}
			else if(iOffset < 0)
			{
				iOffset = 0;
			}

			ByteArray baCommand = new ByteArray();

			baCommand.Append(this.m_objCommandCreator.GetCommandPosition(1, iOffset));
		
			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create print area command according to standard of print type.
		/// </summary>
		/// <param name="objArea">The print area</param>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreatePrintAreaCommand(Rectangle objArea, bool bThrowException)
		{
			ByteArray baCommand = new ByteArray();

			baCommand.Append(this.m_objCommandCreator.GetCommandPageModePrintArea(objArea));

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Create print direction command according to standard of print type.
		/// </summary>
		/// <param name="bThrowException">When there is impossible command specification, if specifying it with "true" to throw exception and specifying "false", processing without exception</param>
		/// <returns>The generated command</returns>
		protected virtual byte[] CreatePrintDirectionCommand(bool bThrowException)
		{
			// Do not append command if the direction is the same as the previous one
			if(m_iDirection == m_iDirectionOld)
			{
				return new byte[0];
			}

			ByteArray baCommand = new ByteArray();

			baCommand.Append(this.m_objCommandCreator.GetCommandPageModePrintDirection(m_iDirection));

			return baCommand.GetBytes();
		}

		/// <summary>
		/// Undo print data of page mode
		/// </summary>
		protected virtual void UndoPageModeData()
		{
			// Clear data in page mode area
			m_listPageModeData.Clear();

			m_listPageModeData = null;
			// Restores the list, buffer, cursors and line extents saved by SavePageModeData. The
			// statistics are zeroed rather than restored.
			m_listPageModeData = (ArrayList)m_listCopyPageModeData.Clone();
			
			this.m_objBufferData = new ByteArray(this.m_objCopyBufferData.GetBytes());
			this.m_objBufferData.SetCodePage(m_objCopyBufferData.GetCodePage());

			this.m_objPrintStruct.ResetCountData();

			this.m_iFeedValue = this.m_iCopyFeedValue;
			this.m_iPageModeHeight = this.m_iCopyPageModeHeight;
			this.m_iPageModeWidth = this.m_iCopyPageModeWidth;

			this.m_iWidthCursor = this.m_iCopyWidthCursor;
			this.m_iWidthCharCursor = this.m_iCopyCursorPosition;
			this.m_iHeightCursor = this.m_iCopyHeightCursor;

			this.m_iUnderLineDots = this.m_iCopyUnderLineDots;
			this.m_iMaxCharHeightDots = this.m_iCopyMaxCharHeightDots;
			this.m_iAboveBaseLineDots = m_iCopyAboveBaseLineDots;

			// Clearing the snapshot after restoring means an undo can be applied only once.
			FlushSavedPageModeData();
		}
		
		/// <summary>
		/// Add byte data of command buffer to data list
		/// </summary>
		protected virtual void AddDataBufferToList()
		{
			this.m_listPageModeData.Add(this.m_objBufferData);
			this.m_objBufferData = new ByteArray();
			this.m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(this.m_objCurrentPrinterSetting.GetCharacterSet()));
		}

		/// <summary>
		/// Each append starts at the top-left of the logical area, with the baseline at the device
		/// default for the page station.
		/// </summary>
		protected virtual void InitializePositionSetting()
		{
			m_iWidthCursor = 0;
			m_iHeightCursor = 0;

			m_iCurrentBaseLine = m_objDeviceCapabilityStruct.GetBaseLineDots(this.m_iStationIndex);
		}

		/// <summary>
		/// Line extents restart from the current setting's above-baseline height, with nothing
		/// below it and no feed yet.
		/// </summary>
		protected virtual void InitializeLineSetting()
		{
			m_iAboveBaseLineDots = m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
			m_iBelowBaseLineDots = 0;

			m_iFeedValue = 0;
		}
	}
}
