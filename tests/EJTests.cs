/*
 * Tests of the electronic journal service, which records printer output and prints or queries it
 * again. EJUnderTest fills the configuration, queues the error, output-complete and data events,
 * and exposes protected steps of the service. Claim cannot get past the printer's unique-device
 * check, so Journal() calls Open and then Behind, and attaches a printer service on the same port;
 * the journal records that printer's output. Each test prints receipts and works with markers,
 * queries, reprints, erasing, suspension or file rotation. It then checks the markers, the ranges,
 * the files in the journal folder and the port bytes that Sent returns.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.PointOfService;
using com.privato.upos.ej;
using com.privato.upos.ej.io;
using com.privato.upos.STEP4.ej;
using com.privato.uposcommon;
using Xunit;

/// <summary>The ST-EP4 journal as its initialization leaves it. Its Claim ends at the printer's unique-device
/// check; Behind runs the steps that follow the check, with the classes the device-information file names.</summary>
public class EJUnderTest : STEP4Service
{
	/// <summary>
	/// Holds the args of each error, output-complete and data event in the order raised. Next takes
	/// one at a time, and an event that is not taken waits for the next call.
	/// </summary>
	public readonly BlockingCollection<EventArgs> Events = new BlockingCollection<EventArgs>();

	/// <summary>
	/// The seven properties are set before the test calls Open. strMaxKB fills EJMaximumSize as
	/// text, such as "4" in the full-medium test.
	/// </summary>
	public EJUnderTest(string strXml, string strDir, string strMaxKB)
	{
		foreach (string[] p in new[] { new[] { "ConfigurationFile", strXml }, new[] { "PhysicalPrinterName", "ST-EP4" },
			new[] { "PortName", "ESDPRT001" }, new[] { "PortType", "0" }, new[] { "EJDirectory", strDir },
			new[] { "EJMaximumSize", strMaxKB }, new[] { "LogicalName", "EJ1" } })
			ConfigurationProperties[p[0]] = p[1];
		// The handlers are attached before Open and Behind, so no event raised later in a test is
		// missing from the queue.
		ErrorEvent += (s, e) => Events.Add(e);
		OutputCompleteEvent += (s, e) => Events.Add(e);
		DataEvent += (s, e) => Events.Add(e);
	}

	/// <summary>
	/// Runs the initialization that Claim does not reach: the port, then the printer, journal and
	/// output instances, with the enable last.
	/// </summary>
	public void Behind()
	{
		OpenPort();
		CreatePrinterInstance();
		CreateEJInstance();
		CreateOutputInstance();
		EnableDevice(true);
	}

	/// <summary>The printer service on the journal's port, behind the check (PrinterJobTests).</summary>
	public PrinterUnderTest Printer;

	/// <summary>A receipt printed by the printer service, once the journal has recorded what its output queued.</summary>
	public void Printed(string strText)
	{
		// WaitRecording lets the marker and range asserts that follow each Printed see this
		// receipt already recorded.
		Printer.PrintNormal(PrinterStation.Receipt, strText);
		WaitRecording();
	}

	public void Enable(bool b) { EnableDevice(b); }
	public void Done() { ReleaseDevice(); }
	public void Add(string m) { ExecuteAddMarker(m); }
	public void Print(string f, string t, bool a = false) { ExecutePrintContent(f, t, a); }
	public void PrintFile(string f, bool a = false) { ExecutePrintContentFile(f, a); }
	public void Query(string f, string from, string to, bool a = false) { ExecuteQueryContent(f, from, to, a); }
	public void Erase() { ExecuteEraseMedium(false); }
	public MarkerIO Markers { get { return m_objMarkerIO; } }
	public string Current(MarkerType t) { return m_objMarkerIO.GetCurrentMarker((int)t); }
	public bool IsSuspended { get { return Suspended; } }
	public void Suspend() { m_objPrintRunner.SuspendThread(); }
	public void Resume() { m_objPrintRunner.ResumeThread(); }
	public long[] Range(string f, string t) { return GetRange(f, t); }
	/// <summary>
	/// Waits up to 20 seconds. A timeout fails with "no event", and an event of another type fails
	/// the IsType check.
	/// </summary>
	public T Next<T>() where T : EventArgs
	{
		EventArgs e;
		Assert.True(Events.TryTake(out e, 20000), "no event");
		return Assert.IsType<T>(e);
	}
}

[Collection("Device")]
public class EJTests : IDisposable
{
	/// <summary>
	/// Created per test, so each test has its own folder, state file and port record; the journal
	/// writes into its ej subfolder.
	/// </summary>
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	readonly string m_strDir;
	EJUnderTest m_objEJ;
	/// <summary>
	/// Number of recorded port bytes that Sent has already returned.
	/// </summary>
	int m_iMark;

	public EJTests()
	{
		m_strDir = Path.Combine(m_objDevice.Dir, "ej");
		Directory.CreateDirectory(m_strDir);
	}

	public void Dispose()
	{
		// Each close is wrapped in its own try because some tests never set Printer or never open
		// a journal. A failure here must not keep the fixture's folder from being deleted.
		try { m_objEJ.Printer.Close(); } catch (Exception) { }
		try { m_objEJ.Done(); m_objEJ.Close(); } catch (Exception) { }
		m_objDevice.Dispose();
	}

	/// <summary>The journal behind the check; maxFile replaces the size of a data file in a copy of the device information.</summary>
	EJUnderTest Journal(string strMaxKB = "64", string strMaxFile = null)
	{
		string strXml = Xml();
		// Only the exact text "<MaxFileSize>1048576<" is replaced, so "3150" gives
		// "<MaxFileSize>3150<". A file without that text is copied unchanged.
		if (strMaxFile != null)
		{
			string strCopy = Path.Combine(m_objDevice.Dir, "ej.xml");
			File.WriteAllText(strCopy, File.ReadAllText(strXml).Replace("<MaxFileSize>1048576<", "<MaxFileSize>" + strMaxFile + "<"));
			strXml = strCopy;
		}
		m_objEJ = new EJUnderTest(strXml, m_strDir, strMaxKB);
		// Open, then Behind in place of Claim, which stops at the unique-device check.
		m_objEJ.Open();
		m_objEJ.Behind();
		// The printer's device-information file is looked up beside the original journal file, not
		// beside the copy.
		m_objEJ.Printer = new PrinterUnderTest(Path.Combine(Path.GetDirectoryName(Xml()), "STEP4Printer.xml"));
		m_objEJ.Printer.Behind();
		return m_objEJ;
	}

	/// <summary>The journal's device-information file, beside the assemblies (xunit runs shadow copies of them).</summary>
	static string Xml() { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(CommonEJService).Assembly.CodeBase).LocalPath), "STEP4ElectronicJournal.xml"); }

	/// <summary>What the device took since the last call.</summary>
	string Sent()
	{
		// Reads the whole port record each time and returns only the bytes past the previous mark.
		// With 120 bytes recorded and a mark of 80, it returns the last 40 and moves the mark to
		// 120. Calling it and dropping the result skips earlier output.
		byte[] aby = m_objDevice.Recorded("ESDPRT001");
		int iMark = m_iMark;
		m_iMark = aby.Length;
		return Encoding.ASCII.GetString(aby, iMark, aby.Length - iMark);
	}

	[Fact]
	public void ClaimEndsAtThePrintersUniqueDeviceCheck()
	{
		// Only Open here: Claim must throw Illegal with extended code 1001 and leave the service
		// unclaimed.
		m_objEJ = new EJUnderTest(Xml(), m_strDir, "64");
		m_objEJ.Open();
		Assert.Equal("ST-EP4", m_objEJ.DeviceName);
		PosControlException e = Assert.Throws<PosControlException>(() => m_objEJ.Claim(1000));
		Assert.Equal(ErrorCode.Illegal, e.ErrorCode);
		Assert.Equal(1001, e.ErrorCodeExtended);
		Assert.False(m_objEJ.Claimed);
	}

	[Fact]
	public void PrinterOutputIsRecordedAsDocumentsOfTheSession()
	{
		EJUnderTest ej = Journal();
		ej.Printed("one");
		ej.Printed("two");
		ej.Printed("three");
		Assert.Equal("SB:1", ej.Current(MarkerType.SessionBegin));
		Assert.Equal("DC:1:1", ej.Markers.GetMarker((int)MarkerType.Document, 1, 1));
		Assert.Equal("DC:1:3", ej.Current(MarkerType.Document));
		ej.Query("q.ejq", "DC:1:2", "DC:1:3");
		// Skips the first 1024 characters of the query file. The pattern keeps only runs of two or
		// more lowercase letters, which must be exactly the second and third documents, in order.
		string strQuery = File.ReadAllText(Path.Combine(m_strDir, "q.ejq")).Substring(1024);
		Assert.Equal(new[] { "two", "three" }, Regex.Matches(strQuery, "[a-z]{2,}").Cast<Match>().Select(m => m.Value));
		// With StorageEnabled false the printer's output is not recorded.
		ej.StorageEnabled = false;
		ej.Printed("four");
		// The output still reaches the port, but the document marker and the first data file do
		// not change.
		Assert.Contains("four", Sent());
		Assert.Equal("DC:1:3", ej.Current(MarkerType.Document));
		Assert.DoesNotContain("four", File.ReadAllText(Path.Combine(m_strDir, "ST-EP4_EJ1_0001.ejl")));
	}

	[Fact]
	public void MarkersAreAddedRetrievedAndKeptAcrossSessions()
	{
		EJUnderTest ej = Journal();
		ej.Printed("a");
		ej.Add("total");
		// A repeated name is refused with EEJ_EXISTING, and a name in the service's own document
		// form is Illegal.
		PosControlException e = Assert.Throws<PosControlException>(() => ej.Add("total"));
		Assert.Equal(EJConst.EEJ_EXISTING, e.ErrorCodeExtended);
		Assert.Equal(ErrorCode.Illegal, Assert.Throws<PosControlException>(() => ej.Add("DC:1:1")).ErrorCode);
		// A name that is no whole marker of the service is the application's.
		foreach (string s in new[] { "DC:1", "SB:0", "SB:01", "head" }) ej.Add(s);
		// Disabling and enabling ends session 1 and opens session 2, so the next receipt is DC:2:1
		// and SE:1 exists.
		ej.Enable(false);
		ej.Enable(true);
		ej.Printed("b");
		// Another service reads the marker file anew.
		ej.Markers.LoadMarkerContents();
		Assert.Equal("DC:2:1", ej.Current(MarkerType.Document));
		Assert.Equal("SE:1", ej.Markers.GetMarker((int)MarkerType.SessionEnd, 1, 0));
		Assert.Equal("DC:1:1", ej.Markers.GetMarker((int)MarkerType.Document, 1, 1));
		// Session 1 holds one document, so its second is an empty string.
		Assert.Equal("", ej.Markers.GetMarker((int)MarkerType.Document, 1, 2));
		Assert.Equal("TAIL", ej.Current(MarkerType.Tail));
		// "total" stands between the sessions: from it, only the second session's output.
		long[] alRange = ej.Range("total", "TAIL");
		// Element 3 is the end offset, so this compares where the two ranges end.
		Assert.Equal(ej.Range("SB:2", "SE:2")[3], alRange[3]);
	}

	[Fact]
	public void QueryContentWritesTheRangeToAFileThatPrintContentFilePrints()
	{
		EJUnderTest ej = Journal();
		ej.Printed("one");
		ej.Printed("two");
		ej.Printed("three");
		// Moves the mark past the receipts so that the next Sent holds only the reprint.
		Sent();
		ej.Query("q.ejq", "DC:1:2", "DC:1:3");
		ej.PrintFile("q.ejq");
		string strSent = Sent();
		Assert.Contains("two", strSent);
		Assert.Contains("three", strSent);
		Assert.DoesNotContain("one", strSent);
		// Asynchronously, the query ends in a DataEvent, the print in an OutputCompleteEvent.
		ej.DataEventEnabled = true;
		ej.Query("q2.ejq", "HEAD", "DC:1:1", true);
		ej.Next<DataEventArgs>();
		ej.PrintFile("q2.ejq", true);
		ej.Next<OutputCompleteEventArgs>();
		Assert.Contains("one", Sent());
	}

	[Fact]
	public void PrintContentSendsTheRangeToThePrinter()
	{
		EJUnderTest ej = Journal();
		ej.Printed("alpha");
		ej.Printed("beta");
		Sent();
		ej.Print("SB:1", "DC:1:1");
		string strSent = Sent();
		// The reprint of DC:1:1 has ESC = 1 directly before "alpha", as the record stored it.
		Assert.Contains("\x1b=\x01" + "alpha", strSent);
		Assert.DoesNotContain("beta", strSent);
		// Asynchronously, the next print is taken right after the OutputCompleteEvent.
		ej.Print("DC:1:2", "DC:1:2", true);
		ej.Next<OutputCompleteEventArgs>();
		// Issued as soon as the first OutputCompleteEvent is taken; the call must be accepted then
		// and raise its own event.
		ej.Print("DC:1:2", "DC:1:2", true);
		ej.Next<OutputCompleteEventArgs>();
	}

	[Fact]
	public void EraseMediumDeletesTheRecordsAndMarkers()
	{
		EJUnderTest ej = Journal();
		ej.Printed("gone");
		ej.Add("m");
		// After ExecuteEraseMedium(false) no .ejl file is left and the user marker "m" is gone, so
		// printing from it is Illegal and numbering restarts at DC:1:1.
		ej.Erase();
		Assert.Empty(Directory.GetFiles(m_strDir, "*.ejl"));
		Assert.Equal("", ej.Current(MarkerType.Document));
		Assert.Equal(ErrorCode.Illegal, Assert.Throws<PosControlException>(() => ej.Print("m", "TAIL")).ErrorCode);
		ej.Printed("new");
		Assert.Equal("DC:1:1", ej.Current(MarkerType.Document));
	}

	[Fact]
	public void SuspendedPrintContentWaitsUntilResumed()
	{
		EJUnderTest ej = Journal();
		// Twenty receipts keep the asynchronous print running long enough to be caught Busy and
		// suspended before line19 is sent.
		for (int i = 0; i < 20; i++) ej.Printed("line" + i);
		Sent();
		ej.Print("HEAD", "TAIL", true);
		Assert.True(SpinWaitFor(() => ej.State == ControlState.Busy));
		ej.Suspend();
		Assert.True(SpinWaitFor(() => ej.IsSuspended));
		// While suspended the service stays Busy. After Resume the print finishes, sends line19
		// and returns to Idle.
		Assert.Equal(ControlState.Busy, ej.State);
		Assert.DoesNotContain("line19", Sent());
		ej.Resume();
		ej.Next<OutputCompleteEventArgs>();
		Assert.Contains("line19", Sent());
		Assert.Equal(ControlState.Idle, ej.State);
	}

	[Fact]
	public void PrintingToAPrinterSwitchedOffStopsOnAnErrorThatCancelErrorEnds()
	{
		EJUnderTest ej = Journal();
		ej.Printed("x");
		// With the state file reading off, the print raises an output error, suspends its thread
		// and leaves the service in Error until CancelError.
		m_objDevice.State("off");
		ej.Print("HEAD", "TAIL", true);
		DeviceErrorEventArgs e = ej.Next<DeviceErrorEventArgs>();
		Assert.Equal(ErrorLocus.Output, e.ErrorLocus);
		Assert.True(SpinWaitFor(() => ej.IsSuspended));
		Assert.Equal(ControlState.Error, ej.State);
		ej.CancelError();
		Assert.Equal(ControlState.Idle, ej.State);
		Assert.False(ej.IsSuspended);
	}

	[Fact]
	public void AMissingFileOrAFullMediumIsAnErrorEvent()
	{
		EJUnderTest ej = Journal("4");
		// A missing query file is NoExist both ways: as a DeviceErrorEvent when asynchronous and
		// as an exception when synchronous.
		ej.PrintFile("none.ejq", true);
		Assert.Equal(ErrorCode.NoExist, ej.Next<DeviceErrorEventArgs>().ErrorCode);
		Assert.Equal(ErrorCode.NoExist, Assert.Throws<PosControlException>(() => ej.PrintFile("none.ejq")).ErrorCode);
		// The marker file and the first data file take 6 KB of the 4 KB medium.
		ej.Printed("full");
		DeviceErrorEventArgs e = ej.Next<DeviceErrorEventArgs>();
		Assert.Equal(ErrorCode.Extended, e.ErrorCode);
		Assert.Equal(EJConst.EEJ_MEDIUM_FULL, e.ErrorCodeExtended);
	}

	[Fact]
	public void QueryRangesFollowTheMarkers()
	{
		EJUnderTest ej = Journal();
		ej.Printed("1");
		ej.Add("mid");
		ej.Printed("2");
		// Range gives four values; elements 2 and 3 are where DC:1:2 starts and ends.
		long[] alDoc = ej.Range("DC:1:2", "DC:1:2");
		// A record: its 44-byte header, ESC = 1 and the output as it was sent (ESC = 1, "2", GS r 1).
		Assert.Equal(alDoc[2] + 44 + 10, alDoc[3]);
		// "mid", added between the two receipts, starts where the second document starts.
		Assert.Equal(ej.Range("mid", "mid")[2], alDoc[2]);
		// An open session ends at the journal's end.
		Assert.Equal(ej.Range("HEAD", "TAIL"), ej.Range("SB:1", "SE:1"));
		// A start after the end fails with UPOS_EEJ_MARKER_ORDER, and a document beyond the last
		// one is Illegal.
		Assert.Equal(ThermalElectronicJournalConst.UPOS_EEJ_MARKER_ORDER, Assert.Throws<PosControlException>(() => ej.Range("DC:1:2", "DC:1:1")).ErrorCodeExtended);
		Assert.Equal(ErrorCode.Illegal, Assert.Throws<PosControlException>(() => ej.Range("DC:1:3", "TAIL")).ErrorCode);
	}

	[Fact]
	public void DataFilesRotateBySizeAndPrintAcrossThem()
	{
		// Data files limited to 3150 bytes in the copied device information, so each of the two
		// receipts lands in its own .ejl file.
		EJUnderTest ej = Journal("64", "3150");
		ej.Printed("first file");
		ej.Printed("second file");
		Assert.Equal(2, Directory.GetFiles(m_strDir, "*.ejl").Length);
		// The first two elements are data-file numbers: DC:1:1 lies in file 1 and DC:1:2 in file
		// 2.
		Assert.Equal(new long[] { 1, 2 }, ej.Range("DC:1:1", "DC:1:2").Take(2).ToArray());
		Sent();
		ej.Print("HEAD", "TAIL");
		string strSent = Sent();
		// Printing HEAD to TAIL crosses from the first file to the second in order.
		Assert.True(strSent.IndexOf("first file") < strSent.IndexOf("second file"));
	}

	/// <summary>
	/// Polls up to 400 times at 25 ms, about 10 seconds, then evaluates once more so that a
	/// condition met during the last wait still counts.
	/// </summary>
	static bool SpinWaitFor(Func<bool> f)
	{
		for (int i = 0; i < 400 && !f(); i++) System.Threading.Thread.Sleep(25);
		return f();
	}
}
