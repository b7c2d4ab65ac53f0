/*
 * Declares a bitmap printer that returns image command bytes. The image comes either from a file
 * name or from an in-memory Bitmap with its print type, plus width, alignment, rotate mode and the
 * data and command structs.
 */
using System.Drawing;
using species = Opos.PointOfService.PrintBitmapType;
/// <summary>
/// Summary description for BasePrintBitmap.
/// </summary>
namespace com.privato.upos.pntr.image
{
	public interface BasePrintBitmap
	{
		void SetClassNameStruct(ImageClassNameStruct classNameStruct);
		SidewayPrintImageStruct GetSidewayPrintImageStruct();
		byte[] GetImageCommand(string strFileName, int iWidth, int iAlignment, int iRotateMode,
			ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct);
		byte[] GetMemoryBitmapImageCommand(Bitmap objBitmap, species type, 
			int iWidth, int iAlignment, int iRotateMode, ImageDataStruct imageDataStruct, 
			ImageCommandStruct imageCommandStruct);
		void ClearImageData();
		/// <summary>
		/// Accepts both a file name and a Bitmap together with an ImageDataType value, plus
		/// direction and page-mode Size; it returns void.
		/// </summary>
		void CheckPageModeImage(
			CommonPrinterService.ImageDataType eImageDataType, 
			string strFileName,
			Bitmap objBitmap,
			species type,
			int iWidth,
			int iAlignment,
			int iDirection,
			Size objPageModeSize,
			ImageDataStruct imageDataStruct, 
			ImageCommandStruct imageCommandStruct);

		PageModeImageStruct GetPageModeImageStruct();

	}
}
