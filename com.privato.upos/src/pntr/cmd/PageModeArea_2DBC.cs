/*
 * Builds a page-mode barcode from an embedded attribute string. It resolves the station, checks
 * the barcode capabilities and the print direction, parses the attribute fields, then has the
 * printer service create the barcode command and passes it to AppendBarcodeData. Every path
 * returns an empty array or throws, so the output travels only through AppendBarcodeData. Invalid
 * input throws error 106 when bThrowException is set and otherwise yields the empty array.
 */
using System;
namespace com.privato.upos.pntr.cmd
{

    public class PageModeArea_2DBC : CommonPageModeArea
    {
        override protected byte[] CreateBarCodeCommand(int iNumber, String strAttribute, bool bThrowException)
        {

            int iStation = m_objCurrentPrinterSetting.GetStation();
            // Station 1 is replaced by the configured slip selection before the capabilities are
            // checked.
            if ((int) iStation == 1)
            {
                iStation = m_objCurrentPrinterSetting.GetSlipSelection();
            }
            // Both capabilities must be present; the non-short-circuit & still queries both of
            // them.
            bool bCapBarCodePageMode = m_objPrinterCommonProperties.GetCapStnBarCode(iStation) & m_objPrinterCommonProperties.GetCapStnPageModeBarCode(iStation);


            if (!bCapBarCodePageMode)
            {
                return new byte[0];
            }

            int iRotationMode = GetPrintDirection();

            int iLinePrintableWidth = 0;
            // Directions 1 and 3 use the page area width, 2 and 4 use its height, and any other
            // direction produces nothing.
            if (iRotationMode == 1 || iRotationMode == 3)
            {
                iLinePrintableWidth = m_iPageModePrintAreaWidth;
            }
            else if (iRotationMode == 2 || iRotationMode == 4)
            {
                iLinePrintableWidth = m_iPageModePrintAreaHeight;
            }
            else
            {
                return new byte[0];
            }

            if ((int) iStation == 4)
            {
                return new byte[0];
            }

            com.privato.uposcommon.util.ByteArray barcodeCmd = new com.privato.uposcommon.util.ByteArray();
            if (m_iWidthCharCursor != 0)
            {
                barcodeCmd.Append("\n");
            }

            // The attribute must begin with "s" and end with "e"; otherwise no field parsing is
            // attempted.
            if (strAttribute.StartsWith("s") == false || strAttribute.EndsWith("e") == false)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
                }
                return new byte[0];
            }

            int iCountForParsing = 0;

            // The fields are parsed in marker order s, h, w, a, t, d through a shared ref cursor.
            // After the last call, the cursor is taken as the delimiter position.
            int iAttributeSymbology = ParseBarCodeAttribute(strAttribute, "s", "h", ref iCountForParsing);
            int iAttributeHeight = ParseBarCodeAttribute(strAttribute, "h", "w", ref iCountForParsing);
            int iAttributeWidth = ParseBarCodeAttribute(strAttribute, "w", "a", ref iCountForParsing);
            int iAttributePosition = ParseBarCodeAttribute(strAttribute, "a", "t", ref iCountForParsing);
            int iAttributeHRIFont = ParseBarCodeAttribute(strAttribute, "t", "d", ref iCountForParsing);

            int iDelimiterPos = iCountForParsing;
            int iDataStartPos = strAttribute.Length - 1;

            // Symbology may be 0, height and width must be positive, and the delimiter must not
            // lie past the final "e".
            if (iAttributeSymbology < 0 || iAttributeHeight <= 0 || iAttributeWidth <= 0 || iDelimiterPos < 0 || iDataStartPos < 0 || iDelimiterPos > iDataStartPos)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
                }
                return new byte[0];
            }

            // The data is the text between the delimiter and the closing "e". With length 12 and
            // the delimiter at 5, it is characters 6 to 10, read by Substring(6, 5).
            String strData = strAttribute.Substring(iDelimiterPos + 1, (iDataStartPos) - (iDelimiterPos + 1));
            int iCurrentRotationMode = m_objCurrentPrinterSetting.GetRotationMode();

            
            com.privato.upos.pntr.barcode.BaseBarCodeCommandCreator barCodeCommandCreator = null;
            com.privato.upos.pntr.barcode.BarCodeCommandStruct barCodeCommandStruct = null;

            try
            {
                // The symbology is set on the service before the creator is built, and the data is
                // converted for that symbology before the command is created.
                m_objCommonPrinterService.SetBarCodeSymbology(iAttributeSymbology);
                barCodeCommandCreator = m_objCommonPrinterService.CreateBarCodeInstance(iStation, iAttributeHeight, iAttributeWidth, iAttributePosition, iAttributeHRIFont, iCurrentRotationMode);
            
                byte[] byteData = m_objCommonPrinterService.ConvertBarCodeData(strData, iAttributeSymbology);
                barCodeCommandStruct = barCodeCommandCreator.CreateBarCodeCommand(iAttributeSymbology, byteData, false);
 
                AppendBarcodeData(barCodeCommandStruct, m_objCurrentPrinterSetting, m_objPrinterCommonProperties);

            }
            catch (PrinterCommandException ex)
            {
                // Command errors are rethrown to the caller, while any other exception is
                // reported as error 106 when exceptions are requested and otherwise yields the empty
                // result.
                throw ex;

            }
            catch (System.Exception ex)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
                }
            }
            
            return new byte[0];            
        }
    }
}
