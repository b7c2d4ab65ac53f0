using System;
using System.Globalization;
using SetupPOSException = com.privato.pos.SetupPOS.util.SetupPOSException;
using Log = com.privato.pos.SetupPOS.util.Log;

namespace com.privato.pos.SetupPOS.prop
{
	/// <summary> This property manager provides access to property values specific to the
	/// application.
	/// 
	/// This class is implemented as a singleton.  Call
	/// <code>SetupPOSProps.Instance</code> to get a reference to the single instance.
	/// <code>SetupPOSProps.Release()</code> removes a reference to SetupPOSProps
	/// and removes all cached data if there are no references left.
	/// </summary>
	internal class SetupPOSProps : PropertyHandler
	{
		/// <summary> Gets the singleton instance of SetupPOSProps and
		/// increments the number of references.
		/// 
		/// </summary>
		/// <returns> single instance of SetupPOSProps.
		/// </returns>
		internal static SetupPOSProps Instance
		{
			get
			{
				// The singleton is created without locking, so Instance is meant to be used from
				// one thread.
				if (m_objSingleton == null)
				{
					m_objSingleton = new SetupPOSProps();
				}
				// Each Instance read counts as one reference and must be matched by one Release.
				m_objSingleton.m_iReferenceCount = m_objSingleton.m_iReferenceCount + 1;
				return m_objSingleton;
			}
			
		}

		private const System.String SETUPPOS_PROPS_LOCATION = "SetupPOS.properties";

		internal const System.String SMALLICON = "Config.SmallIcons";
		internal const System.String LOCALE = "Config.Locale";
		internal const System.String TOOLTEXT = "Config.ToolItemText";
		internal const System.String RESOURCE = "Location.SetupRES";
		internal const System.String SETUPXML = "Location.SetupXML";
		internal const System.String SETUPXMLCONFIG = "Stream.SetupXML";
		internal const System.String LOGNAME = "Log.FileName";
		internal const System.String LOGLEVEL = "Log.Level";
		internal const System.String LOGSIZE = "Log.Size";
		internal const System.String POSITIONTREE = "Position.Tree";
		internal const System.String POSITIONX = "Position.x";
		internal const System.String POSITIONY = "Position.y";
		internal const System.String SUPPORTED_DEV_T81 = "Supported.device.TM-T81";
		internal const System.String SUPPORTED_DEV_TMOLD = "Supported.device.TM-OLD";
		internal const System.String UNIT_PACKAGE_DEVICE_LIST = "UnitPackageDeviceList";
		internal const System.String SUPPORTED_DEV_TMLD = "TM-LD";
		internal const System.String UNIT_PACKAGE_DEVICE_LIST_TMT20 = "TM-T20";
		internal const System.String SUPPORTED_DEV_T88III = "Supported.device.TM-T88III";
		internal const System.String DIALOGSIZEY = "Size.AddDialog.Y";
		internal const System.String DIALOGSIZEX = "Size.AddDialog.X";
		internal const System.String SIZEMINY = "Size.Height.Min";
		internal const System.String SIZEY = "Size.Height";
		internal const System.String SIZEMINX = "Size.Width.Min";
		internal const System.String SIZEX = "Size.Width";
		internal const System.String MAXIMIZED = "WindowState.Maximized";
		internal const System.String AUTOEXPAND = "View.AutoExpand";
		internal const System.String OPTION = "View.Option";
		internal const System.String STATUSBAR = "View.StatusBar";
		internal const System.String TOOLBAR = "View.ToolBar";
		internal const System.String OPTION_DEV = "DevCat";
		internal const System.String OPTION_ALPHABETIC = "Alphabetic";
		internal const System.String OPTION_CONNECT = "Connection";
		internal const System.String TREE_MIN_WIDTH = "TreeMinWidth";
		internal const System.String DEVSTATS = "SupportStatistics";
		//
		// for the trace logging
		//
		internal const System.String TRACE = "Upos.tracing";
		internal const System.String TRACEPATH = "Upos.trace.file";
		internal const System.String TRACESIZE = "Upos.trace.max.size";

