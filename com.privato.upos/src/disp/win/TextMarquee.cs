namespace com.privato.upos.disp.win
{
	/// <summary>
	/// A marquee of a window: the viewport moves over the window one unit (a column or a row) at
	/// a time.
	/// </summary>
	/// <remarks>
	/// With the window L units long and the viewport V, the first unit of the window is shown at
	/// offset 0. Left and up move the viewport forward, from offset 0 (place) or from -(V - 1),
	/// where the first unit walks in at the far edge (walk), to L - V, where the last unit is at
	/// the far edge. Right and down move it backward, from L - V (place) or L - 1 (walk) to 0. After
	/// the last offset (the end, where the repeat wait follows) the marquee starts over.
	/// </remarks>
	public class TextMarquee : BaseDisplayMarquee
	{
		protected TextDisplayData m_objTextDisplayData;
		protected CapWindowStruct m_objCapWindowStruct;
		protected int m_iMarqueeType;
		protected int m_iMarqueeFormat;
		protected int m_iAttribute = DisplayConst.ATTRIBUTE_NULL;
		protected int m_iOffset;
		protected byte[] m_abyOutputCommand;
		protected DisplayWindowCommand m_objCommand = new DisplayWindowCommand();

		public virtual byte[] GetOutputCommand()
		{
			if (m_abyOutputCommand == null)
			{
				CreateRefreshCommand();
			}
			return m_abyOutputCommand;
		}

		/// <summary>
		/// Moves on by one unit, or back to the first offset after the last.
		/// </summary>
		public virtual void CreateNextOutputData()
		{
			m_iOffset = IsEndFlag() ? GetFirstOffset() : m_iOffset + (IsForward() ? 1 : -1);
			CreateRefreshCommand();
		}

		public virtual void SetMarqueeType(int iMarqueeType)
		{
			m_iMarqueeType = iMarqueeType;
			Restart();
		}

		public virtual void SetMarqueeFormat(int iFormat)
		{
			m_iMarqueeFormat = iFormat;
			Restart();
		}

		/// <summary>
		/// Whether the viewport is at the last offset.
		/// </summary>
		public virtual bool IsEndFlag()
		{
			return m_iOffset == (IsForward() ? GetLength() - GetViewportLength() : 0);
		}

		public virtual TextDisplayData GetTextDisplayData()
		{
			return m_objTextDisplayData;
		}

		public virtual void SetTextDisplayData(TextDisplayData objTextDisplayData)
		{
			m_objTextDisplayData = objTextDisplayData;
			Restart();
		}

		public virtual void SetCapWindowStruct(CapWindowStruct objCapWindowStruct)
		{
			m_objCapWindowStruct = objCapWindowStruct;
			Restart();
		}

		public virtual void SetAttribute(int iAttribute)
		{
			m_iAttribute = iAttribute;
		}

		public virtual int GetAttribute()
		{
			return m_iAttribute;
		}

		/// <summary>
		/// The viewport at the current offset, with the cursor hidden.
		/// </summary>
		public virtual void CreateRefreshCommand()
		{
			if (m_objTextDisplayData == null)
			{
				m_abyOutputCommand = new byte[0];
				return;
			}
			bool bColumns = IsColumnMarquee();
			com.privato.uposcommon.util.ByteArray oCommand = new com.privato.uposcommon.util.ByteArray(
				m_objTextDisplayData.CreateOutputCommand(bColumns ? 0 : m_iOffset, bColumns ? m_iOffset : 0));
			oCommand.Append(m_objCommand.GetCursorCommand(DisplayConst.DISP_CT_NONE));
			m_abyOutputCommand = oCommand.GetBytes();
		}

		/// <summary>
		/// The offset a marquee starts at.
		/// </summary>
		protected virtual int GetFirstOffset()
		{
			bool bWalk = m_iMarqueeFormat != DisplayServiceConst.DISP_MF_PLAIN;
			if (IsForward())
			{
				return bWalk ? 1 - GetViewportLength() : 0;
			}
			return bWalk ? GetLength() - 1 : GetLength() - GetViewportLength();
		}

		protected virtual void Restart()
		{
			if (m_objCapWindowStruct != null)
			{
				m_iOffset = GetFirstOffset();
			}
			m_abyOutputCommand = null;
		}

		protected virtual bool IsColumnMarquee()
		{
			return m_iMarqueeType == DisplayServiceConst.DISP_MT_LEFT_JUSTIFICATION || m_iMarqueeType == DisplayServiceConst.DISP_MT_RIGHT_JUSTIFICATION;
		}

		protected virtual bool IsForward()
		{
			return m_iMarqueeType == DisplayServiceConst.DISP_MT_LEFT_JUSTIFICATION || m_iMarqueeType == DisplayServiceConst.DISP_MT_UP;
		}

		protected virtual int GetLength()
		{
			return IsColumnMarquee() ? m_objCapWindowStruct.GetLogicalColumns() : m_objCapWindowStruct.GetLogicalRows();
		}

		protected virtual int GetViewportLength()
		{
			return IsColumnMarquee() ? m_objCapWindowStruct.GetViewportColumns() : m_objCapWindowStruct.GetViewportRows();
		}
	}
}
