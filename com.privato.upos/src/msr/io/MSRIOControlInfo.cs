namespace com.privato.upos.msr.io
{
	/// <summary>
	/// Control information of the card reader's input, set on a BaseMSRHookDriver before it opens.
	/// </summary>
	public class MSRIOControlInfo
	{
	}
}
