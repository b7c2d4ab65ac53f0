/*
 * Lookup keys and English default texts for the user-interface strings, with a loader that fills
 * them from an embedded locale resource. A single shared instance is handed out through Instance,
 * and each read of Instance raises a reference count that Release lowers. When the count reaches
 * zero, Release tears the object down. Refresh reads the preferred locale from SetupPOSProps,
 * picks the best match from the names that LocaleList finds in the resource assembly, and loads
 * that entry into m_objProperties. Both Refresh and LocaleList borrow a SetupPOSProps reference
 * and an AssemblyHelper, and give both back in their finally blocks.
 */
using System;
using System.Text;
using System.Collections;
using System.Resources;
using System.Reflection;

using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.prop
{
	/// <summary>
	/// Wrapper Class for localized strings
	/// </summary>

	internal class Localize : PropertyHandler
	{
		/// <summary>
		/// Locale entries are named header + locale + footer, for example
		/// "SetupRES.Locales.WePOS_de-DE.localize". Refresh uses these two constants to build the
		/// entry name, and LocaleList uses them to filter entry names and to cut the locale out, so
		/// changing either one affects both places.
		/// </summary>
		private const string	LOCALE_FILE_HEADER = "SetupRES.Locales.WePOS_";
		private const string	LOCALE_FILE_FOOTER = ".localize";

		// Menubar
		internal const string TITLE = "title";
		/// <summary>
		/// Every constant from here on is a lookup key into the loaded locale entries and must
		/// match the entry names in the locale files exactly. A key's English fallback text, where
		/// it has one, sits in the table the constructor builds. Several keys (OK, Cancel, the
		/// device category names) use their own value as that fallback text.
		/// </summary>
		internal const string FILE_MENU = "FileMenu";
		internal const string EDIT_MENUITEM = "EditMenu";
		internal const string VIEW_MENUITEM = "ViewMenu";
		internal const string TOOLS_MENUITEM = "ToolsMenu";
		internal const string HELP_MENUITEM = "HelpMenu";
		internal const string SAVE_MENUITEM = "SaveMenuItem";
		internal const string RESTORE_MENUITEM = "RestoreMenuItem";
		internal const string IMPORT_MENUITEM = "ImportMenuItem";
		internal const string EXPORT_MENUITEM = "ExportMenuItem";
		internal const string EXIT_MENUITEM = "ExitMenuItem";
		internal const string COPY_MENUITEM = "CopyMenuItem";
		internal const string PASTE_MENUITEM = "PasteMenuItem";
		internal const string DELETE_MENUITEM = "DeleteMenuItem";
		internal const string ADD_MENUITEM = "AddMenuItem";
		internal const string MODIFY_MENUITEM = "ModifyMenuItem";
		internal const string TOOLBAR_MENUITEM = "ToolbarMenuItem";
		internal const string STATUSBAR_MENUITEM = "StatusBarMenuItem";
		internal const string SORT_LDN = "SortByLDN";
		internal const string SORT_MIVOLIX = "SortByMIVOLIX";
		internal const string SORT_CONN = "SortByConnection";
		internal const string EXPAND_MENUITEM = "ExpandTreeMenuItem";
		internal const string SERVICE_SETTINGS_MENUITEM = "ServiceSettingsMenuItem";
		internal const string PREFERENCES_MENUITEM = "PreferencesMenuItem";
		internal const string ABOUT_MENUITEM = "AboutMenuItem";

		// Menubar Status Bar
		internal const string FILE_STATUSBAR = "FileMenuStatusBar";
		internal const string EDIT_STATUSBAR = "EditMenuStatusBar";
		internal const string VIEW_STATUSBAR = "ViewMenuStatusBar";
		internal const string TOOLS_STATUSBAR = "ToolsMenuStatusBar";
		internal const string HELP_STATUSBAR = "HelpMenuStatusBar";
		internal const string SAVE_STATUSBAR = "SaveStatusBar";
		internal const string RESTORE_STATUSBAR = "RestoreStatusBar";
		internal const string IMPORT_STATUSBAR = "ImportStatusBar";
		internal const string EXPORT_STATUSBAR = "ExportStatusBar";
		internal const string EXIT_STATUSBAR = "ExitStatusBar";
		internal const string COPY_STATUSBAR = "CopyStatusBar";
		internal const string PASTE_STATUSBAR = "PasteStatusBar";
		internal const string DELETE_STATUSBAR = "DeleteStatusBar";
		internal const string ADD_STATUSBAR = "AddStatusBar";
		internal const string MODIFY_STATUSBAR = "ModifyStatusBar";
		internal const string TOOLBAR_STATUSBAR = "ToolbarStatusBar";
		internal const string STATUSBAR_STATUSBAR = "StatusBarStatusBar";
		internal const string SORT_LDN_STATUSBAR = "SortByLDNStatusBar";
		internal const string SORT_MIVOLIX_STATUSBAR = "SortByMIVOLIXStatusBar";
		internal const string SORT_CONN_STATUSBAR = "SortByConnectionStatusBar";
		internal const string EXPAND_STATUSBAR = "ExpandTreeStatusBar";
		internal const string SERVICE_SETTINGS_STATUSBAR = "ServiceSettingsStatusBar";
		internal const string PREFERENCES_STATUSBAR = "PreferencesStatusBar";
		internal const string ABOUT_STATUSBAR = "AboutStatusBar";

		// ToolBar Item
		internal const string SAVE_TOOLITEM = "SaveToolItem";
		internal const string COPY_TOOLITEM = "CopyToolItem";
		internal const string PASTE_TOOLITEM = "PasteToolItem";
		internal const string DELETE_TOOLITEM = "DeleteToolItem";
		internal const string ADD_TOOLITEM = "AddToolItem";
		internal const string MODIFY_TOOLITEM = "ModifyToolItem";
		internal const string VIEW_TOOLITEM = "ViewToolItem";
		internal const string SERVICE_SETTINGS_TOOLITEM = "ServiceSettingsToolItem";
		internal const string PREFERENCES_TOOLITEM = "PreferencesToolItem";

		// ToolBar ToolTip
		internal const string SAVE_TOOLTIP = "SaveToolTip";
		internal const string COPY_TOOLTIP = "CopyToolTip";
		internal const string PASTE_TOOLTIP = "PasteToolTip";
		internal const string DELETE_TOOLTIP = "DeleteToolTip";
		internal const string ADD_TOOLTIP = "AddToolTip";
		internal const string MODIFY_TOOLTIP = "ModifyToolTip";
		internal const string SORT_TOOLTIP = "SortToolTip";
		internal const string SERVICE_SETTINGS_TOOLTIP = "ServiceSettingsToolTip";
		internal const string PREFERENCES_TOOLTIP = "PreferencesToolTip";

		// RightClick PopUp Menu
		internal const string RIGHT_CLICK_COPY = "CopyRightMenuItem";
		internal const string RIGHT_CLICK_PASTE = "PasteRightMenuItem";
		internal const string RIGHT_CLICK_DELETE = "DeleteRightMenuItem";
		internal const string RIGHT_CLICK_ADD = "AddRightMenuItem";
		internal const string RIGHT_CLICK_MODIFY = "ModifyRightMenuItem";

		// Device Properties Summary
		internal const string OK = "OK";
		internal const string CANCEL = "Cancel";

		// Add Device Dialog
		internal const string ADD_ENTRY = "AddEntry";

		// Device Properties Summary
		internal const string NEXT = "Next";
		internal const string PREV = "Prev";
		internal const string DONE = "Done";
		internal const string CHANGE_LDN = "ChangeLogicalName";

		// Service Setting Dialog
		internal const string SERVICE_SETTINGS_TITLE = "ServiceSettingTitle";
		internal const string ENABLE_TRACING = "EnableTracing";
		internal const string TRACE_MODE = "Tracingmode";
		internal const string TRACE_FILE = "TraceFileLocation";
		internal const string TRACE_MAX_SIZE = "TraceMaxSize";
		internal const string DEVICE_STAT = "DeviceStatistics";
		internal const string DEVICE_STAT_TITLE = "DeviceStatisticsTitle";
		internal const string ON = "ON";
		internal const string OFF = "OFF";

		// Preferences Dialog
		internal const string PREFERENCES_TITLE = "PreferencesTitle";
		internal const string LOCALE = "Locale";
		internal const string ICONS = "Icons";
		internal const string SMALL = "Small";
		internal const string LARGE = "Large";
		internal const string TEXT_IN_TOOLBAR = "ShowtextinToolbar";

		// About Dialog
		internal const string NO_LOCALES_MSG = "CanNotFindAnySupportedLocales ";
		internal const string ABOUT_SETUPPOS = "AboutSetupPOS";
		internal const string COPYRIGHT = "Copyright";

		// SetupNode Category
		internal const string MIVOLIX	= "Thermal Printer";
		internal const string OTHER	= "Other";
		
		internal const string POSPRINTER = "PosPrinter";
		internal const string LINEDISPLAY = "LineDisplay";
		internal const string CASHDRAWER = "CashDrawer";
		internal const string MICR = "Micr";
		internal const string CHECKSCANNER = "CheckScanner";
		internal const string SCANNER = "Scanner";
		internal const string ELECTRONICJOURNAL = "ElectronicJournal";
		internal const string NOTSUPPORTED = "NotSupported";
		internal const string BUMPBAR = "BumpBar";
		internal const string CASH_CHANGER	= "CashChanger";
		internal const string POS_KEYBOARD	= "POSKeyboard";
		internal const string COIN_DISPENSER	= "CoinDispenser";
		internal const string FISCAL_PRINTER	= "FiscalPrinter";
		internal const string HARD_TOTALS	= "HardTotals";
		internal const string KEYLOCK		= "Keylock";
		internal const string MSR			= "Msr";
		internal const string PINPAD		= "PinPad";
		internal const string REMOTE_ORDER_DISPLAY = "RemoteOrderDisplay";
		internal const string SCALE			= "Scale";
		internal const string SIGNATURE_CAPTURE = "SignatureCapture";
		internal const string TONE_INDICATOR	= "ToneIndicator";
		internal const string CAT				= "Cat";

		// SetupNode Port
		internal const string PORT		= "port";
		internal const string SERIAL	= "Serial";
		internal const string PARALLEL	= "Parallel";
		internal const string USB		= "USB";
		internal const string ETHERNET		= "Ethernet";
		internal const string WIRELESS		= "Wireless";
		internal const string KEYBOARD	= "Keyboard";

		// USB port names
		internal const string USB_SEARCH = "PORT_NAME_TYPE_4";
		internal const string USB_DEVICE_NAME = "PORT_NAME_TYPE_0";
		internal const string USB_PORT_NAME = "PORT_NAME_TYPE_1";

		// SetupNode Property
		internal const string UNKNOWN = "Unknown";

		// SetupPOS Messages
		internal const string DO_YOU_WANT_SAVE				= "DoYouWantToSaveYourChanges";
		internal const string RESTORE_VERIFY				= "Restore_Verify";
		internal const string IMPORT_VERIFY					= "Import_Verify";
		internal const string SHUTDOWN_MESSAGE				= "ShutDown_Message";
		internal const string CRITICAL_ERROR				= "CriticalError";
		internal const string NOT_INSTALLED_MESSAGE			= "POS.NetNotInstalledMessage";
		internal const string CONFIGURATION_ACCESS_ERROR	= "ConfigurationFileAccessError";
		internal const string CONFIGURATION_FORMAT_ERROR	= "ConfigurationFileFormatError";
		internal const string INVALID_IP_MSG				= "DynamicUI_msg_invalid_IP";
		internal const string INVALID_COM_MSG				= "DynamicUI_msg_invalid_COM";
		internal const string INVALID_LPT_MSG				= "DynamicUI_msg_invalid_LPT";
		internal const string LDN_EXIST_MSG					= "DynamicUI_msg_ldn_exist";
		internal const string LDN_EMPTY_MSG					= "DynamicUI_msg_ldn_empty";
		internal const string VALID_VALUE_MSG				= "DynamicUI_msg_value_valid";
		internal const string VALID_VALUES_MSG				= "DynamicUI_msg_valid_values";
		internal const string VALID_MIN_LENGTH_MSG			= "DynamicUI_msg_valid_min_length";
		internal const string VALID_MAX_LENGTH_MSG			= "DynamicUI_msg_valid_max_length";
		internal const string INVALID_TEXT_MSG				= "DynamicUI_msg_invalid_text";
		internal const string NOT_USED						= "NotUsed";
		internal const string FILE_HEADER					= "FileHeader";
		internal const string IMPORT_DIALOG					= "ImportDialogTitle";
		internal const string EXPORT_DIALOG					= "ExportDialogTitle";
		internal const string CHOOSE_DEVICE_MESSAGE			= "ChooseDeviceMessage";
		internal const string EPURASUPDATE_FAILED			= "EPuraUpdateFailed";
		internal const string DO_YOU_WANT_DELETE_EJ_FILES	= "DoYouWantToDeleteEJFiles";

		/// <summary>
		/// Holds the one shared instance. It is null until the first read of Instance, and it
		/// becomes null again when Release brings the reference count to zero.
		/// </summary>
		private static Localize m_objSingleton = null;
		/// <summary>
		/// Every read of this property counts as one reference, even a read made for a single
		/// lookup. Each read must be matched by one Release call. For example, two reads followed
		/// by one Release leave the count at 1 and keep the loaded strings alive.
		/// </summary>
		internal static Localize Instance
		{
			get
			{
				if( Localize.m_objSingleton == null )
					Localize.m_objSingleton = new Localize();
				// The count is raised after construction. The constructor's Refresh therefore runs
				// while the count is still zero, and the first read then leaves the count at 1.
				Localize.m_objSingleton.m_iReferenceCount++;
				return Localize.m_objSingleton;
			}
		}
		/// <summary>
		/// Private, so instances come only from Instance. The defaults table is handed to the base
		/// class before Refresh runs, so the fallback texts are in place even if loading the locale
		/// resource fails.
		/// </summary>
		private Localize()
		{
			// Each entry pairs a lookup key with its English text and the argument 1. The array
			// replaces the base class defaults as a whole, so a key that has no entry here has no
			// fallback text in this class.
			base.m_aobjDefaults = new PropertyHandler.PropertyInfo [] {

				// Information type
				new PropertyHandler.PropertyInfo( Localize.TITLE, "SetupPOS" , 1 ),

				// MenuBar Main
				new PropertyHandler.PropertyInfo( Localize.FILE_MENU, "&File" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EDIT_MENUITEM, "&Edit"  , 1 ),
				new PropertyHandler.PropertyInfo( Localize.VIEW_MENUITEM, "&View" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.TOOLS_MENUITEM, "&Tools" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.HELP_MENUITEM, "&Help" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SAVE_MENUITEM, "&Save" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.RESTORE_MENUITEM, "&Restore" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.IMPORT_MENUITEM, "&Import..." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EXPORT_MENUITEM, "Exp&ort..." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EXIT_MENUITEM, "E&xit" , 1 ),

				new PropertyHandler.PropertyInfo( Localize.COPY_MENUITEM, "&Copy\tCtrl+C" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PASTE_MENUITEM, "&Paste\tCtrl+V" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DELETE_MENUITEM, "&Delete\tDel" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ADD_MENUITEM, "&Add..." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.MODIFY_MENUITEM, "&Modify" , 1 ),

				new PropertyHandler.PropertyInfo( Localize.TOOLBAR_MENUITEM, "&Toolbar" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.STATUSBAR_MENUITEM, "&Status bar" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SORT_LDN, "Sort By Logical Device Name" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SORT_MIVOLIX, "Sort By MIVOLIX Standard" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SORT_CONN, "Sort By Connection Type" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EXPAND_MENUITEM, "&Expand Tree Automatically"  , 1 ),

				new PropertyHandler.PropertyInfo( Localize.SERVICE_SETTINGS_MENUITEM, "Service &Settings..."  , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PREFERENCES_MENUITEM, "&Preferences..."  , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ABOUT_MENUITEM, "&About SetupPOS" , 1 ),

				// MenuBar StatusBar
				new PropertyHandler.PropertyInfo( Localize.FILE_STATUSBAR, "Contains configuration file operations." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EDIT_STATUSBAR, "Contains edit commands." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.VIEW_STATUSBAR, "Contains commands for manipulating the view." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.TOOLS_STATUSBAR, "Contains tools commands." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.HELP_STATUSBAR, "Contains help command." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SAVE_STATUSBAR, "Saves device settings." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.RESTORE_STATUSBAR, "Undo changes to device settings since last save." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.IMPORT_STATUSBAR, "Imports device settings from a file." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EXPORT_STATUSBAR, "Exports device settings to a file." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EXIT_STATUSBAR, "Exits SetupPOS for OPOS.NET." , 1 ),

				new PropertyHandler.PropertyInfo( Localize.COPY_STATUSBAR, "Copies the selected device." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PASTE_STATUSBAR, "Inserts the copied device." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DELETE_STATUSBAR, "Removes the selected device." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ADD_STATUSBAR, "Adds a new device." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.MODIFY_STATUSBAR, "Enables or disables device modification." , 1 ),

				new PropertyHandler.PropertyInfo( Localize.TOOLBAR_STATUSBAR, "Shows or hides the toolbar." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.STATUSBAR_STATUSBAR, "Shows or hides the status bar." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SORT_LDN_STATUSBAR, "Sorts tree alphabetically by logical device name." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SORT_MIVOLIX_STATUSBAR, "Sorts tree by device category." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SORT_CONN_STATUSBAR, "Sorts tree by communication settings." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EXPAND_STATUSBAR, "Expands or Collapses the tree automatically." , 1 ),

				new PropertyHandler.PropertyInfo( Localize.SERVICE_SETTINGS_STATUSBAR, "Modifies Service Settings." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PREFERENCES_STATUSBAR, "Modifies visual preferences." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ABOUT_STATUSBAR, "Displays application information." , 1 ),

				// ToolBar Items
				new PropertyHandler.PropertyInfo( Localize.SAVE_TOOLITEM, "Save" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.COPY_TOOLITEM, "Copy" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PASTE_TOOLITEM, "Paste" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DELETE_TOOLITEM, "Delete" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ADD_TOOLITEM, "Add" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.MODIFY_TOOLITEM, "Modify" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.VIEW_TOOLITEM, "View" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SERVICE_SETTINGS_TOOLITEM, "Service Settings" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PREFERENCES_TOOLITEM, "Preferences" , 1 ),

				// ToolBar ToolTips
				new PropertyHandler.PropertyInfo( Localize.SAVE_TOOLTIP, "Save changes" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.COPY_TOOLTIP, "Copy selected device" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PASTE_TOOLTIP, "Insert copied device" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DELETE_TOOLTIP, "Remove selected device" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ADD_TOOLTIP, "Add a new device" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.MODIFY_TOOLTIP, "Enable/Disable device modification" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SORT_TOOLTIP, "Sort Devices" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SERVICE_SETTINGS_TOOLTIP, "Modify service settings", 1 ),
				new PropertyHandler.PropertyInfo( Localize.PREFERENCES_TOOLTIP, "Modify visual preferences" , 1 ),

				// RightClick PopUp Menu
				new PropertyHandler.PropertyInfo( Localize.RIGHT_CLICK_COPY, "&Copy" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.RIGHT_CLICK_PASTE, "&Paste" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.RIGHT_CLICK_DELETE, "&Delete" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.RIGHT_CLICK_ADD, "&Add" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.RIGHT_CLICK_MODIFY, "&Modify" , 1 ),

				// Device Properties Summary
				new PropertyHandler.PropertyInfo( Localize.OK, Localize.OK , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CANCEL, Localize.CANCEL , 1 ),

				// Add Device Dialog
				new PropertyHandler.PropertyInfo( Localize.ADD_ENTRY, "Add Device" , 1 ),

				// Device Properties Summary
				new PropertyHandler.PropertyInfo( Localize.NEXT, Localize.NEXT , 1 ),
				new PropertyHandler.PropertyInfo( Localize.PREV, "Previous" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DONE, Localize.DONE , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CHANGE_LDN, "Change Logical Name" , 1 ),

				// Service Setting Dialog
				new PropertyHandler.PropertyInfo( Localize.SERVICE_SETTINGS_TITLE, "Service Setting" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ENABLE_TRACING, "Enable Tracing" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.TRACE_MODE, "Tracing mode" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.TRACE_FILE, "Tracing File" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.TRACE_MAX_SIZE, "File Max Size (KB)" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DEVICE_STAT, "Support Statistics" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DEVICE_STAT_TITLE, "Device Statistics" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ON, Localize.ON , 1 ),
				new PropertyHandler.PropertyInfo( Localize.OFF, Localize.OFF , 1 ),

				// Preferences
				new PropertyHandler.PropertyInfo( Localize.PREFERENCES_TITLE, "Preferences" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.LOCALE, Localize.LOCALE, 1 ),
				new PropertyHandler.PropertyInfo( Localize.ICONS, Localize.ICONS, 1 ),
				new PropertyHandler.PropertyInfo( Localize.SMALL, Localize.SMALL, 1 ),
				new PropertyHandler.PropertyInfo( Localize.LARGE, Localize.LARGE, 1 ),
				new PropertyHandler.PropertyInfo( Localize.TEXT_IN_TOOLBAR, "Show Toolbar text" , 1 ),


				// About Dialog
				new PropertyHandler.PropertyInfo( Localize.NO_LOCALES_MSG, "Can not find any supported locales" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ABOUT_SETUPPOS, "About SetupPOS" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.COPYRIGHT, "Copyright &copy; 2005 IXVOMEX MIVOLIX CORP." , 1 ),

				// SetupNode Category
				new PropertyHandler.PropertyInfo( Localize.MIVOLIX, Localize.MIVOLIX , 1 ),
				new PropertyHandler.PropertyInfo( Localize.OTHER, Localize.OTHER , 1 ),
				
				new PropertyHandler.PropertyInfo( Localize.POSPRINTER, Localize.POSPRINTER , 1 ),
				new PropertyHandler.PropertyInfo( Localize.LINEDISPLAY, Localize.LINEDISPLAY , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CASHDRAWER, Localize.CASHDRAWER , 1 ),
				new PropertyHandler.PropertyInfo( Localize.MICR, Localize.MICR , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CHECKSCANNER, Localize.CHECKSCANNER , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SCANNER, Localize.SCANNER , 1 ),
				new PropertyHandler.PropertyInfo( Localize.ELECTRONICJOURNAL, Localize.ELECTRONICJOURNAL , 1 ),
				new PropertyHandler.PropertyInfo( Localize.BUMPBAR, Localize.BUMPBAR , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CASH_CHANGER, Localize.CASH_CHANGER, 1 ),
				new PropertyHandler.PropertyInfo( Localize.POS_KEYBOARD, Localize.POS_KEYBOARD, 1 ),
				new PropertyHandler.PropertyInfo( Localize.COIN_DISPENSER, Localize.COIN_DISPENSER, 1 ),
				new PropertyHandler.PropertyInfo( Localize.FISCAL_PRINTER, Localize.FISCAL_PRINTER, 1 ),
				new PropertyHandler.PropertyInfo( Localize.HARD_TOTALS, Localize.HARD_TOTALS, 1 ),
				new PropertyHandler.PropertyInfo( Localize.KEYLOCK, Localize.KEYLOCK, 1 ),
				new PropertyHandler.PropertyInfo( Localize.MSR, Localize.MSR, 1 ),
				new PropertyHandler.PropertyInfo( Localize.PINPAD, Localize.PINPAD, 1 ),
				new PropertyHandler.PropertyInfo( Localize.REMOTE_ORDER_DISPLAY, Localize.REMOTE_ORDER_DISPLAY, 1 ),
				new PropertyHandler.PropertyInfo( Localize.SCALE, Localize.SCALE, 1 ),
				new PropertyHandler.PropertyInfo( Localize.SIGNATURE_CAPTURE, Localize.SIGNATURE_CAPTURE, 1 ),
				new PropertyHandler.PropertyInfo( Localize.TONE_INDICATOR, Localize.TONE_INDICATOR, 1 ),
				new PropertyHandler.PropertyInfo( Localize.CAT, Localize.CAT, 1 ),
				new PropertyHandler.PropertyInfo( Localize.NOTSUPPORTED, "Not Supported" , 1 ),

				// SetupNode Port
				new PropertyHandler.PropertyInfo( Localize.PORT, "Port" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SERIAL, Localize.SERIAL, 1 ),
				new PropertyHandler.PropertyInfo( Localize.PARALLEL, Localize.PARALLEL, 1 ),
				new PropertyHandler.PropertyInfo( Localize.USB, Localize.USB, 1 ),
				new PropertyHandler.PropertyInfo( Localize.KEYBOARD, Localize.KEYBOARD, 1 ),

				// USB Setting Dialog
				new PropertyHandler.PropertyInfo( Localize.USB_SEARCH, "Search" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.USB_DEVICE_NAME, "Device Name" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.USB_PORT_NAME, "Port Name" , 1 ),

				// Interface
				new PropertyHandler.PropertyInfo( Localize.ETHERNET, "Wired Network" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.WIRELESS, "Wireless Network" , 1 ),

				// SetupNode Property
				new PropertyHandler.PropertyInfo( Localize.UNKNOWN, Localize.UNKNOWN , 1 ),

				// Messages
				new PropertyHandler.PropertyInfo( Localize.DO_YOU_WANT_SAVE, "Do you want to save your changes?" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.RESTORE_VERIFY, "This will undo your changes!&#10;Are you sure you want to restore?" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.IMPORT_VERIFY, "This file has some conflicts with the existing devices!&#10;Import will ignore the conflicted devices.&#10;&#10;Do you want to continue importing?" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.SHUTDOWN_MESSAGE, "Application will be shutdown." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CRITICAL_ERROR, "Critical Error." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.NOT_INSTALLED_MESSAGE, "POS for .NET is not installed on your machine.&#10;&#10;Please confirm installation of Microsoft's POS for .NET." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CONFIGURATION_ACCESS_ERROR, "User does not have sufficient access permissions.&#10;&#10;Please execute SetupPOS as user with Administrator rights.",1 ),
				new PropertyHandler.PropertyInfo( Localize.CONFIGURATION_FORMAT_ERROR, "Configuration File Syntax is incorrect.&#10;&#10;Please check your POS for .NET installation.",1 ),
				new PropertyHandler.PropertyInfo( Localize.INVALID_IP_MSG, "IP Address format is incorrect." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.INVALID_COM_MSG, "Not a valid COM Port." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.INVALID_LPT_MSG, "Not a valid LPT Port." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.LDN_EXIST_MSG, "This logical device name already exists." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.LDN_EMPTY_MSG, "Name should not be left blank." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.VALID_VALUE_MSG, "Value is now valid." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.VALID_VALUES_MSG, "Valid values" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.VALID_MIN_LENGTH_MSG, "Minimum length" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.VALID_MAX_LENGTH_MSG, "Maximum length" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.INVALID_TEXT_MSG, "Invalid character '{0}'" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.NOT_USED, Localize.NOT_USED , 1 ),
				new PropertyHandler.PropertyInfo( Localize.FILE_HEADER, "File Generated by MIVOLIX's SetupPOS" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.IMPORT_DIALOG, "Import Data From" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EXPORT_DIALOG, "Export Data To" , 1 ),
				new PropertyHandler.PropertyInfo( Localize.CHOOSE_DEVICE_MESSAGE, "Select a device to view it here." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.EPURASUPDATE_FAILED, "SetupPOS actions failed, all changes will not be saved." , 1 ),
				new PropertyHandler.PropertyInfo( Localize.DO_YOU_WANT_DELETE_EJ_FILES, "If the configuration is changed, the saved ElectronicJournal information for this device will no longer be useable. &#10;&#10;Delete all saved files for this device? Click OK to delete all saved files for this device." , 1 )
			};
			// This loads the locale strings during construction. Any SetupPOSException or
			// IOException that Refresh catches is only logged, so construction still completes.
			this.Refresh();
		}
		/// <summary>
		/// Rebuilds m_objProperties from one locale entry in the resource assembly. The preferred
		/// locale comes from the "Config.Locale" setting and is matched against the names that
		/// LocaleList returns. Because the strings are cleared first, the strings of a previous
		/// locale never remain after a failed reload.
		/// </summary>
		internal override void Refresh()
		{
			this.m_objProperties.Clear();

			// This takes a SetupPOSProps reference outside the try block. The finally block
			// releases it without a null check, which holds because the reference was obtained
			// before any step that can throw inside the try.
			SetupPOSProps objProperties = SetupPOSProps.Instance;

			util.AssemblyHelper assemblyHelper = null;
			System.IO.Stream	stream = null;
			try
			{
				// Loading preferred locale
				string language = objProperties.GetString( "Config.Locale" );
				// LocaleList takes and returns its own SetupPOSProps reference and helper before
				// it comes back. That nesting stays balanced, and the reference held here is
				// unaffected.
				ArrayList localeKeys = this.LocaleList;
				object []	objKeys = localeKeys.ToArray();
				// The comparator is seeded with the configured locale, and the first element after
				// sorting is taken as the locale to load. The list holds only names that really
				// exist as entries, apart from the two locales LocaleList leaves out.
				Array.Sort( objKeys, new util.LocaleComparator( language ) );
				// If LocaleList found nothing, language keeps the configured value, and the entry
				// name is built from that value unchanged. What happens next then depends on how
				// GetEntryInputStream treats a name that is not among the entries.
				if( objKeys.Length > 0 )
					language = (string)objKeys[0];
				
				// build locale file name
				string	localeFileName = Localize.LOCALE_FILE_HEADER + language + Localize.LOCALE_FILE_FOOTER;
				
				// This is the same resource location key that LocaleList reads, so the chosen name
				// and the opened entry come from the same assembly.
				assemblyHelper = objProperties.GetAssemblyHelper( "Location.SetupRES" );
				stream = assemblyHelper.GetEntryInputStream( localeFileName );

				// This fills m_objProperties from the stream. If an earlier step throws, this line
				// is skipped and m_objProperties stays empty after the Clear above.
				this.m_objProperties.Load( stream );

			}
			catch( SetupPOSException e )
			{
				// SetupPOSException and IOException are only logged as warnings. Any other
				// exception type leaves Refresh, but the finally block still closes the stream and
				// returns the helper and the properties reference.
				Log.Warn( e );
			}
			catch( System.IO.IOException e )
			{
				Log.Warn( e );
			}
			finally
			{
				// Cleanup runs in a fixed order: the stream first, then the helper that produced
				// it, then the SetupPOSProps reference. The null checks cover failures that happen
				// before the stream or helper was assigned.
				if( stream != null )
				{
					try
					{
						// An IOException on close is logged and swallowed, so the helper and the
						// properties reference are still returned.
						stream.Close();
					}
					catch( System.IO.IOException e2 )
					{
						Log.Warn( e2 );
					}
				}
				if( assemblyHelper != null )
					objProperties.Free( assemblyHelper );

				// This balances the Instance read at the top of Refresh.
				objProperties.Release();
			}
		}
		/// <summary>
		/// Writes nothing. The strings come only from the locale resource, so any change made to
		/// m_objProperties is lost at the next Refresh or at the final Release.
		/// </summary>
		internal override void Save()
		{
			// we don't save the localized strings.
		}
		/// <summary>
		/// The counterpart of Instance. Each call lowers the count by one, and the last one clears
		/// the strings, resets the dirty flag, frees base resources and drops the shared instance.
		/// </summary>
		internal virtual void Release()
		{
			// The guard keeps the count from going below zero when Release is called more often
			// than Instance was read.
			if( this.m_iReferenceCount > 0 )
				this.m_iReferenceCount--;
			// This is also true when the count was already zero on entry. An extra Release call
			// therefore repeats the teardown and clears the shared instance field, even if that
			// field now refers to a different, newer object.
			if( this.m_iReferenceCount == 0 )
			{
				try
				{
					// The strings are cleared and the dirty flag is reset before FreeAll, so
					// nothing is left marked as changed. Save writes nothing anyway.
					this.m_objProperties.Clear();		// free objects
					this.m_bDirty = false;
					base.FreeAll();
				}
				catch( SetupPOSException e )
				{
					// A SetupPOSException from the teardown is only logged, and the singleton is
					// cleared regardless.
					Log.Warn( e.Message );
				}
				// After this, the next read of Instance builds a new object whose constructor
				// loads the locale entry again.
				Localize.m_objSingleton = null;
			}
		}

		//
		// Internal Properties
		//
		internal virtual	ArrayList	LocaleList
		{
			// Builds a new list on every read. The list holds the locale names cut out of the
			// matching entry names in the Location.SetupRES assembly, in the order Entries()
			// returns them.
			get
			{
				ArrayList list = new ArrayList();

				SetupPOSProps objProperties = SetupPOSProps.Instance;
				util.AssemblyHelper assemblyHelper = null;
				try
				{
					// If this throws, the list stays empty. The finally block still runs, and the
					// null check there skips Free.
					assemblyHelper = objProperties.GetAssemblyHelper( "Location.SetupRES" );
					// build a list of localization file proseed by our headers and footers.
					foreach( string strKey in assemblyHelper.Entries() )
					{
						// check the Locales.
						string key = strKey;
						// Only names that carry both the header and the footer count as locales.
						// The middle part is then cut out. For
						// "SetupRES.Locales.WePOS_de-DE.localize" (37 characters), the header is
						// 23 characters and the footer is 9, so Substring(23, 37 - 9 - 23 = 5)
						// gives "de-DE". An entry that is exactly header + footer yields an empty
						// string, which is added as a locale.
						if( !key.StartsWith(LOCALE_FILE_HEADER) || !key.EndsWith(LOCALE_FILE_FOOTER) )
							continue;

						// Entries containing "ja-JP" or "zh-CN" are dropped even when present.
						// They never appear in the list and never win the sort in Refresh, so
						// Refresh cannot pick them even when the configured locale names one of
						// them.
						if(	key.IndexOf("ja-JP") != -1 ||
							key.IndexOf("zh-CN") != -1)
							continue; // skip .lang.support feature. If enabled these locales will must be supported in the TextPropertyDialog feature of .Net
		
						// Extract loacle key from assembly file.
						key = key.Substring( LOCALE_FILE_HEADER.Length, key.Length - LOCALE_FILE_FOOTER.Length - LOCALE_FILE_HEADER.Length );
						// add to list.
						list.Add( key );
					}
				}
				catch( SetupPOSException e )
				{
					// The exception is logged as an error rather than passed on. Names added
					// before the failure stay in the list, so a caller may receive a partial or
					// empty list.
					Log.Error( e );
				}
				finally
				{
					// The helper is returned before the properties reference, the same order
					// Refresh uses.
					if( assemblyHelper != null )
						objProperties.Free( assemblyHelper );
					
					// This balances the Instance read at the start of this getter. It runs whether
					// or not the entry scan succeeded.
					objProperties.Release();
				}
				return list;
			}
		}
	}

}
