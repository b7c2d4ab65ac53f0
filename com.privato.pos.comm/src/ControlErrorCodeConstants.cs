using System;

namespace com.privato.pos.comm
{
	/// <summary> Error codes that the device controls give to IllegalParameterException. </summary>
	public class ControlErrorCodeConstants
	{
		/// <summary>An undefined parameter value was given (UPOS extended code 1004).</summary>
		public const int ILLEGAL_PARAMETER = 1004;
	}
}
