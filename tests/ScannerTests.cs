using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.PointOfService;
using com.privato.upos.scan;
using com.privato.upos.scan.decode;
using Xunit;

/// <summary>The scanner service as a host creates it, on the device stand-in, which sends the frames a test
/// writes to its CSMIVOLIX_SCAN file.</summary>
[Collection("Device")]
public class ScannerTests : IDisposable
{
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	readonly StandardService m_objScanner = new StandardService();
	readonly BlockingCollection<EventArgs> m_vEvents = new BlockingCollection<EventArgs>();
	readonly string m_strScanFile;

	public ScannerTests()
	{
		m_strScanFile = Path.Combine(m_objDevice.Dir, "scan.in");
		// Set per test and cleared in Dispose.
		Environment.SetEnvironmentVariable("CSMIVOLIX_SCAN", m_strScanFile);
		string strFolder = Path.GetDirectoryName(new Uri(typeof(StandardService).Assembly.CodeBase).LocalPath);
		string[] astrEntry = { "PortName", "COM2", "UsePrefix", "true", "Head", "0x02", "Term", "0x0D", "SupportStatistics", "true",
			"ConfigurationFile", Path.Combine(strFolder, "Scanner.xml") };
		// Name, value pairs; Head and Term match the \x02 and \r the frames use.
		for (int i = 0; i < astrEntry.Length; i += 2) m_objScanner.ConfigurationProperties[astrEntry[i]] = astrEntry[i + 1];
		m_objScanner.DataEvent += (s, e) => m_vEvents.Add(e);
		m_objScanner.ErrorEvent += (s, e) => m_vEvents.Add(e);
		m_objScanner.StatusUpdateEvent += (s, e) => m_vEvents.Add(e);
	}

	public void Dispose()
	{
		try { m_objScanner.Close(); } catch (PosControlException) { }
		Environment.SetEnvironmentVariable("CSMIVOLIX_SCAN", null);
		m_objDevice.Dispose();
	}

	/// <summary>
	/// Open, Claim, enable, then data events; passing false leaves scanned data queued without
	/// events.
	/// </summary>
	void Start(bool bDataEventEnabled = true)
	{
		m_objScanner.Open();
		m_objScanner.Claim(1000);
		m_objScanner.DeviceEnabled = true;
		m_objScanner.DataEventEnabled = bDataEventEnabled;
	}

	/// <summary>The scanner sends the bytes (\x02 head, \r term); they are read once.</summary>
	void Scan(string strFrame)
	{
		string strTemp = m_strScanFile + ".tmp";
		File.WriteAllBytes(strTemp, Encoding.ASCII.GetBytes(strFrame));
		File.Move(strTemp, m_strScanFile);
		// Waits up to 100 × 50 ms for the file to disappear, which marks the frame as read.
		for (int i = 0; i < 100 && File.Exists(m_strScanFile); i++) Thread.Sleep(50);
	}

	T Next<T>() where T : EventArgs
	{
		EventArgs e;
		Assert.True(m_vEvents.TryTake(out e, 5000), "no event");
		return Assert.IsType<T>(e);
	}

	static string Text(byte[] aby) { return Encoding.ASCII.GetString(aby); }

	[Fact]
	public void ScannedLabelsAreDecodedByTheirSymbology()
	{
		Start();
		m_objScanner.DecodeData = true;
		Scan("\x02]E04901234567894\r");
		Next<DataEventArgs>();
		// ScanData keeps the identifier ]E0, the label drops it, and ]E maps to EAN-13.
		Assert.Equal("]E04901234567894", Text(m_objScanner.ScanData));
		Assert.Equal("4901234567894", Text(m_objScanner.ScanDataLabel));
		Assert.Equal(BarCodeSymbology.EanJan13, m_objScanner.ScanDataType);
		// Data events switch off after each event and must be enabled again for the next label.
		Assert.False(m_objScanner.DataEventEnabled);
		m_objScanner.DataEventEnabled = true;
		Scan("\x02]C0AB-12\r");
		Next<DataEventArgs>();
		Assert.Equal("AB-12", Text(m_objScanner.ScanDataLabel));
		Assert.Equal(BarCodeSymbology.Code128, m_objScanner.ScanDataType);
	}

