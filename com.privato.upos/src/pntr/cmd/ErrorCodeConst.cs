namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Error codes the command layer reports (UnifiedPOS ResultCodes).
	/// </summary>
	public class ErrorCodeConst
	{
		public const int E_UPOS_ILLEGAL = 106;
		public const int E_FAILURE = 111;
	}
}
