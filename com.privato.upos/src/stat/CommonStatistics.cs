using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;

using Microsoft.PointOfService;

namespace com.privato.upos.stat
{
	/// <summary>
	/// Statistics that the services count, for each device category that shares the device,
	/// kept in a save file so that they last from one use of the device to the next.
	/// </summary>
	/// <remarks>
	/// Which statistics a category keeps is read from StatisticsDefinition.xml (a resource of
	/// this assembly). A statistics buffer names statistics separated by commas; "" names all of
	/// the category, "U_" those UnifiedPOS defines and "M_" the manufacturer's. An update buffer
	/// gives "name=value" pairs. RetrieveStatistics answers with the UnifiedPOS statistics XML.
	/// The save file holds, for each category, each statistic's value by its name.
	/// </remarks>
	public class CommonStatistics : BaseStatistics
	{
		private const string UPOS_GROUP = "U_";
		private const string MANUFACTURER_GROUP = "M_";
		private const string ATTR_NAME = "Name";

		/// <summary>
		/// The statistics each category keeps.
		/// </summary>
		private static XmlDocument g_objDefinition;

		/// <summary>
		/// One statistic: its attributes (Name, ID, Group) and its value.
		/// </summary>
		private class StatisticItem
		{
			public Hashtable m_mapAttributes = new Hashtable();
			public string m_strValue = "0";

			public string GetName()
			{
				return (string)m_mapAttributes[ATTR_NAME];
			}
			public string GetGroup()
			{
				return (string)m_mapAttributes[StatisticsPropertyConst.DVS_STR_ATTR_GROUP];
			}
			public int GetID()
			{
				return int.Parse((string)m_mapAttributes[StatisticsPropertyConst.DVS_STR_ATTR_ID]);
			}
		}

		private StatisticsDataStruct m_objDataStruct;
		private string m_strSaveFileName;
		private Hashtable m_mapCategories = new Hashtable();

		public virtual void Open(StatisticsDataStruct objDataStruct, com.privato.pos.comm.BasePortControl objPortControl, string[] strCategories, string strSaveFileName)
		{
			lock (this)
			{
				m_objDataStruct = objDataStruct;
				m_strSaveFileName = strSaveFileName;
				XmlDocument objSaved = LoadSaveFile();
				foreach (string strCategory in strCategories)
				{
					if (m_mapCategories.ContainsKey(strCategory))
					{
						continue;
					}
					ArrayList vItems = new ArrayList();
					foreach (XmlElement objDefinition in GetDefinition().SelectNodes("/Statistics/Category[@Name='" + strCategory + "']/Statistic"))
					{
						StatisticItem objItem = new StatisticItem();
						foreach (XmlAttribute objAttribute in objDefinition.Attributes)
						{
							objItem.m_mapAttributes[objAttribute.Name] = objAttribute.Value;
						}
						XmlNode objValue = objSaved.SelectSingleNode("/Statistics/Category[@Name='" + strCategory + "']/Statistic[@Name='" + objItem.GetName() + "']");
						if (objValue != null)
						{
							objItem.m_strValue = objValue.InnerText;
						}
						vItems.Add(objItem);
					}
					m_mapCategories[strCategory] = vItems;
				}
			}
		}

		public virtual void Close()
		{
			lock (this)
			{
				Save();
				m_mapCategories.Clear();
			}
		}

		public virtual void ResetStatistics(string strCategory, string statisticsBuffer)
		{
			lock (this)
			{
				foreach (StatisticItem objItem in SelectItems(strCategory, statisticsBuffer))
				{
					objItem.m_strValue = "0";
				}
				Save();
			}
		}

		public virtual string RetrieveStatistics(string strCategory, string statisticsBuffer)
		{
			lock (this)
			{
				XmlDocument objDocument = new XmlDocument();
				objDocument.AppendChild(objDocument.CreateXmlDeclaration("1.0", null, null));
				XmlElement objRoot = objDocument.CreateElement("UPOSStat");
				objRoot.SetAttribute("version", m_objDataStruct.GetUPOSVersion());
				objDocument.AppendChild(objRoot);

				XmlElement objEquipment = objDocument.CreateElement("Equipment");
				AppendText(objEquipment, "UnifiedPOSVersion", m_objDataStruct.GetUPOSVersion());
				XmlElement objCategory = objDocument.CreateElement("DeviceCategory");
				objCategory.SetAttribute("UPOS", strCategory);
				objEquipment.AppendChild(objCategory);
				AppendText(objEquipment, "ModelName", m_objDataStruct.GetPhysicalName());
				AppendText(objEquipment, "SerialNumber", m_objDataStruct.GetSerialNumber());
				AppendText(objEquipment, "FirmwareRevision", m_objDataStruct.GetFirmwareVersion());
				objRoot.AppendChild(objEquipment);

				// A name the category does not keep is answered with an empty value.
				foreach (string strName in statisticsBuffer.Split(','))
				{
					ArrayList vItems = FindItems(strCategory, strName.Trim());
					if (vItems.Count == 0 && !IsGroupName(strName.Trim()))
					{
						AppendParameter(objRoot, "Parameter", strName.Trim(), "");
					}
					foreach (StatisticItem objItem in vItems)
					{
						AppendParameter(objRoot, (objItem.GetGroup() == MANUFACTURER_GROUP) ? "ManufacturerSpecific" : "Parameter",
							objItem.GetName(), objItem.m_strValue);
					}
				}
				return objDocument.OuterXml;
			}
		}

