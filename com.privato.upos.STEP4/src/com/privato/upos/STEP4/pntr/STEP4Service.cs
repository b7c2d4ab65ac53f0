/*
 * Configures and drives a receipt thermal printer service object on top of its base class. It
 * fills capability, property and command tables, picks character-set lists from the printer's
 * reported kanji type, and sizes lines from device memory-switch values. Initialization reads the
 * extension-font XML strings in InitializeSettingExtentionFont, which
 * InitializeCommonPropertiesByExtentionFont later hands to the extension-font helper.
 * InitializeUsingCommand then loads the Unicode module and calls InitializeRecUsingCommand to set
 * the capabilities and command strings, and status changes re-run UpdateProperties, which takes an
 * extension-font path when the helper reports a replaced font. Print, validate, logo, barcode and
 * DirectIO calls run under one instance lock, and the device-info file name built from the
 * physical name and kanji type is handed to every Unicode-aware helper it creates.
 */
using System;
using System.Drawing;
using Microsoft.PointOfService;
using com.privato.upos;
using com.privato.upos.pntr;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.state;
using com.privato.upos.stat;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
namespace com.privato.upos.STEP4.pntr
{
	/// <summary>
	/// 製品固有機能（ＳＴ－ＥＰ４）サービスオブジェクト クラスです。<br/>
	/// </summary>
	[Microsoft.PointOfService.ServiceObjectAttribute(DeviceType.PosPrinter, "ST-EP4", "Thermal ST-EP4", 1, 11)]
	public class STEP4Service:Thermal1stIII
	{
		/// <summary>
		/// <para>製品固有機能サービスオブジェクトのプロパティの設定を行います。</para>
		/// <para>ICS（IBM Character Set）の値をもとに、サービスオブジェクトのプロパティを設定します。</para>
		/// </summary>
		/// <param name="iKanjiType">漢字タイプ</param>
		protected override void SetCharacterSetProperties(int iKanjiType)
		{
			// Maps the kanji type to a code-page list. Types 2, 4 and 16 each add one extra code
			// page to the shared base list and record it as the kanji code page, and type 16 also
			// sets bit 16 of m_iSupportFunction. Type 1 sets the base list without touching the
			// kanji code page. Type 3, or any value without a case, keeps the current list.
			int iUseKanjiCode = 437;
			PrinterCommonProperties prop = this.m_objProperties;
			switch (iKanjiType)
			{
				case 1:
					iUseKanjiCode = 437;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					break;
				case 2:
					iUseKanjiCode = 932;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,932,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					m_objCapStruct.SetKanjiCodePage(iUseKanjiCode);
					break;
				case 4:
					iUseKanjiCode = 950;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,950,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					m_objCapStruct.SetKanjiCodePage(iUseKanjiCode);
					break;
				case 16:
					iUseKanjiCode = 936;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,936,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					m_iSupportFunction |= 16;
					m_objCapStruct.SetKanjiCodePage(iUseKanjiCode);
					break;
				case 3:
					break;
			}
			// A configured XML default (anything but -1) is applied directly, with no lookup in
			// the list just set; the extension-font variant below applies it only when it is
			// listed.
			if (m_iXmlDefaultCodePage != -1)
			{
				prop.SetCharacterSet(m_iXmlDefaultCodePage);
			}
		}

		/// <summary>
		/// SetCharacterSetProperties を拡張フォント用に複製
		/// ExCodePageで指定した文字をリストに追加する。
		/// </summary>
		/// <param name="iKanjiType">漢字タイプ</param>
		protected virtual void SetCharacterSetPropertiesByExtentionFont(int iKanjiType)
		{
			// Follows the same kanji-type mapping as SetCharacterSetProperties, but in every
			// listed case both the capability and the current character set become 997, and the
			// extension-font helper may narrow the list afterwards.
			int iUseKanjiCode = 997;
			com.privato.upos.pntr.prop.PrinterCommonProperties prop = m_objProperties;
	
			// Setting the capability before the switch means kanji type 3, or any value without a
			// case, still ends with capability 997 while the current set and the list stay as they
			// were.
			prop.SetCapCharacterSet(997);
			switch (iKanjiType)
			{
				case 1:
					iUseKanjiCode = 997;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					prop.SetCharacterSet(997);
					prop.SetCapCharacterSet(997);
					break;
				case 2:
					iUseKanjiCode = 932;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,932,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					prop.SetCharacterSet(997);
					prop.SetCapCharacterSet(997);
					m_objCapStruct.SetKanjiCodePage(iUseKanjiCode);
					break;
				case 4:
					iUseKanjiCode = 950;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,950,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					prop.SetCharacterSet(997);
					prop.SetCapCharacterSet(997);
					m_objCapStruct.SetKanjiCodePage(iUseKanjiCode);
					break;
				case 16:
					iUseKanjiCode = 936;
					prop.SetCharacterSetList(new int[]{120,121,126,130,131,150,151,152,153,154,155,437,720,737,775,850,851,852,853,855,857,858,860,861,862,863,864,865,866,869,936,997,998,999,1098,1125,1250,1251,1252,1253,1254,1255,1256,1257,1258});
					prop.SetCharacterSet(997);
					prop.SetCapCharacterSet(997);
					m_objCapStruct.SetKanjiCodePage(iUseKanjiCode);
					m_iSupportFunction |= 16;
					break;
				case 3:
					break;
            
			}

			// When the helper reports an extended code page or a flexible font on station 0, it
			// receives the assembled list and returns its printable subset, which replaces the
			// list; codeset then holds that subset for the default check below.
			int[] codeset = prop.GetCharacterSetList();
			if(m_objExFontHelper.IsExtendCodepageAvailable()
				|| m_objExFontHelper.IsFlexibleFontAvailableExtended(0)
				|| m_objExFontHelper.IsFlexibleFontAvailableReplaced(0))
			{
				this.m_objExFontHelper.SetCharacterSetList(codeset);
				codeset=this.m_objExFontHelper.GetPrintableCharacterSet();
				prop.SetCharacterSetList(codeset);
			}

			// The XML default is applied only when it appears in the final list. For example, with
			// no helper filtering, a default of 1252 is set for a type-1 list, but a default of
			// 932 is ignored for a type-1 list and the current set stays 997.
			if(m_iXmlDefaultCodePage != -1)
			{		
				for(int i=0; i<codeset.Length; i++)
				{
					if(codeset[i] == this.m_iXmlDefaultCodePage) 
					{
						prop.SetCharacterSet(m_iXmlDefaultCodePage);
						break;
					}
				}
			}


		}

		/// <summary>
		/// 拡張フォントの有無を考慮したファイル名を返す。
		/// </summary>
		/// <returns>デバイス情報ファイル名</returns>
		protected virtual String GetDeviceInfoFileName()
		{
			// Once the printer init object exists, the kanji type comes from device setting 2.
			// Before that it is derived from the XML two-byte value: 1 gives 2, 2 gives 8, 3 gives
			// 4, 4 gives 16, and anything else gives 1.
			int ics = 1;
			if(m_objPrinterInit != null){
				ics = (int)m_objPrinterInit.GetDeviceSetting(2);
			}else{
				switch (m_iXmlTwoByteCharacter)
				{
					case 1:
						ics = 2;
						break;
					case 2:
						ics = 8;
						break;
					case 3:
						ics = 4;
						break;
					case 4:
						ics = 16;
						break;
					default:
						ics = 1;
						break;
				}
				
			}
            
			// The result is the physical name plus a suffix plus .txt. For example, name P with
			// type 2 gives P_jpn.txt and type 16 gives P_sc.txt; values without a case, 8 among
			// them, give P_ank.txt.
			string retVal= this.m_strPhysicalDeviceName;
			switch (ics)
			{
				case 1:
					retVal += "_ank";
					break;
				case 2:
					retVal += "_jpn";
					break;
				case 4:
					retVal += "_tc";
					break;
				case 16:
					retVal += "_sc";
					break;
				default:
					retVal += "_ank";
					break;
			}
            
			retVal += ".txt";
			return retVal;
		}


		/// <summary>
		/// Replaces the property, printer-setting and station-0 setting objects after the base
		/// constructor, so later initialization works on these types. Only station 0 gets a setting
		/// here; InitializeCommonProperties creates both station slots again.
		/// </summary>
		public STEP4Service()
			: base()
		{
			this.m_objProperties = new com.privato.upos.pntr.prop.PrinterCommonProperties();
			this.m_objPrinterSetting = new com.privato.upos.pntr.prop.UnicodePrinterSetting(0);
			this.m_aobjStationSetting[0] = new com.privato.upos.pntr.prop.CommonStationSetting();
			CommonProperties.DeviceDescription = "Thermal ST-EP4 Printer";
			CommonProperties.DeviceName = "ST-EP4";

			m_objServiceHelper.m_iDevelopmentStart = 2011;
		}
		/// <summary>
		/// ステータスの変化を検知した際に、各プロパティへ反映します。
		/// </summary>
		protected override void DeviceStatusUpdate()
		{
			// The base status handling runs first so that UpdateProperties reads the freshly
			// updated device settings.
			base.DeviceStatusUpdate();
			UpdateProperties();
		}
		/// <summary>
		/// コンストラクタで必要なオブジェクトを生成した後に、製品固有に必要なフィールドへのデータの格納をします。
		/// </summary>
		protected override void InitializeServiceSetting()
		{
			// The flag is raised before the base setup, and the three bytes are appended to the
			// initialize command only if the flag is still true when the base returns. A null
			// command starts a new byte array rather than failing.
			m_bXMLDefalutICSMatchingUnicodeModule = true;
			base.InitializeServiceSetting();
			if (m_bXMLDefalutICSMatchingUnicodeModule == true)
			{
				ByteArray ba = null;
				if (m_abyInitializeCommand == null)
				{
					ba = new ByteArray();
				}
				else
				{
					ba = new ByteArray(m_abyInitializeCommand);
				}
				ba.Append(0x1b);
				ba.Append(0x52);
				ba.Append(0x00);
				m_abyInitializeCommand = ba.GetBytes();
			}
            
			m_bSupportBuzzer = true;
			// The extension-font XML strings are read at the end of service setup;
			// InitializeCommonPropertiesByExtentionFont passes these fields to the helper.
			InitializeSettingExtentionFont();
		}

		/// <summary>
		/// 拡張フォント用XMLの値を取得
		/// </summary>
		protected internal virtual void InitializeSettingExtentionFont()
		{
			// Each XML key is read in its own try block, so a missing or unreadable key leaves
			// only that field at its previous value and the remaining keys are still read.
			try
			{
				//拡張文字
				m_strXMLExFontCodePage = this.m_objEntry.GetStringValue("ExCodePage");
			}
			catch (System.Exception )
			{
			}
			try
			{
				m_strXMLExFontBaseLine = this.m_objEntry.GetStringValue("ExFontBaseLine");
			}
			catch (System.Exception )
			{
			}
			try
			{
				m_strXMLExFontCount = this.m_objEntry.GetStringValue("ExFontCount");
			}
			catch (System.Exception )
			{
			}
			try
			{
				m_strXMLExFontHeight = this.m_objEntry.GetStringValue("ExFontHeight");
			}
			catch (System.Exception )
			{
			}
			try
			{
				m_strXMLExFontWidht = this.m_objEntry.GetStringValue("ExFontWidth");
			}
			catch (System.Exception )
			{
			}
			try
			{
				m_strXMLExFontLineFeed = this.m_objEntry.GetStringValue("ExLineFeed");
			}
			catch (System.Exception )
			{
			}
			try
			{
				m_strXMLExFontRegistered = this.m_objEntry.GetStringValue("ExRegistered");
			}
			catch (System.Exception )
			{
			}    
			try
			{
				m_strXMLExFontStation = this.m_objEntry.GetStringValue("ExStation");
			}
			catch (System.Exception )
			{
			}
		}

