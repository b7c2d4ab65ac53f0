using System;
using species = Opos.PointOfService.PrintBitmapType;
using System.Drawing;

namespace com.privato.upos.pntr.image
{
	/// <summary>	Interface for reading image file, defines the methods. </summary>
	public interface BaseCheckImageFile
	{	
		/// <summary>
		/// One byte array per dot row band for each colour, made by ConvImageToPixels.
		/// </summary>
		byte[][] GetPrimaryColorData();
		/// <summary>
		/// Data for the second colour, used when the image is reduced to two colours.
		/// </summary>
		byte[][] GetCostom1ColorData();
		int GetHeight();
		int GetWidth();
		/// <summary>
		/// Clear drops the image data; ResetImageInfo resets the file information.
		/// </summary>
		void Clear();
		
		/// <summary>
		/// Sets the image from a bitmap in memory instead of a file.
		/// </summary>
		void SetBitmapData(System.Drawing.Bitmap image,
			species type);

		/// <summary>	Resets the class member values for the next CheckImageFile method  </summary>
		void ResetImageInfo();

		/// <summary>	Gets image file information according to the specified file. </summary>
		/// <param name="strFileName">	Image file name. </param>
		/// <exception cref="Exception">	If illegal format file, the exception
		/// is thrown.  
		/// </exception>
		void CheckFile(string strFileName);

		/// <summary>	Forms the created dots of image file by width of printer,
		/// size 640 is the maximum value so far.
		/// <para>
		/// Conversion rules:
		/// <list type="bullet">
		/// <item>
		/// <term> If the height is less than 64, forms the dot (dot size is iWidth x 64) merely. </term>
		/// </item>
		/// <item>
		/// <term> If the height is more than 64, divides the image in two. </term>
		/// </item>
		/// <item>
		/// <term> Size of the divided image is rounded down to a multiple
		/// of 64 dot, so each image size is different.
		/// </term> 
		/// </item>
		/// <item>
		/// <term> In short, the array of bytes is divided into two images 
		/// as multiple of 64 dot except for last residual dot.	</term>
		/// </item>
		/// </list>
		/// </para>
		/// </summary>
		/// <param name="iWidth">
		/// Width of printer from Device Information:
		/// <para> 72mm deviceis 512 dot, 76mm deviceis 576 dot. </para>
		/// </param>
		/// <param name="fHDPI">
		/// Horizontal DPI of printer from Device Information is 180.
		/// </param>
		void	ConvImageToPixels(int iWidth, float fHDPI);

		/// <summary>	Reduces image of the specified image file into specified colors.  </summary>
		void ReduceColor(int[] aiColors, int iMode);

		/// <summary>	Reduces image of the specified image file into specified colors. And adds margin to a constant level.  </summary>
		void ReduceColor(int[] aiColors, int iMode, int iMargin);
	}
}
