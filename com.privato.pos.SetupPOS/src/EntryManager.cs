using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using com.privato.pos.SetupPOS.util;
using opos.process;

namespace com.privato.pos.SetupPOS {
	
	/// <summary>
	/// This class manages the list of Point Of Service Devices by reading and writing the XML Configuration File.  
	/// It is a Singleton class.
	/// </summary>
	internal class EntryManager {
	
		/// <summary>
		/// Regsitry Location of Point of Service Configuration
		/// </summary>
		private const string REGISTRY_SUBKEY = "SOFTWARE\\POSfor.NET";

		/// <summary>
		/// Regsitry Location of Point of Service Configuration
		/// </summary>
		private const string REGISTRY_SUBKEY_WOW6432NODE = "SOFTWARE\\Wow6432Node\\POSfor.NET";

		/// <summary>
		/// Regsitry Key for location the Point of Service Configuration
		/// </summary>
		private const string REGISTRY_VALUE = "Configuration";

		/// <summary>
		/// XML Tag for Property Elements
		/// </summary>
		private const string XML_PROPERTY = "Property";
		
		/// <summary>
		/// XML Tag for LogicalName Elements
		/// </summary>
		private const string XML_LOGICALNAME = "LogicalName";

		/// <summary>
		/// XML Tag for Device Elemenets
		/// </summary>
		private const string XML_DEVICE = "Device";
		
		/// <summary>
		/// XML Tag for ServiceObject Elements
		/// </summary>
		private const string XML_SERVICEOBJECT = "ServiceObject";

		/// <summary>
		/// XML Tag for PointOfServiceConfig Elements
		/// </summary>
		private const string XML_POSCONFIG = "PointOfServiceConfig";

		/// <summary>
		/// XML Attribute for a Property element name
		/// </summary>
		private const string ATTRIB_PROPERTY_NAME = "Name";

		/// <summary>
		/// XML Attribute for a Property element value
		/// </summary>
		private const string ATTRIB_PROPERTY_VALUE = "Value";

		/// <summary>
		/// XML Attribute for a Logical Name element name
		/// </summary>
		private const string ATTRIB_LOGICALNAME_NAME = "Name";

		/// <summary>
		/// XML Attribute for a Device element HardwarePath
		/// </summary>
		private const string ATTRIB_DEVICE_PATH = "HardwarePath";

		/// <summary>
		/// XML Attribute for a Device element HardwareId
		/// </summary>
		private const string ATTRIB_DEVICE_ID = "HardwareId";

		/// <summary>
		/// XML Attribute for a Device element Default
		/// </summary>
		private const string ATTRIB_DEVICE_DEFAULT = "Default";

		/// <summary>
		/// XML Attribute for a Device element PnP
		/// </summary>
		private const string ATTRIB_DEVICE_PNP = "PnP";

		/// <summary>
		/// XML Attribute for a Device element Enabled
		/// </summary>
		private const string ATTRIB_DEVICE_ENABLED = "Enabled";

		/// <summary>
		/// XML Attribute for a Service Object element Type
		/// </summary>
		private const string ATTRIB_SERVICEOBJECT_TYPE = "Type";

		/// <summary>
		/// XML Attribute for a Service Object element Name
		/// </summary>
		private const string ATTRIB_SERVICEOBJECT_NAME = "Name";

		/// <summary>
		/// XML Attribute for a PointOfServiceConfig element Version
		/// </summary>
		private const string ATTRIB_POSCONFIG_VERSION = "Version";

		/// <summary>
		/// Version Number
		/// </summary>
		private const string VALUE_VERSION = "1.0";

		/// <summary>
		/// "Yes" string value
		/// </summary>
		private const string VALUE_YES = "yes";

		/// <summary>
		/// "No" string value
		/// </summary>
		private const string VALUE_NO = "no";

		/// <summary>
		/// Property Name of Entry.LogicalName property
		/// </summary>
		internal const string PROP_LOGICALNAME_NAME = "LogicalName.Name";

		/// <summary>
		/// Property Name of Device.HardwarePath property
		/// </summary>
		internal const string PROP_DEVICE_PATH = "Device.HardwarePath";

		/// <summary>
		/// Property Name of Device.HardwareId property
		/// </summary>
		internal const string PROP_DEVICE_ID = "Device.HardwareId";

		/// <summary>
		/// Property Name of Device.Default property
		/// </summary>
		internal const string PROP_DEVICE_DEFAULT = "Device.Default";

		/// <summary>
		/// Property Name of Device.PnP property
		/// </summary>
		internal const string PROP_DEVICE_PNP = "Device.PnP";

		/// <summary>
		/// Property Name of Device.Enabled property
		/// </summary>
		internal const string PROP_DEVICE_ENABLED = "Device.Enabled";

		/// <summary>
		/// Property Name of ServiceObject.Type property
		/// </summary>
		internal const string PROP_SERVICEOBJECT_TYPE = "ServiceObject.Type";

		/// <summary>
		/// Property Name of ServiceObject.Name property
		/// </summary>
		internal const string PROP_SERVICEOBJECT_NAME = "ServiceObject.Name";

		/// <summary>
		/// Property Name of PointOfServiceConfig.Version property
		/// </summary>
		internal const string PROP_POSCONFIG_VERSION = "PointOfServiceConfig.Version";

