/*
 * Manages numbered display bitmaps for a device described by XML: search, delete, display from a
 * file, and build display commands for a region.
 */
namespace com.privato.upos.disp.image
{
	using com.privato.uposcommon.util.XML;

	public interface BaseDisplayImage
	{
		void InitInstance(BaseXMLDeviceInfo objDeviceInfo);
		void DestroyInstance();
		void SaveWorkImage();
		void ClearWorkImage();
		void DeleteAllBitmap();
		RegistrationImageStruct SearchImage(int iImageNumber);
		void DeleteBitmap(int iImageNumber);
		int DisplayBitmap(string strFileName, int iWidth, int iAlignmentX, int iAlignmentY);
		byte[] GetDisplayCommand(int iImageNumber, int iX, int iY, int iWidth, int iHeight);
	}
}
