namespace com.privato.upos.check
{
	
	
	
	/// <summary>Constants used in MICR (check code reading device class).
	/// </summary>
	/// <since>1.11.04253.10500</since>
	public class UPOSCheckScannerConst
	{
		
		/// <summary>
		/// Holds only constants; values are fixed to match native code, and the color and format
		/// values are powers of two so they can be combined as bit flags.
		/// </summary>
		public UPOSCheckScannerConst()
		{
		}
		
		
		//--------------------------------------------------------------------
		// Internal constant definition
		// These are defined with correspondence to the native code. Do not change it.
		//--------------------------------------------------------------------
		
		/// <summary>Captured color data type.
		/// <br> Monochrome </br>
		/// </summary>
		public const int CHK_CCL_MONO = 1;
		
		/// <summary>Captured color data type.
		/// <br> Grayscale </br>
		/// </summary>
		public const int CHK_CCL_GRAYSCALE = 2;
		
		/// <summary>Captured color data type.
		/// <br> 16 colors </br>
		/// </summary>
		public const int CHK_CCL_16 = 4;
		
		/// <summary>Captured color data type.
		/// <br> 256 colors </br>
		/// </summary>
		public const int CHK_CCL_256 = 8;
		
		/// <summary>Captured color data type.
		/// <br> More than 65536 colors.. </br>
		/// </summary>
		public const int CHK_CCL_FULL = 16;
		
		
		/// <summary>Captured image format type.
		/// <br> Native </br>
		/// </summary>
		public const int CHK_CIF_NATIVE = 1;
		
		/// <summary>Captured image format type.
		/// <br> TIFF </br> 
		/// </summary>
		public const int CHK_CIF_TIFF = 2;
		
		/// <summary>Captured image format type.
		/// <br> Bitmap</br> 
		/// </summary>
		public const int CHK_CIF_BMP = 4;
		
		/// <summary>Captured image format type.
		/// <br> JPEG </br>
		/// </summary>
		public const int CHK_CIF_JPEG = 8;
		
		/// <summary>Captured image format type.
		/// <br> GIF </br>
		/// </summary>
		public const int CHK_CIF_GIF = 16;
		
		
		/// <summary>Color data type that is displayed on display.
		/// <br> Monochrome </br>
		/// </summary>
		public const int CHK_CL_MONO = 1;
		
		/// <summary>Color data type that is displayed on display.
		/// <br> Grayscale </br>
		/// </summary>
		public const int CHK_CL_GRAYSCALE = 2;
		
		/// <summary>Color data type that is displayed on display.
		/// <br> 16 colors </br>
		/// </summary>
		public const int CHK_CL_16 = 4;
		
		/// <summary>Color data type that is displayed on display.
		/// <br> 256 colors </br>
		/// </summary>
		public const int CHK_CL_256 = 8;
		
		/// <summary>Color data type that is displayed on display.
		/// <br> More than 65536 colors. </br> 
		/// </summary>
		public const int CHK_CL_FULL = 16;
		
		
		/// <summary>Automatic setting of contrast.</summary>
		public const int CHK_AUTOMATIC_CONTRAST = - 1;
		
		
		/// <summary>Image format type that is displayed on display.
		/// <br> Native </br>
		/// </summary>
		public const int CHK_IF_NATIVE = 1;
		
		/// <summary>Image format type that is displayed on display.
		/// <br> TIFF </br> 
		/// </summary>
		public const int CHK_IF_TIFF = 2;
		
		/// <summary>Image format type that is displayed on display.
		/// <br> Bitmap </br> 
		/// </summary>
		public const int CHK_IF_BMP = 4;
		
		/// <summary>Image format type that is displayed on display.
		/// <br> JPEG </br> 
		/// </summary>
		public const int CHK_IF_JPEG = 8;
		
