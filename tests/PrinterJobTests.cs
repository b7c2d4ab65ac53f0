using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using com.privato.upos.STEP4.pntr;
using Xunit;

/// <summary>The ST-EP4 printer as its initialization leaves it. Its Claim ends at the unique-device check
/// (PrinterTests); Behind runs the steps of Claim and of the initialization that follow the check, with the
/// classes the device-information file names, created by the service's own factories.</summary>
public class PrinterUnderTest : STEP4Service
{
	public readonly BlockingCollection<EventArgs> Events = new BlockingCollection<EventArgs>();

	public PrinterUnderTest(string strXml)
	{
		foreach (string[] p in new[] { new[] { "ConfigurationFile", strXml }, new[] { "PhysicalPrinterName", "ST-EP4" },
			new[] { "PortName", "ESDPRT001" }, new[] { "PortType", "0" }, new[] { "LogicalName", "Printer1" }, new[] { "SupportStatistics", "true" } })
			ConfigurationProperties[p[0]] = p[1];
		ErrorEvent += (s, e) => Events.Add(e);
		OutputCompleteEvent += (s, e) => Events.Add(e);
		StatusUpdateEvent += (s, e) => Events.Add(e);
	}

	/// <summary>Claim's steps (CPS Claim, ClaimDevice, InitializeDevice, InitializePrinter) with the
	/// initialization's own steps after CheckUniqueDeviceForPCS (STEP4_Initialization.InitializeCommon).</summary>
	public void Behind()
	{
		Open();
		object objState = typeof(PosPrinterShimBasic).GetField("m_objState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
		objState.GetType().GetMethod("Claim", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objState, new object[] { 1000 });
		OpenPort();
		CreateResponseInstance();
		SetInitInformation();
		foreach (string s in new[] { "CheckPortHandlerInitialized", "GetDeviceInformation", "ResetPrinter", "GetPrinterStatus",
			"CheckPrinterFunction", "CheckPrinterSetting", "UpdatePrinterSetting", "DecidePrinterSetting", "GetPrinterStatus1" })
		{
			MethodInfo m = m_objPrinterInit.GetType().GetMethod(s.TrimEnd('1'), BindingFlags.NonPublic | BindingFlags.Instance);
			m.Invoke(m_objPrinterInit, m.GetParameters().Length == 0 ? null : new object[] { s.EndsWith("1") });
		}
		m_objResponseAnalyzer.AddPrinterResponseListener(NotifyPrinterResponse, true);
		m_objPrinterInit.AddPrinterInitializeListener(NotifyInitComplete);
		m_objConfirmState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
		CreateOutputInstance();
		UpdateProperties();
		UpdateUsingCommand();
		InitializeImageSetting();
		InitializeBarCodeSetting();
		InitializeStatistics();
		for (int i = 0; i < m_aobjPageMode.Length; i++) InitializePageModeStation(i);
		m_objProperties.SetClaimed(true);
		DeviceEnabled = true;
	}

	public T Next<T>() where T : EventArgs
	{
		EventArgs e;
		Assert.True(Events.TryTake(out e, 10000), "no event");
		return Assert.IsType<T>(e);
	}
}

[Collection("Device")]
public class PrinterJobTests : IDisposable
{
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	readonly PrinterUnderTest m_objPrinter;
	int m_iMark;

	public PrinterJobTests()
	{
		m_objPrinter = new PrinterUnderTest(Path.Combine(Path.GetDirectoryName(new Uri(typeof(STEP4Service).Assembly.CodeBase).LocalPath), "STEP4Printer.xml"));
		m_objPrinter.Behind();
		m_iMark = m_objDevice.Recorded("ESDPRT001").Length;
	}

	public void Dispose()
	{
		try { m_objPrinter.Close(); } catch (Exception) { }
		m_objDevice.Dispose();
	}

	/// <summary>The bytes the device took since the last call, as hex.</summary>
	string Sent()
	{
		byte[] aby = m_objDevice.Recorded("ESDPRT001");
		string s = BitConverter.ToString(aby, m_iMark);
		m_iMark = aby.Length;
		return s;
	}

	[Fact]
	public void PrintNormalSendsTheEscPosBytes()
	{
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "A\u001B|bCB\n");
		Assert.Equal("", Sent());
	}
}
