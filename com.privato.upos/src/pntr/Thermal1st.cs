/*
 * Configures a printer service that has a receipt station only. It creates each station's command
 * setter from class names in the device-information file, then fills the UnifiedPOS properties and
 * the device capability struct for the receipt, and marks the journal and slip absent. A station
 * counts as present only when a command setter was created for it, so both receipt initializers
 * return early without one. The ICS type sets the character set properties twice: first from the
 * file's two-byte setting during initialization, then from the device's own report in
 * UpdateProperties.
 */
using System;
using System.Drawing;

using Microsoft.PointOfService;

using com.privato.uposcommon;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;

//
//  Thermal1st.cs - POSPrinter class
//
namespace com.privato.upos.pntr
{
	/// <summary>
	/// POS printer service of a thermal receipt printer: the command classes that the
	/// device-information file names for each station, the properties of a receipt station
	/// (80 or 58 mm paper, fonts A and B, 180 dpi) and the character sets of its ICS.
	/// </summary>
	public class Thermal1st : CommonPrinterService
	{
		/// <summary>Rotations a receipt prints bar codes and bitmaps with.</summary>
		private static readonly int[] RECEIPT_ROTATION_LIST = new int[] {
			BasePOSKeywords.PTR_RP_NORMAL, BasePOSKeywords.PTR_RP_RIGHT90,
			BasePOSKeywords.PTR_RP_LEFT90, BasePOSKeywords.PTR_RP_ROTATE180 };

		//
		//  constructor
		//
		public Thermal1st() : base()
		{
			CommonProperties.ServiceObjectDescription = "Thermal Printer Service Driver";
			CommonProperties.DeviceDescription = "Thermal Printer";
			CommonProperties.DeviceName = "Thermal";
		}

		//
		//  Command classes of each station, by the device-information file
		//
		protected override void CreateCommandInstance()
		{
			m_objCapStruct = new DeviceCapabilityStruct();
			// One set of command classes for every station: it serves the receipt.
			if (m_strXmlCmdSetClass != null)
			{
				// A single class set from the file goes into the receipt's slot and replaces any
				// receipt names already there; the other slots keep their values.
				m_astrXmlCmdSetClass[BaseStationSetting.RECEIPT] = m_strXmlCmdSetClass;
				m_astrXmlNormalClass[BaseStationSetting.RECEIPT] = m_strXmlNormalClass;
				m_astrXmlTransClass[BaseStationSetting.RECEIPT] = m_strXmlTransClass;
				m_astrXmlRotateClass[BaseStationSetting.RECEIPT] = m_strXmlRotateClass;
				m_astrXmlPageModeClass[BaseStationSetting.RECEIPT] = m_strXmlPageModeClass;
				m_astrXmlCmdSetClassAssem[BaseStationSetting.RECEIPT] = m_strXmlCmdSetClassAssem;
				m_astrXmlNormalClassAssem[BaseStationSetting.RECEIPT] = m_strXmlNormalClassAssem;
				m_astrXmlTransClassAssem[BaseStationSetting.RECEIPT] = m_strXmlTransClassAssem;
				m_astrXmlRotateClassAssem[BaseStationSetting.RECEIPT] = m_strXmlRotateClassAssem;
				m_astrXmlPageModeClassAssem[BaseStationSetting.RECEIPT] = m_strXmlPageModeClassAssem;
			}
			for(int i = 0; i < m_aobjCommandSetter.Length; i++)
			{
				// Each setter is cleared first, so a station whose class name is null or empty
				// ends with a null setter and is treated as absent later.
				m_aobjCommandSetter[i] = null;
				if (m_astrXmlCmdSetClass[i] == null || m_astrXmlCmdSetClass[i].Length == 0)
				{
					continue;
				}
				try
				{
					// The created object must be both a BaseCommandSetter and a
					// BaseCommandCreator; any failure, a cast failure included, becomes a
					// PosControlException with ErrorCode.NoService.
					m_aobjCommandSetter[i] = (BaseCommandSetter)CreateInstance(m_astrXmlCmdSetClass[i], m_astrXmlCmdSetClassAssem[i]);
					((BaseCommandCreator)m_aobjCommandSetter[i]).SetDeviceCapability(m_objCapStruct);
				}
				catch(Exception e)
				{
					throw new PosControlException("Could not create an instance.", ErrorCode.NoService, e);
				}
				// A station setting is created only for a station that has a setter, and an
				// existing one is kept.
				if (m_aobjStationSetting[i] == null)
				{
					m_aobjStationSetting[i] = new CommonStationSetting();
				}
			}
		}