		/// <summary>Image format type that is displayed on display.
		/// <br> GIF </br>
		/// </summary>
		public const int CHK_IF_GIF = 16;
		
		
		/// <summary>Image memory status.
		/// <br> Empty </br> 
		/// </summary>
		public const int CHK_IMS_EMPTY = 1;
		
		/// <summary>Image memory status.
		/// <br> Normal </br> 
		/// </summary>
		public const int CHK_IMS_OK = 2;
		
		/// <summary>Image memory status.
		/// <br> Full </br>
		/// </summary>
		public const int CHK_IMS_FULL = 3;
		
		
		/// <summary>Unit for image size and display size.
		/// <br> Dot </br> 
		/// </summary>
		public const int CHK_MM_DOTS = 1;
		
		/// <summary>Unit for image size and display size.
		/// <br> Twips </br>
		/// </summary>
		public const int CHK_MM_TWIPS = 2;
		
		/// <summary>Unit for image size and display size.
		/// <br> English measurement </br>
		/// </summary>
		public const int CHK_MM_ENGLISH = 3;
		
		/// <summary>Unit for image size and display size.
		/// <br> Metric measurement </br> 
		/// </summary>
		public const int CHK_MM_METRIC = 4;
		
		
		/// <summary>Image clear method code.
		/// <br> Clear all images. <br>
		/// </summary>
		public const int CHK_CLR_ALL = 1;
		
		/// <summary>Image clear method code.
		/// <br> Clear image specified with CheckImageData object. <br>
		/// Use ID in CheckImageData object for matching </br> 
		/// </summary>
		public const int CHK_CLR_BY_FILEID = 2;
		
		/// <summary>Image clear method code.
		/// <br> Clear image specified with CheckImageData object. <br>
		/// Use index in CheckImageData object for matching </br>
		/// </summary>
		public const int CHK_CLR_BY_FILEINDEX = 3;
		
		/// <summary>Image clear method code.
		/// <br> Clear image specified with CheckImageData object. <br>
		/// Use tag data in CheckImageData object for matching </br>
		/// </summary>
		public const int CHK_CLR_BY_IMAGETAGDATA = 4;
		
		
		/// <summary>Crop default value (The entire image).</summary>
		public const int CHK_CROP_AREA_ENTIRE_IMAGE = - 1;
		
		/// <summary>Crop default value. <br>
		/// Crop is not performed. <br> 
		/// </summary>
		public const int CHK_CROP_AREA_RESET_ALL = - 2;
		
		/// <summary>Right crop position default value.</summary>
		public const int CHK_CROP_AREA_RIGHT = - 1;
		
		/// <summary>Lower crop position default value.</summary>
		public const int CHK_CROP_AREA_BOTTOM = - 1;
		
		
		/// <summary>Image search method code.<br>
		/// Specify ID.</br> 
		/// </summary>
		public const int CHK_LOCATE_BY_FILEID = 1;
		
		
		/// <summary>Image search method code.<br>
		/// Specify order.</br>
		/// </summary>
		public const int CHK_LOCATE_BY_FILEINDEX = 2;
		
		
		/// <summary>Image search method code.<br>
		/// Specify tag data.</br>
		/// </summary>
		public const int CHK_LOCATE_BY_IMAGETAGDATA = 3;
		
		
		/// <summary>UnPrint report area fixed value.
		/// <br> Do not print </br>
		/// </summary>
		public const int UPOS_ECHK_NOCHECK = 201;
		
		/// <summary>UnPrint report area fixed value.
		/// <br> Print unit exists </br>
		/// </summary>
		public const int UPOS_ECHK_CHECK = 202;
		
		/// <summary>UnPrint report area fixed value.
		/// <br> Print unit area does not exist </br>
		/// </summary>
		public const int UPOS_ECHK_NOROOM = 203;
		
		/// <summary>Scan completion event used when scanning is async.
		/// </summary>
		public const int CHK_SUE_SCANCOMPLETE = 11;
	}
}
