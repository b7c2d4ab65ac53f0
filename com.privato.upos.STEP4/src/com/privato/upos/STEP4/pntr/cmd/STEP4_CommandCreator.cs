using com.privato.uposcommon.util;
using com.privato.upos.pntr.cmd;

namespace com.privato.upos.STEP4.pntr.cmd
{
	/// <summary>
	/// Command builder for this model's cut commands.
	/// </summary>
	public class STEP4_CommandCreator : com.privato.upos.pntr.cmd.UnicodeCommandCreator
	{
		//	<summary>Command for cutter operation (also for paper cut)</summary>
		//	<param name="iPercentage">Cut amount (%)</param>
		//	<returns>Command for cutter operation</returns>
		public override byte[] GetCommandCutter(int iPercentage)
		{
			var byRet = base.GetCommandCutter(iPercentage);
			var ret = new ByteArray(byRet);
			// Three zero bytes go before and after the base cut command, so the result is six
			// bytes longer than the base output.
			ret.Insert(0, new byte[3]);
			ret.Append(new byte[3]);
			byRet = ret.GetBytes();
			return byRet;
		}
	}
	
}
