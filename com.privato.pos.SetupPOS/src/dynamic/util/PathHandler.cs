/*
 * Gives a device entry a hardware path that no other entry has reserved, based on the value of the
 * first item-type parameter. The entry comes from the first parameter's UI parent, and uniqueness
 * is checked against EntryManager's list of hardware paths.
 */
using System;
using System.Collections;
using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.dynamic.data;

namespace com.privato.pos.SetupPOS.dynamic.util
{
	public class PathHandler
	{
		public static void GenerateHardwarePath(Param[] aobjParam)
		{
			/// Miscellaneous variables.
			string strHardwarePath = null;
			Entry objEntry     = null;

			//------------------------------------------------------------
			/// Each param object to get the necessary values.
			//------------------------------------------------------------
			try
			{
				// Parameters of any other type are logged and skipped; with an empty array nothing
				// is written.
				for(int i=0; i<aobjParam.Length; i++)
				{
					if (objEntry == null)
					{
						objEntry = aobjParam[i].UIParent.Entry;
					}
					switch(aobjParam[i].Type)
					{
						case ParamType.PARAM_TYPE_INVALID:
							Log.Warn("Invalid parameter type.");
							continue;
						case ParamType.PARAM_TYPE_PARENT:
							Log.Warn("Invalid parameter type.");
							continue;
						case ParamType.PARAM_TYPE_ITEM:
							if(strHardwarePath != null)
								continue;
							strHardwarePath = aobjParam[i].XMLItemValue;
							break;
						default:
							Log.Warn("Invalid parameter type.");
							continue;
					}
				}
				//------------------------------------------------------------

				if (strHardwarePath != null)
				{
					string strAlreadyManaged = objEntry["Device.HardwarePath"];
					// A managed entry whose current path already begins with the base, such as
					// "COM1(2)" for base "COM1", keeps its path.
					if(objEntry.IsManaged && strAlreadyManaged != null && strAlreadyManaged.StartsWith(strHardwarePath))
						/// Managed.  No change to the HardwarePath required.
						return;
					/// Get the paths.
					int nCounter = 2;
					string strOld     = strHardwarePath;
					string strNew     = strOld;
					ArrayList objPath = EntryManager.Instance.GetHardwarePaths();
					// Counter suffixes start at 2: if "COM1" and "COM1(2)" are both taken, the
					// result is "COM1(3)".
					while(objPath.Contains(strNew))
					{
						/// Path is already reserved.  Need another path.
						strNew = strOld + "(" + nCounter++ + ")";
					}
					/// Save the hardware path.
					objEntry["Device.HardwarePath"] = strNew;
				}
			}
			catch(SetupPOSException objSPosException)
			{
				Log.Error(objSPosException);
			}
		}
	}
}
