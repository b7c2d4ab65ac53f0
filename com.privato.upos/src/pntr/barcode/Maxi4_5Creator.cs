/*
 * Validates data for MaxiCode modes 4 and 5 and builds the printer command sequence for it,
 * choosing the mode from the data length. CreateBarCodeCommand checks the length and the current
 * width and height. CheckSize then caps the length at m_iMaxLength and picks the mode,
 * CheckQuietZone fixes the margins, and GenerateCommand emits the symbol, store and print
 * commands. The mode fields are rewritten on every call, so they reflect the last data passed in.
 */
using System;
using com.privato.uposcommon.util;
using com.privato.uposcommon;

namespace com.privato.upos.pntr.barcode
{
	public class Maxi4_5Creator : Base2DCode, BaseCode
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
		/// Initial mode only; CheckSize replaces it on each call. m_byMode holds the character code
		/// of the mode digit ('4' is 52) and is the byte sent in the symbol command.
		/// </summary>
		protected byte m_iMode = 4;
		protected byte m_byMode = ((byte) 52);
		protected int m_iMaxLength = 80;
		protected const byte GS = 0x1D;
		
		public Maxi4_5Creator()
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

        public virtual int GetHeight()
		{
			return m_iHeight;
		}

        public virtual void SetHeight(int iHeight)
		{
			// Only positivity is checked here; the comparison with m_iMaxHeight happens later in
			// CheckParameter.
			if (iHeight > 0)
			{
				m_iHeight = iHeight;
			}
			else
			{
				throw new IllegalParameterException(1004, "height");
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

        public virtual int GetLeftMargin()
		{
			return m_iLeftMargin;
		}

        public virtual int GetRightMargin()
		{
			return m_iRightMargin;
		}
		
		public virtual void  SetMinimumModuleSize(int iSize)
		{
		}
		public virtual byte[] CreateBarCodeCommand(byte[] abyBarCodeData)
		{
			
			CheckParameter(abyBarCodeData);

            CheckSize(abyBarCodeData);
			
			//Check quiet area
			CheckQuietZone(abyBarCodeData);

            byte[] buff = GenerateCommand(abyBarCodeData);

            return buff;
		}
		
		
		//Parameter check
		protected virtual void  CheckParameter(byte[] abyBarCodeData)
		{
			int iLength = abyBarCodeData.Length;
			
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
		
		//Measured
		protected virtual void  CheckSize(byte[] abyBarCodeData)
		{
			// CheckParameter's 138-byte limit is looser; this cap decides, and subclasses can
			// change it through m_iMaxLength.
			if (abyBarCodeData.Length > m_iMaxLength)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			
			// Example: 60 bytes select mode 4 (byte 52); 50 bytes or fewer select mode 5 (byte
			// 53).
			if (abyBarCodeData.Length > 50)
			{
				// Mode 4
				m_iMode = 4;
				m_byMode = ((byte) 52);
			}
			else
			{
				// Mode 5
				m_iMode = 5;
				m_byMode = ((byte) 53);
			}
			//Measured
			m_iWidth = 210;
			m_iHeight = 200;
		}
		
		//Calculate quiet zone
		protected virtual void  CheckQuietZone(byte[] abyBarCodeData)
		{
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
			// Length field is the data length plus 3, low byte then high byte: 80 data bytes give
			// 83 then 0.
			int iLowerSize = (iDataLength + 3) % 256;
			int iHigherSize = (iDataLength + 3) / 256;
			
			byte[] abyCmdSymbol = new byte[]{GS, (byte) 40, (byte) 107, (byte) 3, (byte) 0, (byte) 50, (byte) 65, (byte) 0};
			abyCmdSymbol[7] = m_byMode;
			
			byte[] abyCmdSize = new byte[]{GS, (byte) 40, (byte) 107, (byte) 0, (byte) 0, (byte) 50, (byte) 80, (byte) 48};
			abyCmdSize[3] = (byte)iLowerSize;
			abyCmdSize[4] = (byte)iHigherSize;
			
			byte[] abyCmdPrint = new byte[]{GS, (byte) 40, (byte) 107, (byte) 3, (byte) 0, (byte) 50, (byte) 81, (byte) 48};
			
			// Symbol command carrying the mode byte, then the store command with its length, then
			// the data, then the print command.
			buff = Append(buff, abyCmdSymbol);
			buff = Append(buff, abyCmdSize);
			buff = Append(buff, abyBarCodeData);
			buff = Append(buff, abyCmdPrint);
			
			return buff;
		}
		
		protected virtual byte[] Append(byte[] aby1, byte[] aby2)
		{
			int iS1Length = aby1.Length;
			int iS2Length = aby2.Length;
			byte[] abyData = new byte[(iS1Length + iS2Length)];
			
			System.Array.Copy((System.Array) aby1, 0, (System.Array) abyData, 0, iS1Length);
			System.Array.Copy((System.Array) aby2, 0, (System.Array) abyData, iS1Length, iS2Length);
			return abyData;
		}
	}
}
