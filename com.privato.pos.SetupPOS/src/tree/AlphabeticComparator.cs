/*
 * Gives the logical name view its two-level paths, the supported or other group and then the
 * logical name, and sets the order of the groups. TreeComparator compares these paths.
 */
using System;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.tree
{
	/// <summary>
	/// Logical name view: "Thermal Printer" (supported devices) or "Other", then the logical
	/// names in alphabetical order.
	/// </summary>
	internal class AlphabeticComparator : TreeComparator
	{
		internal AlphabeticComparator()
		{
			Localize objLocalize = Localize.Instance;
			try
			{
				// Only level 0 has a priority row, so logical names sort alphabetically with case
				// ignored. If localizing fails, the row stays empty.
				m_aastrPriority = new string[][] {new string[] {objLocalize.GetString(Localize.MIVOLIX), objLocalize.GetString(Localize.OTHER)}};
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
				// If GetString throws, the partial path is still returned.
				objLeaf.AddNode(objLocalize.GetString(objEntry.IsSupportedDevice ? Localize.MIVOLIX : Localize.OTHER), "ldn.png");
				objLeaf.AddNode(objEntry["LogicalName.Name"], DevCatComparator.GetImageName(objEntry["ServiceObject.Type"]));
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
	}
}
