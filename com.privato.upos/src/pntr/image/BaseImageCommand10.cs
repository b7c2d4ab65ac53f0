/*
 * Turns two jagged byte-array color planes, an ImageCommandStruct and a SidewayPrintImageStruct
 * into one command byte array. Horizontal position and alignment come in separately through the
 * two setters.
 */
namespace com.privato.upos.pntr.image
{
    public interface BaseImageCommand10
    {
        byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct);
        void SetHorizontalPosition(int iPosition);
        void SetAlignmentEnable(bool bEnable);
    }
}
