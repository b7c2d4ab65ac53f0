/*
 * Gives typed access to named settings whose keys, defaults and allowed types come from a defaults
 * table that subclasses fill. Every getter and setter first calls GetDefault, which finds the
 * key's entry and whose type flags decide whether that accessor may use it. Getters read the
 * stored text and fall back to the entry's default when the text is unusable, and setters write
 * and set the dirty flag only when the value really changes. Streams and assembly helpers handed
 * out are tracked so Free and FreeAll can release them, and loaded images and icons are cached and
 * disposed in FreeAll. GetDefault throws while the reference count is zero, so a subclass must
 * raise it before any accessor works.
 */
namespace com.privato.pos.SetupPOS.prop {
	using System;
	using System.Collections;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using com.privato.pos.SetupPOS.util;
	
	/// <summary> Description of PropertyHandler.
	/// </summary>
	internal abstract class PropertyHandler {
		/// <summary>
		/// Becomes true once any setter stores a changed value; no member shown here sets it back
		/// to false.
		/// </summary>
		virtual internal bool Dirty {
			get {
				return m_bDirty;
			}
			
		}
		/// <summary>
		/// The type flags are distinct powers of two, so one entry's Type may combine several, e.g.
		/// STRING|FILE = 3 passes both the STRING and the FILE checks.
		/// </summary>
		protected internal const int STRING = 1;
		protected internal const int FILE = 2;
		protected internal const int ASSEMBLY = 4;
		protected internal const int IMAGE = 8;
		protected internal const int NUMBER = 16;
		protected internal const int BOOLEAN = 32;
		
		protected internal const System.String TRUE_VALUE = "true";
		protected internal const System.String FALSE_VALUE = "false";
		
		internal abstract void  Refresh();
		internal abstract void  Save();
		/// <summary>
		/// Current stored values; every read passes the entry's default as the second indexer
		/// argument.
		/// </summary>
		protected internal com.privato.pos.SetupPOS.util.Properties m_objProperties = new com.privato.pos.SetupPOS.util.Properties();
		/// <summary>
		/// Table of allowed keys with their defaults and type flags, scanned in order by
		/// GetDefault; a subclass must assign it before any accessor is called.
		/// </summary>
		protected internal PropertyInfo[] m_aobjDefaults;
		protected internal bool m_bDirty = false;
		/// <summary>
		/// Must be non-zero for GetDefault, and with it every accessor, to work.
		/// </summary>
		protected internal int m_iReferenceCount = 0;
        /// <summary>Holds a list of instances
        /// </summary>
		protected internal ArrayList m_objInstances = new ArrayList();
		
        /// <summary>Holds a list of images
        /// </summary>
		protected internal Hashtable m_objImageHash = new Hashtable();
		
		/// <summary>
		/// Source of the entries read by GetImage and GetIcon; while it is null both throw unless
		/// the item is already cached.
		/// </summary>
		protected internal com.privato.pos.SetupPOS.util.AssemblyHelper m_objAssemblyHelper;
		
		/// <summary>
		/// Returns the stored text for a key flagged STRING, with the entry's default given to the
		/// lookup; other keys throw.
		/// </summary>
		virtual internal System.String GetString(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & STRING) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not a STRING");
			
			return m_objProperties[strKey, objPropertyInfo.Value];
		}
		
		virtual internal void  SetString(System.String strKey, System.String strValue)
		{
			// Reading through GetString also checks the key and its STRING flag before anything is
			// written.
			System.String strTemp = GetString(strKey);
			
			// An unchanged value leaves both the stored text and the dirty flag alone.
			if (!strTemp.Equals(strValue))
			{
				m_objProperties[strKey] = strValue;
				m_bDirty = true;
			}
		}
		
		/// <summary>
		/// Parses the stored text as a 64-bit number; if it is not numeric, logs a warning and
		/// parses the default instead, e.g. stored "abc" with default "10" returns 10. Only
		/// FormatException is handled, so an out-of-range number propagates.
		/// </summary>
		virtual internal long GetLong(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & NUMBER) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not a NUMBER");
			
			// Always overwritten by one of the parses or left behind by a throw.
			long lValue = - 1;
			
