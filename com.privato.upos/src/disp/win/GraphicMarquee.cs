namespace com.privato.upos.disp.win
{
	/// <summary>
	/// The marquee of a graphic window: it moves its viewport in dots over the window's
	/// characters and images (GraphicDisplayData draws them), without a cursor.
	/// </summary>
	public class GraphicMarquee : TextMarquee
	{
		public override void CreateRefreshCommand()
		{
			if (m_objTextDisplayData == null)
			{
				m_abyOutputCommand = new byte[0];
				return;
			}
			bool bColumns = IsColumnMarquee();
			m_abyOutputCommand = m_objTextDisplayData.CreateOutputCommand(bColumns ? 0 : m_iOffset, bColumns ? m_iOffset : 0);
		}
	}
}
