/*
 * Groups device entries in a setup tree by how they connect. For each supported entry it builds a
 * path: a localized port root, then the connection interface, then for USB the kind of port name,
 * then the port, and last the device's logical name. The device's icon is named after its service
 * object type. The constructor fills the inherited priority table with the same localized labels,
 * one array per tree level. Each method releases the Localize singleton it takes in a finally
 * block.
 */
using System;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.tree;

namespace com.privato.pos.SetupPOS.tree
{
	internal class ConnectionComparator: TreeComparator
	{
		/// <summary>
		/// Values of the PortNameType field: "0" selects the PORT_NAME_TYPE_0 label and "1" selects
		/// PORT_NAME_TYPE_1. Any other value falls back to the PORT_NAME_TYPE_4 label.
		/// </summary>
		private const System.String DEVICE_NAME = "0";
		private const System.String PORT_NAME = "1";
		
		internal ConnectionComparator()
		{
			Localize localize = Localize.Instance;
			try
			{
				// There are three levels: the root port label, the connection interfaces, and the
				// USB port-name kinds. If any lookup throws, the warning is logged and the table
				// is not assigned.
				m_aastrPriority = new System.String[][]{new System.String[]{localize.GetString("port")}, new System.String[]{localize.GetString("Serial"), localize.GetString("Parallel"), localize.GetString("USB"), localize.GetString("Keyboard"), localize.GetString("Ethernet"), localize.GetString("Wireless"), localize.GetString("Unknown")}, new System.String[]{localize.GetString("PORT_NAME_TYPE_4"), localize.GetString("PORT_NAME_TYPE_0"), localize.GetString("PORT_NAME_TYPE_1")}};
			}
			catch (SetupPOSException e)
			{
				Log.Warn(e);
			}
			finally
			{
				localize.Release();
			}
		}
		
		internal override TreePath GetLeaf(Entry objEntry)
		{
			TreePath leaf = new TreePath();
			Localize localize = Localize.Instance;
			ImageHelper imagehelper = ImageHelper.Instance;
			// An unsupported entry gets an empty path.
			if (objEntry.IsSupportedDevice)
			{
				try
				{
					leaf.AddNode(localize.GetString("port"), "port.png");
					
					System.String connection = objEntry["PortInterfaceName"];
					System.String port = objEntry["PortName"];
					System.String devType = objEntry["ServiceObject.Type"];
					System.String deviceName = (System.String) objEntry["LogicalName.Name"];
					
					// For example, a USB entry with PortNameType "1" yields port, USB, the
					// PORT_NAME_TYPE_1 label, the port name, then the device name.
					if (TreeComparator.IsValidInterface(connection))
					{
						if ("USB".Equals(connection))
						{
							System.String portNameType = (System.String) objEntry["PortNameType"];
							
							leaf.AddNode(localize.GetString(connection), "USB.png");
							
							if (DEVICE_NAME.Equals(portNameType))
							{
								leaf.AddNode(localize.GetString("PORT_NAME_TYPE_0"), "USB.png");
								leaf.AddNode(port, "USB.png");
							}
							else if (PORT_NAME.Equals(portNameType))
							{
								leaf.AddNode(localize.GetString("PORT_NAME_TYPE_1"), "USB.png");
								leaf.AddNode(port, "USB.png");
							}
							else
							{
								// No port node is added here, so the device name follows the
								// fallback label directly.
								leaf.AddNode(localize.GetString("PORT_NAME_TYPE_4"), "USB.png");
							}
						}
						else if ("Ethernet".Equals(connection))
						{
							leaf.AddNode(localize.GetString("Ethernet"), "WiredNetwork.png");
							leaf.AddNode(port, "WiredNetwork.png");
						}
						else if ("Wireless".Equals(connection))
						{
							leaf.AddNode(localize.GetString("Wireless"), "WirelessNetwork.png");
							leaf.AddNode(port, "WirelessNetwork.png");
						}
						else if ("Keyboard".Equals(connection))
						{
							// Keyboards get no port node.
							leaf.AddNode(localize.GetString(connection), connection + ".png");
						}
						else
						{
							// Other valid interfaces use an icon named after the interface string
							// itself.
							leaf.AddNode(localize.GetString(connection), connection + ".png");
							leaf.AddNode(port, connection + ".png");
						}
						
						if (objEntry.IsSupportedDevice)
						{
							leaf.AddNode(deviceName, devType + ".png");
						}
						else
						{
							if (imagehelper.ImageExists(devType + ".png"))
							{
								leaf.AddNode(deviceName, devType + ".png");
							}
							else
							{
								leaf.AddNode(deviceName, "None.png");
							}
						}
					}
					else
					{
						// An invalid interface shows the raw, unlocalized interface string,
						// followed by a NotSupported node.
						leaf.AddNode(connection, "None.png");
						leaf.AddNode(localize.GetString("NotSupported"), "None.png");
						
						if (objEntry.IsSupportedDevice)
						{
							leaf.AddNode(deviceName, devType + ".png");
						}
						else
						{
							if (imagehelper.ImageExists(devType + ".png"))
							{
								leaf.AddNode(deviceName, devType + ".png");
							}
							else
							{
								leaf.AddNode(deviceName, "None.png");
							}
						}
					}
				}
				catch (SetupPOSException e)
				{
					// A failed lookup is logged, and the partly built path is still returned.
					Log.Warn(e);
				}
				finally
				{
					imagehelper.Release();
					localize.Release();
				}
			}
			return leaf;
		}
	}
}
