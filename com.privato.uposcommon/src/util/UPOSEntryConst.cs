using System;

namespace com.privato.uposcommon.util
{
	
	
	
	/// <summary>Constants used in  EntryInterface class.</summary>
	/// <since>1.11.4253.10500</since>
	public class UPOSEntryConst
	{
		
		/// <summary>
		/// Holds only constants, so instances carry no state; the codes are plain ints and the two
		/// strings are fixed texts, not resource keys.
		/// </summary>
		public UPOSEntryConst()
		{
		}
		
		
		/// <summary>Parameter exception occurred.</summary>
		public const int ENTRY_ERROR_PARAM = 1;
		
		/// <summary>Setting file loading error occurred.</summary>
		public const int ENTRY_ERROR_LOAD_CONFIG = 2;
		
		/// <summary>Loaded data error occurred.</summary>
		public const int ENTRY_ERROR_NOT_LOAD = 3;
		
		/// <summary>The class object has not been registered in this ShuffleClass.</summary>
		public const int ENTRY_ERROR_NOT_ENTRY = 4;
		
		/// <summary>Any object matching the key could not be found.</summary>
		public const int ENTRY_ERROR_NOTFOUND = 5;
		
		/// <summary>It is already registered object.</summary>
		public const int ENTRY_ERROR_REGISTEREDENTRY = 6;
		
		/// <summary>The setting file does not exist.</summary>
		public const System.String ENTRY_ERROR_STR_NOFILE = "No exist config file.";
		
		/// <summary>The key for getting setting file
		/// path from the application configuration file.</summary>
		public const System.String ENTRY_REGISTRY_CONFIG_KEY = "ConfigurationPath";
	}
}
