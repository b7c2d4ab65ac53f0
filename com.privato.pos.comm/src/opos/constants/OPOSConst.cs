using System;
namespace opos.constants
{
	/// <summary>A class that holds common constants shared by more than one OPOS device category,
	/// this class is an abstract class intended that it can not be instantiated by root.</summary>
	/// <since> 1.10</since>
	public abstract class OPOSConst
	{
		/// <summary>Represent the major version.</summary>
		public const int MAJOR_VERSION = 1;
		/// <summary>Represent the minor version.</summary>
		public const int MINOR_VERSION = 11;
		/// <summary>Represent the micro version.</summary>
		public const int MICRO_VERSION = 1;
		/// <summary>Represent the version.</summary>
		public const System.String VERSION = "1.11";
		/// <summary>Represent the release copyright's year digits.</summary>
		public const System.String RELEASE_COPYRIGHT_YEAR = "2011";
		
		/// <summary>POS for .NET registry subkey name.</summary>
		public const System.String REGISTRY_SUBKEY_POS_FOR_DOT_NET = "SOFTWARE\\POSfor.NET";
		/// <summary>POS for .NET registry sub-key name running on 64 bit OS.</summary>
		public const System.String REGISTRY_SUBKEY_WOW6432NODE_POS_FOR_DOT_NET = "SOFTWARE\\Wow6432Node\\POSfor.NET";
		
		/// <summary>Constructs a POS for .NET object.</summary>
		protected OPOSConst()
		{
			
		}
	}
}