		/// <summary>
		/// ステータス情報に合わせて制約を変更し、プロパティへ製品固有情報を反映させる。
		/// </summary>
		protected override void UpdateProperties()
		{
			// A replaced flexible font on station 0 routes the whole update through
			// UpdatePropertiesByExtentionFont, which sizes lines from the extension font instead
			// of the fixed 30/40 and 42/56 tables used below.
			if (m_objExFontHelper.IsFlexibleFontAvailableReplaced(0)) {
				UpdatePropertiesByExtentionFont();

			} else 			{
                
				PrinterCommonProperties prop = this.m_objProperties;
				int iStationIndex = 0;

				// Device setting 2 supplies the kanji type that selects the code-page list.
				int iKanjiType = (int)m_objPrinterInit.GetDeviceSetting(2);
				if (m_objExFontHelper.IsFlexibleFontAvailableReplaced(0)
					|| m_objExFontHelper.IsExtendCodepageAvailable())
				{
					this.SetCharacterSetPropertiesByExtentionFont(iKanjiType);
				}
				else
				{
					this.SetCharacterSetProperties(iKanjiType);
				}
                
				// Device setting 3 is the source of the paper-width value used below, and device
				// setting 1 supplies the flag bits tested next.
				int iMemorySwitch1 = (int)m_objPrinterInit.GetDeviceSetting(3);
				int iMemorySwitch0 = (int)m_objPrinterInit.GetDeviceSetting(1);

				int iMaxPageHeight = 1662;
				int MaxReceiptLineWidth = 512;
				// With bit value 2 set in device setting 1, two-colour capability is reported, the
				// colour capability becomes 3 instead of 1, and the page height halves from 1662
				// to 831.
				if ((iMemorySwitch0 & 2) == 2)
				{
					iMaxPageHeight = 831;
					prop.SetCapStn2Color(true, iStationIndex);
					prop.SetCapStnColor(3, iStationIndex);
				}
				else
				{
					prop.SetCapStn2Color(false, iStationIndex);
					prop.SetCapStnColor(1, iStationIndex);
					iMaxPageHeight = 1662;
				}
				m_objCapStruct.SetMaxPageHeight(iMaxPageHeight, iStationIndex);

				// Update Receipt line width
				int paperWidth = (iMemorySwitch1 & 0xFFFF) / 100;
				// paperWidth is the low 16 bits divided by 100. For example, 5800 gives 58 and
				// selects line width 360, 30 or 40 chars and 12 sideways lines; any other result,
				// such as 8000 giving 80, uses width 512, 42 or 56 chars and 17 sideways lines.
				switch (paperWidth)
				{
					case 58:
						// Font index 1 is the 9-wide font from InitializeRecUsingCommand, so 360/9
						// gives 40 chars, while font 0 is 12 wide and 360/12 gives 30; on the 512
						// line this becomes 56 and 42.
						if (m_aobjStationSetting[iStationIndex].GetFontIndex() == 1)
						{
							prop.SetStnLineChars(40, iStationIndex);
						}
						else
						{
							prop.SetStnLineChars(30, iStationIndex);
						}
						prop.SetStnLineCharsList(new int[] {30,40}, iStationIndex);
						prop.SetStnLineWidth(360, iStationIndex);
						prop.SetStnSidewaysMaxLines(12, iStationIndex);
						MaxReceiptLineWidth = 360;
						break;
					default:
						if (m_aobjStationSetting[iStationIndex].GetFontIndex() == 1)
						{
							prop.SetStnLineChars(56, iStationIndex);
						}
						else
						{
							prop.SetStnLineChars(42, iStationIndex);
						}
						prop.SetStnLineCharsList(new int[] {42,56}, iStationIndex);
						prop.SetStnLineWidth(512, iStationIndex);
						prop.SetStnSidewaysMaxLines(17, iStationIndex);
						MaxReceiptLineWidth = 512;
						break;
				}

				// The page-mode area pairs the chosen line width with the page height from the
				// colour bit, for example 512 by 1662 or 360 by 831, before the sideways limits
				// are recomputed from it.
				prop.SetPageModeArea(new System.Drawing.Size(MaxReceiptLineWidth, iMaxPageHeight),iStationIndex);
				this.UpdateSidewaysMaxLines(iStationIndex);
				this.UpdateSidewaysMaxChars(iStationIndex);

				// A fresh printer setting is prepared and cloned into m_objDeviceSetting, which
				// NotifyInitComplete re-applies after a printer reset.
				long iIdentifier = 1280L;
				this.m_objPrinterSetting.SetIndependentProperties(iIdentifier);
				this.m_objPrinterSetting.SetBuffer(false);
				this.m_objPrinterSetting.SetFontTypeface(0);
				this.m_objPrinterSetting.SetFontTypefaceName("");
				this.m_objPrinterSetting.SetIncludeEscSequence(0);
				this.m_objPrinterSetting.SetStation(iStationIndex);
				this.m_objDeviceSetting = (BasePrinterSetting)m_objPrinterSetting.Clone();
				this.m_objDeviceSetting.UpdateProperties(null);

				// Any exception from SetLineChars is swallowed, so a line count rejected by its
				// checks does not abort the property update.
				try
				{
					this.SetLineChars(0, prop.GetStnLineChars(iStationIndex));
				}
				catch (System.Exception)
				{
				}
				// The lines-to-paper-cut value is recomputed last, after line chars and font have
				// settled.
				this.UpdateRecLinesToPaperCut();
              
   
			}
		}


		/// <summary>
		/// 
		/// ステータス情報に合わせて制約を変更し、プロパティへ製品固有情報を反映させる。
		/// UpdatProperties から参照できるように分離（拡張フォント用）
		/// </summary>
		protected internal virtual void UpdatePropertiesByExtentionFont() 
		{
			// Mirrors UpdateProperties, but the line counts come from the extension font: the
			// helper's default width and line feed replace the fixed tables, and the sideways
			// max-chars value is not recomputed here.
			PrinterCommonProperties prop = this.m_objProperties;
			int iStationIndex = 0;
			int iKanjiType = (int)m_objPrinterInit.GetDeviceSetting(2);
			if (m_objExFontHelper.IsFlexibleFontAvailableReplaced(0) 
				|| m_objExFontHelper.IsExtendCodepageAvailable())
			{
				this.SetCharacterSetPropertiesByExtentionFont(iKanjiType);
			} 
			else
			{
				this.SetCharacterSetProperties(iKanjiType);
			}
            
			int iMemorySwitch1 = (int)this.m_objPrinterInit.GetDeviceSetting(3);
			int iMemorySwitch0 = (int)this.m_objPrinterInit.GetDeviceSetting(1);

			int iMaxPageHeight = 1662;
			if ((iMemorySwitch0 & 2) == 2) 
			{
				iMaxPageHeight = 831;
				prop.SetCapStn2Color(true, iStationIndex);
				prop.SetCapStnColor(3,iStationIndex);
			}
			else
			{
				prop.SetCapStn2Color(false, iStationIndex);
				prop.SetCapStnColor(1,iStationIndex);
				iMaxPageHeight = 1662;
			}
			m_objCapStruct.SetMaxPageHeight(iMaxPageHeight, iStationIndex);
            
			//Update recptLineWidth
			int paperWidth = (iMemorySwitch1 & 0xffff) / 100;
			int MaxReceiptLineWidth = 512;
			switch (paperWidth)
			{
				case 58:
					prop.SetStnLineWidth(360, iStationIndex);
					MaxReceiptLineWidth = 360;
					break;
				default:
					prop.SetStnLineWidth(512, iStationIndex);
					MaxReceiptLineWidth = 512;
					break;
			}

			//拡張文字の幅を取得
			int defaultWidth = this.m_objExFontHelper.GetDefaultFontValue(iStationIndex,1);
			//拡張行ピッチの取得
			int defaultLineFeed = this.m_objExFontHelper.GetDefaultFontValue(iStationIndex,2);
		
			//拡張フォント対応 文字数を取得
			prop.SetStnLineChars((MaxReceiptLineWidth/defaultWidth), iStationIndex);
			// The helper supplies the list of allowed line counts for the same line width, and the
			// extension line feed becomes the line height.
			prop.SetStnLineCharsList(this.m_objExFontHelper.GetLineCharsList(iStationIndex,MaxReceiptLineWidth), iStationIndex);
			prop.SetStnLineHeight(defaultLineFeed, iStationIndex);
			this.UpdateSidewaysMaxLines(iStationIndex);

			prop.SetPageModeArea(new System.Drawing.Size(MaxReceiptLineWidth, iMaxPageHeight),iStationIndex);
            
			long iIdentifier = 1280L;
			m_objPrinterSetting.SetIndependentProperties(iIdentifier);
			m_objPrinterSetting.SetBuffer(false);
			m_objPrinterSetting.SetFontTypeface(0);
			m_objPrinterSetting.SetFontTypefaceName("");
			m_objPrinterSetting.SetIncludeEscSequence(0);
			m_objPrinterSetting.SetStation(iStationIndex);
			m_objDeviceSetting = (BasePrinterSetting)this.m_objPrinterSetting.Clone();
			m_objDeviceSetting.UpdateProperties(null);

			try
			{
				// SetLineChars receives the same quotient so that the font index, spacing and code
				// page follow it; its exceptions are swallowed as in UpdateProperties.
				SetLineChars(0, MaxReceiptLineWidth / defaultWidth);
			}
			catch (System.Exception)
			{
			}
			this.UpdateRecLinesToPaperCut();
		}


		/// <summary>
		/// 対応するバーコードの一覧を設定する。
		/// </summary>
		protected override void SetBarCodeList()
		{
			// Registers the symbology codes that station 0 accepts; CheckBarCodeType later
			// requires a symbology to be in this map as well as to pass its own switch.
			int iStationIndex = 0;
			this.AddBarCodeList(iStationIndex, 101);
			this.AddBarCodeList(iStationIndex, 102);
			this.AddBarCodeList(iStationIndex, 103);
			this.AddBarCodeList(iStationIndex, 103);
			this.AddBarCodeList(iStationIndex, 104);
			this.AddBarCodeList(iStationIndex, 104);
			this.AddBarCodeList(iStationIndex, 108);
			this.AddBarCodeList(iStationIndex, 106);
			this.AddBarCodeList(iStationIndex, 107);
			this.AddBarCodeList(iStationIndex, 109);
			this.AddBarCodeList(iStationIndex, 110);
			this.AddBarCodeList(iStationIndex, 123);
			this.AddBarCodeList(iStationIndex, 201);
			this.AddBarCodeList(iStationIndex, 504);
			this.AddBarCodeList(iStationIndex, 505);
		}

		/// <summary>
		/// プロパティの初期化
		/// </summary>
		protected override void InitializeCommonProperties()
		{
			// Recreates the property and setting objects for both station slots and then fills in
			// the defaults. The power capability follows the port: 2 maps to advanced, 1 to
			// standard, and anything else to none.
			this.m_objProperties = new com.privato.upos.pntr.prop.PrinterCommonProperties();
            
			this.m_objPrinterSetting = new com.privato.upos.pntr.prop.UnicodePrinterSetting(0);
			this.m_aobjStationSetting[0] = new com.privato.upos.pntr.prop.CommonStationSetting();
			this.m_aobjStationSetting[1] = new com.privato.upos.pntr.prop.CommonStationSetting();
			PrinterCommonProperties prop = this.m_objProperties;

			int iPowerStatus = m_objPort.GetCapPowerStatus();
			switch (iPowerStatus)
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

			((com.privato.upos.CommonProperties)m_objProperties).SetCapStatisticsReporting(m_bXmlSupportStats);
			((com.privato.upos.CommonProperties)m_objProperties).SetCapUpdateStatistics(m_bXmlSupportStats);


			// The capability character set starts at 998; SetCharacterSetPropertiesByExtentionFont
			// sets it to 997 when it runs later.
			prop.SetCapCharacterSet(998);
			prop.SetCapConcurrentJrnRec(false);
			prop.SetCapConcurrentJrnSlp(false);
			prop.SetCapConcurrentRecSlp(false);
			prop.SetCapCoverSensor(true);
			prop.SetCapMapCharacterSet(false);
			prop.SetCapTransaction(true);

			// 基本プロパティの初期化
			((com.privato.upos.CommonProperties)m_objProperties).SetCheckHealthText("");
			((com.privato.upos.CommonProperties)m_objProperties).SetClaimed(false);
			((com.privato.upos.CommonProperties)m_objProperties).SetDeviceEnabled(false);
			((com.privato.upos.CommonProperties)m_objProperties).SetFreezeEvents(false);
			((com.privato.upos.CommonProperties)m_objProperties).SetOutputID(0);
			((com.privato.upos.CommonProperties)m_objProperties).SetPowerNotify(0);
			((com.privato.upos.CommonProperties)m_objProperties).SetState(2);

			// PosPrinter固有のプロパティの初期化
			prop.SetAsyncMode(false);
			prop.SetCartridgeNotify(0);
			// A short default list and set 437 are installed first; SetCharacterSetProperties at
			// the end replaces the list for the kanji types it handles.
			prop.SetCharacterSet(437);
			prop.SetCharacterSetList(new int[] {255,437,850,852, 858,860,863,865,866,999,1252});
			prop.SetCoverOpen(false);
			prop.SetErrorLevel(1);
			prop.SetErrorStation(0);
			prop.SetErrorString("");
			prop.SetFlagWhenIdle(false);
			prop.SetFontTypefaceList(new string[] {""});
			prop.SetMapCharacterSet(false);
			prop.SetMapMode(1);
			prop.SetRotateSpecial(1);
			prop.SetPageModeStation(0);

			// The XML two-byte value maps to a kanji type: 1 gives 2, 2 gives 8, 3 gives 4, and
			// anything else gives 1.
			int iKanjiType = 1;
			switch (m_iXmlTwoByteCharacter)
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
			this.SetCharacterSetProperties(iKanjiType);
		}

