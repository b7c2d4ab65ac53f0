using System;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.tree
{
	/// <summary>
	/// Device category view: "Thermal Printer" (supported devices) or "Other", then the
	/// category, then the logical name.
	/// </summary>
	internal class DevCatComparator : TreeComparator
	{
		internal static readonly string[] CATEGORIES = {"PosPrinter", "CashDrawer", "ElectronicJournal", "LineDisplay",
			"Scanner", "CheckScanner", "Micr", "Msr", "Keylock"};

		internal DevCatComparator()
		{
			Localize objLocalize = Localize.Instance;
			try
			{
				string[] astrCategories = new string[CATEGORIES.Length];
				for (int i = 0; i < CATEGORIES.Length; i++)
				{
					astrCategories[i] = objLocalize.GetString(CATEGORIES[i]);
				}
				m_aastrPriority = new string[][] {new string[] {objLocalize.GetString(Localize.MIVOLIX), objLocalize.GetString(Localize.OTHER)}, astrCategories};
			}
			catch (SetupPOSException e)
			{
				Log.Warn(e);
			}
			finally
			{
				objLocalize.Release();
			}
		}

		internal override TreePath GetLeaf(Entry objEntry)
		{
			TreePath objLeaf = new TreePath();
			Localize objLocalize = Localize.Instance;
			try
			{
				string strType = objEntry["ServiceObject.Type"];
				string strImage = GetImageName(strType);
				objLeaf.AddNode(objLocalize.GetString(objEntry.IsSupportedDevice ? Localize.MIVOLIX : Localize.OTHER), "pos.png");
				objLeaf.AddNode(GetCategoryName(objLocalize, strType), strImage);
				objLeaf.AddNode(objEntry["LogicalName.Name"], strImage);
			}
			catch (SetupPOSException e)
			{
				Log.Warn(e);
			}
			finally
			{
				objLocalize.Release();
			}
			return objLeaf;
		}

		/// <summary>
		/// The category's own image, or None.png for a category without one.
		/// </summary>
		internal static string GetImageName(string strType)
		{
			ImageHelper objImageHelper = ImageHelper.Instance;
			try
			{
				return (strType != null && objImageHelper.ImageExists(strType + ".png")) ? strType + ".png" : "None.png";
			}
			finally
			{
				objImageHelper.Release();
			}
		}

		/// <summary>
		/// The localized category, or the type itself when it has no text.
		/// </summary>
		private static string GetCategoryName(Localize objLocalize, string strType)
		{
			try
			{
				return objLocalize.GetString(strType);
			}
			catch (SetupPOSException)
			{
				return strType;
			}
		}
	}
}