		//
		//  Image commands of each station that prints bitmaps: raster images, the download
		//  graphics and, with UsedNVRAM, the NV graphics.
		//
		protected override void CreateImageCommandStruct()
		{
			if (m_objImageCommandControl == null)
			{
				m_objImageCommandControl = new ImageCommandControl();
			}
			// Only the first two station indices are visited, and only those where GetCapBitmap is
			// true get image commands.
			for(int i = 0; i < 2; i++)
			{
				if (!GetCapBitmap(i))
				{
					continue;
				}
				// With UsedNVRAM there are three command types, with the NV one first; otherwise
				// there are two. This order is kept in the array passed on.
				int[] aiTypes = m_bXmlUsedNVRAM
					? new int[] { ImageConst.IMG_CMD_NV_DL_GRAPH_RST, ImageConst.IMG_CMD_DL_GRAPH_RST, ImageConst.IMG_CMD_RST }
					: new int[] { ImageConst.IMG_CMD_DL_GRAPH_RST, ImageConst.IMG_CMD_RST };
				ImageCommandStruct[] aobjCommands = new ImageCommandStruct[aiTypes.Length];
				for(int j = 0; j < aiTypes.Length; j++)
				{
					aobjCommands[j] = new ImageCommandStruct();
					aobjCommands[j].SetCommandType(aiTypes[j]);
					aobjCommands[j].SetWidthScale(1);
					aobjCommands[j].SetHeightScale(1);
					// The height limit and feed step come from m_objCapStruct. There,
					// InitializeRecUsingCommand stores 1662 dots (831 with two colors) and a
					// minimum line spacing of 1 for the receipt.
					aobjCommands[j].SetMaxCommandHeight(m_objCapStruct.GetMaxPageHeight(i));
					aobjCommands[j].SetLineFeedDots(m_objCapStruct.GetLineSpacingMin(i));
				}
				m_objImageCommandControl.SetStationIndex(i);
				m_objImageCommandControl.SetImageCommandInfo(aobjCommands);
			}
		}

		//
		//  Bar codes of the receipt
		//
		protected override void SetBarCodeList()
		{
			int iStationIndex = BaseStationSetting.RECEIPT;
			// Ten symbology codes, registered for the receipt only.
			foreach(int iSymbology in new int[] { 101, 102, 103, 104, 106, 107, 108, 109, 110, 201 })
			{
				AddBarCodeList(iStationIndex, iSymbology);
			}
		}

