using com.privato.uposcommon.util;
namespace com.privato.upos.disp.win
{
    /// <summary>
    /// Plain holder for a display window's viewport and logical area geometry, its character
    /// attributes and its window number, with no validation in any setter.
    /// </summary>
    public class CapWindowStruct : CommonStruct
    {	// Beginning row on View port.
        /// <summary>
        /// The viewport start, size and logical sizes are stored as given; no range or consistency
        /// check is made between them.
        /// </summary>
        private int m_iStartRow;
        // Beginning column on View port.
        private int m_iStartColumn;
        // Number of rows of View port.
        private int m_iViewportRows;
        // Number of columns of View port.
        private int m_iViewportColumns;
        // Number of rows of logical view port region.
        private int m_iLogicalRows;
        // Number of columns of logical view port region.
        private int m_iLogicalColumns;
        // Whether blink to Character or not.
        private int m_iCapBlinkAttribute;
        // Whether reverse to Character or not.
        private int m_iCapReverseAttribute;
        // Physical window number.
        private int m_iWindowNumber;
        // Whether transparent to Character or not.
        private bool m_bTransparent;
        /// <summary> Gets the beginning row</summary>
        public virtual int GetStartRow()
        {
            return m_iStartRow;
        }

        /// <summary> Sets the beginning row</summary>
        public virtual void SetStartRow(int iStartRow)
        {
            m_iStartRow = iStartRow;
        }

        /// <summary> Gets the beginning column</summary>
        public virtual int GetStartColumn()
        {
            return m_iStartColumn;
        }

        /// <summary> Sets the beginning column</summary>
        public virtual void SetStartColumn(int iStartColumn)
        {
            m_iStartColumn = iStartColumn;
        }

        /// <summary> Gets the number of view port rows</summary>
        public virtual int GetViewportRows()
        {
            return m_iViewportRows;
        }

        /// <summary> Sets the number of view port rows</summary>
        public virtual void SetViewportRows(int iViewportRows)
        {
            m_iViewportRows = iViewportRows;
        }

        /// <summary> Gets the number of view port columns</summary>
        public virtual int GetViewportColumns()
        {
            return m_iViewportColumns;
        }

        /// <summary> Sets the number of view port columns</summary>
        public virtual void SetViewportColumns(int iViewportColumns)
        {
            m_iViewportColumns = iViewportColumns;
        }

        /// <summary> Gets the number of logical rows</summary>
        public virtual int GetLogicalRows()
        {
            return m_iLogicalRows;
        }

        /// <summary> Sets the number of logical rows</summary>
        public virtual void SetLogicalRows(int iLogicalRows)
        {
            m_iLogicalRows = iLogicalRows;
        }

        /// <summary> Gets the number of logical columns</summary>
        public virtual int GetLogicalColumns()
        {
            return m_iLogicalColumns;
        }

        /// <summary> Sets the number of logical columns</summary>
        public virtual void SetLogicalColumns(int iLogicalColumns)
        {
            m_iLogicalColumns = iLogicalColumns;
        }

        /// <summary> Gets the blink attribute</summary>
        public virtual int GetCapBlinkAttribute()
        {
            return m_iCapBlinkAttribute;
        }

        /// <summary> Sets the blink attribute</summary>
        public virtual void SetCapBlinkAttribute(int iCapBlinkAttribute)
        {
            m_iCapBlinkAttribute = iCapBlinkAttribute;
        }

        /// <summary> Gets the reverse attribute</summary>
        public virtual int GetCapReverseAttribute()
        {
            return m_iCapReverseAttribute;
        }

        /// <summary> Sets the reverse attribute</summary>
        public virtual void SetCapReverseAttribute(int iCapReverseAttribute)
        {
            m_iCapReverseAttribute = iCapReverseAttribute;
        }

        /// <summary> Gets the window number</summary>
        public virtual int GetWindowNumber()
        {
            return m_iWindowNumber;
        }

        /// <summary> Sets the window number</summary>
        public virtual void SetWindowNumber(int iWindowNumber)
        {
            m_iWindowNumber = iWindowNumber;
        }

        /// <summary> Gets the transparent flag</summary>
        public virtual bool GetTransparent()
        {
            return m_bTransparent;
        }

        /// <summary> Sets the transparent flag</summary>
        public virtual void SetTransparent(bool bTransparent)
        {
            m_bTransparent = bTransparent;
        }
    }
}
