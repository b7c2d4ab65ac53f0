using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.image
{
    //
    // Description: It is a class defining the constant of the character being related to the image.
    //

    public class ImageCommandStruct : CommonStruct
    {
        public virtual int GetCommandType()
        {
            return m_iCommandType;
        }

        public virtual void SetCommandType(int iCommandType)
        {
            m_iCommandType = iCommandType;
        }

        public virtual int GetFunctionType()
        {
            return m_iFunctionType;
        }

        public virtual void SetFunctionType(int iFunctionType)
        {
            m_iFunctionType = iFunctionType;
        }

        public virtual int GetWidthScale()
        {
            return this.m_iWidthScale;
        }

        public virtual void SetWidthScale(int iWidthScale)
        {
            this.m_iWidthScale = iWidthScale;
        }

        public virtual int GetHeightScale()
        {
            return this.m_iHeightScale;
        }

        public virtual void SetHeightScale(int iHeightScale)
        {
            this.m_iHeightScale = iHeightScale;
        }

        public virtual int GetImageWidth()
        {
            return this.m_iImageWidth;
        }

        public virtual void SetImageWidth(int iImageWidth)
        {
            this.m_iImageWidth = iImageWidth;
        }

        public virtual int GetImageHeight()
        {
            return this.m_iImageHeight;
        }

        public virtual void SetImageHeight(int iImageHeight)
        {
            this.m_iImageHeight = iImageHeight;
        }

        public virtual int GetMaxCommandHeight()
        {
            return m_iMaxCommandHeight;
        }

        public virtual void SetMaxCommandHeight(int iMaxCommandHeight)
        {
            m_iMaxCommandHeight = iMaxCommandHeight;
        }

        public virtual int GetLineFeedDots()
        {
            return this.m_iLineFeedDots;
        }

        public virtual void SetLineFeedDots(int iLineFeedDots)
        {
            this.m_iLineFeedDots = iLineFeedDots;
        }

        public virtual int GetKeyCode()
        {
            return m_iKeyCode;
        }
        
        public virtual void SetKeyCode(int iKeyCode)
        {
            m_iKeyCode = iKeyCode;
        }

        public virtual bool GetNormal()
        {
            return m_bNormalPrint;
        }

        public virtual void SetNormal(bool bNormalPrint)
        {
            m_bNormalPrint = bNormalPrint;
        }

        public virtual bool GetPageMode()
        {
            return m_bPageModePrint;
        }

        public virtual void SetPageMode(bool bPageModePrint)
        {
            m_bPageModePrint = bPageModePrint;
        }

        /// <summary>
        /// These fields are set only through the virtual Get/Set pairs above. Derived classes can
        /// override those pairs to change how the values are stored.
        /// </summary>
        private int		m_iCommandType;					// Printer command that the character uses.
        private int		m_iFunctionType;					// Image function which the character belongs to.
        /// <summary>
        /// The scales and image sizes start at 1, not 0, so a newly built struct never yields a
        /// zero width or height before the setters are called.
        /// </summary>
        private int		m_iWidthScale			= 1;        // Horizontal expanding scale.
        private int		m_iHeightScale		    = 1;        // Vertical expanding scale.
        private int		m_iImageWidth			= 1;        // The width of the image.
        private int		m_iImageHeight		    = 1;        // The height of the image.
        /// <summary>
        /// A value of 0 means no maximum height has been set for splitting the image into command
        /// parts.
        /// </summary>
        private int		m_iMaxCommandHeight		= 0;        // The maximum height when making a command part of Image.
        /// <summary>
        /// The default line pitch is 8 dots. It is used when no pitch is set explicitly.
        /// </summary>
        private int		m_iLineFeedDots		    = 8;        // Value in dot of linear pitch
        private int		m_iKeyCode				= 0;	    // The key code with which the character is associated.
        /// <summary>
        /// Both mode flags start false, so a character is usable in neither normal nor page mode
        /// until it is enabled.
        /// </summary>
        private bool m_bNormalPrint		= false;    // Character code usable in normal mode.
        private bool m_bPageModePrint		= false;	// Character code usable in page mode.

    } // end of ImageCommandStruct class

} // end of com.privato.upos.pntr.image namespace