		/// <summary>
		/// 拡張文字に合わせて、プロパティの初期化を変更する。
		/// </summary>
		protected override void InitializeCommonPropertiesByExtentionFont()
		{

			// Builds the extension-font helper from the XML strings read in
			// InitializeSettingExtentionFont and from the current list. UpdateProperties,
			// InitializeUsingCommand and UpdateUsingCommand use this helper without a null check,
			// so it must exist before they run.
			com.privato.upos.pntr.prop.PrinterCommonProperties prop = this.m_objProperties;
			//拡張文字設定用ユーティリティの生成
			this.m_objExFontHelper = new com.privato.upos.pntr.cmd.ExtentionFontHelper();
			this.m_objExFontHelper.InitInstance(
				this.m_strXMLExFontCount,
				this.m_strXMLExFontHeight,
				this.m_strXMLExFontWidht,
				this.m_strXMLExFontBaseLine,
				this.m_strXMLExFontLineFeed,
				this.m_strXMLExFontCodePage,
				this.m_strXMLExFontRegistered,
				this.m_strXMLExFontStation,
				prop.GetCharacterSetList());
			// If any extension feature is available on station 0, the list is replaced by the
			// helper's printable set.
			if(this.m_objExFontHelper.IsExtendCodepageAvailable()
				||this.m_objExFontHelper.IsFlexibleFontAvailableReplaced(0)
				||this.m_objExFontHelper.IsFlexibleFontAvailableExtended(0))
			{
				prop.SetCharacterSetList(this.m_objExFontHelper.GetPrintableCharacterSet());
			}
		}

		/// <summary>
		/// プロパティの初期化（拡張文字）
		/// </summary>
		protected override void InitializePropertiesByExtentionFont()
		{
			// Only a replaced font on station 0 changes the station properties, and the list is
			// replaced only when an extended code page is available.
			this.InitializeStPropertiesByExtentionFont(0);
			if(this.m_objExFontHelper.IsExtendCodepageAvailable())
			{
				PrinterCommonProperties prop = this.m_objProperties;
				prop.SetCharacterSetList(this.m_objExFontHelper.GetPrintableCharacterSet());
			}
            
		}
		/// <summary>
		/// ST用プロパティ初期化・拡張文字
		/// </summary>
		/// <param name="iStIndex">ステーション番号</param>
		protected void InitializeStPropertiesByExtentionFont(int iStIndex)
		{
			int iStationIndex = iStIndex;
			com.privato.upos.pntr.prop.PrinterCommonProperties prop = this.m_objProperties;
			if(this.m_objExFontHelper.IsFlexibleFontAvailableReplaced(iStationIndex))
			{

				int MaxReceiptLineWidth =prop.GetStnLineWidth(iStationIndex);
				// The sideways limit starts from the page length, which is 1662, or 831 when
				// two-colour is set in XML. It is divided by the extension width below, so 1662/12
				// gives 138.
				int MaxReceiptPageWidth=1662;
				if(m_bXmlTwoColor) MaxReceiptPageWidth=831;

				//内臓フォントの文字幅に対する拡張文字の文字数を代入
				int iLineChars = MaxReceiptLineWidth/this.m_objExFontHelper.GetDefaultFontValue(iStationIndex,1);
				// The line count is the station line width divided by the extension default width,
				// so 512/16 gives 32; the line height comes from the capability's default
				// character height.
				prop.SetStnLineChars(iLineChars, iStationIndex);
				prop.SetStnLineCharsList(this.m_objExFontHelper.GetLineCharsList(iStationIndex,MaxReceiptLineWidth), iStationIndex);
				prop.SetStnLineHeight(this.m_objCapStruct.GetDefaultCharHeight(iStationIndex), iStationIndex);
				//行間隔を取得
				int iFeed=m_objExFontHelper.GetDefaultFontValue(iStationIndex,4);
				// A zero extension line pitch (value kind 4) falls back to the XML receipt line
				// spacing.
				if(iFeed == 0)
				{
					iFeed=m_iXmlRecLineSpacing;
				}
				prop.SetStnLineSpacing(iFeed,iStationIndex);
				int iMaxLines = MaxReceiptPageWidth;
				iMaxLines /= this.m_objExFontHelper.GetDefaultFontValue(iStationIndex,1);
				prop.SetStnSidewaysMaxChars(iMaxLines, iStationIndex);
				this.UpdateSidewaysMaxLines(iStationIndex);
			}
		}

		/// <summary>
		/// デバイス密着コマンドの構築
		/// </summary>
		protected override void InitializeUsingCommand()
		{
			#region[Unicodeファイルの読込み部分]
			//印刷可能リストと、印刷不可の付加コードを結合
			int[] tmpCodes = this.m_objExFontHelper.GetFlexibleOnlyCodepage(0);
            
			int[] implementedCodes;
			// The flexible-only code pages are copied and two entries, 0xff and 0xfe, are appended
			// at the end. For example, {a, b} becomes {a, b, 0xff, 0xfe}, and a null result gives
			// just {0xff, 0xfe}.
			if (tmpCodes != null) {

				implementedCodes = new int[tmpCodes.Length + 2];
				for (int i = 0; i < tmpCodes.Length; i++) {
					implementedCodes[i] = tmpCodes[i];
				}

			} else {
				implementedCodes = new int[2];
			}
            
			implementedCodes[implementedCodes.Length-2]=0x00ff;
			implementedCodes[implementedCodes.Length-1]=0x00fe;

			// Loading the Unicode module with the device-info file name must succeed. A false
			// result stops initialization with a failure exception before any capability or
			// command strings are set.
			if (UnicodeByteArray.EnabledModule(this.GetDeviceInfoFileName(),
				this.m_objExFontHelper.GetExtendedBlankSet(),
				implementedCodes) == false)
			{
				throw new PosControlException("Failed to load the JNI.", ErrorCode.Failure, 0);
			}
			InitializeRecUsingCommand();
			#endregion
		}
		/// <summary>
		/// プリンタのみに対応したコマンドへの置き換えを実施する。
		/// </summary>
		protected override void InitializeRecUsingCommand()
		{
			// Fills the station-0 capability struct with fixed font, spacing, dpi and cutter
			// values. CheckBarCodeSize, PrintBarCode and InitializeStPropertiesByExtentionFont
			// read from this struct.
			int iStationIndex = 0;
			m_objCapStruct.SetDefaultCharHeight(24, iStationIndex);
			m_objCapStruct.SetDefaultCharWidth(12, iStationIndex);
			m_objCapStruct.SetCapAlignment(true, iStationIndex);
			m_objCapStruct.SetBaseLineDots(21, iStationIndex);
			m_objCapStruct.SetCapLeftMargin(true, iStationIndex);
			m_objCapStruct.SetCapReverseVideo(true, iStationIndex);
			m_objCapStruct.SetCapShading(false, iStationIndex);
			m_objCapStruct.SetCutterType(32, iStationIndex);
			m_objCapStruct.SetDistanceHeadToCutter(89, iStationIndex);
			m_objCapStruct.SetDistanceStampToCutter(0, iStationIndex);
			m_objCapStruct.SetFixedKanjiFont(0, iStationIndex);
			m_objCapStruct.SetHeadType(3, iStationIndex);
			m_objCapStruct.SetKanjiFontNumber(1, iStationIndex);
			m_objCapStruct.SetLineSpacingMax(255, iStationIndex);
			m_objCapStruct.SetLineSpacingMin(1, iStationIndex);
			m_objCapStruct.SetMaxTimesFontHeight(8, iStationIndex);
			m_objCapStruct.SetMaxTimesFontWidth(8, iStationIndex);
			m_objCapStruct.SetPrintDpiX(180, iStationIndex);
			m_objCapStruct.SetPrintDpiY(180, iStationIndex);
			m_objCapStruct.SetReverseFeedMax(0, iStationIndex);
			m_objCapStruct.SetStationPresent(true, iStationIndex);
			m_objCapStruct.SetUnderLineThicknessMax(2,iStationIndex);
			m_objCapStruct.SetARPInstall(1, iStationIndex);

			// Page height here follows the XML two-colour flag; UpdateProperties later takes it
			// from the device bit instead.
			int iMaxPageHeight = 0;
			if (m_bXmlTwoColor)
			{
				iMaxPageHeight = 831;
			}
			else
			{
				iMaxPageHeight = 1662;
			}
			m_objCapStruct.SetMaxPageHeight(iMaxPageHeight, iStationIndex);

			com.privato.upos.pntr.cmd.CharacterInformationStruct fontInfo_NM = new CharacterInformationStruct();
			fontInfo_NM.SetFontType(0);
			fontInfo_NM.SetWidth(12);
			fontInfo_NM.SetHeight(24);
			fontInfo_NM.SetUnit(0);
			fontInfo_NM.SetKanjiWidth(24);
			fontInfo_NM.SetKanjiHeight(24);
			fontInfo_NM.SetKanjiUnit(0);
			// Font 1 is cloned from font 0, so it keeps the 24 by 24 kanji size; only its type,
			// width 9 and height 17 differ.
			com.privato.upos.pntr.cmd.CharacterInformationStruct fontInfo_SB = (CharacterInformationStruct)fontInfo_NM.Clone();
			fontInfo_SB.SetFontType(1);
			fontInfo_SB.SetWidth(9);
			fontInfo_SB.SetHeight(17);
			fontInfo_SB.SetUnit(0);
			m_objCapStruct.SetFontInfo(fontInfo_NM, 0, iStationIndex);
			m_objCapStruct.SetFontInfo(fontInfo_SB, 1, iStationIndex);

			//拡張文字
			if (m_objExFontHelper.IsFlexibleFontAvailableReplaced(iStationIndex) == true)
			{
				// With a replaced font, the helper returns a capability struct that takes the
				// place of the one built above before it is handed to the command creator.
				m_objCapStruct = this.m_objExFontHelper.UpdateCapabilityStruct(m_objCapStruct);
			}

			((com.privato.upos.pntr.cmd.BaseCommandCreator)this.m_aobjCommandSetter[iStationIndex]).SetDeviceCapability(m_objCapStruct);
			// The command strings are set only after the capability is attached. An
			// IllegalParameterException from any setter becomes a PosControlException with code
			// -1, and the setters after it are skipped.
			try
			{
				//各デバイス密着コマンドのセット
				this.m_aobjCommandSetter[iStationIndex].SetCommandAlignment("\u001Ba");
				this.m_aobjCommandSetter[iStationIndex].SetCommandBold("\u001BE");
				this.m_aobjCommandSetter[iStationIndex].SetCommandClearData("");
				this.m_aobjCommandSetter[iStationIndex].SetCommandClearError("");
				this.m_aobjCommandSetter[iStationIndex].SetCommandCodepage("\u001Bt");
				this.m_aobjCommandSetter[iStationIndex].SetCommandCutter("\u001DV");
				this.m_aobjCommandSetter[iStationIndex].SetCommandCutterFuncB("\u001DV");
				this.m_aobjCommandSetter[iStationIndex].SetCommandFont("\u001B!");
				this.m_aobjCommandSetter[iStationIndex].SetCommandFontSize("\u001D!");
				this.m_aobjCommandSetter[iStationIndex].SetCommandFontType("\u001BM");
				this.m_aobjCommandSetter[iStationIndex].SetCommandGetMaintenance("\u001Dg2");
				this.m_aobjCommandSetter[iStationIndex].SetCommandGetStatusRealTime("\u0010\u0004");
				this.m_aobjCommandSetter[iStationIndex].SetCommandInternationalChar("\u001BR");
				this.m_aobjCommandSetter[iStationIndex].SetCommandKanjiUnderline("\u001C-");
				this.m_aobjCommandSetter[iStationIndex].SetCommandLeftMargin("\u001DL");
				this.m_aobjCommandSetter[iStationIndex].SetCommandLineHead("\u001Bd\u0001");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPageBegin("\u001BL\u001BW");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPageCancel("\u0018");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPagePrint("\u000C");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPanelSwitch("\u001Bc5");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPosition(0, "\u001B$");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPosition(1, "\u001D$");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPrintFlashBitmap("\u001Cp");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPrintFlashBitmapColor("\u001D(L\u0006");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPrintLF("\u001Bd");
				this.m_aobjCommandSetter[iStationIndex].SetCommandQuality("\u001Db");
				this.m_aobjCommandSetter[iStationIndex].SetCommandResetMaintenance("\u001Dg0");
				this.m_aobjCommandSetter[iStationIndex].SetCommandReverseVideo("\u001DB");
				this.m_aobjCommandSetter[iStationIndex].SetCommandSelectPrinter("\u001B=\u0001");
				this.m_aobjCommandSetter[iStationIndex].SetCommandSetLF("\u001B3");
				this.m_aobjCommandSetter[iStationIndex].SetCommandUnderline("\u001B-");
				this.m_aobjCommandSetter[iStationIndex].SetCommandUnitFeed("\u001BJ");
				this.m_aobjCommandSetter[iStationIndex].SetCommandUpsideDown("\u001B{");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPageModeBegin(0, "\u001BL");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPageModeClear("\u0018");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPageModePrintDirection("\u001BT");
				this.m_aobjCommandSetter[iStationIndex].SetCommandPageModePrintArea("\u001BW");
				this.m_aobjCommandSetter[iStationIndex].SetSoundMelodyCommand("\u001B(A\u0003\0a");
			}
			catch (com.privato.uposcommon.IllegalParameterException ex)
			{
				throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
			}

			// The kanji type from the XML two-byte value (1 gives 2, 2 gives 8, 3 gives 4, 4 gives
			// 16, anything else 1) drives the extension-font character-set setup.
			int kanjiType = 1;
			switch (m_iXmlTwoByteCharacter)
			{
				case 1:
					kanjiType = 2;
					break;
				case 2:
					kanjiType = 8;
					break;
				case 3:
					kanjiType = 4;
					break;
				case 4:
					kanjiType = 16;
					break;
				default:
					kanjiType = 1;
					break;
			}
			this.SetCharacterSetPropertiesByExtentionFont(kanjiType);

			// Seven rows of three values each are stored in m_iMelodyParameter.
			m_iMelodyParameter = new int[7][];
			m_iMelodyParameter[0] = new int[]{1, 1, 1200};
			m_iMelodyParameter[1] = new int[]{2, 2, 1200};
			m_iMelodyParameter[2] = new int[]{3, 3, 1500};
			m_iMelodyParameter[3] = new int[]{4, 4, 800};
			m_iMelodyParameter[4] = new int[]{5, 5, 1200};
			m_iMelodyParameter[5] = new int[]{100, 6, 600};
			m_iMelodyParameter[6] = new int[]{101, 7, 600};
		}

