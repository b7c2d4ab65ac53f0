using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.image
{
    //
    // Description: One bitmap registered by SetBitmap: its command structs (normal and sideways),
    // the command that stores it in the printer, the command that prints it, its sideways print
    // struct and the reduced image (rows of bits) that page mode commands are made from.
    //

    public class SetBitmapStruct : CommonStruct
    {
        public virtual ImageCommandStruct GetImageCommandStruct() { return m_objImageCommandStruct; }
        public virtual void SetImageCommandStruct(ImageCommandStruct objStruct) { m_objImageCommandStruct = objStruct; }
        public virtual ImageCommandStruct GetSidewayImageCommandStruct() { return m_objSidewayImageCommandStruct; }
        public virtual void SetSidewayImageCommandStruct(ImageCommandStruct objStruct) { m_objSidewayImageCommandStruct = objStruct; }
        /// <summary>Command that stores the image in the printer (empty when it is not stored there).</summary>
        public virtual byte[] GetSettingCommand() { return m_abySettingCommand; }
        public virtual void SetSettingCommand(byte[] abyCommand) { m_abySettingCommand = (abyCommand == null) ? new byte[0] : abyCommand; }
        public virtual byte[] GetPrintingCommand() { return m_abyPrintingCommand; }
        public virtual void SetPrintingCommand(byte[] abyCommand) { m_abyPrintingCommand = (abyCommand == null) ? new byte[0] : abyCommand; }
        public virtual SidewayPrintImageStruct GetSidewayPrintImageStruct() { return m_objSidewayPrintImageStruct; }
        public virtual void SetSidewayPrintImageStruct(SidewayPrintImageStruct objStruct) { m_objSidewayPrintImageStruct = objStruct; }
        public virtual byte[][] GetPrimaryColorData() { return m_abyPrimaryColorData; }
        public virtual void SetPrimaryColorData(byte[][] abyData) { m_abyPrimaryColorData = abyData; }
        public virtual byte[][] GetCustomColorData() { return m_abyCustomColorData; }
        public virtual void SetCustomColorData(byte[][] abyData) { m_abyCustomColorData = abyData; }
        public virtual int GetAlignment() { return m_iAlignment; }
        public virtual void SetAlignment(int iAlignment) { m_iAlignment = iAlignment; }

        private ImageCommandStruct      m_objImageCommandStruct         = null;
        private ImageCommandStruct      m_objSidewayImageCommandStruct  = null;
        private byte[]                  m_abySettingCommand             = new byte[0];
        private byte[]                  m_abyPrintingCommand            = new byte[0];
        private SidewayPrintImageStruct m_objSidewayPrintImageStruct    = null;
        private byte[][]                m_abyPrimaryColorData           = null;
        private byte[][]                m_abyCustomColorData            = null;
        private int                     m_iAlignment                    = ImageConst.IMG_ALIGNMENT_LEFT;
    }
}
