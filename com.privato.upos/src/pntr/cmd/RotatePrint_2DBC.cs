/*
 * Turns an embedded barcode attribute string into a printer barcode command while rotation
 * printing is in effect. It first checks the station's barcode capability, then the attribute
 * shape, and then parses the symbology, height, width, alignment, text position and data. The
 * parsed values go to the printer service, which creates a command creator and converts the data.
 * The resulting command is passed to AppendBarcodeData. Every failure either throws a
 * PrinterCommandException or returns an empty array, depending on bThrowException.
 */
using System;
using com.privato.upos.pntr.barcode;

namespace com.privato.upos.pntr.cmd
{

    //
    // Description: Definition of printing on a direction acting on 2 dimensional barcode command
    //

	public class RotatePrint_2DBC : CommonRotatePrint
	{
		protected override byte[] CreateBarCodeCommand(int iNumber, string strAttribute, bool bThrowException)
		{
			int			iPageProperty;
			BaseBarCodeCommandCreator	objBarCodeCommandCreator;
			BarCodeCommandStruct			objBarCodeCommandStruct;

			// When the station is 1, the slip selection replaces it. The resulting value drives
			// both the capability check and the barcode instance.
			iPageProperty = this.m_objCurrentPrinterSetting.GetStation();
			if (iPageProperty == 1)
			{
				iPageProperty = this.m_objCurrentPrinterSetting.GetSlipSelection();
			}

			// When there is not a barcode capability, it outputs an exception.
			if (this.m_objPrinterCommonProperties.GetCapStnBarCode( iPageProperty ) == false)
			{
				if (bThrowException == true)
				{
					throw new PrinterCommandException(111, "Barcode print is not supported.");
				}
				return new byte[0];
			}

			int	iOffset = 0;

			// Because the attribute string with "s" at the beginning and "e" at the end, the result differs if it is not so.
			if (!(strAttribute.StartsWith("s") && strAttribute.EndsWith("e")))
			{
				if (bThrowException == true)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				return new byte[0];
			}

			// iOffset is shared by ref, so each parse continues from where the previous one
			// stopped. The five calls must stay in this order, each ending at the marker the next
			// one begins with.
			int iBarcode   = this.ParseBarCodeAttribute(strAttribute, "s", "h", ref iOffset);
            int iHeight    = this.ParseBarCodeAttribute(strAttribute, "h", "w", ref iOffset);
			int iWidth     = this.ParseBarCodeAttribute(strAttribute, "w", "a", ref iOffset);
			int iAlignment = this.ParseBarCodeAttribute(strAttribute, "a", "t", ref iOffset);
			int iText      = this.ParseBarCodeAttribute(strAttribute, "t", "d", ref iOffset);
			// After the text field has been parsed, iOffset is the position the data follows. The
			// data itself begins one character later.
			int iData	   = iOffset;
			int iEndIndex  = strAttribute.Length - 1;

			// There is a possibility when the barcode attribute is inappropriate.
			if (iBarcode < 0 || iHeight <= 0 || iWidth <= 0 || iData < 0 || iEndIndex < 0 || iData > iEndIndex)
			{
				if (bThrowException == true)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				return new byte[0];
			}

			// The data runs from just after iData up to, but not including, the final "e". For
			// example, with iData 10 and a length of 16, characters 11 to 14 are taken.
			string strBarcodeData = strAttribute.Substring(iData + 1, (iEndIndex) - (iData + 1));
			int rotation		 = this.m_objCurrentPrinterSetting.GetRotationMode();

			try
			{
                // The symbology is set before the creator is built and the data converted, and
                // those two steps receive the same iBarcode.
                this.m_objCommonPrinterService.SetBarCodeSymbology(iBarcode);
                objBarCodeCommandCreator = m_objCommonPrinterService.CreateBarCodeInstance(iPageProperty, iHeight, iWidth, iAlignment, iText, rotation);
				byte[] bydata = m_objCommonPrinterService.ConvertBarCodeData(strBarcodeData, iBarcode);
				objBarCodeCommandStruct = objBarCodeCommandCreator.CreateBarCodeCommand(iBarcode, bydata, false);
				this.AppendBarcodeData(objBarCodeCommandStruct, this.m_objCurrentPrinterSetting, this.m_objPrinterCommonProperties); 
			}
			catch (com.privato.uposcommon.IllegalParameterException)
			{
				// Parameter and barcode errors map to code 106. Any other exception maps to code
				// -1.
				if (bThrowException == true)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				return new byte[0];
			}
			catch (com.privato.upos.pntr.barcode.PrintBarCodeException)
			{
				if (bThrowException == true)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				return new byte[0];
			}
			catch (Exception)
			{
				if (bThrowException == true)
				{
					throw new PrinterCommandException(-1, "CommonRotatePrint.CreateBarCodeCommand.getCommand");
				}
				return new byte[0];
			}

			// Every path that does not throw returns an empty array, including a successful build.
			// The built command leaves only through AppendBarcodeData.
			return new byte[0];
		}
	}

} // end of com.privato.upos.pntr.cmd namespace