		/// <summary>
		/// ラインキャラクタ（文字数）の設定
		/// </summary>
		/// <param name="iStationIndex">ステーションナンバー</param>
		/// <param name="iLineChars">ラインキャラクタ</param>
		protected override void SetLineChars(int iStationIndex, int iLineChars)
		{
			// Counts of zero or below, and counts above the last list entry, are rejected with
			// Illegal 1004; the last entry is taken as the largest allowed count.
			int[] iLineCharsList = this.GetLineCharsList(iStationIndex);
			int iFontType = 0;
			int iLineSpacing = 0;

			if(iLineChars <= 0 || iLineChars > iLineCharsList[iLineCharsList.Length-1])
			{
				throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			//拡張文字用の処理
			if((this.m_objExFontHelper != null 
				&& this.m_objExFontHelper.IsFlexibleFontAvailableReplaced(iStationIndex)  )){
				// With a replaced font, the font table is scanned until GetFontInfo returns null.
				// Only extension structs count, each giving the line width divided by its width,
				// and an exact match supplies its print command as the font type and its line feed
				// as the spacing.
				bool exist = false;
				int tmpMaxLineChar = 0;
				int tmpLineFeed = 0;
				for(iFontType = 0; ;iFontType++)
				{
					CharacterInformationStruct fontStruct = this.m_objCapStruct.GetFontInfo(iFontType, iStationIndex);
					//エラーチェックは拡張文字かどうかを見ておく
					if (fontStruct == null)
					{
						break;
					}
					if(fontStruct is ExtentionCharacterStruct)
					{
						int lineChar = (this.m_objProperties.GetStnLineWidth(iStationIndex) / fontStruct.GetWidth());
						//最大行文字数を超えたら更新　行文字数が同じ場合は前提として、最大のデータを前提とする。
						if(lineChar >tmpMaxLineChar){
							iFontType = 0;
							tmpMaxLineChar = lineChar;
							tmpLineFeed = ((ExtentionCharacterStruct)fontStruct).GetLineFeed();
						}
						if(iLineChars == lineChar)
						{
							iFontType = ((ExtentionCharacterStruct)fontStruct).GetPrintCommand();
							iLineSpacing = ((ExtentionCharacterStruct)fontStruct).GetLineFeed();
							exist = true;
							break;
						}
					}
				}

				//ヒットしなかった場合は最大行文字数
				if(!exist)
				{
					// Without an exact match, the largest line count seen is used, together with
					// that font's line feed and font type 0.
					iFontType = 0;
					iLineChars = tmpMaxLineChar;
					iLineSpacing = tmpLineFeed;
				}

				//拡張行ピッチがなかった場合は標準として設定。
				if(iLineSpacing==0)
				{
					iLineSpacing =m_iXmlRecLineSpacing;
				}

			}
			else
			{
				//普通の文字の処理
				iLineSpacing = this.m_objProperties.GetStnLineSpacing(iStationIndex);

				// Normal fonts round the request up to the first list entry that fits, and that
				// entry's index becomes the font type. With list {42, 56}, a request of 42 gives
				// index 0, and a request of 50 becomes 56 with index 1.
				for (iFontType = 0; iFontType < iLineCharsList.Length; iFontType++)
				{
					if (iLineChars <= iLineCharsList[iFontType])
					{
						iLineChars = iLineCharsList[iFontType];
						break;
					}
				}
			}


			// The chosen font index, count and spacing are written to both the printer setting and
			// the properties before SetCharcterFontInfo refreshes the character sizes.
			m_objPrinterSetting.GetStationSettingObject(iStationIndex).SetFontIndex(iFontType);
			m_objProperties.SetStnLineChars(iLineChars, iStationIndex);
			m_objProperties.SetStnLineSpacing(iLineSpacing, iStationIndex);
			m_objPrinterSetting.GetStationSettingObject(iStationIndex).SetLineSpacing(iLineSpacing);
			SetCharcterFontInfo(iStationIndex);

			//拡張フォント対応 拡張文字対応の文字コードの設定
			if(this.m_objExFontHelper != null)
			{
				// When a helper exists, the printer setting's character set becomes the helper's
				// printable set for the station's current font index.
				int codepageForEx = m_objExFontHelper.GetPrintableCharacterSet(
					iStationIndex,
					this.m_aobjStationSetting[iStationIndex].GetFontIndex()
					);
				m_objPrinterSetting.SetCharacterSet(codepageForEx);
			}
			// The lines-to-paper-cut value is recomputed last because it depends on the new
			// spacing and font.
			this.UpdateRecLinesToPaperCut();
		}

		/// <summary>
		/// レシートステーションのライン文字数を設定する。
		/// </summary>
		protected override void SetRecCharcterFontInfo()
		{
			//拡張フォント　プリンタ情報の書き換え 判定は拡張文字で
			if(this.m_objExFontHelper != null 
				&& this.m_objExFontHelper.IsFlexibleFontAvailableReplaced(0) )
			{
				// Replaced fonts take the extension path. Otherwise the base result is refined
				// below from the current font's struct, and a missing struct leaves the base
				// values in place.
				this.SetRecCharcterFontInfoByExtentionFont();
			}
			else
			{
				base.SetRecCharcterFontInfo();


				PrinterCommonProperties prop = this.m_objProperties;
				int iStationIndex = 0;
				int iFontType = this.m_aobjStationSetting[iStationIndex].GetFontIndex();
				CharacterInformationStruct fontStruct = this.m_objCapStruct.GetFontInfo(iFontType, iStationIndex);

				if (fontStruct != null)
				{
					prop.SetStnLineHeight(fontStruct.GetHeight(), iStationIndex);
					this.m_aobjStationSetting[iStationIndex].SetCurrentCharHeight(fontStruct.GetHeight());
					this.m_aobjStationSetting[iStationIndex].SetCurrentCharWidth(fontStruct.GetWidth());

					// The baseline height is 21 for the 24-high font and 16 for the 17-high font;
					// any other height leaves the previous value.
					switch (fontStruct.GetHeight())
					{
						case 24:
							this.m_aobjStationSetting[iStationIndex].SetCurrentCharAboveBaseLine(21);
							break;
						case 17:
							this.m_aobjStationSetting[iStationIndex].SetCurrentCharAboveBaseLine(16);
							break;
					}
				}
			}
		}

		/// <summary>
		/// プリンタステーションの行数・ラインキャラクタを変更する。
		/// </summary>
		protected internal virtual void SetRecCharcterFontInfoByExtentionFont()
		{
			PrinterCommonProperties prop = this.m_objProperties;
			int iStationIndex = 0;
			int iFontType = this.m_aobjStationSetting[iStationIndex].GetFontIndex();
			// The entry is cast directly to ExtentionCharacterStruct, so the current font index
			// must refer to an extension struct or to no entry at all.
			ExtentionCharacterStruct fontStruct =(ExtentionCharacterStruct) this.m_objCapStruct.GetFontInfo(iFontType, iStationIndex);

			if (fontStruct != null)
			{
				prop.SetStnLineHeight(fontStruct.GetHeight(), iStationIndex);
				this.m_aobjStationSetting[iStationIndex].SetCurrentCharHeight(fontStruct.GetHeight());
				this.m_aobjStationSetting[iStationIndex].SetCurrentCharWidth(fontStruct.GetWidth());

				//拡張フォント対応　ベースラインはを取得
				if (fontStruct.GetBaseLine() != 0)
				{
					this.m_aobjStationSetting[iStationIndex].SetCurrentCharAboveBaseLine(fontStruct.GetBaseLine());
				}
				else
				{
					switch (fontStruct.GetHeight())
					{
						case 24:
							this.m_aobjStationSetting[iStationIndex].SetCurrentCharAboveBaseLine(21);
							break;
						case 17:
							this.m_aobjStationSetting[iStationIndex].SetCurrentCharAboveBaseLine(16);
							break;
					}
				}

				//拡張フォント対応 行間隔取得
				if(fontStruct.GetLineFeed() != 0)
				{
					this.m_aobjStationSetting[iStationIndex].SetLineSpacing(fontStruct.GetLineFeed());
				}
				else
				{
					this.m_aobjStationSetting[iStationIndex].SetLineSpacing(this.m_iXmlRecLineSpacing);
				}
			}
			//フォント番号から情報を取得して、プリンタへ書き込む。
			this.SetPrinterSetting(iStationIndex);

		}

		/// <summary>
		/// バーコードシンボルが対応している文字の設定
		/// </summary>
		protected override void SetInternalCharList()
		{
			// Registers five code pages with their paired values; 130 and 131 share one value, and
			// 864 and 1098 share another.
			this.AddInternalCharList(932, 0x0008);
			this.AddInternalCharList(130, 0x0010);
			this.AddInternalCharList(131, 0x0010);
			this.AddInternalCharList(864, 0x0011);
			this.AddInternalCharList(1098, 0x0011);
		}

		/// <summary>
		/// バーコードシンボルの種類をチェックする。
		/// </summary>
		/// <param name="iStationIndex">プリンタのステーション番号</param>
		/// <param name="iSymbology">バーコードシンボル</param>
		protected override void CheckBarCodeType(int iStationIndex, int iSymbology)
		{
			// A station without a symbology map throws before any symbology is examined.
			if (m_aMapBarCodeType[iStationIndex] == null)
			{
				throw new PosControlException("There is no function.", (ErrorCode)(-1));
			}

			// Listed symbologies pass the switch. Any other value below 501 throws Illegal 1003,
			// while 501 and above pass, and either way the value must then be in the station's
			// map. For example, 124 fails here, and 600 passes here but fails below unless it was
			// registered.
			switch (iSymbology)
			{
				case 101:
				case 102:
				case 103:
				case 104:
				case 105:
				case 106:
				case 107:
				case 108:
				case 109:
				case 110:
				case 111:
				case 112:
				case 113:
				case 114:
				case 115:
				case 116:
				case 117:
				case 118:
				case 119:
				case 120:
				case 121:
				case 122:
				case 123:
				case 201:
				case 504:
				case 505:
					break;

				default:
					if (iSymbology < 501)
					{
						// Invalid parameter value
						throw new PosControlException("\"symbology\" parameter is illegal.", ErrorCode.Illegal, 1003);
					}
					break;
			}

			if (m_aMapBarCodeType[iStationIndex].Contains(iSymbology) == false)
			{
				// Invalid parameter value
				throw new PosControlException("\"symbology\" parameter is illegal.", ErrorCode.Illegal, 1003);
			}
		}
		/// <summary>
		/// Both the getter and the setter require open, claimed and enabled state. The setter
		/// accepts only values found in CharacterSetList and otherwise throws Illegal 1004.
		/// </summary>
		public override int CharacterSet
		{
			get
			{
				CheckOpenClaimEnable();
				return this.m_objProperties.GetCharacterSet();
			}

			set
			{
				this.CheckOpenClaimEnable();
				// The old set is read before SetCharacterSet overwrites it, so leaving Unicode
				// mode can be detected. For example, 255 to 437 resets the Unicode table to 65535,
				// while 437 to 850 changes only the property.
				bool bUnicodeMode = false;
				if (255 == this.m_objProperties.GetCharacterSet() || 254 == this.m_objProperties.GetCharacterSet())
				{
					bUnicodeMode = true;
				}
				int[] charSets = CharacterSetList;
				bool bIsExist = false;
				for (int i = 0; i < charSets.Length; i++)
				{
					if (charSets[i] == value)
					{
						bIsExist = true;
						break;
					}
				}
				if (bIsExist == false)
				{
					throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, 1004);
				}
				m_objProperties.SetCharacterSet(value);
				switch (value)
				{
					// Entering 254 or 255 selects that value as the Unicode table and sets kanji
					// mode -1.
					case 254:
					case 255:
						m_objPrinterSetting.SetCharacterTableForUnicode(value);
						m_objPrinterSetting.SetKanjiModeForUnicode(-1);
						break;
					default:
						if(bUnicodeMode)
						{
							m_objPrinterSetting.SetCharacterTableForUnicode(65535);
						}
						break;
				}
			}
		}
		#region 本機能固有サービスメソッド
		
