/*
 * Drives a line display service object end to end through PosHost.Program, checking the bytes it
 * emits and the results and errors of its commands, and also tests the window, marquee and
 * text-analysis types directly. The constructor writes a configuration XML with two logical names,
 * points the POS registry values at it and sets CSMIVOLIX_DISPLAY_RECORD so that display output
 * lands in a per-port file under the fixture folder. Each test calls Display to create, open,
 * claim and enable the device. It then alternates Run or Fails with Out, which returns only the
 * bytes written since its previous call. Dispose closes the device and restores the registry.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.PointOfService;
using Microsoft.Win32;
using com.privato.upos;
using com.privato.upos.disp;
using com.privato.upos.disp.win;
using Xunit;

/// <summary>The line display as PosHost joins it (configuration entry, [ServiceObject], commands) on the device
/// stand-in, which records what the display takes after ESC = 2.</summary>
[Collection("Device")]
public class DisplayTests : IDisposable
{
	const string POS_KEY = @"SOFTWARE\Wow6432Node\POSfor.NET";
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	/// <summary>
	/// Registry values found before the test, null when absent, so Dispose can put them back or
	/// delete what the test added.
	/// </summary>
	readonly object m_objOldConfig, m_objOldFolder;
	PosCommon m_objDisplay;
	/// <summary>
	/// Length of the record already returned by Out. One offset serves every port, so each Out call
	/// skips everything written before it.
	/// </summary>
	int m_iRead;

	public DisplayTests()
	{
		// CodeBase is the assembly's own location rather than a shadow copy, so strBin is the
		// folder that holds the service object assemblies and StandardDisplay.xml.
		string strBin = Path.GetDirectoryName(new Uri(typeof(CommonDisplayService).Assembly.CodeBase).LocalPath);
		string strFile = strBin + "/StandardDisplay.xml";
		string strConfig = Path.Combine(m_objDevice.Dir, "config.xml");
		// Both logical names use StandardDisplay.xml. Disp sits on COM2 with statistics on, and
		// DispP goes through the printer port ESDPRT002 with ConnectionType 1 and a physical
		// printer name.
		File.WriteAllText(strConfig, "<PointOfServiceConfig>"
			+ Entry("Disp", "PortName", "COM2", "ConfigurationFile", strFile, "SupportStatistics", "true")
			+ Entry("DispP", "PortName", "ESDPRT002", "ConfigurationFile", strFile, "ConnectionType", "1",
				"PhysicalPrinterName", "GenericPrinter", "PrinterConfigurationFile", strFile)
			+ "</PointOfServiceConfig>");
		// Left alone when already set, so a registry location chosen by the environment is kept;
		// otherwise registry writes go under the fixture folder.
		if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(m_objDevice.Dir, "registry"));
		}
		// The {port} placeholder gives each port its own record file, such as COM2.disp, which Out
		// reads back.
		Environment.SetEnvironmentVariable("CSMIVOLIX_DISPLAY_RECORD", Path.Combine(m_objDevice.Dir, "{port}.disp"));
		m_objOldConfig = SetRegistry(POS_KEY, "Configuration", strConfig);
		m_objOldFolder = SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", strBin);
	}

	public void Dispose()
	{
		// PosControlException from Close is swallowed so that the registry and environment are
		// still restored.
		try { if (m_objDisplay != null) m_objDisplay.Close(); } catch (PosControlException) { }
		SetRegistry(POS_KEY, "Configuration", m_objOldConfig);
		SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", m_objOldFolder);
		Environment.SetEnvironmentVariable("CSMIVOLIX_DISPLAY_RECORD", null);
		m_objDevice.Dispose();
	}

	/// <summary>
	/// Builds one LineDisplay ServiceObject element. The PortType, DeviceDesc and OutputBufferSize
	/// pairs come first, then the caller's name/value pairs, so astrProps needs an even count or
	/// the loop reads past its end.
	/// </summary>
	static string Entry(string strName, params string[] astrProps)
	{
		string str = "<ServiceObject Type=\"LineDisplay\" Name=\"StandardDisplay\"><Device><LogicalName Name=\"" + strName + "\" />";
		string[] astrAll = new[] { "PortType", "0", "DeviceDesc", "Standard LineDisplay", "OutputBufferSize", "512" }.Concat(astrProps).ToArray();
		for (int i = 0; i < astrAll.Length; i += 2) str += "<Property Name=\"" + astrAll[i] + "\" Value=\"" + astrAll[i + 1] + "\" />";
		return str + "</Device></ServiceObject>";
	}

	static object SetRegistry(string strKey, string strName, object objValue)
	{
		using (RegistryKey objKey = Registry.LocalMachine.CreateSubKey(strKey))
		{
			object objOld = objKey.GetValue(strName);
			// A null value deletes the entry without an error when it is missing, so restoring a
			// value that was absent removes it again.
			if (objValue == null) objKey.DeleteValue(strName, false); else objKey.SetValue(strName, objValue);
			return objOld;
		}
	}

	/// <summary>Creates the display of a logical name, opens, claims and enables it, and runs commands.</summary>
	void Display(string strName, params string[] astrCommands)
	{
		// open, claim and enable always run first, so every test starts from an enabled device
		// whose claim output is already in the record.
		m_objDisplay = PosHost.Program.Create(strName);
		Run(new[] { "open", "claim", "enable" }.Concat(astrCommands).ToArray());
	}

	object Run(params string[] astrCommands)
	{
		object o = null;
		// Only the last command's result is returned. A failing command throws, and the commands
		// after it do not run.
		foreach (string c in astrCommands) o = PosHost.Program.Run(m_objDisplay, c);
		return o;
	}

	PosControlException Fails(string strCommand)
	{
		// A TargetInvocationException is unwrapped to its inner exception. Any other exception
		// type makes the cast throw, and a command that succeeds makes Fails throw.
		try { Run(strCommand); }
		catch (Exception e) { return (PosControlException)(e is TargetInvocationException ? e.InnerException : e); }
		throw new Exception(strCommand + " did not fail");
	}

	/// <summary>What the display took since the last call, one char a byte.</summary>
	string Out(string strPort = "COM2")
	{
		// Each byte becomes one char in the range 0 to 255, so the result compares directly with
		// strings built by S.
		string f = Path.Combine(m_objDevice.Dir, strPort + ".disp");
		string s = File.Exists(f) ? new string(File.ReadAllBytes(f).Select(b => (char)b).ToArray()) : "";
		string strNew = s.Substring(Math.Min(m_iRead, s.Length));
		m_iRead = s.Length;
		return strNew;
	}

	/// <summary>A byte string: ints are bytes, strings their characters.</summary>
	static string S(params object[] ao) { return string.Concat(ao.Select(o => o is int ? ((char)(int)o).ToString() : (string)o)); }

	/// <summary>
	/// ROW1 and ROW2 are US $ with column 1 and row 1 or 2, both 1-based with the column first. SEL
	/// is ESC = 2, NOCURSOR is US C 0, and T437 is ESC t 0.
	/// </summary>
	const string ROW1 = "\u001f$\u0001\u0001", ROW2 = "\u001f$\u0001\u0002", SEL = "\u001b=\u0002", NOCURSOR = "\u001fC\u0000", T437 = "\u001bt\u0000";
	static string Blank(int n) { return new string(' ', n); }

	[Fact]
	public void ClaimInitializesTheDisplayAndDisplayTextShowsTheWindow()
	{
		Display("Disp");
		Assert.Equal("StandardDisplay", m_objDisplay.DeviceName);
		// Claim sends select, ESC @, US E 0, US X 4 and ESC % 1, then blanks both 20-column rows
		// and hides the cursor.
		Assert.Equal(S(SEL, 0x1B, "@", 0x1F, "E", 0, 0x1F, "X", 4, 0x1B, "%", 1, ROW1, Blank(20), ROW2, Blank(20), NOCURSOR), Out());
		Run("DisplayText:Hello", "DisplayTextAt:1,2,Ab,Reverse");
		// Each text command redraws the whole window: both rows are padded to 20 columns, with the
		// table command before the first character. "Ab" at row 1, column 2 follows two blanks and
		// sits between US r 1 and US r 0.
		Assert.Equal(S(SEL, ROW1, T437, "Hello", Blank(15), ROW2, Blank(20), NOCURSOR,
			SEL, ROW1, T437, "Hello", Blank(15), ROW2, "  ", 0x1F, "r", 1, "Ab", 0x1F, "r", 0, Blank(16), NOCURSOR), Out());
		// The cursor stands after the text: column 2 plus two characters gives 4.
		Assert.Equal(4, Run("CursorColumn"));
		// Blink is the whole display's (US E rate), sent when it changes.
		Run("DisplayText:x,Blink");
		Assert.StartsWith(S(SEL, 0x1F, "E", 16, ROW1), Out());
	}

	[Fact]
	public void ClearScrollAndReadCharacterAtCursor()
	{
		Display("Disp", "DisplayTextAt:0,0,abcdef", "DisplayTextAt:1,0,ghij");
		Out();
		// Left 2 drops the first two columns of each row, so abcdef becomes cdef and ghij becomes
		// ij, and the rest is blank.
		Run("ScrollText:Left,2");
		Assert.Equal(S(SEL, ROW1, T437, "cdef", Blank(16), ROW2, "ij", Blank(18), NOCURSOR), Out());
		// Up 1 moves row 2 into row 1, so row 0, column 1 holds 'j' (106).
		Run("ScrollText:Up,1", "CursorRow=0", "CursorColumn=1");
		Assert.Equal((int)'j', Run("ReadCharacterAtCursor"));
		Out();
		Run("ClearText");
		Assert.Equal(S(SEL, ROW1, Blank(20), ROW2, Blank(20), NOCURSOR), Out());
		Assert.Equal(0x20, Run("ReadCharacterAtCursor"));
		// A scroll of 0 units is refused with 106, the numeric value of ErrorCode.Illegal.
		Assert.Equal(106, (int)Fails("ScrollText:Up,0").ErrorCode);
	}

	[Fact]
	public void WindowsAreCreatedRefreshedAndDestroyed()
	{
		Display("Disp", "DisplayText:base");
		Out();
		// The viewport starts at row 1, column 5 and is one row by ten columns, on a window of 1 x
		// 30; the new window becomes current.
		Run("CreateWindow:1,5,1,10,1,30");
		Assert.Equal(1, Run("CurrentWindow"));
		// US $ 6 2 is the viewport's start in 1-based column 6, row 2. Its ten cells are blanked,
		// the cursor is hidden and ESC % 1 follows.
		Assert.Equal(S(SEL, "\u001f$\u0006\u0002", Blank(10), NOCURSOR, 0x1B, "%", 1), Out());
		Run("DisplayTextAt:0,3,win");
		// Only the viewport's ten cells are drawn: three blanks, "win", then four blanks.
		Assert.Equal(S(SEL, "\u001f$\u0006\u0002", "   ", T437, "win", Blank(4), NOCURSOR), Out());
		// Outside the window (30 columns, 1 row), as the code checks it.
		PosControlException e = Fails("DisplayTextAt:1,0,x");
		Assert.Equal(ErrorCode.Illegal, e.ErrorCode);
		Assert.Equal(1004, e.ErrorCodeExtended);
		// Refreshing window 1 makes it current again and redraws its viewport unchanged.
		Run("CurrentWindow=0", "RefreshWindow:1");
		Assert.Equal(1, Run("CurrentWindow"));
		Assert.Equal(S(SEL, "\u001f$\u0006\u0002", "   ", T437, "win", Blank(4), NOCURSOR), Out());
		// Destroying the current window blanks its viewport and returns to window 0, which
		// RefreshWindow:0 then redraws with the base text.
		Run("DestroyWindow");
		Assert.Equal(0, Run("CurrentWindow"));
		Assert.Equal(S(SEL, "\u001f$\u0006\u0002", Blank(10)), Out());
		Run("RefreshWindow:0");
		Assert.Contains(T437 + "base", Out());
		// With window 1 destroyed, four windows are created beside window 0, and a fifth is
		// refused with 3005.
		for (int i = 0; i < 4; i++) Run("CreateWindow:0,0,1,1,1,1");
		Assert.Equal(3005, Fails("CreateWindow:0,0,1,1,1,1").ErrorCodeExtended);
	}

	[Fact]
	public void CreateWindowChecksTheViewportAndTheWindow()
	{
		Display("Disp");
		// viewport row, column, height, width; window height, width: the viewport must lie on the 2 x 20 device,
		// the window hold the viewport and be larger in one direction only.
		foreach (string s in new[] { "2,0,1,1,1,1", "0,20,1,1,1,1", "1,0,2,1,2,1", "0,15,1,6,1,6", "0,0,2,5,1,5", "0,0,1,5,2,6", "0,0,1,5,51,5", "0,0,1,5,1,201" })
		{
			// Each case breaks one rule: row 2 or column 20 lies off the device, a height or width
			// runs past row 1 or column 19, a window is smaller than its viewport or larger in
			// both directions, or it exceeds 50 rows or 200 columns.
			Assert.Equal(1004, Fails("CreateWindow:" + s).ErrorCodeExtended);
		}
		// The limits themselves are accepted: 50 rows on a one-row viewport, and 200 columns on
		// the full 2 x 20 viewport. Columns then reports the current window's 200.
		Run("CreateWindow:1,15,1,5,50,5", "CreateWindow:0,0,2,20,2,200");
		Assert.Equal(200, Run("Columns"));
	}

	/// <summary>Polls the display's record until it holds a text, or 5 s pass.</summary>
	string WaitFor(string strText)
	{
		string s = "";
		// Out is read every 10 ms and the pieces are joined. After 5 s the method returns what it
		// has, even without the text.
		for (Stopwatch w = Stopwatch.StartNew(); !s.Contains(strText) && w.ElapsedMilliseconds < 5000; Thread.Sleep(10)) s += Out();
		return s;
	}

	[Fact]
	public void MarqueeStepsTheViewportWithItsWaits()
	{
		// A five-column viewport on an eight-column window. With MarqueeType Init the text is
		// stored, and nothing is sent until the type changes.
		Display("Disp", "CreateWindow:0,0,1,5,1,8", "MarqueeFormat=Place", "MarqueeType=Init");
		Out();
		Run("DisplayText:ABCDEFGH");
		Assert.Equal("", Out());
		Run("MarqueeType=None");
		Assert.EndsWith(T437 + "ABCDE" + NOCURSOR, Out());
		Run("MarqueeUnitWait=30", "MarqueeRepeatWait=700", "MarqueeType=Left");
		Stopwatch w = Stopwatch.StartNew();
		// Splitting on T437 and dropping the piece before the first table command leaves one
		// picture per step, whose first five characters are the visible text.
		string s = WaitFor("DEFGH");
		long lSteps = w.ElapsedMilliseconds;
		Assert.Equal("ABCDE|BCDEF|CDEFG|DEFGH", string.Join("|", s.Split(new[] { T437 }, 0).Skip(1).Select(x => x.Substring(0, 5))));
		s = WaitFor("ABCDE");
		// The return to ABCDE waits MarqueeRepeatWait (700 ms), so at least 500 ms pass after the
		// last step, while four steps at 30 ms stay under 2 s.
		Assert.InRange(w.ElapsedMilliseconds - lSteps, 500, 5000);
		Assert.InRange(lSteps, 0, 2000);
		Run("MarqueeType=None");
		// A marquee running keeps text out of the window.
		Run("MarqueeType=Right");
		Assert.Equal(3004, Fails("DisplayText:x").ErrorCodeExtended);
	}

	[Fact]
	public void TeletypeSendsOneCharacterAfterTheOther()
	{
		Display("Disp", "InterCharacterWait=40");
		Out();
		// Each character goes out alone with select, a cursor move and the table command. Text at
		// row 1, column 3 gives row 2 with columns 4, 5 and 6.
		Run("DisplayTextAt:1,3,abc");
		string s = WaitFor("c");
		Assert.Equal(S(SEL, "\u001f$\u0004\u0002", T437, "a", SEL, "\u001f$\u0005\u0002", T437, "b", SEL, "\u001f$\u0006\u0002", T437, "c"), s);
		Assert.Equal(6, Run("CursorColumn"));
		// Dropping the wait to 0 shows all the text at once.
		Run("DisplayText:de", "InterCharacterWait=0");
		// "de" was given while the wait was still 40. Setting it to 0 redraws row 2 at once: three
		// blanks, abcde, then twelve blanks.
		Assert.EndsWith(ROW2 + "   " + T437 + "abcde" + Blank(12) + NOCURSOR, WaitFor("abcde"));
	}

	[Fact]
	public void DescriptorsAndGlyphs()
	{
		Display("Disp");
		Out();
		// Descriptor n goes out as US # 1 with n + 1, so 2 gives 3 and 3 gives 4. Blink first
		// sends US E 16, and ClearDescriptors sends US # 0 0.
		Run("SetDescriptor:2,On", "SetDescriptor:3,Blink", "ClearDescriptors");
		Assert.Equal(S(SEL, 0x1F, "#", 1, 3, SEL, 0x1F, "E", 16, 0x1F, "#", 1, 4, SEL, 0x1F, "#", 0, 0), Out());
		Assert.Equal(1004, Fails("SetDescriptor:8,On").ErrorCodeExtended);
		// "A" of 5 x 7 dots, rows from the top, leftmost dot in the highest bit: sent column by column.
		Run("DefineGlyph:65,112|136|136|248|136|136|136");
		// Read column by column with the top row in the highest bit, rows 112, 136, 136, 248, 136,
		// 136, 136 give 0x7E, 0x90, 0x90, 0x90, 0x7E. ESC & 1 carries code 65 twice and width 5.
		Assert.Equal(S(SEL, 0x1B, "&", 1, 65, 65, 5, 0x7E, 0x90, 0x90, 0x90, 0x7E), Out());
		// Fewer than seven rows, and code 127, are both refused with 1004.
		Assert.Equal(1004, Fails("DefineGlyph:65,1|2").ErrorCodeExtended);
		Assert.Equal(1004, Fails("DefineGlyph:127,1|2|3|4|5|6|7").ErrorCodeExtended);
		// The glyphs defined are sent again with each claim.
		Run("release", "claim");
		Assert.Contains(S(0x1B, "%", 1, 0x1B, "&", 1, 65, 65, 5), Out());
	}

	[Fact]
	public void BitmapsAreRegisteredForTheNextClaimAndNotShownInTextWindows()
	{
		string strFile = Path.Combine(m_objDevice.Dir, "logo.bmp");
		using (Bitmap b = new Bitmap(8, 8))
		{
			// Black dots lie on the diagonal, where pixel x equals y.
			for (int i = 0; i < 8; i++) for (int j = 0; j < 8; j++) b.SetPixel(i, j, i == j ? Color.Black : Color.White);
			b.Save(strFile, System.Drawing.Imaging.ImageFormat.Bmp);
		}
		Display("Disp");
		// A text window refuses DisplayBitmap with 3003, and SetBitmap with a missing file fails
		// with NoExist.
		Assert.Equal(3003, Fails("DisplayBitmap:" + strFile + ",-1,-1").ErrorCodeExtended);
		Assert.Equal(ErrorCode.NoExist, Fails("SetBitmap:1," + strFile + "x,-1,-1").ErrorCode);
		Out();
		Run("SetBitmap:1," + strFile + ",-1,-1");
		Assert.Equal("", Out());
		// Only the next claim registers the image. In the bytes checked below, 14, 0 counts what
		// follows: six header bytes and eight columns. Each column byte holds one dot, from 0x80
		// for the top row down to 1 for the bottom row.
		Run("release", "claim");
		// US ( G: register 1 image, 8 x 8 dots, a column a byte.
		Assert.Contains(S(0x1F, "(G", 14, 0, 0x10, 1, 8, 0, 8, 0, 0x80, 0x40, 0x20, 0x10, 8, 4, 2, 1), Out());
	}

	[Fact]
	public void BrightnessBlinkRateCursorAndCharacterSet()
	{
		Display("Disp");
		Out();
		// Brightness 50 % is step 2; a new blink rate goes out with the blink state (off).
		Run("DeviceBrightness=50", "BlinkRate=500", "CursorType=Block");
		// CursorType=Block sends nothing at once. The next text ends with US $ 3 1 and US C 2
		// instead of NOCURSOR.
		Assert.Equal(S(SEL, 0x1F, "X", 2, SEL, 0x1F, "E", 0), Out());
		Assert.Equal(500, Run("BlinkRate"));
		Assert.Equal(ErrorCode.Illegal, Fails("CursorType=HalfBlock").ErrorCode);
		Assert.Equal(1004, Fails("DeviceBrightness=101").ErrorCodeExtended);
		Run("CharacterSet=858", "DisplayText:\u20ac\u00e9");
		// Code page 858 gives table ESC t 19, and € and é map to 0xD5 and 0x82. After two
		// characters the cursor stands at column 3, row 1.
		Assert.Equal(S(SEL, 0x1F, "$", 1, 1, 0x1B, "t", 19, 0xD5, 0x82, Blank(18), ROW2, Blank(20), 0x1F, "$", 3, 1, 0x1F, "C", 2), Out());
		Assert.Equal(1004, Fails("CharacterSet=932").ErrorCodeExtended);
		Run("MapCharacterSet=false");
		Assert.False((bool)Run("MapCharacterSet"));
	}

	[Fact]
	public void DirectIOStatisticsAndPower()
	{
		// DirectIO command 100 sends its hex data as raw bytes, here ESC @, after select.
		Display("Disp", "DisplayText:a", "DirectIO:100,0,0x1B40");
		Assert.EndsWith(S(SEL, 0x1B, "@"), Out());
		Assert.Equal(1003, Fails("DirectIO:1,0,0x00").ErrorCodeExtended);
		string strStats = (string)Run("RetrieveStatistics");
		Assert.Contains("<Name>DisplayCount</Name><Value>", strStats);
		// Switching the fixture's device off makes text commands fail with NoHardware.
		m_objDevice.State("off");
		Assert.Equal(ErrorCode.NoHardware, Fails("DisplayText:b").ErrorCode);
	}

	/// <summary>The health check dialog as a user who presses the action button, then OK.</summary>
	class Dialog : BaseCheckHealth
	{
		CheckHealthCallback m_objCallback;
		/// <summary>
		/// Reported as Cancel until ShowHealthDialog has run the action; after that it is Complete,
		/// which appears in the CheckHealth result.
		/// </summary>
		string m_strResult = "Cancel";
		public void SetTitle(string s) { }
		public void SetActionButtonText(string s) { }
		public void SetMessage(string s) { }
		public void SetTextField(string s) { }
		public void SetActionButtonVisible(bool b) { }
		public string GetResultString() { return m_strResult; }
		public Exception GetException() { return null; }
		public void SetError(Exception e) { }
		public void ShowHealthDialog() { m_objCallback.ActionCheckHealthInteractive(this); m_strResult = "Complete"; }
		public void DestroyDialog() { }
		public void SetComplete() { }
		public void AddActionCallback(CheckHealthCallback c) { m_objCallback = c; }
		public void RemoveActionCallback() { }
	}

	[Fact]
	public void CheckHealthInteractiveShowsTheTextOnTheDisplay()
	{
		Display("Disp");
		Assert.Equal(1003, Fails("CheckHealth:Internal").ErrorCodeExtended);
		// The dialog is put in through the service's private m_objServiceHelper field, read by
		// reflection, so the interactive check runs without a window.
		CommonServiceHelper objHelper = (CommonServiceHelper)typeof(CommonDisplayService).GetField("m_objServiceHelper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_objDisplay);
		objHelper.SetHealthDialog(new Dialog());
		Out();
		Assert.Equal("Interactive HCheck: Complete", Run("CheckHealth:Interactive"));
		// 20 characters fill the first row; LF and the device name scroll it up.
		Assert.Contains(ROW1 + T437 + "DeviceName=StandardD" + ROW2 + "isplay", Out());
	}

	[Fact]
	public void DisplayBehindAPrinterFollowsThePrinterInitialization()
	{
		Display("DispP", "DisplayText:p");
		// The printer is set up before any display bytes: its record starts with ESC @ and DLE EOT
		// 1.
		Assert.StartsWith(S(0x1B, "@", 0x10, 4, 1), new string(m_objDevice.Recorded("ESDPRT002").Select(b => (char)b).ToArray()));
		Assert.EndsWith(S(SEL, ROW1, T437, "p", Blank(19), ROW2, Blank(20), NOCURSOR), Out("ESDPRT002"));
	}

	static CapWindowStruct Window(int iRows, int iColumns, int iLogicalRows, int iLogicalColumns)
	{
		// Sets the viewport's rows and columns, then the logical window size.
		CapWindowStruct c = new CapWindowStruct();
		c.SetViewportRows(iRows); c.SetViewportColumns(iColumns); c.SetLogicalRows(iLogicalRows); c.SetLogicalColumns(iLogicalColumns);
		return c;
	}

	[Theory]
	[InlineData(3, 0, "-4 -3 -2 -1 0 1 2 3 | -4")]  // left, walk: in from the right edge to the window's end
	[InlineData(3, 1, "0 1 2 3 | 0")]                // left, place
	[InlineData(4, 0, "7 6 5 4 3 2 1 0 | 7")]        // right, walk
	[InlineData(4, 1, "3 2 1 0 | 3")]                // right, place
	[InlineData(1, 1, "0 1 2 | 0")]                  // up, place, over 3 rows
	public void MarqueeOffsets(int iType, int iFormat, string strOffsets)
	{
		// Types below 3 move rows: they get a 1 x 8 viewport on 3 x 8 rows, and the others a 1 x 5
		// viewport on 1 x 8. Walking left starts at -4, so one column shows, and ends at 3 (8 -
		// 5).
		bool bRows = iType < 3;
		TextDisplayData d = new TextDisplayData();
		d.SetCapWindowStruct(Window(1, bRows ? 8 : 5, bRows ? 3 : 1, 8));
		d.CreateCharacterDataStruct(bRows ? 3 : 1, 8);
		TestMarquee m = new TestMarquee();
		m.SetCapWindowStruct(d.GetCapWindowStruct());
		m.SetTextDisplayData(d);
		m.SetMarqueeFormat(iFormat);
		m.SetMarqueeType(iType);
		string s = "";
		// The end step is marked with "|" and the loop stops there, then the offset after it shows
		// the restart. The 20-step limit stops a missing end flag from looping forever.
		for (int i = 0; i < 20 && !s.Contains("|"); i++)
		{
			s += m.Offset + " " + (m.IsEndFlag() ? "| " : "");
			m.CreateNextOutputData();
		}
		Assert.Equal(strOffsets, (s + m.Offset).Trim());
	}

	class TestMarquee : TextMarquee { public int Offset { get { return m_iOffset; } } }

	[Fact]
	public void TextWrapsAtTheWindowEdgeAndScrollsAtItsEnd()
	{
		TextDisplayData d = new TextDisplayData();
		d.SetCapWindowStruct(Window(2, 3, 2, 3));
		d.CreateCharacterDataStruct(2, 3);
		ArrayList v = new AnalyzeTextData().AnalyzeData("abcdefg\rh\ni", 0, 437, null, null);
		bool[] abScrolled = v.Cast<CharacterDataStruct>().Select(c => d.WriteCharacter(c)).ToArray();
		// The cursor may stand past the last column; the next character wraps, the row after the last scrolls.
		Assert.Equal(new[] { false, false, false, false, false, false, true, false, false, true, false }, abScrolled);
		// Trace: abc fills row 1, d wraps, and g passes the last row and scrolls (flag 7). \r
		// returns to column 0, where h overwrites g. \n scrolls again (flag 10), so i lands at
		// column 0 of row 2, leaving the cursor at column 1.
		Assert.Equal(S(0x1F, "$", 1, 1, T437, "h  ", 0x1F, "$", 1, 2, "i  "), new string(d.CreateOutputCommand(0, 0).Select(b => (char)b).ToArray()));
		Assert.Equal(1, d.GetCursorColumn());
	}

	[Fact]
	public void CharactersTakeTheCodePageOfTheCharacterSetAndTheReverseSequence()
	{
		// Each character's bytes, with "*" added when it carries the reverse attribute.
		string Bytes(string s, int iSet) { return string.Concat(new AnalyzeTextData().AnalyzeData(s, 0, iSet, Reverse(), null).Cast<CharacterDataStruct>()
			.Select(c => new string(c.GetCharData().Select(b => (char)b).ToArray()) + (c.GetReverseAttribute() ? "*" : ""))); }
		// é and € give 0x82 and 0xD5 in 858 and 0xE9 and 0x80 in 1252. Code page 437 has no €, so
		// it becomes '?'.
		Assert.Equal("\u0082\u00d5", Bytes("\u00e9\u20ac", 858));
		Assert.Equal("\u00e9\u0080", Bytes("\u00e9\u20ac", 1252));
		Assert.Equal("\u0082?", Bytes("\u00e9\u20ac", 437));
		// With Reverse enabled, ESC|rvC turns reverse on and ESC|!rvC turns it off, so only b is
		// marked.
		Assert.Equal("ab*c", Bytes("a\u001b|rvCb\u001b|!rvCc", 437));
		Assert.Equal(new byte[] { 0x1B, (byte)'t', 16 }, new DisplayWindowCommand().GetCharacterTableCommand(1252));
	}

	static CapEscapeSequenceStruct Reverse() { CapEscapeSequenceStruct c = new CapEscapeSequenceStruct(); c.SetESCReverse(true); return c; }
}