		/// <summary>
		/// XML Document Introductory Statment
		/// </summary>
		private const string FILE_INTRO = "<?xml version=\"1.0\"?>";

		/// <summary>
		/// PointOfServiceConfig Element
		/// </summary>
		private const string FILE_POSCONFIG_IN = "<PointOfServiceConfig Version=\"1.0\">";

		/// <summary>
		/// End of a PointOfServiceConfig Element
		/// </summary>
		private const string FILE_POSCONFIG_OUT = "</PointOfServiceConfig>";

		/// <summary>
		/// ServiceObject Element
		/// </summary>
		private const string FILE_SERVICEOBJECT_IN = "	<ServiceObject Type=\"{0}\" Name=\"{1}\">";

		/// <summary>
		/// End of a ServiceObject Element
		/// </summary>
		private const string FILE_SERVICEOBJECT_OUT = "	</ServiceObject>";

		/// <summary>
		/// Device Element
		/// </summary>
		private const string FILE_DEVICE_PATH = "		<Device HardwarePath=\"{0}\"";

		/// <summary>
		/// Device Element
		/// </summary>
		private const string FILE_DEVICE_ID = " HardwareId=\"{0}\"";
		
		/// <summary>
		/// Device Element
		/// </summary>
		private const string FILE_DEVICE_DEFAULT = " Default=\"{0}\"";
		
		/// <summary>
		/// Device Element
		/// </summary>
		private const string FILE_DEVICE_PNP = " PnP=\"{0}\"";
		
		/// <summary>
		/// Device Element
		/// </summary>
		private const string FILE_DEVICE_ENABLED = " Enabled=\"{0}\"";
		
		private const string FILE_DEVICE_TERM = ">";

		private const string FILE_DEVICE_OUT = "		</Device>";

		/// <summary>
		/// LogicalName Element
		/// </summary>
		private const string FILE_LOGICALNAME = "			<LogicalName Name=\"{0}\" />";

		/// <summary>
		/// Property Element
		/// </summary>
		private const string FILE_PROPERTY = "			<Property Name=\"{0}\" Value=\"{1}\" />";
	
		/// <summary>
		/// Singleton Instace
		/// </summary>
		private static EntryManager m_objSingleton;
		
		/// <summary>
		/// Location of the XML Configuration File
		/// </summary>
		private string m_strFilename;
		public string device_check;
		public bool device_Duplicate;
		/// <summary>
		/// Gets the Configuration File Name
		/// </summary>
		protected internal static string Filename {
			get {
				RegistryKey objRegistryKey = null;	// Keep the compiler happy;

				try {
					// On a 64-bit operating system the key is read under Wow6432Node, whatever the
					// bitness of this process.
					if(ProcessBitness.Is64BitOperatingSystem()) {
						objRegistryKey = Registry.LocalMachine.OpenSubKey(REGISTRY_SUBKEY_WOW6432NODE);
					} else {
						objRegistryKey = Registry.LocalMachine.OpenSubKey(REGISTRY_SUBKEY);
					}
				} catch(Exception) {
					// If the key is missing, OpenSubKey returns null rather than throwing; that case
					// is handled below.
					return null;
				}
				if(objRegistryKey == null) {
					return null;
				}
				string objReturnValue = (string) objRegistryKey.GetValue(REGISTRY_VALUE);
				objRegistryKey.Close();
				return objReturnValue;
			}
		}

		/// <summary>
		/// Determines if the POS For .Net installation is valid.
		/// </summary>
		public static bool ValidInstallation {
			get {
				try {
					// This only checks that the registered path is a usable path string. It does
					// not check that the file exists.
					new FileInfo(Filename);
					return true;
				} catch {
					return false;
				}
			}
		}
		
		/// <summary>
		/// Determines if the current user has access to the XML Configuration File
		/// </summary>
		public static bool AccessPermission {
			get {
				try {
					FileInfo objFile = new FileInfo(Filename);
					// A file created only for this probe is deleted again, so checking access
					// leaves nothing behind.
					bool blnCreate = !objFile.Exists;
					FileStream objFileStream = objFile.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite);
					objFileStream.Close();
					if(blnCreate) {
						objFile.Delete();
					}
					return true;
				} catch {
					return false;
				}
			}
		}

		/// <summary>
		/// Gets an instance of the EntryManager
		/// </summary>
		public static EntryManager Instance {
			get {
				// A failed construction leaves the singleton null, so the next access tries again.
				// Callers must handle a null instance.
				if(m_objSingleton == null) {
					try {
						m_objSingleton = new EntryManager(Filename);
					} catch {
						m_objSingleton = null;
					}
				}
				return m_objSingleton;
			}
		}
		
		/// <summary>
		/// List of Entries that represent Point of Service Devices
		/// </summary>
		private ArrayList m_listEntries = new ArrayList();
		
		/// <summary>
		/// Constructor, called internall as part of the Singleton design patter.  The singleton is applicable
		/// because only one process may access the XML Configuration file at a time.
		/// </summary>
		/// <param name="strFilename">XML Configuration File</param>
		private EntryManager(string strFilename) {
			m_strFilename = strFilename;
			try {
				// Configuration errors reported as SetupPOSException are only logged, so the
				// manager still opens with whatever entries were read before the error.
				Restore();
			} catch(SetupPOSException ex) {
				Log.Warn(ex);
			}
		}

