using System;
using com.privato.uposcommon.util;

namespace com.privato.pos.comm
{
	/// <summary> Builds the communication setting of a device from its configuration entry and turns port power
	///  statuses into UPOS power states. </summary>
	public class CommHelper
	{
		/// <summary>Port type of a parallel port (the other types go through the PortHandler driver).</summary>
		public const int PORT_TYPE_PARALLEL = 1;

		// UPOS power states (PowerState) and StatusUpdateEvent power values.
		private const int PS_UNKNOWN = 2000;
		private const int PS_ONLINE = 2001;
		private const int PS_OFF = 2002;
		private const int PS_OFFLINE = 2003;
		private const int PS_OFF_OFFLINE = 2004;

		/// <summary> Gets the communication setting of an entry. </summary>
		/// <param name="objEntry"> Configuration entry of the device. </param>
		/// <returns> The setting. </returns>
		/// <exception cref="UPOSEntryException"> PortName is missing, or PortType is not a number. </exception>
		public static PortInitStruct GetIoStruct(UPOSEntry objEntry)
		{
			return GetIoStruct(objEntry, "");
		}

		/// <summary> Gets the communication setting of an entry, for a device that hangs on a printer.
		///  The settings "PortName" and "PortType" (default 0) choose the port: type 1 is a parallel port
		///  (TmlptParallelIO), every other type a port of the PortHandler driver (PortHandlerIO) named by
		///  PortName; "BaudRate" counts for a serial one. The printer name becomes the device ID, which
		///  PortInitStruct.Equals ignores, so the device shares the port object of its printer. </summary>
		/// <param name="objEntry"> Configuration entry of the device. </param>
		/// <param name="strPrinterName"> Name of the printer the device hangs on. </param>
		/// <returns> The setting. </returns>
		public static PortInitStruct GetIoStruct(UPOSEntry objEntry, string strPrinterName)
		{
			string strPortName = objEntry.GetStringValue("PortName");
			int iPortType = 0;
			if (IsSet(objEntry, "PortType"))
			{
				iPortType = objEntry.GetIntValue("PortType");
			}

			PortInitStruct objStruct;
			if (iPortType == PORT_TYPE_PARALLEL)
			{
				objStruct = new ParallelInitStruct();
				objStruct.SetIoClassName(typeof(TmlptParallelIO).FullName);
			}
			else
			{
				PortHandlerInitStruct objPHStruct = new PortHandlerInitStruct();
				objPHStruct.SetLogicalPortName(strPortName);
				if (IsSet(objEntry, "BaudRate"))
				{
					objPHStruct.SetBaudRate(objEntry.GetIntValue("BaudRate"));
				}
				objPHStruct.SetIoClassName(typeof(PortHandlerIO).FullName);
				objStruct = objPHStruct;
			}
			objStruct.SetPortName(strPortName);
			objStruct.SetPortType(iPortType);
			objStruct.SetDeviceID(strPrinterName == null ? "" : strPrinterName);
			return objStruct;
		}

		/// <summary> Gets the flow type of a port (CommFlowConstants). </summary>
		public static int GetFlowType(PortInitStruct objStruct)
		{
			if (objStruct is SerialInitStruct)
			{
				return ((SerialInitStruct) objStruct).GetFlowType();
			}
			return CommFlowConstants.FIFO;
		}

		/// <summary> Turns a port power status into a UPOS power state. With no power reporting the state is
		///  unknown; with standard reporting anything but online is off-offline; with advanced reporting power
		///  off is off and the other offline statuses are offline. The flow type of the port decides whether a
		///  DSR or CTS offline signal counts (see CommFlowConstants). </summary>
		/// <param name="iPortPower"> Port power status (CommPowerEvent.GetPower). </param>
		/// <param name="iCapPowerReporting"> Power reporting capability (0, 1, 2). </param>
		/// <param name="objStruct"> Setting of the port. </param>
		/// <returns> PowerState value (2000 unknown, 2001 online, 2002 off, 2003 offline, 2004 off-offline). </returns>
		public static int GetPowerStatus(int iPortPower, int iCapPowerReporting, PortInitStruct objStruct)
		{
			int iFlow = GetFlowType(objStruct);
			if ((iFlow == CommFlowConstants.FIFO && iPortPower == 2) || (iFlow == CommFlowConstants.XONXOFF && iPortPower == 1))
			{
				iPortPower = 0;
			}
			if (iCapPowerReporting == 0 || iPortPower < 0 || iPortPower > PowerControl.POWER_STS_POWEROFF)
			{
				return PS_UNKNOWN;
			}
			if (iPortPower == 0)
			{
				return PS_ONLINE;
			}
			if (iCapPowerReporting == 1)
			{
				return PS_OFF_OFFLINE;
			}
			return (iPortPower == PowerControl.POWER_STS_POWEROFF) ? PS_OFF : PS_OFFLINE;
		}

		/// <summary> Turns a port power status into the power value of a StatusUpdateEvent. It is the power state,
		///  except that an unknown state, which has no event value, is reported as off-offline. </summary>
		public static int GetEventPowerStatus(int iPortPower, int iCapPowerReporting, PortInitStruct objStruct)
		{
			int iStatus = GetPowerStatus(iPortPower, iCapPowerReporting, objStruct);
			return (iStatus == PS_UNKNOWN) ? PS_OFF_OFFLINE : iStatus;
		}

		/// <summary> Whether the entry has a non-empty value for the name. </summary>
		private static bool IsSet(UPOSEntry objEntry, string strName)
		{
			try
			{
				return objEntry.GetStringValue(strName).Length > 0;
			}
			catch (UPOSEntryException)
			{
				return false;
			}
		}
	}
}
