/*
 * Sends column image data unchanged: the command is GetData over every entry of the first array,
 * and the other three arguments play no part.
 */
namespace com.privato.upos.disp.image
{
    public class RawColumnImage : com.privato.upos.pntr.image.ColumnImage, com.privato.upos.pntr.image.BaseImageCommand10
    {
        override public byte[] GetImageCommand(byte[][] byteArray, byte[][] byteArray1, com.privato.upos.pntr.image.ImageCommandStruct imageCommandStruct, com.privato.upos.pntr.image.SidewayPrintImageStruct sidewayPrintImageStruct)
        {
            return GetData(byteArray, 0, byteArray.Length);
        }
    }
}