		/// <summary>
		/// This method updates current XML configuration menory to XML file.
		/// </summary>
		public void Update() {
			Export(m_strFilename);
		}

		/// <summary>
		/// This method restores XML configuration from XML file to memory .
		/// </summary>
		public void Restore() {
			m_listEntries.Clear();
			FileStream objFileStream = null;
			XmlTextReader objXmlTextReader = null;
			string strServiceObjectName = null;
			string strServiceObjectType = null;
			Entry objEntry = null;

			string strLogicalNameName, strVersion, strPropertyName, strPropertyValue, strHardwarePath;
			XmlNodeType objXmlNodeType;
			int intCounter;
			string strNextProperty;

			try {
				objFileStream = new FileStream(m_strFilename, FileMode.Open);
				objXmlTextReader = new XmlTextReader(objFileStream);
				// Setting the resolver to null stops external entities and DTDs from being fetched
				// while the file is parsed.
				objXmlTextReader.XmlResolver = null;
				
				while(objXmlTextReader.Read()) {
					objXmlNodeType = objXmlTextReader.NodeType;
					switch(objXmlNodeType) {
						case XmlNodeType.Element: 
							switch(objXmlTextReader.Name) {
								case XML_PROPERTY:
									// A Property element outside a Device is ignored, because
									// there is no entry to hold it.
									if(objEntry == null) {
										Log.Error("Configuration XML Error, Property appears outside of Device");
										continue;
									}
									if(objXmlTextReader.HasAttributes) {
										strPropertyName = null;
										strPropertyValue = null;
										while(objXmlTextReader.MoveToNextAttribute()) {
											switch(objXmlTextReader.Name) {
												case ATTRIB_PROPERTY_NAME: 
													strPropertyName = objXmlTextReader.Value;
													break;
												case ATTRIB_PROPERTY_VALUE: 
													strPropertyValue = objXmlTextReader.Value;
													break;
												default: 
													Log.Error("Configuration XML Error, Unknown Property Attribute " + objXmlTextReader.Name + " = " + objXmlTextReader.Value);
													break;
											}
										}
										if((strPropertyName != null) && (strPropertyValue != null)) {
											objEntry[strPropertyName] = strPropertyValue;
										}
										objXmlTextReader.MoveToElement();
									}
									break;
								case XML_DEVICE:
									// A Device that appears outside any ServiceObject still
									// creates an entry, with null Type and Name. Export later logs
									// and skips that entry.
									if(objEntry == null) {
										objEntry = new Entry();
										objEntry[PROP_SERVICEOBJECT_TYPE] = strServiceObjectType;
										objEntry[PROP_SERVICEOBJECT_NAME] = strServiceObjectName;
									}
									if(objXmlTextReader.HasAttributes) {
										strHardwarePath = null;
										while(objXmlTextReader.MoveToNextAttribute()) {
											switch(objXmlTextReader.Name) {
												case ATTRIB_DEVICE_PATH:
													strHardwarePath = objXmlTextReader.Value;
													break;
												case ATTRIB_DEVICE_ID:
													objEntry[PROP_DEVICE_ID] = objXmlTextReader.Value;
													break;
												case ATTRIB_DEVICE_DEFAULT:
													objEntry[PROP_DEVICE_DEFAULT] = objXmlTextReader.Value;
													break;
												case ATTRIB_DEVICE_PNP:
													objEntry[PROP_DEVICE_PNP] = objXmlTextReader.Value;
													break;
												case ATTRIB_DEVICE_ENABLED:
													objEntry[PROP_DEVICE_ENABLED] = objXmlTextReader.Value;
													break;
												default:
													Log.Error("Configuration XML Error, Unknown Device Attribute " + objXmlTextReader.Name + " = " + objXmlTextReader.Value);
													break;
											}
										}
										objXmlTextReader.MoveToElement();
										if(strHardwarePath == null) {
											Log.Error("Configuration XML Error, HardwarePath Attributes required for Device");
										} else {
											objEntry[PROP_DEVICE_PATH] = strHardwarePath;
										}
									} else {
										Log.Error("Configuration XML Error, HardwarePath Attributes required for Device");
									}
									// A self-closing Device element gets no EndElement node, so
									// the entry must be added here or it would be lost.
									if(objXmlTextReader.IsEmptyElement) {
										// A duplicate logical name or hardware path is logged by
										// RestoreEntry and the entry is still kept, so the
										// remaining devices are read as well.
										RestoreEntry(objEntry);
										objEntry = null;
									}
									break;
								case XML_LOGICALNAME:
									if(objEntry != null) {
										if(objXmlTextReader.HasAttributes) {
											strLogicalNameName = null;
											while(objXmlTextReader.MoveToNextAttribute()) {
												switch(objXmlTextReader.Name) {
													case ATTRIB_LOGICALNAME_NAME:
														strLogicalNameName = objXmlTextReader.Value;
														break;
													default: 
														Log.Error("Configuration XML Error, Unknown LogicalName Attribute " + objXmlTextReader.Name + " = " + objXmlTextReader.Value);
														break;
												}
											}
											objXmlTextReader.MoveToElement();
											if(strLogicalNameName != null) {
												// A repeated LogicalName element is stored under the
												// first free numbered key, so the second name in a
												// Device becomes LogicalName.Name.2 and the third
												// becomes LogicalName.Name.3. Export and
												// GetLogicalNames read them back in that order.
												strNextProperty = PROP_LOGICALNAME_NAME;
												intCounter = 2;
												while(objEntry[strNextProperty] != null) {
													strNextProperty = PROP_LOGICALNAME_NAME + '.' + intCounter;
													intCounter++;
												}
												objEntry[strNextProperty] = strLogicalNameName;
											}
										}
									} else {
										Log.Error("Configuration XML Error, LogicalName appears outside of Device");
									}
									break;
								case XML_SERVICEOBJECT:
									if(objXmlTextReader.HasAttributes) {
										strServiceObjectName = null;
										strServiceObjectType = null;
										while(objXmlTextReader.MoveToNextAttribute()) {
											switch(objXmlTextReader.Name) {
												case ATTRIB_SERVICEOBJECT_NAME:
													strServiceObjectName = objXmlTextReader.Value;
													break;
												case ATTRIB_SERVICEOBJECT_TYPE:
													strServiceObjectType = objXmlTextReader.Value;
													break;
												default:
													Log.Error("Configuration XML Error, Unknown ServiceObject Attribute " + objXmlTextReader.Name + " = " + objXmlTextReader.Value);
													break;
											}
										}
										if((strServiceObjectName == null) || (strServiceObjectType == null)) {
											Log.Error("Configuration XML Error, Name and Type Attributes required for ServiceObject");
										}
										objXmlTextReader.MoveToElement();
									} else {
										Log.Error("Configuration XML Error, Name and Type Attributes required for ServiceObject");
									}
									// A self-closing ServiceObject element has no EndElement node,
									// so its Type and Name are cleared here so they do not carry
									// over to later Devices.
									if(objXmlTextReader.IsEmptyElement) {
										strServiceObjectName = null;
										strServiceObjectType = null;
									}
									break;
								case XML_POSCONFIG:
									if(objXmlTextReader.HasAttributes) {
										strVersion = null;
										while(objXmlTextReader.MoveToNextAttribute()) {
											switch(objXmlTextReader.Name) {
												case ATTRIB_POSCONFIG_VERSION:
													strVersion = objXmlTextReader.Value;
													break;
												default:
													Log.Error("Configuration XML Error, Unknown PointOfServiceConfig Attribute " + objXmlTextReader.Name + " = " + objXmlTextReader.Value);
													break;
											}
										}
										if(strVersion == null) {
											Log.Error("Configuration XML Error, Version Attribute required for PointOfServiceConfig");
										} else {
											// A wrong or missing version is only logged, and
											// parsing continues.
											if(strVersion != VALUE_VERSION) {
												Log.Error("Configuration XML Error, Invalid Version Attribute in PointOfServiceConfig " + strVersion);
											}
										}
										objXmlTextReader.MoveToElement();
									} else {
										Log.Error("Configuration XML Error, Version Attribute required for PointOfServiceConfig");
									}
									break;
								default:
									Log.Error("Unknown element name = " + objXmlTextReader.Name);
									break;
							}
							break;
						case XmlNodeType.EndElement:
							switch(objXmlTextReader.Name) {
								case XML_POSCONFIG:
									break;
								case XML_DEVICE:
									if(objEntry != null) {
										RestoreEntry(objEntry);
										objEntry = null;
									}
									break;
								case XML_SERVICEOBJECT:
									strServiceObjectName = null;
									strServiceObjectType = null;
									break;
								default: 
									Log.Error("Unknown or unexpected element terminator name = " + objXmlTextReader.Name);
									break;
							}
							break;
					}
				}
			} catch(FileNotFoundException) {
			} finally {
				if(objXmlTextReader != null) {
					objXmlTextReader.Close();
				}
				if(objFileStream != null) {
					objFileStream.Close();
				}
			}
		}

