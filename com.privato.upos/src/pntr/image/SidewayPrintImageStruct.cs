using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.image
{
    //
    // Description: The printing command of an image and its size in dots, as it is laid into
    // rotated (sideways) print data.
    //

    public class SidewayPrintImageStruct : CommonStruct
    {
        public virtual int GetCommandType()
        {
            return m_iCommandType;
        }

        public virtual void SetCommandType(int iCommandType)
        {
            m_iCommandType = iCommandType;
        }

        public virtual int GetDotWidth()
        {
            return m_iDotWidth;
        }

        public virtual void SetDotWidth(int iDotWidth)
        {
            m_iDotWidth = iDotWidth;
        }

        public virtual int GetDotHeight()
        {
            return m_iDotHeight;
        }

        public virtual void SetDotHeight(int iDotHeight)
        {
            m_iDotHeight = iDotHeight;
        }

        public virtual int GetLineFeedDots()
        {
            return m_iLineFeedDots;
        }

        public virtual void SetLineFeedDots(int iLineFeedDots)
        {
            m_iLineFeedDots = iLineFeedDots;
        }

        public virtual byte[] GetPrintingCommand()
        {
            return m_abyPrintingCommand;
        }

        public virtual void SetPrintingCommand(byte[] abyPrintingCommand)
        {
            m_abyPrintingCommand = (abyPrintingCommand == null) ? new byte[0] : abyPrintingCommand;
        }

        private int     m_iCommandType;                             // Image command type (ImageConst.IMG_CMD_*).
        private int     m_iDotWidth;                                // Width of the printed image in dots.
        private int     m_iDotHeight;                               // Height of the printed image in dots.
        private int     m_iLineFeedDots;                            // Feed after the image in dots.
        private byte[]  m_abyPrintingCommand    = new byte[0];      // The command that prints the image.
    }
}
