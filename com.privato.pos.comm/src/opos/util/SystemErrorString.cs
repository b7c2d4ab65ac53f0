namespace opos.util
{
	/// <summary> Texts of Win32 error codes (the target of the Win32ErrorNoToString alias of WinCommon.cs). </summary>
	public static class SystemErrorString
	{
		/// <summary> Gets the system's text of a Win32 error code. </summary>
		public static string GetString(int iErrorCode)
		{
			return new Win32Exception(iErrorCode).Message;
		}
	}
}