		/// <summary>
		/// Adds an Entry read from the configuration file, keeping it even when it conflicts with an existing Entry.
		/// </summary>
		/// <param name="objEntry">Entry read from the file</param>
		private void RestoreEntry(Entry objEntry) {
			try {
				AddEntry(objEntry);
			} catch(SetupPOSException ex) {
				Log.Warn(ex);
				objEntry.Notify = true;
				m_listEntries.Add(objEntry);
			}
		}

		/// <summary>
		/// This helpfer method gets the next Entry in the ArrayList according to the specified parameters.
		/// </summary>
		/// <param name="objList">Sorce Entry list</param>
		/// <param name="strType">Attempt to match Service Type</param>
		/// <param name="strName">Attempt to match Service name</param>
		/// <returns>Entry that matches one of the specified requirements</returns>
		private Entry GetNextEntry(ArrayList objList, string strType, string strName) {
			// An empty list ends the Export loop. A null type or name means no ServiceObject group
			// is open, so the head of the list starts the next group.
			if(objList.Count == 0) {
				return null;
			}
			if((strType == null) || (strName == null)) {
				Entry objReturnValue = (Entry) objList[0];
				objList.RemoveAt(0);
				return objReturnValue.Clone();
			}
			foreach(Entry objEntry in objList) {
				// The == operator on strings compares by value, so entries from different Entry
				// objects group together when their text matches.
				if((objEntry[PROP_SERVICEOBJECT_TYPE] == strType) && (objEntry[PROP_SERVICEOBJECT_NAME] == strName)) {
					objList.Remove(objEntry);
					return objEntry.Clone();
				}
			}
			foreach(Entry objEntry in objList) {
				if(objEntry[PROP_SERVICEOBJECT_TYPE] == strType) {
					objList.Remove(objEntry);
					return objEntry.Clone();
				}
			}
			foreach(Entry objEntry in objList) {
				if(objEntry[PROP_SERVICEOBJECT_NAME] == strName) {
					objList.Remove(objEntry);
					return objEntry.Clone();
				}
			}
			// When nothing matches the open group, the head entry is returned, and Export closes
			// the current ServiceObject element because its type or name differs.
			Entry objReturnValue2 = (Entry) objList[0];
			objList.RemoveAt(0);
			return objReturnValue2.Clone();
		}