		//
		//  Properties of the printer as a whole
		//
		protected override void InitializeCommonProperties()
		{
			PrinterCommonProperties prop = m_objProperties;
			// A port power status of 2 gives Advanced and 1 gives Standard; any other value gives
			// None. The chosen value is also stored as an int in m_objProperties.
			switch(m_objPort.GetCapPowerStatus())
			{
				case 2:
					CommonProperties.CapPowerReporting = PowerReporting.Advanced;
					break;
				case 1:
					CommonProperties.CapPowerReporting = PowerReporting.Standard;
					break;
				default:
					CommonProperties.CapPowerReporting = PowerReporting.None;
					break;
			}
			prop.SetCapPowerReporting((int)CommonProperties.CapPowerReporting);
			// SetCharacterSetProperties at the end of this method sets CapCharacterSet,
			// CharacterSet and the list again, from the two-byte setting.
			prop.SetCapCharacterSet(998);
			prop.SetCapConcurrentJrnRec(false);
			prop.SetCapConcurrentJrnSlp(false);
			prop.SetCapConcurrentRecSlp(false);
			prop.SetCapConcurrentPageMode(false);
			prop.SetCapCoverSensor(true);
			prop.SetCapMapCharacterSet(false);
			prop.SetCapTransaction(true);
			prop.SetState((int)ControlState.Idle);
			prop.SetAsyncMode(false);
			prop.SetCartridgeNotify(0);
			prop.SetCharacterSet(437);
			prop.SetCharacterSetList(new int[] { 255, 437, 850, 852, 858, 860, 863, 865, 866, 999, 1252 });
			prop.SetCoverOpen(false);
			prop.SetErrorLevel(1);
			prop.SetErrorStation(0);
			prop.SetErrorString("");
			prop.SetFlagWhenIdle(false);
			prop.SetFontTypefaceList(new string[] { "" });
			prop.SetMapCharacterSet(false);
			prop.SetMapMode((int)MapMode.Dots);
			prop.SetRotateSpecial(BasePOSKeywords.PTR_RP_NORMAL);
			prop.SetPageModeStation(0);

			int iKanjiType;
			// Maps the file's two-byte setting to the ICS type that SetCharacterSetProperties
			// takes: 1 gives 2, 2 gives 8, 3 gives 4, and anything else gives 1. A setting of 3
			// therefore ends with character set 950.
			switch(m_iXmlTwoByteCharacter)
			{
				case 1:
					iKanjiType = 2;
					break;
				case 2:
					iKanjiType = 8;
					break;
				case 3:
					iKanjiType = 4;
					break;
				default:
					iKanjiType = 1;
					break;
			}
			SetCharacterSetProperties(iKanjiType);
		}

		//
		//  The journal: this printer has none
		//
		protected override void InitializeJournalProperties()
		{
			InitializeAbsentStation(BaseStationSetting.JOURNAL);
		}

		//
		//  The receipt
		//
		protected override void InitializeReceiptProperties()
		{
			int iStationIndex = BaseStationSetting.RECEIPT;
			// Without a command setter the receipt is reported absent, like the journal and slip.
			if (m_aobjCommandSetter[iStationIndex] == null)
			{
				InitializeAbsentStation(iStationIndex);
				return;
			}
			PrinterCommonProperties prop = m_objProperties;
			prop.SetCapStnPresent(true, iStationIndex);
			prop.SetCapStn2Color(m_bXmlTwoColor, iStationIndex);
			prop.SetCapStnColor(m_bXmlTwoColor ? 3 : 1, iStationIndex);
			prop.SetCapStnBarCode(true, iStationIndex);
			prop.SetCapStnBitmap(true, iStationIndex);
			prop.SetCapStnBold(true, iStationIndex);
			prop.SetCapStnDhigh(true, iStationIndex);
			prop.SetCapStnDwide(true, iStationIndex);
			prop.SetCapStnDwideDhigh(true, iStationIndex);
			prop.SetCapStnEmptySensor(true, iStationIndex);
			prop.SetCapStnItalic(false, iStationIndex);
			prop.SetCapStnLeft90(true, iStationIndex);
			prop.SetCapStnRight90(true, iStationIndex);
			prop.SetCapStnRotate180(true, iStationIndex);
			prop.SetCapStnNearEndSensor(true, iStationIndex);
			prop.SetCapStnPageMode(true, iStationIndex);
			prop.SetCapStnPageModeBarCode(true, iStationIndex);
			prop.SetCapStnUnderline(true, iStationIndex);
			prop.SetCapStnCartridgeSensor(0, iStationIndex);
			prop.SetCapRecPapercut(true);
			prop.SetCapRecStamp(false);
			prop.SetCapRecMarkFeed(0);
			// Each list gets its own copy of the static array, so the two properties share no
			// array with each other or with the static list.
			prop.SetStnBarCodeRotationList((int[])RECEIPT_ROTATION_LIST.Clone(), iStationIndex);
			prop.SetStnBitmapRotationList((int[])RECEIPT_ROTATION_LIST.Clone(), iStationIndex);
			prop.SetStnCartridgeState(0, iStationIndex);
			prop.SetStnCurrentCartridge(0, iStationIndex);
			prop.SetStnEmpty(false, iStationIndex);
			prop.SetStnNearEnd(false, iStationIndex);
			prop.SetStnLetterQuality(false, iStationIndex);
			prop.SetStnLineHeight(24, iStationIndex);
			// A line spacing of zero or less in the file falls back to 30 dots.
			prop.SetStnLineSpacing(m_iXmlRecLineSpacing > 0 ? m_iXmlRecLineSpacing : 30, iStationIndex);
			// Paper size 58 gives the narrow layout; every other value gives the wide one. Each
			// line-chars pair fills the same width with font A (12 dots) or font B (9 dots): 30×12
			// = 40×9 = 360, and 42×12 = 56×9 = 504 of the 512 dots.
			if (m_iXmlRecPaperSize == 58)
			{
				prop.SetStnLineChars(30, iStationIndex);
				prop.SetStnLineCharsList(new int[] { 30, 40 }, iStationIndex);
				prop.SetStnLineWidth(360, iStationIndex);
				prop.SetPageModeArea(new Size(360, 831), iStationIndex);
			}
			else
			{
				prop.SetStnLineChars(42, iStationIndex);
				prop.SetStnLineCharsList(new int[] { 42, 56 }, iStationIndex);
				prop.SetStnLineWidth(512, iStationIndex);
				prop.SetPageModeArea(new Size(512, 831), iStationIndex);
			}
			// The print area starts at the origin and covers the whole page mode area set just
			// above.
			prop.SetPageModePrintArea(new Rectangle(new Point(0, 0), prop.GetPageModeArea(iStationIndex)), iStationIndex);
			prop.SetPageModeDescriptor(0, iStationIndex);
			prop.SetPageModeHorizontalPosition(0, iStationIndex);
			prop.SetPageModeVerticalPosition(0, iStationIndex);
			prop.SetPageModePrintDirection(1, iStationIndex);
			// CreateCommandInstance creates the receipt's station setting along with its setter,
			// and here that setting takes the line spacing and height just stored in the
			// properties.
			m_aobjStationSetting[iStationIndex].SetLineSpacing(prop.GetStnLineSpacing(iStationIndex));
			m_aobjStationSetting[iStationIndex].SetLineHeight(prop.GetStnLineHeight(iStationIndex));
		}

