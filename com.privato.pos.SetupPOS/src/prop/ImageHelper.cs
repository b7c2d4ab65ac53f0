/*
 * Provides named images from embedded resources whose names start with "SetupRES.images.". It
 * keeps two lookup tables that map an image file name to a resource path: one points shell images
 * at the large folder, the other at the small folder. Refresh picks one of them from the
 * Config.SmallIcons setting and loads the assembly helper from Location.SetupRES. A single shared
 * instance is reference-counted: every read of Instance adds one, every Release removes one, and
 * at zero the cached state is cleared and the instance dropped, so the next read of Instance
 * builds a fresh one.
 */
using System.Drawing;

using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.prop
{
	/// <summary>Helper class designed to access all images from IMAGES_LOCATION.  Uses singleton design pattern.</summary>
	internal class ImageHelper : PropertyHandler
	{
		/// <summary>
		/// Resource-name prefix. Image file names are appended to it or to the subfolder prefixes
		/// below.
		/// </summary>
		private const string IMAGES_LOCATION = "SetupRES.images.";
		/// <summary>
		/// For example, ADD resolves to "SetupRES.images.shell.large.add.png".
		/// </summary>
		private const string SHELL_LARGE_IMAGES_LOCATION = IMAGES_LOCATION + "shell.large.";
		private const string SHELL_SMALL_IMAGES_LOCATION = IMAGES_LOCATION + "shell.small.";
		/// <summary>
		/// Tree images come from this single folder in both tables, whatever the icon-size setting.
		/// </summary>
		private const string TREE_IMAGES_LOCATION = IMAGES_LOCATION + "tree.small.";
		
		/// <summary>
		/// Stored directly under IMAGES_LOCATION in both tables, not in a subfolder.
		/// </summary>
		internal const string POS_ICON = "pos.ico";
	   
		//Shell images.
		internal const string SAVE = "save.png";
		internal const string COPY = "copy.png";
		internal const string PASTE = "paste.png";
		internal const string DELETE = "delete.png";
		internal const string ADD = "add.png";
		internal const string MODIFY = "modify.png";
		internal const string SORT = "sort.png";
		internal const string SERVICE_SETTINGS = "service_settings.png";
		internal const string PREFERENCES = "preferences.png";

		//Tree images (small).
		internal const string POS = "pos.png";
		internal const string LDN = "ldn.png";
		internal const string NONE = "None.png";
		internal const string POSPRINTER = "PosPrinter.png";
		internal const string LINE_DISPLAY = "LineDisplay.png";
		internal const string MICR = "Micr.png";
		internal const string CHECK_SCANNER = "CheckScanner.png";
		internal const string CASH_DRAWER = "CashDrawer.png";
		internal const string SCANNER = "Scanner.png";
		internal const string BUMPBAR = "BumpBar.png";
		internal const string CASH_CHANGER = "CashChanger.png";
		internal const string POS_KEYBOARD = "POSKeyboard.png";
		internal const string COINDISPENSER = "CoinDispenser.png";
		internal const string FISCALPRINTER = "FiscalPrinter.png";
		internal const string HARDTOTALS = "HardTotals.png";
		internal const string KEYLOCK = "Keylock.png";
		internal const string MSR = "Msr.png";
		internal const string ELECTRONICJOURNAL = "ElectronicJournal.png";
		internal const string PINPAD = "PinPad.png";
		internal const string REMOTE_ORDER_DISPLAY = "RemoteOrderDisplay.png";
		internal const string SCALE = "Scale.png";
		internal const string SIGNATURE_CAPTURE = "SignatureCapture.png";
		internal const string TONE_INDICATOR = "ToneIndicator.png";
		internal const string CAT = "Cat.png";
		internal const string PORT = "port.png";
		internal const string SERIAL = "Serial.png";
		internal const string PARALLEL = "Parallel.png";
		internal const string USB = "USB.png";
		internal const string WIRED_NETWORK = "WiredNetwork.png";
		internal const string WIRELESS_NETWORK = "WirelessNetwork.png";
		internal const string KEYBOARD = "Keyboard.png";

		// Image file type
		internal const string IMAGE_TYPE = ".png";

		/// <summary>
		/// Lookup table used when small icons are selected.
		/// </summary>
		private PropertyInfo[] m_aobjPropertyInfoSmall;
		/// <summary>
		/// Lookup table used when large icons are selected. It differs from the small table only in
		/// the folder for the nine shell images.
		/// </summary>
		private PropertyInfo[] m_aobjPropertyInfoLarge;
		/// <summary>
		/// Shared instance, created lazily by Instance and set back to null by Release when the
		/// count reaches zero.
		/// </summary>
		private static ImageHelper m_objSingleton;
        internal static ImageHelper Instance
        {
            get
            {
                // Lazy creation. The constructor already runs Refresh, so the first read of
                // Instance also reads the settings.
                if (m_objSingleton == null)
                {
                    m_objSingleton = new ImageHelper();
                }

                // Every read adds a reference, so code that reads Instance twice must call Release
                // twice to bring the count back to zero.
                m_objSingleton.m_iReferenceCount++;
                return m_objSingleton;
            }
        }

		/// <summary>
		/// Private, so Instance is the only way to get an object.
		/// </summary>
		private ImageHelper()
		{
			// Each entry pairs the lookup key (the file name constant) with its full resource
			// path. Both tables are built here once and are not rebuilt later; Refresh only
			// chooses between them.
			m_aobjPropertyInfoLarge = new PropertyInfo[]{new PropertyInfo(ADD, SHELL_LARGE_IMAGES_LOCATION + ADD, 8),
															new PropertyInfo(COPY, SHELL_LARGE_IMAGES_LOCATION + COPY, 8),
															new PropertyInfo(DELETE, SHELL_LARGE_IMAGES_LOCATION + DELETE, 8),
															new PropertyInfo(MODIFY, SHELL_LARGE_IMAGES_LOCATION + MODIFY, 8),
															new PropertyInfo(PASTE, SHELL_LARGE_IMAGES_LOCATION + PASTE, 8),
															new PropertyInfo(PREFERENCES, SHELL_LARGE_IMAGES_LOCATION + PREFERENCES, 8),
															new PropertyInfo(SAVE, SHELL_LARGE_IMAGES_LOCATION + SAVE, 8),
															new PropertyInfo(SORT, SHELL_LARGE_IMAGES_LOCATION + SORT, 8),
															new PropertyInfo(SERVICE_SETTINGS, SHELL_LARGE_IMAGES_LOCATION + SERVICE_SETTINGS, 8),
															new PropertyInfo(CASH_DRAWER, TREE_IMAGES_LOCATION + CASH_DRAWER, 8),
															new PropertyInfo(CHECK_SCANNER, TREE_IMAGES_LOCATION + CHECK_SCANNER, 8),
															new PropertyInfo(KEYBOARD, TREE_IMAGES_LOCATION + KEYBOARD, 8),
															new PropertyInfo(LDN, TREE_IMAGES_LOCATION + LDN, 8),
															new PropertyInfo(LINE_DISPLAY, TREE_IMAGES_LOCATION + LINE_DISPLAY, 8),
															new PropertyInfo(MICR, TREE_IMAGES_LOCATION + MICR, 8),
															new PropertyInfo(NONE, TREE_IMAGES_LOCATION + NONE, 8),
															new PropertyInfo(POS, TREE_IMAGES_LOCATION + POS, 8),
															new PropertyInfo(POS_ICON, IMAGES_LOCATION + POS_ICON, 8),
															new PropertyInfo(PARALLEL, TREE_IMAGES_LOCATION + PARALLEL, 8),
															new PropertyInfo(PORT, TREE_IMAGES_LOCATION + PORT, 8),
															new PropertyInfo(POSPRINTER, TREE_IMAGES_LOCATION + POSPRINTER, 8),
															new PropertyInfo(SCANNER, TREE_IMAGES_LOCATION + SCANNER, 8),
															new PropertyInfo(SERIAL, TREE_IMAGES_LOCATION + SERIAL, 8),
															new PropertyInfo(USB, TREE_IMAGES_LOCATION + USB, 8),
															new PropertyInfo(WIRED_NETWORK, TREE_IMAGES_LOCATION + WIRED_NETWORK, 8),
															new PropertyInfo(WIRELESS_NETWORK, TREE_IMAGES_LOCATION + WIRELESS_NETWORK, 8),
															new PropertyInfo(BUMPBAR, TREE_IMAGES_LOCATION + BUMPBAR, 8),
															new PropertyInfo(CASH_CHANGER, TREE_IMAGES_LOCATION + CASH_CHANGER, 8),
															new PropertyInfo(POS_KEYBOARD, TREE_IMAGES_LOCATION + POS_KEYBOARD, 8),
															new PropertyInfo(COINDISPENSER, TREE_IMAGES_LOCATION + COINDISPENSER, 8),
															new PropertyInfo(FISCALPRINTER, TREE_IMAGES_LOCATION + FISCALPRINTER, 8),
															new PropertyInfo(HARDTOTALS, TREE_IMAGES_LOCATION + HARDTOTALS, 8),
															new PropertyInfo(KEYLOCK, TREE_IMAGES_LOCATION + KEYLOCK, 8),
															new PropertyInfo(MSR, TREE_IMAGES_LOCATION + MSR, 8),
															new PropertyInfo(ELECTRONICJOURNAL, TREE_IMAGES_LOCATION + ELECTRONICJOURNAL, 8),
															new PropertyInfo(PINPAD, TREE_IMAGES_LOCATION + PINPAD, 8),
															new PropertyInfo(REMOTE_ORDER_DISPLAY, TREE_IMAGES_LOCATION + REMOTE_ORDER_DISPLAY, 8),
															new PropertyInfo(SCALE, TREE_IMAGES_LOCATION + SCALE, 8),
															new PropertyInfo(SIGNATURE_CAPTURE, TREE_IMAGES_LOCATION + SIGNATURE_CAPTURE, 8),
															new PropertyInfo(TONE_INDICATOR, TREE_IMAGES_LOCATION + TONE_INDICATOR, 8),
															new PropertyInfo(CAT, TREE_IMAGES_LOCATION + CAT, 8)
														};


			// Same keys in the same order as the large table. Only the nine shell entries use the
			// small folder instead.
			m_aobjPropertyInfoSmall = new PropertyInfo[]{   new PropertyInfo(ADD, SHELL_SMALL_IMAGES_LOCATION + ADD, 8),
															new PropertyInfo(COPY, SHELL_SMALL_IMAGES_LOCATION + COPY, 8),
															new PropertyInfo(DELETE, SHELL_SMALL_IMAGES_LOCATION + DELETE, 8),
															new PropertyInfo(MODIFY, SHELL_SMALL_IMAGES_LOCATION + MODIFY, 8),
															new PropertyInfo(PASTE, SHELL_SMALL_IMAGES_LOCATION + PASTE, 8),
															new PropertyInfo(PREFERENCES, SHELL_SMALL_IMAGES_LOCATION + PREFERENCES, 8),
															new PropertyInfo(SAVE, SHELL_SMALL_IMAGES_LOCATION + SAVE, 8),
															new PropertyInfo(SORT, SHELL_SMALL_IMAGES_LOCATION + SORT, 8),
															new PropertyInfo(SERVICE_SETTINGS, SHELL_SMALL_IMAGES_LOCATION + SERVICE_SETTINGS, 8),
															new PropertyInfo(CASH_DRAWER, TREE_IMAGES_LOCATION + CASH_DRAWER, 8),
															new PropertyInfo(CHECK_SCANNER, TREE_IMAGES_LOCATION + CHECK_SCANNER, 8),
															new PropertyInfo(KEYBOARD, TREE_IMAGES_LOCATION + KEYBOARD, 8),
															new PropertyInfo(LDN, TREE_IMAGES_LOCATION + LDN, 8),
															new PropertyInfo(LINE_DISPLAY, TREE_IMAGES_LOCATION + LINE_DISPLAY, 8),
															new PropertyInfo(MICR, TREE_IMAGES_LOCATION + MICR, 8),
															new PropertyInfo(NONE, TREE_IMAGES_LOCATION + NONE, 8),
															new PropertyInfo(POS, TREE_IMAGES_LOCATION + POS, 8),
															new PropertyInfo(POS_ICON, IMAGES_LOCATION + POS_ICON, 8),
															new PropertyInfo(PARALLEL, TREE_IMAGES_LOCATION + PARALLEL, 8),
															new PropertyInfo(PORT, TREE_IMAGES_LOCATION + PORT, 8),
															new PropertyInfo(POSPRINTER, TREE_IMAGES_LOCATION + POSPRINTER, 8),
															new PropertyInfo(SCANNER, TREE_IMAGES_LOCATION + SCANNER, 8),
															new PropertyInfo(SERIAL, TREE_IMAGES_LOCATION + SERIAL, 8),
															new PropertyInfo(USB, TREE_IMAGES_LOCATION + USB, 8),
															new PropertyInfo(WIRED_NETWORK, TREE_IMAGES_LOCATION + WIRED_NETWORK, 8),
															new PropertyInfo(WIRELESS_NETWORK, TREE_IMAGES_LOCATION + WIRELESS_NETWORK, 8),
															new PropertyInfo(BUMPBAR, TREE_IMAGES_LOCATION + BUMPBAR, 8),
															new PropertyInfo(CASH_CHANGER, TREE_IMAGES_LOCATION + CASH_CHANGER, 8),
															new PropertyInfo(POS_KEYBOARD, TREE_IMAGES_LOCATION + POS_KEYBOARD, 8),
															new PropertyInfo(COINDISPENSER, TREE_IMAGES_LOCATION + COINDISPENSER, 8),
															new PropertyInfo(FISCALPRINTER, TREE_IMAGES_LOCATION + FISCALPRINTER, 8),
															new PropertyInfo(HARDTOTALS, TREE_IMAGES_LOCATION + HARDTOTALS, 8),
															new PropertyInfo(KEYLOCK, TREE_IMAGES_LOCATION + KEYLOCK, 8),
															new PropertyInfo(MSR, TREE_IMAGES_LOCATION + MSR, 8),
															new PropertyInfo(ELECTRONICJOURNAL, TREE_IMAGES_LOCATION + ELECTRONICJOURNAL, 8),
															new PropertyInfo(PINPAD, TREE_IMAGES_LOCATION + PINPAD, 8),
															new PropertyInfo(REMOTE_ORDER_DISPLAY, TREE_IMAGES_LOCATION + REMOTE_ORDER_DISPLAY, 8),
															new PropertyInfo(SCALE, TREE_IMAGES_LOCATION + SCALE, 8),
															new PropertyInfo(SIGNATURE_CAPTURE, TREE_IMAGES_LOCATION + SIGNATURE_CAPTURE, 8),
															new PropertyInfo(TONE_INDICATOR, TREE_IMAGES_LOCATION + TONE_INDICATOR, 8),
															new PropertyInfo(CAT, TREE_IMAGES_LOCATION + CAT, 8)
														};


			// Refresh resets this flag to false before it returns.
			m_bDirty = true;
			// Reads the icon-size setting and the resource assembly once, at construction time.
			Refresh();
		}

		private bool SmallIcons
		{
			// There is no getter, so nothing can read back which table is active.
			set{
				// FreeAll runs before the table is swapped, so it still works on the table that
				// was active until now.
				FreeAll();
				
				if(value == true)
				{
					m_aobjDefaults = m_aobjPropertyInfoSmall;
				}
				else
				{
					m_aobjDefaults = m_aobjPropertyInfoLarge;
				}
			}
		}

		internal virtual void Release()
		{
			// The count never drops below zero. A Release while the count is already zero still
			// runs the teardown below.
			if(m_iReferenceCount > 0)
			{
				m_iReferenceCount--;
			}
			
			if(m_iReferenceCount == 0)
			{
				try
				{
					// Clears the cache and the dirty flag before FreeAll.
					m_objProperties.Clear();
					m_bDirty = false;
					FreeAll();
				}
				catch(SetupPOSException e)
				{
					// A failed FreeAll is only logged, so the singleton is still dropped
					// afterwards.
					Log.Warn(e.Message);
				}

				// After this, the next read of Instance builds a new object that counts from one.
				m_objSingleton = null;
			}
		}
        
		internal override void Refresh()
		{
			// Reading SetupPOSProps.Instance is paired with the Release call at the end of this
			// method.
			SetupPOSProps objSPProps = SetupPOSProps.Instance;

			m_objProperties.Clear();
			m_bDirty = false;
			
			// Used only when GetBoolean succeeds. If it throws, the SmallIcons setter is skipped
			// and the active table stays as it was.
			bool bSmallIcons = true;

			try
			{
				bSmallIcons = objSPProps.GetBoolean("Config.SmallIcons");
				// Swapping the table here means a changed Config.SmallIcons value takes effect on
				// the next Refresh.
				SmallIcons = bSmallIcons;
				// Skipped if reading the boolean threw, because both calls share one try block.
				m_objAssemblyHelper = objSPProps.GetAssemblyHelper("Location.SetupRES");
			}
			catch(SetupPOSException spe)
			{
				// The error is logged and not rethrown, so construction through Instance still
				// finishes when a setting cannot be read.
				Log.Error(spe.Message);
			}

			// Runs whether or not the reads failed, because the catch does not rethrow.
			objSPProps.Release();
		}

		internal override void Save()
		{
			//Nothing to save, because we are read only!
		}

		/// <summary>Use this method to check if image exists in in SetupRES.</summary>
		/// <param name="strImage">Name of the image you want to check.</param>
		/// <returns>true = exists, false = does not exist.</returns>
		internal bool ImageExists(string strImage)
		{
			try
			{
				// The loaded image is discarded; only whether the call succeeds matters.
				GetImage(strImage);
				return true;
			}
			catch (SetupPOSException)
			{
				// Only SetupPOSException counts as "missing"; any other exception type passes
				// through to the caller.
				return false;
			}
		}
	}
}
