/*
 * Pads the inherited cutter command with three zero bytes on each side, so a base command of n
 * bytes for the given percentage comes back as n + 6 bytes, built through ByteArray.
 */
using com.privato.upos.pntr.cmd;
using com.privato.uposcommon.util;

namespace com.privato.upos.STEP4.pntr.cmd
{
	public class T88IV_CommandCreator : CommonCommandCreator
	{
		/// <summary>
		/// カッターコマンド取得
		/// </summary>
		/// <param name="iPercentage">カット割合</param>
		/// <returns>カッターコマンド</returns>
		public override byte[] GetCommandCutter(int iPercentage)
		{
			byte[] abyCutCommand = base.GetCommandCutter(iPercentage);
			ByteArray objByteArray = new ByteArray(abyCutCommand);
			objByteArray.Insert(0, new byte[] { 0x00, 0x00, 0x00 });
			objByteArray.Append(new byte[] { 0x00, 0x00, 0x00 });
			abyCutCommand = objByteArray.GetBytes();
			return abyCutCommand;
		}
	}
}
