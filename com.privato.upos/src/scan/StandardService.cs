using System;
using Microsoft.PointOfService;
using com.privato.pos.comm;
using com.privato.uposcommon.util.XML;

namespace com.privato.upos.scan
{
	/// <summary>
	/// The attribute registers this class with Point of Service as a Scanner device named
	/// "Standard", version 1.11. Its device-information file (ConfigurationFile) describes the
	/// device "Scanner".
	/// </summary>
	[ServiceObject(DeviceType.Scanner, "Standard", "Standard Scanner", 1, 11)]
	public class StandardService : CommonScannerService
	{
		public StandardService()
		{
			this.CommonProperties.DeviceName = "Scanner";
			this.CommonProperties.DeviceDescription = "Standard Scanner";
			this.CommonProperties.ServiceObjectDescription = "Standard Scanner Service Driver, Copyright(c) IXVOMEX MIVOLIX CORPORATION 1999-2011";
		}

		/// <summary>
		/// The power reporting of the scanner is the one its port reports, which exists once Open
		/// has created it.
		/// </summary>
		public override void Open()
		{
			lock (this)
			{
				base.Open();
				int iCapPowerReporting = (int) PowerReporting.None;
				try
				{
					// 2 is status-monitor power reporting (Advanced), 1 standard.
					switch (m_objPort.GetCapPowerStatus())
					{
						case 2:
							iCapPowerReporting = (int) PowerReporting.Advanced;
							break;
						case 1:
							iCapPowerReporting = (int) PowerReporting.Standard;
							break;
					}
				}
				catch (CommControlException)
				{
				}
				m_objProperties.SetCapPowerReporting(iCapPowerReporting);
			}
		}

		/// <summary>
		/// The symbology table: section ScannerSymbology of the device-information file holds, under
		/// the name of each ScanDataType (EanJan13, Code128, ...), the identifiers of that symbology,
		/// separated by commas. A type that is not written has no identifier.
		/// </summary>
		protected override void InitializeDeviceConfig()
		{
			foreach (BarCodeSymbology eType in Enum.GetValues(typeof(BarCodeSymbology)))
			{
				string strIDs;
				try
				{
					strIDs = m_objXmlParser.GetValue("ScannerSymbology", eType.ToString());
				}
				catch (XMLParserException)
				{
					continue;
				}
				foreach (string strID in strIDs.Split(','))
				{
					m_avSymbologyInfo[0].Add(strID.Trim());
					m_avSymbologyInfo[1].Add((int) eType);
				}
			}
		}

		protected override void InitializeDeviceProperties()
		{
		}
	}
}
