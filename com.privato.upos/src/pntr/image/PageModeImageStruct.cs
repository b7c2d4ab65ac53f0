namespace com.privato.upos.pntr.image
{
    //
    // Description: The printing command of an image and its size in dots, as it is laid into a
    // page mode print area.
    //

    public class PageModeImageStruct : SidewayPrintImageStruct
    {
    }
}
