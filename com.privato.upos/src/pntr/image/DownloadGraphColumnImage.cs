namespace com.privato.upos.pntr.image {
	
	//*****************************************************************************
	/// <summary>* Class that creates image download command
	/// </summary>
	//*****************************************************************************
	public class DownloadGraphColumnImage:ColumnImage, BaseNVDownloadImageCommand10 {
		//--------------------------------
		// [Method] The GetPrintingCommand() method gets print command.
		public virtual byte[] GetPrintingCommand()
		{
			return m_abyPrintingCommand;
		}
		
		// Method to create an image download command
		public override byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct)
		{
			// Every row is taken to be as long as row 0, and only row 0's length is checked.
			if ((abyPrimaryColor == null) || (abyPrimaryColor.Length == 0) || (abyPrimaryColor[0].Length == 0))
			{
				return null;
			}
			if (abyCustomColor != null)
			{
				// The custom color plane must match the primary plane in row count and in the
				// length of row 0.
				if ((abyCustomColor.Length != abyPrimaryColor.Length) || (abyCustomColor[0].Length != abyPrimaryColor[0].Length))
				{
					return null;
				}
			}
			
			if (commandStruct == null)
			{
				return null;
			}
			
			System.IO.MemoryStream bao = new System.IO.MemoryStream();
			
			// Part of command
			byte[] cDownLoadStart = new byte[]{29, 56, 76, 0, 0, 0, 0, 48, 0, 48, 0, 0, 1, 0, 0, 0, 0};
			byte[] cDownLoadEnd = new byte[]{29, 40, 76, 6, 0, 48, 0, 0, 0, 0, 0};
			byte[] cHighSpeedCommand = new byte[]{29, 40, 76, 4, 0, 48, 49, 51, 51};
			
			// Data information
			int iImageWidth = abyPrimaryColor[0].Length;
			int iImageHeight = commandStruct.GetImageHeight();
			int iYCount = abyPrimaryColor.Length;
			// Information of the image print function
			int iWidthScale = commandStruct.GetWidthScale();
			int iHeightScale = commandStruct.GetHeightScale();

            int iCommandType = commandStruct.GetCommandType();
			switch (iCommandType)
			{
				// Only command types 289 and 801 are accepted; each is turned into the byte
				// written into the command, and anything else gives null.
				case 289: 

                    iCommandType = 84; 
                    break;

                case 801: 

                    iCommandType = 68; 
                    break;
				
                default:
                    return null;
			}

			// Check the size.
			if (iImageWidth > 65535)
			{
				return null;
			}
			if (iImageHeight > 65535)
			{
				return null;
			}
			// Each scale must be between 1 and 16; the value is written into one byte of the print
			// command.
			if ((iWidthScale < 1) || (iWidthScale > 16))
			{
				return null;
			}
			if ((iHeightScale < 1) || (iHeightScale > 16))
			{
				return null;
			}
			
			// Data for download key code
			int iKeyCode = commandStruct.GetKeyCode();
			// The key code is split into two bytes of 32 to 126, the high part first; for example,
			// 200 gives 200/95+32=34 and 200%95+32=42.
			int iLowByte = iKeyCode / 95 + 32;
			int iHighByte = iKeyCode % 95 + 32;
			
			// Determines highspeed mode.
			bool bHighSpeedMode = false;
			// High-speed mode is requested by the top bit of the function type.
			if ((commandStruct.GetFunctionType() & int.MinValue) == int.MinValue)
			{
				bHighSpeedMode = true;
			}
			
			// Acquires the size of the entire data.(Temporarily)
			int iDataLength = ( iImageWidth * iYCount ) + 1 + 10;
			// If there is a part of custom color.
			if (abyCustomColor != null)
			{
				// Adds the data of custom part.
				iDataLength += (iImageWidth * iYCount) + 1;
				// Number of colors
				cDownLoadStart[0xC] = 0x02;
			}
			// Data length
			cDownLoadStart[0x3] = (byte) (iDataLength & 0xFF);
			// The length is written little-endian into four bytes.
			cDownLoadStart[0x4] = (byte) ((iDataLength & 0xFF00) >> 8);
			cDownLoadStart[0x5] = (byte) ((iDataLength & 0x00FF0000) >> 16);
			cDownLoadStart[0x6] = (byte) ((iDataLength & 0xFF000000) >> 24);
			
			// Command type
			cDownLoadStart[0x8] = (byte) iCommandType;
			
			cDownLoadStart[0xA] = (byte) iLowByte;
			cDownLoadStart[0xB] = (byte) iHighByte;
			cDownLoadStart[0xD] = (byte) (iImageWidth & 0xFF);
			cDownLoadStart[0xE] = (byte) ((iImageWidth & 0xFF00) >> 8);
			cDownLoadStart[0xF] = (byte) (iImageHeight & 0xFF);
			cDownLoadStart[0x10] = (byte) ((iImageHeight & 0xFF00) >> 8);
			
			try
			{
				//--------------------
				// Sets prefix data.
				if (bHighSpeedMode)
				{
					bao.Write(cHighSpeedCommand, 0, cHighSpeedCommand.Length);
				}
				bao.Write(cDownLoadStart, 0, cDownLoadStart.Length);
				
				// Sets the primary part of data.
				bao.WriteByte(0x31);
				byte[] abyDrawData = GetData(abyPrimaryColor, 0, iYCount);
				bao.Write(abyDrawData, 0, abyDrawData.Length);
				
				if (abyCustomColor != null)
				{
					// Sets the custom part of data.
					bao.WriteByte(0x32);
					byte[] abyDrawColorData = GetData(abyCustomColor, 0, iYCount);
					bao.Write(abyDrawColorData, 0, abyDrawColorData.Length);
				}
			
				if (bHighSpeedMode)
				{
					// Sets the suffix of data.
					cHighSpeedCommand[0x7] = 0x32;
					cHighSpeedCommand[0x8] = 0x32;
					bao.Write(cHighSpeedCommand, 0, cHighSpeedCommand.Length);
				}
			}
			catch (System.Exception)
			{
				return null;
			}
			
			// Print data
			cDownLoadEnd[0x6] = (byte) (iCommandType + 1);
			cDownLoadEnd[0x7] = (byte) iLowByte;
			cDownLoadEnd[0x8] = (byte) iHighByte;
			cDownLoadEnd[0x9] = (byte) iWidthScale;
			cDownLoadEnd[0xA] = (byte) iHeightScale;
			// Kept for GetPrintingCommand(), which has no arguments; it is updated only when the
			// download data builds without error.
			m_abyPrintingCommand = cDownLoadEnd;
			
			
			//----------
			// Stores the information of sideways print.
			if (sidewayPrintImageStruct != null)
			{
				// Sets command type
				sidewayPrintImageStruct.SetCommandType(commandStruct.GetCommandType());
				
				//----------------------------------
				// Sets the horizontal size of image
				sidewayPrintImageStruct.SetDotWidth(iImageWidth * iWidthScale);
				
				//----------------------------------
				// Sets the vertical size of image
				sidewayPrintImageStruct.SetDotHeight(iImageHeight * iHeightScale);
				
				//----------------------------------
				// Changes if the mode is highspeed
				if (bHighSpeedMode)
				{
					// Update to an actual size.
					sidewayPrintImageStruct.SetDotWidth(sidewayPrintImageStruct.GetDotWidth() / 2);
					// In high-speed mode the scaled size is halved, with integer division, so odd
					// sizes round down.
					sidewayPrintImageStruct.SetDotHeight(sidewayPrintImageStruct.GetDotHeight() / 2);
				}
				//----------------------------------
				// Sets the Y amount of linefeed/ The picture height is regarded as the linefeed
				sidewayPrintImageStruct.SetLineFeedDots(sidewayPrintImageStruct.GetDotHeight());
			}
			
			// On success the result holds only the download part; the print part comes from
			// GetPrintingCommand.
			return bao.ToArray();
		}
		
		//--------------------------------
		// Gets the print command.
		public virtual byte[] GetPrintingCommand(ImageCommandStruct imageCommandStruct)
		{
			// A new array is made for each call, so callers can change the result without changing
			// later calls.
			byte[] cDownLoadEnd = new byte[]{29, 40, 76, 6, 0, 48, 0, 0, 0, 0, 0}; // Part of command
			
			// scaling value
			int iWidthScale = imageCommandStruct.GetWidthScale();
			int iHeightScale = imageCommandStruct.GetHeightScale();
			// Command type
			int iCommandType = imageCommandStruct.GetCommandType();
			switch (iCommandType)
			{
				case 289: 

                    iCommandType = 84; 
                    break;
				
				case 801: 

                    iCommandType = 68; 
                    break;
				
                default:
					return null;
			}
			// Check the size.
			if ((iWidthScale < 1) || (iWidthScale > 16))
			{
				return null;
			}
			if ((iHeightScale < 1) || (iHeightScale > 16))
			{
				return null;
			}
			
			// Data for download key code
			int iKeyCode = imageCommandStruct.GetKeyCode();
			// This must use the same key code split as GetImageCommand, so the print command
			// refers to the image that was downloaded.
			int iLowByte = iKeyCode / 95 + 32;
			int iHighByte = iKeyCode % 95 + 32;
			
			
			// Sets the suffix of the command.
			cDownLoadEnd[0x6] = (byte) (iCommandType + 1);
			cDownLoadEnd[0x7] = (byte) iLowByte;
			cDownLoadEnd[0x8] = (byte) iHighByte;
			cDownLoadEnd[0x9] = (byte) iWidthScale;
			cDownLoadEnd[0xA] = (byte) iHeightScale;
			
			return cDownLoadEnd;
		}
		
		// <summary> Method to get command to check the free size of the model </ summary>
		public virtual byte[] GetCheckFreeSizeCommand(int iCommandType)
		{
			byte[] abyCommand = null;
			
			switch (iCommandType)
			{
				case 289: 

                    abyCommand = new byte[]{0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x34};
                    break;
				
                case 801: 

                    abyCommand = new byte[]{0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x33};
                    break;

                default:
					return null;
			}
			
			return abyCommand;
		}
		//--------------------------------
		// Commands are stored.
		protected byte[] m_abyPrintingCommand;
	}
}
