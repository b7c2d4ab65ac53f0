/*
 * Holds the control sequences a printer supports for positioning, page mode and rotated printing,
 * and builds byte commands from them with numeric parameters. Each setter accepts only the empty
 * string or one or two specific sequences, treats null as empty, and otherwise throws
 * IllegalParameterException. Each getter emits bytes only when the stored sequence matches the
 * supported one, and otherwise returns an empty array. Callers must therefore configure sequences
 * first, since a feature left empty silently produces no bytes. Numbers are split into a remainder
 * part (value % 256) and a quotient part (value / 256) before appending.
 */
using System;
using System.Drawing;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr;

namespace com.privato.upos.pntr.cmd
{
	public class CommonSidewayCommand
	{		
		/// <summary>
		/// All fields start empty, so every getter returns no bytes until its setter is given a
		/// supported sequence.
		/// </summary>
		protected System.String m_strHorizontalPosition = "";
		protected System.String m_strVerticalPosition = "";
		protected System.String m_strPageBegin = "";
		protected System.String m_strPageModeBeginNormal = "";
		protected System.String m_strPageModeBeginHalfDot = "";
		protected System.String m_strPageModeClear = "";
		protected System.String m_strPageModePrintDirection = "";
		protected System.String m_strPageModePrintArea = "";
		protected System.String m_strPagePrint = "";
		protected System.String m_strUpsideDown = "";
		protected System.String m_strPageCancel = "";
		protected System.String m_strPagePrintableAreaSize = "";
		
		public CommonSidewayCommand()
		{
		}
		
		public virtual void SetCommandPosition(int iDirection, System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			switch (iDirection)
			{
				case 0:
				{
					// The field is cleared before validation, so a rejected value leaves it null
					// rather than keeping the earlier command. Directions other than 0 and 1 are
					// ignored without an exception.
					m_strHorizontalPosition = null;
					if (strNewCommand.Equals("") || strNewCommand.Equals("\x001B$"))
					{
						m_strHorizontalPosition = strNewCommand;
						return;
					}
					throw new IllegalParameterException(-1, "Illegal value was set in PTR_CMD_DIRECTION_X of setCommandPosition.");
				}
				case 1:
				{
					m_strVerticalPosition = null;
					if (strNewCommand.Equals("") || strNewCommand.Equals("\x001D$"))
					{
						m_strVerticalPosition = strNewCommand;
						return;
					}
					throw new IllegalParameterException(-1, "Illegal value was set in PTR_CMD_DIRECTION_Y of setCommandPosition.");
				}
			}
		}
		
		public virtual byte[] GetCommandPosition(int iDirection, int iPosition)
		{
			byte[] buff = new byte[0];
			ByteArray ba = new ByteArray();
			int iUpperPosition;
			int iLowerPosition;
			int iUpperHeight;
			int iLowerHeight;

            switch(iDirection)
			{
				case 0:
				{
					// Example: position 300 is appended as 44 then 1 after the stored sequence.
					if (m_strHorizontalPosition.Equals("\x001B$"))
					{
						// Lower-case positional information
						iLowerPosition = iPosition % 256;
						// Upper case positional information
						iUpperPosition = iPosition / 256;
						// Append ESC $ command
						ba.Append(m_strHorizontalPosition);
						// Append the lower position of the positional information
						ba.Append(iLowerPosition);
						// Append the positional information
						ba.Append(iUpperPosition);
						buff = ba.GetBytes();
					}
                    break;
                }
                case 1: 
                {
                    // Same layout as the horizontal case, but using the vertical sequence; an
                    // unconfigured sequence or any other iDirection returns an empty array.
                    if (m_strVerticalPosition.Equals("\x001D$"))
                    {
                        // Lower-case positional information
                        iLowerHeight = iPosition % 256;
                        // Upper positional information
                        iUpperHeight = iPosition / 256;
                        // Append GS $ command
                        ba.Append(m_strVerticalPosition);
                        // Append the lower bytes of positional information
                        ba.Append(iLowerHeight);
                        // Append the upper byte of positional information
                        ba.Append(iUpperHeight);
                        buff = ba.GetBytes();
                    }
				break;
                }
            }

			return buff;
        }

        public virtual void SetCommandPageBegin(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			m_strPageBegin = null;
			if (strNewCommand.Equals("") || strNewCommand.Equals("\x001BL\x001BW"))
			{
				m_strPageBegin = strNewCommand;
				return ;
			}
			throw new IllegalParameterException(-1, "Illegal value was set in setCommandPageBegin.");
		}
		
