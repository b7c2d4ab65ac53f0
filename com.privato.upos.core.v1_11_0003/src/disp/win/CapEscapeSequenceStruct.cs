/*
 * Records which escape-sequence features a display offers: three styling flags, a bitmap flag and
 * two integer rates. Each value is read and written through its own accessor, with no validation.
 */
namespace com.privato.upos.disp.win
{
	public class CapEscapeSequenceStruct : com.privato.uposcommon.util.CommonStruct
	{
		
		public virtual bool GetESCBold()
		{
			return this.m_bESCBold;
		}
		public virtual void  SetESCBold(bool bESCBold)
		{
			this.m_bESCBold = bESCBold;
		}
		public virtual bool GetESCReverse()
		{
			return this.m_bESCReverse;
		}
		public virtual void  SetESCReverse(bool bESCReverse)
		{
			this.m_bESCReverse = bESCReverse;
		}
		public virtual bool GetESCBlink()
		{
			return this.m_bESCBlink;
		}
		public virtual void  SetESCBlink(bool bESCBlink)
		{
			this.m_bESCBlink = bESCBlink;
		}
		/// <summary>
		/// The rate is returned exactly as stored. It is zero until the setter runs, and no range
		/// is enforced on it.
		/// </summary>
		public virtual int GetESCHorizontalRate()
		{
			return this.m_iESCHorizontalRate;
		}
		public virtual void  SetESCHorizontalRate(int iESCHorizontalRate)
		{
			this.m_iESCHorizontalRate = iESCHorizontalRate;
		}
		public virtual int GetESCVerticalRate()
		{
			return this.m_iESCVerticalRate;
		}
		public virtual void  SetESCVerticalRate(int iESCVerticalRate)
		{
			this.m_iESCVerticalRate = iESCVerticalRate;
		}
		public virtual bool GetESCBitmap()
		{
			return this.m_bESCBitmap;
		}
		public virtual void  SetESCBitmap(bool bESCBitmap)
		{
			this.m_bESCBitmap = bESCBitmap;
		}
		/// <summary>
		/// These fields are declared after the accessors, but like any C# field they are
		/// initialised before the constructor body runs. The flags start false and the rates start
		/// at zero.
		/// </summary>
		private bool m_bESCBold;
		private bool m_bESCReverse;
		private bool m_bESCBlink;
		private int m_iESCHorizontalRate;
		private int m_iESCVerticalRate;
		private bool m_bESCBitmap;

		public CapEscapeSequenceStruct()
		{
			;
		}
	}
}
