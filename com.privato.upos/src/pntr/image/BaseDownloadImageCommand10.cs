/*
 * Extends BaseImageCommand10 with two command getters. GetCheckFreeSizeCommand has the same
 * signature as the one on BaseSetBitmap.
 */
namespace com.privato.upos.pntr.image
{
    public interface BaseDownloadImageCommand10 : BaseImageCommand10
    {
        byte[] GetPrintingCommand();
        byte[] GetCheckFreeSizeCommand(int iCommandType);
    }
}
