using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Reflection;
using Microsoft.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using com.privato.upos.pntr.state;
using com.privato.upos.STEP4.pntr;
using com.privato.uposcommon;
using Xunit;

/// <summary>The ST-EP4 printer as its initialization leaves it. Its Claim ends at the unique-device check
/// (PrinterTests); Behind runs the steps of Claim and of the initialization that follow the check, with the
/// classes the device-information file names, created by the service's own factories. Its own [ServiceObject]
/// (another name, so PosHost never picks it) gives the statistics their device category.</summary>
[ServiceObject(DeviceType.PosPrinter, "ST-EP4 behind the check", "", 1, 11)]
public class PrinterUnderTest : STEP4Service
{
	/// <summary>
	/// Filled from the service's event threads by the handlers the constructor adds; Next takes
	/// events in arrival order, so a test must take them in the order the device raises them.
	/// </summary>
	public readonly BlockingCollection<EventArgs> Events = new BlockingCollection<EventArgs>();

	public PrinterUnderTest(string strXml, params string[] astrEntry)
	{
		// The base entry every test shares: the device-information file passed in, model ST-EP4 on
		// port ESDPRT001, logical name Printer1 and statistics on.
		foreach (string[] p in new[] { new[] { "ConfigurationFile", strXml }, new[] { "PhysicalPrinterName", "ST-EP4" },
			new[] { "PortName", "ESDPRT001" }, new[] { "PortType", "0" }, new[] { "LogicalName", "Printer1" }, new[] { "SupportStatistics", "true" } })
			ConfigurationProperties[p[0]] = p[1];
		// Extra entries come as name, value pairs written after the base ones, so a pair with a
		// base name replaces it; with an odd count the last name has no value and is skipped,
		// since i + 1 must stay below the length.
		for (int i = 0; i + 1 < astrEntry.Length; i += 2) ConfigurationProperties[astrEntry[i]] = astrEntry[i + 1];
		// Answering Clear lets an output that hit an error be dropped, which the paper-end test
		// relies on; the answer is set before the event is queued.
		ErrorEvent += (s, e) => { e.ErrorResponse = ErrorResponse.Clear; Events.Add(e); };
		OutputCompleteEvent += (s, e) => Events.Add(e);
		StatusUpdateEvent += (s, e) => Events.Add(e);
	}

	/// <summary>CPS Claim (the shim's claim, OpenPort, ClaimDevice: InitializeDevice with InitializePrinter, then
	/// UpdateProperties ... InitializeStatistics), with the initialization's own steps around its
	/// CheckUniqueDeviceForPCS (STEP4_Initialization.InitializeCommon), then DeviceEnabled.</summary>
	public void Behind()
	{
		// Open runs first, so the shim is open when its private state object is fetched and
		// claimed.
		Open();
		object objState = typeof(PosPrinterShimBasic).GetField("m_objState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
		// The state object's own Claim runs with a 1000 ms timeout, so the control counts as
		// claimed without going through the service's Claim.
		objState.GetType().GetMethod("Claim", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objState, new object[] { 1000 });
		OpenPort();
		CreateResponseInstance();
		SetInitInformation();
		// Private methods of the printer-initialization object, run in this order; a trailing +
		// marks a second call to the same method.
		foreach (string s in new[] { "CheckPortHandlerInitialized", "GetDeviceInformation", "ResetPrinter", "GetPrinterStatus",
			"CheckPrinterFunction", "CheckPrinterSetting", "UpdatePrinterSetting", "DecidePrinterSetting", "GetPrinterStatus+" })
		{
			MethodInfo m = m_objPrinterInit.GetType().GetMethod(s.TrimEnd('+'), BindingFlags.NonPublic | BindingFlags.Instance);
			// Methods without parameters get null; the others get whether the name had the +, so
			// GetPrinterStatus runs first with false and, as the last step, with true.
			m.Invoke(m_objPrinterInit, m.GetParameters().Length == 0 ? null : new object[] { s.EndsWith("+") });
		}
		m_objResponseAnalyzer.AddPrinterResponseListener(NotifyPrinterResponse, true);
		m_objPrinterInit.AddPrinterInitializeListener(NotifyInitComplete);
		// The confirm state takes the capability structure the initialization built, before the
		// output instance and property updates that follow.
		m_objConfirmState.SetPrinterCapStruct(m_objPrinterInit.GetPrinterStateCapStruct());
		CreateOutputInstance();
		UpdateProperties();
		UpdateUsingCommand();
		InitializeImageSetting();
		InitializeBarCodeSetting();
		InitializeStatistics();
		// Enabling last makes the service report the cover and the paper, the two status events
		// Printer() takes first.
		DeviceEnabled = true;
	}

	/// <summary>
	/// Exposes the protected state object so a test can feed it automatic-status bits directly.
	/// </summary>
	public BasePrinterState Confirm { get { return m_objConfirmState; } }

	/// <summary>
	/// Waits up to ten seconds for the next queued event and fails if none comes or it is not a T;
	/// the event is returned typed for further checks.
	/// </summary>
	public T Next<T>() where T : EventArgs
	{
		EventArgs e;
		Assert.True(Events.TryTake(out e, 10000), "no event");
		return Assert.IsType<T>(e);
	}
}

/// <summary>The printer's jobs on the device stand-in, behind the unique-device check.</summary>
[Collection("Device")]
public class PrinterJobTests : IDisposable
{
	/// <summary>
	/// Each constant carries the dash that joins it to the data, so cutting both off leaves no
	/// stray dash.
	/// </summary>
	const string SEL = "1B-3D-01-", GSR = "-1D-72-01";
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	readonly string m_strBmp;
	PrinterUnderTest m_objPrinter;
	/// <summary>
	/// Byte offset into the port's recording up to which Sent has already returned data.
	/// </summary>
	int m_iMark;

