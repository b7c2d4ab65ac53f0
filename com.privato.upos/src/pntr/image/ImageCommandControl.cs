namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// The image commands each station can print with, in the order they are to be tried, and
    /// which one to use next: for SetBitmap every command of the list (non-volatile, download,
    /// memory, as the list orders them), for printing only those that are not downloads. Also
    /// keeps the bitmap number held in the download memory.
    /// </summary>
    public class ImageCommandControl
    {
        protected const int STATION_COUNT = 5;

        protected ImageCommandStruct[][] m_aaobjImageCommandInfo = new ImageCommandStruct[STATION_COUNT][];
        protected int m_iStationIndex = 0;
        protected bool m_bSetBitmap = false;
        /// <summary>Index in the list of the command NextImageCommandStruct looks at next.</summary>
        protected int m_iNextIndex = 0;
        protected int m_iDownloadBitmapNo = -1;
        protected int m_iDownloadMemorySize = 0;

        /// <summary>Station the next calls are about; the search starts again.</summary>
        public virtual void SetStationIndex(int iStationIndex)
        {
            m_iStationIndex = iStationIndex;
            m_iNextIndex = 0;
        }

        public virtual void SetSetBitmap(bool bSetBitmap)
        {
            m_bSetBitmap = bSetBitmap;
            m_iNextIndex = 0;
        }

        public virtual void SetLetterQuality(bool bLetterQuality)
        {
        }

        /// <summary>Commands of the station (set SetStationIndex first); null forgets them.</summary>
        public virtual void SetImageCommandInfo(ImageCommandStruct[] aobjImageCommandInfo)
        {
            if (m_iStationIndex >= 0 && m_iStationIndex < STATION_COUNT)
            {
                m_aaobjImageCommandInfo[m_iStationIndex] = aobjImageCommandInfo;
            }
            m_iNextIndex = 0;
        }

        /// <summary>
        /// A copy of the next command of the station that fits the kind of output, with the key
        /// code (unless it is -1); null when none is left.
        /// </summary>
        public virtual ImageCommandStruct NextImageCommandStruct(int iRotateMode, int iKeyCode)
        {
            if (m_iStationIndex < 0 || m_iStationIndex >= STATION_COUNT || m_aaobjImageCommandInfo[m_iStationIndex] == null)
            {
                return null;
            }
            ImageCommandStruct[] aobjInfo = m_aaobjImageCommandInfo[m_iStationIndex];
            while (m_iNextIndex < aobjInfo.Length)
            {
                ImageCommandStruct objInfo = aobjInfo[m_iNextIndex++];
                if (objInfo == null)
                {
                    continue;
                }
                if (!m_bSetBitmap && (objInfo.GetCommandType() & ImageConst.IMG_CMD_DL) != 0)
                {
                    continue;
                }
                ImageCommandStruct objResult = (ImageCommandStruct)objInfo.Clone();
                if (iKeyCode != -1)
                {
                    objResult.SetKeyCode(iKeyCode);
                }
                return objResult;
            }
            return null;
        }

        /// <summary>Bitmap number held in the download memory, -1 for none.</summary>
        public virtual int GetDownloadBitmapNo()
        {
            return m_iDownloadBitmapNo;
        }

        public virtual void SetDownloadBitmapNo(int iBitmapNo)
        {
            m_iDownloadBitmapNo = iBitmapNo;
        }

        /// <summary>Bytes of the download memory; 0, no printer's size being known, so a
        /// bitmap is stored by another command of the list.</summary>
        public virtual int GetDownloadMemorySize()
        {
            return m_iDownloadMemorySize;
        }
    }
}