	[Fact]
	public void WithoutDecodeDataOnlyTheRawDataIsGiven()
	{
		Start();
		Scan("\x02]E04901234567894\r");
		Next<DataEventArgs>();
		Assert.Equal("]E04901234567894", Text(m_objScanner.ScanData));
		Assert.Empty(m_objScanner.ScanDataLabel);
		Assert.Equal(BarCodeSymbology.Unknown, m_objScanner.ScanDataType);
	}

	[Fact]
	public void FramesAreJoinedAcrossReadsAndSplitWithinOne()
	{
		Start();
		m_objScanner.DecodeData = true;
		Scan("\x02]E0490");
		// The first frame is split over two reads, and the second read also carries a whole second
		// frame.
		Scan("1234567894\r\x02]C0X\r");
		Next<DataEventArgs>();
		Assert.Equal("4901234567894", Text(m_objScanner.ScanDataLabel));
		// The second frame waits in the queue until data events are on again.
		m_objScanner.DataEventEnabled = true;
		Next<DataEventArgs>();
		Assert.Equal("X", Text(m_objScanner.ScanDataLabel));
	}

	[Fact]
	public void FrameWithoutHeadIsAnInputError()
	{
		Start();
		Scan("4901234567894\r");
		DeviceErrorEventArgs e = Next<DeviceErrorEventArgs>();
		// A frame without the \x02 head is an input error with extended code 6002.
		Assert.Equal(new object[] { ErrorCode.Failure, 6002, ErrorLocus.Input }, new object[] { e.ErrorCode, e.ErrorCodeExtended, e.ErrorLocus });
	}

	[Fact]
	public void ClearInputDropsQueuedData()
	{
		Start(false);
		Scan("\x02]C0X\r");
		// Data events are off, so the label stays queued; up to five seconds are allowed for it to
		// arrive.
		for (int i = 0; i < 100 && m_objScanner.DataCount == 0; i++) Thread.Sleep(50);
		Assert.Equal(1, m_objScanner.DataCount);
		m_objScanner.ClearInput();
		Assert.Equal(0, m_objScanner.DataCount);
		m_objScanner.DataEventEnabled = true;
		EventArgs e;
		// After the clear, enabling data events brings nothing within half a second.
		Assert.False(m_vEvents.TryTake(out e, 500));
	}

	[Fact]
	public void AutoDisableDisablesAfterOneLabel()
	{
		m_objScanner.Open();
		m_objScanner.Claim(1000);
		// AutoDisable is set after the claim and before enabling.
		m_objScanner.AutoDisable = true;
		m_objScanner.DeviceEnabled = true;
		m_objScanner.DataEventEnabled = true;
		Scan("\x02]C0X\r");
		Next<DataEventArgs>();
		Assert.False(m_objScanner.DeviceEnabled);
	}

	[Fact]
	public void DirectIOSendsRawBytesToTheScanner()
	{
		Start();
		m_objScanner.DirectIO(0, 0, new byte[] { 0x16, 0x54, 0x0D });
		// The bytes reach COM2 exactly as given.
		Assert.Equal(new byte[] { 0x16, 0x54, 0x0D }, m_objDevice.Recorded("COM2"));
		// String data is refused with 1004, and command 1 with 1003.
		Assert.Equal(1004, Assert.Throws<PosControlException>(() => m_objScanner.DirectIO(0, 0, "T")).ErrorCodeExtended);
		Assert.Equal(1003, Assert.Throws<PosControlException>(() => m_objScanner.DirectIO(1, 0, new byte[] { 1 })).ErrorCodeExtended);
	}

	[Fact]
	public void InteractiveCheckHealthCompletesWithAScan()
	{
		Start();
		// The internal check is refused with 1003.
		Assert.Equal(1003, Assert.Throws<PosControlException>(() => m_objScanner.CheckHealth(HealthCheckLevel.Internal)).ErrorCodeExtended);
		bool bDone = false;
		// Frames that come before the dialog are data events; the first one while it shows completes it.
		Thread objScanner = new Thread(() => { while (!bDone) { Scan("\x02]C0X\r"); Thread.Sleep(300); } });
		objScanner.Start();
		try
		{
			// Blocks until a frame arrives while the dialog shows.
			Assert.Equal("Interactive HCheck: Complete", m_objScanner.CheckHealth(HealthCheckLevel.Interactive));
		}
		finally
		{
			// Stops the scanning thread whether or not the check passed.
			bDone = true;
			objScanner.Join();
		}
		Assert.Equal("Interactive HCheck: Complete", m_objScanner.CheckHealthText);
	}

