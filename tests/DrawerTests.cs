/*
 * Drives the cash drawer service objects through PosHost.Program against the fixture's printer
 * port ESDPRT001. The port's record shows the kick and initialization bytes, and the fixture's
 * State calls open drawers or cut power. The constructor writes four logical names into a
 * configuration XML and points the POS registry values at it. Drawer creates a device, queues its
 * StatusUpdateEvent values and runs commands. Expect, Kick and Sent wait on the queue or poll the
 * record because the port writes on another thread, and Dispose closes the device and restores the
 * registry.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.PointOfService;
using Microsoft.Win32;
using com.privato.upos.drw;
using Xunit;

/// <summary>The cash drawers as PosHost joins them: the entry of a logical name in the configuration XML (the
/// registry names it), the service object whose [ServiceObject] matches, the commands; the device stand-in is
/// the printer the drawer hangs on.</summary>
[Collection("Device")]
public class DrawerTests : IDisposable
{
	const string POS_KEY = @"SOFTWARE\Wow6432Node\POSfor.NET";
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	/// <summary>
	/// Status values of the StatusUpdateEvents in arrival order, consumed by Expect.
	/// </summary>
	readonly BlockingCollection<int> m_vEvents = new BlockingCollection<int>();
	readonly object m_objOldConfig, m_objOldFolder;
	PosCommon m_objDrawer;

	public DrawerTests()
	{
		// The folder of the assemblies (xunit runs shadow copies of them).
		string strBin = Path.GetDirectoryName(new Uri(typeof(StandardService).Assembly.CodeBase).LocalPath);
		string strConfig = Path.Combine(m_objDevice.Dir, "config.xml");
		// Drawer uses 250/460 ms pulses with statistics and firmware. Drawer2 kicks pin 1 with its
		// own open bit and a 30000 ms on time, DrawerLow reads the bit inverted, and StepDrawer
		// names another service object and file.
		File.WriteAllText(strConfig, "<PointOfServiceConfig>"
			+ Entry("Drawer", "Standard", strBin + "/StandardCashDrawer.xml", "OnTime", "250", "OffTime", "460", "SupportStatistics", "true", "SupportFirmware", "true")
			+ Entry("Drawer2", "Standard", strBin + "/StandardCashDrawer.xml", "PinNumber", "1", "StatusMultiDrawerDetect", "true", "OnTime", "30000")
			+ Entry("DrawerLow", "Standard", strBin + "/StandardCashDrawer.xml", "OpenPulseLevel", "0")
			+ Entry("StepDrawer", "Standard[ST-EP4]", strBin + "/STEP4CashDrawer.xml", "InitializeResponseTimeout", "300")
			+ "</PointOfServiceConfig>");
		if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(m_objDevice.Dir, "registry"));
		}
		m_objOldConfig = SetRegistry(POS_KEY, "Configuration", strConfig);
		m_objOldFolder = SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", strBin);
	}

	public void Dispose()
	{
		try { if (m_objDrawer != null) m_objDrawer.Close(); } catch (PosControlException) { }
		SetRegistry(POS_KEY, "Configuration", m_objOldConfig);
		SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", m_objOldFolder);
		m_objDevice.Dispose();
	}

	internal static string Entry(string strName, string strSO, string strFile, params string[] astrProps)
	{
		StringBuilder sb = new StringBuilder("<ServiceObject Type=\"CashDrawer\" Name=\"" + strSO + "\"><Device><LogicalName Name=\"" + strName + "\" />");
		// Every entry gets printer TM-Test on port ESDPRT001 before the caller's pairs, which need
		// an even count.
		string[] astrAll = new[] { "PhysicalPrinterName", "TM-Test", "PortName", "ESDPRT001", "PortType", "0", "ConfigurationFile", strFile }.Concat(astrProps).ToArray();
		for (int i = 0; i < astrAll.Length; i += 2) sb.Append("<Property Name=\"" + astrAll[i] + "\" Value=\"" + astrAll[i + 1] + "\" />");
		return sb.Append("</Device></ServiceObject>").ToString();
	}

	internal static object SetRegistry(string strKey, string strName, object objValue)
	{
		using (RegistryKey objKey = Registry.LocalMachine.CreateSubKey(strKey))
		{
			object objOld = objKey.GetValue(strName);
			if (objValue == null) objKey.DeleteValue(strName, false); else objKey.SetValue(strName, objValue);
			return objOld;
		}
	}

	/// <summary>Creates the drawer of a logical name and runs commands on it.</summary>
	PosCommon Drawer(string strName, params string[] astrCommands)
	{
		// Subscribed before any command runs, so the events that enable raises are queued too.
		m_objDrawer = PosHost.Program.Create(strName);
		m_objDrawer.StatusUpdateEvent += (s, e) => m_vEvents.Add(e.Status);
		Run(astrCommands);
		return m_objDrawer;
	}

	/// <summary>
	/// Runs the commands in order and returns every result. A failing command throws, and the later
	/// ones do not run.
	/// </summary>
	object[] Run(params string[] astrCommands) { return astrCommands.Select(c => PosHost.Program.Run(m_objDrawer, c)).ToArray(); }

	/// <summary>Waits for a StatusUpdateEvent of a status.</summary>
	void Expect(int iStatus)
	{
		// Events with other status values are discarded. Each take waits up to 5 s, so a missing
		// status fails the test instead of hanging.
		int i;
		do Assert.True(m_vEvents.TryTake(out i, 5000), "no StatusUpdateEvent " + iStatus); while (i != iStatus);
	}

	/// <summary>The last five bytes the printer got, once they are a kick (the port writes on its own thread).</summary>
	byte[] Kick()
	{
		// Starts zeroed so the loop runs; it makes up to 40 reads 50 ms apart. A record shorter
		// than five bytes is taken whole, and if no kick arrives the last read is returned for the
		// caller's assertion to fail.
		byte[] aby = new byte[5];
		for (int i = 0; i < 40 && (aby[0] != 0x1B || aby[1] != 0x70); i++, Thread.Sleep(50))
		{
			aby = m_objDevice.Recorded("ESDPRT001");
			aby = aby.Skip(aby.Length - 5).ToArray();
		}
		return aby;
	}

	/// <summary>The PosControlException a command fails with, null when it succeeds.</summary>
	PosControlException Error(string strCommand)
	{
		try { Run(strCommand); return null; }
		catch (Exception e) { return (PosControlException)(e is TargetInvocationException ? e.InnerException : e); }
	}

	PosControlException Fails(string strCommand) { PosControlException e = Error(strCommand); Assert.NotNull(e); return e; }

	[Fact]
	public void OpenClaimEnableAndOpenDrawerSendsTheKickOfTheSettings()
	{
		Drawer("Drawer", "open", "claim", "enable");
		Assert.True(m_objDrawer.DeviceEnabled);
		Assert.Equal("Standard", m_objDrawer.DeviceName);
		// 250 ms is 2.5 steps, which rounds to even 2, and 460 ms is 4.6, which rounds to 5.
		Run("openDrawer");
		// ESC p pin t1 t2: 250 ms and 460 ms in steps of 100 ms, rounded to even.
		Assert.Equal(new byte[] { 0x1B, 0x70, 0, 2, 5 }, Kick());
	}

	[Fact]
	public void TheKickIsWrittenWhenOpenDrawerReturnsSoACloseAtOnceKeepsIt()
	{
		Drawer("Drawer", "open", "claim", "enable", "openDrawer", "close");
		// Read once with no polling: the kick is already recorded when openDrawer returns,
		// although close follows.
		byte[] aby = m_objDevice.Recorded("ESDPRT001");
		Assert.Equal(new byte[] { 0x1B, 0x70, 0, 2, 5 }, aby.Skip(aby.Length - 5));
	}

	[Fact]
	public void OpenDrawerWhileNotEnabledFailsDisabled()
	{
		Drawer("Drawer", "open", "claim");
		Assert.Equal(ErrorCode.Disabled, Fails("openDrawer").ErrorCode);
	}

	[Fact]
	public void DrawerOpenedFollowsTheDrawerWithStatusUpdatesAndWaitForDrawerCloseReturnsOnClose()
	{
		CashDrawer objDrawer = (CashDrawer)Drawer("Drawer", "open", "claim", "enable");
		// Enabling reports the drawer closed (0), and draweropen brings 1.
		Expect(0);
		m_objDevice.State("draweropen");
		Expect(1);
		Assert.True(objDrawer.DrawerOpened);
		// Closes the drawer after 300 ms while waitForDrawerClose blocks, so the call returns once
		// the status changes back.
		new Thread(() => { Thread.Sleep(300); m_objDevice.State("online"); }).Start();
		Run("waitForDrawerClose:1000,100,100,100");
		Assert.False(objDrawer.DrawerOpened);
		Expect(0);
	}

	[Fact]
	public void PowerOffAndBackAreStatusUpdatesAndTheDrawerKicksAgainAfterReset()
	{
		// PowerNotify is set before enable. Enabling then reports 2001, and switching off reports
		// 2002.
		Drawer("Drawer", "open", "claim", "PowerNotify=Enabled", "enable");
		Expect(2001);
		m_objDevice.State("off");
		Expect(2002);
		Assert.Equal(PowerState.Off, m_objDrawer.PowerState);
		Assert.Equal(ErrorCode.NoHardware, Fails("openDrawer").ErrorCode);
		// Record length before power returns, so Sent only searches the bytes written after it.
		int iFrom = m_objDevice.Recorded("ESDPRT001").Length;
		m_objDevice.State("online");
		Expect(2001);
		// Retries for up to 5 s until openDrawer succeeds after the reset.
		for (int i = 0; i < 50 && Error("openDrawer") != null; i++) Thread.Sleep(100);
		// The printer was reset: it is initialized again (ESC @ ... GS a), and the drawer is kicked.
		Assert.True(Sent(iFrom, 0x1B, 0x40) && Sent(iFrom, 0x1D, 0x61, 0x0F) && Sent(iFrom, 0x1B, 0x70, 0, 2, 5));
	}

	/// <summary>Whether the printer got a command after an offset of its record (waits for it a while).</summary>
	bool Sent(int iFrom, params byte[] abyCommand)
	{
		for (int i = 0; i < 40; i++, Thread.Sleep(50))
		{
			byte[] aby = m_objDevice.Recorded("ESDPRT001");
			// Slides a window of the command's length over the record from iFrom, re-reading up to
			// 40 times, 50 ms apart.
			for (int j = iFrom; j + abyCommand.Length <= aby.Length; j++)
			{
				if (aby.Skip(j).Take(abyCommand.Length).SequenceEqual(abyCommand)) return true;
			}
		}
		return false;
	}

	[Fact]
	public void CheckHealthInternalAndExternal()
	{
		Drawer("Drawer", "open", "claim", "enable");
		Assert.Equal("Internal HCheck:Successful", Run("checkHealth:Internal")[0]);
		Assert.Equal("External HCheck:Successful", Run("checkHealth:External")[0]);
		// External check kicks the drawer: byte 1 of the last five is 0x70.
		Assert.Equal(0x70, Kick()[1]);
		Assert.Equal(1003, Fails("checkHealth:Interactive").ErrorCodeExtended);
	}

	[Fact]
	public void StatisticsCountGoodOpeningsAndAreResetAndUpdated()
	{
		Drawer("Drawer", "open", "claim", "enable", "resetStatistics", "openDrawer", "DirectIO:0,0,x");
		// A count of 2: after resetStatistics, both openDrawer and DirectIO command 0 count as
		// good openings.
		Assert.Contains("<Name>DrawerGoodOpenCount</Name><Value>2</Value>", (string)Run("retrieveStatistics")[0]);
		Run("updateStatistic:DrawerGoodOpenCount,7");
		Assert.Contains("<Value>7</Value>", (string)Run("retrieveStatistic:DrawerGoodOpenCount")[0]);
		Assert.Equal(1003, Fails("DirectIO:9,0,x").ErrorCodeExtended);
	}

	[Fact]
	public void FirmwareIsComparedAndUpdated()
	{
		string strDevice = Path.Combine(m_objDevice.Dir, "device.fw"), strFile = Path.Combine(m_objDevice.Dir, "new.fw");
		// The first line of each file is its version: 1.00 on the device and 1.02 in the update.
		File.WriteAllText(strDevice, "1.00\nold");
		File.WriteAllText(strFile, "1.02\nnew image");
		// TMFLASH_DEVICE names the file read as the device's firmware.
		Environment.SetEnvironmentVariable("TMFLASH_DEVICE", strDevice);
		Environment.SetEnvironmentVariable("TMFLASH_STEP_MS", "10");
		Drawer("Drawer", "open", "claim", "enable");
		Assert.Equal(CompareFirmwareResult.Newer, Run("compareFirmwareVersion:" + strFile)[0]);
		Assert.Equal(ErrorCode.NoExist, Fails("compareFirmwareVersion:" + strFile + "x").ErrorCode);
		File.WriteAllText(strFile + "x", "0.9\nolder");
		Assert.Equal(CompareFirmwareResult.Older, Run("compareFirmwareVersion:" + strFile + "x")[0]);
		File.WriteAllText(strFile + "x", "image");
		// A file without a version line is refused with Illegal.
		Assert.Equal(ErrorCode.Illegal, Fails("compareFirmwareVersion:" + strFile + "x").ErrorCode);
		Run("updateFirmware:" + strFile);
		Expect(2200);
		// The end is told once: no progress of 100 percent (2200) before it.
		int iNext;
		Assert.False(m_vEvents.TryTake(out iNext, 500), "after 2200: " + iNext);
		Assert.Equal(CompareFirmwareResult.Same, Run("compareFirmwareVersion:" + strFile)[0]);
	}

	[Fact]
	public void MultiDrawerDetectionReadsPinOneFromItsOwnBitAndLimitsTheOnTime()
	{
		CashDrawer objDrawer = (CashDrawer)Drawer("Drawer2", "open", "claim", "enable", "openDrawer");
		Assert.True(objDrawer.CapStatusMultiDrawerDetect);
		// ESC p 1 t1 t2: 30000 ms is 300 steps, limited to 255.
		Assert.Equal(new byte[] { 0x1B, 0x70, 1, 255, 4 }, Kick());
		m_objDevice.State("draweropen");
		// draweropen sets only the first drawer's bit, so after 500 ms Drawer2 still reads closed.
		// drawer2open sets its own bit and raises 1.
		Thread.Sleep(500);
		Assert.False(objDrawer.DrawerOpened);
		m_objDevice.State("drawer2open");
		Expect(1);
		Assert.True(objDrawer.DrawerOpened);
	}

	[Fact]
	public void OpenPulseLevelLowReadsTheStatusBitInverted()
	{
		CashDrawer objDrawer = (CashDrawer)Drawer("DrawerLow", "open", "claim", "enable");
		// With OpenPulseLevel 0 the bit is read inverted: the online state reads as open, and
		// draweropen as closed.
		Assert.True(objDrawer.DrawerOpened);
		m_objDevice.State("draweropen");
		Expect(0);
	}

	[Fact]
	public void PulseTimesAreLimitedToTheCommandRanges()
	{
		CashDrawerSettingsStruct s = new CashDrawerSettingsStruct();
		s.SetOnTime(1000);
		s.SetOffTime(0);
		// An on time of 1000 ms gives 8 or 10 and an off time of 0 gives 0 or 1, depending on the
		// flag passed; 20 ms gives 1.
		Assert.Equal(new[] { 8, 10, 0, 1 }, new[] { s.GetOnTime(true), s.GetOnTime(false), s.GetOffTime(true), s.GetOffTime(false) });
		s.SetOnTime(20);
		s.SetExceptionClassName("X");
		Assert.Equal(1, s.GetOnTime(true));
		Assert.Equal("X", ((CashDrawerSettingsStruct)s.Clone()).GetExceptionClassName());
	}

	[Fact]
	public void StepDrawerOpensAndItsClaimEndsAtTheUniqueDeviceCheck()
	{
		Drawer("StepDrawer", "open");
		// The bracketed name Standard[ST-EP4] selects a different service class.
		Assert.Equal("com.privato.upos.STEP4.drw.StandardService", m_objDrawer.GetType().FullName);
		// Claim fails with Illegal and 1001 and leaves the device unclaimed.
		PosControlException e = Fails("claim");
		Assert.Equal(ErrorCode.Illegal, e.ErrorCode);
		Assert.Equal(1001, e.ErrorCodeExtended);
		Assert.False(m_objDrawer.Claimed);
	}
}
