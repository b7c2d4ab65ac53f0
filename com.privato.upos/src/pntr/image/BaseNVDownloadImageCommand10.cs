/*
 * Adds a GetPrintingCommand overload that takes an ImageCommandStruct, beside the parameterless
 * one inherited from BaseDownloadImageCommand10.
 */
namespace com.privato.upos.pntr.image
{
    public interface BaseNVDownloadImageCommand10 : BaseDownloadImageCommand10, BaseImageCommand10
    {
        byte[] GetPrintingCommand(ImageCommandStruct imageCommandStruct);
    }
}