	[Fact]
	public void GoodScansAreCounted()
	{
		Start();
		// Counting starts from zero after the reset.
		m_objScanner.ResetStatistics();
		Scan("\x02]C0X\r");
		Next<DataEventArgs>();
		Assert.Contains("<Name>GoodScanCount</Name><Value>1</Value>", m_objScanner.RetrieveStatistic("GoodScanCount"));
	}

	[Fact]
	public void PowerChangesAreReported()
	{
		m_objScanner.Open();
		Assert.Equal(PowerReporting.Advanced, m_objScanner.CapPowerReporting);
		m_objScanner.Claim(1000);
		// PowerNotify is set before enabling, since UPOS lets it change only while the device is
		// disabled.
		m_objScanner.PowerNotify = PowerNotification.Enabled;
		m_objScanner.DeviceEnabled = true;
		// Enabling reports 2001 at once; power off and back give 2002 and 2001.
		Assert.Equal(2001, Next<StatusUpdateEventArgs>().Status);
		m_objDevice.State("off");
		Assert.Equal(2002, Next<StatusUpdateEventArgs>().Status);
		Assert.Equal(PowerState.Off, m_objScanner.PowerState);
		m_objDevice.State("online");
		Assert.Equal(2001, Next<StatusUpdateEventArgs>().Status);
	}

	[Fact]
	public void OpenWithoutDeviceInformationFails()
	{
		// Without the device-information file, Open fails with NoService and the service stays
		// closed.
		m_objScanner.ConfigurationProperties.Remove("ConfigurationFile");
		Assert.Equal(ErrorCode.NoService, Assert.Throws<PosControlException>(() => m_objScanner.Open()).ErrorCode);
		Assert.Equal(ErrorCode.Closed, Assert.Throws<PosControlException>(() => m_objScanner.Claim(0)).ErrorCode);
	}
}

public class ScanDataDecoderTests
{
	[Fact]
	public void LongestIdentifierWinsAndUnknownDataStaysWhole()
	{
		SymbologyInfo objTable = new SymbologyInfo();
		objTable.Add("]C", 110);
		objTable.Add("]C1", 120);
		// A prefix added twice, or an empty one, is refused.
		Assert.Throws<ScanDataDecoderException>(() => objTable.Add("]C", 104));
		Assert.Throws<ScanDataDecoderException>(() => objTable.Add("", 104));
		ScanDataDecoder objDecoder = new ScanDataDecoder();
		objDecoder.SetSymbologyInfo(objTable);
		objTable.Add("X", 108);  // the decoder keeps its own copy
		// ]C1 matches both ]C and ]C1; the longer wins, giving type 120 and label (01)2, while
		// ScanData keeps the whole input.
		objDecoder.DecodeData("]C1(01)2");
		Assert.Equal(new object[] { 120, "(01)2", "]C1(01)2" },
			new object[] { objDecoder.GetScanDataType(), Encoding.ASCII.GetString(objDecoder.GetScanDataLabel()), Encoding.ASCII.GetString(objDecoder.GetScanData()) });
		// ]C0A matches only ]C, so the 0 stays in the label.
		objDecoder.DecodeData("]C0A");
		Assert.Equal(110, objDecoder.GetScanDataType());
		Assert.Equal("0A", Encoding.ASCII.GetString(objDecoder.GetScanDataLabel()));
		// X was added after the copy, so X1 matches nothing: type 0 and the whole data as label.
		objDecoder.DecodeData("X1");
		Assert.Equal(0, objDecoder.GetScanDataType());
		Assert.Equal("X1", Encoding.ASCII.GetString(objDecoder.GetScanDataLabel()));
		// Empty data throws and clears the last result: ScanData becomes empty and the type 0.
		Assert.Throws<ScanDataDecoderException>(() => objDecoder.DecodeData(""));
		Assert.Empty(objDecoder.GetScanData());
		Assert.Equal(0, objDecoder.GetScanDataType());
		// A null table is refused.
		Assert.Throws<ScanDataDecoderException>(() => objDecoder.SetSymbologyInfo(null));
	}
}