	public PrinterJobTests()
	{
		// 16 x 8 dots, the left half black.
		m_strBmp = Path.Combine(m_objDevice.Dir, "logo.bmp");
		// Every row is 8 black dots then 8 white ones, which the raster data in the bitmap test
		// shows as FF-00 per row.
		using (Bitmap b = new Bitmap(16, 8))
		{
			using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.White); g.FillRectangle(Brushes.Black, 0, 0, 8, 8); }
			b.Save(m_strBmp, System.Drawing.Imaging.ImageFormat.Bmp);
		}
	}

	public void Dispose()
	{
		try { m_objPrinter.Close(); } catch (Exception) { }
		m_objDevice.Dispose();
	}

	/// <summary>The printer behind the check, with more entry properties; its status events are taken.</summary>
	PrinterUnderTest Printer(params string[] astrEntry)
	{
		// STEP4Printer.xml is looked up beside the service assembly.
		string strBin = Path.GetDirectoryName(new Uri(typeof(STEP4Service).Assembly.CodeBase).LocalPath);
		m_objPrinter = new PrinterUnderTest(Path.Combine(strBin, "STEP4Printer.xml"), astrEntry);
		m_objPrinter.Behind();
		// Enabling tells the cover and the paper as they are.
		Assert.Equal(12, m_objPrinter.Next<StatusUpdateEventArgs>().Status);
		Assert.Equal(26, m_objPrinter.Next<StatusUpdateEventArgs>().Status);
		// Marks the bytes of initialization and enabling as read, so Sent and Job in a test begin
		// with its own output.
		Sent();
		return m_objPrinter;
	}

	/// <summary>The bytes the device took since the last call, as hex.</summary>
	string Sent()
	{
		byte[] aby = m_objDevice.Recorded("ESDPRT001");
		// BitConverter.ToString throws when the start index sits at the end of a non-empty array,
		// so an unchanged recording yields an empty string instead.
		string s = m_iMark >= aby.Length ? "" : BitConverter.ToString(aby, m_iMark);
		// Moving the mark makes each byte count once: a second Sent with nothing new written
		// returns an empty string.
		m_iMark = aby.Length;
		return s;
	}

	/// <summary>The bytes of one output: the printer selected, the data, GS r 1 (the end of printing asked).</summary>
	string Job()
	{
		// When several outputs were sent since the mark, only the first prefix and the last suffix
		// are removed and the inner frames stay in the result.
		string s = Sent();
		Assert.StartsWith(SEL, s);
		Assert.EndsWith(GSR, s);
		// Example: 1B-3D-01-54-0A-1D-72-01 is 23 characters; removing 9 of prefix and 9 of suffix
		// leaves 54-0A.
		return s.Substring(SEL.Length, s.Length - SEL.Length - GSR.Length);
	}

	static int Fails(ErrorCode eCode, Action a)
	{
		// Passes only when the call throws a PosControlException with the expected code; the
		// extended code is returned for the caller to compare.
		PosControlException e = Assert.Throws<PosControlException>(a);
		Assert.Equal(eCode, e.ErrorCode);
		return e.ErrorCodeExtended;
	}

	[Fact]
	public void PrintNormalTurnsEscapeSequencesIntoEscPos()
	{
		// Bold, double high and wide, double wide, double high, underline, feed 3 lines, feed and cut; reset at the end.
		Printer().PrintNormal(PrinterStation.Receipt, "A\u001B|bCB\u001B|4CC\u001B|2CD\u001B|3CE\u001B|uCF\n\u001B|3lF\u001B|fP");
		// Each size escape replaces the previous GS ! value, the underline escape turns on both
		// ESC - and FS -, and \n passes through as 0A without a reset; bold, both underlines and
		// the size are switched off only after the cut.
		Assert.Equal("41-1B-45-01-42-1D-21-11-43-1D-21-10-44-1D-21-01-45-1B-2D-01-1C-2D-01-46-0A-1B-64-03-1D-56-41-00"
			+ "-1B-45-00-1B-2D-00-1C-2D-00-1D-21-00", Job());
	}

	[Fact]
	public void PropertiesReachTheDeviceBeforeTheDataThatNeedsThem()
	{
		Printer().RecLineSpacing = 40;
		m_objPrinter.RecLineChars = 56;
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "S\n");
		// Font B (ESC ! 1) and the line spacing (ESC 3 40), once.
		Assert.Equal("1B-21-01-1B-33-28-53-0A", Job());
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "T\n");
		// The second output has no ESC ! or ESC 3: settings already sent are not sent again while
		// unchanged.
		Assert.Equal("54-0A", Job());
	}

	[Fact]
	public void PrintImmediateIsSentAtOnceWhateverAsyncMode()
	{
		Printer().AsyncMode = true;
		m_objPrinter.PrintImmediate(PrinterStation.Receipt, "I\u001B|bCJ\n");
		Assert.Equal("49-1B-45-01-4A-0A-1B-45-00", Job());
		// State stays Idle and no event is queued, so nothing went to the asynchronous output.
		Assert.Equal(ControlState.Idle, m_objPrinter.State);
		Assert.Equal(0, m_objPrinter.Events.Count);
	}

	[Fact]
	public void PrintTwoNormalNeedsTwoStationsThatTheReceiptPrinterLacks()
	{
		Assert.Equal(1003, Fails(ErrorCode.Illegal, () => Printer().PrintTwoNormal(PrinterStation.TwoReceiptJournal, "\u001B|bCA", "B")));
		Assert.Equal(1004, Fails(ErrorCode.Illegal, () => m_objPrinter.PrintTwoNormal(PrinterStation.Receipt, "A", "")));
		// Neither refused call wrote anything to the port.
		Assert.Equal("", Sent());
	}

	[Fact]
	public void PrintBarCodeSendsOneAndTwoDimensionalSymbols()
	{
		Printer().PrintBarCode(PrinterStation.Receipt, "{B123", BarCodeSymbology.Code128, 100, 300, -2, BarCodeTextPosition.Below);
		// Centred, HRI below, height 100, module 4, GS k 73 (CODE128).
		Assert.Equal("1B-61-01-1D-48-02-1D-66-00-1D-68-64-1D-77-04-1D-6B-49-05-7B-42-31-32-33-1B-61-00", Job());
		m_objPrinter.PrintBarCode(PrinterStation.Receipt, "4901234567894", BarCodeSymbology.EanJan13, 100, 300, -1, BarCodeTextPosition.Above);
		// Alignment -1 sends no ESC a at all; HRI above becomes GS H 1, and the 13 digits are
		// counted as 0D after GS k 67 (43).
		Assert.Equal("1D-48-01-1D-66-00-1D-68-64-1D-77-03-1D-6B-43-0D-34-39-30-31-32-33-34-35-36-37-38-39-34", Job());
		// QR code (504): model 2, module 14, error correction, store, print.
		m_objPrinter.PrintBarCode(PrinterStation.Receipt, "HELLO", (BarCodeSymbology)504, 100, 300, -2, BarCodeTextPosition.None);
		Assert.Equal("1B-61-01-1D-28-6B-04-00-31-41-31-00-1D-28-6B-03-00-31-43-0E-1D-28-6B-03-00-31-45-31"
			+ "-1D-28-6B-08-00-31-50-30-48-45-4C-4C-4F-1D-28-6B-03-00-31-51-30-1B-61-00", Job());
		m_objPrinter.PrintBarCode(PrinterStation.Receipt, "HELLO", BarCodeSymbology.Pdf417, 100, 300, -2, BarCodeTextPosition.None);
		// Only the PDF417 store and print blocks are fixed here; the byte after each GS ( k length
		// is 30, where the QR blocks have 31.
		Assert.Contains("-1D-28-6B-08-00-30-50-30-48-45-4C-4C-4F-1D-28-6B-03-00-30-51-30-", Job());
		// MaxiCode is not among the printer's symbologies.
		Assert.Equal(1003, Fails(ErrorCode.Illegal, () => m_objPrinter.PrintBarCode(PrinterStation.Receipt, "HELLO", BarCodeSymbology.Maxicode, 100, 300, -2, BarCodeTextPosition.None)));
		// The MaxiCode refusal comes before any byte reaches the port.
		Assert.Equal("", Sent());
	}

	[Fact]
	public void BarCodeParametersAreChecked()
	{
		Printer();
		Func<string, BarCodeSymbology, int, int, int, BarCodeTextPosition, int> bc = (d, s, h, w, a, t) =>
			Fails(ErrorCode.Illegal, () => m_objPrinter.PrintBarCode(PrinterStation.Receipt, d, s, h, w, a, t));
		const BarCodeSymbology C39 = BarCodeSymbology.Code39;
		const BarCodeTextPosition NONE = BarCodeTextPosition.None;
		// Height 1-255 dots, width up to the line (512), alignment -1..-3 or a left margin that leaves room for the width.
		foreach (int[] a in new[] { new[] { 0, 300, -1 }, new[] { 256, 300, -1 }, new[] { 50, 513, -1 }, new[] { 50, 300, -4 }, new[] { 50, 300, 300 } })
			Assert.Equal(1004, bc("123", C39, a[0], a[1], a[2], NONE));
		// A text position outside the enum is refused the same way.
		Assert.Equal(1004, bc("123", C39, 50, 300, -1, (BarCodeTextPosition)(-5)));
		// Data the symbology cannot take.
		foreach (string d in new[] { "", "490", "49012345678AB" })
			Assert.Equal(1004, bc(d, BarCodeSymbology.EanJan13, 50, 300, -1, NONE));
		// Margin 100 plus width 300 ends at dot 400, inside the line, so this prints: GS L 100
		// (64-00) first, height 255 as FF, and GS L 0 afterwards to put the margin back.
		m_objPrinter.PrintBarCode(PrinterStation.Receipt, "123", C39, 255, 300, 100, NONE);
		Assert.Equal("1D-4C-64-00-1D-48-00-1D-66-00-1D-68-FF-1D-77-03-1D-6B-45-03-31-32-33-1D-4C-00-00", Job());
		// In 1/100 mm the height limit is 255 dots at 180 dpi.
		m_objPrinter.MapMode = MapMode.Metric;
		// 3700 hundredths of a millimetre are 37 mm, about 262 dots at 180 dpi, over 255.
		Assert.Equal(1004, bc("123", C39, 3700, 3000, -1, NONE));
		// 3598 are 35.98 mm, or 254.97 dots, sent as 254 (FE): the conversion drops the fraction.
		m_objPrinter.PrintBarCode(PrinterStation.Receipt, "123", C39, 3598, 3000, -1, NONE);
		Assert.Contains("-1D-68-FE-", Job());
	}

	[Fact]
	public void BitmapsArePrintedAsRasterImages()
	{
		// GS v 0 with width 02-00 bytes and height 08-00 rows, then eight rows of FF-00: the 16
		// dots make two bytes per row, and the black left half fills the first.
		const string RASTER = "1D-76-30-00-02-00-08-00-FF-00-FF-00-FF-00-FF-00-FF-00-FF-00-FF-00-FF-00";
		Printer().PrintBitmap(PrinterStation.Receipt, m_strBmp, -11, -2);
		// Centred: ESC $ (512 - 16) / 2.
		Assert.Equal("1B-24-F8-00-" + RASTER, Job());
		// Alignment -1 prints at the left edge, so no ESC $ precedes the raster.
		using (Bitmap b = new Bitmap(m_strBmp)) m_objPrinter.PrintMemoryBitmap(PrinterStation.Receipt, b, -11, -1);
		Assert.Equal(RASTER, Job());
		// SetBitmap only stores the image; ESC |1B in the data prints it with the alignment given
		// here.
		m_objPrinter.SetBitmap(1, PrinterStation.Receipt, m_strBmp, -11, -2);
		Assert.Equal("", Sent());
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|1B");
		Assert.Equal("1B-24-F8-00-" + RASTER, Job());
		// Number 21 is refused where 1 was taken.
		Assert.Equal(1004, Fails(ErrorCode.Illegal, () => m_objPrinter.SetBitmap(21, PrinterStation.Receipt, m_strBmp, -11, -2)));
	}

	[Fact]
	public void GradationOneIsNotPrintedSideways()
	{
		Printer();
		// Gradation type 1, as a model service sets it (ST-EP4 leaves it 0).
		typeof(com.privato.upos.pntr.CommonPrinterService).GetField("m_iGradationType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m_objPrinter, 1);
		m_objPrinter.RotatePrint(PrinterStation.Receipt, PrintRotation.Left90 | PrintRotation.Bitmap);
		Assert.Equal(1005, Fails(ErrorCode.Illegal, () => m_objPrinter.PrintBitmap(PrinterStation.Receipt, m_strBmp, -11, -1)));
		m_objPrinter.RotatePrint(PrinterStation.Receipt, PrintRotation.Normal);
		// Only the raster command is looked for, so whatever bytes ending the rotation sends do
		// not matter.
		Assert.DoesNotContain("1D-76-30", Sent());
	}

	[Fact]
	public void PageModePrintsItsAreaAndClearPrintAreaDropsWhatWasPutThere()
	{
		Printer().PageModeStation = PrinterStation.Receipt;
		m_objPrinter.PageModePrintArea = new Rectangle(0, 0, 200, 100);
		// In page mode PrintNormal only fills the page; nothing is sent until
		// PageModePrint(Normal).
		m_objPrinter.PageModePrint(PageModePrintControl.PageMode);
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "PM\n");
		Assert.Equal("", Sent());
		m_objPrinter.PageModePrint(PageModePrintControl.Normal);
		// ESC L, ESC W 0 0 200 100, ESC T 0, positions, the text, FF.
		Assert.Equal("1B-4C-1B-57-00-00-00-00-C8-00-64-00-1B-54-00-1D-24-14-00-1B-24-00-00-50-4D-1B-4A-1E-1B-21-00-0C", Job());
		m_objPrinter.PageModePrint(PageModePrintControl.PageMode);
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "X\n");
		// ClearPrintArea drops X from the page but keeps page mode, so Y alone appears in the next
		// page, framed by the same area commands.
		m_objPrinter.ClearPrintArea();
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "Y\n");
		m_objPrinter.PageModePrint(PageModePrintControl.Normal);
		Assert.Equal("1B-4C-1B-57-00-00-00-00-C8-00-64-00-1B-54-00-1D-24-14-00-1B-24-00-00-59-1B-4A-1E-1B-21-00-0C", Job());
		m_objPrinter.PageModePrint(PageModePrintControl.PageMode);
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "Z\n");
		// Cancel ends page mode and drops Z without sending anything.
		m_objPrinter.PageModePrint(PageModePrintControl.Cancel);
		Assert.Equal("", Sent());
		// With page mode ended, a further Normal is refused with 1005.
		Assert.Equal(1005, Fails(ErrorCode.Illegal, () => m_objPrinter.PageModePrint(PageModePrintControl.Normal)));
	}

	[Fact]
	public void PageModeAreasFollowTheMapMode()
	{
		Printer().PageModeStation = PrinterStation.Receipt;
		// The page is 512 dots wide; metric values at 180 dpi are truncated: 512 × 2540 / 180 =
		// 7224.9 reads as 7224, and 1662 dots give 23452.
		Assert.Equal(new Point(512, 1662), m_objPrinter.PageModeArea);
		m_objPrinter.MapMode = MapMode.Metric;
		Assert.Equal(new Point(7224, 23452), m_objPrinter.PageModeArea);
		m_objPrinter.PageModePrintArea = new Rectangle(100, 0, 2000, 1000);
		// The area is held in dots: 100, 2000 and 1000 become 7, 141 and 70 dots, which read back
		// as 98, 1989 and 987, each truncated; in dots the next read shows 7, 141 and 70.
		Assert.Equal(new Rectangle(98, 0, 1989, 987), m_objPrinter.PageModePrintArea);
		m_objPrinter.MapMode = MapMode.Dots;
		Assert.Equal(new Rectangle(7, 0, 141, 70), m_objPrinter.PageModePrintArea);
		m_objPrinter.MapMode = MapMode.English;
		// Thousandths of an inch: 512 / 180 × 1000 = 2844.4, shown as 2844.
		Assert.Equal(new Point(2844, 9233), m_objPrinter.PageModeArea);
		m_objPrinter.MapMode = MapMode.Twips;
		// Twips are 1/1440 inch, 8 per dot at 180 dpi: 512 × 8 = 4096 and 1662 × 8 = 13296.
		Assert.Equal(new Point(4096, 13296), m_objPrinter.PageModeArea);
		m_objPrinter.MapMode = MapMode.Dots;
		// Wider than the page.
		Assert.Equal(1004, Fails(ErrorCode.Illegal, () => m_objPrinter.PageModePrintArea = new Rectangle(0, 0, 600, 50)));
	}

	[Fact]
	public void RotatePrintPrintsSidewaysOrUpsideDown()
	{
		Printer();
		// Each row holds the rotation, the expected ESC T direction byte, and the hex of the
		// character printed.
		foreach (string[] r in new[] { new[] { "Left90", "31", "4C" }, new[] { "Right90", "33", "52" } })
		{
			m_objPrinter.RotatePrint(PrinterStation.Receipt, (PrintRotation)Enum.Parse(typeof(PrintRotation), r[0]));
			// The hex code is turned into the printed character so the expected output can reuse
			// the same hex.
			m_objPrinter.PrintNormal(PrinterStation.Receipt, (char)Convert.ToByte(r[2], 16) + "\n");
			// Sideways print is held until the rotation is set back to Normal.
			Assert.Equal("", Sent());
			m_objPrinter.RotatePrint(PrinterStation.Receipt, PrintRotation.Normal);
			// A page the width of the paper, printed in direction ESC T 1 (bottom to top) or 3 (top to bottom).
			Assert.EndsWith("1B-4C-1B-57-00-00-00-00-00-02-0C-00-1B-54-" + r[1] + "-1B-4A-00-" + r[2] + "-1B-21-00-1B-61-00-1D-4C-00-00-0C", Job());
		}
		m_objPrinter.RotatePrint(PrinterStation.Receipt, PrintRotation.Rotate180);
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "U\n");
		// Upside-down print goes out at once with ESC { 1 before the data; setting Normal again
		// puts ESC { 0 before the next output.
		Assert.Equal("1B-7B-01-55-0A", Job());
		m_objPrinter.RotatePrint(PrinterStation.Receipt, PrintRotation.Normal);
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "N\n");
		Assert.Equal("1B-7B-00-4E-0A", Job());
	}

	[Fact]
	public void TransactionPrintSendsEverythingAtItsEnd()
	{
		Printer().TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Transaction);
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "T1\n");
		m_objPrinter.CutPaper(100);
		Assert.Equal("", Sent());
		m_objPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Normal);
		// Text and cut leave as one output when the transaction ends, the cut with the same
		// NUL-padded GS V 0 as a direct CutPaper(100).
		Assert.Equal("54-31-0A-00-00-00-1D-56-00-00-00-00", Job());
	}

	[Fact]
	public void CutPaperCutsFullOrPartlyAndMarkFeedIsNotThere()
	{
		// 90 percent asks for a partial cut (GS V 1) and 100 for a full one (GS V 0).
		Printer().CutPaper(90);
		// The ST-EP4 command creator puts three NULs around GS V.
		Assert.Equal("00-00-00-1D-56-01-00-00-00", Job());
		m_objPrinter.CutPaper(100);
		Assert.Equal("00-00-00-1D-56-00-00-00-00", Job());
		m_objPrinter.CutPaper(0);
		// Zero sends nothing; 101 is out of range.
		Assert.Equal("", Sent());
		Assert.Equal(1004, Fails(ErrorCode.Illegal, () => m_objPrinter.CutPaper(101)));
		Assert.Equal(1003, Fails(ErrorCode.Illegal, () => m_objPrinter.MarkFeed(PrinterMarkFeeds.ToCutter)));
	}

	[Fact]
	public void SetLogoIsPrintedWhereTheDataAsksForIt()
	{
		Printer().SetLogo(PrinterLogoLocation.Top, "TOP\n");
		m_objPrinter.SetLogo(PrinterLogoLocation.Bottom, "END\n");
		// Setting logos only stores them.
		Assert.Equal("", Sent());
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|tLx\n\u001B|bL");
		// ESC |tL and ESC |bL are replaced in place by the top and bottom logo text.
		Assert.Equal("54-4F-50-0A-78-0A-45-4E-44-0A", Job());
	}

	[Fact]
	public void NvImagesAreMatchedWithTheDeviceAndPrintedAndDeletedThroughDirectIO()
	{
		// A logical name unique to the run keeps its NV-image record file apart; finally deletes
		// that file from the temporary folder.
		string strName = "NV" + Guid.NewGuid().ToString("N");
		try
		{
			// The extra pairs turn NV memory on and replace the base logical name.
			Printer("UsedNVRAM", "true", "LogicalName", strName).SetBitmap(1, PrinterStation.Receipt, m_strBmp, -11, -2);
			// The key codes the device holds (GS ( L fn 64, answered, ACK), then its free NV memory (fn 3). The model
			// does not say how large an image fits, so the image is kept in the driver's memory.
			Assert.Equal(SEL + "1D-28-4C-04-00-30-40-4B-43-06-" + SEL + "1D-28-4C-02-00-30-03", Sent());
			m_objPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|1B");
			// The image still prints from the driver's memory as a raster.
			Assert.Contains("1D-76-30-00-02-00-08-00-", Job());
			m_objPrinter.DirectIO(200, 2, "");
			Assert.Equal("1C-70-02-03", Job());
			m_objPrinter.DirectIO(210, -1, "");
			Assert.Equal("1D-28-4C-05-00-30-41-43-4C-52", Job());
			// Command 200 takes 2 as its number but refuses 0.
			Assert.Equal(1004, Fails(ErrorCode.Illegal, () => m_objPrinter.DirectIO(200, 0, "")));
		}
		finally
		{
			File.Delete(Path.Combine(Path.GetTempPath(), "Thermal.opos.tm", "NVImage", strName + ".txt"));
		}
	}

	[Fact]
	public void SlipJobsAreRefusedForTheSlipIsNotThere()
	{
		Printer();
		// Each slip operation, and ValidateData for the slip station, fails with 1003.
		foreach (Action a in new Action[] { () => m_objPrinter.BeginInsertion(100), () => m_objPrinter.EndInsertion(), () => m_objPrinter.BeginRemoval(100),
			() => m_objPrinter.EndRemoval(), () => m_objPrinter.ChangePrintSide(PrinterSide.Side2), () => m_objPrinter.ValidateData(PrinterStation.Slip, "A") })
			Assert.Equal(1003, Fails(ErrorCode.Illegal, a));
		// Receipt data with bold and double-wide passes validation, and validating writes nothing.
		m_objPrinter.ValidateData(PrinterStation.Receipt, "A\u001B|bC\u001B|2C");
		Assert.Equal("", Sent());
	}

	[Fact]
	public void CheckHealthAsksTheStateOrPrints()
	{
		// Internal returns text without printing; External prints a page.
		Assert.Equal("Internal HCheck:Successful", Printer().CheckHealth(HealthCheckLevel.Internal));
		Assert.Equal("External HCheck:Successful", m_objPrinter.CheckHealth(HealthCheckLevel.External));
		// The hex of the printed page is turned back into ASCII to check its text.
		string strText = System.Text.Encoding.ASCII.GetString(Array.ConvertAll(Job().Split('-'), h => Convert.ToByte(h, 16)));
		Assert.StartsWith("External HCheck !!\n", strText);
		Assert.Contains("ServiceVersion = 1.11\nDeviceName = ST-EP4\n", strText);
		m_objDevice.State("coveropen");
		// Waiting for status 11 makes sure the service has seen the open cover before the check.
		Assert.Equal(11, m_objPrinter.Next<StatusUpdateEventArgs>().Status);
		Assert.Equal(201, Fails(ErrorCode.Extended, () => m_objPrinter.CheckHealth(HealthCheckLevel.Internal)));
		// The failed check still sets CheckHealthText.
		Assert.Equal("Internal HCheck: Error - The cover is open.", m_objPrinter.CheckHealthText);
	}

	[Fact]
	public void StatisticsAreCountedUpdatedAndReset()
	{
		Printer().ResetStatistics();
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "a\n");
		Func<string> lines = () => m_objPrinter.RetrieveStatistic("ReceiptLinePrintedCount");
		Assert.Contains("<DeviceCategory UPOS=\"POSPrinter\" /><ModelName>ST-EP4</ModelName><SerialNumber>SI0000001</SerialNumber>", lines());
		// One line printed after the reset counts 1.
		Assert.Contains("<Name>ReceiptLinePrintedCount</Name><Value>1</Value>", lines());
		m_objPrinter.UpdateStatistic("ReceiptLinePrintedCount", 5);
		// Update sets the value rather than adding to it: 1 becomes 5, not 6.
		Assert.Contains("<Value>5</Value>", lines());
		m_objPrinter.ResetStatistic("ReceiptLinePrintedCount");
		// ResetStatistic puts just this statistic back to 0.
		Assert.Contains("<Value>0</Value>", lines());
	}

	[Fact]
	public void DirectIOSendsRawDataRingsTheBuzzerAndRefusesTheRest()
	{
		// Commands 100 and 101 send the given bytes as they are, without prefix or suffix, so Sent
		// rather than Job reads them.
		Printer().DirectIO(100, 0, new byte[] { 0x41, 0x0A });
		Assert.Equal("41-0A", Sent());
		m_objPrinter.DirectIO(101, 0, new byte[] { 0x42 });
		Assert.Equal("42", Sent());
		// ESC p 1 t t, t = time / 2 up to 255.
		m_objPrinter.DirectIO(800, 100, "");
		// Example: 100 halves to 50 (32); 1000 halves to 500 and is capped at 255 (FF). The buzzer
		// bytes end with the suffix but have no select prefix.
		Assert.Equal("1B-70-01-32-32" + GSR, Sent());
		m_objPrinter.DirectIO(800, 1000, "");
		Assert.Equal("1B-70-01-FF-FF" + GSR, Sent());
		// Panel buttons off (ESC c 5 1).
		m_objPrinter.DirectIO(110, 0, "");
		Assert.Equal("1B-63-35-01", Job());
		// Raw-data commands take only a byte array; null or an int is refused with 1004.
		Assert.Equal(1004, Fails(ErrorCode.Illegal, () => m_objPrinter.DirectIO(100, 0, null)));
		Assert.Equal(1004, Fails(ErrorCode.Illegal, () => m_objPrinter.DirectIO(100, 0, 5)));
		// Command 1 is one that STEP4Service refuses; 999 nobody knows.
		Assert.Equal(1003, Fails(ErrorCode.Illegal, () => m_objPrinter.DirectIO(1, 0, "")));
		Assert.Equal(1003, Fails(ErrorCode.Illegal, () => m_objPrinter.DirectIO(999, 0, "")));
		Assert.Equal("", Sent());
	}

	[Fact]
	public void StatusUpdateEventsFollowTheCoverAndThePaper()
	{
		Printer();
		// Each device state and the status it must raise, in order; online gives 12 after the open
		// cover and 26 after the paper end, so the status depends on what was wrong before.
		foreach (object[] s in new[] { new object[] { "coveropen", 11 }, new object[] { "online", 12 }, new object[] { "nearend", 25 },
			new object[] { "paperend", 24 }, new object[] { "online", 26 } })
		{
			m_objDevice.State((string)s[0]);
			Assert.Equal((int)s[1], m_objPrinter.Next<StatusUpdateEventArgs>().Status);
		}
	}

	[Fact]
	public void PrintingWithoutPaperFailsOrIsAnErrorEventThatClearEnds()
	{
		Printer();
		m_objDevice.State("paperend");
		Assert.Equal(24, m_objPrinter.Next<StatusUpdateEventArgs>().Status);
		// With paper out, a synchronous PrintNormal fails at once with 203.
		Assert.Equal(203, Fails(ErrorCode.Extended, () => m_objPrinter.PrintNormal(PrinterStation.Receipt, "Z\n")));
		// A failed PrintImmediate lets the asynchronous output go on.
		Assert.Equal(203, Fails(ErrorCode.Extended, () => m_objPrinter.PrintImmediate(PrinterStation.Receipt, "Z\n")));
		m_objPrinter.AsyncMode = true;
		// In asynchronous mode the same call returns, and the failure arrives as an error event.
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "Z\n");
		DeviceErrorEventArgs e = m_objPrinter.Next<DeviceErrorEventArgs>();
		Assert.Equal(ErrorLocus.Output, e.ErrorLocus);
		Assert.Equal(203, e.ErrorCodeExtended);
		// The handler answered Clear: the output is dropped.
		for (int i = 0; i < 100 && m_objPrinter.State != ControlState.Idle; i++) System.Threading.Thread.Sleep(20);
		Assert.Equal(ControlState.Idle, m_objPrinter.State);
		m_objDevice.State("online");
		Assert.Equal(26, m_objPrinter.Next<StatusUpdateEventArgs>().Status);
		m_objPrinter.PrintNormal(PrinterStation.Receipt, "W\n");
		// The output-complete event carries the id of the latest output.
		Assert.Equal(m_objPrinter.OutputId, m_objPrinter.Next<OutputCompleteEventArgs>().OutputId);
		Assert.Equal(ControlState.Idle, m_objPrinter.State);
		// Only W reached the port: the dropped Z was never sent.
		Assert.Equal("57-0A", Job());
	}

	[Fact]
	public void TheStateReadsErrorsCoverPaperAndOfflineFromTheAutomaticStatusBack()
	{
		BasePrinterState objState = Printer().Confirm;
		// ASB bits: unrecoverable 21, autocutter 19, automatically recoverable 22, cover 29, receipt end 11, offline 27.
		foreach (int[] a in new[] { new[] { 0x00200000, ThermalPOSPrinterConst.UPOS_EPTR_UNRECOVERABLE }, new[] { 0x00080000, ThermalPOSPrinterConst.UPOS_EPTR_CUTTER },
			new[] { 0x00400000, ThermalPOSPrinterConst.UPOS_EPTR_AUTOMATICAL }, new[] { 0x28000000, 201 }, new[] { 0x08000C00, 203 }, new[] { 0x08000000, PrinterState.ERROR_OFFLINE } })
		{
			objState.AnalyzeASB(a[0]);
			// AnalyzeASB records the bits, and ConfirmCondition throws the error they mean.
			Assert.Equal(a[1], Assert.Throws<PrinterStateException>(() => objState.ConfirmCondition(0)).GetErrorCode());
			// After a failed initialization the same bits tell why; offline alone is 108.
			Assert.Equal(a[1] == PrinterState.ERROR_OFFLINE ? 108 : a[1], Assert.Throws<PrinterStateException>(() => objState.CheckDetailsOfASB(a[0], 0)).GetErrorCode());
		}
		// Near end is no error.
		objState.AnalyzeASB(0x00000300);
		// Bits 8 and 9 set: neither call throws.
		objState.ConfirmCondition(0);
		objState.CheckDetailsOfASB(0x00000300, 0);
	}
}
