using System;
using System.Collections;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.port
{
	/// <summary>
	/// Keeps the logical ports of the port configuration service (PCSConfig) in step with the
	/// entries that use it (RP1EPurasSupport = TRUE): each such entry owns the logical port named
	/// in its LogicalPortInterfaceName, which holds its port type, port name and, for a serial
	/// port, the line settings.
	/// </summary>
	internal class UposPortConfig
	{
		/// <summary>
		/// Entry property with a line setting, and the PCSConfig number it is stored under.
		/// </summary>
		private static readonly string[] SERIAL_PROPERTIES = {"BaudRate", "BitLength", "Parity", "StopBits", "FlowType"};
		private static readonly int[] SERIAL_CONFIG = {PCSConfig.CONFIG_PARAM_BAUDRATE, PCSConfig.CONFIG_PARAM_DATABIT,
			PCSConfig.CONFIG_PARAM_PARITY, PCSConfig.CONFIG_PARAM_STOPBITS, PCSConfig.CONFIG_PARAM_HANDSHAKE};

		/// <summary>
		/// Entry PortType (0 serial, 1 parallel, 2 USB, 3 Ethernet) to PCSConfig port type.
		/// </summary>
		private static readonly int[] PORT_TYPES = {PCSConfig.CONFIG_PARAM_PORT_SERIAL, PCSConfig.CONFIG_PARAM_PORT_PARALLEL,
			PCSConfig.CONFIG_PARAM_PORT_USB, PCSConfig.CONFIG_PARAM_PORT_ETHERNET};

		/// <summary>
		/// Writes the port settings of every entry that uses the service; an entry without a
		/// logical port, or whose port the service no longer has, gets a new one. False when the
		/// service or an entry's settings fail.
		/// </summary>
		internal bool EPurasPortUpdate(Entry[] aobjEntries)
		{
			try
			{
				PCSConfig objConfig = new PCSConfig();
				ArrayList listPorts = new ArrayList(GetPortNames(objConfig));
				foreach (Entry objEntry in aobjEntries)
				{
					if (!Constants.EPURAS_TRUE.Equals(objEntry[Constants.EPURAS_EPURASSUPPORT]))
					{
						continue;
					}
					string strPort = objEntry[Constants.EPURAS_LOGICALPORTINTERFACENAME];
					if (strPort == null || !listPorts.Contains(strPort))
					{
						strPort = objConfig.AddPort();
						listPorts.Add(strPort);
						objEntry[Constants.EPURAS_LOGICALPORTINTERFACENAME] = strPort;
					}
					int iPortType = Int32.Parse(objEntry["PortType"]);
					objConfig.SetPortConfigNumber(strPort, PCSConfig.CONFIG_PARAM_PORT_TYPE, PORT_TYPES[iPortType]);
					objConfig.SetPortConfigString(strPort, PCSConfig.CONFIG_PARAM_NAME, objEntry["PortName"]);
					if (iPortType == Constants.EPURAS_PORT_SERIAL)
					{
						for (int i = 0; i < SERIAL_PROPERTIES.Length; i++)
						{
							if (objEntry[SERIAL_PROPERTIES[i]] != null)
							{
								objConfig.SetPortConfigNumber(strPort, SERIAL_CONFIG[i], Int32.Parse(objEntry[SERIAL_PROPERTIES[i]]));
							}
						}
					}
				}
				return true;
			}
			catch (PCSConfigException e)
			{
				Log.Error("PCSConfig error 0x" + e.GetErrorCode().ToString("X8"));
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
			return false;
		}

		/// <summary>
		/// Port names (e.g. "/dev/ttyS0" or "COM1") of the service's serial ports.
		/// </summary>
		internal string[] EPurasGetSerialPorts()
		{
			return GetPhysicalPorts(PCSConfig.CONFIG_PARAM_PORT_SERIAL);
		}

		internal string[] EPurasGetParallelPorts()
		{
			return GetPhysicalPorts(PCSConfig.CONFIG_PARAM_PORT_PARALLEL);
		}

		private string[] GetPhysicalPorts(int iPortType)
		{
			ArrayList listNames = new ArrayList();
			try
			{
				PCSConfig objConfig = new PCSConfig();
				foreach (string strPort in GetPortNames(objConfig))
				{
					if (objConfig.GetPortConfigNumber(strPort, PCSConfig.CONFIG_PARAM_PORT_TYPE) == iPortType)
					{
						listNames.Add(objConfig.GetPortConfigString(strPort, PCSConfig.CONFIG_PARAM_NAME).TrimEnd('\0'));
					}
				}
			}
			catch (PCSConfigException e)
			{
				Log.Error("PCSConfig error 0x" + e.GetErrorCode().ToString("X8"));
			}
			return (string[]) listNames.ToArray(typeof(string));
		}

		/// <summary>
		/// The service lists its logical ports separated by '\0'.
		/// </summary>
		private static string[] GetPortNames(PCSConfig objConfig)
		{
			return objConfig.EnumPortName().Split(new char[] {'\0'}, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
