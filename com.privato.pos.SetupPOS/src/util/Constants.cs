/*
 * Collects the property keys, port type names, XML resource names, registry locations and other
 * fixed values shared across the setup code.
 */
namespace com.privato.pos.SetupPOS.util {
	class Constants {
		internal const string DEFAULT_LOCALE = "en-US";
		/// <summary>
		/// The single-quoted @ is written literally between the date and time parts.
		/// </summary>
		internal const string FORMAT_TIME    = "yyyy-MM-dd '@' HH:mm:ss";

		internal const string ALIAS                = "LogicalName.Name";
		internal const string SERVICE_OBJECT_TYPE  = "ServiceObject.Type";
		internal const string SERVICE_OBJECT_NAME  = "ServiceObject.Name";
		internal const string PARENT_DEVICE        = "PhysicalPrinterName";
		internal const string PORT_INTERFACE_NAME  = "PortInterfaceName";
		internal const string PORTNAME             = "PortName";
		internal const string PORT_NAME_TYPE       = "PortNameType";
		internal const string SERIAL               = "Serial";
		internal const string PARALLEL             = "Parallel";
		internal const string USB                  = "USB";
		internal const string ETHERNET			   = "Ethernet";
		internal const string WIRELESS			   = "Wireless";
		internal const string KEYBOARD			   = "Keyboard";

		internal const int    DYNAMIC_INVALID_VALUE = -1;

		/// XML file names.
		internal const string FOLDER_SETUPXML      = "SetupXML.SetupXML.";
		/// <summary>
		/// Built by concatenation, which gives "SetupXML.SetupXML.ChangeLDNDialog.xml".
		/// </summary>
		internal const string CHANGE_LDN_FILE      = FOLDER_SETUPXML + "ChangeLDNDialog.xml";

		/// Registry.
		internal const string REGISTRY_SUBKEY      = "SOFTWARE\\POSfor.NET\\ControlAssemblies";
		internal const string REGISTRY_SUBKEY_WOW6432NODE = "SOFTWARE\\Wow6432Node\\POSfor.NET\\ControlAssemblies";
		internal const string REGISTRY_VALUE       = "Thermal1SOs";
		/// <summary>
		/// In the escaped literal this is a backslash followed by trace; the dialog adds it to the
		/// end of the registry value when tracing is turned on and removes it when tracing is
		/// turned off.
		/// </summary>
		internal const string TRACE_FOOTER         = "\\trace";

		/// Epuras.
		internal const string EPURAS_EPURASSUPPORT   = "RP1EPurasSupport";
		internal const string EPURAS_LOGICALPORTINTERFACENAME = "LogicalPortInterfaceName";
		internal const string EPURAS_LOGICALPORTNAME          = "LogicalPortName";
		internal const string EPURAS_TRUE                     = "TRUE";
		internal const int    EPURAS_PORT_SERIAL             = 0;

		//Version
		internal const string CORE_VERSION = "CoreVersion";
	}
}