		//This is helper method is used to check duplication of LogicalDeviceName.
		public bool Check_DuplicateEntry(string logicalDeviceName) {
			if( m_listEntries != null) {
				int counter = 0;
				foreach(Entry e in m_listEntries) 
				{
					string logicalName = e[PROP_LOGICALNAME_NAME];
					if(logicalDeviceName == logicalName) {
						counter = counter+1;
					}
				}
				// True only when two or more entries share the name, because the entry being
				// checked is itself counted once. Only the first logical name of each entry is
				// compared.
				if (counter > 1) {
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
		/// <summary>
		/// This method exports all the Point of Service Devices that are managed by PosForNET to the specified file
		/// </summary>
		/// <param name="strFileName">Destination file for the export</param>
		public void Export(string strFileName) {
			StreamWriter objStreamWriter = null;
			
			try {
				objStreamWriter = new StreamWriter(strFileName, false, Encoding.UTF8);

				// Make a copy of the List of Entries
				ArrayList objList = new ArrayList();
				foreach(Entry objEntry in m_listEntries) {
					objList.Add(objEntry);
				}
	
				objStreamWriter.WriteLine(FILE_INTRO);
				objStreamWriter.WriteLine(FILE_POSCONFIG_IN);
				Entry objNextEntry = null;
				string strNextServiceObjectType = null;
				string strNextServiceObjectName = null;
				bool blnServiceObjectStarted = false;
				
				// GetNextEntry prefers an entry with the same ServiceObject Type and Name as the
				// open group, then the same Type, then the same Name, then the head of the list.
				// This keeps devices of one ServiceObject together, so each group is written under
				// a single ServiceObject element where possible.
				while((objNextEntry = GetNextEntry(objList, strNextServiceObjectType, strNextServiceObjectName)) != null) {
					// Notify is switched off on the clone before its properties are cleared below,
					// so clearing them for output does not notify anything.
					objNextEntry.Notify = false;
					if(!(blnServiceObjectStarted)) {
						strNextServiceObjectType = objNextEntry[PROP_SERVICEOBJECT_TYPE];
						strNextServiceObjectName = objNextEntry[PROP_SERVICEOBJECT_NAME];
						if((strNextServiceObjectType == null) || (strNextServiceObjectName == null)) {
							Log.Error("Both ServiceObject.Type and ServiceObject.Name must not be null");
							continue;
						}
						objStreamWriter.WriteLine(FILE_SERVICEOBJECT_IN, Properties.Encode(strNextServiceObjectType), Properties.Encode(strNextServiceObjectName));
						blnServiceObjectStarted = true;
					} else {
						// A change in either Type or Name closes the open ServiceObject element
						// before a new one is started. If the new entry lacks a Type or Name, no
						// group is left open and the entry is skipped.
						if((strNextServiceObjectType != objNextEntry[PROP_SERVICEOBJECT_TYPE]) || (strNextServiceObjectName != objNextEntry[PROP_SERVICEOBJECT_NAME])) {
							objStreamWriter.WriteLine(FILE_SERVICEOBJECT_OUT);
							blnServiceObjectStarted = false;
							strNextServiceObjectType = objNextEntry[PROP_SERVICEOBJECT_TYPE];
							strNextServiceObjectName = objNextEntry[PROP_SERVICEOBJECT_NAME];
							if((strNextServiceObjectType == null) || (strNextServiceObjectName == null)) {
								Log.Error("Both ServiceObject.Type and ServiceObject.Name must not be null");
								continue;
							}
							objStreamWriter.WriteLine(FILE_SERVICEOBJECT_IN, Properties.Encode(strNextServiceObjectType), Properties.Encode(strNextServiceObjectName));
							blnServiceObjectStarted = true;
						}
					}
					// Each property is cleared once written as an attribute or child element, so
					// the generic Property loop below writes only what is left. This works because
					// GetNextEntry returns clones and the managed entries keep their values.
					objNextEntry[PROP_SERVICEOBJECT_TYPE] = null;
					objNextEntry[PROP_SERVICEOBJECT_NAME] = null;
					if(objNextEntry[PROP_DEVICE_PATH] == null) {
						Log.Error("Device.HardwarePath must not be null");
					} else {
						objStreamWriter.Write(FILE_DEVICE_PATH, Properties.Encode(objNextEntry[PROP_DEVICE_PATH]));
						objNextEntry[PROP_DEVICE_PATH] = null;
						
						if(objNextEntry[PROP_DEVICE_ID] != null) {
							objStreamWriter.Write(FILE_DEVICE_ID, Properties.Encode(objNextEntry[PROP_DEVICE_ID]));
							objNextEntry[PROP_DEVICE_ID] = null;
						}

						if(objNextEntry[PROP_DEVICE_DEFAULT] != null) {
							// Default, PnP and Enabled are written only when they are exactly
							// "yes" or "no" in lower case. Any other value is dropped from the
							// output but still cleared, so it does not reappear as a generic
							// Property.
							if(objNextEntry[PROP_DEVICE_DEFAULT] == VALUE_YES || objNextEntry[PROP_DEVICE_DEFAULT] == VALUE_NO) {
								objStreamWriter.Write(FILE_DEVICE_DEFAULT, objNextEntry[PROP_DEVICE_DEFAULT]);
							}
							objNextEntry[PROP_DEVICE_DEFAULT] = null;
						}

						if(objNextEntry[PROP_DEVICE_PNP] != null) {
							if(objNextEntry[PROP_DEVICE_PNP] == VALUE_YES || objNextEntry[PROP_DEVICE_PNP] == VALUE_NO) {
								objStreamWriter.Write(FILE_DEVICE_PNP, objNextEntry[PROP_DEVICE_PNP]);
							}
							objNextEntry[PROP_DEVICE_PNP] = null;
						}

						if(objNextEntry[PROP_DEVICE_ENABLED] != null) {
							if(objNextEntry[PROP_DEVICE_ENABLED] == VALUE_YES || objNextEntry[PROP_DEVICE_ENABLED] == VALUE_NO) {
								objStreamWriter.Write(FILE_DEVICE_ENABLED, objNextEntry[PROP_DEVICE_ENABLED]);
							}
							objNextEntry[PROP_DEVICE_ENABLED] = null;
						}

						objStreamWriter.WriteLine(FILE_DEVICE_TERM);
						// Logical names are stored as LogicalName.Name, LogicalName.Name.2,
						// LogicalName.Name.3 and so on, and the first missing index ends the
						// sequence. For example, names A, B and C live under Name, Name.2 and
						// Name.3.
						string strNextProperty = PROP_LOGICALNAME_NAME;
						int intCounter = 2;
						while(objNextEntry[strNextProperty] != null) {
							objStreamWriter.WriteLine(FILE_LOGICALNAME, Properties.Encode(objNextEntry[strNextProperty]));
							objNextEntry[strNextProperty] = null;
							strNextProperty = PROP_LOGICALNAME_NAME + '.' + intCounter;
							intCounter++;
						}
					
						// Remaining properties are written in sorted name order, so an export of
						// the same data always produces the same file. Names are written without
						// encoding and values are encoded.
						string[] arrProperties = objNextEntry.AllProperties;
						Array.Sort(arrProperties);
						foreach(string strPropertyName in arrProperties) {
							string strPropertyValue = objNextEntry[strPropertyName];
							if(strPropertyValue != null) {
								objStreamWriter.WriteLine(FILE_PROPERTY, strPropertyName, Properties.Encode(strPropertyValue));
							}
						}
						objStreamWriter.WriteLine(FILE_DEVICE_OUT);
					}
				}
				// Only a group that is still open is closed here. A group abandoned because of a
				// null Type or Name was never opened.
				if(blnServiceObjectStarted) {
					objStreamWriter.WriteLine(FILE_SERVICEOBJECT_OUT);
				}
				objStreamWriter.WriteLine(FILE_POSCONFIG_OUT);
			} finally {
				if(objStreamWriter != null) {
					objStreamWriter.Close();
				}
			}			
		}

		/// <summary>
		/// This method imports the specified XML Configuration file managed by PosForNET.  This will add the missing entries
		/// and return the errors as an array of SetupPOSException objects.
		/// </summary>
		/// <param name="strFilename">The XML Configuration File</param>
		/// <returns>Array of Errors</returns>
		public SetupPOSException[] Import(string strFilename) {
			// The import file is read by a separate manager, so the entries of the current list
			// are not touched while reading.
			EntryManager objEntryManager = new EntryManager(strFilename);
			Entry[] arrEntries = objEntryManager.GetEntries();

			ArrayList arrErrors = new ArrayList();
			foreach(Entry objEntry in arrEntries) {
				try {
					// Each entry is added on its own, so one conflict does not stop the rest.
					// Conflicting entries are returned as errors and are not added.
					AddEntry(objEntry);
				} catch (SetupPOSException ex) {
					arrErrors.Add(ex);
				}
			}
			return (SetupPOSException[]) arrErrors.ToArray(typeof(SetupPOSException));
		}

		/// <summary>
		/// This method returns a list of problems with import file.  If this method returns a 0 length array, then
		/// no import problems will occur.
		/// </summary>
		/// <param name="strFilename">The XML Configuration File</param>
		/// <returns>Array of Problems</returns>
		public SetupPOSException[] Peek(string strFilename) {
			EntryManager objEntryManager = new EntryManager(strFilename);
			Entry[] arrEntries = objEntryManager.GetEntries();

			ArrayList arrErrors = new ArrayList();
			foreach(Entry objEntry in arrEntries) {
				string strLogicalName = objEntry[PROP_LOGICALNAME_NAME];
				string strHardwarePath = objEntry[PROP_DEVICE_PATH];
				ArrayList currentLogicalName = null;
				ArrayList currentHardwarePath = null;
				// Supported devices are checked against every entry, and others only against
				// entries of the same ServiceObject type. Only the first logical name of the
				// imported entry is compared.
				if (objEntry.IsSupportedDevice) {
					currentLogicalName = GetLogicalNames();
					currentHardwarePath = GetHardwarePaths();
				} else {
					string strType = objEntry[PROP_SERVICEOBJECT_TYPE];
					currentLogicalName = GetLogicalNames(strType);
					currentHardwarePath = GetHardwarePaths(strType);
				}
				// This reports the same conflicts AddEntry would reject, without changing the
				// list.
				if(currentHardwarePath.Contains(strHardwarePath) || currentLogicalName.Contains(strLogicalName)) {
					arrErrors.Add(new SetupPOSException("Conflict with : " + objEntry[PROP_SERVICEOBJECT_NAME]));
				}
			}
			return (SetupPOSException[]) arrErrors.ToArray(typeof(SetupPOSException));
		}

		/// <summary>
		/// This method returns an array of all logical names.
		/// </summary>
		/// <returns>An array of logical names</returns>
		public ArrayList GetLogicalNames() {
			return GetLogicalNames(null);
		}

		/// <summary>
		/// This method returns an array of all logical names that manages a specified service.
		/// </summary>
		/// <param name="strServiceType">Service name, such as Com.PrivaTo.POSPrinter</param>
		/// <returns>An array of logical names</returns>
		public ArrayList GetLogicalNames(string strServiceType) {
			ArrayList objReturnValue = new ArrayList();

			foreach(Entry objEntry in m_listEntries) {
				if((strServiceType == null) || (strServiceType == objEntry[PROP_SERVICEOBJECT_TYPE])) {
					string strLogicalName = objEntry[PROP_LOGICALNAME_NAME];
					int intCounter = 2;
					while(strLogicalName != null) {
						objReturnValue.Add(strLogicalName);
						strLogicalName = objEntry[PROP_LOGICALNAME_NAME + '.' + intCounter];
						intCounter++;
					}
				}
			}
			return objReturnValue;
		}

		/// <summary>
		/// This method returns an array of all hardware paths.
		/// </summary>
		/// <returns>An array of hardware paths</returns>
		public ArrayList GetHardwarePaths() {
			return GetHardwarePaths(null);
		}

		/// <summary>
		/// This method returns an array of all hardware paths used by a specified service.
		/// </summary>
		/// <param name="strServiceType">Service type</param>
		/// <returns>An array of hardware paths</returns>
		public ArrayList GetHardwarePaths(string strServiceType) {
			ArrayList objReturnValue = new ArrayList();

			foreach(Entry objEntry in m_listEntries) {
				if((strServiceType == null) || (strServiceType == objEntry[PROP_SERVICEOBJECT_TYPE])) {
					objReturnValue.Add(objEntry[PROP_DEVICE_PATH]);
				}
			}
			return objReturnValue;
		}

		/// <summary>
		/// This method returns the Entry with the specified logical name.
		/// </summary>
		/// <param name="strLogicalName">Logical name</param>
		/// <returns>Matching Entry, or null</returns>
		public Entry GetEntry(string strLogicalName) {
			return GetEntry(strLogicalName, null);
		}

		/// <summary>
		/// This method returns the Entry with the specified logical name and service type.
		/// </summary>
		/// <param name="strLogicalName">Logical name</param>
		/// <param name="strServiceType">Service type</param>
		/// <returns>Matching Entry, or null</returns>
		public Entry GetEntry(string strLogicalName, string strServiceType) {
			foreach(Entry objEntry in m_listEntries) {
				if((strServiceType == null) || (strServiceType == objEntry[PROP_SERVICEOBJECT_TYPE])) {
					string strNextName = objEntry[PROP_LOGICALNAME_NAME];
					int intCounter = 2;
					while(strNextName != null) {
						string strType = objEntry[PROP_SERVICEOBJECT_TYPE];
						string strHardwarePath = objEntry[PROP_DEVICE_PATH];
						// When device_check is set and device_Duplicate is true, an entry also
						// matches if its hardware path equals device_check or its type equals
						// device_check. device_check is reset on every return that goes through
						// this path, so it applies to one lookup only.
						if((device_check != null) && device_Duplicate) {
							if(((strNextName == strLogicalName) && (strHardwarePath == device_check)) || (strType == device_check)) {
								device_check = null;
								return objEntry;
							}
						} else if(strNextName == strLogicalName) {
							return objEntry;
						}
						strNextName = objEntry[PROP_LOGICALNAME_NAME + '.' + intCounter];
						intCounter++;
					}
				}
			}
			device_check = null;
			return null;
		}

		/// <summary>
		/// This method returns the Entry with the specified logical name and service type, preferring the last selected Entry
		/// when duplicates are checked.
		/// </summary>
		/// <param name="strLogicalName">Logical name</param>
		/// <param name="strServiceType">Service type</param>
		/// <param name="objLastSelectedEntry">Last selected Entry</param>
		/// <returns>Matching Entry, or null</returns>
		public Entry GetEntry(string strLogicalName, string strServiceType, Entry objLastSelectedEntry) {
			foreach(Entry objEntry in m_listEntries) {
				if((strServiceType == null) || (strServiceType == objEntry[PROP_SERVICEOBJECT_TYPE])) {
					string strNextName = objEntry[PROP_LOGICALNAME_NAME];
					int intCounter = 2;
					while(strNextName != null) {
						string strType = objEntry[PROP_SERVICEOBJECT_TYPE];
						string strHardwarePath = objEntry[PROP_DEVICE_PATH];
						if((device_check != null) && device_Duplicate) {
							// In duplicate mode, only the entry passed as objLastSelectedEntry,
							// compared by reference, can match. This picks out one entry among
							// several that share a logical name.
							if(ReferenceEquals(objLastSelectedEntry, objEntry)) {
								if(((strNextName == strLogicalName) && (strHardwarePath == device_check)) || (strType == device_check)) {
									device_check = null;
									return objEntry;
								}
							}
						} else if(strNextName == strLogicalName) {
							return objEntry;
						}
						strNextName = objEntry[PROP_LOGICALNAME_NAME + '.' + intCounter];
						intCounter++;
					}
				}
			}
			device_check = null;
			return null;
		}

		/// <summary>
		/// Determines if the specified Entry is managed by this EntryManager
		/// </summary>
		/// <param name="objEntry">Entry to check</param>
		/// <returns>true if managed</returns>
		public bool IsManaged(Entry objEntry) {
			return m_listEntries.Contains(objEntry);
		}

		/// <summary>
		/// This method adds a new Entry, if neither its logical names nor its hardware path are already in use.
		/// </summary>
		/// <param name="objNewEntry">Entry to add</param>
		public void AddEntry(Entry objNewEntry) {
			// Adding the same object twice is a silent no-op. Conflicts are checked only within
			// the same ServiceObject type, so two different types may share a logical name or
			// hardware path.
			if(m_listEntries.Contains(objNewEntry)) {
				return;
			}
			string strType = objNewEntry[PROP_SERVICEOBJECT_TYPE];
			ArrayList objLogicalNames = GetLogicalNames(strType);
			string strLogicalName = objNewEntry[PROP_LOGICALNAME_NAME];
			int intCounter = 2;
			while(strLogicalName != null) {
				if(objLogicalNames.Contains(strLogicalName)) {
					throw new SetupPOSException("Logical Name Matches, cannot add entry");
				}
				strLogicalName = objNewEntry[PROP_LOGICALNAME_NAME + '.' + intCounter];
				intCounter++;
			}
			ArrayList objHardwarePaths = GetHardwarePaths(strType);
			string strHardwarePath = objNewEntry[PROP_DEVICE_PATH];
			// A null hardware path conflicts with any existing entry of the same type that also
			// has a null path.
			if(objHardwarePaths.Contains(strHardwarePath)) {
				throw new SetupPOSException("Hardware Path matches current entry, cannot add");
			}
			// Notify is turned on only once the entry is in the managed list. DeleteEntry turns it
			// off again.
			objNewEntry.Notify = true;
			m_listEntries.Add(objNewEntry);
		}

		/// <summary>
		/// This method deletes the Entry with the specified logical name.
		/// </summary>
		/// <param name="strLogicalName">Logical name</param>
		public void DeleteEntry(string strLogicalName) {
			DeleteEntry(GetEntry(strLogicalName, null));
		}

		/// <summary>
		/// This method deletes the Entry with the specified logical name and service type.
		/// </summary>
		/// <param name="strLogicalName">Logical name</param>
		/// <param name="strServiceType">Service type</param>
		public void DeleteEntry(string strLogicalName, string strServiceType) {
			DeleteEntry(GetEntry(strLogicalName, strServiceType));
		}

		/// <summary>
		/// This method deletes the specified Entry.
		/// </summary>
		/// <param name="objOldEntry">Entry to delete</param>
		public void DeleteEntry(Entry objOldEntry) {
			// A null argument, such as a name that GetEntry does not find, throws here.
			objOldEntry.Notify = false;
			m_listEntries.Remove(objOldEntry);
		}

		/// <summary>
		/// This method sets a property on all supported devices.
		/// </summary>
		/// <param name="strName">Property name</param>
		/// <param name="strValue">Property value</param>
		public void SetGlobalProperty(string strName, string strValue) {
			foreach(Entry objEntry in m_listEntries) {
				if(objEntry.IsSupportedDevice) {
					objEntry[strName] = strValue;
				}
			}
		}

		/// <summary>
		/// This method returns the distinct values of a property over all supported devices.
		/// </summary>
		/// <param name="strName">Property name</param>
		/// <returns>Array of distinct values</returns>
		public string[] GetGlobalProperty(string strName) {
			ArrayList objReturnValue = new ArrayList();

			foreach(Entry objEntry in m_listEntries) {
				if(objEntry.IsSupportedDevice) {
					string strValue = objEntry[strName];
					// A null value is kept as its own distinct element, so the result can hold
					// null when some devices lack the property.
					if(!objReturnValue.Contains(strValue)) {
						objReturnValue.Add(strValue);
					}
				}
			}
			return (string[]) objReturnValue.ToArray(typeof(string));
		}

		/// <summary>
		/// This method returns all Entries that have a logical name.
		/// </summary>
		/// <returns>Array of Entries</returns>
		public Entry[] GetEntries() {
			ArrayList objReturnValue = new ArrayList();

			foreach(Entry objEntry in m_listEntries) {
				// Entries without a logical name are left out of the result, so Import and Peek
				// never see them.
				if(objEntry[PROP_LOGICALNAME_NAME] != null) {
					objReturnValue.Add(objEntry);
				}
			}
			return (Entry[]) objReturnValue.ToArray(typeof(Entry));
		}
	}
}