			try
			{
				lValue = System.Int64.Parse(m_objProperties[strKey, objPropertyInfo.Value]);
			}
			catch (System.FormatException e)
			{
				com.privato.pos.SetupPOS.util.Log.Warn(GetType().FullName + "." + strKey + " not NUMBER");
				
				try
				{
					lValue = System.Int64.Parse(objPropertyInfo.Value);
				}
				catch (System.FormatException ne)
				{
					// Reached only when both the stored text and the default fail to parse.
					throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' default value invalid");
				}
			}
			return lValue;
		}
		
		/// <summary>
		/// Stores the value as its decimal text, so a later GetLong or GetInt parses it back.
		/// </summary>
		virtual internal void  SetLong(System.String strKey, long lValue)
		{
			long lTemp = GetLong(strKey);
			
			if (lTemp != lValue)
			{
				m_objProperties[strKey] = System.Convert.ToString(lValue);
				m_bDirty = true;
			}
		}
		
		/// <summary>
		/// Same fallback as GetLong but in the 32-bit range, so stored text above Int32.MaxValue is
		/// not a FormatException and is not replaced by the default.
		/// </summary>
		virtual internal int GetInt(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & NUMBER) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not a NUMBER");
			
			int iValue = - 1;
			
			try
			{
				iValue = System.Int32.Parse(m_objProperties[strKey, objPropertyInfo.Value]);
			}
			catch (System.FormatException e)
			{
				com.privato.pos.SetupPOS.util.Log.Warn(GetType().FullName + "." + strKey + " not NUMBER");
				
				try
				{
					iValue = System.Int32.Parse(objPropertyInfo.Value);
				}
				catch (System.FormatException ne)
				{
					throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' default value invalid");
				}
			}
			return iValue;
		}
		
		/// <summary>
		/// Compares against GetInt first, which also rejects keys not flagged NUMBER.
		/// </summary>
		virtual internal void  SetInt(System.String strKey, int iValue)
		{
			int iTemp = GetInt(strKey);
			
			if (iTemp != iValue)
			{
				m_objProperties[strKey] = System.Convert.ToString(iValue);
				m_bDirty = true;
			}
		}
		
		/// <summary>
		/// The stored text must be exactly "true" or "false"; any other case such as "TRUE" logs a
		/// warning and the default is used instead.
		/// </summary>
		virtual internal bool GetBoolean(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & BOOLEAN) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not a BOOLEAN");
			
			bool bValue = true;
			System.String strValue = m_objProperties[strKey, objPropertyInfo.Value];
			
			if (TRUE_VALUE.Equals(strValue))
			{
				bValue = true;
			}
			else if (FALSE_VALUE.Equals(strValue))
			{
				bValue = false;
			}
			else
			{
				com.privato.pos.SetupPOS.util.Log.Warn(GetType().FullName + "." + strKey + " not BOOLEAN");
				// The default is lowercased before comparison, so a default of "True" is accepted
				// even though the same stored text is not.
				strValue = objPropertyInfo.Value;
				
				if (TRUE_VALUE.Equals(strValue.ToLower()))
				{
					bValue = true;
				}
				else if (FALSE_VALUE.Equals(strValue.ToLower()))
				{
					bValue = false;
				}
				else
				{
					throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' default value invalid");
				}
			}
			return bValue;
		}
		
		virtual internal void  SetBoolean(System.String strKey, bool bValue)
		{
			bool bTemp = GetBoolean(strKey);
			
			if (bTemp != bValue)
			{
				// Always writes the lowercase constants, so the stored text is read back exactly
				// by GetBoolean.
				m_objProperties[strKey] = (bValue)?TRUE_VALUE:FALSE_VALUE;
				m_bDirty = true;
			}
		}
		
		/// <summary>
		/// Opens the stored path for reading; only a missing file makes it retry with the default
		/// path. The stream is recorded so it must be released through Free or FreeAll.
		/// </summary>
		virtual internal System.IO.Stream GetInputStream(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & FILE) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not a FILE");
			
			System.IO.Stream objStream = null;
			
			try
			{
				objStream = new System.IO.FileStream(m_objProperties[strKey, objPropertyInfo.Value], System.IO.FileMode.Open, System.IO.FileAccess.Read);
			}
			catch (System.IO.FileNotFoundException e)
			{
				com.privato.pos.SetupPOS.util.Log.Warn(GetType().FullName + "." + strKey + " not existing FILE");
				
				try
				{
					objStream = new System.IO.FileStream(objPropertyInfo.Value, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				}
				catch (System.IO.FileNotFoundException ne)
				{
					throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' default value invalid");
				}
			}
			
			// Registered only after a successful open, so a throw above leaves nothing to free.
			m_objInstances.Add(objStream);
			return objStream;
		}
		
		/// <summary>
		/// FileMode.Create creates the file or truncates an existing one; the default path is tried
		/// only when the stored path's directory does not exist.
		/// </summary>
		virtual internal System.IO.Stream GetOutputStream(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & FILE) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not a FILE");

			System.IO.Stream objStream = null;
			
			try
			{
				objStream = new System.IO.FileStream(m_objProperties[strKey, objPropertyInfo.Value], System.IO.FileMode.Create, System.IO.FileAccess.Write);
			}
			catch (System.IO.DirectoryNotFoundException e)
			{
				com.privato.pos.SetupPOS.util.Log.Warn(GetType().FullName + "." + strKey + " not existing FILE");
				
				try
				{
					objStream = new System.IO.FileStream(objPropertyInfo.Value, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				}
				catch (System.IO.DirectoryNotFoundException ne)
				{
					throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' default value invalid");
				}
			}
			
			m_objInstances.Add(objStream);
			return objStream;
		}
		
		/// <summary>
		/// Stores a file path for a FILE key when it differs from the current one by full path; a
		/// file that does not exist is logged and not stored.
		/// </summary>
		virtual internal void  SetFile(System.String strKey, System.IO.FileInfo objValue)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & FILE) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not a FILE");

            System.String strValue = objValue.FullName;
            // Resolving the current value to a full path lets a relative stored path compare equal
            // to the same absolute path.
            System.String strTemp = new FileInfo(m_objProperties[strKey, objPropertyInfo.Value]).FullName;
			
			if (!strTemp.Equals(strValue))
			{
				if (objValue.Exists)
				{
					System.String strCWD = "";
					strCWD = System.Environment.CurrentDirectory;
					// A path under the working directory is stored relative to it, e.g. working
					// directory C:\pos and file C:\pos\img\a.png store img\a.png.
					if (strValue.StartsWith(strCWD))
					{
						strValue = strValue.Substring(strCWD.Length);
						System.Char cFirst = '\\';
						cFirst = System.IO.Path.DirectorySeparatorChar;
						// Drops the separator left at the start after the directory prefix is cut.
						if (strValue[0] == cFirst)
						{
							strValue = strValue.Substring(1);
						}
					}
					m_objProperties[strKey] = strValue;
					m_bDirty = true;
				}
				else
				{
					com.privato.pos.SetupPOS.util.Log.Error("file " + objValue.FullName + " does not exist property " + strKey + " not saved");
				}
			}
		}
		
		/// <summary>
		/// Loads an image from the assembly entry named by the default value, not the stored value,
		/// and caches it under that same name; any load error becomes a SetupPOSException.
		/// </summary>
		virtual internal System.Drawing.Image GetImage(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & IMAGE) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not an IMAGE");
			
			// Check HashTable first
			if (m_objImageHash.ContainsKey(objPropertyInfo.Value))
			{
				return (System.Drawing.Image) m_objImageHash[objPropertyInfo.Value];
			}

            if (m_objAssemblyHelper == null)
            {
                throw new SetupPOSException("Assembly undefined cannot get IMAGE");
            }

			System.Drawing.Image objImage = null;
			
			try
			{
				System.IO.Stream objTemp = m_objAssemblyHelper.GetEntryInputStream(objPropertyInfo.Value);
				objImage = System.Drawing.Image.FromStream(objTemp, true);
			}
			catch (System.Exception myErr)
			{
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' default value invalid");
			}
			
			// Add to HashTable
			m_objImageHash.Add(objPropertyInfo.Value, objImage);
			
			return objImage;
		}
		
		/// <summary>
		/// Same lookup, cache and assembly source as GetImage, but builds an Icon and logs the
		/// underlying error before wrapping it.
		/// </summary>
		virtual internal System.Drawing.Icon GetIcon(System.String strKey)
		{
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & IMAGE) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not an IMAGE");
			
			// Check HashTable first
			if (m_objImageHash.ContainsKey(objPropertyInfo.Value))
			{
				return (System.Drawing.Icon) m_objImageHash[objPropertyInfo.Value];
			}
			
            if (m_objAssemblyHelper == null)
            {
                throw new SetupPOSException("Assembly undefined cannot get IMAGE");
            }

			System.Drawing.Icon objIcon = null;
			
			try
			{
				System.IO.Stream objTemp = m_objAssemblyHelper.GetEntryInputStream(objPropertyInfo.Value);
				objIcon = new System.Drawing.Icon(objTemp);
			}
			catch (System.Exception myErr)
			{
                com.privato.pos.SetupPOS.util.Log.Debug(myErr);
                throw new SetupPOSException("Key '" + strKey + "' default value invalid");
			}
			
			// Add to HashTable
			m_objImageHash.Add(objPropertyInfo.Value, objIcon);
			
			return objIcon;
		}
		
        /// <summary>
        /// When Location.SetupXML names a .dll, the matching *_*.dll device files listed in UnitPackageDeviceList are passed on as well.
        /// </summary>
        /// <param name="strKey">property key</param>
        /// <returns></returns>
		virtual internal com.privato.pos.SetupPOS.util.AssemblyHelper GetAssemblyHelper(System.String strKey)
		{
			// The key must be flagged ASSEMBLY; only Location.SetupXML gets the device file search
			// below.
			PropertyInfo objPropertyInfo = GetDefault(strKey);
			if ((objPropertyInfo.Type & ASSEMBLY) == 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' is not an Assembly");
			
			com.privato.pos.SetupPOS.util.AssemblyHelper objAssemblyHelper = null;
			
			try
			{
                string[] deviceFiles = null;
                try
                {
                    if (strKey.Equals("Location.SetupXML"))
                    {
                        string strSetupXMLValue = m_objProperties[strKey, objPropertyInfo.Value];
                        if (strSetupXMLValue.EndsWith(".dll"))
                        {
                            // Turns the stored name into a pattern for the current directory, e.g.
                            // pos.dll becomes pos_*.dll.
                            string strGlobSetupXMLValue = strSetupXMLValue.Replace(".dll", "_*.dll");
                            deviceFiles = System.IO.Directory.GetFiles(".\\", strGlobSetupXMLValue);
                            ArrayList fileAL = new ArrayList();
                            if (deviceFiles != null && deviceFiles.Length > 0)
                            {
                                // Requires UnitPackageDeviceList to be a STRING entry; if it is
                                // not, GetString throws and the catch below only logs it.
                                string listString = GetString("UnitPackageDeviceList");
                                if (listString != null && listString.Length > 0)
                                {
                                    for (int i = 0; i < deviceFiles.Length; i++)
                                    {
                                        // Takes the text between the first underscore and ".dll"
                                        // plus a semicolon, e.g. .\pos_scanner.dll gives
                                        // "scanner;", and keeps the file only if that text occurs
                                        // in the list.
                                        int idx1 = deviceFiles[i].IndexOf("_");
                                        int idx2 = deviceFiles[i].IndexOf(".dll");
                                        if (idx1 > 0 && idx2 > idx1)
                                        {
                                            string deviceName = deviceFiles[i].Substring(idx1 + 1, idx2 - idx1 - 1) + ";";
                                            if (listString.IndexOf(deviceName) >= 0)
                                            {
                                                fileAL.Add(deviceFiles[i]);
                                            }
                                        }
                                    }
                                    // Replaced only when the list is non-empty; with an empty list
                                    // every file matching the pattern is kept.
                                    deviceFiles = (string[])fileAL.ToArray(typeof(string));
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Warn("File IO error" + e.Message);
                }

                // Passes the device files along only when at least one remains; otherwise only the
                // stored assembly is used.
                if (deviceFiles != null && deviceFiles.Length > 0)
                {
                    objAssemblyHelper = new AssemblyHelper(m_objProperties[strKey, objPropertyInfo.Value], deviceFiles);
                }
                else
                {
                    objAssemblyHelper = new AssemblyHelper(m_objProperties[strKey, objPropertyInfo.Value]);
                }
			}
			catch (com.privato.pos.SetupPOS.util.SetupPOSException e)
			{
				com.privato.pos.SetupPOS.util.Log.Warn(GetType().FullName + "." + strKey + " not existing assembly");
				
				try
				{
					objAssemblyHelper = new com.privato.pos.SetupPOS.util.AssemblyHelper(objPropertyInfo.Value);
				}
				catch (com.privato.pos.SetupPOS.util.SetupPOSException ne)
				{
					throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' default value invalid");
				}
			}
			
			// Recorded so it is released through Free or FreeAll.
			m_objInstances.Add(objAssemblyHelper);
			return objAssemblyHelper;
		}
		
		/// <summary>
		/// Closes only streams this handler gave out; an unknown or already freed stream is just
		/// logged. It is removed from the list before closing, so a failed close is not retried and
		/// surfaces as SetupPOSException.
		/// </summary>
		virtual internal void  Free(System.IO.Stream objStream)
		{
			if (m_objInstances.Contains(objStream))
			{
				m_objInstances.Remove(objStream);
				try
				{
					objStream.Close();
				}
				catch (System.IO.IOException strErrMsg)
				{
					throw new com.privato.pos.SetupPOS.util.SetupPOSException(strErrMsg.Message);
				}
			}
			else
			{
				com.privato.pos.SetupPOS.util.Log.Error("InputStream previously freed or not opened by " + GetType().FullName);
			}
		}
		
		/// <summary>
		/// Only removes the helper from the tracking list; nothing on the helper itself is called.
		/// </summary>
		virtual internal void  Free(com.privato.pos.SetupPOS.util.AssemblyHelper objAssemblyHelper)
		{
			if (m_objInstances.Contains(objAssemblyHelper))
			{
				m_objInstances.Remove(objAssemblyHelper);
			}
			else
			{
				com.privato.pos.SetupPOS.util.Log.Error("AssemblyHelper previously freed or not opened by " + GetType().FullName);
			}
		}
		
		/// <summary>
		/// Releases every tracked item, then disposes and forgets all cached images and icons, and
		/// only after that throws one exception joining all close errors, e.g. two failed closes
		/// give "first, second".
		/// </summary>
		protected internal virtual void  FreeAll()
		{
			System.Text.StringBuilder strErrMsg = new System.Text.StringBuilder("");
			
			// Each pass removes the head entry even when its close fails, so the loop ends.
			while (m_objInstances.Count != 0)
			{
				try
				{
					System.Object objTemp;
					objTemp = m_objInstances[0];
					if (objTemp is System.IO.Stream)
						Free((System.IO.Stream) objTemp);
					else if (objTemp is com.privato.pos.SetupPOS.util.AssemblyHelper)
						Free((com.privato.pos.SetupPOS.util.AssemblyHelper) objTemp);
					else
					{
						com.privato.pos.SetupPOS.util.Log.Warn(objTemp.GetType().FullName + " unknown type opened by " + GetType().FullName);
						
						m_objInstances.Remove(objTemp);
					}
				}
				catch (com.privato.pos.SetupPOS.util.SetupPOSException e)
				{
					if (strErrMsg.Length > 0)
						strErrMsg.Append(", ");
					strErrMsg.Append(e.Message);
				}
			}
			
			// Free Images
			System.Collections.IEnumerator images = m_objImageHash.Values.GetEnumerator();
			while (images.MoveNext())
			{
				System.Object image = images.Current;
				if (image is System.Drawing.Image)
				{
					((System.Drawing.Image) image).Dispose();
				}
				else if (image is System.Drawing.Icon)
				{
					((System.Drawing.Icon) image).Dispose();
				}
				else
				{
					Log.Warn("Unsupported Image type." + image.GetType().Name);
				}
			}
			m_objImageHash.Clear();
			
			if (strErrMsg.Length > 0)
				throw new com.privato.pos.SetupPOS.util.SetupPOSException(strErrMsg.ToString());
		}
		
		/// <summary>
		/// Scans the defaults in order and returns the first entry whose key matches exactly,
		/// case-sensitively; an unknown key throws. Expects the table to hold at least one entry.
		/// </summary>
		virtual protected internal PropertyInfo GetDefault(System.String strKey)
		{
			if (m_iReferenceCount == 0)
			{
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("Reference Count = 0 get new Instance");
			}
			
			int iLoop = 0;
			
			while (!m_aobjDefaults[iLoop].Key.Equals(strKey))
			{
				iLoop++;
				if (iLoop == m_aobjDefaults.Length)
				{
					throw new com.privato.pos.SetupPOS.util.SetupPOSException("Key '" + strKey + "' not found in properties");
				}
			}
			
			return m_aobjDefaults[iLoop];
		}
		
		/// <summary>
		/// Fixed key, default text and type flags of one allowed setting, set only through the
		/// constructor.
		/// </summary>
		protected internal class PropertyInfo {
			protected internal virtual System.String Key {
				get {
					return m_strKey;
				}
				
			}
			protected internal virtual System.String Value {
				get {
					return m_strValue;
				}
				
			}
			protected internal virtual int Type {
				get {
					return m_iType;
				}
				
			}
			private System.String m_strKey;
			private System.String m_strValue;
			private int m_iType;
			
			protected internal PropertyInfo(System.String strKey, System.String strValue, int iType)
			{
				m_strKey = strKey;
				m_strValue = strValue;
				m_iType = iType;
			}
		}
	}
}
