using System;

namespace com.privato.uposcommon.util
{
	/// <summary>
	/// Title: UPOSEntry.cs
	///
	/// Description: UPOS property list CLASS
	/// </summary>
	public class UPOSEntry
	{
		/// <summary>
		/// Object of 'BaseConfigProperties'
		/// </summary>
		protected BaseConfigProperties m_objEntry;

		/// <summary>
		/// Constructor of 'UPOSEntry'
		/// </summary>
		public UPOSEntry()
		{
		}

		/// <summary>
		/// Check processes.
		/// </summary>		
		protected virtual void CheckEntry()
		{
			// Every getter checks the property name first, so an empty name throws
			// IllegalParameterException even before an entry is set.
			if (m_objEntry == null)
			{
				throw new UPOSEntryException(4, "No select entry.");
			}
		}
		/// <summary>
		/// Set the logical device.
		/// </summary>
		/// <param name="objService">
		/// Name or object of 'BaseConfigProperties' <br>
		/// </param>
		public virtual void CreateEntry(BaseConfigProperties objService) 
		{
			if (objService == null)
			{
				throw new IllegalParameterException(1);
			}
			m_objEntry = objService;
		}

		/// <summary>
		/// The number of properties that are available.
		/// </summary>
		/// <returns> The number of properties available</returns>
		public virtual int GetPropertyCount()
		{
			CheckEntry();
			// Returns 0 and an empty list for any entry once one is set.
			return 0;
		}

		/// <summary>
		/// Gets the available properties' name.
		/// </summary>
		/// <returns> The available properties</returns>
		public virtual string[] GetPropertyNames()
		{
			CheckEntry();
			return new string[0];
		}

		/// <summary>
		/// Gets a property's value.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given</returns>
		public virtual object GetValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			string strValue;
			strValue = m_objEntry.GetPropertyValue(strPropertyName);
			// Only "deviceCategory" is normalized. "PosPrinter" becomes "POSPrinter", "Msr"
			// becomes "MSR", and "PinPad" becomes "PINPad". Replace changes every "Pos" in the
			// value. A null value throws here.
			if (strPropertyName.Equals("deviceCategory"))
			{
				if (strValue.StartsWith("Pos"))
				{
					//交換
					strValue = strValue.Replace("Pos", "POS");
				}
				else if ((strValue.Equals("Micr")) || (strValue.Equals("Msr"))||
					(strValue.Equals("Cat")))
				{
					//全部大文字
					strValue = strValue.ToUpper();
				}
				else if (strValue.Equals("PinPad"))
				{
					strValue = "PINPad";
				}
			}
			return strValue;
		}

		/// <summary>
		/// Gets a property's value as a string.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a string.</returns>
		public virtual string GetStringValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			string strReturn = "";
			try
			{
				object objValue;
				objValue = GetValue(strPropertyName);
				// Any failure, including a null value, is rethrown as UPOSEntryException code 1
				// with the original message.
				strReturn = objValue.ToString();
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return strReturn;
		}

		/// <summary>
		/// Gets a property's value as an int.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as an int.</returns>
		/// <exception cref="UPOSEntryException">
		/// The property's value cannot be retrieved
		/// as an int</exception>
		public virtual int GetIntValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			int lReturn = 0;
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				// Conversion uses the current culture. An empty or non-numeric value, or one out
				// of range, ends as UPOSEntryException code 1.
				lReturn = Convert.ToInt32(strTemp);
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return lReturn;
		}

		/// <summary>
		/// Gets a property's value as a long.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a long.</returns>
		/// <exception cref="UPOSEntryException">
		/// The property's value cannot be retrieved
		/// as a long</exception>
		public virtual long GetLongValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			long lReturn = 0;
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				lReturn = Convert.ToInt64(strTemp);
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return lReturn;
		}

		/// <summary>
		/// Gets a property's value as a double.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a double.</returns>
		public virtual double GetDoubleValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			double dbReturn = 0;
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				// Culture-sensitive, so "1.5" and "1,5" can parse differently depending on the
				// machine's culture.
				dbReturn = Convert.ToDouble(strTemp);
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return dbReturn;
		}
		
		/// <summary>
		/// Gets a property's value as a float.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a float.</returns>
		/// <exception cref="UPOSEntryException">
		/// The property's value cannot be retrieved
		/// as a float</exception>
		public virtual float GetFloatValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			float ft = (float) 0.0;
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				ft = Convert.ToSingle(strTemp);
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return ft;
		}

		/// <summary>
		/// Gets a property's value as a short.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a short.</returns>
		/// <exception cref="UPOSEntryException">
		/// The property's value cannot be retrieved
		/// as a short</exception>
		public virtual short GetShortValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			short wReturn = 0;
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				// Values outside -32768..32767 fail with code 1.
				wReturn = Convert.ToInt16(strTemp);
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return wReturn;
		}
		
		/// <summary>
		/// Gets a property's value as a boolean.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a boolean.</returns>
		public virtual bool GetBooleanValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			bool bReturn = false;
			bool bFlag = false;
			try
			{
				// "true" and "false" match in any letter case.
				String strTemp = GetStringValue(strPropertyName).ToLower();
				// true or false
				if (strTemp.Equals("true")) 
				{
					bFlag = true;
					bReturn = true;
				} 
				else if (strTemp.Equals("false")) 
				{
					bFlag = true;
					bReturn = false;
				}
			}
			catch (System.Exception) 
			{
			}
			finally		// 0 or other
			{
				// Any other value is read as an int: "0" gives false and "2" gives true, while
				// "yes" throws code 1. A failed string read in the try is retried here and
				// surfaces from this call.
				if (bFlag == false) 
				{                    
					try
					{
						int lValue = GetIntValue(strPropertyName);
						bReturn = (lValue != 0) ? true : false;
					}
					catch (System.Exception exp)
					{
						throw new UPOSEntryException(1, exp.Message);
					}
				}
			}
			return bReturn;
		}
		
		/// <summary>
		/// Gets a property's value as a char.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a char.</returns>
		public virtual char GetCharValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			char chReturn = '\x0000';
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				char[] chTemp = strTemp.ToCharArray();
				// An empty value gives '\0'. Only the first character is used.
				if(chTemp.Length > 0)
				{
					chReturn = chTemp[0];
				}
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return chReturn;
		}
		/// <summary>
		/// Gets a property's value as a byte.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a byte.</returns>
		public virtual byte GetByteValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			byte byReturn = 0;
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				// Only 0..255 parse. Anything else fails with code 1.
				byReturn = Convert.ToByte(strTemp);
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return byReturn;
		}
		/// <summary>
		/// Gets a property's value as a Uri.
		/// </summary>
		/// <param name="strPropertyName">A property name</param>
		/// <returns> The property of the name given as a Uri.</returns>
		/// <exception cref="UPOSEntryException">The property's value cannot be retrieved as a Uri</exception>
		public virtual Uri GetUriValue(string strPropertyName)
		{
			if (strPropertyName == null || strPropertyName.Length <= 0)
			{
				throw new IllegalParameterException(1);
			}
			CheckEntry();
			Uri uri = null;
			try
			{
				string strTemp = GetStringValue(strPropertyName);
				// The value must be an absolute URI. A relative one fails with code 1.
				uri = new Uri(strTemp);
			}
			catch (System.Exception exp)
			{
				throw new UPOSEntryException(1, exp.Message);
			}
			return uri;
		}
	}
}
