/*
 * Checks that a string field holds an IP address written in its canonical form. A valid value gets
 * a localized "valid" message. An invalid one is reset to the field's previous value and marked
 * invalid.
 */
using System;
using System.Net;
using com.privato.pos.SetupPOS.dynamic.data;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.dynamic.util
{
	public class IPAddressHandler
	{
		public static void CheckIPAddress(Param[] aobjParam)
		{
			UIObject objDataUI = null;
			Localize objLocalize = Localize.Instance;
			try
			{
				// The last ID parameter wins; others are logged.
				for(int i = 0; i < aobjParam.Length; ++i)
				{
					switch(aobjParam[i].Type)
					{
						case Param.PARAM_TYPE_ID:
							objDataUI = aobjParam[i].UIObject;
							break;
						default:
							Log.Warn("Invalid parameter type - " + aobjParam[i].Type);
							break;
					}
				}
				// Only modifiable UIString fields are checked; anything else passes silently.
				if ((objDataUI != null) && objDataUI.Modifiable)
				{
					if (objDataUI is UIString) 
					{
						UIString objDataUIString = (UIString)objDataUI;
						if (IsValidIPAddress(objDataUIString.GetProperty())) 
						{
							objDataUIString.SetValidValue(true, 
									objLocalize.GetString("DynamicUI_msg_value_valid"));
						}
						else 
						{
							objDataUIString.SetProperty(objDataUIString.PreviousValue);
							objDataUIString.SetValidValue(false,
									objLocalize.GetString("DynamicUI_msg_invalid_IP"));
						}
					}
				}
			}
			catch (SetupPOSException e)
			{
				Log.Error(e);
			}
			finally
			{
				// Releases the Localize instance obtained above on every path.
				objLocalize.Release();
			}
		}

		private static bool IsValidIPAddress(string strAddress)
		{
			if (strAddress == null) 
			{
				return false;
			}

			try{
				if (IPAddress.Parse(strAddress).ToString() == strAddress) 
				{
					return true;
				}
				return false;
			}catch(Exception){
				return false;
			}
		}
	}
}
