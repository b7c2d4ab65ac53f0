namespace com.privato.upos.pntr.cmd
{
	
	/// <summary> Structure for rotation printing parameter notification<br>
	/// 
	/// </summary>
	/// <version>  1.0.0 2003.04.04</version>
	public class RotateLineFeedInfo
	{
		
		/// <summary> Horizontal device unit<br>
		/// 
		/// </summary>
		private int m_iWidthCursor = 0;
		
		/// <summary> Vertical device unit<br>
		/// 
		/// </summary>
		private int m_iLineFeedDots = 0;

        /// <summary> Capital letter total height of a character (UL50070) </summary>
		private int m_iMaxCharHeightDots = 0; 

        /// <summary> An additional height above a baseline (UL50070) </summary>
        private int m_iAboveBaseLineDots = 21;

        /// <summary> A height added in order to adjust a baseline (UL50070) </summary>
		private int m_iAddedBelowBaseLineDots = 0; 

        /// <summary> Horizontal device unit acquisition<br>
        /// 
        /// </summary>
        /// <returns> WidthCursor Horizontal device unit<br>
        /// </returns>
        public virtual int GetWidthCursor()
		{
			// This is 0 until set and carries no unit conversion.
			return m_iWidthCursor;
		}
		
		/// <summary> Horizontal device unit setting<br>
		/// 
		/// </summary>
		/// <param name="iWidthCursor">WidthCursor Horizontal device unit<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetWidthCursor(int iWidthCursor)
		{
			m_iWidthCursor = iWidthCursor;
		}
		
		/// <summary> Vertical device unit acquisition<br>
		/// 
		/// </summary>
		/// <returns> LineFeedDots Vertical device unit<br>
		/// </returns>
		public virtual int GetLineFeedDots()
		{
			return m_iLineFeedDots;
		}
		
		/// <summary> Vertical device unit setting<br>
		/// 
		/// </summary>
		/// <param name="iLineFeedDots">LineFeedDots Vertical device unit<br>
		/// </param>
        /// <exception cref="System.SystemException">every exception</exception>
		public virtual void  SetLineFeedDots(int iLineFeedDots)
		{
			m_iLineFeedDots = iLineFeedDots;
		}

        /// <summary> Capital letter total height of a character acquisition (UL50070) </summary>
        public virtual int GetMaxCharHeightDots()
        {
            return m_iMaxCharHeightDots;
        }

        /// <summary> Capital letter total height of a character maintenance (UL50070) </summary>
        public virtual void SetMaxCharHeightDots(int iMaxCharHeightDots)
        {
            m_iMaxCharHeightDots = iMaxCharHeightDots;
        }

        /// <summary> A height added in order to adjust a baseline acquisition (UL50070) </summary>
        public virtual int GetAddedBelowBaseLineDots()
        {
            return m_iAddedBelowBaseLineDots;
        }

        /// <summary> A height added in order to adjust a baseline maintenance (UL50070) </summary>
        public virtual void SetAddedBelowBaseLineDots(int iAddedBelowBaseLineDots)
        {
            // Stored as is, with no range check, so negative values pass through unchanged.
            m_iAddedBelowBaseLineDots = iAddedBelowBaseLineDots;
        }

        /// <summary> An additional height above a baseline acquisition (UL50070) </summary>
        public virtual int GetAboveBaseLineDots()
        {
            // This is the only field here with a non-zero default: 21 dots above the baseline
            // until it is set.
            return m_iAboveBaseLineDots;
        }

        /// <summary> An additional height above a baseline maintenance (UL50070) </summary>
        public virtual void SetAboveBaseLineDots(int iAboveBaseLineDots)
        {
            m_iAboveBaseLineDots = iAboveBaseLineDots;
        }
    }
}