		public virtual byte[] GetCommandPageBegin(int iRotate, int iWidth, int iHeight)
		{
			byte[] buff = new byte[0];
			ByteArray ba = new ByteArray();
			int iWidthX;
			int iWidthY;
			int iHeightX;
			int iHeightY;
			
			// Only the rotation values 258 and 257 produce output; any other value, or a negative
			// width or height, yields an empty array.
			if (iRotate != 258 && iRotate != 257)
			{
				return buff;
			}
			if (iWidth < 0 || iHeight < 0)
			{
				return buff;
			}
			if (m_strPageBegin.Equals("\x001BL\x001BW"))
			{
				// Width and height are split into remainder and quotient parts, e.g. a width of
				// 512 becomes 0 and 2, and follow four zero origin values.
				iWidthX = iWidth % 256;
				iWidthY = iWidth / 256;
				iHeightX = iHeight % 256;
				iHeightY = iHeight / 256;
				
				ba.Append(m_strPageBegin);
				//Add x and y origins(at 0,0)
				ba.Append(0);
				ba.Append(0);
				ba.Append(0);
				ba.Append(0);
				ba.Append(iWidthX);
				ba.Append(iWidthY);
				ba.Append(iHeightX);
				ba.Append(iHeightY);
				// The trailing sequence depends on the rotation: 258 appends the one ending in '1'
				// and 257 the one ending in '3'.
				if (iRotate == 258)
				{
					ba.Append("\x001BT1");
				}
				else if (iRotate == 257)
				{
					ba.Append("\x001BT3");
				}
				buff = ba.GetBytes();
			}
			return buff;
		}
		
		public virtual void SetCommandPageModeBegin(int iDensity, System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			bool bIllegalValue = true;
			// Density 0 stores the normal sequence and 1 the half-dot one; any other density, or a
			// sequence not allowed for that density, throws. Unlike the other setters, a rejected
			// value leaves the old field untouched.
			switch (iDensity)
			{
				case 0:
				{
					if (strNewCommand.Equals("") || strNewCommand.Equals("\x001BL"))
					{
						 m_strPageModeBeginNormal = strNewCommand;
						bIllegalValue = false;
					}
					break;
				}
				case 1:
				{
					if (strNewCommand.Equals("") || strNewCommand.Equals("\x001CL"))
					{
						m_strPageModeBeginHalfDot = strNewCommand;
						bIllegalValue = false;
					}
					break;
				}
			}
			if (bIllegalValue)
			{
				throw new IllegalParameterException(-1, "Illegal value was set in setCommandPageModeBegin.");
			}
		}
		
		public virtual byte[] GetCommandPageModeBegin(int iDensity)
		{
			byte[] buff = new byte[0];
			ByteArray ba = new ByteArray();
			switch (iDensity)
			{
				case 0:
				{
					// The stored sequence is appended as is, so an empty setting gives an empty
					// array; other densities also return an empty array.
					ba.Append(m_strPageModeBeginNormal);
					buff = ba.GetBytes();
					break;
				}
				case 1:
				{
					ba.Append(m_strPageModeBeginHalfDot);
					buff = ba.GetBytes();
					break;
				}
			}
			return buff;
		}
		
		public virtual void SetCommandPageModeClear(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			m_strPageModeClear = null;
			if (strNewCommand.Equals("") || strNewCommand.Equals("\x0018"))
			{
				m_strPageModeClear = strNewCommand;
			}
			else
			{
				throw new IllegalParameterException(-1, "Illegal value was set in setCommandPageModeClear.");
			}
		}
		
		public virtual byte[] GetCommandPageModeClear()
		{
			byte[] buff = new byte[0];
			// Only the single 0x18 byte is ever emitted; an empty setting gives an empty array.
			if (m_strPageModeClear.Equals("\x0018"))
			{
				buff = new byte[1];
				buff[0] = (byte) (0x0018);
			}
			return buff;
		}
		
		public virtual void SetCommandPageModePrintDirection(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			bool bIllegalValue = true;
			if (strNewCommand.Equals("") || strNewCommand.Equals("\x001BT"))
			{
				m_strPageModePrintDirection = strNewCommand;
				bIllegalValue = false;
			}
			if (bIllegalValue)
			{
				throw new IllegalParameterException(-1, "Illegal value was set in setCommandPageModePrintDirection.");
			}
		}
		
