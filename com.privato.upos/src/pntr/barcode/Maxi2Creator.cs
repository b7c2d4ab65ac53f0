/*
 * Validates MaxiCode data for mode 2 and turns it into a printer command sequence.
 * CreateBarCodeCommand is the single entry point. It checks the total length and the current width
 * and height. It then parses the data as an optional message header, a primary message of postal,
 * class and country codes split by byte 29, and a secondary message. Finally it fixes the margins
 * and builds the command bytes. Any validation failure throws before bytes are built, and
 * CheckSize overwrites width and height with fixed values, so later calls check those instead of
 * what the setters stored.
 */
using System;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	public class Maxi2Creator : Base2DCode, BaseCode
	{
		protected int m_iHeight;
		protected int m_iWidth;
		protected int m_iMaxHeight;
		protected int m_iMaxWidth;
		
		protected int m_iLeftMargin;
		protected int m_iRightMargin;
		protected int m_iTopMargin;
		protected int m_iBottomMargin;
		
		/// <summary>
		/// Mode number; m_byMode below holds the character code of the same digit ('2' is 50), and
		/// that byte is what GenerateCommand places in the symbol command.
		/// </summary>
		protected byte m_iMode = 2;
		protected byte m_byMode = ((byte) 50);
		
		/// <summary>
		/// Upper bound for the secondary message only, checked by CheckSecondaryMessage once the
		/// header and primary message have been stripped off.
		/// </summary>
		protected int m_iMaxLength = 70;
		protected const byte GS = 0x1D;
		
		public Maxi2Creator()
		{
		}
		
		public virtual int GetTopMargin()
		{
			return m_iTopMargin;
		}

        public virtual int GetBottomMargin()
		{
			return m_iBottomMargin;
		}

        public virtual int GetLeftMargin()
		{
			return m_iLeftMargin;
		}

        public virtual int GetRightMargin()
		{
			return m_iRightMargin;
		}

        public virtual int GetHeight()
		{
			return m_iHeight;
		}

        public virtual void SetHeight(int iHeight)
		{
			if (iHeight < 0 && iHeight > m_iMaxHeight)
			{
				throw new IllegalParameterException(1004, "height");
			}
			else
			{
				m_iHeight = iHeight;
			}
		}

        public virtual int GetWidth()
		{
			return m_iWidth;
		}

        public virtual void SetWidth(int iWidth)
		{
			if (iWidth < 0 && iWidth > m_iMaxWidth)
			{
                throw new IllegalParameterException(1004, "width");
			}
			else
			{
				m_iWidth = iWidth;
			}
		}

        public virtual void SetMaxHeight(int iMaxHeight)
		{
			if (iMaxHeight < 0)
			{
				throw new IllegalParameterException(1004, "height");
			}
			else
			{
				m_iMaxHeight = iMaxHeight;
			}
		}

        public virtual void SetMaxWidth(int iMaxWidth)
		{
			if (iMaxWidth < 0)
			{
				throw new IllegalParameterException(1004, "width");
			}
			else
			{
				m_iMaxWidth = iMaxWidth;
			}
		}

        public virtual void SetMinimumModuleSize(int iSize)
		{
		}

        public virtual byte[] CreateBarCodeCommand(byte[] abyBarCodeData)
		{
			byte[] buff = new byte[0];
			
			// Runs before CheckSize, so the width and height it checks are the values from the
			// setters or left by the previous call's CheckSize, not the fixed ones that call sets.
			CheckParameter(abyBarCodeData);

            CheckSize(abyBarCodeData);
			
			//Check quiet area
			CheckQuietZone(abyBarCodeData);
			//Generate a command to create a 2D code
			buff = GenerateCommand(abyBarCodeData);
			return buff;
		}
		
		
		//Parameter check
		protected virtual void  CheckParameter(byte[] abyBarCodeData)
		{
			int iLength = abyBarCodeData.Length;
			
			// Total length, header included, must be 1 to 138 bytes; the finer limits are applied
			// afterwards in CheckSize.
			if (iLength < 1 || iLength > 138)
			{
				throw new PrintBarCodeException(1004, "\"data\" is too big to fit in the form.");
			}
			
			if (m_iHeight < 1 || m_iHeight > m_iMaxHeight)
			{
				throw new IllegalParameterException(1004, "width");
			}
			
			if (m_iWidth < 1 || m_iWidth > m_iMaxWidth)
			{
				throw new IllegalParameterException(1004, "width");
			}
		}
		
		//Manufacturing data check
		protected virtual void  CheckSize(byte[] abyBarCodeData)
		{
			// Each step returns what follows the part it checked: first the header is removed,
			// then the primary message, leaving only the secondary message.
			byte[] abyData = CheckMessageHeader(abyBarCodeData);
			
			byte[] abySecondaryMessage = CheckPrimaryMessage(abyData);
			
			CheckSecondaryMessage(abySecondaryMessage);
			
			MaxiCodeInfo objChkDataLength = null;
			try
			{
				// The whole input, header included, is checked by MaxiCodeInfo with the current
				// mode byte; its IllegalParameterException is rethrown as the same too-big error
				// CheckParameter uses.
				objChkDataLength = new MaxiCodeInfo(abyBarCodeData, m_byMode);
				objChkDataLength.CheckData();
			}
			catch (IllegalParameterException e)
			{
				throw new PrintBarCodeException(1004, "\"data\" is too big to fit in the form.");
			}
			
			//Measured
			m_iWidth = 210;
			m_iHeight = 200;
		}
		
		//Message header correspondence
		protected virtual byte[] CheckMessageHeader(byte[] abyBarCodeData)
		{
			// Only the first seven bytes are compared literally; the last two slots stand for two
			// digits that are checked separately below.
			byte[] abyImgHeader = new byte[]{(byte) '[', (byte) ')', (byte) '>', (byte) 30, (byte) '0', (byte) '1', (byte) 29, (byte) 0, (byte) 0};
			bool bImgHeader = false;
			byte[] abyData = new byte[0];
			
			if (abyBarCodeData.Length >= abyImgHeader.Length)
			{
				// Check the header
				for (int i = 0; i < abyImgHeader.Length - 2; i++)
				{
					if (abyBarCodeData[i] == abyImgHeader[i])
					{
						bImgHeader = true;
					}
					else
					{
						bImgHeader = false;
						break;
					}
				}
				
				// The nine header bytes are dropped only when the seven fixed bytes match and
				// bytes 7 and 8 are ASCII digits; otherwise the data passes on unchanged, and
				// input shorter than nine bytes is never treated as having a header.
				if (bImgHeader && (abyBarCodeData[7] >= '0' && abyBarCodeData[7] <= '9') && (abyBarCodeData[8] >= '0' && abyBarCodeData[8] <= '9'))
				{
					abyData = Subset(abyBarCodeData, abyImgHeader.Length, abyBarCodeData.Length);
				}
				else
				{
					abyData = abyBarCodeData;
				}
			}
			else
			{
				abyData = abyBarCodeData;
			}
			
			return abyData;
		}
		
		//Determine the main message
		protected virtual byte[] CheckPrimaryMessage(byte[] abyPrimaryMessage)
		{
			
			int iMinLength = 6;
			int MsgNum = 3;
			byte[] abyCode_Postal, abyCountry_Code, abyClass_Code;
			
			int[] aiDividingParts = new int[MsgNum];
			int iDividingPartsNum = 0;
			
			if (abyPrimaryMessage.Length < iMinLength)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			
			// Find the location of a message separator
			for (int i = 0; i < abyPrimaryMessage.Length; i++)
			{
				// Only the first three 29 bytes are recorded as separators; any later ones stay
				// inside the secondary message.
				if (abyPrimaryMessage[i] == (byte) 29 && iDividingPartsNum < MsgNum)
				{
					aiDividingParts[iDividingPartsNum] = i;
					iDividingPartsNum++;
				}
			}
			
			// Unfilled slots keep their default 0, so this rejects both fewer than three
			// separators and a separator at index 0, which would mean an empty postal code.
			if (aiDividingParts[0] == 0 || aiDividingParts[1] == 0 || aiDividingParts[2] == 0)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			
			// Create a postal code
			abyCode_Postal = Subset(abyPrimaryMessage, 0, aiDividingParts[0]);
			// Check the postal code
			CheckPostalCode(abyCode_Postal);
			
			// Create serial class name
			abyClass_Code = Subset(abyPrimaryMessage, aiDividingParts[0] + 1, aiDividingParts[1]);
			// Two adjacent separators give an empty field, which fails this 1 to 3 length check
			// before the digit check runs.
			if (abyClass_Code.Length < 1 || abyClass_Code.Length > 3)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			CheckDataNum(abyClass_Code);
			
			// Create a country code
			abyCountry_Code = Subset(abyPrimaryMessage, aiDividingParts[1] + 1, aiDividingParts[2]);
			if (abyCountry_Code.Length < 1 || abyCountry_Code.Length > 3)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			CheckDataNum(abyCountry_Code);
			
			// Example: '12345',29,'001',29,'840',29,'ABC' yields postal '12345', class '001',
			// country '840' and returns 'ABC' as the secondary message.
			return Subset(abyPrimaryMessage, aiDividingParts[2] + 1, abyPrimaryMessage.Length);
		}
		
		//Determine postal code
		protected virtual void  CheckPostalCode(byte[] abyCode_Postal)
		{
			// Postal code must be 1 to 9 bytes, all ASCII digits.
			if (abyCode_Postal.Length < 1 || abyCode_Postal.Length > 9)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			
			CheckDataNum(abyCode_Postal);
		}
		
		//Determine the secondary message
		protected virtual void CheckSecondaryMessage(byte[] abySecondaryMessage)
		{
			if (abySecondaryMessage.Length > m_iMaxLength)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
		}
		
		//Calculate quiet zone
		protected virtual void CheckQuietZone(byte[] abyBarCodeData)
		{
			// Margins are fixed whatever the data; the margin getters report 0 until the first
			// CreateBarCodeCommand call sets them.
			m_iLeftMargin = 7;
			m_iRightMargin = 7;
			m_iTopMargin = 8;
			m_iBottomMargin = 8;
		}
		
		//2D code print command generation
		protected virtual byte[] GenerateCommand(byte[] abyBarCodeData)
		{
			
			byte[] buff = new byte[0];
			int iDataLength = abyBarCodeData.Length;
			// The length field counts the data plus 3 and is split into low and high bytes, e.g.
			// 300 data bytes give 303, sent as 47 then 1.
			int iLowerSize = (iDataLength + 3) % 256;
			int iHigherSize = (iDataLength + 3) / 256;
			
			byte[] abyCmdSymbol = new byte[]{GS, (byte) 40, (byte) 107, (byte) 3, (byte) 0, (byte) 50, (byte) 65, (byte) 0};
			abyCmdSymbol[7] = m_byMode;
			
			byte[] abyCmdSize = new byte[]{GS, (byte) 40, (byte) 107, (byte) 0, (byte) 0, (byte) 50, (byte) 80, (byte) 48};
			abyCmdSize[3] = (byte)iLowerSize;
			abyCmdSize[4] = (byte)iHigherSize;
			
			byte[] abyCmdPrint = new byte[]{GS, (byte) 40, (byte) 107, (byte) 3, (byte) 0, (byte) 50, (byte) 81, (byte) 48};
			
			// Order: symbol command with the mode, store command with the length, the data that
			// length counts, then the print command.
			buff = Append(buff, abyCmdSymbol);
			buff = Append(buff, abyCmdSize);
			buff = Append(buff, abyBarCodeData);
			buff = Append(buff, abyCmdPrint);
			
			
			return buff;
		}
		
		protected virtual byte[] Subset(byte[] abyData, int iBeginIndex, int iEndIndex)
		{
			// Copies the half-open range from iBeginIndex up to but excluding iEndIndex; equal
			// indexes give an empty array.
			byte[] buff = new byte[iEndIndex - iBeginIndex];
			
			for (int i = 0; i < buff.Length; i++)
			{
				buff[i] = abyData[iBeginIndex + i];
			}
			return buff;
		}
		
		// Numeric check
		protected virtual void  CheckDataNum(byte[] abyData)
		{
			for (int i = 0; i < abyData.Length; i++)
			{
				// Accepts only bytes '0' through '9'; an empty array passes.
				if (abyData[i] < '0' || abyData[i] > '9')
				{
					throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
				}
			}
		}
		
		protected virtual byte[] Append(byte[] aby1, byte[] aby2)
		{
			int iS1Length = aby1.Length;
			int iS2Length = aby2.Length;
			// Builds a new array with aby2 after aby1 and leaves both inputs unchanged, so callers
			// must reassign the result.
			byte[] abyData = new byte[(iS1Length + iS2Length)];
			
			System.Array.Copy((System.Array) aby1, 0, (System.Array) abyData, 0, iS1Length);
			System.Array.Copy((System.Array) aby2, 0, (System.Array) abyData, iS1Length, iS2Length);
			return abyData;
		}
    }
}
