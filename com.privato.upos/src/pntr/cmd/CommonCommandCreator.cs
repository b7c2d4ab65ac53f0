/*
 * Builds printer command byte sequences from stored command prefixes, one per printer function. A
 * setter normalises null to an empty string and accepts only an empty string or its listed
 * prefixes, throwing IllegalParameterException for anything else. The matching getter checks the
 * stored string against those exact values, appends parameter bytes derived from its arguments,
 * and otherwise returns an empty array. Many getters also read the device capability object for
 * station presence, head type, cutter type and font limits, so SetDeviceCapability has to run
 * before them. GetAppendedCommand walks a bit mask of changed settings, concatenates the matching
 * getters' output and ends with ResetESCSequence. Sideway, label-counter, maintenance-counter and
 * character-code commands are forwarded unchanged to helper objects created in the constructor.
 */
using System;
using System.Text;
using System.Drawing;

namespace com.privato.upos.pntr.cmd
{
	//******************************************************************************************
	// CommonCommandCreator
	//******************************************************************************************
	//******************************************************************************************
	/// <summary>
	/// CommonCommandCreator
	/// </summary>
	/// <version>version 1.0.0 18/11/2005</version>
	public class CommonCommandCreator : BaseCommandSetter, BaseCommandCreator
	{
		//******************************************************************************************
		// field
		//******************************************************************************************
		#region field

		protected DeviceCapabilityStruct			m_objDeviceCapabilityStruct;
		/// <summary>
		/// Helper creators built once in the constructor. The forwarding Set and Get methods
		/// further down pass their arguments straight to them, and this class keeps no command
		/// fields of its own for those functions.
		/// </summary>
		protected CommonCharacterCode				m_objCharacterCodeCreator;
		protected CommonLabelCounter				m_objLabelCounterCreator;
		protected CommonMaintenanceCounter			m_objMaintenanceCounterCreator;
		protected CommonSidewayCommand				m_objSidewayCommandCreator;
		/// <summary>
		/// Logo data kept by SetLogo and returned by GetLogo. Both start empty, so GetLogo returns
		/// an empty string for either location until a logo has been stored.
		/// </summary>
		protected string							m_strTopLogo					= "";
		protected string							m_strBottomLogo				= "";
		/// <summary>
		/// Stored command prefixes, all starting empty. The getters treat an empty value (or any
		/// value other than the ones they test for) as "not available" and return an empty array.
		/// The setters below only ever store an empty string or one of the exact prefixes they
		/// list.
		/// </summary>
		protected string							m_strPrintLFCommand			= "";
		protected string							m_strUnitFeedCommand			= "";
		protected string							m_strSelectPrinterCommand		= "";
		protected string							m_strClearErrorCommand		= "";
		protected string							m_strGetStatusRealtimeCommand	= "";
		protected string							m_strPanelSwitchCommand		= "";
		protected string							m_strClearDataCommand			= "";
		protected string							m_strSelectSettingSheetCommand = "";
		protected string							m_strSelectActiveSheetCommand	= "";
		protected string							m_strCutterCommand			= "";
		protected string							m_strMarkFeedCommand			= "";
		protected string							m_strSlipRemoveCommand		= "";
		protected string							m_strSlipReverseEject			= "";
		protected string							m_strSlipReleaseCommand		= "";
		protected string							m_strSlipSideCommand			= "";
		protected string							m_strSlipCheckCanTOF			= "";
		protected string							m_strSlipTofCommand			= "";
		protected string							m_strSlipLedCommand			= "";
		protected string							m_strSlipCancelInsertionCommand = "";
		protected string							m_strSlipRemainCommand		= "";
		protected string							m_strSlipBeginInsertion		= "";
		protected string							m_strSlipEndInsertion			= "";
		protected string							m_strAlignmentCommand			= "";
		protected string							m_strLeftMarginCommand		= "";
		protected string							m_strPrintTwoCommand			= "";
		protected string							m_strCondenseCommand			= "";
		protected string							m_strSetLfCommand				= "";
		protected string							m_strReverseFeedCommand		= "";
		protected string							m_strUnitReverseFeedCommand	= "";
		protected string							m_strBoldCommand				= "";
		protected string							m_strFontCommand				= "";
		protected string							m_strKanjiFontCommand			= "";
		protected string							m_strFontTypeCommand			= "";
		protected string							m_strUnderlineCommand			= "";
		protected string							m_strKanjiUnderlineCommand	= "";
		protected string							m_strFontSizeCommand			= "";
		protected string							m_strReverseVideoCommand		= "";
		protected string							m_strColorCommand				= "";
		protected string							m_strFullColorCommand			= "";
		protected string							m_strSelectPrintSheetCommand	= "";
		protected string							m_strStampCommand				= "";
		protected string							m_strQualityCommand			= "";
		protected string							m_strLineHeadCommand			= "";
		protected string							m_strPrintFlashBitmapCommand	= "";
		protected string							m_strSlipClampTimeCommand		= "";    
		protected string							m_strCutterFuncBCommand		= "";
		protected string							m_strPrintFlashBitmapColorCommand	= "";
		protected string							m_strSoundMelodyCommand		= "";
		#endregion

		//******************************************************************************************
		// constructor/destructor
		//******************************************************************************************
		#region constructor/destructor
		//******************************************************************************************
		/// <summary>コンストラクタ</summary>
		public CommonCommandCreator()
		{
			// The device capability object is not created here. It stays unset until
			// SetDeviceCapability is called, and any getter that reads it dereferences it
			// directly, so calling such a getter first ends in a NullReferenceException.
			this.m_objCharacterCodeCreator	= new CommonCharacterCode();
			this.m_objLabelCounterCreator		= new CommonLabelCounter();
			this.m_objMaintenanceCounterCreator= new CommonMaintenanceCounter();
			this.m_objSidewayCommandCreator   = new CommonSidewayCommand();			
		}
		#endregion

		//******************************************************************************************
		// public method 
		//******************************************************************************************
		#region public method  
		//==========================================================================================
		// method : SetDeviceCapability
		//==========================================================================================
		/// <summary>
		/// 機種個別の機能定義を設定する
		/// </summary>
		/// <param name="objDeviceCapability">DeviceCapabilityStruct instance</param>
		/// <returns>No return value</returns>
		public virtual void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability)
		{			
			// Later calls read the capability through this field, including GetAppendedCommand,
			// the sheet selectors, the cutter, the font and underline builders and the quality
			// builders. Calling this again simply replaces what those getters see from then on.
			this.m_objDeviceCapabilityStruct = objDeviceCapability;			
			return;
		}

