/*
 * Builds image print commands from a file name through GetImageCommand or from an in-memory Bitmap
 * through GetMemoryBitmapImageCommand. Both take the same width, alignment, rotate mode and two
 * structs, and both return a byte array. CheckPageModeImage receives the file name and the Bitmap
 * together with an ImageDataType value and returns nothing. GetPageModeImageStruct and
 * GetSidewayPrintImageStruct hand back the structs that BasePageModeArea and BaseRotatePrint
 * accept in AppendBitmapData.
 */
namespace com.privato.upos.pntr.image
{
    using com.privato.upos.pntr.state;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    public interface BasePrintBitmap
    {
        void SetClassNameStruct(ImageClassNameStruct classNameStruct);
        SidewayPrintImageStruct GetSidewayPrintImageStruct();
        byte[] GetImageCommand(string strFileName, int iWidth, int iAlignment, int iRotateMode, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct);
        byte[] GetMemoryBitmapImageCommand(Bitmap objBitmap, Opos.PointOfService.PrintBitmapType type, int iWidth, int iAlignment, int iRotateMode, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct);
        void ClearImageData();
        void CheckPageModeImage(CommonPrinterService.ImageDataType eImageDataType, string strFileName, Bitmap objBitmap, Opos.PointOfService.PrintBitmapType type, int iWidth, int iAlignment, int iDirection, Size objPageModeSize, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct);
        PageModeImageStruct GetPageModeImageStruct();
    }
}