		/// <summary>
		/// バーコード印刷
		/// </summary>
		/// <param name="station">PrinterStation</param>
		protected override void PrintBarCode(PrinterStation station, String data, BarCodeSymbology symbology, int height, int width, Opos.PointOfService.BarCodeAlignment alignment, BarCodeTextPosition textPosition)
		{
			#region[code]
			// All work runs under the instance lock. m_IsWriteToEJ is raised for the receipt
			// station and lowered after the lock block.
			lock (this)
			{
				if (station == PrinterStation.Receipt)
				{
					m_IsWriteToEJ = true;
				}
				// A null image struct takes the command-based barcode path. A non-null one takes
				// the second path, which measures the barcode and draws it into the image struct
				// instead.
				if (m_BarCodeImageStruct == null)
				{
					#region[BarCode]

					int iStation = (int)station;
					int iSymbology = (int)symbology;
					int iAlignment = (int)alignment;
					int iTextPosition = (int)textPosition;
					CheckOpenClaimEnable();
					// StateによるException
					// プロパティ取得とOPOS規定のExceptionはよけて後回し。
					string strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
					if (strUposVersion.Equals("false"))
					{
						base.CheckInitialized();
					}

					// GetStationIndex runs before the journal check, and a journal station is then
					// rejected with Illegal 1004.
					int iStationIndex = GetStationIndex(iStation);
					if (station == PrinterStation.Journal)
					{
						// Invalid parameter value
						throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					// A station without barcode capability, or a page mode that refuses barcodes,
					// throws Illegal 1003.
					if (GetCapBarCode(iStationIndex) == false)
					{
						throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003);
					}

					if (m_aobjPageMode[iStationIndex] != null
						&& m_aobjPageMode[iStationIndex].IsPageMode()
						&& CheckPageModePrintBarcode(iStationIndex) == false)
					{
						throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003);
					}
					int actHeight = height;
					int actWidth = width;
					int actAlignment = iAlignment;
					CheckPrintBarCodeParameter(iStationIndex, data, iSymbology, actHeight, actWidth, actAlignment, iTextPosition);

					// プロパティの比較（マップモード）
					int iMapMode = m_objProperties.GetMapMode();
					// Only positive values are converted from map units to dots, so the alignment
					// codes -1, -2 and -3 pass unchanged. Height uses the Y dpi, while width and
					// alignment use the X dpi.
					if (iMapMode != (int) MapMode.Dots)
					{
						if (actHeight > 0)
						{
							actHeight = UnitConversion.ConvertMapToDot(height, iMapMode, m_objCapStruct.GetPrintDpiY(iStationIndex));
						}
						if (actWidth > 0)
						{
							actWidth = UnitConversion.ConvertMapToDot(width, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex));
						}
						if (actAlignment > 0)
						{
							actAlignment = UnitConversion.ConvertMapToDot(iAlignment, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex));
						}
					}

