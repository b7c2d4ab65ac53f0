/*
 * Accepts an image either as a file name through CheckFile or as a Bitmap with its PrintBitmapType
 * through SetBitmapData. It returns two jagged byte arrays, the same shape as the primary and
 * custom color parameters of BaseImageCommand10.GetImageCommand.
 */
namespace com.privato.upos.pntr.image
{
    using System.Drawing;

    public interface BaseCheckImageFile
    {
        byte[][] GetPrimaryColorData();

        byte[][] GetCostom1ColorData();

        int GetHeight();

        int GetWidth();

        void Clear();

        void SetBitmapData(Bitmap image, Opos.PointOfService.PrintBitmapType type);

        void ResetImageInfo();

        void CheckFile(string strFileName);

        void ConvImageToPixels(int iWidth, float fHDPI);

        void ReduceColor(int[] aiColors, int iMode);

        void ReduceColor(int[] aiColors, int iMode, int iMargin);
    }
}