		public virtual byte[] GetCommandPageModePrintDirection(int iDirection)
		{
			byte[] buff = new byte[0];
			byte byDirection = 0;
			ByteArray ba = new ByteArray();
			// Maps directions 1 to 4 onto parameter bytes 0 to 3; anything else returns an empty
			// array before the configuration is even checked.
			switch (iDirection)
			{
				case 1:
				{
					byDirection = 0x0000;
					break;
				}
				case 2:
				{
					byDirection = 0x0001;
					break;
				}
				case 3:
				{
					byDirection = 0x0002;
					break;
				}
				case 4:
				{
					byDirection = 0x0003;
					break;
				}
                default:
                {
                    return buff;
                }
            }
            if (!m_strPageModePrintDirection.Equals("\x001BT"))
            {
                return buff;
            }
            ba.Append(m_strPageModePrintDirection);
            ba.Append(byDirection);
            buff = ba.GetBytes();
            return buff;
		}
		
		public virtual void SetCommandPageModePrintArea(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			bool bIllegalValue = true;
			if (strNewCommand.Equals("") || strNewCommand.Equals("\x001BW"))
			{
				m_strPageModePrintArea = strNewCommand;
				bIllegalValue = false;
			}
			if (bIllegalValue)
			{
				throw new IllegalParameterException(-1, "Illegal value was set in setCommandPageModePrintArea.");
			}
		}
		
		public virtual byte[] GetCommandPageModePrintArea(System.Drawing.Rectangle objArea)
		{
			byte[] buff = new byte[0];
			ByteArray ba = new ByteArray();
            int iXPointUpperPosition = 0;
            int iXPointLowerPosition = 0;
            int iYPointUpperPosition = 0;
            int iYPointLowerPosition = 0;
            int iWidthUpperSize = 0;
            int iWidthLowerSize = 0;
            int iHeightUpperSize = 0;
            int iHeightLowerSize = 0;

            // Each coordinate and size must lie in 0 to 65535 so that it splits into two parts of
            // 0 to 255; out-of-range input gives an empty array.
            if (objArea == null || !(objArea is Rectangle))
			{
				return buff;
			}
			if (objArea.X < 0 || objArea.X > 65535
				|| objArea.Y < 0 || objArea.Y > 65535
				|| objArea.Width < 0 || objArea.Width > 65535
				|| objArea.Height < 0 || objArea.Height > 65535)
			{
				return buff;
			}

            iXPointUpperPosition = (int)(objArea.X / 256);
			iXPointLowerPosition = (int)(objArea.X % 256);
			iYPointUpperPosition = (int)(objArea.Y / 256);
			iYPointLowerPosition = (int)(objArea.Y % 256);
			iWidthUpperSize = (int)(objArea.Width / 256);
			iWidthLowerSize = (int)(objArea.Width % 256);
			iHeightUpperSize = (int)(objArea.Height / 256);
			iHeightLowerSize = (int)(objArea.Height % 256);

            if (!m_strPageModePrintArea.Equals("\x001BW"))
            {
                return buff;
            }
            // Parameters follow the sequence in the order X, Y, width, height, each remainder
            // before quotient; e.g. a width of 640 becomes 128 then 2.
            ba.Append(m_strPageModePrintArea);
			ba.Append(iXPointLowerPosition);
			ba.Append(iXPointUpperPosition);
			ba.Append(iYPointLowerPosition);
			ba.Append(iYPointUpperPosition);
			ba.Append(iWidthLowerSize);
			ba.Append(iWidthUpperSize);
			ba.Append(iHeightLowerSize);
			ba.Append(iHeightUpperSize);
			buff = ba.GetBytes();
			return buff;
		}
		
		public virtual void SetCommandPagePrint(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			m_strPagePrint = null;
			if (strNewCommand.Equals("") || strNewCommand.Equals("\f"))
			{
				m_strPagePrint = strNewCommand;
			}
			else
			{
				throw new IllegalParameterException(-1, "Illegal value was set in setCommandPagePrint.");
			}
		}
		
		public virtual byte[] GetCommandPagePrint()
		{
			byte[] buff = new byte[0];
			// "\f" is the form feed character, emitted as the single byte 0x0C.
			if (m_strPagePrint.Equals("\f"))
			{
				buff = new byte[1];
				buff[0] = (byte) (0x000C);
			}
			return buff;
		}
		
