namespace com.privato.upos.check.image
{
	/// <summary> How an image is trimmed to the document: the scanner reads more than the check,
	/// and what lies beside the check is darker than the paper.
	/// </summary>
	public class TrimConfigStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary> Sides (bits of the trim side)</summary>
		public const int SIDE_TOP = 1;
		public const int SIDE_LEFT = 2;
		public const int SIDE_BOTTOM = 4;
		public const int SIDE_RIGHT = 8;

		/// <summary> Dots brighter than this (0 to 255) are paper</summary>
		private int m_iThreshold = 128;
		/// <summary> Sides that are trimmed</summary>
		private int m_iTrimSide;
		/// <summary> Most dots trimmed on the left and at the bottom (0: no limit)</summary>
		private int m_iMaxLeft;
		private int m_iMaxBottom;
		/// <summary> Dots left beside the paper on a trimmed left or right side</summary>
		private int m_iHMargin;
		/// <summary> Dots taken off every side first</summary>
		private int m_iFrameSize;
		/// <summary> 0 simple (SimpleTrimImage), 1 intersection (IntersectionTrimImage)</summary>
		private int m_iTrimType;

		public virtual int GetThreshold()
		{
			return m_iThreshold;
		}

		public virtual void SetThreshold(int iThreshold)
		{
			m_iThreshold = iThreshold;
		}

		public virtual int GetTrimSide()
		{
			return m_iTrimSide;
		}

		public virtual void SetTrimSide(int iTrimSide)
		{
			m_iTrimSide = iTrimSide;
		}

		public virtual int GetMaxLeft()
		{
			return m_iMaxLeft;
		}

		public virtual void SetMaxLeft(int iMaxLeft)
		{
			m_iMaxLeft = iMaxLeft;
		}

		public virtual int GetMaxBottom()
		{
			return m_iMaxBottom;
		}

		public virtual void SetMaxBottom(int iMaxBottom)
		{
			m_iMaxBottom = iMaxBottom;
		}

		public virtual int GetHMargin()
		{
			return m_iHMargin;
		}

		public virtual void SetHMargin(int iHMargin)
		{
			m_iHMargin = iHMargin;
		}

		public virtual int GetFrameSize()
		{
			return m_iFrameSize;
		}

		public virtual void SetFrameSize(int iFrameSize)
		{
			m_iFrameSize = iFrameSize;
		}

		public virtual int GetTrimType()
		{
			return m_iTrimType;
		}

		public virtual void SetTrimType(int iTrimType)
		{
			m_iTrimType = iTrimType;
		}
	}
}
