using com.privato.upos.pntr.image;

namespace com.privato.upos.disp.image
{
	/// <summary>
	/// The image commands of the display: the column image (command type 1) is the bare column
	/// data (RawColumnImage) that the display's image commands carry; the other types are the
	/// printer's.
	/// </summary>
	public class DisplayImageCommandFactory : ImageCommandFactory
	{
		public override BaseImageCommand10 Create(int iCommandType)
		{
			if (iCommandType == ImageConst.IMG_CMD_CLM)
			{
				return new RawColumnImage();
			}
			return base.Create(iCommandType);
		}
	}
}
