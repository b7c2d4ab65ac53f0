using System;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// Barcode command creator that also knows the printer's print area and the size of the HRI
	/// text, and refuses a barcode (with its text) that does not fit that area.
	/// </summary>
	public class BarCodeCommandCreator_GS1 : BarCodeCommandCreator
	{
		protected int m_iPrintAreaX;
		protected int m_iPrintAreaY;
		protected int m_iHRIFontSizeX;
		protected int m_iHRIFontSizeY;

		public BarCodeCommandCreator_GS1(BarCodeNameStruct objClassNameStruct)
			: base(objClassNameStruct)
		{
		}

		public virtual void SetPrintDpiX(int iDpi) { }
		public virtual void SetPrintDpiY(int iDpi) { }
		public virtual void SetPrintAreaX(int iDots) { m_iPrintAreaX = iDots; }
		public virtual void SetPrintAreaY(int iDots) { m_iPrintAreaY = iDots; }
		public virtual void SetHRIFontSizeX(int iDots) { m_iHRIFontSizeX = iDots; }
		public virtual void SetHRIFontSizeY(int iDots) { m_iHRIFontSizeY = iDots; }

		public override BarCodeCommandStruct CreateBarCodeCommand(int iSymbologyType, byte[] abyBarCodeData, bool bWithRotateCommand)
		{
			if (m_iHRIFontSizeY > 0)
			{
				SetFontHeight(m_iHRIFontSizeY);
			}
			BarCodeCommandStruct objStruct = base.CreateBarCodeCommand(iSymbologyType, abyBarCodeData, bWithRotateCommand);
			int iWidth = Math.Max(objStruct.GetWidth(), m_iHRIFontSizeX);
			if ((m_iPrintAreaX > 0 && iWidth > m_iPrintAreaX)
				|| (m_iPrintAreaY > 0 && objStruct.GetHeight() > m_iPrintAreaY))
			{
				throw new PrintBarCodeException(1004, "\"data\" is too big to fit in the form.");
			}
			return objStruct;
		}
	}
}