		private static SetupPOSProps m_objSingleton;
		
		
		private SetupPOSProps()
		{
			m_aobjDefaults = new PropertyInfo[]{new PropertyInfo(SMALLICON, TRUE_VALUE, BOOLEAN), new PropertyInfo(LOCALE, System.Globalization.CultureInfo.CurrentCulture.Name, STRING), new PropertyInfo(TOOLTEXT, TRUE_VALUE, BOOLEAN), new PropertyInfo(RESOURCE, "Thermal.opos.tm.setup.resource.dll", FILE | ASSEMBLY), new PropertyInfo(SETUPXML, "Thermal.opos.tm.setup.xml.dll", FILE | ASSEMBLY), new PropertyInfo(SETUPXMLCONFIG, "SetupXML.SetupXml.setup", STRING), new PropertyInfo(LOGNAME, "SetupPOS.log", STRING), new PropertyInfo(LOGLEVEL, "0", NUMBER), new PropertyInfo(LOGSIZE, "1000", NUMBER), new PropertyInfo(POSITIONTREE, "300", NUMBER), new PropertyInfo(TREE_MIN_WIDTH, "150", NUMBER), new PropertyInfo(POSITIONX, "-1", NUMBER), new PropertyInfo(POSITIONY, "-1", NUMBER), new PropertyInfo(SUPPORTED_DEV_T81, "-1", STRING), new PropertyInfo(SUPPORTED_DEV_TMOLD, "-1", STRING), new PropertyInfo(UNIT_PACKAGE_DEVICE_LIST, "", STRING), new PropertyInfo(SUPPORTED_DEV_T88III, "-1", STRING), new PropertyInfo(DIALOGSIZEY, "480", NUMBER), new PropertyInfo(DIALOGSIZEX, "360", NUMBER), new PropertyInfo(SIZEMINY, "535", NUMBER), new PropertyInfo(SIZEY, "535", NUMBER), new PropertyInfo(SIZEMINX, "640", NUMBER), new PropertyInfo(SIZEX, "640", NUMBER), new PropertyInfo(MAXIMIZED, FALSE_VALUE, BOOLEAN), new PropertyInfo(AUTOEXPAND, TRUE_VALUE, BOOLEAN), new PropertyInfo(OPTION, OPTION_DEV, STRING), new PropertyInfo(STATUSBAR, TRUE_VALUE, BOOLEAN), new PropertyInfo(TOOLBAR, TRUE_VALUE, BOOLEAN), new PropertyInfo(DEVSTATS, "1", NUMBER), new PropertyInfo(TRACE, FALSE_VALUE, BOOLEAN), new PropertyInfo(TRACEPATH, "trace.log", STRING), new PropertyInfo(TRACESIZE, "1000", NUMBER)};
			// Marking the object dirty makes Refresh load the file in the constructor, and the
			// defaults above remain for any key the file lacks.
			m_bDirty = true;  // always treat this as needing an update.
			Refresh();
		}

        /// <summary> Releases one reference to this object (decrements the count by 1).
        /// 
        /// If the reference count goes to 0, m_objSingleton is set to null to ensure
        /// that the single instance is destroyed.
        /// 
        /// </summary>
        internal virtual void Release()
		{
			if (m_iReferenceCount > 0)
			{
				m_iReferenceCount = m_iReferenceCount - 1;
			}
			// When the count reaches zero the cached values are dropped, and the next Instance
			// call reloads them from disk.
			if (m_iReferenceCount == 0)
			{
				try
				{
					m_objProperties.Clear();
					// Dirty is cleared before the cleanup, so a Save after the last Release writes
					// nothing.
					m_bDirty = false;
					FreeAll();
				}
				catch (SetupPOSException objExe)
				{
					Log.Warn(objExe.Message);
				}
				m_objSingleton = null;
			}
		}
		
		/// <summary> Refreshes the in-memory cache of properties from the cached copy
		/// on disk (if it is not stale).
		/// 
		/// </summary>
		internal override void Refresh()
		{
			if (m_bDirty)
			{
				m_objProperties.Clear();
				m_bDirty = false;
				try
				{
					// A missing or unreadable file is only logged, and the defaults are used
					// instead.
					m_objProperties.Load(SETUPPOS_PROPS_LOCATION);
				}
				catch (System.Exception)
				{
					Log.Warn("could not access SetupPOS.properties");
				}
			}
		}
		
        /// <summary> Saves the cached copy of properties to disk (if the
        /// in-memory copy is dirty).
        /// 
        /// </summary>
        internal override void Save()
		{
			if (m_bDirty)
			{
				Localize objLocalize = Localize.Instance;
				try
				{
					m_objProperties.Save(SETUPPOS_PROPS_LOCATION, objLocalize.GetString("FileHeader") + objLocalize.GetString("Copyright"));
				}
				catch (SetupPOSException objExe)
				{
					Log.Error(objExe);
				}
				catch (System.Exception)
				{
					Log.Error("could not access SetupPOS.properties");
				}
				finally
				{
					objLocalize.Release();
				}
				// Dirty is cleared even when the save fails, so the same changes are not retried
				// on a later Save.
				m_bDirty = false;
			}
		}
	}
}
