namespace com.privato.uposcommon
{
	
	
	
	/// <summary>Extended error code.</summary>
	/// <version> 1.03 </version>
	/// <since> 1.11.4253.10500 </since>
	public class ErrorExtendedConst
	{
		/// <summary>
		/// Holds only constants; 1003 and 1004 are the codes passed with IllegalParameterException
		/// and similar errors.
		/// </summary>
		public ErrorExtendedConst()
		{
		}
		
		
		/// <summary>It contains an invalid value.</summary>
		public const int THERMAL_EX_INVALID_VALUE = 1004;
		
		/// <summary>Unsupported method calling.</summary>
		public const int THERMAL_EX_NOTSUPPORTED = 1003;
	}
}