		//
		//  The slip: this printer has none
		//
		protected override void InitializeSlipProperties()
		{
			InitializeAbsentStation(BaseStationSetting.SLIP);
		}

		//
		//  Commands of the device's own
		//
		protected override void InitializeUsingCommand()
		{
			InitializeRecUsingCommand();
		}

		//
		//  Capability of the receipt station: 180 dpi, font A 12x24 and font B 9x17
		//
		protected virtual void InitializeRecUsingCommand()
		{
			int iStationIndex = BaseStationSetting.RECEIPT;
			// Without a receipt setter, no capability is stored for it.
			if (m_aobjCommandSetter[iStationIndex] == null)
			{
				return;
			}
			m_objCapStruct.SetStationPresent(true, iStationIndex);
			m_objCapStruct.SetPrintDpiX(180, iStationIndex);
			m_objCapStruct.SetPrintDpiY(180, iStationIndex);
			m_objCapStruct.SetDefaultCharHeight(24, iStationIndex);
			m_objCapStruct.SetDefaultCharWidth(12, iStationIndex);
			m_objCapStruct.SetBaseLineDots(21, iStationIndex);
			m_objCapStruct.SetCapAlignment(true, iStationIndex);
			m_objCapStruct.SetCapLeftMargin(true, iStationIndex);
			m_objCapStruct.SetCapReverseVideo(true, iStationIndex);
			m_objCapStruct.SetCapShading(false, iStationIndex);
			m_objCapStruct.SetCutterType(32, iStationIndex);
			m_objCapStruct.SetDistanceHeadToCutter(89, iStationIndex);
			m_objCapStruct.SetHeadType(3, iStationIndex);
			m_objCapStruct.SetKanjiFontNumber(0, iStationIndex);
			m_objCapStruct.SetLineSpacingMax(255, iStationIndex);
			m_objCapStruct.SetLineSpacingMin(1, iStationIndex);
			m_objCapStruct.SetMaxTimesFontHeight(8, iStationIndex);
			m_objCapStruct.SetMaxTimesFontWidth(8, iStationIndex);
			// With two colors the page height limit is halved: 831 dots instead of 1662.
			m_objCapStruct.SetMaxPageHeight(m_bXmlTwoColor ? 831 : 1662, iStationIndex);
			m_objCapStruct.SetUnderLineThicknessMax(2, iStationIndex);
			m_objCapStruct.SetTwoByteCharacter(m_iXmlTwoByteCharacter);

			CharacterInformationStruct objFontA = new CharacterInformationStruct();
			objFontA.SetFontType(0);
			objFontA.SetWidth(12);
			objFontA.SetHeight(24);
			objFontA.SetKanjiWidth(24);
			objFontA.SetKanjiHeight(24);
			// Font B is a copy of font A, so it keeps the 24×24 kanji size and changes only its
			// type, width and height.
			CharacterInformationStruct objFontB = (CharacterInformationStruct)objFontA.Clone();
			objFontB.SetFontType(1);
			objFontB.SetWidth(9);
			objFontB.SetHeight(17);
			m_objCapStruct.SetFontInfo(objFontA, 0, iStationIndex);
			m_objCapStruct.SetFontInfo(objFontB, 1, iStationIndex);
			// These updates run last, after every capability above has been stored.
			UpdateRecLinesToPaperCut();
			UpdateSidewaysMaxChars(iStationIndex);
			UpdateSidewaysMaxLines(iStationIndex);
		}

