namespace setuppos.constants
{
	/// <summary>
	/// Build constants; the protected constructor stops direct creation while still allowing
	/// subclasses.
	/// </summary>
	public abstract class SetupPOSConst
	{
		public const string ASSEMBLY_VERSION = "1.11";
		public const string ASSEMBLY_TITLE_VERSION = "1.0.0";

		public const string RELEASE_COPYRIGHT_YEAR = "2011";

		#region Protected Constructor
		protected SetupPOSConst()
		{
		}
		#endregion
	}
}