		//==========================================================================================
		/// <summary>
		/// GetAppendedCommand
		/// ユーザー設定の差分コマンドを取得する。
		/// </summary>
		/// <param name="lDifferenceSetting"></param>
		/// <param name="objPrinterSetting"></param>
		/// <returns>The byte array which retains the command to be appended.</returns>
		//==========================================================================================
		public virtual byte[] GetAppendedCommand(long lDifferenceSetting, com.privato.upos.pntr.prop.BasePrinterSetting objPrinterSetting)
		{
			// Turns the difference mask into one command stream. Each DIFF_ bit that is set runs
			// its block below in the fixed order written here, and most blocks skip output when
			// the property reads -1. Three local flags carry state between blocks. The sheet flag
			// keeps the line-spacing and left-margin blocks from selecting the setting sheet
			// twice. The alignment and margin flags tell ResetESCSequence not to overwrite values
			// this call already handled. For example, a mask holding only DIFF_LINE_SPACING and
			// DIFF_LEFT_MARGIN yields one sheet selection, then the spacing command, then the
			// margin command.
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();
			bool bSelectSettingSheet							= false;
			bool bDoAlignmentAfterRestoreCharacterSetting		= false;
			bool bDoLeftMarginAfterRestoreCharacterSetting	= false;
			
			// SlipSelection
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_SLIP_SELECTION) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_SLIP_SELECTION)
			{
				// For the slip station the concrete slip type comes from GetSlipSelection; other
				// stations are used as they are. A result of -1 appends nothing.
				int iStationToBeSelected = objPrinterSetting.GetStation();
				if(iStationToBeSelected == BasePOSKeywords.PTR_S_SLIP)
				{
					iStationToBeSelected = objPrinterSetting.GetSlipSelection();
				}
				if(iStationToBeSelected != -1)
				{
					// The second station is passed as -1. GetCommandSelectPrintSheet then encodes
					// only the first station's bit, provided -1 matches none of its station cases.
					objByteArray.Append(GetCommandSelectPrintSheet(iStationToBeSelected, -1));
				}
			}
			
			// CharacterSet
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_CHARACTER_SET) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_CHARACTER_SET)
			{
				int iCharacterSet = objPrinterSetting.GetCharacterSet();					
				if(iCharacterSet != -1)
				{
					// The kanji flag is true when the device reports at least one kanji font for
					// the current station. The international flag is true when an international
					// character value is set. This dereferences the capability object, so
					// SetDeviceCapability must already have run.
					objByteArray.Append(GetCommandCodepage(iCharacterSet, (this.m_objDeviceCapabilityStruct.GetKanjiFontNumber(objPrinterSetting.GetStation()) > 0), (objPrinterSetting.GetInternationalCharacter() != -1)));
				}
			}
			
			// InternationalCharacter
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_INTERNATIONAL_CHARACTER) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_INTERNATIONAL_CHARACTER)
			{
				int iInternationalCharacter = objPrinterSetting.GetInternationalCharacter();						
				if(iInternationalCharacter != -1)
				{
					objByteArray.Append(GetCommandInternationalChar(iInternationalCharacter));
				}
			}

			// FontTypeface
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_FONT_TYPEFACE) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_FONT_TYPEFACE)
			{
				// Three cases decide whether a quality command goes out before the typeface. The
				// OCR-B name forces high quality. An empty name uses the letter-quality property,
				// which is skipped when it is -1. Any other name sends no quality command at all.
				// The font-type command then follows whenever the typeface index is not -1.
				int iFontTypePalce				= objPrinterSetting.GetFontTypeface();
				string strFontTypeFaceName		= objPrinterSetting.GetFontTypefaceName();
				if(iFontTypePalce != -1)
				{
					int iLetterQuality = BasePOSKeywords.PTR_LQ_HIGH;
					if(strFontTypeFaceName.Equals(BasePOSKeywords.PTR_TP_OCRB))
					{
						// If the font type face is OCR-B, set the high quality forcibly.
						objByteArray.Append(GetCommandQuality(iLetterQuality, objPrinterSetting.GetStation()));
					}
					else if(strFontTypeFaceName.Equals(""))
					{
						// If the font type face is not designated, set quality by the property of quality
						iLetterQuality = objPrinterSetting.GetLetterQuality();
						if(iLetterQuality != -1)
						{
							objByteArray.Append(GetCommandQuality(iLetterQuality, objPrinterSetting.GetStation()));
						}
					}
					objByteArray.Append(GetCommandFontType(iFontTypePalce, objPrinterSetting.GetStation()));
				}
			}
			
			// RotationMode
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_ROTATION_MODE) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_ROTATION_MODE)
			{
				// Only two rotation modes produce output. PTR_RP_NORMAL asks GetCommandUpsideDown
				// for false and PTR_RP_ROTATE180 for true. Any other mode leaves bRotateField
				// false, so nothing is appended. Unlike the other blocks, there is no -1 check
				// here.
				bool bRotateVertical180Field = false;
				bool	bRotateField = false;
				if(objPrinterSetting.GetRotationMode() == BasePOSKeywords.PTR_RP_NORMAL)
				{
				bRotateVertical180Field = false;
				bRotateField = true;
				}
				else if(objPrinterSetting.GetRotationMode() == BasePOSKeywords.PTR_RP_ROTATE180)
				{
				bRotateVertical180Field = true;
				bRotateField = true;
				}
				if(bRotateField == true)
				{
				objByteArray.Append(GetCommandUpsideDown(bRotateVertical180Field));
				}
			}

			// FontIndex
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_FONT_INDEX) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_FONT_INDEX)
			{
				// The font is requested with bold off, underline PTR_UL_OFF and height and width
				// 0. In the combined-attribute form of GetCommandFont the height and width bits
				// therefore stay clear. ResetESCSequence re-sends these attributes at the end when
				// DIFF_PROCESS_PARAMETER is also set.
				int iFontIndex = objPrinterSetting.GetFontIndex();
				int iStationType = objPrinterSetting.GetStation();
				if(iFontIndex != -1)
				{
					objByteArray.Append(GetCommandFont(iFontIndex,false,BasePOSKeywords.PTR_UL_OFF,0,0,iStationType));
				}
			}
			
			// LineHeight
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LINE_HEIGHT) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LINE_HEIGHT)
			{
				int iLineHeight = objPrinterSetting.GetLineHeight();
				if(iLineHeight != -1)
				{
					// GetCommandCondense is protected and virtual, so a subclass can change how
					// line height is encoded. In this class, values above 255 produce nothing.
					objByteArray.Append(GetCommandCondense(iLineHeight, objPrinterSetting.GetStation()));
				}
			}

			// LetterQuality
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LETTER_QUALITY) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LETTER_QUALITY)
			{
				// If the typeface block above already sent a quality command, this block sends a
				// second one. The letter-quality value is then the last one in the stream.
				int iLetterQuality = objPrinterSetting.GetLetterQuality();
				if(iLetterQuality != -1)
				{
					objByteArray.Append(GetCommandQuality(iLetterQuality, objPrinterSetting.GetStation()));
				}
			}

			// LineSpacing
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LINE_SPACING) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LINE_SPACING)
			{
				int iLineSpacing = objPrinterSetting.GetLineSpacing();
				if(iLineSpacing != -1)
				{
					// The sheet is selected only once per call and only before the spacing value.
					// The flag becomes true only when a station was known, so with a -1 station
					// the left-margin block below tries the selection again.
					if(bSelectSettingSheet == false)
					{
						int iStationToBeSelected = objPrinterSetting.GetStation();
						if(iStationToBeSelected == BasePOSKeywords.PTR_S_SLIP)
						{
							iStationToBeSelected = objPrinterSetting.GetSlipSelection();
						}

						if(iStationToBeSelected != -1)
						{
							objByteArray.Append(GetCommandSelectSettingSheet(iStationToBeSelected));
							bSelectSettingSheet = true;
						}						
					}
					objByteArray.Append(GetCommandSetLF(iLineSpacing));
				}
			}
			
			// Alignment
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_ALIGNMENT) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_ALIGNMENT)
			{
				int iAlignment = objPrinterSetting.GetAlignment();
				if(iAlignment != -1)
				{
					objByteArray.Append(GetCommandAlignment(iAlignment, objPrinterSetting.GetStation()));
				}
				// The flag is set whenever the alignment bit is present, even when the value was
				// -1 and nothing was sent. That alone stops ResetESCSequence from appending the
				// default alignment.
				bDoAlignmentAfterRestoreCharacterSetting = true;
			}
			
			// LeftMargin
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LEFT_MARGIN) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_LEFT_MARGIN)
			{
				int iLeftMargin = objPrinterSetting.GetLeftMargin();
				if(iLeftMargin != -1)
				{
					// Shares the sheet flag with the line-spacing block. When both bits are set,
					// the sheet selection sent there already covers this margin, and none is sent
					// again.
					if(bSelectSettingSheet == false)
					{
						int iStationToBeSelected = objPrinterSetting.GetStation();
						if(iStationToBeSelected == BasePOSKeywords.PTR_S_SLIP)
						{
							iStationToBeSelected = objPrinterSetting.GetSlipSelection();
						}

						if(iStationToBeSelected != -1)
						{
							objByteArray.Append(GetCommandSelectSettingSheet(iStationToBeSelected));
							bSelectSettingSheet = true;
						}						
					}

					objByteArray.Append(GetCommandLeftMargin(iLeftMargin, objPrinterSetting.GetStation()));
				}
				// Set regardless of the margin value, just like the alignment flag.
				// ResetESCSequence then leaves the left margin alone instead of sending margin 0.
				bDoLeftMarginAfterRestoreCharacterSetting	= true;
			}

			// CharacterSetting
			// To avoid influence by the preceding escape sequence, return(reset) the character setting at the last.
			if((lDifferenceSetting & com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_PROCESS_PARAMETER) == com.privato.upos.pntr.prop.BasePrinterSetting.DIFF_PROCESS_PARAMETER)
			{
				// The two flags are passed so that the reset restores only the alignment and
				// margin this call did not just set.
				objByteArray.Append(ResetESCSequence(objPrinterSetting, bDoAlignmentAfterRestoreCharacterSetting, bDoLeftMarginAfterRestoreCharacterSetting));
			} 
			
			
			// With a zero mask no block runs and nothing has been appended to the builder.
			bytesRetrun = objByteArray.GetBytes(); 
			return bytesRetrun;
		}

        //==========================================================================================

        //******************************************************************************************
        /// <summary>
        /// SetLogo
        /// LOGOのイメージを設定する。
        /// </summary>
        /// <param name="iLocation">LOGO印字位置。</param>
        /// <param name="strData">LOGOのデータ</param>
        //******************************************************************************************
        public virtual void SetLogo(Int32 iLocation, string strData)
		{
			// Both checks run before anything is stored, so a rejected call leaves both logos as
			// they were.
			if (iLocation != BasePOSKeywords.PTR_L_TOP && iLocation != BasePOSKeywords.PTR_L_BOTTOM)
			{
				throw new com.privato.uposcommon.IllegalParameterException(BasePOSKeywords.OPOS_E_ILLEGAL, "The first parameter is an invalid parameter.");
			}

			// Null is rejected, but an empty string is accepted; storing it makes GetLogo return
			// empty again for that location.
			if (strData == null)
			{
				throw new com.privato.uposcommon.IllegalParameterException(BasePOSKeywords.OPOS_E_ILLEGAL, "The second parameter is an invalid parameter.");
			}

			// No default case is needed, because the check above already limited the location to
			// top or bottom.
			switch(iLocation)
			{
				case BasePOSKeywords.PTR_L_TOP:	
					this.m_strTopLogo		= strData;
					break;
				case BasePOSKeywords.PTR_L_BOTTOM:	
					this.m_strBottomLogo	= strData;
					break;
			}
			
			return;
		}

		/// <summary>
		/// GetLogo
		/// ロゴのイメージを取得する
		/// </summary>
		/// <param name="iLocation">取得したいロゴ印字位置。</param>
		/// <returns>ロゴのイメージ</returns>
		public virtual string GetLogo(Int32 iLocation)
		{
			// Unlike SetLogo, an unknown location does not throw here; the method falls through
			// and returns an empty string.
			switch(iLocation)
			{
				case BasePOSKeywords.PTR_L_TOP:
					return this.m_strTopLogo;
				case BasePOSKeywords.PTR_L_BOTTOM:
					return this.m_strBottomLogo;
				default:
					break;
			}
		
			return "";
		}

		/// <summary>
		/// 改行コマンド（ポジションはOPOS側で付加する） (expansion for Sideway)
		/// （実はセット機構がないのでジェネリックに持っていくべき）
		/// </summary>
		/// <param name="strNewCommand">改行コマンド（ポジションはOPOS側で付加する）</param>
		public virtual void SetCommandPrintLF(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// The field is cleared before validation. A rejected value therefore throws and leaves
			// the line-feed command disabled rather than keeping the previous one. Null is turned
			// into an empty string and disables the command without an error.
			this.m_strPrintLFCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001Bd"))
			{
				this.m_strPrintLFCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandPrintLF.");
			}			
		}


		/// <summary>		
		/// 改行コマンドを取得する。
		/// </summary>
		/// <param name="iLfNumber">コマンド個数</param>
		/// <returns>コマンドバイトデータ。</returns>
		public virtual byte[] GetCommandPrintLF(Int32 iLfNumber)
		{
			byte[] bytesRetrun	= new byte[0];

			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Counts above 255 are split into repeated prefix-plus-count commands, each count at
			// most 255. For example, 600 becomes counts 255, 255 and 90. A count of 0 still emits
			// one command carrying 0, because the do-while body runs once. Negative counts, or a
			// disabled command, give an empty array.
			if(m_strPrintLFCommand.Equals("\u001Bd") && iLfNumber >= 0)
			{
				do
				{
					byte byBuffer ;
					if(iLfNumber > 255)
					{
						byBuffer	 = (byte)255;
						iLfNumber  -= 255;
					}
					else
					{
						byBuffer	 = (byte)iLfNumber;
						iLfNumber	 = 0;
					}
					objByteArray.Append(m_strPrintLFCommand);
					objByteArray.Append(byBuffer);
				}
				while(iLfNumber != 0);
				
				bytesRetrun = objByteArray.GetBytes();
			}
						
			return bytesRetrun;
		}

		/// <summary>
		/// 一行分のフィードを行う。
		/// </summary>
		/// <param name="strNewCommand">改行コマンド。</param>
		public virtual void SetCommandUnitFeed(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Cleared first, so a rejected string leaves unit feed disabled. Only the one prefix
			// or empty is accepted.
			this.m_strUnitFeedCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1BJ"))
			{
				this.m_strUnitFeedCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandUnitFeed.");
			}
		}


		/// <summary>
		/// 一行数のフィードを取得する。		
		/// </summary>
		/// <param name="iFeed">改行行数</param>
		/// <returns>コマンドバイトデータ。</returns>
		public virtual byte[] GetCommandUnitFeed(Int32 iFeed)
		{
			byte[] bytesRetrun = new byte[0];

			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			if(m_strUnitFeedCommand.Equals("\x1BJ"))
			{		
				// Negative amounts return before the loop. The loop then splits large amounts the
				// same way as GetCommandPrintLF: 255 gives one count of 255, 510 gives two, and
				// 600 gives 255, 255 and 90.
				if(iFeed < 0)
				{
					return bytesRetrun;	
				}

				do
				{
					byte byBuffer ;

					if(iFeed >= 255)
					{
						byBuffer	 = (byte)255;
						iFeed		-= 255;
					}
					else
					{
						byBuffer	= (byte)iFeed;
						iFeed		= 0;
					}
					objByteArray.Append(m_strUnitFeedCommand);
					objByteArray.Append(byBuffer);
				}
				while(iFeed != 0);

				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// プリンタのリセットコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">プリンタのリセットコマンド。</param>
		public virtual void SetCommandSelectPrinter(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one prefix or empty. A rejected value throws after the field has
			// already been cleared.
			this.m_strSelectPrinterCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1B=\x01"))
			{
				this.m_strSelectPrinterCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSelectPrinter.");
			}
		}


		/// <summary>
		/// プリンタのリセットコマンドを取得する。		
		/// </summary>
		/// <returns>プリンタのリセットコマンドのコマンド。</returns>
		public virtual byte[] GetCommandSelectPrinter()
		{
			byte[] bytesRetrun = new Byte[0];

			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// The stored prefix is the whole command; no parameter byte is added.
			if(m_strSelectPrinterCommand.Equals("\x1B=\x01"))
			{	
				objByteArray.Append(m_strSelectPrinterCommand);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// エラーのクリアコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">エラークリアコマンド</param>
		public virtual void SetCommandClearError(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Only an empty string, or null turned into one, is accepted here; any other string
			// throws after the field has been cleared.
			this.m_strClearErrorCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals(""))
			{
				this.m_strClearErrorCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandClearError.");
			}
		}


		/// <summary>
		/// エラー状態クリアコマンドの取得 	
		/// 解析出来ないコマンドだった等原因の時に、どこで解析不能なのか判別するのに使われる。
		/// </summary>
		/// <returns>エラークリアコマンド</returns>
		public virtual byte[] GetCommandClearError()
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// The command counts as enabled only while the stored value is empty, and what gets
			// appended is that empty value.
			if(m_strClearErrorCommand.Equals(""))
			{	
				objByteArray.Append(m_strClearErrorCommand);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 状態リアルタイム取得コマンド
		/// </summary>
		/// <param name="strNewCommand">状態リアルタイム取得コマンド。</param>
		public virtual void SetCommandGetStatusRealTime(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one real-time status prefix or empty; a rejected value throws after
			// clearing.
			this.m_strGetStatusRealtimeCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x10\x04"))
			{
				this.m_strGetStatusRealtimeCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandGetStatusRealTime.");
			}
		}


		/// <summary>
		/// 状態リアルタイム取得コマンドを取得する。
		/// </summary>
		/// <param name="iStatusType">状態リアルタイム取得コマンド。</param>
		/// <returns>状態リアルタイム取得コマンド。</returns>
		public virtual byte[] GetCommandGetStatusRealTime(Int32 iStatusType)
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Maps each status type to a data byte from 1 to 6. The three slip types are answered
			// only when the device reports the matching station; the roll-slip query accepts
			// either a roll or an ejector slip. An unknown type returns empty. For example,
			// PTR_RT_SENSOR gives the prefix followed by 3.
			if(m_strGetStatusRealtimeCommand.Equals("\x10\x04"))
			{
				byte byData = 0;
				switch(iStatusType)
				{
					case BasePOSKeywords.PTR_RT_CHARACTER:
						byData = 1;
						break;
					case BasePOSKeywords.PTR_RT_ROWNO:
						byData = 2;
						break;
					case BasePOSKeywords.PTR_RT_SENSOR:
						byData = 3;
						break;
					case BasePOSKeywords.PTR_RT_ROLL_SLIP:
						if(!m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_ROLL_SLIP) &&
							!m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_EJECTOR_SLIP)		)
						{
							return bytesRetrun;
						}
						byData = 4;
						break;
					case BasePOSKeywords.PTR_RT_TRACK_SLIP:
						if(!m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_TRACK_SLIP))
						{
							return bytesRetrun;
						}
						byData = 5;
						break;
					case BasePOSKeywords.PTR_RT_BRIDGE_SLIP:
						if(!m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_BRIDGE_SLIP))
						{
							return bytesRetrun;
						}
						byData = 6;
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strGetStatusRealtimeCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// プリンタコントロールのコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">プリンタコントロールのコマンド。</param>
		public virtual void SetCommandPanelSwitch(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one panel-switch prefix or empty, clearing the field before the
			// check.
			this.m_strPanelSwitchCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001Bc5"))
			{
				this.m_strPanelSwitchCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandPanelSwitch.");
			}
		}


		/// <summary>
		/// プリンタコントロールのコマンドを取得する。		
		/// </summary>
		/// <returns>プリンタコントロールのコマンド。</returns>
		public virtual byte[] GetCommandPanelSwitch(bool bSwitch)
		{
			byte[] bytesRetrun		= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();		
			// The data byte is the inverse of the flag: true sends 0 and false sends 1.
			if(m_strPanelSwitchCommand.Equals("\u001Bc5"))
			{
				byte byBuffer3 = 0x00;
				if(bSwitch)
				{
					byBuffer3 = 0x00;
				}
				else
				{
					byBuffer3 = 0x01;
				}
				objByteArray.Append(m_strPanelSwitchCommand);
				objByteArray.Append(byBuffer3);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// データのクリアコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">データクリアコマンド。</param>
		public virtual void SetCommandClearData(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// As with the clear-error setter, only an empty string passes, and anything else
			// throws after the field is cleared.
			this.m_strClearDataCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals(""))
			{
				this.m_strClearDataCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandClearData.");
			}
		}


		/// <summary>
		/// データクリアコマンド。		
		/// </summary>
		/// <returns>データクリアコマンド。</returns>
		public virtual byte[] GetCommandClearData()
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Enabled only while the stored value is empty; the appended content is that empty
			// value.
			if(m_strClearDataCommand.Equals(""))
			{	
				objByteArray.Append(m_strClearDataCommand);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// シートの選択を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">シートを選択するするコマンド。</param>
		public virtual void SetCommandSelectSettingSheet(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one sheet-selection prefix or empty. The field is cleared first, so
			// a rejected call disables the selection.
			this.m_strSelectSettingSheetCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001Bc1"))
			{
				this.m_strSelectSettingSheetCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSelectSettingSheet.");
			}
		}


		/// <summary>
		/// シート選択を選択するコマンドを取得する。		
		/// </summary>
		/// <param name="iStationIndex">選択したいステーションのインデックス</param>
		/// <returns>シート選択を行うコマンド</returns>
		public virtual byte[] GetCommandSelectSettingSheet(Int32 iStationIndex)
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			
		
			// Counts how many of the five slip-type stations the device reports. With one or none,
			// no selection command is produced and an empty array returns. Otherwise the station
			// maps to a single bit: roll 1, ejector 2, track 4, bridge 8. For example, a device
			// with track and bridge slips selecting bridge gives the prefix followed by 8.
			if(m_strSelectSettingSheetCommand.Equals("\u001Bc1"))
			{
				Int32 iCounter = 0;
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_ROLL_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_EJECTOR_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_TRACK_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_BRIDGE_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_IMPRINTER_SLIP))
				{
					iCounter++;
				}

				if(iCounter <= 1)
				{
					return bytesRetrun;
				}

				byte byData = 0;
				switch(iStationIndex)
				{
					case BasePOSKeywords.PTR_TP_ROLL_SLIP:
						byData = 1;
						break;
					case BasePOSKeywords.PTR_TP_EJECTOR_SLIP:
						byData = 2;
						break;
					case BasePOSKeywords.PTR_TP_TRACK_SLIP:
						byData = 4;
						break;
					case BasePOSKeywords.PTR_TP_BRIDGE_SLIP:
						byData = 8;
						break;
				}
				objByteArray.Append(m_strSelectSettingSheetCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 全てのフォームに共通する定義アクティブシートの指定コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">アクティブシートの指定コマンド。</param>
		public virtual void SetCommandSelectActiveSheet(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only its single active-sheet prefix or empty; a rejected value throws after
			// the field is cleared.
			this.m_strSelectActiveSheetCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1D(G\u0002\0P"))
			{
				this.m_strSelectActiveSheetCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSelectActiveSheet.");
			}
		}


		/// <summary>
		/// 指定されたフォームのフォームのエレメントのアクティブシートを選択するコマンドを取得する。
		/// </summary>
		/// <param name="iStationIndex">選択したいステーションのインデックス</param>
		/// <returns>フォームのエレメントの定義アクティブシートを選択するコマンド。</returns>
		public virtual byte[] GetCommandSelectActiveSheet(Int32 iStationIndex)
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Uses the same five-station count and the same bit mapping as
			// GetCommandSelectSettingSheet. Only the prefix differs, and again nothing is sent
			// when at most one slip-type station exists.
			if(m_strSelectActiveSheetCommand.Equals("\x1D(G\u0002\0P"))
			{
				Int32 iCounter = 0;
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_ROLL_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_EJECTOR_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_TRACK_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_BRIDGE_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_IMPRINTER_SLIP))
				{
					iCounter++;
				}

				if(iCounter <= 1)
				{
					return bytesRetrun;
				}

				byte byData = 0;
				switch(iStationIndex)
				{
					case BasePOSKeywords.PTR_TP_ROLL_SLIP:
						byData = 1;
						break;
					case BasePOSKeywords.PTR_TP_EJECTOR_SLIP:
						byData = 2;
						break;
					case BasePOSKeywords.PTR_TP_TRACK_SLIP:
						byData = 4;
						break;
					case BasePOSKeywords.PTR_TP_BRIDGE_SLIP:
						byData = 8;
						break;
				}
				objByteArray.Append(m_strSelectActiveSheetCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// カット（部分カット）のコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">カットのコマンド。</param>
		public virtual void SetCommandCutter(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two different prefixes are accepted, and the one stored decides which cut-byte
			// encoding GetCommandCutter uses. Clearing first means a rejected value leaves no
			// cutter command.
			this.m_strCutterCommand = "";
			if (strNewCommand.Equals("")
				||	strNewCommand.Equals("\x1DV")
				||	strNewCommand.Equals("\x1B"))
			{
				this.m_strCutterCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCutter");
			}
		}
	

		/// <summary>
		/// カット（部分カット）のコマンドを取得する。		
		/// </summary>
		/// <param name="iPercentage">カットする紙の位置の％値。</param>
		/// <returns>カットのコマンド。</returns>
		public virtual byte[] GetCommandCutter(Int32 iPercentage)
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Percentages outside 0 to 100, and exactly 0, produce no cut command. This check
			// happens before the stored prefix is even examined.
			if(iPercentage > 100 || iPercentage < 0)
			{
				return bytesRetrun;
			}

			if(iPercentage == 0)
			{
				return bytesRetrun;
			}

			if (this.m_strCutterCommand.Equals("\x1DV"))
			{	
				// At 100 the cut byte depends on the receipt station's cutter type, whatever
				// station is printing. When that type has the PTR_CT_CONTINUOUS bit it is 0,
				// otherwise 1. Any value from 1 to 99 gives 1. For example, 50 gives the prefix
				// followed by 1.
				byte byCutType = 0;
				if(iPercentage == 100)
				{
					Int32 iCutType = m_objDeviceCapabilityStruct.GetCutterType(BasePOSKeywords.PTR_S_RECEIPT);
					if((iCutType & BasePOSKeywords.PTR_CT_CONTINUOUS) == BasePOSKeywords.PTR_CT_CONTINUOUS)
					{
						byCutType = 0;	//FULL_CUT
					}
					else
					{
						byCutType = 1;	//PARTIAL_CUT
					}
				}
				else if(iPercentage < 100 && iPercentage >= 80)
				{
					byCutType = 1;		//PARTIAL_CUT
				}
				else
				{
					byCutType = 1;
				}
				objByteArray.Append(m_strCutterCommand);
				objByteArray.Append(byCutType);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(this.m_strCutterCommand.Equals("\x1B"))
			{
				// This encoding ignores the cutter capability. Values from 80 to 100 select one
				// byte and 1 to 79 the other, so 50 gives the prefix followed by 0x6d.
				byte byCutType2 = 0;
				if(iPercentage == 100)
				{
					byCutType2 = 0x69;// 0x69 = 'i' :full-cut StarPRNT_5
				}
				else if(iPercentage < 100 && iPercentage >= 80)
				{
					byCutType2 = 0x69;// 0x69 = 'i' :full-cut StarPRNT_5
				}
				else
				{
					byCutType2 = 0x6d;// 0x6d = 'm' :partial-cut StarPRNT_5
				}
				objByteArray.Append(m_strCutterCommand);
				objByteArray.Append(byCutType2);
				bytesRetrun = objByteArray.GetBytes();
			}


			return bytesRetrun;
		}

		/// <summary>
		/// マーク検知フィード (Expansion for Sedeway)
		/// </summary>
		/// <param name="strNewCommand">マーク検知フィードコマンド</param>
		public virtual void SetCommandMarkFeed(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Either of two mark-feed prefixes may be stored, and the stored one decides which
			// branch of GetCommandMarkFeed runs. A rejected value throws after clearing.
			this.m_strMarkFeedCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1D\x0C") ||  strNewCommand.Equals("\x1C(L\x02\x00"))
			{
				this.m_strMarkFeedCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandMarkFeed");
			}
		}

	
		/// <summary>
		/// マーク検知フィードコマンドを取得する。
		/// </summary>
		/// <param name="iFeedType">マーク検知フィードコマンド</param>
		/// <returns>マーク検知フィード</returns>      
		public virtual byte[] GetCommandMarkFeed(Int32 iFeedType)
		{
			byte[] bytesRetrun	= new byte[0];

			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// Only feed types 1 and 8 add bytes. Type 1 adds the stored prefix itself. Type 8 adds
			// the single byte 0x0c without the prefix. Any other type appends nothing before the
			// builder's bytes are taken.
			if(m_strMarkFeedCommand.Equals("\x1D\x0C"))
			{
				switch(iFeedType)
				{
					case 1:
						objByteArray.Append(m_strMarkFeedCommand);
						break;
					case 8:
						byte byData2 = 0x0c;
						objByteArray.Append(byData2);
						break;
				}
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strMarkFeedCommand.Equals("\x1C(L\x02\x00"))
			{
				// Feed types 1, 2, 4 and 8 each select a two-character mode string that is
				// appended after the prefix. Other types return empty before anything is appended.
				String byData		 = "";//mark_mode
				switch(iFeedType)
				{
					case 1:
						byData = "A1";//mark_mode
						break;
					case 2:
						byData = "B1";//mark_mode
						break;
					case 4:
						byData = "C2";//mark_mode
						break;
					case 8:
						byData = "C1";//mark_mode
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strMarkFeedCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票取り外しを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票取り外しコマンド。</param>
		public virtual void SetCommandSlipRemove(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two complete slip-remove commands are accepted, along with empty. Any other string
			// throws after the field has been cleared.
			this.m_strSlipRemoveCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x0C") || strNewCommand.Equals("\x1D\x28\x47\x02\x00\x55\x30"))
			{
				this.m_strSlipRemoveCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipRemove.");
			}
		}


		/// <summary>
		/// 伝票の取り外しコマンドを取得する。		
		/// </summary>
		/// <returns>伝票取り外しのコマンド</returns>
		public virtual byte[] GetCommandSlipRemove()
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// Both accepted commands are complete, so whichever is stored is returned as is, with
			// no parameter.
			if(m_strSlipRemoveCommand.Equals("\x0C"))
			{
				objByteArray.Append(m_strSlipRemoveCommand);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strSlipRemoveCommand.Equals("\x1D\x28\x47\x02\x00\x55\x30"))
			{
				objByteArray.Append(m_strSlipRemoveCommand);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票逆方向排出コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票逆方向排出コマンド。</param>
		public virtual void SetCommandSlipReverseEject(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one reverse-eject prefix or empty; a rejected value throws after
			// clearing.
			this.m_strSlipReverseEject = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001BF"))
			{
				this.m_strSlipReverseEject = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipReverseEject.");
			}
		}
	

		/// <summary>
		/// 伝票を逆方向に排出するコマンドを取得する。		
		/// </summary>
		/// <param name="bReverseEject">排出方向。</param>
		/// <returns>伝票逆方向排出のコマンド。</returns>
		public virtual byte[] GetCommandSlipReverseEject(bool bReverseEject)
		{
			byte[] bytesRetrun	= new byte[0];

			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// The data byte follows the flag directly: true sends 1 and false sends 0.
			if(m_strSlipReverseEject.Equals("\u001BF"))
			{
				byte byBuffer3 = 0x00;
				if(bReverseEject)
				{
					byBuffer3 = 0x01;
				}
				else
				{
					byBuffer3 = 0x00;
				}
				objByteArray.Append(m_strSlipReverseEject);
				objByteArray.Append(byBuffer3);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票クランプのクランプ解除を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票クランプのクランプ解除を行うコマンド。</param>
		public virtual void SetCommandSlipRelease(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two release commands are accepted besides empty; the stored one is later sent
			// unchanged.
			this.m_strSlipReleaseCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1Bq") || strNewCommand.Equals("\x1D(G\u0002\0U1"))
			{
				this.m_strSlipReleaseCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipRelease.");
			}
		}
	

		/// <summary>
		/// 伝票クランプのクランプを解除するコマンドを取得する。		
		/// プリンタ共通コマンドリファレンス参照
		/// </summary>
		/// <returns>伝票クランプのクランプを解除するコマンド。</returns>
		public virtual byte[] GetCommandSlipRelease()
		{
			byte[] bytesRetrun	= new byte[0];

			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Neither release form takes a parameter; the stored string is the full command.
			if(m_strSlipReleaseCommand.Equals("\x1Bq"))
			{
				objByteArray.Append(m_strSlipReleaseCommand);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strSlipReleaseCommand.Equals("\x1D(G\u0002\0U1"))
			{
				objByteArray.Append(m_strSlipReleaseCommand);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票挿入面を選択するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票挿入面を選択するコマンド。</param>
		public virtual void SetCommandSlipSide(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one slip-side prefix or empty, clearing first.
			this.m_strSlipSideCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1D\x28\x47\x02\x00\x30"))
			{
				this.m_strSlipSideCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipSide.");
			}
		}


		/// <summary>
		/// 伝票挿入面を選択するコマンドを取得する。		
		/// </summary>
		/// <param name="iSide">挿入面の設定。</param>
		/// <returns>伝票挿入面を選択するコマンド。</returns>
		public virtual byte[] GetCommandSlipSide(Int32 iSide)
		{
			byte[] bytesRetrun		= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// The front side sends 0x04. Any side other than front or back returns empty.
			if(m_strSlipSideCommand.Equals("\x1D\x28\x47\x02\x00\x30"))
			{
				byte byBuffer2		= 0x00;
				switch(iSide)
				{
					case BasePOSKeywords.PTR_SS_FRONT:
						byBuffer2 = 0x04;
						break;
					case BasePOSKeywords.PTR_SS_BACK:
						// The back side is encoded as 0x44 only on devices that report an
						// imprinter slip station; otherwise nothing is sent.
						if(!this.m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_IMPRINTER_SLIP))
						{
							return bytesRetrun;
						}
						byBuffer2 = 0x44;
						break;
					default:
						return bytesRetrun;
				}

				objByteArray.Append(m_strSlipSideCommand);
				objByteArray.Append(byBuffer2);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// 伝票ＴＯＦ検出のコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票ＴＯＦ検出のコマンド。</param> 
		public virtual void SetCommandSlipCheckCanTOF(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one top-of-form check command or empty; any other value throws
			// after the field is cleared.
			this.m_strSlipCheckCanTOF = "";
			if (strNewCommand.Equals("")
				||	strNewCommand.Equals("\x1D\x28\x47\x02\x00\x20\x30"))
			{
				this.m_strSlipCheckCanTOF = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCutter");
			}
		}
		

		/// <summary>
		/// 伝票ＴＯＦ検出コマンドを取得する。		
		/// </summary>
		/// <returns>伝票ＴＯＦ検出コマンド。</returns>
		public virtual byte[] GetCommandSlipCheckCanTOF()
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// The stored string is sent unchanged, as a complete command.
			if(m_strSlipCheckCanTOF.Equals("\x1D\x28\x47\x02\x00\x20\x30"))
			{
				objByteArray.Append(m_strSlipCheckCanTOF);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// 伝票ＴＯＦコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票ＴＯＦコマンド。</param>
		public virtual void SetCommandSlipTOF(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Only an empty string, or null, is accepted; anything else throws after clearing.
			this.m_strSlipTofCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals(""))
			{
				this.m_strSlipTofCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipTOF");
			}
		}
	    

		/// <summary>
		/// 伝票ＴＯＦコマンドを取得する。		
		/// </summary>
		/// <returns>伝票ＴＯＦ。</returns>
		public virtual byte[] GetCommandSlipTOF()
		{
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			byte[] bytesRetrun = new byte[0];
		
			// Enabled only while the stored value is empty, so what gets appended is that empty
			// value.
			if(m_strSlipTofCommand.Equals(""))
			{
				objByteArray.Append(m_strSlipTofCommand);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// プリンタLEDコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">プリンタLEDコマンド。</param>
		public virtual void SetCommandSlipLED(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one LED prefix or empty; a rejected value throws after clearing.
			this.m_strSlipLedCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1Ds\x00\x00"))
			{
				this.m_strSlipLedCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipLED.");
			}
		}
	

		/// <summary>
		/// プリンタLEDコマンドを取得する。		
		/// </summary>
		/// <param name="iLEDMode">LED制御コマンド</param>
		/// <returns>プリンタLEDコマンド</returns>
		public virtual byte[] GetCommandSlipLED(Int32 iLEDMode)
		{
			byte[] bytesRetrun	= new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Off sends 0, slow flash sends 2 and fast flash sends 1. Any other mode returns
			// empty.
			if(m_strSlipLedCommand.Equals("\x1Ds\x00\x00"))
			{
				byte byBuffer1 = (byte)0;
				switch(iLEDMode)
				{
					case BasePOSKeywords.PTR_TP_LED_OFF:
						byBuffer1 =	0x00;
						break;
					case BasePOSKeywords.PTR_TP_LED_SLOW_FLASH:
						byBuffer1 =	0x02;
						break;
					case BasePOSKeywords.PTR_TP_LED_FAST_FLASH:
						byBuffer1 =	0x01;
						break;
					default:
						return bytesRetrun;
				}

				objByteArray.Append(m_strSlipLedCommand);
				objByteArray.Append(byBuffer1);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票挿入開始/挿入終了自動期間キャンセルコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票開始完了のコマンド。</param>
		public virtual void SetCommandSlipCancelInsertion(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}
			// Besides empty, only the one cancel-insertion command is accepted; a rejected value
			// throws with the field already cleared.
			this.m_strSlipCancelInsertionCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("") || strNewCommand.Equals("\x1D(G\u0002\0U0"))
			{
				this.m_strSlipCancelInsertionCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipCancelInsertion");
			}
		}

		/// <summary>
		/// 伝票挿入開始/挿入完了自動期間キャンセルコマンドを取得する。
		/// </summary>
		/// <returns>伝票開始完了のコマンド。</returns>
		public virtual byte[] GetCommandSlipCancelInsertion()
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			
			// An empty stored value takes the first branch and appends that empty value. The full
			// command takes the second branch and is sent unchanged.
			if(m_strSlipCancelInsertionCommand.Equals(""))
			{
				objByteArray.Append(m_strSlipCancelInsertionCommand);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strSlipCancelInsertionCommand.Equals("\x1D(G\u0002\0U0"))
			{
				objByteArray.Append(m_strSlipCancelInsertionCommand);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票残量を通知するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票残量を通知するコマンド。</param>
		public virtual void SetCommandSlipRemain(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two slip-remain commands are accepted along with empty; whichever is stored is later
			// sent as is.
			this.m_strSlipRemainCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1DrP") || strNewCommand.Equals("\x1Dr\x03"))
			{
				this.m_strSlipRemainCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipRemain.");
			}
		}
		

		/// <summary>
		/// 伝票残量を通知するコマンドを取得する。		
		/// </summary>
		/// <returns>伝票残量を通知するコマンド。</returns>
		public virtual byte[] GetCommandSlipRemain()
		{
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			byte[] bytesRetrun = new byte[0];
		
			// Neither accepted form takes a parameter, so each is returned unchanged.
			if(m_strSlipRemainCommand.Equals("\x1DrP"))
			{
				objByteArray.Append(m_strSlipRemainCommand);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strSlipRemainCommand.Equals("\x1Dr\x03"))
			{
				objByteArray.Append(m_strSlipRemainCommand);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票挿入を要求するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票を挿入を要求するコマンド。</param>
		public virtual void SetCommandSlipBeginInsertion(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one begin-insertion command or empty, clearing first.
			this.m_strSlipBeginInsertion = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1D(G\u0002\0Q0"))
			{
				this.m_strSlipBeginInsertion = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipBeginInsertion.");
			}
		}
		

		/// <summary>
		/// 伝票挿入を要求するコマンドを取得する。		
		/// </summary>
		/// <returns>伝票を挿入を要求するコマンド。</returns>
		public virtual byte[] GetCommandSlipBeginInsertion()
		{
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			byte[] bytesRetrun = new byte[0];
		
			// The stored command is complete and is sent without parameters.
			if(m_strSlipBeginInsertion.Equals("\x1D(G\u0002\0Q0"))
			{
				objByteArray.Append(m_strSlipBeginInsertion);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 伝票挿入完了を通知するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票挿入完了を通知するコマンド。</param>
		public virtual void SetCommandSlipEndInsertion(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two end-insertion forms are accepted. The first is the same string
			// SetCommandSelectPrintSheet accepts. Which one is stored decides the branch taken in
			// GetCommandSlipEndInsertion.
			this.m_strSlipEndInsertion = "";
			if(strNewCommand.Equals("") ||  strNewCommand.Equals("\u001Bc0") || strNewCommand.Equals("\x1D(G\u0002\0R0"))
			{
				this.m_strSlipEndInsertion = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipEndInsertion.");
			}
		}
	

		/// <summary>
		/// 伝票挿入完了を通知するコマンドを取得する。		
		/// </summary>
		/// <param name="iStationIndex">伝票のステーションインデックス。</param>
		/// <returns>伝票挿入完了を通知するコマンド。</returns>
		public virtual byte[] GetCommandSlipEndInsertion(Int32 iStationIndex)
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// This branch depends on which slip stations the device reports. Devices with neither
			// a roll nor an ejector slip go through the nested check. Devices with either of those
			// take the station-mapped path.
			if(m_strSlipEndInsertion.Equals("\u001Bc0"))
			{
				if(!m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_ROLL_SLIP) && !m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_EJECTOR_SLIP))
				{
					// A fixed sequence is sent only when the station's minimum line spacing is 0.
					// Otherwise the result stays empty.
					if(m_objDeviceCapabilityStruct.GetLineSpacingMin(iStationIndex) == 0)
					{
						objByteArray.Append("\u001Bd\0");
						bytesRetrun = objByteArray.GetBytes();
					}
				}
				else
				{
					// A track slip sends 4 and a bridge slip sends 8 after the prefix. A roll
					// slip, or any other station, returns empty.
					byte byBuffer2 = 0x00;
					switch(iStationIndex)
					{
						case BasePOSKeywords.PTR_TP_TRACK_SLIP:
							byBuffer2 = 0x04;
							break;
						case BasePOSKeywords.PTR_TP_BRIDGE_SLIP:
							byBuffer2 = 0x08;
							break;
						case BasePOSKeywords.PTR_TP_ROLL_SLIP:
						default:
							return bytesRetrun;
					}

				
					objByteArray.Append(m_strSlipEndInsertion);
					objByteArray.Append(byBuffer2);
					bytesRetrun = objByteArray.GetBytes();
				}
			}
			else if(m_strSlipEndInsertion.Equals("\x1D(G\u0002\0R0"))
			{
				// The second form ignores the station index and sends the stored command
				// unchanged.
				objByteArray.Append(m_strSlipEndInsertion);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 描画モードでの描画開始位置を設定するコマンドを設定する。
		/// </summary>
		/// <param name="iDirection">描画方向(縦書き、横書き)(BasePOSKeywords.PTR_RP_* の値)。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		/// <param name="strNewCommand">描画モードでの描画開始位置を設定するコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPosition(Int32 iDirection, string strNewCommand)
		{
			// Forwarded unchanged to the sideway helper, together with the direction. This class
			// keeps no field for the position command.
			m_objSidewayCommandCreator.SetCommandPosition(iDirection, strNewCommand);
		}
		

		/// <summary>
		/// 描画モードでの描画開始位置を設定するコマンドを取得する。		
		///メソッドの逆変換を返却してはならない。
		/// </summary>
		/// <param name="iDirection">描画方向(縦書き、横書き)(BasePOSKeywords.PTR_RP_の値)。</param>
		/// <param name="iPosition">ポジション位置。</param>
		/// <returns>描画モードでの描画開始位置を設定するコマンド。</returns>
		public virtual byte[] GetCommandPosition(Int32 iDirection, Int32 iPosition)
		{
			// The result is whatever the sideway helper builds for this direction and position;
			// nothing is added here.
			return m_objSidewayCommandCreator.GetCommandPosition(iDirection, iPosition);
		}

		/// <summary>
		/// 描画開始をプリンタエンジンに通知するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">描画開始をプリンタエンジンに通知するコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPageBegin(string strNewCommand)
		{
			// Forwarded unchanged; the page-begin command lives only in the sideway helper.
			m_objSidewayCommandCreator.SetCommandPageBegin(strNewCommand);
		}
		

		/// <summary>
		/// 描画開始をプリンタエンジンに通知するコマンドを取得する。		
		/// </summary>
		/// <param name="iRotate">回転設定。</param>
		/// <param name="iWidth">描画領域の横幅。</param>
		/// <param name="iHeight">描画領域の縦幅。</param>
		/// <returns>描画開始をプリンタエンジンに通知するコマンド。</returns>
		public virtual byte[] GetCommandPageBegin(Int32 iRotate, Int32 iWidth, Int32 iHeight)
		{
			// Rotation and page size are passed through untouched to the helper, which builds the
			// whole result.
			return m_objSidewayCommandCreator.GetCommandPageBegin(iRotate, iWidth, iHeight);
		}

		/// <summary>
		/// 描画モードを設定するコマンドを設定する。
		/// </summary>
		/// <param name="iDensity">描画速度。</param>
		/// <param name="strNewCommand">描画モードを設定するコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPageModeBegin(Int32 iDensity, string strNewCommand)
		{
			// The density and the command are both handed to the sideway helper.
			m_objSidewayCommandCreator.SetCommandPageModeBegin(iDensity, strNewCommand);
		}
		

		/// <summary>
		/// 描画モードを設定するコマンドを取得する。		
		/// </summary>
		/// <param name="iDensity">描画速度。</param>
		/// <returns>描画モードを設定するコマンド。</returns>
		public virtual byte[] GetCommandPageModeBegin(Int32 iDensity)
		{
			// Forwarded; the helper alone decides the bytes for this density.
			return m_objSidewayCommandCreator.GetCommandPageModeBegin(iDensity);
		}
		
		/// <summary>
		/// ページモードでの領域をクリアするコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ページモードでの領域をクリアするコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPageModeClear(string strNewCommand)
		{
			// Stored only in the sideway helper.
			m_objSidewayCommandCreator.SetCommandPageModeClear(strNewCommand);
		}
		

		/// <summary>
		/// ページモードでの領域をクリアするコマンドを取得する。		
		/// </summary>
		/// <returns>ページモードでの領域をクリアするコマンド。</returns>
		public virtual byte[] GetCommandPageModeClear()
		{
			// The helper's result is returned directly.
			return m_objSidewayCommandCreator.GetCommandPageModeClear();
		}


		/// <summary>
		/// ページモードでの印字変更モードからのページモードのコマンドを取得する。
		/// </summary>
		/// <param name="iDirection">回転設定・印字方向のフラグ。pntr.BasePOSKeywords.PTR_RP_
		/// OPOSのbmp印刷ロジックではここで回転方向をビットマップそのものに掛けてから引数渡しする事に
		/// 注意すること。
		/// 回転方向は、まだ決めていないので、機種毎に指定して頂きたい。</param>
		/// <returns>イメージ印刷モードからのページモードのコマンド。</returns>
		public virtual byte[] GetCommandPageModePrintDirection(Int32 iDirection)
		{
			// The direction value goes through untouched. Any rotation of image data is not
			// applied here.
			return m_objSidewayCommandCreator.GetCommandPageModePrintDirection(iDirection);
		}

		/// <summary>
		/// ページモードでの印字変更モードからページモードのコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">イメージ印刷モードからページモードのコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPageModePrintDirection(string strNewCommand)
		{
			// Stored only in the sideway helper.
			m_objSidewayCommandCreator.SetCommandPageModePrintDirection(strNewCommand);
		}
		

		/// <summary>
		/// ページモードでの印字領域を設定するコマンドを取得する。		
		/// </summary>
		/// <param name="objArea">印字領域。</param>
		/// <returns>ページモードでの印字領域を設定するコマンド。</returns>
		public virtual byte[] GetCommandPageModePrintArea(Rectangle objArea)
		{
			// The rectangle is passed as is, with no clipping or unit conversion in this class.
			return m_objSidewayCommandCreator.GetCommandPageModePrintArea(objArea);
		}

		/// <summary>
		/// ページモードでの印字領域を設定するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ページモードでの印字領域を設定するコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPageModePrintArea(string strNewCommand)
		{
			// Forwarded to the sideway helper.
			m_objSidewayCommandCreator.SetCommandPageModePrintArea(strNewCommand);
		}
		

		/// <summary>
		/// ページモードでの印刷コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ページモードでの印刷コマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPagePrint(string strNewCommand)
		{
			// Forwarded to the sideway helper.
			m_objSidewayCommandCreator.SetCommandPagePrint(strNewCommand);
		}
		

		/// <summary>
		/// ページモードでの印刷コマンドを取得する。		
		/// </summary>
		/// <returns>ページモードでの印刷コマンド。</returns>
		public virtual byte[] GetCommandPagePrint()
		{
			// The helper's page-print bytes are returned unchanged.
			return m_objSidewayCommandCreator.GetCommandPagePrint();
		}

		/// <summary>
		/// ページモード内のデータを破棄するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ページモード内のデータを破棄するコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPageCancel(string strNewCommand)
		{
			// Forwarded to the sideway helper.
			m_objSidewayCommandCreator.SetCommandPageCancel(strNewCommand);
		}
		

		/// <summary>
		/// ページモード内の情報を破棄するコマンドを取得する。	
		///ページをキャンセルするコマンド。	
		/// </summary>
		/// <returns>ページモード内の情報を破棄するコマンド。</returns>
		public virtual byte[] GetCommandPageCancel()
		{
			// The helper's cancel bytes are returned unchanged.
			return m_objSidewayCommandCreator.GetCommandPageCancel();
		}

		/// <summary>
		/// 印字可能領域を設定するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">印字可能領域を設定するコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandPagePrintableAreaSize(string strNewCommand)
		{
			// Forwarded to the sideway helper.
			m_objSidewayCommandCreator.SetCommandPagePrintableAreaSize(strNewCommand);
		}
		

		/// <summary>
		/// ページモードでの印字可能領域のサイズを設定するコマンドを取得する。
		/// </summary>
		/// <param name="iWidth">印字可能領域の横幅をミクロン単位で指定。横幅のドット数を垂直移動単位で除し、1モリ辺りのドット数と乗じて求める。</param>
		/// <param name="iHeight">印字可能領域の縦幅をミクロン単位で指定。縦幅のドット数を水平移動単位で除し、1モリ辺りのドット数と乗じて求める。</param>
		/// <param name="iOffset">印字可能領域の最上部から、印字可能領域までの横幅をミクロン単位で指定。オフセットのドット数を垂直移動単位で除し、1モリ辺りのドット数と乗じて求める。</param>
		/// <param name="iColor">全カラーリボンで印字を行った場合、定着率が悪く、溶け込みが生じてしまうため、色数及び、印字方向を指定。カラー印字時にのみ適応される。またヘッドがカラーの場合は、必ずこの関数が呼ばれ、指定する仕様にすること。</param>
		/// <returns>ページモードでの印字可能領域のサイズを設定するコマンド。</returns>
		public virtual byte[] GetCommandPagePrintableAreaSize(Int32 iWidth, Int32 iHeight, Int32 iOffset, Int32 iColor)
		{
			// All four values go straight to the helper. No range or unit checks happen in this
			// class.
			return m_objSidewayCommandCreator.GetCommandPagePrintableAreaSize(iWidth, iHeight, iOffset, iColor);
		}
		

		/// <summary>
		/// ラベルカウンタ出力フォーマット指定コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ラベルカウンタ出力フォーマット指定コマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandCounterFormat(string strNewCommand)
		{
			// Label-counter commands are kept in the label-counter helper, not in this class.
			m_objLabelCounterCreator.SetCommandCounterFormat(strNewCommand);
		}
		

		/// <summary>
		/// ラベルカウンタ出力フォーマット指定コマンドを取得する。		
		/// </summary>
		/// <param name="iColumn">桁(0〜15)。</param>
		/// <param name="iFormat">0:キャラクタ,1:バイナリ,2:BCD。</param>
		/// <returns>ラベルカウンタ出力フォーマット指定コマンド。</returns>
		public virtual byte[] GetCommandCounterFormat(Int32 iColumn, Int32 iFormat)
		{
			// Column and format are passed through unchecked.
			return m_objLabelCounterCreator.GetCommandCounterFormat(iColumn, iFormat);
		}
		

		/// <summary>
		/// カウンタモード指定コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">カウンタモード指定コマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandCounterMode(string strNewCommand)
		{
			// Forwarded to the label-counter helper.
			m_objLabelCounterCreator.SetCommandCounterMode(strNewCommand);
		}
		

		/// <summary>
		/// カウンタモード指定コマンドを取得する。		
		/// </summary>
		/// <param name="iRangeStart">ラベルカウンタ初期値。</param>
		/// <param name="iRangeEnd">ラベルカウンタ最終値。</param>
		/// <param name="iStep">ラベルカウンタ制御値1。</param>
		/// <param name="iRepeat">ラベルカウンタ制御値2。</param>
		/// <param name="iValue">ラベルカウンタの印字回数。</param>
		/// <returns>カウンタモード指定コマンド。</returns>
		public virtual byte[] GetCommandCounterMode(Int32 iRangeStart, Int32 iRangeEnd, Int32 iStep, Int32 iRepeat, Int32 iValue)
		{
			// All five counter values go through untouched to the helper.
			return m_objLabelCounterCreator.GetCommandCounterMode(iRangeStart, iRangeEnd, iStep, iRepeat, iValue);
		}
		

		/// <summary>
		/// カウンタ起動コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">カウンタ起動コマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandCounterPrint(string strNewCommand)
		{
			// Forwarded to the label-counter helper.
			m_objLabelCounterCreator.SetCommandCounterPrint(strNewCommand);
		}
		

		/// <summary>
		/// カウンタ起動コマンドを取得する。		
		/// </summary>
		/// <returns>カウンタ起動コマンド。</returns>
		public virtual byte[] GetCommandCounterPrint()
		{
			// The helper's bytes are returned directly.
			return m_objLabelCounterCreator.GetCommandCounterPrint();
		}
		

		/// <summary>
		/// カウンタの独立動作を強制終了させるコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">カウンタの独立動作を強制終了させるコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandCounterValue(string strNewCommand)
		{
			// Forwarded to the label-counter helper.
			m_objLabelCounterCreator.SetCommandCounterValue(strNewCommand);
		}
		

		/// <summary>
		/// カウンタの独立動作を強制終了させるコマンドを取得する。		
		/// </summary>
		/// <param name="iCount">カウンタ内部値。</param>
		/// <returns>カウンタの独立動作を強制終了させるコマンド。</returns>
		public virtual byte[] GetCommandCounterValue(Int32 iCount)
		{
			// The count is passed through unchecked.
			return m_objLabelCounterCreator.GetCommandCounterValue(iCount);
		}
		

		/// <summary>
		/// メンテナンスカウンタ取得コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">メンテナンスカウンタ取得コマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandGetMaintenance(string strNewCommand)
		{
			// Maintenance-counter commands are kept in their own helper.
			m_objMaintenanceCounterCreator.SetCommandGetMaintenance(strNewCommand);
		}
		

		/// <summary>
		/// メンテナンスカウンタ取得コマンドを取得する。		
		/// </summary>
		/// <param name="iId">オーダー指定。</param>
		/// <returns>メンテナンスカウンタ取得コマンド。</returns>
		public virtual byte[] GetCommandGetMaintenance(Int32 iId)
		{
			// The id goes straight to the maintenance helper.
			return m_objMaintenanceCounterCreator.GetCommandGetMaintenance(iId);
		}
		

		/// <summary>
		/// メンテナンスカウンタリセットコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">メンテナンスカウンタリセットコマンド。全ての値で通知される事を前提とするため、ジェネリック型にならねばならない。</param>
		public virtual void SetCommandResetMaintenance(string strNewCommand)
		{
			// Forwarded to the maintenance helper.
			m_objMaintenanceCounterCreator.SetCommandResetMaintenance(strNewCommand);
		}
		

		/// <summary>
		///  メンテナンスカウンタリセットコマンドを取得する。		
		/// </summary>
		/// <param name="iId">オーダー指定。</param>
		/// <returns>メンテナンスカウンタリセットコマンド。</returns>
		public virtual byte[] GetCommandResetMaintenance(Int32 iId)
		{
			// The id goes straight to the maintenance helper, which builds the reset bytes.
			return m_objMaintenanceCounterCreator.GetCommandResetMaintenance(iId);
		}
		

		/// <summary>
		///  レシートの横の位置補正を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">レシートの横の位置補正を行うコマンド。</param>
		public virtual void SetCommandAlignment(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one alignment prefix or empty; a rejected value throws after the
			// field is cleared.
			this.m_strAlignmentCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001Ba"))
			{
				this.m_strAlignmentCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandAlignment.");
			}
		}
	

		/// <summary>
		///  レシートの横の位置補正を行うコマンドを取得する。		
		/// </summary>
		/// <param name="iAlignment">位置補正を行う値。</param>
		/// <param name="iStationIndex">位置補正を行うステーション。</param>
		/// <returns>レシートの横の位置補正を行うコマンド。</returns>
		public virtual byte[] GetCommandAlignment(Int32 iAlignment, Int32 iStationIndex)
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// The capability check comes before the prefix check. A station without alignment
			// support therefore gets nothing even when a command is stored.
			if(!m_objDeviceCapabilityStruct.GetCapAlignment(iStationIndex))
			{
				return bytesRetrun;
			}

			// Left sends 0, center 1 and right 2. Any other alignment value, such as one that
			// matches none of the three constants, returns empty.
			if(m_strAlignmentCommand.Equals("\u001Ba"))
			{
				byte byBuffer2		= 0x00;
				switch(iAlignment)
				{
					case com.privato.upos.pntr.BasePOSKeywords.PTR_TP_LEFT:
						byBuffer2 = 0x00;
						break;
					case BasePOSKeywords.PTR_TP_RIGHT:
						byBuffer2 = 0x02;
						break;
					case BasePOSKeywords.PTR_TP_CENTER:
						byBuffer2 = 0x01;
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strAlignmentCommand);
				objByteArray.Append(byBuffer2);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// 横の位置の設定を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">位置設定を行うコマンド。</param>
		public virtual void SetCommandLeftMargin(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one left-margin prefix or empty, clearing first.
			this.m_strLeftMarginCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1DL"))
			{
				this.m_strLeftMarginCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandLeftMargin.");
			}
		}
	

		/// <summary>
		/// 横の位置の設定を行うコマンドを取得する。		
		/// </summary>
		/// <param name="iLeftMargin">位置の値。</param>
		/// <param name="iStationIndex">位置の設定を行うステーション。</param>
		/// <returns>横の位置の設定を行うコマンド。</returns>
		public virtual byte[] GetCommandLeftMargin(Int32 iLeftMargin, Int32 iStationIndex)
		{
			byte[] bytesRetrun	= new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// A station without left-margin support returns empty before the value is checked.
			if(!m_objDeviceCapabilityStruct.GetCapLeftMargin(iStationIndex))
			{
				return bytesRetrun;
			}

			// Values must fit in two bytes, from 0 to 0xFFFF. Anything outside returns empty
			// rather than being clamped.
			if(iLeftMargin < 0 || iLeftMargin > 0xFFFF)
			{
				return bytesRetrun;
			}

			if(m_strLeftMarginCommand.Equals("\x1DL"))
			{
				Int32 iLowByte = 0;
				Int32 iHighByte = 0;
				// The margin is split into a low and a high part by remainder and quotient by 256.
				// For example, 300 gives 44 and 1, and 0xFFFF gives 255 and 255.
				iLowByte = iLeftMargin % 0x100;
				iHighByte = iLeftMargin / 0x100;
				objByteArray.Append(m_strLeftMarginCommand);
				objByteArray.Append(iLowByte);
				objByteArray.Append(iHighByte);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	
	
		/// <summary>
		///  印刷方向の変更を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">印刷方向の変更を行うコマンド</param>
		public virtual void SetCommandUpsideDown(string strNewCommand)
		{ 
			// Forwarded to the sideway helper, which also builds the rotation command.
			m_objSidewayCommandCreator.SetCommandUpsideDown(strNewCommand);
		}
		

		/// <summary>
		/// 印刷方向の変更を行うコマンドを取得する。		
		/// </summary>
		/// <param name="bDirection">上下変更のフラグ。</param>
		/// <returns>印刷方向の変更を行うコマンド。</returns>
		public virtual byte[] GetCommandUpsideDown(bool bDirection)
		{
			// GetAppendedCommand calls this for rotation changes, with false for normal printing
			// and true for 180 degrees.
			return m_objSidewayCommandCreator.GetCommandUpsideDown(bDirection);
		}
	

		/// <summary>
		///   ２倍角印刷を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">２倍角印刷を行うするコマンド。</param>
		public virtual void SetCommandPrintTwo(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one double-size prefix or empty; a rejected value throws after
			// clearing.
			this.m_strPrintTwoCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1Bz"))
			{
				this.m_strPrintTwoCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandPrintTwo.");
			}
		}


		/// <summary>
		///  ２倍角印刷を行うコマンドを取得する。	（２０３５と後発機種に対応。他機種ではオーバーライドしてNullを返す）		
		/// </summary>
		/// <param name="bPrintTwo">２倍角印刷のフラグ。</param>
		/// <returns>２倍角印刷を行うコマンド。</returns>
		protected virtual byte[] GetCommandPrintTwo(bool bPrintTwo)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// This method is protected and nothing else in this class calls it. The flag becomes
			// data byte 1 or 0.
			if(m_strPrintTwoCommand.Equals("\x1Bz"))
			{
				byte byData = 0;
				if(bPrintTwo)
				{
					byData = 0x01;
				}
				else
				{
					byData = 0x00;
				}
				objByteArray.Append(m_strPrintTwoCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}
	
	
		/// <summary>
		///   行高調整を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">行高調整を行うコマンド。</param>
		public virtual void SetCommandCondense(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one line-height prefix or empty, clearing first.
			this.m_strCondenseCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1DM"))
			{
				this.m_strCondenseCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCondense.");
			}
		}


		/// <summary>
		///   行高調整を行うコマンド。（他機種ではオーバーライドしてNullを返す）		
		/// </summary>
		/// <param name="iCondense">調整数値。</param>
		/// <param name="iStationIndex">調整を行いたいステーション。</param>
		/// <returns>行高調整を行うコマンド。</returns>
		protected virtual byte[] GetCommandCondense(Int32 iCondense, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Values above 255 yield nothing. There is no lower-bound check, so the value
			// otherwise goes in as given.
			if(m_strCondenseCommand.Equals("\x1DM"))
			{
				if(iCondense > 255)
				{
					return bytesRetrun;
				}
				objByteArray.Append(m_strCondenseCommand);
				objByteArray.Append(iCondense);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		/// 改行ピッチコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">改行ピッチコマンド。</param>
		public virtual void SetCommandSetLF(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one line-spacing prefix or empty; a rejected value throws after
			// clearing.
			this.m_strSetLfCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001B3"))
			{
				this.m_strSetLfCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSetLF.");
			}
		}
	

		/// <summary>
		///   改行ピッチコマンドを取得する。		。
		/// </summary>
		/// <param name="iLineSpacing">改行ピッチの数値。</param>
		/// <returns>改行ピッチコマンド。</returns>
		protected virtual byte[] GetCommandSetLF(Int32 iLineSpacing)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Negative spacing is rejected before the prefix is checked. Values above 255 are also
			// rejected rather than clamped.
			if(iLineSpacing < 0)
			{
				return bytesRetrun;
			}
			if(m_strSetLfCommand.Equals("\u001B3"))
			{
				if(iLineSpacing > 255)
				{
					return bytesRetrun;
				}
				objByteArray.Append(m_strSetLfCommand);
				objByteArray.Append(iLineSpacing);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		/// 上方向改行コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">上方向改行コマンド。</param>
		public virtual void SetCommandReverseFeed(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one reverse-feed prefix or empty, clearing first.
			this.m_strReverseFeedCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001Be"))
			{
				this.m_strReverseFeedCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandReverseFeed.");
			}
		}
	

		/// <summary>
		///   上方向改行コマンドを取得する。	
		///紙を戻すコマンドです。（1/216インチを単位として紙を下側から引き出し、戻します）		
		/// </summary>
		/// <param name="iReverseLf">１料戻す分の数。</param>
		/// <returns>上方向改行コマンド。</returns>
		public virtual byte[] GetCommandReverseFeed(Int32 iReverseLf)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// Negative amounts give nothing. Amounts above 255 are clamped to 255 and sent as a
			// single command, unlike GetCommandUnitReverseFeed, which splits them.
			if(iReverseLf < 0)
			{
				return bytesRetrun;
			}

			if(m_strReverseFeedCommand.Equals("\u001Be"))
			{
				if(iReverseLf > 255)
				{
					iReverseLf = 255;
				}

				objByteArray.Append(m_strReverseFeedCommand);
				objByteArray.Append(iReverseLf);
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 上方向改行のコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">上方向改行のコマンド。</param>
		public virtual void SetCommandUnitReverseFeed(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one unit-reverse-feed prefix or empty; a rejected value throws
			// after clearing.
			this.m_strUnitReverseFeedCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1BK"))
			{
				this.m_strUnitReverseFeedCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandUnitReverseFeed.");
			}
		}
	

		/// <summary>
		///  上方向改行コマンドを取得する。		
		/// </summary>
		/// <param name="iReverseDot">戻す分のドット数。</param>
		/// <returns>上方向改行のコマンド。</returns>
		protected virtual byte[] GetCommandUnitReverseFeed(Int32 iReverseDot)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// Negative amounts return empty. Larger amounts are split into commands of at most 255
			// dots each: 600 gives 255, 255 and 90. An amount of 0 still sends one command
			// carrying 0.
			if(iReverseDot < 0)
			{
				return bytesRetrun;
			}

			if(m_strUnitReverseFeedCommand.Equals("\x1BK"))
			{
				byte byData;
				do
				{
					if(iReverseDot > 255)
					{
						byData = 255;
						iReverseDot -= 255;
					}
					else
					{
						byData = (byte)iReverseDot;
						iReverseDot = 0;
					}
					objByteArray.Append(m_strUnitReverseFeedCommand);
					objByteArray.Append(byData);
				}
				while(iReverseDot != 0);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// ボールド印刷を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ボールド印刷を行うコマンド。</param>
		public virtual void SetCommandBold(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two prefixes are accepted. The second is shared with the font, underline and
			// font-size setters, and each of those getters then builds the same combined-attribute
			// byte.
			this.m_strBoldCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001BE") || strNewCommand.Equals("\x1B!"))
			{
				this.m_strBoldCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandBold.");
			}
		}

		/// <summary>
		///ボールド印刷を行うコマンドを取得する。	オーバーライドした場合は、親クラスは呼び出さない。
		/// </summary>
		/// <param name="iFontIndex">フォントインデックス。</param>
		/// <param name="bBold">ボールドのon/offのフラグ。</param>
		/// <param name="iUnderline">下線のon/offのフラグ。</param>
		/// <param name="iHeight">高さの倍角。</param>
		/// <param name="iWidth">横幅の倍角。</param>
		/// <param name="iStationIndex">設定を行うステーション。</param>
		/// <returns>ボールド印刷を行うコマンド。</returns>
		public virtual byte[] GetCommandBold(Int32 iFontIndex, bool bBold, Int32 iUnderline, Int32 iHeight, Int32 iWidth, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// The single-flag form: the bold flag becomes data byte 1 or 0, and the other
			// arguments are ignored.
			if(m_strBoldCommand.Equals("\u001BE"))
			{
				byte byData = 0;
				if(bBold)
				{
					byData = 0x01;
				}
				else
				{
					byData = 0x00;
				}
				objByteArray.Append(m_strBoldCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strBoldCommand.Equals("\x1B!"))
			{
				// The combined form carries five attributes in one byte: font index 1 sets 0x01,
				// bold 0x08, underline value 1 sets 0x80, height 2 sets 0x10 and width 2 sets
				// 0x20. Callers therefore pass the full current attribute set, not just bold. For
				// example, font 1 with bold and width 2 gives 0x29.
				byte byData = 0;
				if(iFontIndex == 1)
				{
					byData |= 0x01;
				}
				if(bBold)
				{
					byData |= 0x08;
				}
				if(iUnderline == 1)
				{
					byData |= 0x80;
				}
				if(iHeight == 2)
				{
					byData |= 0x10;
				}
				if(iWidth == 2)
				{
					byData |= 0x20;
				}
				objByteArray.Append(m_strBoldCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		/// フォント選択コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">フォント選択コマンド。</param>
		public virtual void SetCommandFont(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two prefixes are accepted besides empty. The choice decides between the
			// combined-attribute byte and plain font selection in GetCommandFont.
			this.m_strFontCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1B!") || strNewCommand.Equals("\x1BM"))
			{
				this.m_strFontCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCutter.");
			}
		}
	

		/// <summary>
		///フォント選択コマンドを取得する。	オーバーライドした場合は、親クラスは呼び出さない。下線、フォント倍率も設定される。カラーも同様。
		///取得した場合は、下線、フォント倍率、カラーのコマンドも送る。（親から先に呼ばないように）故、オーバーライド参入は禁止する。		
		/// </summary>
		/// <param name="iFontIndex">フォントインデックス。</param>
		/// <param name="bBold">ボールドのon/offのフラグ。</param>
		/// <param name="iUnderline">下線のon/offのフラグ。</param>
		/// <param name="iHeight">高さの倍角。</param>
		/// <param name="iWidth">横幅の倍角。</param>
		/// <param name="iStationIndex">設定を行うステーション。</param>
		/// <returns>フォント選択コマンド。</returns>
		public virtual byte[] GetCommandFont(Int32 iFontIndex, bool bBold, Int32 iUnderline, Int32 iHeight, Int32 iWidth, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Same combined byte as in GetCommandBold, so underline and magnification are re-sent
			// together with the font. Font 0 with every other attribute off gives 0.
			if(m_strFontCommand.Equals("\x1B!"))
			{
				byte byData = 0;
				if(iFontIndex == 1)
				{
					byData |= 0x01;
				}
				if(bBold)
				{
					byData |= 0x08;
				}
				if(iUnderline == 1)
				{
					byData |= 0x80;
				}
				if(iHeight == 2)
				{
					byData |= 0x10;
				}
				if(iWidth == 2)
				{
					byData |= 0x20;
				}
				objByteArray.Append(m_strFontCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strFontCommand.Equals("\x1BM"))
			{
				// The plain selection form accepts font indexes 0 to 2 only. Any other index
				// returns before the kanji font step, since nothing has been built.
				byte byData = 0;
				switch(iFontIndex)
				{
					case 0:	
						byData  = 0;
						break;
					case 1:	
						byData  = 1;
						break;
					case 2:	
						byData  = 2;
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strFontCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}

			// A kanji font command is added only after a font command was produced. With exactly
			// one kanji font, kanji font 0 is always chosen. With two or more, the kanji font
			// follows the font index unless the device fixes one. The fixed number is 1-based, so
			// a fixed value of 2 selects kanji font 1. With no kanji fonts, nothing is added.
			if(bytesRetrun.Length > 0)
			{
				Int32 lKanjiFontNumber		= m_objDeviceCapabilityStruct.GetKanjiFontNumber(iStationIndex);
				Int32 lFixedFontNumber		= m_objDeviceCapabilityStruct.GetFixedKanjiFont(iStationIndex);
				if(lKanjiFontNumber == 1)
				{
					objByteArray.Append(GetCommandKanjiFont(0));
				}
				else if(lKanjiFontNumber >= 2)
				{
					if(lFixedFontNumber == 0)
					{
						objByteArray.Append(GetCommandKanjiFont(iFontIndex));
					}
					else
					{
						objByteArray.Append(GetCommandKanjiFont(lFixedFontNumber - 1));
					}
				}
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}
	
	
		/// <summary>
		/// 漢字文字フォント切り替えコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">漢字文字フォント切り替えコマンド。</param>
		public virtual void SetCommandKanjiFont(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one kanji-font prefix or empty, clearing first.
			this.m_strKanjiFontCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1C(A\x02\x00\x30"))
			{
				this.m_strKanjiFontCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandKanjiFont.");
			}
		}

		/// <summary>
		///漢字文字フォント切り替えコマンドを取得する。	（他機種ではオーバーライドしてNullを返す）		
		/// </summary>
		/// <param name="iKanjiFontIndex">漢字フォントインデックス。</param>
		/// <returns>漢字文字フォント切り替えコマンド。</returns>
		protected virtual byte[] GetCommandKanjiFont(Int32 iKanjiFontIndex)
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// Only kanji font indexes 0 to 2 are encoded, each as itself. Other indexes, and a
			// disabled command, return empty.
			if(m_strKanjiFontCommand.Equals("\x1C(A\x02\x00\x30"))
			{
				byte byData = 0;
				switch(iKanjiFontIndex)
				{
					case 0:	
						byData  = 0;
						break;
					case 1:	
						byData  = 1;
						break;
					case 2:	
						byData  = 2;
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strKanjiFontCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	
	
		/// <summary>
		/// フォント（書体）切替えコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">フォント（書体）切替えコマンド。</param>
		public virtual void SetCommandFontType(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one typeface prefix or empty; a rejected value throws after
			// clearing.
			this.m_strFontTypeCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1BM"))
			{
				this.m_strFontTypeCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandFontType.");
			}
		}

		/// <summary>
		/// フォント（書体）切替えコマンドを取得する。	（他機種ではオーバーライドしてNullを返す）		
		/// </summary>
		/// <param name="iFontTypeIndex">フォントインデックス。</param>
		/// <param name="iStationIndex">設定を行うステーション。</param>
		/// <returns>フォント（書体）切替えコマンド。</returns>
		public virtual byte[] GetCommandFontType(Int32 iFontTypeIndex, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Only typeface index 1 is encoded. Every other index returns empty even when the
			// command is stored, so GetAppendedCommand adds nothing for those.
			if(m_strFontTypeCommand.Equals("\x1BM"))
			{
				byte byData = 0;
				switch(iFontTypeIndex)
				{
					case 1:	
						byData  = 97;		//OCR-B
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strFontTypeCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		///   アンダーライン印刷を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">アンダーライン印刷を行うコマンド。</param>
		public virtual void SetCommandUnderline(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts two underline prefixes or empty. The second is the combined-attribute form
			// shared with the bold, font and size setters.
			this.m_strUnderlineCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1B-") || strNewCommand.Equals("\x1B!"))
			{
				this.m_strUnderlineCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandUnderline.");
			}
		}
	

		/// <summary>
		///   アンダーライン印刷を行うコマンドを取得する。	オーバーライドした場合は、親クラスは呼び出さない。		
		/// </summary>
		/// <param name="iFontIndex">フォントインデックス。</param>
		/// <param name="bBold">ボールドのon/offのフラグ。</param>
		/// <param name="iUnderline">下線のon/offのフラグ。</param>
		/// <param name="iHeight">高さの倍角。</param>
		/// <param name="iWidth">横幅の倍角。</param>
		/// <param name="iStationIndex">設定を行うステーション。</param>
		/// <returns>アンダーライン印刷を行うコマンド。</returns>
		public virtual byte[] GetCommandUnderline(Int32 iFontIndex, bool bBold, Int32 iUnderline, Int32 iHeight, Int32 iWidth, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// The value must lie from 0 to the device's maximum underline thickness for the
			// station. Anything outside returns empty before either encoding runs.
			if(iUnderline < 0 || iUnderline > m_objDeviceCapabilityStruct.GetUnderLineThicknessMax(iStationIndex))
			{
				return bytesRetrun;
			}

			// The first form sends the thickness value itself after the prefix.
			if(m_strUnderlineCommand.Equals("\x1B-"))
			{
				objByteArray.Append(m_strUnderlineCommand);
				objByteArray.Append(iUnderline);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strUnderlineCommand.Equals("\x1B!"))
			{
				// In the combined form only the value 1 sets the underline bit. Font, bold and
				// magnification are encoded alongside it, exactly as in GetCommandBold.
				byte byData = 0;
				if(iFontIndex == 1)
				{
					byData |= 0x01;
				}
				if(bBold)
				{
					byData |= 0x08;
				}
				if(iUnderline == 1)
				{
					byData |= 0x80;
				}
				if(iHeight == 2)
				{
					byData |= 0x10;
				}
				if(iWidth == 2)
				{
					byData |= 0x20;
				}
				objByteArray.Append(m_strUnderlineCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}

			// When an underline command was produced, the kanji underline command for the same
			// value follows it. That command is empty when its own prefix is not stored.
			if(bytesRetrun.Length > 0)
			{
				objByteArray.Append(GetCommandKanjiUnderline(iUnderline, iStationIndex));
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 漢字文字アンダーライン印刷を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">漢字文字アンダーライン印刷を行うコマンド。</param>
		public virtual void SetCommandKanjiUnderline(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one kanji-underline prefix or empty, clearing first.
			this.m_strKanjiUnderlineCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1C-"))
			{
				this.m_strKanjiUnderlineCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandKanjiUnderline.");
			}
		}

		/// <summary>
		/// 漢字文字アンダーライン印刷を行うコマンドを取得する。	（他機種ではオーバーライドしてNullを返す）
		/// </summary>
		/// <param name="iUnderline">アンダーラインの指定値。</param>
		/// <param name="iStationIndex">設定を行うステーション。</param>
		/// <returns>漢字文字アンダーライン印刷を行うコマンド。</returns>
		protected virtual byte[] GetCommandKanjiUnderline(Int32 iUnderline, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// Uses the same thickness range check as GetCommandUnderline, then sends the value
			// itself after the prefix.
			if(iUnderline < 0 || iUnderline > m_objDeviceCapabilityStruct.GetUnderLineThicknessMax(iStationIndex))
			{
				return bytesRetrun;
			}

			if(m_strKanjiUnderlineCommand.Equals("\x1C-"))
			{
				objByteArray.Append(this.m_strKanjiUnderlineCommand);
				objByteArray.Append(iUnderline);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		///	文字倍角印刷を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">文字倍角印刷を行うコマンド。</param>
		public virtual void SetCommandFontSize(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Two size prefixes are accepted. One packs both magnifications into one byte; the
			// other is the combined-attribute form.
			this.m_strFontSizeCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1D!") || strNewCommand.Equals("\x1B!"))
			{
				this.m_strFontSizeCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandFontSize.");
			}
		}

		/// <summary>
		///文字倍角印刷を行うコマンドを取得する。	オーバーライドした場合は、親クラスは呼び出さない。		
		/// </summary>
		/// <param name="iFontIndex">フォントインデックス。</param>
		/// <param name="bBold">ボールドのon/offのフラグ。</param>
		/// <param name="iUnderline">下線のon/offのフラグ。</param>
		/// <param name="iHeight">高さの倍角。</param>
		/// <param name="iWidth">横幅の倍角。</param>
		/// <param name="iStationIndex">設定を行うステーション。</param>
		/// <returns>文字倍角印刷を行うコマンド。</returns>
		public virtual byte[] GetCommandFontSize(Int32 iFontIndex, bool bBold, Int32 iUnderline, Int32 iHeight, Int32 iWidth, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// Magnifications below 1 are raised to 1. They are then capped at the device's maximum
			// height and width for the station, so a request of 5 on a device whose maximum is 2
			// becomes 2.
			if(iHeight < 1)
			{
				iHeight = 1;
			}
			if(iWidth < 1)
			{
				iWidth= 1;
			}
			if(iHeight > m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStationIndex))
			{
				iHeight = m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStationIndex);
			}
			if(iWidth> m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStationIndex))
			{
				iWidth= m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStationIndex);
			}

			// Height minus 1 goes in the low four bits and width minus 1 in the high four bits.
			// For example, height 2 and width 3 give 1 plus 2 shifted by 4, which is 0x21.
			if(m_strFontSizeCommand.Equals("\x1D!"))
			{
				byte byData = 0;
				byData = (byte)(iHeight - 1);
				byData |= (byte)((iWidth - 1) << 4);
				objByteArray.Append(m_strFontSizeCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strFontSizeCommand.Equals("\x1B!"))
			{
				// The combined form can only express double height and double width, because only
				// the value 2 sets those bits. A height of 3 after clamping is sent as normal
				// height.
				byte byData = 0;
				if(iFontIndex == 1)
				{
					byData |= 0x01;
				}
				if(bBold)
				{
					byData |= 0x08;
				}
				if(iUnderline == 1)
				{
					byData |= 0x80;
				}
				if(iHeight == 2)
				{
					byData |= 0x10;
				}
				if(iWidth == 2)
				{
					byData |= 0x20;
				}
				objByteArray.Append(m_strFontSizeCommand);
				objByteArray.Append(byData);
				// On devices with at least one kanji font, a second command follows with its own
				// bit layout: underline 0x80, double height 0x08, double width 0x04. Underline 1
				// with height 2 gives 0x88.
				if(m_objDeviceCapabilityStruct.GetKanjiFontNumber(iStationIndex) >= 1)
				{
					byte byData2 = 0;
					if(iUnderline == 1)
					{
						byData2 |= 0x80;
					}
					if(iHeight == 2)
					{
						byData2 |= 0x08;
					}
					if(iWidth == 2)
					{
						byData2 |= 0x04;
					}
					objByteArray.Append("\x1C!");
					objByteArray.Append(byData2);
				}
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}
	

		/// <summary>
		///  反転印字を選択するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">反転印刷を行うコマンド。</param>
		public virtual void SetCommandReverseVideo(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one reverse-video prefix or empty; a rejected value throws after
			// clearing.
			this.m_strReverseVideoCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001DB"))
			{
				this.m_strReverseVideoCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandReverseVideo.");
			}
		}
	

		/// <summary>
		/// 反転印刷を行うコマンドを取得する。		。
		/// </summary>
		/// <param name="bReverseVideo">反転印刷のフラグ。</param>
		/// <param name="iStationIndex">反転印刷を行うステーション。</param>
		/// <returns>反転印刷を行うコマンド。</returns>
		public virtual byte[] GetCommandReverseVideo(bool bReverseVideo, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// A station without reverse-video support gets nothing, whatever command is stored.
			// Otherwise the flag becomes 1 or 0.
			if(!m_objDeviceCapabilityStruct.GetCapReverseVideo(iStationIndex))
			{
				return bytesRetrun;
			}
			if(m_strReverseVideoCommand.Equals("\u001DB"))
			{
				byte byData = 0;
				if(bReverseVideo)
				{
					byData = 0x01;
				}
				else
				{
					byData = 0x00;
				}
				objByteArray.Append(m_strReverseVideoCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		/// 簡易カラー印刷を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">簡易カラー印刷を行うコマンド。</param>
		public virtual  void SetCommandColor(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts two colour prefixes or empty. The stored one decides which byte values
			// GetCommandColor uses.
			this.m_strColorCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1Br") || strNewCommand.Equals("\x1D(N\u0002\00"))
			{
				this.m_strColorCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandColor.");
			}
		}
	

		/// <summary>
		///  簡易カラー印刷を行うコマンドを取得する。	オーバーライドした場合は、親クラスは呼び出さない。		
		/// </summary>
		/// <param name="iColor">カラーの指定値。</param>
		/// <param name="iStationIndex">簡易カラー印刷を行うステーション。</param>
		/// <returns>簡易カラー印刷を行うコマンド。</returns>
		public virtual byte[] GetCommandColor(Int32 iColor, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// Colour 1 sends 0 and colour 2 sends 1. Other values return empty. ResetESCSequence
			// passes 0, so in this class its colour reset contributes nothing unless an override
			// maps it.
			if(m_strColorCommand.Equals("\x1Br"))
			{
				byte byData = 0;
				switch(iColor)
				{
					case 1:	
						byData  = 0;
						break;
					case 2:	
						byData  = 1;
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strColorCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strColorCommand.Equals("\x1D(N\u0002\00"))
			{
				// The second form encodes colour 1 as 49 and colour 2 as 50, under the same rule
				// that other values give nothing.
				byte byData = 0;
				switch(iColor)
				{
					case 1:	
						byData  = 49;	//0x31
						break;
					case 2:	
						byData  = 50;	//0x32
						break;
					default:
						return bytesRetrun;
				}
				objByteArray.Append(m_strColorCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		/// フルカラー印刷を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">フルカラー印刷を行うコマンド。</param>
		public virtual void SetCommandFullColor(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Only an empty string, or null, is accepted here; any other value throws after
			// clearing.
			this.m_strFullColorCommand = "";
			if(strNewCommand.Equals(""))
			{
				this.m_strFullColorCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandFullColor.");
			}
		}
	

		/// <summary>
		///  フルカラー印刷を行うコマンドを取得する。		。
		/// </summary>
		/// <param name="iFullColor">フルカラーの指定値。</param>
		/// <param name="iStationIndex">フルカラー印刷を行うステーション。</param>
		/// <returns>フルカラー印刷を行うコマンド。</returns>
		protected virtual byte[] GetCommandFullColor(Int32 iFullColor, Int32 iStationIndex)
		{
			// Always returns an empty array, whatever is stored. A subclass must override this
			// protected method to produce full-colour output.
			byte[] bytesRetrun = new byte[0];
			return bytesRetrun;
		}
	

		/// <summary>
		/// フォーム選択コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">フォーム選択コマンド。</param>
		public virtual void SetCommandSelectPrintSheet(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one print-sheet prefix or empty. This is the same string that
			// SetCommandSlipEndInsertion accepts for its first form.
			this.m_strSelectPrintSheetCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001Bc0"))
			{
				this.m_strSelectPrintSheetCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSelectPrintSheet.");
			}
		}
	

		/// <summary>
		/// フォーム選択コマンドを取得する。		
		/// </summary>
		/// <param name="iStationIndex">印刷を行うステーション。</param>
		/// <param name="iStationIndex2">定義を有するステーション。</param>
		/// <returns>フォーム選択コマンド。</returns>
		protected virtual byte[] GetCommandSelectPrintSheet(Int32 iStationIndex, Int32 iStationIndex2)
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// As in the other sheet selectors, a device reporting at most one of the five
			// slip-type stations gets no command.
			if(m_strSelectPrintSheetCommand.Equals("\u001Bc0"))
			{
				Int32 iCounter = 0;
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_ROLL_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_EJECTOR_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_TRACK_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_BRIDGE_SLIP))
				{
					iCounter++;
				}
				if(m_objDeviceCapabilityStruct.GetStationPresent(BasePOSKeywords.PTR_TP_IMPRINTER_SLIP))
				{
					iCounter++;
				}

				if(iCounter <= 1)
				{
					return bytesRetrun;
				}

				// The printing station sets the base bit: roll 1, ejector 2, track 4, bridge 8.
				// The imprinter slip, or any unknown station, returns empty.
				byte byData1 = 0;
				switch(iStationIndex)
				{
					case BasePOSKeywords.PTR_TP_ROLL_SLIP:
						byData1 = 1;
						break;
					case BasePOSKeywords.PTR_TP_EJECTOR_SLIP:
						byData1 = 2;
						break;
					case BasePOSKeywords.PTR_TP_TRACK_SLIP:
						byData1 = 4;
						break;
					case BasePOSKeywords.PTR_TP_BRIDGE_SLIP:
						byData1 = 8;
						break;
					case BasePOSKeywords.PTR_TP_IMPRINTER_SLIP:
						return bytesRetrun;
					default:
						return bytesRetrun;
				}

				// The second station ORs in its bit. Roll and ejector both add 0x01, so track plus
				// bridge gives 12 and roll plus ejector gives 1. An imprinter second station
				// returns empty, and an index matching no case leaves the byte unchanged.
				switch(iStationIndex2)
				{
					case BasePOSKeywords.PTR_TP_ROLL_SLIP:
						byData1 |= 0x01;
						break;
					case BasePOSKeywords.PTR_TP_EJECTOR_SLIP:
						byData1 |= 0x01;
						break;
					case BasePOSKeywords.PTR_TP_TRACK_SLIP:
						byData1 |= 0x04;
						break;
					case BasePOSKeywords.PTR_TP_BRIDGE_SLIP:
						byData1 |= 0x08;
						break;
					case BasePOSKeywords.PTR_TP_IMPRINTER_SLIP:
						return bytesRetrun;
				}

				objByteArray.Append(m_strSelectPrintSheetCommand);
				objByteArray.Append(byData1);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		/// ワンポインタスタンプを行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ワンポインタスタンプを行うコマンド。</param>
		public virtual void SetCommandStamp(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one stamp prefix or empty, clearing first.
			this.m_strStampCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1Bo"))
			{
				this.m_strStampCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandStamp.");
			}
		}
	

		/// <summary>
		/// ワンポインタスタンプを行うコマンドを取得する。		。
		/// </summary>
		/// <returns>ワンポインタスタンプを行うコマンド。</returns>
		public virtual byte[] GetCommandStamp()
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();			
		
			// The stored prefix is the complete stamp command; no parameter follows.
			if(m_strStampCommand.Equals("\x1Bo"))
			{
				objByteArray.Append(m_strStampCommand);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
	

		/// <summary>
		/// 印字品質を設定するコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">印字品質を設定するコマンド。</param>
		public virtual void SetCommandQuality(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Three quality prefixes are accepted besides empty. The stored one decides which
			// extra commands GetCommandQuality adds after the common part.
			this.m_strQualityCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1BU") || strNewCommand.Equals("\u001DE") || strNewCommand.Equals("\u001Db"))
			{
				this.m_strQualityCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandQuality.");
			}
		}
	

		/// <summary>
		///  印字品質を設定するコマンドを取得する。		。
		/// </summary>
		/// <param name="iQuality">印字品質の指定値。</param>
		/// <param name="iStationIndex">印字品質を設定するステーション。</param>
		/// <returns>印字品質を設定するコマンド。</returns>
		public virtual byte[] GetCommandQuality(Int32 iQuality, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// The head type is read before the prefix is checked, so the capability object must be
			// set even when no quality command is stored.
			Int32 lHeadType = m_objDeviceCapabilityStruct.GetHeadType(iStationIndex);
			
			// With this prefix the result is just the common quality command for the head type.
			if(m_strQualityCommand.Equals("\x1BU"))
			{
				bytesRetrun = CreateCommonQualityCommand(iQuality, lHeadType);
			}
			else if(m_strQualityCommand.Equals("\u001DE"))
			{
				// With this prefix, head type 0x04 also gets a second command after the common
				// one: one value for speed quality and another for every other quality.
				objByteArray.Append(CreateCommonQualityCommand(iQuality, lHeadType));
				if(lHeadType == 0x04)		//Thermal transfer
				{
					if(iQuality == com.privato.upos.pntr.BasePOSKeywords.PTR_LQ_SPEED)
					{
						objByteArray.Append("\u001DE\u0014");
					}
					else //LQ mode
					{
						objByteArray.Append("\u001DE\0");
					}
				}
				bytesRetrun = objByteArray.GetBytes();
					
			}
			else if(m_strQualityCommand.Equals("\u001Db"))
			{
				// For head type 0x04, two extra commands follow the common part, each with
				// separate speed and non-speed values. Other head types get only the common part.
				objByteArray.Append(CreateCommonQualityCommand(iQuality, lHeadType));
				if(lHeadType == 0x04)
				{
					if(iQuality == BasePOSKeywords.PTR_LQ_SPEED)
					{
						objByteArray.Append("\u001DE\u0014");
						objByteArray.Append("\u001Db\u0001");
					}
					else //LQ mode
					{
						objByteArray.Append("\u001DE\0");
						objByteArray.Append("\u001Db\0");
					}
				}
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}

		/// <summary>
		/// 汎用品質コマンド作成
		/// </summary>
		/// <param name="iQuality">品質</param>
		/// <param name="iHeadType">ヘッドタイプ</param>
		/// <returns></returns>
		protected virtual byte[] CreateCommonQualityCommand(Int32 iQuality, Int32 iHeadType)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();		
																																			
			// Speed quality and every other quality each map head types 1, 3 and 4 to a fixed
			// command. Head types 1 and 4 share one command family, and type 3 uses another. Any
			// other head type produces an empty result.
			if (iQuality == com.privato.upos.pntr.BasePOSKeywords.PTR_LQ_SPEED)						//speed printing
			{
				switch(iHeadType)
				{
					case 0x1:	//TSE(Projector set)
						objByteArray.Append("\x1BU\x01");
						break;
					case 0x3:	//TF(Flash Cartridge)
						objByteArray.Append("\u001Db\u0001");
						break;
					case 0x4:	//OP(OnePress)
						objByteArray.Append("\x1BU\x01");
						break;
					default:
						break;
				}
			}
			else //LQ mode or not available
			{
				switch(iHeadType)
				{
					case 0x1:	//pojector set
						objByteArray.Append("\x1BU\0");
						break;
					case 0x3:	//Flash Cartridge
						objByteArray.Append("\u001Db\0");
						break;
					case 0x4:	//one press
						objByteArray.Append("\x1BU\0");
						break;
					default:
						break;
				}
			}

			bytesRetrun = objByteArray.GetBytes();
			return bytesRetrun;
		}

		/// <summary>
		/// 文字符号化方式の定義コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">文字符号化方式の定義コマンド。</param>
		public virtual void SetCommandCodepage(string strNewCommand)
		{
			// Code-page commands live in the character-code helper.
			m_objCharacterCodeCreator.SetCommandCodepage(strNewCommand);
		}
		

		/// <summary>
		///    文字符号化方式の定義コマンドを取得する。	オーバーライドした場合は、親クラスは呼び出さない。		
		/// </summary>
		/// <param name="iCodepage">印字時の文字符号化方式を設定する指定値。</param>
		/// <param name="bKanjiFont">漢字フォントの設定は国際文字＆漢字設定が統合されていたりするので、この引数が必要になる。しかしOPOS側でキャラクタセットを設定しているようなのでこの条件は必要ない。だから使われていない。使われないから消さない。</param>
		/// <param name="bInternationalCharSet">国際文字の設定有無。この引数も要らない。以後考慮されない。</param>
		/// <returns>文字符号化方式の定義コマンド。</returns>
		protected virtual byte[] GetCommandCodepage(Int32 iCodepage, bool bKanjiFont, bool bInternationalCharSet)
		{
			// GetAppendedCommand reaches the helper through this protected virtual wrapper, so a
			// subclass can change the code-page output without replacing the helper.
			byte[] bytesRetrun = this.m_objCharacterCodeCreator.GetCommandCodepage(iCodepage, bKanjiFont, bInternationalCharSet);
			return bytesRetrun;
		}
		
		/// <summary>
		/// 国際文字のコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">国際文字のコマンド。</param>
		public virtual void SetCommandInternationalChar(string strNewCommand)
		{
			// Forwarded to the character-code helper.
			m_objCharacterCodeCreator.SetCommandInternationalChar(strNewCommand);
		}
		

		/// <summary>
		///   国際文字のコマンドを取得する。	オーバーライドした場合は、親クラスは呼び出さない。		
		/// </summary>
		/// <param name="iCountryCode">国際文字の指定値。</param>
		/// <returns>国際文字のコマンド。</returns>
		protected virtual byte[] GetCommandInternationalChar(Int32 iCountryCode)
		{
			// A protected virtual wrapper like GetCommandCodepage, used by GetAppendedCommand for
			// international character changes.
			byte[] bytesRetrun = this.m_objCharacterCodeCreator.GetCommandInternationalChar(iCountryCode);
			return bytesRetrun;
		}
	

		/// <summary>
		///連続押下印字で、行頭の刻印有無のコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">行頭の刻印有無のコマンド。</param>
		public virtual void SetCommandLineHead(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts two line-head forms or empty. The stored one decides the branch taken in
			// GetCommandLineHead.
			this.m_strLineHeadCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1DT") || strNewCommand.Equals("\u001Bd\u0001"))
			{
				this.m_strLineHeadCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandLineHead.");
			}
		}
	
		/// <summary>
		/// ビットマップ印刷のコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ビットマップ印刷のコマンド。</param>
		public virtual void SetCommandPrintFlashBitmap(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Unlike most setters, this one does not clear the field before validating, so a
			// rejected value throws and keeps the previously stored command.
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1Cp"))
			{
				this.m_strPrintFlashBitmapCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandPrintFlashBitmap.");
			}
		}
	

		/// <summary>
		///  ビットマップ印刷のコマンドを取得する。		。
		/// </summary>
		/// <param name="iStationIndex">ビットマップ印刷を行うステーション。</param>
		/// <param name="iBitmapNumber">ビットマップ番号(0～99までの２桁の数値)。</param>
		/// <param name="bLetterQuality">レターモードのビットマップを使用する場合はtrue。ドラフトモードのビットマップを使用する場合はfalse。</param>
		/// <returns>ビットマップ印刷のコマンド。</returns>
		public virtual byte[] GetCommandPrintFlashBitmap(Int32 iStationIndex, Int32 iBitmapNumber , bool bLetterQuality)
		{
			byte[] bytesRetrun = new byte[0];
			// The bitmap number is appended as given, with no range check here. A mode byte
			// follows it.
			if(m_strPrintFlashBitmapCommand.Equals("\x1Cp"))
			{
				com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
				objByteArray.Append(m_strPrintFlashBitmapCommand);
				objByteArray.Append(iBitmapNumber);
				Int32 lHeadType = m_objDeviceCapabilityStruct.GetHeadType(iStationIndex);
				byte byData = 0x00;
				// Head type 0x1 always uses mode 1, whatever the quality flag. Other heads use 0
				// for letter quality and 3 otherwise.
				if(lHeadType == 0x1)	//pj-set
				{
					byData = 0x01;
				}
				else if(bLetterQuality)
				{
					byData = 0x00;
				}
				else
				{
					byData = 0x03;
				}					
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}
    
		/// <summary>
		/// 伝票ロック解除時間の設定を行うコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">伝票ロック解除時間設定コマンド。</param>
		public virtual void SetCommandSlipClampTime(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Also does not clear the field first, so an illegal string leaves the earlier
			// clamp-time command in place.
			if(strNewCommand.Equals("") || strNewCommand.Equals("\u001Bf"))
			{
				this.m_strSlipClampTimeCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipClampTime.");
			}
		}
	

		/// <summary>
		///  伝票ロック解除時間の設定を行うコマンドを取得する。		。
		/// </summary>
		/// <param name="iClampTime">プリンタエンジンが伝票クランプのロックを解除してからもう一度伝票クランプがロックするまでの時間</param>
		/// <returns>伝票ロック解除時間設定コマンド。</returns>
		public virtual byte[] GetCommandSlipClampTime(Int32 iClampTime)
		{
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
			// When the command is not stored, the method returns whatever an empty builder yields.
			if(m_strSlipClampTimeCommand.Equals("\u001Bf"))
			{
				objByteArray.Append(m_strSlipClampTimeCommand);
				objByteArray.Append(0x00);
				byte byData = 0x00;
				// The delay is given in units of 100 ms, up to 6400 ms.
				if (iClampTime > 0 && iClampTime <= 6400)
				{
					// Integer division truncates: 2550 ms becomes 25 and 50 ms becomes 0. Zero or
					// negative times also send 0.
					byData = (byte)(iClampTime / 100);
				}
				else if (iClampTime > 6400)
				{
					byData = 0x40;
				}
				
				objByteArray.Append(byData);
			}

			return objByteArray.GetBytes();
		}

		/// <summary>
		/// 連続押下印字で、行頭を刻印するコマンドを取得する。		
		/// </summary>
		/// <param name="iType">連続押下印字の刻印設定値。</param>
		/// <param name="iStationIndex">行頭刻印を行うステーション</param>
		/// <returns>連続押下印字で、行頭を刻印するコマンド。</returns>
		public virtual byte[] GetCommandLineHead(Int32 iType, Int32 iStationIndex)
		{
			byte[] bytesRetrun = new byte[0];
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	
		
			// The first form sends 0 for PTR_CP_LINE and 1 for any other type.
			if(m_strLineHeadCommand.Equals("\x1DT"))
			{
				byte byData = 0x00;
				if(iType == com.privato.upos.pntr.BasePOSKeywords.PTR_CP_LINE)
				{
					byData = 0x00;
				}
				else
				{
					byData = 0x01;
				}
				objByteArray.Append(m_strLineHeadCommand);
				objByteArray.Append(byData);
				bytesRetrun = objByteArray.GetBytes();
			}
			else if(m_strLineHeadCommand.Equals("\u001Bd\u0001"))
			{
				// The second form depends on the head type. Head type 0x03 always gets a fixed
				// sequence, whatever the type. Other heads get nothing for PTR_CP_LINE and the
				// stored command itself for any other type.
				if(m_objDeviceCapabilityStruct.GetHeadType(iStationIndex) == 0x03)	//flash cartridge
				{
					objByteArray.Append("\x1BJ\0");
				}
				else
				{
					if(iType == com.privato.upos.pntr.BasePOSKeywords.PTR_CP_LINE)
					{
						return bytesRetrun;
					}
					objByteArray.Append(m_strLineHeadCommand);
				}
				bytesRetrun = objByteArray.GetBytes();
			}

			return bytesRetrun;
		}
		
      

		/// <summary>
		/// 紙送り量を指定したカットのコマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">カットのコマンド。</param>
		public virtual void SetCommandCutterFuncB(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one feed-and-cut prefix or empty, clearing first.
			this.m_strCutterFuncBCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1DV"))
			{
				this.m_strCutterFuncBCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandCutterFuncB");
			}
		}

		/// <summary>
		/// カット位置まで紙送りしてiFeed分送った後にカットするコマンドを取得する。(GS V m n, m = 65:フル/66:パーシャル)
		/// </summary>
		/// <param name="iPercentage">カットする紙の位置の％値。</param>
		/// <param name="iFeed">カット前の紙送り量(0～255)。</param>
		/// <returns>カットのコマンド。</returns>
		public virtual byte[] GetCommandCutterFuncB(Int32 iPercentage, Int32 iFeed)
		{
			byte[] bytesRetrun	= new byte[0];
			// Both the percentage (1 to 100) and the feed (0 to 255) must be in range. Otherwise
			// no command is built.
			if(iPercentage > 100 || iPercentage <= 0 || iFeed < 0 || iFeed > 255)
			{
				return bytesRetrun;
			}

			if(this.m_strCutterFuncBCommand.Equals("\x1DV"))
			{
				com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();
				byte byCutType = 66;	//PARTIAL_CUT
				// Partial cut is the default. Only 100 percent on a receipt cutter whose type has
				// PTR_CT_CONTINUOUS switches to full cut. For example, 100 percent with feed 30 on
				// such a device gives the prefix, 65 and 30.
				if(iPercentage == 100)
				{
					Int32 iCutType = m_objDeviceCapabilityStruct.GetCutterType(BasePOSKeywords.PTR_S_RECEIPT);
					if((iCutType & BasePOSKeywords.PTR_CT_CONTINUOUS) == BasePOSKeywords.PTR_CT_CONTINUOUS)
					{
						byCutType = 65;	//FULL_CUT
					}
				}
				objByteArray.Append(m_strCutterFuncBCommand);
				objByteArray.Append(byCutType);
				objByteArray.Append(iFeed);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// キーコード指定のビットマップ(NVグラフィックス)印刷コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ビットマップ印刷のコマンド。</param>
		public virtual void SetCommandPrintFlashBitmapColor(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one graphics prefix or empty; a rejected value throws after
			// clearing.
			this.m_strPrintFlashBitmapColorCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1D(L\x06"))
			{
				this.m_strPrintFlashBitmapColorCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandPrintFlashBitmapColor.");
			}
		}

		/// <summary>
		/// キーコード指定のビットマップ(NVグラフィックス)印刷コマンドを取得する。(GS ( L 6 0 48 69 kc1 kc2 1 1)
		/// </summary>
		/// <param name="iStationIndex">ビットマップ印刷を行うステーション。</param>
		/// <param name="byUpperKey">キーコード1。</param>
		/// <param name="byLowerKey">キーコード2。</param>
		/// <param name="bLetterQuality">レターモードならtrue。(サーマルでは区別しない)</param>
		/// <returns>ビットマップ印刷のコマンド。</returns>
		public virtual byte[] GetCommandPrintFlashBitmapColor(Int32 iStationIndex, Byte byUpperKey, Byte byLowerKey, bool bLetterQuality)
		{
			byte[] bytesRetrun = new byte[0];
			if(m_strPrintFlashBitmapColorCommand.Equals("\x1D(L\x06"))
			{
				com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();
				objByteArray.Append(m_strPrintFlashBitmapColorCommand);
				// The two key bytes sit between fixed leading and trailing bytes. The station and
				// quality arguments do not change the output.
				objByteArray.Append(new byte[] { 0x00, 0x30, 0x45, byUpperKey, byLowerKey, 0x01, 0x01 });
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		/// <summary>
		/// 伝票用紙種別のコマンドを設定する。(対応するコマンドを持つ機種はない)
		/// </summary>
		/// <param name="strNewCommand">伝票用紙種別のコマンド。</param>
		public virtual void SetCommandSlipPaperType(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// No field is written for this command. Only empty or null is accepted, and any other
			// string throws.
			if(strNewCommand.Equals(""))
			{
				return;
			}
			throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setCommandSlipPaperType.");
		}

		/// <summary>
		/// 伝票用紙種別のコマンドを取得する。
		/// </summary>
		/// <param name="iPaperType">用紙種別。</param>
		/// <returns>伝票用紙種別のコマンド。(コマンド未設定なので空)</returns>
		public virtual byte[] GetCommandSlipPaperType(Int32 iPaperType)
		{
			// Always empty, whatever paper type is requested.
			return new byte[0];
		}

		/// <summary>
		/// ブザー(メロディ)コマンドを設定する。
		/// </summary>
		/// <param name="strNewCommand">ブザーのコマンド。</param>
		public virtual void SetSoundMelodyCommand(string strNewCommand)
		{
			if(strNewCommand == null)
			{
				strNewCommand = "";
			}

			// Accepts only the one buzzer prefix or empty, clearing first.
			this.m_strSoundMelodyCommand = "";
			if(strNewCommand.Equals("") || strNewCommand.Equals("\x1B(A\x03\0a"))
			{
				this.m_strSoundMelodyCommand = strNewCommand;
				return;
			}
			else
			{
				throw new com.privato.uposcommon.IllegalParameterException(-1, "Illegal value was set in setSoundMelodyCommand.");
			}
		}

		/// <summary>
		/// ブザー(メロディ)コマンドを取得する。(ESC ( A pL pH 97 n c t)
		/// </summary>
		/// <param name="iMelodyPattern">鳴動パターン。</param>
		/// <param name="iCounter">鳴動回数(1～255)。</param>
		/// <param name="iInterval">鳴動間隔(ms、100ms単位、25500msまで)。</param>
		/// <returns>ブザーのコマンド。</returns>
		public virtual byte[] GetSoundMelodyCommand(Int32 iMelodyPattern, Int32 iCounter, Int32 iInterval)
		{
			byte[] bytesRetrun = new byte[0];
			// The stored prefix only enables the command. The header actually sent is a separate
			// fixed byte sequence that already includes the parameter count.
			if(m_strSoundMelodyCommand.Equals("\x1B(A\x03\0a"))
			{
				// The interval is turned into 100 ms units and capped at 255. For example, 2550 ms
				// gives 25 and 30000 ms gives 255.
				Int32 iTime = iInterval / 100;
				if(iTime > 255)
				{
					iTime = 255;
				}
				com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();
				// パラメータ3つ(n c t)を付けるので pL は fn を含めて4
				objByteArray.Append(new byte[] { 0x1B, 0x28, 0x41, 0x04, 0x00, 0x61 });
				// Pattern and repeat count follow the header unchecked, then the converted
				// interval.
				objByteArray.Append(iMelodyPattern);
				objByteArray.Append(iCounter);
				objByteArray.Append(iTime);
				bytesRetrun = objByteArray.GetBytes();
			}
			return bytesRetrun;
		}

		#endregion
		//******************************************************************************************
		// private method 
		//******************************************************************************************
		#region private method
        //******************************************************************************************
        /// <summary>
        /// ResetESCSequence
        /// リセット用のESCシーケンスを生成する
        /// </summary>
        /// <param name="objPrinterSetting">設定値</param>
        /// <param name="bAppendAlignment">ALIGNMENTを復帰させる場合True</param>
        /// <param name="bAppendLeftMargin">LEFTMARGINを復帰させる場合True</param>
        /// <returns>文字設定復帰用のesc seq</returns>
        //******************************************************************************************
        protected virtual byte[] ResetESCSequence(com.privato.upos.pntr.prop.BasePrinterSetting objPrinterSetting, bool bAppendAlignment, bool bAppendLeftMargin)
		{
			// Restores character attributes to their plain state for the setting's current station
			// and font. Bold, underline and size are requested with bold off, PTR_UL_OFF and
			// PTR_TP_TP1_NORMAL, and the font index is kept, so a combined-attribute command still
			// selects the current font.
			com.privato.uposcommon.util.ByteArray objByteArray = new com.privato.uposcommon.util.ByteArray();	

			Int32 iStationType = objPrinterSetting.GetStation();
			Int32 iFontIndex = objPrinterSetting.GetFontIndex();

			//Reset FontSize
			objByteArray.Append(GetCommandBold(iFontIndex, false, BasePOSKeywords.PTR_UL_OFF, BasePOSKeywords.PTR_TP_TP1_NORMAL, BasePOSKeywords.PTR_TP_TP1_NORMAL, iStationType));
			// Underline and size are reset in separate calls because their prefixes may differ
			// from the bold prefix. Each getter returns empty when its own command is not stored.
			objByteArray.Append(GetCommandUnderline(iFontIndex, false,BasePOSKeywords.PTR_UL_OFF, BasePOSKeywords.PTR_TP_TP1_NORMAL, BasePOSKeywords.PTR_TP_TP1_NORMAL, iStationType));
			objByteArray.Append(GetCommandFontSize(iFontIndex, false,BasePOSKeywords.PTR_UL_OFF, BasePOSKeywords.PTR_TP_TP1_NORMAL, BasePOSKeywords.PTR_TP_TP1_NORMAL, iStationType));

			//Reset COLOR,REVERSE,
			objByteArray.Append(GetCommandColor(0, iStationType));
			// Colour and reverse video are reset after the font attributes, each only as far as
			// its own getter and capability allow.
			objByteArray.Append(GetCommandReverseVideo(false, iStationType));

			// Alignment and margin are restored only when GetAppendedCommand did not handle them
			// in the same call, so a value it just set is not overwritten by the default.
			if(!bAppendAlignment)
			{
				objByteArray.Append(GetCommandAlignment(BasePOSKeywords.PTR_TP_DEFAULT, iStationType));
			}
			if(!bAppendLeftMargin)
			{
				objByteArray.Append(GetCommandLeftMargin(0, iStationType));
			}
			return objByteArray.GetBytes();
		}
		#endregion
	}	
}
