using System;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// Builds the printer command of a barcode: the symbology class from the code factory named
	/// in the device information makes the barcode itself; this class adds the alignment (ESC a
	/// for centre and right, GS L for a position in dots, set back afterwards), turns the barcode
	/// upside down for 180 degrees (ESC {) or prints it in page mode in the direction of a 90
	/// degree rotation (ESC L, ESC W, ESC T, GS $, FF), and reports its size and quiet zones.
	/// </summary>
	public class BarCodeCommandCreator : BaseBarCodeCommandCreator
	{
		protected const byte ESC = 0x1B;
		protected const byte GS = 0x1D;

		protected BarCodeNameStruct m_objClassNameStruct;
		protected CodeFactory m_objCodeFactory;
		protected int m_iAlignment = BarCodeConst.RP_BARCODE_ALIGN_LEFT;
		protected int m_iHeight;
		protected int m_iWidth;
		protected int m_iMaxHeight;
		protected int m_iMaxWidth;
		protected int m_iRotateMode = 1;
		protected int m_iText = BarCodeConst.RP_BARCODE_CMD_RP_HRI_NONE;
		protected int m_iFont = 1;
		protected bool m_bWithMargin = true;
		protected int m_iFontHeight = 0;
		protected int m_iMinimumModuleSize = 0;

		public BarCodeCommandCreator(BarCodeNameStruct objClassNameStruct)
		{
			m_objClassNameStruct = objClassNameStruct;
			m_objCodeFactory = CreateCodeFactory(objClassNameStruct);
		}

		/// <summary>The code factory the names give; the common one when none is named.</summary>
		protected virtual CodeFactory CreateCodeFactory(BarCodeNameStruct objClassNameStruct)
		{
			string strName = (objClassNameStruct == null) ? "" : objClassNameStruct.GetCommandFactoryClassName();
			if (strName.Length == 0)
			{
				return new CodeFactory();
			}
			string strAssem = objClassNameStruct.GetCommandFactoryClassAssemName();
			Type objType = Type.GetType((strAssem.Length == 0) ? strName : strName + "," + strAssem);
			if (objType == null)
			{
				throw new IllegalParameterException(-1, "The barcode command factory was not found: " + strName);
			}
			return (CodeFactory)Activator.CreateInstance(objType);
		}

		/// <summary>Alignments left, centre, right and a position in dots.</summary>
		public virtual int GetCapAlignment() { return 1; }
		/// <summary>Rotations normal, 90 degrees either way and 180 degrees.</summary>
		public virtual int GetCapRotateMode() { return 1; }
		/// <summary>HRI text none, above and below.</summary>
		public virtual int GetCapText() { return 1; }
		public virtual void SetAlignment(int iAlignment) { m_iAlignment = iAlignment; }
		public virtual void SetHeight(int iHeight) { m_iHeight = iHeight; }
		public virtual void SetWidth(int iWidth) { m_iWidth = iWidth; }
		public virtual void SetMaxHeight(int iMaxHeight) { m_iMaxHeight = iMaxHeight; }
		public virtual void SetMaxWidth(int iMaxWidth) { m_iMaxWidth = iMaxWidth; }
		public virtual void SetRotateMode(int iRotateMode) { m_iRotateMode = iRotateMode; }
		public virtual void SetText(int iText) { m_iText = iText; }
		public virtual void SetFont(int iFont) { m_iFont = iFont; }
		public virtual void SetWithMargin(bool bMargin) { m_bWithMargin = bMargin; }
		public virtual void SetFontHeight(int iFontHeight) { m_iFontHeight = iFontHeight; }
		public virtual void SetMinimumModuleSize(int iSize) { m_iMinimumModuleSize = iSize; }

		/// <exception cref="PrintBarCodeException">Unsupported symbology (1003), data that is
		/// illegal or does not fit (1004).</exception>
		/// <exception cref="IllegalParameterException">Height or width out of range.</exception>
		public virtual BarCodeCommandStruct CreateBarCodeCommand(int iSymbologyType, byte[] abyBarCodeData, bool bWithRotateCommand)
		{
			BaseCode objCode = m_objCodeFactory.Create(iSymbologyType);
			if (objCode == null)
			{
				throw new PrintBarCodeException(1003, "\"symbology\" parameter is illegal.");
			}
			objCode.SetMaxHeight(m_iMaxHeight);
			objCode.SetMaxWidth(m_iMaxWidth);
			objCode.SetHeight(m_iHeight);
			objCode.SetWidth(m_iWidth);
			objCode.SetMinimumModuleSize(m_iMinimumModuleSize);
			if (objCode is Base1DCode)
			{
				((Base1DCode)objCode).SetText(m_iText);
				((Base1DCode)objCode).SetSymbologyType(iSymbologyType);
				((Base1DCode)objCode).SetFont(m_iFont);
			}
			byte[] abyCode = objCode.CreateBarCodeCommand(abyBarCodeData);

			// Bars above the print line, HRI text above or below them.
			int iHeight = objCode.GetHeight();
			int iTextHeight = 0;
			if (objCode is Base1DCode && m_iText != BarCodeConst.RP_BARCODE_CMD_RP_HRI_NONE)
			{
				int iCodeText = ((Base1DCode)objCode).GetFontHeight(m_iFont);
				iTextHeight = (m_iFontHeight > 0) ? m_iFontHeight : iCodeText;
				iHeight = iHeight - iCodeText + iTextHeight;
			}
			BarCodeCommandStruct objStruct = new BarCodeCommandStruct();
			objStruct.SetWidth(objCode.GetWidth());
			objStruct.SetHeight(iHeight);
			if (m_iText == BarCodeConst.RP_BARCODE_CMD_RP_HRI_BELOW)
			{
				objStruct.SetAboveLine(iHeight - iTextHeight);
				objStruct.SetBelowLine(iTextHeight);
			}
			else
			{
				objStruct.SetAboveLine(iHeight);
				objStruct.SetBelowLine(0);
			}
			if (m_bWithMargin)
			{
				objStruct.SetLeftMargin(objCode.GetLeftMargin());
				objStruct.SetRightMargin(objCode.GetRightMargin());
			}
			objStruct.SetAlignment(m_iAlignment);

			ByteArray objCommand = new ByteArray();
			if (bWithRotateCommand && (m_iRotateMode == 257 || m_iRotateMode == 258))
			{
				objCommand.Append(CreatePageModeCommand(abyCode, objStruct, m_iRotateMode));
				int iWidth = objStruct.GetWidth();
				objStruct.SetWidth(objStruct.GetHeight());
				objStruct.SetHeight(iWidth + objStruct.GetLeftMargin() + objStruct.GetRightMargin());
				objStruct.SetAboveLine(objStruct.GetHeight());
				objStruct.SetBelowLine(0);
			}
			else
			{
				bool bUpsideDown = bWithRotateCommand && m_iRotateMode == 259;
				if (bUpsideDown)
				{
					objCommand.Append(new byte[] { ESC, (byte)'{', 1 });
				}
				objCommand.Append(CreateAlignmentCommand(m_iAlignment));
				objCommand.Append(abyCode);
				objCommand.Append(CreateAlignmentCommand(BarCodeConst.RP_BARCODE_ALIGN_LEFT));
				if (bUpsideDown)
				{
					objCommand.Append(new byte[] { ESC, (byte)'{', 0 });
				}
			}
			objStruct.SetCommand(objCommand.GetBytes());
			return objStruct;
		}

		/// <summary>
		/// ESC a n for left, centre and right; GS L nL nH for a position in dots (GS L 0 0 sets the
		/// left margin back when the position is put back to left).
		/// </summary>
		protected virtual byte[] CreateAlignmentCommand(int iAlignment)
		{
			switch (iAlignment)
			{
				case BarCodeConst.RP_BARCODE_ALIGN_CENTER:
					return new byte[] { ESC, (byte)'a', 1 };
				case BarCodeConst.RP_BARCODE_ALIGN_RIGHT:
					return new byte[] { ESC, (byte)'a', 2 };
				case BarCodeConst.RP_BARCODE_ALIGN_LEFT:
					if (m_iAlignment > 0)
					{
						return new byte[] { GS, (byte)'L', 0, 0 };
					}
					return (m_iAlignment == BarCodeConst.RP_BARCODE_ALIGN_LEFT) ? new byte[0] : new byte[] { ESC, (byte)'a', 0 };
				default:
					if (iAlignment > 0)
					{
						return new byte[] { GS, (byte)'L', (byte)(iAlignment & 0xFF), (byte)((iAlignment >> 8) & 0xFF) };
					}
					return new byte[0];
			}
		}

		/// <summary>
		/// Prints the barcode turned 90 degrees: page mode with an area as wide as the barcode is
		/// high and as long as it is wide with its quiet zones, print direction bottom to top for
		/// left (258) or top to bottom for right (257), the bars standing on the line that lies
		/// their height into the area, then FF prints the page and goes back to standard mode.
		/// </summary>
		protected virtual byte[] CreatePageModeCommand(byte[] abyCode, BarCodeCommandStruct objStruct, int iRotateMode)
		{
			int iAcross = objStruct.GetHeight();
			int iAlong = objStruct.GetWidth() + objStruct.GetLeftMargin() + objStruct.GetRightMargin();
			ByteArray objCommand = new ByteArray();
			objCommand.Append(new byte[] { ESC, (byte)'L' });
			objCommand.Append(new byte[] { ESC, (byte)'W', 0, 0, 0, 0,
				(byte)(iAcross & 0xFF), (byte)((iAcross >> 8) & 0xFF), (byte)(iAlong & 0xFF), (byte)((iAlong >> 8) & 0xFF) });
			objCommand.Append(new byte[] { ESC, (byte)'T', (byte)((iRotateMode == 258) ? 1 : 3) });
			int iLeft = objStruct.GetLeftMargin();
			objCommand.Append(new byte[] { ESC, (byte)'$', (byte)(iLeft & 0xFF), (byte)((iLeft >> 8) & 0xFF) });
			int iLine = objStruct.GetAboveLine();
			objCommand.Append(new byte[] { GS, (byte)'$', (byte)(iLine & 0xFF), (byte)((iLine >> 8) & 0xFF) });
			objCommand.Append(abyCode);
			objCommand.Append((byte)0x0C);
			return objCommand.GetBytes();
		}
	}
}