		public virtual void UpdateStatistics(string strCategory, string statisticsBuffer)
		{
			lock (this)
			{
				foreach (string strPair in statisticsBuffer.Split(','))
				{
					int iIndex = strPair.IndexOf('=');
					long lValue;
					if (iIndex < 0 || !long.TryParse(strPair.Substring(iIndex + 1).Trim(), out lValue))
					{
						throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, 1004);
					}
					foreach (StatisticItem objItem in SelectItems(strCategory, strPair.Substring(0, iIndex)))
					{
						objItem.m_strValue = lValue.ToString();
					}
				}
				Save();
			}
		}

		public virtual void CountData(string strCategory, int iStatisticsID, int iValue)
		{
			lock (this)
			{
				StatisticItem objItem = FindItem(strCategory, iStatisticsID);
				if (objItem != null)
				{
					Count(objItem, iValue);
				}
			}
		}

		public virtual void SetData(string strCategory, int iStatisticsID, string strValue)
		{
			lock (this)
			{
				StatisticItem objItem = FindItem(strCategory, iStatisticsID);
				if (objItem != null)
				{
					objItem.m_strValue = strValue;
				}
			}
		}

		public virtual void SaveStatisticsData(string strCategory, bool bRelease)
		{
			lock (this)
			{
				Save();
				if (bRelease)
				{
					m_mapCategories.Remove(strCategory);
				}
			}
		}

		public virtual void UpdateItemProperty(string strCategory, int iStatisticsID, string strItemName, string strValue)
		{
			lock (this)
			{
				StatisticItem objItem = FindItem(strCategory, iStatisticsID);
				if (objItem != null)
				{
					objItem.m_mapAttributes[strItemName] = strValue;
				}
			}
		}

		public virtual void SetPrintData(StatisticsPrintStruct objPrintStruct)
		{
			string[] astrStation = { "Receipt", "Slip", "Journal" };
			string strStation = astrStation[objPrintStruct.GetStation()];
			lock (this)
			{
				foreach (string strCategory in m_mapCategories.Keys)
				{
					CountByName(strCategory, strStation + "CharacterPrintedCount", objPrintStruct.GetCharPrintedCount());
					CountByName(strCategory, strStation + "LinePrintedCount", objPrintStruct.GetLinePrintedCount());
					CountByName(strCategory, strStation + "LineFeedCount", objPrintStruct.GetLineFeedCount());
					CountByName(strCategory, "PaperCutCount", objPrintStruct.GetRecPaperCutCount());
					CountByName(strCategory, "BarcodePrintedCount", objPrintStruct.GetBarCodePrintedCount());
					CountByName(strCategory, "StampFiredCount", objPrintStruct.GetStampFireCount());
				}
			}
		}

		public virtual void NotifyInitialization(bool bStart, int iResetCounter)
		{
			// The statistics are counted by the services, none is read from the device, so a
			// reset of the device leaves them as they are.
		}

		public virtual void CountLockPositionChange(string strCategory, int iKeyPosition)
		{
			// No category defines a statistic of the key lock positions.
		}

		public virtual void SetGetDeviceDataFlag(bool bGetDeviceDataFlag)
		{
			// No statistic is read from the device.
		}

		public virtual string GetStatisticsData(string strCategory, string strSysName)
		{
			lock (this)
			{
				ArrayList vItems = (ArrayList)m_mapCategories[strCategory];
				if (vItems != null)
				{
					foreach (StatisticItem objItem in vItems)
					{
						if (objItem.GetName() == strSysName)
						{
							return objItem.m_strValue;
						}
					}
				}
				return "";
			}
		}

