/*
 * Holds numbered bitmaps for a device described by XML within a settable buffer size, and builds
 * region display commands and a download command.
 */
namespace com.privato.upos.disp.image
{
	using com.privato.uposcommon.util.XML;

	public interface BaseSetImage
	{
		void InitInstance(BaseXMLDeviceInfo objDeviceInfo);
		void DestroyInstance();
		void SetMaxBufferSize(int iSize);
		void SaveWorkImage();
		void ClearWorkImage();
		void UpdateNumber();
		RegistrationImageStruct SearchImage(int iImageNumber);
		void DeleteBitmap(int iImageNumber);
		void SetBitmap(int iBitmapNumber, string strFileName, int iWidth, int iAlignmentX, int iAlignmentY);
		byte[] GetDisplayCommand(int iImageNumber, int iX, int iY, int iWidth, int iHeight);
		byte[] GetDownloadCommand();
	}
}
