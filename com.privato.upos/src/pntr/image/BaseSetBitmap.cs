/*
 * Keeps images keyed by an int iRegistNum: CheckImage takes a file name and returns a byte array,
 * SetSetBitmap stores command structs under a number, and the getters and DeleteBitmap look
 * entries up by that number. CheckImage and SetSetBitmap each have an overload that adds a second
 * ImageCommandStruct for sideway printing. BasePageModeArea and BaseRotatePrint receive this
 * interface through SetImageInstance.
 */
namespace com.privato.upos.pntr.image
{
    public interface BaseSetBitmap
    {
        void SetClassNameStruct(ImageClassNameStruct classNameStruct);
        int GetCheckSum();
        byte[] GetCheckFreeSizeCommand(int iCommandType);
        byte[] CheckImage(int iRegistNum, string strFileName, int iWidth, int iAlignment, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct);
        byte[] CheckImage(int iRegistNum, string strFileName, int iWidth, int iAlignment, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct, ImageCommandStruct sidewayImageCommandStruct);
        byte[] GetPrintingCommand(int iRegistNum, int iRotateMode);
        byte[] GetSettingCommand(int iRegistNum);
        SidewayPrintImageStruct GetSidewayPrintImageStruct(int iRegistNum, int iRotateMode);
        void SetSetBitmap(int iRegistNum, ImageCommandStruct imageCommandStruct, ImageCommandStruct sidewayImageCommandStruct);
        void SetSetBitmap(int iRegistNum, ImageCommandStruct imageCommandStruct);
        int GetKeyCode(int iRegistNum);
        int GetImageCommandType(int iRegistNum);
        void DeleteBitmap(int iRegistNum);
        void ClearImageData();
        /// <summary>
        /// Takes a direction, an alignment and a maximum width besides the number. The struct it
        /// returns is the argument type of BasePageModeArea.AppendBitmapData.
        /// </summary>
        PageModeImageStruct GetPageModeImageStruct(int iRegistNum, int iDirection, int iAlignment, int iMaxWidth);
        SetBitmapStruct GetSetImageStruct(int iRegistNum);
    }
}
