namespace opos.util
{
	/// <summary> A Win32 error as an exception (the target of the Win32Exception alias of WinCommon.cs). </summary>
	public class Win32Exception : System.ComponentModel.Win32Exception
	{
		/// <summary> Creates the exception of a Win32 error code, with the system's text of it. </summary>
		public Win32Exception(int iErrorCode) : base(iErrorCode)
		{
		}
	}
}