		//
		//  Properties after the device told its ICS
		//
		protected override void UpdateProperties()
		{
			// Device setting 2 is taken as the ICS type. SetCharacterSetProperties writes the
			// character set into m_objPrinterSetting before the clone, so m_objDeviceSetting
			// starts with that set and with the receipt as its station.
			SetCharacterSetProperties((int)m_objPrinterInit.GetDeviceSetting(2));
			m_objPrinterSetting.SetStation(BaseStationSetting.RECEIPT);
			m_objDeviceSetting = (BasePrinterSetting)m_objPrinterSetting.Clone();
			m_objDeviceSetting.UpdateProperties(null);
		}

		//
		//  Commands after the device told what it is: the ones set in Open stay
		//
		protected override void UpdateUsingCommand()
		{
		}

		//
		//  Character sets of the ICS (1 ANK, 2 Japanese, 4 Traditional Chinese, 8/16 Simplified Chinese)
		//
		protected virtual void SetCharacterSetProperties(int iKanjiType)
		{
			// Type 2 gives 932, 4 gives 950, and 8 or 16 give 936; any other type keeps 437 and
			// the base list.
			int iCharacterSet = 437;
			int[] aiList = new int[] { 255, 437, 850, 852, 858, 860, 863, 865, 866, 999, 1252 };
			switch(iKanjiType)
			{
				case 2:
					iCharacterSet = 932;
					break;
				case 4:
					iCharacterSet = 950;
					break;
				case 8:
				case 16:
					iCharacterSet = 936;
					break;
			}
			// The ICS set is appended and the list sorted, so 932 lands between 866 and 999 and
			// the list grows from 11 to 12 entries. CapCharacterSet then becomes 11 instead of
			// 998.
			if (iCharacterSet != 437)
			{
				int[] aiKanji = new int[aiList.Length + 1];
				aiList.CopyTo(aiKanji, 0);
				aiKanji[aiList.Length] = iCharacterSet;
				Array.Sort(aiKanji);
				aiList = aiKanji;
			}
			m_objProperties.SetCharacterSetList(aiList);
			m_objProperties.SetCharacterSet(iCharacterSet);
			m_objProperties.SetCapCharacterSet(iCharacterSet == 437 ? 998 : 11);
			m_objPrinterSetting.SetCharacterSet(iCharacterSet);
		}

		//
		//  A station the printer has not
		//
		protected virtual void InitializeAbsentStation(int iStationIndex)
		{
			// The lists are set to empty arrays rather than left null.
			m_objProperties.SetCapStnPresent(false, iStationIndex);
			m_objProperties.SetStnLineCharsList(new int[0], iStationIndex);
			m_objProperties.SetStnBarCodeRotationList(new int[0], iStationIndex);
			m_objProperties.SetStnBitmapRotationList(new int[0], iStationIndex);
		}
	}
}