		public virtual void SetCommandUpsideDown(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			m_strUpsideDown = null;
			if (strNewCommand.Equals("") || strNewCommand.Equals("\x001B{"))
			{
				// If the printer supports up-side down printing command, preserve command 
				m_strUpsideDown = strNewCommand;
			}
			else
			{
				throw new IllegalParameterException(-1, "Illegal value was set in setCommandUpsideDown.");
			}
		}
		
		public virtual byte[] GetCommandUpsideDown(bool bUpsideDown)
		{
			byte[] buff = new byte[0];
			ByteArray ba = new ByteArray();
			if (m_strUpsideDown.Equals("\x001B{"))
			{
				byte convUpsideDown;
				// The flag parameter is 1 for upside-down printing and 0 for normal.
				if (bUpsideDown)
				{
					convUpsideDown = (byte) 0x0001;
				}
				else
				{
					convUpsideDown = (byte) 0x0000;
				}
				ba.Append(m_strUpsideDown);
				ba.Append(convUpsideDown);
				buff = ba.GetBytes();
			}
			return buff;
		}
		
		public virtual void SetCommandPageCancel(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			m_strPageCancel = null;
			// Two different sequences are accepted here, and GetCommandPageCancel builds different
			// output for each.
			if (strNewCommand.Equals("") || strNewCommand.Equals("\x001BS") || strNewCommand.Equals("\x0018"))
			{
				m_strPageCancel = strNewCommand;
			}
			else
			{
				throw new IllegalParameterException(-1, "Illegal value was set in setCommandPageCancel.");
			}
		}
		
		public virtual byte[] GetCommandPageCancel()
		{
			byte[] buff = new byte[0];
			ByteArray ba = new ByteArray();
			// The first accepted form is sent alone. The 0x18 form is followed by the same prefix
			// GetCommandPageModePrintArea emits, with eight zero parameters, and then a form feed.
			if (m_strPageCancel.Equals("\x001BS"))
			{
				ba.Append(m_strPageCancel);
				buff = ba.GetBytes();
			}
			else if (m_strPageCancel.Equals("\x0018"))
			{
				ba.Append(m_strPageCancel);
				ba.Append("\x001BW\x0000\x0000\x0000\x0000\x0000\x0000\x0000\x0000");
				ba.Append("\f");
				buff = ba.GetBytes();
			}
			return buff;
		}
		
		public virtual void SetCommandPagePrintableAreaSize(System.String strNewCommand)
		{
			if (strNewCommand == null)
			{
				strNewCommand = "";
			}
			m_strPagePrintableAreaSize = null;
			if (strNewCommand.Equals("") || strNewCommand.Equals("\x001D(P\x0008\u00000"))
			{
				m_strPagePrintableAreaSize = strNewCommand;
				return ;
			}
			throw new IllegalParameterException(-1, "Illegal value was set in setCommandPagePrintableAreaSize.");
		}
		
		public virtual byte[] GetCommandPagePrintableAreaSize(int iWidth, int iHeight, int iOffset, int iColor)
		{
			byte[] buff = new byte[0];
			ByteArray ba = new ByteArray();
			if (m_strPagePrintableAreaSize.Equals("\x001D(P\x0008\u00000"))
			{
				// Width and height must be 1 to 65535, offset 0 to 65535 and color 1 to 3;
				// anything else returns an empty array.
				if (iWidth > 65535 || iWidth < 1 || iHeight > 65535 || iHeight < 1 || iOffset > 65535 || iOffset < 0 || iColor > 3 || iColor < 1)
				{
					return buff;
				}
				// The Upper variables hold value % 256 and the Lower ones value / 256, and the
				// Upper ones are appended first, so a width of 600 goes out as 88 then 2.
				int iLowerWidthData = iWidth / 256;
				int iUpperWidthData = iWidth % 256;
				int iLowerHeightData = iHeight / 256;
				int iUpperHeightData = iHeight % 256;
				
				int iLowerOffsetData = iOffset / 256;
				int iUpperOffsetData = iOffset % 256;

                ba.Append(m_strPagePrintableAreaSize);
				ba.Append(iUpperWidthData);
				ba.Append(iLowerWidthData);
				ba.Append(iUpperHeightData);
				ba.Append(iLowerHeightData);
				ba.Append(iUpperOffsetData);
				ba.Append(iLowerOffsetData);
				// Color is appended unchanged as the last parameter.
				ba.Append(iColor);
				buff = ba.GetBytes();
			}
			return buff;
		}
	}
}
