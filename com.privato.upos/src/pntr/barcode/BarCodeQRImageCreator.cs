using System;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// Makes a two-dimensional barcode (QR Code, PDF417, MaxiCode) as the block its struct
	/// describes: the symbol at the struct's width and height, its quiet zone as blank dots
	/// around it (a left margin across, ESC J down), at the struct's alignment. The command goes into the
	/// struct.
	/// </summary>
	public class BarCodeQRImageCreator
	{
		protected BarCodeImageStruct m_objBarCodeImageStruct = null;
		protected CodeFactory m_objCodeFactory = new CodeFactory();

		public virtual void SetBarCodeImageStruct(BarCodeImageStruct objStruct)
		{
			m_objBarCodeImageStruct = objStruct;
		}

		/// <exception cref="PrintBarCodeException">Unsupported symbology (1003) or data (1004).</exception>
		public virtual void CreateBarCodeImage(byte[] abyBarCodeData, int iSymbology)
		{
			BarCodeImageStruct objStruct = m_objBarCodeImageStruct;
			BaseCode objCode = m_objCodeFactory.Create(iSymbology);
			if (objStruct == null || !(objCode is Base2DCode))
			{
				throw new PrintBarCodeException(1003, "\"symbology\" parameter is illegal.");
			}
			objCode.SetMaxWidth(objStruct.GetWidth());
			objCode.SetMaxHeight(Int32.MaxValue);
			objCode.SetWidth(objStruct.GetWidth());
			objCode.SetHeight(objStruct.GetHeight());
			byte[] abyCode = objCode.CreateBarCodeCommand(abyBarCodeData);

			int iQuiet = objStruct.GetTransparent() ? 0 : objStruct.GetQuietZone();
			int iPosition = Math.Max(0, objStruct.GetAlignment()) + iQuiet;
			ByteArray objCommand = new ByteArray();
			if (iQuiet > 0)
			{
				objCommand.Append(new byte[] { 0x1B, (byte)'J', (byte)Math.Min(iQuiet, 255) });
			}
			switch (objStruct.GetAlignment())
			{
				case BarCodeConst.RP_BARCODE_ALIGN_CENTER:
					objCommand.Append(new byte[] { 0x1B, (byte)'a', 1 });
					break;
				case BarCodeConst.RP_BARCODE_ALIGN_RIGHT:
					objCommand.Append(new byte[] { 0x1B, (byte)'a', 2 });
					break;
				default:
					objCommand.Append(new byte[] { 0x1D, (byte)'L', (byte)(iPosition & 0xFF), (byte)((iPosition >> 8) & 0xFF) });
					break;
			}
			objCommand.Append(abyCode);
			if (iQuiet > 0)
			{
				objCommand.Append(new byte[] { 0x1B, (byte)'J', (byte)Math.Min(iQuiet, 255) });
			}
			objCommand.Append((objStruct.GetAlignment() < -1) ? new byte[] { 0x1B, (byte)'a', 0 } : new byte[] { 0x1D, (byte)'L', 0, 0 });
			objStruct.SetCommand(objCommand.GetBytes());
			objStruct.SetWidth(objCode.GetWidth());
			objStruct.SetHeight(objCode.GetHeight());
		}
	}
}
