using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.PointOfService;
using com.privato.upos.drw;
using Xunit;

/// <summary>The trace service objects as PosHost joins them: the entry carries Upos.tracing, Upos.trace.file and
/// Upos.trace.max.size and ControlAssemblies\Thermal1SOs ends in \trace (what SetupPOS's Service settings write), so
/// the host creates the "Standard" drawer's tracer from bin/trace, which wraps the drawer service of bin/.</summary>
[Collection("Device")]
public class TraceTests : IDisposable
{
	const string POS_KEY = @"SOFTWARE\Wow6432Node\POSfor.NET";
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	readonly string m_strBin = Path.GetDirectoryName(new Uri(typeof(StandardService).Assembly.CodeBase).LocalPath);
	readonly object m_objOldConfig, m_objOldFolder;
	readonly string m_strTrace;
	readonly BlockingCollection<int> m_vEvents = new BlockingCollection<int>();
	PosCommon m_objDrawer;

	public TraceTests()
	{
		if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(m_objDevice.Dir, "registry"));
		}
		m_strTrace = Path.Combine(m_objDevice.Dir, "trace.log");
		m_objOldConfig = DrawerTests.SetRegistry(POS_KEY, "Configuration", Path.Combine(m_objDevice.Dir, "config.xml"));
		m_objOldFolder = DrawerTests.SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", m_strBin + @"\trace");
	}

	public void Dispose()
	{
		try { if (m_objDrawer != null) m_objDrawer.Close(); } catch (PosControlException) { }
		DrawerTests.SetRegistry(POS_KEY, "Configuration", m_objOldConfig);
		DrawerTests.SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", m_objOldFolder);
		m_objDevice.Dispose();
	}

	/// <summary>Creates the drawer through the host with the trace settings of its entry and runs commands on it.</summary>
	void Drawer(string strTracing, string strMaxKB, params string[] astrCommands)
	{
		// The file is named Windows-style: its backslash must become this machine's separator.
		File.WriteAllText(Path.Combine(m_objDevice.Dir, "config.xml"), "<PointOfServiceConfig>"
			+ DrawerTests.Entry("Drawer", "Standard", m_strBin + "/StandardCashDrawer.xml", "Upos.tracing", strTracing,
				"Upos.trace.file", m_objDevice.Dir + @"\trace.log", "Upos.trace.max.size", strMaxKB)
			+ "</PointOfServiceConfig>");
		m_objDrawer = PosHost.Program.Create("Drawer");
		Assert.Equal("com.privato.upos.trace.drw.StandardTraceService", m_objDrawer.GetType().FullName);
		m_objDrawer.StatusUpdateEvent += (s, e) => m_vEvents.Add(e.Status);
		foreach (string strCommand in astrCommands) PosHost.Program.Run(m_objDrawer, strCommand);
	}

	/// <summary>Whether the printer got the drawer kick (the port writes on its own thread).</summary>
	bool Kicked()
	{
		for (int i = 0; i < 40; i++, Thread.Sleep(50))
		{
			byte[] aby = m_objDevice.Recorded("ESDPRT001");
			if (aby.Length >= 5 && aby[aby.Length - 5] == 0x1B && aby[aby.Length - 4] == 0x70) return true;
		}
		return false;
	}

	[Fact]
	public void TracedCallsEventsAndExceptionsAreWritten_AndTheDrawerWorks()
	{
		Drawer("true", "1000", "open", "claim", "enable", "openDrawer");
		Assert.True(Kicked());
		// The drawer's state on enabling reaches the application through the tracer.
		int iStatus;
		Assert.True(m_vEvents.TryTake(out iStatus, 5000));
		Assert.Equal(0, iStatus);
		// Statistics are off in the entry: the inner service refuses, the tracer writes the exception and rethrows it.
		PosControlException e = Assert.Throws<PosControlException>(() => m_objDrawer.RetrieveStatistics());
		Assert.Equal(1003, e.ErrorCodeExtended);
		m_objDrawer.Close();
		m_objDrawer = null;
		string[] astrLines = File.ReadAllLines(m_strTrace);
		Assert.All(new[] { "CallMethod[", "] - Open(  )", "] - Claim( 1000 )", "SetProperty[", "] - DeviceEnabled True",
			"FireEvent[", "] - StatusUpdateEvent(Status = 0)", "] - OpenDrawer(  )", "CallEnd[", "] - OpenDrawer",
			"] - RetrieveStatistics(  )", "Error[", "] - Close" },
			s => Assert.Contains(astrLines, l => l.Contains("| Drawer(CashDrawer):") && l.Contains(s)));
		Assert.Contains("  ErrorCode : Illegal (106)", astrLines);
		Assert.Contains("  ErrorCodeExtended : 1003", astrLines);
		Assert.EndsWith("] - Close", astrLines.Last());
	}

	[Fact]
	public void PastTheMaximumSize_TheFileRollsToOld()
	{
		Drawer("true", "1", new[] { "open" }.Concat(Enumerable.Repeat("DeviceName", 10)).ToArray());
		m_objDrawer.Close();
		m_objDrawer = null;
		string strOld = File.ReadAllText(Path.Combine(m_objDevice.Dir, "old_trace.log"));
		string strNew = File.ReadAllText(m_strTrace);
		Assert.True(strOld.Length > 1024);
		Assert.Contains("] - Open(  )", strOld);
		Assert.DoesNotContain("] - Open(  )", strNew);
		Assert.Contains("] - Close", strNew);
	}

	[Fact]
	public void PastTheMaximumSize_ARenameThatFailsIsTriedAgainAtALaterEntry()
	{
		// A folder in the way makes the rename fail, as a file that another process holds open does on Windows.
		string strOld = Path.Combine(m_objDevice.Dir, "old_trace.log");
		Directory.CreateDirectory(strOld);
		Drawer("true", "1", new[] { "open" }.Concat(Enumerable.Repeat("DeviceName", 10)).ToArray());
		Directory.Delete(strOld);
		m_objDrawer.Close();
		m_objDrawer = null;
		Assert.Contains("] - Open(  )", File.ReadAllText(strOld));
		Assert.Contains("] - Close", File.ReadAllText(m_strTrace));
	}

	[Fact]
	public void TracingOff_WritesNoFile_AndTheDrawerWorks()
	{
		Drawer("false", "1000", "open", "claim", "enable", "openDrawer");
		Assert.True(Kicked());
		Assert.False(File.Exists(m_strTrace));
	}
}
