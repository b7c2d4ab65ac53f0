using System;
using System.Collections;
using System.IO;

namespace com.privato.upos.stat
{
	/// <summary>
	/// Creates the statistics object of a device. The services of one device (its save file)
	/// share one object, each under its device category; it is closed when the last lets it go.
	/// </summary>
	public class StatisticsFactory
	{
		/// <summary>
		/// A shared statistics object and the number of services that use it.
		/// </summary>
		private class SharedStatistics
		{
			public BaseStatistics m_objStatistics;
			public int m_iCount;
		}

		private static readonly Hashtable g_mapInstances = new Hashtable();

		/// <summary>
		/// The save file of a device's statistics: one for each device (its name and serial
		/// number), shared by its categories, in the user's application data.
		/// </summary>
		/// <param name="strCategory">Device category.</param>
		/// <param name="objDataStruct">The device.</param>
		public static string GetSaveFileName(string strCategory, StatisticsDataStruct objDataStruct)
		{
			string strName = objDataStruct.GetPhysicalName() + "";
			if (objDataStruct.GetSerialNumber() != null && objDataStruct.GetSerialNumber().Length != 0)
			{
				strName += "_" + objDataStruct.GetSerialNumber();
			}
			foreach (char cInvalid in Path.GetInvalidFileNameChars())
			{
				strName = strName.Replace(cInvalid, '_');
			}
			string strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Thermal.opos.tm");
			return Path.Combine(Path.Combine(strFolder, "Statistics"), strName + ".xml");
		}

		/// <summary>
		/// The statistics object of a save file, opened for the category.
		/// </summary>
		/// <param name="strSaveFileName">Save file (GetSaveFileName).</param>
		/// <param name="strCategory">Device category.</param>
		/// <param name="objDataStruct">The device and the statistics class to create.</param>
		/// <param name="objPortControl">Port of the device.</param>
		/// <returns>The statistics object, or null if its class cannot be created.</returns>
		public static BaseStatistics CreateInstance(string strSaveFileName, string strCategory, StatisticsDataStruct objDataStruct, com.privato.pos.comm.BasePortControl objPortControl)
		{
			lock (g_mapInstances)
			{
				SharedStatistics objShared = (SharedStatistics)g_mapInstances[strSaveFileName];
				if (objShared == null)
				{
					BaseStatistics objStatistics;
					try
					{
						if (objDataStruct.GetAssemName() == null || objDataStruct.GetAssemName().Length == 0)
						{
							objStatistics = (BaseStatistics)Activator.CreateInstance(Type.GetType(objDataStruct.GetClassName(), true));
						}
						else
						{
							objStatistics = (BaseStatistics)Activator.CreateInstance(objDataStruct.GetAssemName(), objDataStruct.GetClassName()).Unwrap();
						}
					}
					catch (Exception)
					{
						return null;
					}
					objShared = new SharedStatistics();
					objShared.m_objStatistics = objStatistics;
					g_mapInstances[strSaveFileName] = objShared;
				}
				objShared.m_objStatistics.Open(objDataStruct, objPortControl, new string[] { strCategory }, strSaveFileName);
				objShared.m_iCount++;
				return objShared.m_objStatistics;
			}
		}

		/// <summary>
		/// Lets go of the statistics object of a save file; the last one closes it.
		/// </summary>
		/// <param name="strSaveFileName">Save file (GetSaveFileName).</param>
		public static void DeleteInstance(string strSaveFileName)
		{
			lock (g_mapInstances)
			{
				SharedStatistics objShared = (strSaveFileName == null) ? null : (SharedStatistics)g_mapInstances[strSaveFileName];
				if (objShared == null)
				{
					return;
				}
				objShared.m_iCount--;
				if (objShared.m_iCount <= 0)
				{
					g_mapInstances.Remove(strSaveFileName);
					objShared.m_objStatistics.Close();
				}
			}
		}
	}
}
