namespace com.privato.upos.disp.win
{
	/// <summary>
	/// The teletype of a graphic window: each character redraws the window (GraphicDisplayData
	/// draws its characters and images), so images stay as the text comes in.
	/// </summary>
	public class GraphicTeletype : TextTeletype
	{
		public override void CreateNextOutputData()
		{
			base.CreateNextOutputData();
			if (m_objNextDisplayData != null)
			{
				m_abyOutputCommand = m_objNextDisplayData.CreateOutputCommand(0, 0);
			}
		}
	}
}