		/// <summary>
		/// The statistics named by a buffer; a name the category does not keep is illegal.
		/// </summary>
		private ArrayList SelectItems(string strCategory, string statisticsBuffer)
		{
			ArrayList vSelected = new ArrayList();
			foreach (string strName in statisticsBuffer.Split(','))
			{
				ArrayList vItems = FindItems(strCategory, strName.Trim());
				if (vItems.Count == 0 && !IsGroupName(strName.Trim()))
				{
					throw new PosControlException("The statistic is not defined: " + strName, ErrorCode.Illegal, 1004);
				}
				vSelected.AddRange(vItems);
			}
			return vSelected;
		}

		/// <summary>
		/// The statistics of a category that a name stands for: itself, or a whole group.
		/// </summary>
		private ArrayList FindItems(string strCategory, string strName)
		{
			ArrayList vItems = (ArrayList)m_mapCategories[strCategory];
			ArrayList vFound = new ArrayList();
			if (vItems == null)
			{
				return vFound;
			}
			foreach (StatisticItem objItem in vItems)
			{
				if (IsGroupName(strName) ? (strName == "" || objItem.GetGroup() == strName) : objItem.GetName() == strName)
				{
					vFound.Add(objItem);
				}
			}
			return vFound;
		}

		/// <summary>
		/// "" names all statistics, "U_" and "M_" a group.
		/// </summary>
		private static bool IsGroupName(string strName)
		{
			return strName == "" || strName == UPOS_GROUP || strName == MANUFACTURER_GROUP;
		}

		private StatisticItem FindItem(string strCategory, int iStatisticsID)
		{
			ArrayList vItems = (ArrayList)m_mapCategories[strCategory];
			if (vItems != null)
			{
				foreach (StatisticItem objItem in vItems)
				{
					if (objItem.GetID() == iStatisticsID)
					{
						return objItem;
					}
				}
			}
			return null;
		}

		private void CountByName(string strCategory, string strName, int iValue)
		{
			foreach (StatisticItem objItem in FindItems(strCategory, strName))
			{
				Count(objItem, iValue);
			}
		}

		private static void Count(StatisticItem objItem, int iValue)
		{
			long lValue;
			long.TryParse(objItem.m_strValue, out lValue);
			objItem.m_strValue = (lValue + iValue).ToString();
		}

		private static XmlDocument GetDefinition()
		{
			lock (typeof(CommonStatistics))
			{
				if (g_objDefinition == null)
				{
					XmlDocument objDefinition = new XmlDocument();
					using (Stream objStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("com.privato.upos.stat.StatisticsDefinition.xml"))
					{
						objDefinition.Load(objStream);
					}
					g_objDefinition = objDefinition;
				}
				return g_objDefinition;
			}
		}

		/// <summary>
		/// The save file, or an empty one when there is none yet.
		/// </summary>
		private XmlDocument LoadSaveFile()
		{
			XmlDocument objSaved = new XmlDocument();
			if (m_strSaveFileName != null && File.Exists(m_strSaveFileName))
			{
				objSaved.Load(m_strSaveFileName);
			}
			else
			{
				objSaved.AppendChild(objSaved.CreateElement("Statistics"));
			}
			return objSaved;
		}

		/// <summary>
		/// Writes the open categories into the save file; the other categories in it stay.
		/// </summary>
		private void Save()
		{
			if (m_strSaveFileName == null || m_mapCategories.Count == 0)
			{
				return;
			}
			XmlDocument objSaved = LoadSaveFile();
			foreach (DictionaryEntry objPair in m_mapCategories)
			{
				XmlNode objOld = objSaved.SelectSingleNode("/Statistics/Category[@Name='" + objPair.Key + "']");
				if (objOld != null)
				{
					objSaved.DocumentElement.RemoveChild(objOld);
				}
				XmlElement objCategory = objSaved.CreateElement("Category");
				objCategory.SetAttribute(ATTR_NAME, (string)objPair.Key);
				foreach (StatisticItem objItem in (ArrayList)objPair.Value)
				{
					XmlElement objStatistic = AppendText(objCategory, "Statistic", objItem.m_strValue);
					objStatistic.SetAttribute(ATTR_NAME, objItem.GetName());
				}
				objSaved.DocumentElement.AppendChild(objCategory);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(m_strSaveFileName));
			objSaved.Save(m_strSaveFileName);
		}

		private static XmlElement AppendText(XmlElement objParent, string strName, string strText)
		{
			XmlElement objElement = objParent.OwnerDocument.CreateElement(strName);
			objElement.InnerText = strText;
			objParent.AppendChild(objElement);
			return objElement;
		}

		private static void AppendParameter(XmlElement objParent, string strElement, string strName, string strValue)
		{
			XmlElement objParameter = objParent.OwnerDocument.CreateElement(strElement);
			AppendText(objParameter, "Name", strName);
			AppendText(objParameter, "Value", strValue);
			objParent.AppendChild(objParameter);
		}
	}
}
