using System;
using System.IO;
using com.privato.upos.pntr.state;

namespace com.privato.upos.pntr.image
{
	/// <summary> Class for generating command of GS v<br>
	/// 
	/// </summary>
	public class RasterImage:BaseImageCommand10
	{
		/// <summary> Horizontal printing location<br>
		/// 
		/// </summary>
		protected int m_iHorizontalPosition = 0;
		
		/// <summary> Location specification flag
		/// <br>
		/// </summary>
		protected bool m_bAlignment = false;
		
		/// <summary> Image command generation processing<br>
		/// 
		/// </summary>
		/// <param name="abyPrimaryColor">Two value image<br>
		/// </param>
		/// <param name="abyCustomColor">Multi value image<br>
		/// Since it is not necessary for the two value printer GS v command
		/// null must be specified as an argument.
		/// </param>
		/// <param name="commandStruct">Command content structure<br>
		/// 
		/// </param>
		/// <param name="sidewayPrintImageStruct">Rotation printing parameter structure<br>
		/// 
		/// </param>
		/// <returns> Two value printer GS v command<br>
		/// Or multivalue printer GS v command
		/// </returns>
		public virtual byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct)
		{
			// *****************************************************************
			// * Width / Height -> dots
			// * Proceed to SidewayPrintImageStruct
			// *****************************************************************
			
			// Argument duplex check
			if (abyPrimaryColor == null || abyPrimaryColor.Length == 0 || abyPrimaryColor[0].Length == 0)
			{
				// An empty image or empty first row produces no command; the width is taken from
				// row 0 only, so all rows are assumed to be the same length.
				return null;
			}
			if (commandStruct == null)
			{
				return null;
			}
			
			// Generation of GS v command
			
			MemoryStream objOutputStream = new MemoryStream();
			
			// Command 8-byte generation
			byte[] abyGsvCommandHeader = new byte[]{(byte) (0x1D), (byte) ('v'), (byte) ('0'), (byte) (0), (byte) (0), (byte) (0), (byte) (0), (byte) (0)};
			
			// get FunctionType
			int iFunctionType = commandStruct.GetFunctionType();
			
			// Byte count for one line of image data has exceeded the stipulated value.
			if (abyPrimaryColor[0].Length > 65535)
			{
				// Width in bytes and height in rows each go into two header bytes, so 65535 is the
				// upper limit.
				return null;
			}
			if (abyPrimaryColor.Length > 65535)
			{
				return null;
			}
			// Only function values 0 to 3 and 48 to 51 are accepted.
			if (iFunctionType < 0 || (iFunctionType > 3 && iFunctionType < 48) || iFunctionType > 51)
			{
				return null;
			}
			
			// Form the command
			abyGsvCommandHeader[3] = (byte) (iFunctionType);
			// Both sizes are written low byte first, so a width of 72 bytes and a height of 300
			// rows give 72, 0, 44, 1.
			abyGsvCommandHeader[4] = (byte) (abyPrimaryColor[0].Length & 0xFF);
			abyGsvCommandHeader[5] = (byte) ((abyPrimaryColor[0].Length & (0xFF << 8)) >> 8);
			abyGsvCommandHeader[6] = (byte) (abyPrimaryColor.Length & 0xFF);
			abyGsvCommandHeader[7] = (byte) ((abyPrimaryColor.Length & (0xFF << 8)) >> 8);
			
			try
			{
				if (m_bAlignment == true)
				{
					// The position command is built twice; it is empty for position 0, so nothing
					// is written then.
					objOutputStream.Write(GetPositionCommand(m_iHorizontalPosition), 0, GetPositionCommand(m_iHorizontalPosition).Length);
				}
				
				// Transmit GS v command
				objOutputStream.Write(abyGsvCommandHeader, 0, abyGsvCommandHeader.Length);
				
				// Transmit two value image data
				byte[] abyData = GetData(abyPrimaryColor, 0, abyPrimaryColor.Length);
				objOutputStream.Write(abyData, 0, abyData.Length);
			}
			catch (System.Exception e)
			{
				return null;
			}
			
			// In proceeding in SidewayPrintImageStruct
			if (sidewayPrintImageStruct != null)
			{
				sidewayPrintImageStruct.SetCommandType(2);
				// Each byte holds 8 dots, so a width of 72 bytes at scale 2 gives 1152 dots.
				sidewayPrintImageStruct.SetDotWidth(abyPrimaryColor[0].Length * 8 * commandStruct.GetWidthScale());
				sidewayPrintImageStruct.SetDotHeight(abyPrimaryColor.Length * commandStruct.GetHeightScale());
				// The line feed equals the full scaled image height, so the next print starts
				// right below the image.
				sidewayPrintImageStruct.SetLineFeedDots(sidewayPrintImageStruct.GetDotHeight());
				sidewayPrintImageStruct.SetPrintingCommand(objOutputStream.ToArray());
			}
			
			return objOutputStream.ToArray();
		}
		
		/// <summary> Byte sequence copy processing<br>
		/// 
		/// </summary>
		/// <param name="abyData">Copy original byte sequence<br>
		/// </param>
		/// <param name="iOffset">Offset position<br>
		/// </param>
		/// <param name="iLength">Number of transfers<br>
		/// </param>
		/// <returns> Transferred byte sequence<br>
		/// </returns>
		protected virtual byte[] GetData(byte[][] abyData, int iOffset, int iLength)
		{
			try
			{
				MemoryStream objOutputStream = new MemoryStream();
				
				for (int iCount = 0; iCount < iLength; iCount ++)
				{
					byte[] abyWork = abyData[iOffset + iCount];
					objOutputStream.Write(abyWork, 0, abyWork.Length);
				}
				
				return objOutputStream.ToArray();
			}
			catch (System.Exception e)
			{
				// A failure while copying rows, such as a short array, returns an empty array
				// instead of throwing.
				return new byte[0];
			}
		}
		
		/// <summary> Horizontal printing location<br>
		/// 
		/// </summary>
		/// <param name="iHorizontalPosition">Horizontal printing location<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetHorizontalPosition(int iHorizontalPosition)
		{
			m_iHorizontalPosition = iHorizontalPosition;
		}
		
		/// <summary> Location specification flag<br>
		/// 
		/// </summary>
		/// <param name="bAlignment">Location specification flag<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetAlignmentEnable(bool bAlignment)
		{
			m_bAlignment = bAlignment;
		}
		
		/// <summary> Command generation of print start location<br>
		/// 
		/// </summary>
		/// <param name="iPosition">Print start location<br>
		/// </param>
		/// <returns> Command of print start location<br>
		/// </returns>
		protected virtual byte[] GetPositionCommand(int iPosition)
		{
			// Position 0 returns no bytes, so left-aligned output gets no positioning command.
			if (iPosition == 0)
				return new byte[0];
			// The position goes in two bytes, low byte first, so values above 65535 lose their
			// upper bits.
			byte[] a = {(byte) 0x1B, (byte) '$', (byte) (iPosition & 0xFF), (byte) ((iPosition & 0xFF00) >> 8)};
			return a;
		}
	}
}
