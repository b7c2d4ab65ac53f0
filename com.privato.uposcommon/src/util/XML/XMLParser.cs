using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Xml;

namespace com.privato.uposcommon.util.XML
{
	/// <summary>
	/// Reads device-information files: for each device, the classes and settings its service
	/// uses, by section and key.
	/// </summary>
	/// <remarks>
	/// The file a service's ConfigurationFile property names holds one or more devices; each
	/// child element of a device is a section and each child element of a section is a key,
	/// whose text is the value (an empty element is the value ""):
	/// <code>
	/// &lt;DeviceInformation&gt;
	///   &lt;Device Name="ST-EP4"&gt;
	///     &lt;Common&gt;
	///       &lt;Statistics&gt;com.privato.upos.stat.CommonStatistics&lt;/Statistics&gt;
	///       &lt;StatisticsAssem /&gt;
	///     &lt;/Common&gt;
	///     &lt;PrinterIO&gt;
	///       &lt;ResponseAnalyzer&gt;...&lt;/ResponseAnalyzer&gt;
	///     &lt;/PrinterIO&gt;
	///   &lt;/Device&gt;
	/// &lt;/DeviceInformation&gt;
	/// </code>
	/// ExecuteParser reads a file once for every parser of the process; LoadDeviceTree or
	/// GetDeviceInfo then picks a device of the files read by its name.
	/// </remarks>
	public class XMLParser : BaseXMLDeviceInfo
	{
		/// <summary>
		/// The devices of every file read: device name, then section, then key and value.
		/// </summary>
		private static readonly Hashtable g_mapDevices = new Hashtable();

		/// <summary>
		/// Name of the loaded device.
		/// </summary>
		private string m_strDeviceName;

		/// <summary>
		/// Sections of the loaded device, in the order of the file (GetValue(strKey) takes the first).
		/// </summary>
		private OrderedDictionary m_mapSections;

		/// <summary>
		/// Reads a device-information file; the devices it holds replace those of the same name.
		/// </summary>
		/// <param name="strFileName">Path of the file; a relative one that the working folder lacks
		/// is taken from the folder of the assemblies.</param>
		/// <exception cref="XMLParserException">The file cannot be read.</exception>
		public static void ExecuteParser(string strFileName)
		{
			if (strFileName != null && !Path.IsPathRooted(strFileName) && !File.Exists(strFileName))
			{
				strFileName = Path.Combine(Path.GetDirectoryName(new Uri(typeof(XMLParser).Assembly.CodeBase).LocalPath), strFileName);
			}
			XmlDocument objDocument = new XmlDocument();
			try
			{
				objDocument.Load(strFileName);
			}
			catch (Exception e)
			{
				throw new XMLParserException("The device information file cannot be read: " + strFileName, e);
			}
			lock (g_mapDevices)
			{
				foreach (XmlNode objDevice in objDocument.DocumentElement.SelectNodes("Device"))
				{
					OrderedDictionary mapSections = new OrderedDictionary();
					foreach (XmlNode objSection in objDevice.ChildNodes)
					{
						if (objSection.NodeType != XmlNodeType.Element)
						{
							continue;
						}
						Hashtable mapKeys = new Hashtable();
						foreach (XmlNode objKey in objSection.ChildNodes)
						{
							if (objKey.NodeType == XmlNodeType.Element)
							{
								mapKeys[objKey.Name] = objKey.InnerText.Trim();
							}
						}
						mapSections[objSection.Name] = mapKeys;
					}
					g_mapDevices[((XmlElement)objDevice).GetAttribute("Name")] = mapSections;
				}
			}
		}

		/// <summary>
		/// Folder that a service keeps its working files in, under the temporary folder.
		/// </summary>
		/// <param name="strName">Name of the folder.</param>
		public static string GetServiceTemporaryPath(string strName)
		{
			return Path.Combine(Path.Combine(Path.GetTempPath(), "Thermal.opos.tm"), strName);
		}

		/// <summary>
		/// Loads a device of the files read into this parser.
		/// </summary>
		/// <param name="strDeviceName">Name of the device.</param>
		/// <exception cref="XMLParserException">No file read holds the device.</exception>
		public virtual void LoadDeviceTree(string strDeviceName)
		{
			lock (g_mapDevices)
			{
				if (strDeviceName == null || (m_mapSections = (OrderedDictionary)g_mapDevices[strDeviceName]) == null)
				{
					throw new XMLParserException("The device is not described: " + strDeviceName);
				}
			}
			m_strDeviceName = strDeviceName;
		}

		/// <summary>
		/// The information of a device of the files read.
		/// </summary>
		/// <param name="strDeviceName">Name of the device.</param>
		/// <exception cref="XMLParserException">No file read holds the device.</exception>
		public virtual BaseXMLDeviceInfo GetDeviceInfo(string strDeviceName)
		{
			XMLParser objDeviceInfo = new XMLParser();
			objDeviceInfo.LoadDeviceTree(strDeviceName);
			return objDeviceInfo;
		}

		public virtual string GetValue(string strSection, string strKey)
		{
			Hashtable mapKeys = (m_mapSections == null) ? null : (Hashtable)m_mapSections[strSection];
			if (mapKeys == null)
			{
				throw new XMLParserException("The section is not described: " + strSection);
			}
			if (!mapKeys.ContainsKey(strKey))
			{
				throw new XMLParserException("The key is not described: " + strSection + "/" + strKey);
			}
			return (string)mapKeys[strKey];
		}

		public virtual string GetValue(string strKey)
		{
			if (m_mapSections != null)
			{
				foreach (Hashtable mapKeys in m_mapSections.Values)
				{
					if (mapKeys.ContainsKey(strKey))
					{
						return (string)mapKeys[strKey];
					}
				}
			}
			throw new XMLParserException("The key is not described: " + strKey);
		}

		public virtual string GetDeviceName()
		{
			return m_strDeviceName;
		}
	}
}