					// Any PosControlException from data conversion is reported as an illegal data
					// parameter, whatever its original message.
					byte[] barCodeData = null;
					try
					{
						barCodeData = ConvertBarCodeData(data, iSymbology);
					}
					catch (PosControlException)
					{
						throw new PosControlException("\"data\" parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					// PageMode
					if (m_aobjPageMode[iStationIndex] != null
						&& m_aobjPageMode[iStationIndex].IsPageMode())
					{
						// In page mode the creator gets alignment 0 and the page-mode rotation,
						// while the real alignment goes to ExecutePageModePrintBarcode.
						BaseBarCodeCommandCreator bcCreator = CreateBarCodeInstance(iStationIndex, actHeight, actWidth, 0, iTextPosition, GetRotateModeFromPageModeDirection(iStationIndex));
						if (bcCreator is BarCodeCommandCreator_GS1)
						{
							PrinterCommonProperties prop = m_objProperties;
							((BarCodeCommandCreator_GS1)bcCreator).SetPrintDpiX(m_objCapStruct.GetPrintDpiX(iStationIndex));
							((BarCodeCommandCreator_GS1)bcCreator).SetPrintDpiY(m_objCapStruct.GetPrintDpiY(iStationIndex));
							((BarCodeCommandCreator_GS1)bcCreator).SetPrintAreaX(prop.GetStnLineWidth(iStationIndex));
							((BarCodeCommandCreator_GS1)bcCreator).SetPrintAreaY(m_objCapStruct.GetMaxPageHeight(iStationIndex));
							// The HRI width is the default character width times the data length,
							// so 12 × 13 characters gives 156, and its height is the station line
							// height; with no HRI text both are 0.
							if (textPosition != BarCodeTextPosition.None)
							{
								((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeX(m_objCapStruct.GetDefaultCharWidth(iStationIndex) * data.Length);
								((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeY(prop.GetStnLineHeight(iStationIndex));
							}
							else
							{
								((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeX(0);
								((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeY(0);
							}
						}
						ExecutePageModePrintBarcode(iStationIndex, iSymbology, actAlignment, barCodeData, bcCreator);
					}
					else
					{

						int iRotateMode = 1;
						bool bIsRotate90 = false;
						bool bNeedRotate = false;
						bool bTransactionMode = false;

						// The rotation starts from RotateSpecial and is replaced by the
						// RotatePrint mode when that object rotates barcodes; CheckRotatePrint
						// then settles the final mode.
						iRotateMode = m_objProperties.GetRotateSpecial();

						// RotatePrint状態に合わせて調整
						if (m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotateBarcode())
						{
							iRotateMode = m_aobjRotatePrint[iStationIndex].GetMode();
							if (m_aobjRotatePrint[iStationIndex].IsRotate90())
							{
								bIsRotate90 = true;
							}
						}
						iRotateMode = CheckRotatePrint(iStationIndex, iRotateMode, false, false,true);


						// RotatePrint.90度時と90度時以外の回転指定がある時はイメージをCommandCreatorにて作成する。
						// それ以外はイメージはこちらで作成する。
						if (bIsRotate90 == false && iRotateMode != 1)
						{
							bNeedRotate = true;
						}

						// TransactionModeか
						if (bIsRotate90 == false && m_aobjTransactionPrint[iStationIndex] != null)
						{
							// バーコードのみをトランザクションしていてもListingは行えない
							bTransactionMode = true;
						}

						BarCodeCommandStruct barStruct = null;

						try
						{
							BaseBarCodeCommandCreator bcCreator = CreateBarCodeInstance(iStationIndex, actHeight, actWidth, actAlignment, iTextPosition, iRotateMode);
							// Rotateの場合と通常の場合でパラメータを切り替える回転をCommandCreatorに任せた場合も同様
							if (bcCreator is BarCodeCommandCreator_GS1)
							{
								PrinterCommonProperties prop = m_objProperties;
								((BarCodeCommandCreator_GS1)bcCreator).SetPrintDpiX(m_objCapStruct.GetPrintDpiX(iStationIndex));
								((BarCodeCommandCreator_GS1)bcCreator).SetPrintDpiY(m_objCapStruct.GetPrintDpiY(iStationIndex));
								// A 90-degree RotatePrint swaps the print area, so the page height
								// becomes the X extent and the line width the Y extent.
								if (bIsRotate90 == true)
								{
									((BarCodeCommandCreator_GS1)bcCreator).SetPrintAreaX(m_objCapStruct.GetMaxPageHeight(iStationIndex));
									((BarCodeCommandCreator_GS1)bcCreator).SetPrintAreaY(prop.GetStnLineWidth(iStationIndex));
								}
								else
								{
									((BarCodeCommandCreator_GS1)bcCreator).SetPrintAreaX(prop.GetStnLineWidth(iStationIndex));
									((BarCodeCommandCreator_GS1)bcCreator).SetPrintAreaY(m_objCapStruct.GetMaxPageHeight(iStationIndex));
								}
								if (textPosition != BarCodeTextPosition.None)
								{
									((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeX(m_objCapStruct.GetDefaultCharWidth(iStationIndex) * data.Length);
									((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeY(prop.GetStnLineHeight(iStationIndex));
								}
								else
								{
									((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeX(0);
									((BarCodeCommandCreator_GS1)bcCreator).SetHRIFontSizeY(0);
								}
							}
							barStruct = bcCreator.CreateBarCodeCommand(iSymbology, barCodeData, bNeedRotate);
							// When the creator rotates the image itself, the mode is reset to 1 so
							// PrintNormalBarCode does not rotate it a second time.
							if (bNeedRotate == true)
							{
								iRotateMode = 1;
							}
						}
						catch (com.privato.upos.pntr.barcode.PrintBarCodeException ex)
						{
							throw new PosControlException(ex.GetMessage(), ErrorCode.Illegal, ex.GetErrorCode(), ex);
						}
						catch (com.privato.uposcommon.IllegalParameterException ex)
						{
							throw new PosControlException(ex.GetMessage(), (ErrorCode)(-1), ex);
						}

						// 90度の場合は別
						if (bIsRotate90 == true)
						{
							// 90-degree output goes through PrintSidewayBarCode and records no
							// statistics here; all other output records its counts first.
							PrintSidewayBarCode(iStationIndex, barStruct, iRotateMode);
						}
						else
						{
							// Statistics compare the barcode's height and width with the default
							// character size and current spacing. A clone is stored in
							// m_objPrintStruct before printing, and the original goes to the
							// service helper, or to the open transaction.
							StatisticsPrintStruct statisticsPrintStruct = new StatisticsPrintStruct(iStationIndex);
							statisticsPrintStruct.SetCharPrintedCount(
								barStruct.GetHeight(),
								barStruct.GetWidth(),
								m_objCapStruct.GetDefaultCharHeight(iStationIndex),
								m_objCapStruct.GetDefaultCharWidth(iStationIndex),
								m_objPrinterSetting.GetLineSpacing());
							statisticsPrintStruct.SetBarCodePrintedCount(1);

							m_objPrintStruct = (StatisticsPrintStruct) statisticsPrintStruct.Clone();
							PrintNormalBarCode(iStationIndex, barStruct.GetCommand(), iRotateMode, bTransactionMode);

							if (bTransactionMode == false)
							{
								m_objServiceHelper.SetPrintData(statisticsPrintStruct);
							}
							else
							{
								m_aobjTransactionPrint[iStationIndex].IncrementPrintData(statisticsPrintStruct);
							}
							statisticsPrintStruct = null;
						}
					}

					#endregion
				}
				else
				{
					#region[QRCode]

					// Uses the same validation as the barcode path, except that there is no
					// CheckInitialized version check, and the output is never rotated.
					int iStation = (int)station;
					int iSymbology = (int)symbology;
					int iAlignment = (int)alignment;
					int iTextPosition = (int)textPosition;
					CheckOpenClaimEnable();
					int iStationIndex = GetStationIndex(iStation);
					if (station == PrinterStation.Journal)
					{
						// Invalid parameter value
						throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					if (GetCapBarCode(iStationIndex) == false)
					{
						throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003);
					}

					if (m_aobjPageMode[iStationIndex] != null
						&& m_aobjPageMode[iStationIndex].IsPageMode()
						&& CheckPageModePrintBarcode(iStationIndex) == false)
					{
						throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003);
					}
					int actHeight = height;
					int actWidth = width;
					int actAlignment = iAlignment;
					CheckPrintBarCodeParameter(iStationIndex, data, iSymbology, actHeight, actWidth, actAlignment, iTextPosition);

					// プロパティの比較（マップモード）
					int iMapMode = m_objProperties.GetMapMode();
					if (iMapMode != (int) MapMode.Dots)
					{
						if (actHeight > 0)
						{
							actHeight = UnitConversion.ConvertMapToDot(height, iMapMode, m_objCapStruct.GetPrintDpiY(iStationIndex));
						}
						if (actWidth > 0)
						{
							actWidth = UnitConversion.ConvertMapToDot(width, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex));
						}
						if (actAlignment > 0)
						{
							actAlignment = UnitConversion.ConvertMapToDot(iAlignment, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex));
						}
					}

					byte[] barCodeData = null;
					try
					{
						barCodeData = ConvertBarCodeData(data, iSymbology);
					}
					catch (PosControlException)
					{
						throw new PosControlException("\"data\" parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					// PageMode
					if (m_aobjPageMode[iStationIndex] != null
						&& m_aobjPageMode[iStationIndex].IsPageMode())
					{
						// In page mode the barcode is handed to ExecutePageModePrintBarcode as on
						// the command path, without the GS1 area setup.
						BaseBarCodeCommandCreator bcCreator = CreateBarCodeInstance(iStationIndex, actHeight, actWidth, 0, iTextPosition, GetRotateModeFromPageModeDirection(iStationIndex));
						ExecutePageModePrintBarcode(iStationIndex, iSymbology, actAlignment, barCodeData, bcCreator);
					}
					else
					{

						BarCodeCommandStruct barStruct = null;
						int iRotateMode = 1;
						bool bNeedRotate = false;

						try
						{
							// The command creator is used here only to measure. Its alignment,
							// width and height are copied into the image struct, and its right
							// margin becomes the quiet zone only for non-transparent images.
							BaseBarCodeCommandCreator bcCreator = CreateBarCodeInstance(iStationIndex, actHeight, actWidth, actAlignment, iTextPosition, iRotateMode);
							barStruct = bcCreator.CreateBarCodeCommand(iSymbology, barCodeData, bNeedRotate);
						}
						catch (com.privato.upos.pntr.barcode.PrintBarCodeException ex)
						{
							throw new PosControlException(ex.Message, ErrorCode.Illegal, ex.GetErrorCode(), ex);
						}
						catch (com.privato.uposcommon.IllegalParameterException ex)
						{
							throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
						}
						
						//QRコード・データバーはここから
						this.m_BarCodeImageStruct.SetAlignment(barStruct.GetAlignment());
						this.m_BarCodeImageStruct.SetWidth(barStruct.GetWidth());
						this.m_BarCodeImageStruct.SetHeight(barStruct.GetHeight());
						if (m_BarCodeImageStruct.GetTransparent() == false)
						{
							this.m_BarCodeImageStruct.SetQuietZone(barStruct.GetRightMargin());
						}

						// The image creator draws the barcode data into the shared image struct;
						// this path sends nothing to the printer itself.
						BarCodeQRImageCreator creator = new BarCodeQRImageCreator();
						creator.SetBarCodeImageStruct(this.m_BarCodeImageStruct);
						creator.CreateBarCodeImage(barCodeData, iSymbology);
                      
					}

					#endregion
				}
			}
			m_IsWriteToEJ = false;
			#endregion
        
		}
        

		/// <summary>
		/// デバイスの制約をチェックする。
		/// </summary>
		protected override void CheckBarCodeSize(int iStationIndex, int iHeight, int iWidth, int iAlignment, int iRotateMode)
		{
			// Height and width must be positive, and a negative alignment is accepted only as -1,
			// -2 or -3.
			if (iHeight <= 0)
			{
				// Invalid parameter value
				throw new PosControlException("\"height\" parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			if (iWidth <= 0)
			{
				// Invalid parameter value
				throw new PosControlException("\"width\" parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			if (iAlignment < 0
				&& iAlignment != -1
				&& iAlignment != -2
				&& iAlignment != -3)
			{
				// Invalid parameter value
				throw new PosControlException("\"alignment\" parameter is illegal.", ErrorCode.Illegal, 1004);
			}
			// Line width and page height come from the helper methods with the second argument
			// true. Rotate modes 257 and 258 swap them so that the limits follow the rotated
			// orientation.
			int iStationLineWidth = GetLineWidth(iStationIndex, true);
			int iStationMaxPageHeight = GetMaxPageHeight(iStationIndex, true);

			if (iRotateMode == 257 || iRotateMode == 258)
			{
				int iTemp = iStationMaxPageHeight;
				iStationMaxPageHeight = iStationLineWidth;
				iStationLineWidth = iTemp;
			}

			int iMaxBarCodeWidth = 0xFF;

			switch (iStationIndex)
			{
				case 133:
				case 134:
				case 201:
				case 202:
				case 501:
				case 502:
				case 503:
				case 504:
				case 505:
				case 508:
				case 509:
				case 510:
				case 13172837:
				case 13172838:
				case 13172839:
				case 13172840:
				case 13172856:
				case 13172867:
				case 13172868:
				case 13172869:
				case 13172870:
				case 13173242:
				case 13173243:
				case 13173244:
				case 13173245:
				case 13173246:
					iMaxBarCodeWidth = m_objCapStruct.GetMaxPageHeight(iStationIndex);
					break;

			}
			// The height limit, 0xFF unless the switch above replaced it with the page height, is
			// converted to the current map units with the Y dpi when the map mode is not dots.
			int iMapMode = m_objProperties.GetMapMode();
			if (iMapMode != (int) MapMode.Dots)
			{
				int iDpi = m_objCapStruct.GetPrintDpiY(iStationIndex);
				iMaxBarCodeWidth = UnitConversion.ConvertDotToMap(iMaxBarCodeWidth, iMapMode, iDpi);
			}

			// Invalid parameter value
			if (iHeight > iMaxBarCodeWidth)
			{
				throw new PosControlException("\"height\" parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			// Invalid parameter value
			if (iWidth > iStationLineWidth)
			{
				throw new PosControlException("\"width\" parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			// Invalid parameter value
			if (iAlignment > 0)
			{
				// A positive alignment is a left offset. It must fit the line and leave room for
				// the width; for example, width 300 at offset 250 on a 512 line gives 550 and
				// throws. The creator must also return a non-empty left-margin command.
				if (iAlignment > iStationLineWidth)
				{
					throw new PosControlException("\"alignment\" parameter is illegal.", ErrorCode.Illegal, 1004);
				}

				if (iWidth + iAlignment > iStationLineWidth)
				{
					// Invalid parameter value
					throw new PosControlException("\"width\" parameter is illegal.", ErrorCode.Illegal, 1004);
				}
                
				byte[] command = ((com.privato.upos.pntr.cmd.BaseCommandCreator)m_aobjCommandSetter[iStationIndex]).GetCommandLeftMargin(iAlignment, iStationIndex);
				bool isNgCommand = (command.Length == 0);
				if (isNgCommand)
				{
					// Invalid parameter value
					throw new PosControlException("\"alignment\" parameter is illegal.", ErrorCode.Illegal, 1004);
				}
			}
			else if (iAlignment == -2 || iAlignment == -3)
			{
				// Alignment codes -2 and -3 need a non-empty alignment command from the creator,
				// and -1 gets no further check.
				if (((com.privato.upos.pntr.cmd.BaseCommandCreator)m_aobjCommandSetter[iStationIndex]).GetCommandAlignment(iAlignment, iStationIndex).Length == 0)
				{
					// Invalid parameter value
					throw new PosControlException("\"alignment\" parameter is illegal.", ErrorCode.Illegal, 1004);
				}
			}
		}
		/// <summary>
		/// プリンタ設定情報を含んだデータを生成する
		/// </summary>
		/// <returns>印刷データ</returns>
		protected override byte[] CreateNormalData(int iStationIndex, string strData, com.privato.upos.pntr.prop.BasePrinterSetting objStartSetting, com.privato.upos.pntr.prop.BasePrinterSetting objEndSetting)
		{
			byte[] bRetValue = new byte[0];
			try
			{
				// If the data contains neither "\x1b|cA" nor "\x1b|rA", a class name containing
				// _thermal is cut at that point, so X_thermal becomes X and the other analyzer
				// class is created instead.
				String printClass = this.m_astrXmlNormalClass[iStationIndex];
				if(strData.IndexOf("\x1b|cA")== -1 && strData.IndexOf("\x1b|rA")==-1 && printClass.IndexOf("_thermal")!=-1){
					printClass =  printClass.Substring( 0, printClass.IndexOf("_thermal") );
				}
				com.privato.upos.pntr.cmd.BaseAnalyzeESCSequence esc = (com.privato.upos.pntr.cmd.BaseAnalyzeESCSequence)CreateInstance(
					printClass,
					this.m_astrXmlNormalClassAssem[iStationIndex]);
				esc.SetCommandCreator((com.privato.upos.pntr.cmd.BaseCommandCreator)m_aobjCommandSetter[iStationIndex]);
				esc.SetDeviceCapability(this.m_objCapStruct);
				if (m_aobjSetBitmap[iStationIndex] != null)
				{
					esc.SetImageInstance(m_aobjSetBitmap[iStationIndex]);
				}
				esc.SetPrinterService(this);
				// Both Unicode analyzer types need the device-info file name before
				// CreatePrintCommand runs.
				if (esc is UnicodeAnalyzeESCSequence)
				{
					((UnicodeAnalyzeESCSequence)esc).SetDeviceInfoFileName(GetDeviceInfoFileName());
				}
				if (esc is UnicodeAnalyzeESCSequence_thermal)
				{
					((UnicodeAnalyzeESCSequence_thermal)esc).SetDeviceInfoFileName(GetDeviceInfoFileName());
				}
				// CreatePrintCommand produces the bytes; the analyzer's flags then request a
				// response command and decide whether the start setting needs a feed.
				bRetValue = esc.CreatePrintCommand(strData, this.m_objProperties, objEndSetting);
				if (esc.GetESCCommandIncluded() == true)
				{
					this.m_bCreateResponseCommand = true;
				}
				objStartSetting.SetBuffer(esc.GetNeedFeed());
				this.m_objPrintStruct = esc.GetStatisticsPrintStruct();
				//1行以上が印刷された場合は…という制約がアプリケーション仕様としてあるようだが、
				//その切り分けはPrintNormalで生成の合間にTRUEとしている。
				//下と意味的には重複しているが、行数には1を足しておく
				this.m_objPrintStruct.SetLinePrintedCount(1);
   
			}
			catch (com.privato.upos.pntr.cmd.PrinterCommandException ex)
			{
				// Command exceptions keep their error code. Parameter and all other exceptions
				// become code -1, and the original is kept as the inner exception.
				throw new PosControlException(ex.GetMessage(), ErrorCode.Illegal, ex.GetErrorCode(), ex);
			}
			catch (IllegalParameterException ex)
			{
				throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
			}
			catch (System.Exception ex)
			{
				throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
			}
			return bRetValue;
		}


		/// <summary>
		/// ページモードを初期化して、ステーションへページモードの情報を格納する
		/// </summary>
		/// <param name="iStationIndex">プリンタのステーション番号</param>
		protected override void InitializePageModeStation(int iStationIndex)
		{
			PrinterCommonProperties prop = this.m_objProperties;
			// A station without page-mode capability keeps its existing page-mode entry unchanged.
			if (prop.GetCapStnPageMode(iStationIndex))
			{
				com.privato.upos.pntr.cmd.BasePageMode pageMode = null;
				pageMode = this.CreatePageModeInstance(this.m_astrXmlPageModeClass[iStationIndex],
					this.m_astrXmlPageModeClassAssem[iStationIndex]);
				try
				{
					pageMode.InitializePageModeInstance(iStationIndex, prop);
					pageMode.SetCommandCreator((com.privato.upos.pntr.cmd.BaseCommandCreator)m_aobjCommandSetter[iStationIndex]);
					pageMode.SetDeviceCapability(this.m_objCapStruct);
					pageMode.SetImageInstance(this.m_aobjSetBitmap[iStationIndex]);
					// The Unicode page-mode manager needs the device-info file name, like the
					// Unicode analyzers.
					if (pageMode is com.privato.upos.pntr.cmd.UnicodePageModeManager)
					{
						((UnicodePageModeManager)pageMode).SetDeviceInfoFileName(GetDeviceInfoFileName());
					}
					// An IllegalParameterException from SetPrinterService is ignored, while the
					// same exception from the earlier setters aborts with code -1.
					try
					{
						pageMode.SetPrinterService(this);
					}
					catch (com.privato.uposcommon.IllegalParameterException)
					{
					}
					// Station 1 also receives the slip emphasis.
					if (iStationIndex == 1)
					{
						pageMode.SetEmphasis(this.m_iSlipEmphasis);
					}
				}
				catch (com.privato.uposcommon.IllegalParameterException ex)
				{
					throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
				}
				// The new object is stored only after all setters have succeeded.
				this.m_aobjPageMode[iStationIndex] = pageMode;
			}
		}

		/// <summary>
		/// RotatePrintを実行する。
		/// </summary>
		/// <param name="iStationIndex">プリンタのステーション番号</param>
		/// <param name="iRotateMode">回転モード</param>
		/// <param name="bAsyncMode">非同期出力ならTRUE</param>
		protected override void ExecuteRotatePrint(int iStationIndex, int iRotateMode, bool bAsyncMode)
		{
			// Bits 0x3000 are stripped to get the base mode, so 0x3102 gives 0x0102 (258). The
			// stripped value goes to the printer setting, and the full value to the RotatePrint
			// object.
			int currentRotateMode = iRotateMode & ~0x3000;

			// 旧モードを元にRotatePrintを複写する
			if (m_aobjRotatePrint[iStationIndex] != null)
			{
				// 90度モードならば、印字する
				if (m_aobjRotatePrint[iStationIndex].IsRotate90())
				{
					// On station 1, flushing 90-degree data is refused when the slip print side is
					// 2.
					if (iStationIndex == 1)
					{
						// プロパティを取得する印刷面を取得する
						int portLocation = m_objProperties.GetSlpPrintSide();
						if (portLocation == 2)
						{
							throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
						}
					}

					// Pending 90-degree data is sent before the mode changes. Commands are
					// appended for the independent properties and for those that differ between
					// the rotate setting and the current setting, so the printer returns to the
					// current state.
					if (m_aobjRotatePrint[iStationIndex].GetRotateData().Length != 0)
					{
						com.privato.uposcommon.util.ByteArray baData = new com.privato.uposcommon.util.ByteArray();
						baData.Append(m_aobjRotatePrint[iStationIndex].GetRotateData());

						BasePrinterSetting objStartSetting = m_aobjRotatePrint[iStationIndex].GetStartSetting();
						BasePrinterSetting objEndSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
						objStartSetting.SetBuffer(true);
						objEndSetting.SetBuffer(false);
						long iChangedProperties = m_objPrinterSetting.GetIndependentProperties();
						iChangedProperties = iChangedProperties | m_aobjRotatePrint[iStationIndex].GetPrintSetting().CompareProperties(objEndSetting);
						if (iChangedProperties != 0)
						{
							baData.Append(((com.privato.upos.pntr.cmd.BaseCommandCreator)m_aobjCommandSetter[iStationIndex]).GetAppendedCommand(iChangedProperties, objEndSetting));
						}
						m_objPrintStruct = m_aobjRotatePrint[iStationIndex].GetStatisticsPrintStruct();
						// An open transaction receives the data instead of a direct send.
						if (m_aobjTransactionPrint[iStationIndex] != null)
						{
							AddTransactionData(iStationIndex, baData.GetBytes(), objStartSetting, objEndSetting);
						}
						else
						{
							OutputDataStruct outStruct = new OutputDataStruct();
							outStruct.SetDataInformation(baData.GetBytes(), objStartSetting, objEndSetting, true);
							if (m_aobjRotatePrint[iStationIndex].GetESCCommandIncluded() == true)
							{
								this.m_bCreateResponseCommand = true;
							}
							try
							{

								try
								{
									// 90度印刷は同期で出力する
									SendOutputData(outStruct, bAsyncMode, true, false);
									SetPrintedData(m_objPrintStruct);
								}
								catch (PosControlException ex)
								{
									// A failed send restores the rotate data before rethrowing,
									// and the finally block clears m_objPrintStruct in every case.
									m_aobjRotatePrint[iStationIndex].UndoRotateData();
									throw ex;
								}
							}
							finally
							{
								m_objPrintStruct = null;
							}

						}
					}
				}
				// 各プロパティを初期化する
				m_aobjRotatePrint[iStationIndex].FlushRotateData();
				// The old object is flushed and dropped whether or not it was in 90-degree mode.
				m_aobjRotatePrint[iStationIndex] = null;
			}
			// Any mode other than 1 creates a new RotatePrint object from the XML class. It is
			// wired like the page-mode object and starts from the current printer setting.
			if (currentRotateMode != 1)
			{
				try
				{
					m_aobjRotatePrint[iStationIndex] = (com.privato.upos.pntr.cmd.BaseRotatePrint)CreateInstance(m_astrXmlRotateClass[iStationIndex], m_astrXmlRotateClassAssem[iStationIndex]);
				}
				catch (System.Exception ex)
				{
					throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
				}

				if(m_aobjRotatePrint[iStationIndex] is UnicodeRotatePrint)
				{
					((UnicodeRotatePrint)m_aobjRotatePrint[iStationIndex]).SetDeviceInfoFileName(this.GetDeviceInfoFileName());
				}
				try
				{
					
					m_aobjRotatePrint[iStationIndex].SetCommandCreator((com.privato.upos.pntr.cmd.BaseCommandCreator)m_aobjCommandSetter[iStationIndex]);
					m_aobjRotatePrint[iStationIndex].SetDeviceCapability(m_objCapStruct);
					m_aobjRotatePrint[iStationIndex].SetImageInstance(m_aobjSetBitmap[iStationIndex]);
					m_aobjRotatePrint[iStationIndex].SetPrinterService(this);
				}
				catch (com.privato.uposcommon.IllegalParameterException ex)
				{
					throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
				}
				m_aobjRotatePrint[iStationIndex].SetStartSetting(m_objPrinterSetting.GetPrinterSetting(iStationIndex));
				if (iStationIndex == 1)
				{
					m_aobjRotatePrint[iStationIndex].SetSlipEmphasis(m_iSlipEmphasis);
				}
			}
			if (m_aobjRotatePrint[iStationIndex] != null)
			{
				m_aobjRotatePrint[iStationIndex].SetMode(iRotateMode);
			}
			m_objPrinterSetting.SetRotationMode(currentRotateMode);
		}
		/// <summary>
		/// 印刷命令
		/// </summary>
		/// <param name="station">PrinterStation</param>
		/// <param name="strData">印刷文字列</param>
		public override void PrintNormal(PrinterStation station, String strData)
		{
			#region[code]
			lock (this)
			{
				if (station == PrinterStation.Receipt)
				{
					m_IsWriteToEJ = true;
				}

				// While an image struct is set, the call always throws after the open and station
				// checks: Illegal 1004 for null data, and Illegal 1005 otherwise.
				if(m_BarCodeImageStruct!=null)
				{//印字中に印刷命令が発行された。
					int intStation = (int)station;
					CheckOpenClaimEnable();
					this.GetStationIndex(intStation);
					if (strData == null)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}
					else
					{
						throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005);
					}
				}
				else
				{
					int intStation = (int)station;
					CheckOpenClaimEnable();
					int iStationIndex = this.GetStationIndex(intStation);
					if (strData == null)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					String sendData = strData;
					// Character sets 254 and 255 treat the string as binary. ConvertStringToBytes
					// decodes it with m_iBinaryConversion, and each byte becomes one char from 0
					// to 255, so byte 0xE3 becomes U+00E3.
					if (CharacterSet == 254
						|| CharacterSet == 255)
					{
						byte[] bBinaryData = null;
						try
						{
							bBinaryData = ConvertStringToBytes(strData , m_iBinaryConversion);
						}
						catch (PosControlException)
						{
							// Any conversion failure is reported as an illegal second parameter.
							throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
						}
						char[] cBinaryData = new char[bBinaryData.Length];
						for (int i = 0; i < cBinaryData.Length; i++)
						{
							cBinaryData[i] = (char)(bBinaryData[i] & 0xff);
						}
						sendData = new string(cBinaryData);
					}
					// CR/LF replacement runs after the binary step, on the converted string.
					sendData = ReplaceCRLF(sendData);

					// 90-degree rotation takes precedence; page mode and transaction mode are
					// considered only when it is off.
					bool bIsRotate90 = false;
					bool bTransactionMode = false;
					bool bIsPageMode = false;
					if (m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotate90())
					{
						bIsRotate90 = true;
					}
					if ((bIsRotate90 == false)
						&& (m_aobjPageMode[iStationIndex] != null)
						&& (m_aobjPageMode[iStationIndex].IsPageMode() == true))
					{
						bIsPageMode = true;
					}

					if (bIsRotate90 == false && m_aobjTransactionPrint[iStationIndex] != null)
					{
						bTransactionMode = true;
					}

					if (bIsPageMode == true)
					{
						ExecutePageModePrint(iStationIndex, sendData);
					}
					else if (bIsRotate90 == false)
					{
						ExecuteNormalPrint(iStationIndex, sendData, bTransactionMode, true, false);
					}
					else
					{
						ExecuteSidewayPrint(iStationIndex, sendData);
					}
				}
				m_IsWriteToEJ = false;
			}
			#endregion
		}
		/// <summary>
		/// 即時印刷
		/// </summary>
		/// <param name="station">PrinterStation</param>
		/// <param name="strData">印刷文字列</param>
		public override void PrintImmediate(PrinterStation station, String strData)
		{
			#region[code]
			lock (this)
			{
				if (station == PrinterStation.Receipt)
				{
					m_IsWriteToEJ = true;
				}
                
				// Uses the same image-struct guard, checks and binary conversion as PrintNormal.
				if(m_BarCodeImageStruct!=null)
				{//印字中に印刷命令が発行された。
					int intStation = (int)station;
					CheckOpenClaimEnable();
					this.GetStationIndex(intStation);
					if (strData == null)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}
					else
					{
						throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005);
					}
				}
				else
				{
					int intStation = (int)station;
					CheckOpenClaimEnable();
					int iStationIndex = this.GetStationIndex(intStation);
					if (strData == null)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					String sendData = strData;
					if (CharacterSet == 254
						|| CharacterSet == 255)
					{
						byte[] bBinaryData = null;
						try
						{
							bBinaryData = ConvertStringToBytes(strData ,m_iBinaryConversion);
						}
						catch (PosControlException)
						{
							throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
						}
						char[] cBinaryData = new char[bBinaryData.Length];
						for (int i = 0; i < cBinaryData.Length; i++)
						{
							cBinaryData[i] = (char)(bBinaryData[i] & 0xff);
						}
						sendData = new string(cBinaryData);
					}
					sendData = ReplaceCRLF(sendData);

					// 即時印刷処理開始
					m_objAsyncThread.WaitImmediateRequest(true, m_lXmlTransmitTimeout);
					try
					{
						ExecuteNormalPrint(iStationIndex, sendData, false, true, true);
					}
					finally
					{
						// 即時印刷処理完了
						m_objAsyncThread.WaitImmediateRequest(false, m_lXmlTransmitTimeout);
					}
				}
				m_IsWriteToEJ = false;
			}
			#endregion
		}

		/// <summary>
		/// データの妥当性を確認する
		/// </summary>
		/// <param name="station">PrinterStation</param>
		/// <param name="strData">印刷文字列</param>
		public override void ValidateData(PrinterStation station, String strData)
		{
			#region[code]
            
			lock (this)
			{
				// Runs the same guard and pre-checks as PrintNormal, then performs a dry analysis
				// of the data instead of printing it.
				if (m_BarCodeImageStruct != null)
				{
					int intStation = (int)station;
					CheckOpenClaimEnable();
					this.GetStationIndex(intStation);
					if (strData == null)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}
					else
					{
						throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005);
					}
				}
				else
				{
					int intStation = (int)station;
					CheckOpenClaimEnable();
					int iStationIndex = this.GetStationIndex(intStation);
					if (strData == null)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					String sendData = strData;
					if (CharacterSet == 254
						|| CharacterSet == 255)
					{
						byte[] bBinaryData = null;
						try
						{
							bBinaryData = ConvertStringToBytes(strData, m_iBinaryConversion);
						}
						catch (PosControlException)
						{
							throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
						}
						char[] cBinaryData = new char[bBinaryData.Length];
						for (int i = 0; i < cBinaryData.Length; i++)
						{
							cBinaryData[i] = (char)(bBinaryData[i] & 0xff);
						}
						sendData = new string(cBinaryData);
					}
					sendData = ReplaceCRLF(sendData);

					// 擬似的に印刷情報解析を行う
					try
					{
						String comClazz= m_astrXmlNormalClass[iStationIndex];
						// If the original data contains neither "\x1b|cA" nor "\x1b|rA", Replace
						// removes the _thermal substring from the class name, so X_thermal becomes
						// X.
						if(strData.IndexOf("\x1b|cA")== -1 && strData.IndexOf("\x1b|rA")==-1 && comClazz.IndexOf("_thermal")!=-1){
							comClazz = comClazz.Replace("_thermal","");
						}
						com.privato.upos.pntr.cmd.BaseAnalyzeESCSequence validate = (com.privato.upos.pntr.cmd.BaseAnalyzeESCSequence)
							CreateInstance(
							comClazz,
							this.m_astrXmlNormalClassAssem[iStationIndex]);
						validate.SetCommandCreator((com.privato.upos.pntr.cmd.BaseCommandCreator)m_aobjCommandSetter[iStationIndex]);
						validate.SetDeviceCapability(this.m_objCapStruct);
						if (m_aobjSetBitmap[iStationIndex] != null)
						{
							validate.SetImageInstance(m_aobjSetBitmap[iStationIndex]);
						}
                        
						validate.SetPrinterService(this);
						// プリンタ設定の更新
						BasePrinterSetting printerSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
						validate.SetDevicePrintersetting(printerSetting);
						validate.ValidateData(sendData, this.m_objProperties,printerSetting);
						validate.SetDevicePrintersetting(null);
					}
					catch (com.privato.upos.pntr.cmd.PrinterCommandException ex)
					{
						// Command exceptions keep both their code and their extended code, and any
						// other exception becomes code -1.
						throw new PosControlException(ex.GetMessage(), (ErrorCode)ex.GetErrorCode(), ex.GetErrorCodeExtended());
					}
					catch (System.Exception ex)
					{
						throw new PosControlException(ex.Message, (ErrorCode)(-1), ex);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// ロゴを格納する
		/// </summary>
		/// <param name="location">ロゴの位置</param>
		/// <param name="strData">ロゴ文字列</param>
		public override void SetLogo(PrinterLogoLocation location, String strData)
		{
			#region[code]
			lock (this)
			{
				// While an image struct is set, the location must be 1 or 2 and the data is
				// checked, and valid input still ends with Illegal 1005.
				if (m_BarCodeImageStruct != null)
				{
                
					CheckOpenClaimEnable();
					int intLocation = (int)location;
					if (intLocation < 1 || intLocation > 2)
					{
						throw new PosControlException("The 1st parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					// Null data, or data containing "\x1b|tL" or "\x1b|bL", is rejected as an
					// illegal second parameter.
					if (strData == null || strData.IndexOf("\x1b|tL") != -1 || strData.IndexOf("\x1b|bL") != -1)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}
					else
					{
						throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005);
					}
				}
				else
				{
					//バーコード印字中はエラーが返るのを先に解決
					int intLocation = (int)location;
					CheckOpenClaimEnable();
					if (intLocation < 1 || intLocation > 2)
					{
						throw new PosControlException("The 1st parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					if (strData == null || strData.IndexOf("\x1b|tL") != -1 || strData.IndexOf("\x1b|bL") != -1)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					String sendData = strData;
					if (CharacterSet == 254
						|| CharacterSet == 255)
					{
						byte[] bBinaryData = null;
						try
						{
							bBinaryData = ConvertStringToBytes(strData, m_iBinaryConversion);
						}
						catch (PosControlException)
						{
							throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
						}
						char[] cBinaryData = new char[bBinaryData.Length];
						for (int i = 0; i < cBinaryData.Length; i++)
						{
							cBinaryData[i] = (char)(bBinaryData[i] & 0xff);
						}
						sendData = new string(cBinaryData);
					}
					sendData = ReplaceCRLF(sendData);

					// The logo is stored in every non-null command setter, not just one station,
					// and the first failure stops the loop.
					int iCmdIndex = 0;
					// 全デバイスに実行する
					for (iCmdIndex = 0; iCmdIndex < m_aobjCommandSetter.Length; iCmdIndex++)
					{
						if (m_aobjCommandSetter[iCmdIndex] != null)
						{
							try
							{
								m_aobjCommandSetter[iCmdIndex].SetLogo(intLocation, sendData);
							}
							catch (com.privato.uposcommon.IllegalParameterException ex)
							{
								throw new PosControlException(ex.GetMessage(), (ErrorCode)(-1), ex);
							}
						}
					}
				}
			}
			#endregion
		}


		/// <summary>
		/// CheckHealth、DirectIOで呼ばれる内部処理
		/// </summary>
		/// <param name="command">コマンド番号</param>
		/// <param name="data">数値データ</param>
		/// <param name="obj">オブジェクトデータ</param>
		protected override void DirectIO(int command, ref int data, ref Object obj)
		{
			#region[code]
			lock (this)
			{
				// Open, claimed and enabled state is required before anything else. Command 201
				// raises m_IsWriteToEJ, and the finally block always lowers it.
				CheckOpenClaimEnable();
				if (command == 201)
				{
					m_IsWriteToEJ = true;
				}
				try
				{

					// Every command, including the unsupported ones, needs a non-null obj.
					if (obj == null)
					{
						throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					int timeoutMsec;
                    
					switch (command)
					{
						// Commands 1 and 900 are refused with Illegal 1003.
						case 1:
						case 900:
                        
							throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
						// Command 10000 passes a fixed 500 through a local variable, so the
						// caller's data value is neither used nor updated.
						case 10000:
							timeoutMsec = 500;
							base.DirectIO(10000, ref timeoutMsec, ref obj);
                        
							break;
						default:
							base.DirectIO(command, ref data, ref obj);
							break;
					}
				}
				finally
				{ 
					m_IsWriteToEJ = false;
				}
			}
			#endregion
		}

		/// <summary>
		/// デバイス密着コマンドを更新する。
		/// </summary>
		protected override void UpdateUsingCommand()
		{
			#region[Unicodeファイルの読込み部分]
			//印刷可能リストと、印刷不可の付加コードを結合
			int[] tmpCodes = this.m_objExFontHelper.GetFlexibleOnlyCodepage(0);
            
			// Rebuilds the same code list as InitializeUsingCommand and reloads the Unicode module
			// from the current device-info file, without touching the capability or command
			// strings.
			int[] implementedCodes;
			if (tmpCodes != null) {

				implementedCodes = new int[tmpCodes.Length + 2];
				for (int i = 0; i < tmpCodes.Length; i++) {
					implementedCodes[i] = tmpCodes[i];
				}

			} else {
				implementedCodes = new int[2];
			}
            
			implementedCodes[implementedCodes.Length-2]=0x00ff;
			implementedCodes[implementedCodes.Length-1]=0x00fe;

			UnicodeByteArray.EnabledModule(this.GetDeviceInfoFileName(),
				this.m_objExFontHelper.GetExtendedBlankSet(),
				implementedCodes);
			#endregion
		}
        
		/// <summary>
		/// 初期化完了イベントの受信
		/// </summary>
		/// <param name="event_Renamed">初期化完了イベント</param>
		public override void NotifyInitComplete(PrinterInitializeEvent event_Renamed)
		{
			// When the version string is "false", a pending enable is completed by EnableDevice
			// and the service is marked as initialized.
			String strUposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (strUposVersion.Equals("false"))
			{
				if (m_bDuringDeviceEnabled == true)
				{
					// Diable StateにしなくてはいけないのでInvoke
					EnableDevice();
					m_bDuringDeviceEnabled = false;
				}

				m_bInitialized = true;
			}

			// With statistics enabled, the reset count is recorded and the data saved. A non-empty
			// device serial that differs from a non-empty stored serial recreates the statistics
			// instance for the new device.
			if (m_bXmlSupportStats)
			{
				m_objServiceHelper.NotifyInitialization(false, event_Renamed.GetResetCount());
				m_objServiceHelper.SaveStatisticsData(false);

				// 統計情報接続中でないときにシリアルを初めて取得できて不一致の場合の保存処理
				if (m_objPrinterInit.GetSerialNo() != null 
					&& m_objPrinterInit.GetSerialNo().Length != 0 
					&& m_objServiceHelper.GetDeviceSerialNumber() != null 
					&& m_objServiceHelper.GetDeviceSerialNumber().Length != 0 
					&& !m_objServiceHelper.GetDeviceSerialNumber().Equals(m_objPrinterInit.GetSerialNo()))
				{
					m_objServiceHelper.DeleteStatisticsInstance();
                    
					m_objServiceHelper.CreateDataStruct(
						m_strXmlStatisticsClass, 
						m_strXmlStatisticsClassAssem, 
						this.m_objPrinterInit.GetSerialNo(), 
						this.m_objPrinterInit.GetFirmVersion(),
						this.m_objPortInitStruct.GetPortType(),
						this.m_strPhysicalDeviceName);

					m_objServiceHelper.CreateStatisticsInstance(m_objPort);
				}
			}

			// A reset count above m_iResetCounter re-applies the saved device setting first. In
			// both branches the Unicode character settings are reset and chosen by kanji type: 2
			// gives 8; 4 and 16 give 0 or 15 depending on the flag from InitializeServiceSetting;
			// anything else gives 0, always with kanji mode -1.
			if (event_Renamed.GetResetCount() > m_iResetCounter)
			{
				if (m_objDeviceSetting != null)
				{
					m_objDeviceSetting.UpdateProperties(null);

					if (null != this.m_objPrinterSetting)
					{
						m_objPrinterSetting.ResetCharacterSettingForUnicode();
						int kanjiType = (int)m_objPrinterInit.GetDeviceSetting(2);
						switch (kanjiType)
						{
							case 2:
								m_objPrinterSetting.SetInternationalCharForUnicode(8);
								m_objPrinterSetting.SetKanjiModeForUnicode(-1);
								break;
							case 16:
							case 4:
								if (m_bXMLDefalutICSMatchingUnicodeModule == true)
								{
									m_objPrinterSetting.SetInternationalCharForUnicode(0);
								}
								else
								{
									m_objPrinterSetting.SetInternationalCharForUnicode(15);
								}
								m_objPrinterSetting.SetKanjiModeForUnicode(-1);
								break;
							default:
								m_objPrinterSetting.SetInternationalCharForUnicode(0);
								m_objPrinterSetting.SetKanjiModeForUnicode(-1);
								break;
						}
					}
				}

			}
			else
			{
				//デバイスのパラメータが切り替わっている可能性があるため。
				if (m_objDeviceSetting != null && null != this.m_objPrinterSetting)
				{
					m_objPrinterSetting.ResetCharacterSettingForUnicode();
					int kanjiType = (int)m_objPrinterInit.GetDeviceSetting(2);
					switch (kanjiType)
					{
						case 2:
							m_objPrinterSetting.SetInternationalCharForUnicode(8);
							m_objPrinterSetting.SetKanjiModeForUnicode(-1);
							break;
						case 16:
						case 4:
							if (m_bXMLDefalutICSMatchingUnicodeModule == true)
							{
								m_objPrinterSetting.SetInternationalCharForUnicode(0);
							}
							else
							{
								m_objPrinterSetting.SetInternationalCharForUnicode(15);
							}
							m_objPrinterSetting.SetKanjiModeForUnicode(-1);
							break;
						default:
							m_objPrinterSetting.SetInternationalCharForUnicode(0);
							m_objPrinterSetting.SetKanjiModeForUnicode(-1);
							break;
					}
				}
			}

			((com.privato.upos.pntr.state.BaseConfirmState)m_objConfirmState).EndInitialize(event_Renamed.GetResetCount());
		}

		#endregion




		/// <summary>
		/// ブザーを鳴らす。
		/// </summary>
		public virtual void ThermalBuzzer()
		{
			// Open, claimed and enabled state is required, and async mode is refused with Illegal
			// 1005.
			CheckOpenClaimEnable();

			bool bAsyncMode = m_objProperties.GetAsyncMode();
			if (bAsyncMode == true)
			{
				// Under asynchronous output.
				throw new PosControlException("Under asynchronous output.", ErrorCode.Illegal, 1005);
			}

			int iStationIndex = GetStationIndex((int)PrinterStation.Receipt);
			// A one-byte command is sent on the receipt station. The end setting is cloned before
			// the start setting's buffer flag is set, so the end setting keeps the previous flag.
			byte[] baOutputData = new byte[] {0x1e};
			BasePrinterSetting objSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			BasePrinterSetting objEndSetting = (BasePrinterSetting) objSetting.Clone();
			objSetting.SetBuffer(true);

			OutputDataStruct outputData = new OutputDataStruct();
			outputData.SetDataInformation(baOutputData, objSetting, objEndSetting, true);
			SendOutputData(outputData, AsyncMode, true, false);
		}
	}
}
