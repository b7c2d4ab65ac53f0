/*
 * Drives the "Standard" check scanner service end to end, then unit-tests its image components and
 * its packet parser. Each CheckScannerTests test first calls Open, which writes a configuration
 * XML from ENTRY plus overrides, registers it in the registry, gets the scanner from
 * PosHost.Program.Create and runs open, claim and enable. Every later step goes through Run as a
 * text command. The DataEvent handler puts each ImageData into a blocking queue that Retrieve
 * waits on, so images are taken in the order their events fire. CheckImageTests builds gray
 * ImageData by hand and checks exact sizes and levels.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.privato.upos.check.image;
using com.privato.upos.check.scan;
using Microsoft.PointOfService;
using Microsoft.Win32;
using Xunit;

/// <summary>The check scanner "Standard" as PosHost creates and drives it, on the device stand-in (port USB002).</summary>
[Collection("Device")]
public class CheckScannerTests : IDisposable
{
	/// <summary>The configuration entry of the sample in README, name=value pairs.</summary>
	const string ENTRY = "DeviceDesc=Standard CheckScanner;PortName=USB002;PortType=2;PhysicalPrinterName=CheckScanner;"
		+ "InitializeResponseTimeout=1000;InitializeThreadTime=25;MemorySwitch=0;SupportStatistics=False;SharpnessWith=1;"
		+ "RotateImage=True;DeviceStorageMode=0;PreScan=False;TrimMargin=0;ReadBinary=0;ReadTimeout=5000;RetryCount=3;"
		+ "JPEGCompressGrayScale=25;JPEGCompressMono=85;Threshold=15;BlackThreshold=30;WhiteThreshold=180;"
		+ "SharpnessGrayScaleCenterWeight=3.0;SharpnessGrayScaleEdgesWeight=0.5;SharpnessGrayScaleTableSize=3;"
		+ "SharpnessMonoCenterWeight=3.0;SharpnessMonoEdgesWeight=0.5;SharpnessMonoTableSize=3;CropingThreshold=64";

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own fixture, folder and
	/// device state; the Device collection keeps these tests from running in parallel with others
	/// in that collection.
	/// </summary>
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	/// <summary>
	/// Filled by the DataEvent handler on whatever thread raises the event; Retrieve takes from it
	/// with a timeout.
	/// </summary>
	readonly BlockingCollection<Bitmap> m_vImages = new BlockingCollection<Bitmap>();
	/// <summary>
	/// Null until Open runs.
	/// </summary>
	CheckScanner m_objScanner;

	static CheckScannerTests()
	{
		// Set in the static constructor, before any test touches Registry, so the values Open
		// writes go under this temporary path wherever the runtime honours MONO_REGISTRY_PATH.
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "CheckScannerTestsRegistry"));
	}

	public void Dispose()
	{
		// Close throws when Open never ran (the field is still null) and may throw for other
		// reasons; any exception is swallowed so the fixture below is still disposed.
		try { m_objScanner.Close(); } catch (Exception) { }
		m_objDevice.Dispose();
	}

	/// <summary>Writes the configuration (the entry with changes) and the registry values PosHost reads, then opens,
	/// claims and enables the device.</summary>
	void Open(params string[] astrChanges)
	{
		// Each pair is split at '=' and only the first two pieces are kept, so a value must not
		// hold '=' or ';'; a repeated name makes ToDictionary throw.
		Dictionary<string, string> mapEntry = ENTRY.Split(';').ToDictionary(s => s.Split('=')[0], s => s.Split('=')[1]);
		mapEntry["ConfigurationFile"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CheckScanner.xml");
		mapEntry["StorageDirectory"] = Path.Combine(m_objDevice.Dir, "storage");
		// Changes come as name, value pairs: Open("DeviceStorageMode", "2") replaces that one
		// property, and an odd trailing name is ignored.
		for (int i = 0; i + 1 < astrChanges.Length; i += 2) mapEntry[astrChanges[i]] = astrChanges[i + 1];
		string strConfig = Path.Combine(m_objDevice.Dir, "config.xml");
		// Names and values are pasted in without XML escaping, so they must not hold quotes, '<'
		// or '&'.
		File.WriteAllText(strConfig, "<PointOfServiceConfig><ServiceObject Type=\"CheckScanner\" Name=\"Standard\"><Device><LogicalName Name=\"Check\" />"
			+ string.Concat(mapEntry.Select(p => "<Property Name=\"" + p.Key + "\" Value=\"" + p.Value + "\" />")) + "</Device></ServiceObject></PointOfServiceConfig>");
		// Configuration names the file just written; ControlAssemblies is set to the test output
		// folder.
		using (RegistryKey objKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Wow6432Node\\POSfor.NET"))
		{
			objKey.SetValue("Configuration", strConfig);
			using (RegistryKey objSOs = objKey.CreateSubKey("ControlAssemblies")) objSOs.SetValue("Thermal1SOs", AppDomain.CurrentDomain.BaseDirectory);
		}
		// "Check" is the LogicalName written into config.xml above.
		m_objScanner = (CheckScanner)PosHost.Program.Create("Check");
		// ImageData is read inside the handler, so the queued image is the one of that event and
		// not of a later command.
		m_objScanner.DataEvent += (s, e) => m_vImages.Add(m_objScanner.ImageData);
		// Order matters: claim needs an open device, and enable a claimed one.
		foreach (string strCommand in new[] { "open", "claim", "enable" }) Run(strCommand);
	}

	object Run(string strCommand)
	{
		// Failures of the command arrive wrapped in TargetInvocationException; rethrowing the
		// inner one lets Assert.Throws<PosControlException> see its real type.
		try { return PosHost.Program.Run(m_objScanner, strCommand); }
		catch (TargetInvocationException e) { throw e.InnerException; }
	}

	PosControlException Fails(string strCommand) { return Assert.Throws<PosControlException>(() => Run(strCommand)); }

	/// <summary>
	/// The text is command, data and object ("x"); only the Data part of the returned DirectIOData
	/// is handed back.
	/// </summary>
	int DirectIO(int iCommand, int iData) { return ((DirectIOData)Run("DirectIO:" + iCommand + "," + iData + ",x")).Data; }

	/// <summary>Puts a check into the scanner and scans it.</summary>
	void Scan()
	{
		// The device must report a check present before insertion begins; BeginInsertion then
		// waits up to 3000 ms.
		m_objDevice.State("online check");
		Run("BeginInsertion:3000");
		Run("EndInsertion");
	}

	/// <summary>The image of the DataEvent that a command fires.</summary>
	Bitmap Retrieve(string strCommand)
	{
		// DataEventEnabled is set before every retrieval, because the service clears it when it
		// delivers a DataEvent.
		Run("DataEventEnabled=true");
		Run(strCommand);
		Bitmap objImage;
		// Waits at most 5 seconds for the handler to queue an image, so a missing event fails the
		// test instead of hanging it.
		Assert.True(m_vImages.TryTake(out objImage, 5000));
		return objImage;
	}

	static int Colours(Bitmap objImage)
	{
		// Walks a flat index over all pixels, x = i % Width and y = i / Width, and counts distinct
		// ARGB values; in a 224-wide image, i = 450 is pixel (2, 2).
		return Enumerable.Range(0, objImage.Width * objImage.Height).Select(i => objImage.GetPixel(i % objImage.Width, i / objImage.Width).ToArgb()).Distinct().Count();
	}

	/// <summary>
	/// Mono TIFF gives two colours (paper and lines); gray BMP and JPEG add the gray box for three.
	/// </summary>
	[Theory]
	[InlineData("Tiff", "Mono", 2)]
	[InlineData("Bmp", "Grayscale", 3)]
	[InlineData("Jpeg", "Grayscale", 3)]
	public void ScanGivesTheImageInTheFormatAndColourChosen(string strFormat, string strColor, int iColours)
	{
		Open();
		Run("ImageFormat=" + strFormat);
		Run("Color=" + strColor);
		Scan();
		Bitmap objImage = Retrieve("RetrieveImage:-1");
		// Looks up the static ImageFormat property named by strFormat and compares its Guid with
		// the format the bitmap was decoded from.
		Assert.Equal(((ImageFormat)typeof(ImageFormat).GetProperty(strFormat).GetValue(null, null)).Guid, objImage.RawFormat.Guid);
		// the frame of 128 x 256 dots turned upright (RotateImage) less the dark margin of the check; paper, lines (and the gray box)
		Assert.Equal(new Size(224, 128), objImage.Size);
		Assert.Equal(iColours, Colours(objImage));
		// DocumentWidth reports the same 224 dots as the image width.
		Assert.Equal(224, Run("DocumentWidth"));
		// the scanned check has passed through: removal ends at once
		Run("BeginRemoval:1000");
		Run("EndRemoval");
	}

	[Fact]
	public void InsertionAndRemovalFollowTheCheck()
	{
		Open();
		PosControlException e = Fails("EndInsertion");
		// EndInsertion with no BeginInsertion before it fails with extended code 201.
		Assert.Equal(new object[] { ErrorCode.Extended, 201 }, new object[] { e.ErrorCode, e.ErrorCodeExtended });
		// No check is present yet, so a 100 ms insertion times out.
		Assert.Equal(ErrorCode.Timeout, Fails("BeginInsertion:100").ErrorCode);
		m_objDevice.State("online check");
		Run("BeginInsertion:3000");
		e = Fails("EndRemoval");
		// EndRemoval with no BeginRemoval before it is Illegal.
		Assert.Equal(ErrorCode.Illegal, e.ErrorCode);
		// removal ejects the check (FF); the device then reports it gone
		Run("BeginRemoval:3000");
		// Recorded gives the bytes written to port USB002; 0x0C among them shows the eject was
		// sent.
		Assert.Contains((byte)0x0C, m_objDevice.Recorded("USB002"));
		Run("EndRemoval");
	}

	[Fact]
	public void CropAreaIsRetrievedAndAnUndefinedOneFails()
	{
		Open();
		Scan();
		Run("DefineCropArea:1,0,0,100,50");
		// Areas are id, x, y, width, height, and -1 runs to the image edge: area 2 starts at
		// 120,60 in the 224 x 128 image, so it is 224 - 120 = 104 by 128 - 60 = 68.
		Run("DefineCropArea:2,120,60,-1,-1");
		Assert.Equal(2, Run("CropAreaCount"));
		Assert.Equal(new Size(100, 50), Retrieve("RetrieveImage:1").Size);
		Assert.Equal(new Size(104, 68), Retrieve("RetrieveImage:2").Size);
		PosControlException e = Fails("RetrieveImage:3");
		// Area 3 was never defined, so retrieving it fails Illegal with extended code 1005.
		Assert.Equal(new object[] { ErrorCode.Illegal, 1005 }, new object[] { e.ErrorCode, e.ErrorCodeExtended });
		// Id -2 removes every area, taking the count from 2 to 0.
		Run("DefineCropArea:-2,0,0,0,0");
		Assert.Equal(0, Run("CropAreaCount"));
	}

	[Fact]
	public void StoredImageIsRetrievedByItsTagAndCleared()
	{
		Open();
		Scan();
		Run("FileId=check-1");
		Run("ImageTagData=tag");
		Run("StoreImage:-1");
		// FileIndex 1 is the slot of this first stored image.
		Assert.Equal(1, Run("FileIndex"));
		Assert.Equal(ImageMemoryStatus.Ok, Run("ImageMemoryStatus"));
		// A second StoreImage of the same scan is Illegal.
		Assert.Equal(ErrorCode.Illegal, Fails("StoreImage:-1").ErrorCode);
		// FileId is emptied so that reading it after RetrieveMemory shows the stored image's id
		// was restored.
		Run("FileId=");
		// Looking up by ImageTagData finds the image tagged "tag" and yields the full 224 x 128
		// image.
		Assert.Equal(new Size(224, 128), Retrieve("RetrieveMemory:ImageTagData").Size);
		Assert.Equal("check-1", Run("FileId"));
		Assert.Equal(ErrorCode.Illegal, Fails("RetrieveImage:-1").ErrorCode);
		Run("ClearImage:All");
		Assert.Equal(ImageMemoryStatus.Empty, Run("ImageMemoryStatus"));
		// With the memory cleared, a lookup by FileIndex finds nothing and fails NoExist.
		Assert.Equal(ErrorCode.NoExist, Fails("RetrieveMemory:FileIndex").ErrorCode);
	}

	[Fact]
	public void DirectIoSettingsAndDeviceFunctions()
	{
		Open();
		// These values belong to the device in its start state: command 9 reads 7 and command 6
		// lies between 1 and 1 << 20.
		Assert.Equal(7, DirectIO(9, 0));
		Assert.InRange(DirectIO(6, 0), 1, 1 << 20);
		// Command 5 returns the value it is given; 0 is refused below.
		Assert.Equal(7, DirectIO(5, 7));
		Assert.Equal(ErrorCode.Illegal, Fails("DirectIO:5,0,x").ErrorCode);
		// Out-of-range arguments of commands 4, 3 and 2 are refused with Illegal.
		Assert.Equal(ErrorCode.Illegal, Fails("DirectIO:4,128,x").ErrorCode);
		Assert.Equal(ErrorCode.Illegal, Fails("DirectIO:3,11,1,1,5,5").ErrorCode);
		Assert.Equal(ErrorCode.Illegal, Fails("DirectIO:2,0,5,5,5,9").ErrorCode);
		Assert.Equal(1, DirectIO(8, 1));
		// the card station has its own properties
		DirectIO(7, 1);
		Assert.Equal(CheckColors.Grayscale, Run("Color"));
		Assert.Equal(CheckImageFormats.Jpeg, Run("ImageFormat"));
	}

	[Fact]
	public void PreScanThenScanOfTheReadArea()
	{
		Open();
		Run("DocumentWidth=224");
		Run("DocumentHeight=128");
		Run("DirectIO:2,0,0,0,100,50");
		m_objDevice.State("online check");
		Run("BeginInsertion:3000");
		// DirectIO 1 runs between BeginInsertion and EndInsertion, before the scan takes place.
		Run("DirectIO:1,0,x");
		Run("EndInsertion");
		// 100 x 50 dots in whole millimetres of the scanner (12 x 6 mm)
		Assert.Equal(new Size(94, 47), Retrieve("RetrieveImage:-1").Size);
	}

	[Fact]
	public void FilterWithoutReadAreaGivesTheWholeCheckWithTheFilterWhite()
	{
		Open();
		Run("ImageFormat=Bmp");
		Run("Color=Grayscale");
		Run("DocumentWidth=224");
		Run("DocumentHeight=128");
		// The read area is not set here, only the filter area of command 3.
		Run("DirectIO:3,1,0,0,100,50");
		Scan();
		Bitmap objImage = Retrieve("RetrieveImage:-1");
		// the whole check without the dark margin: paper, lines, gray box and the white filter area, which takes
		// the first line up to x 100
		Assert.Equal(new Size(224, 128), objImage.Size);
		Assert.Equal(4, Colours(objImage));
		// Pixel 50,28 lies inside the filter area and is white; 150,28, past x 100 on the same
		// line, is not.
		Assert.Equal(Color.White.ToArgb(), objImage.GetPixel(50, 28).ToArgb());
		Assert.NotEqual(Color.White.ToArgb(), objImage.GetPixel(150, 28).ToArgb());
	}

	[Fact]
	public void DeviceStorageModeStoresTheScanInTheDevice()
	{
		Open("DeviceStorageMode", "2");
		Scan();
		// After a scan in storage mode 2, command 6 reads below 1 << 20, the top of the range
		// allowed in the start state.
		Assert.True(DirectIO(6, 0) < 1 << 20);
	}

	[Fact]
	public void InteractiveCheckHealthScansACheck()
	{
		Open();
		m_objDevice.State("online check");
		// The Internal level fails Illegal on this device.
		Assert.Equal(ErrorCode.Illegal, Assert.Throws<PosControlException>(() => m_objScanner.CheckHealth(HealthCheckLevel.Internal)).ErrorCode);
		string strResult = null;
		// Interactive CheckHealth blocks until its dialog closes, so it runs on a background
		// thread; an exception becomes the result text, which the failure message below shows.
		Thread objThread = new Thread(() => { try { strResult = m_objScanner.CheckHealth(HealthCheckLevel.Interactive); } catch (Exception e) { strResult = e.Message; } }) { IsBackground = true };
		objThread.Start();
		Form objDialog = null;
		// Polls up to 100 times at 100 ms, about 10 seconds, for the dialog by its title.
		for (int i = 0; i < 100 && objDialog == null; i++)
		{
			Thread.Sleep(100);
			objDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "CheckScanner Service");
		}
		// Buttons are found by their text; First throws if none matches.
		Func<string, Button> fnButton = s => objDialog.Controls.OfType<Button>().First(b => b.Text == s);
		// the dialog's thread may have ended (the check failed): no Invoke that waits for ever, and an open dialog
		// (which holds the service's lock that Close waits for) is ended by OK
		Func<Delegate, object> fnOnDialog = d => { IAsyncResult r = objDialog.BeginInvoke(d); Assert.True(r.AsyncWaitHandle.WaitOne(10000), "dialog gone: " + strResult); return objDialog.EndInvoke(r); };
		try
		{
			fnOnDialog((MethodInvoker)(() => fnButton("Read").PerformClick()));
			// The dialog's text box reports the size of the image just read.
			Assert.Equal("Read an image of 128 x 157 dots.", fnOnDialog((Func<string>)(() => objDialog.Controls.OfType<TextBox>().First().Text)));
		}
		finally { fnOnDialog((MethodInvoker)(() => fnButton("OK").PerformClick())); }
		// After OK, the health-check thread must end within 10 seconds.
		Assert.True(objThread.Join(10000));
		Assert.Equal("Interactive HCheck: Complete", strResult);
	}
}

/// <summary>The rules of the image components and of the scanner's packets.</summary>
public class CheckImageTests
{
	/// <summary>
	/// Builds a gray image dot by dot: flat index i is x = i % width, y = i / width, and fnDot's
	/// int is cut to a byte.
	/// </summary>
	static ImageData Image(int iWidth, int iHeight, Func<int, int, int> fnDot)
	{
		ImageData objImage = new ImageData(iWidth, iHeight, ImageData.COLOR_GRAY);
		for (int i = 0; i < iWidth * iHeight; i++) objImage.GetData()[i] = (byte)fnDot(i % iWidth, i / iWidth);
		return objImage;
	}

	/// <summary>
	/// Width and height as one array, so Assert.Equal compares both at once.
	/// </summary>
	static int[] Size(ImageData objImage) { return new[] { objImage.GetWidth(), objImage.GetHeight() }; }

	[Fact]
	public void TrimCutsTheMarginsToThePaper()
	{
		// paper right of x 4 and above y 6 of a 12 x 8 image, a bright speck at 1,7
		Func<ImageData> fnImage = () => Image(12, 8, (x, y) => (x >= 4 && y < 6) || (x == 1 && y == 7) ? 240 : 16);
		TrimConfigStruct objConfig = new TrimConfigStruct();
		objConfig.SetThreshold(64);
		// Only the left and bottom sides are trimmed; paper at 240 is above the threshold 64, the
		// margin at 16 below it.
		objConfig.SetTrimSide(TrimConfigStruct.SIDE_LEFT | TrimConfigStruct.SIDE_BOTTOM);
		ImageData objSimple = fnImage();
		SimpleTrimImage objSimpleTrim = new SimpleTrimImage(null);
		objSimpleTrim.SetTrimConfig(objConfig);
		objSimpleTrim.ExecuteTrim(objSimple);
		// Simple trim stops at the first bright dot: the speck at x 1 keeps all but column 0 (12
		// to 11), and the speck on bottom row 7 keeps all 8 rows.
		Assert.Equal(new[] { 11, 8 }, Size(objSimple));
		// only lines mostly of paper count, so the speck does not stop the trim
		IntersectionTrimImage objTrim = new IntersectionTrimImage(null);
		objTrim.SetTrimConfig(objConfig);
		ImageData objImage = fnImage();
		objTrim.ExecuteTrim(objImage);
		// Columns 0 to 3 and rows 6 and 7 are cut: 12 - 4 = 8 by 8 - 2 = 6, all paper.
		Assert.Equal(new[] { 8, 6 }, Size(objImage));
		Assert.All(objImage.GetData(), b => Assert.Equal(240, b));
		objConfig.SetMaxLeft(2);
		objConfig.SetHMargin(1);
		objImage = fnImage();
		objTrim.ExecuteTrim(objImage);
		// With MaxLeft 2 and HMargin 1 the left cut is 2 columns, 12 - 2 = 10 wide; the bottom cut
		// is unchanged at 6 rows.
		Assert.Equal(new[] { 10, 6 }, Size(objImage));
	}

	[Fact]
	public void ContrastMovesLevelsAroundThePivot()
	{
		ContrastImage objContrast = new ContrastImage(null);
		// At 100, levels move away from 128 to the limits: 64 to 0, 200 to 255, 128 stays; at 50,
		// both 64 and 200 stay.
		Assert.Equal(new byte[] { 0, 128, 255 }, objContrast.ExecuteContrast(Image(3, 1, (x, y) => new[] { 64, 128, 200 }[x]), 100).GetData());
		Assert.Equal(new byte[] { 64, 200 }, objContrast.ExecuteContrast(Image(2, 1, (x, y) => new[] { 64, 200 }[x]), 50).GetData());
		ContrastConfigStruct objConfig = new ContrastConfigStruct();
		objConfig.SetType(1);
		objContrast.SetContrastConfig(objConfig);
		// With type 1 and contrast 0, both 100 and 200 become 150.
		Assert.Equal(new byte[] { 150, 150 }, objContrast.ExecuteContrast(Image(2, 1, (x, y) => new[] { 100, 200 }[x]), 0).GetData());
	}

	[Fact]
	public void SharpnessStressesEdgesDropsNoiseAndClipsLevels()
	{
		SharpnessImage objSharpness = new SharpnessImage(null);
		// Each call filters a row of 4 dots with levels a, a, b, b and returns the filtered bytes.
		Func<int, int, byte[]> fnStep = (a, b) => objSharpness.ExecuteShapness(Image(4, 1, (x, y) => x < 2 ? a : b), ImageData.COLOR_GRAY).GetData();
		// A step from 100 to 150 is stressed on both sides of the edge: 75 and 175.
		Assert.Equal(new byte[] { 100, 75, 175, 150 }, fnStep(100, 150));
		// A step of only 10 counts as noise and is left as it was.
		Assert.Equal(new byte[] { 100, 100, 110, 110 }, fnStep(100, 110));
		// A large step pushes results past the limits, which are clipped to 0 and 255.
		Assert.Equal(new byte[] { 0, 0, 255, 255 }, fnStep(20, 200));
	}

	[Fact]
	public void ConversionTurnsTheImageAndMakesItMonochrome()
	{
		ImageConfigStruct objConfig = new ImageConfigStruct();
		objConfig.SetRotate(ImageConfigStruct.ROTATE_270);
		objConfig.SetThreshold(100);
		ConvertImage objConvert = new ConvertImage(null);
		objConvert.SetImageConfig(objConfig);
		// Rotating a 3 x 2 image by 270 gives 2 x 3; threshold 100 makes 50 black (0) and 150
		// white (255).
		ImageData objImage = objConvert.ExecuteConvert(Image(3, 2, (x, y) => x == 2 ? 50 : 150), ImageData.COLOR_MONO);
		// the dark right column is the top row now
		Assert.Equal(new[] { 2, 3 }, Size(objImage));
		Assert.Equal(new byte[] { 0, 0, 255, 255, 255, 255 }, objImage.GetData());
		Assert.Equal(ImageData.COLOR_MONO, objImage.GetColor());
	}

	[Fact]
	public void PacketsMakeAnImageAndShortDataIsAnError()
	{
		// Each packet is ASCII text ended by a NUL byte.
		Func<string, byte[]> fnPacket = s => Encoding.ASCII.GetBytes(s + "\0");
		AsciiPacketAnalyzer objAnalyzer = new AsciiPacketAnalyzer();
		objAnalyzer.StartScanProcess(new ScanSettingStruct());
		// F's last field is the width, 3, matching the three bytes sent in hex by D (0A) and E (FF
		// 3F); each packet returns 1, and E returns 2 when it ends the image.
		Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { "7tF2,1,200,200,3", "7tS3,1", "7tD0A", "7tEFF3F" }.Select(s => objAnalyzer.ReceiveDataPacket(fnPacket(s))));
		Assert.Equal(new byte[] { 0x0A, 0xFF, 0x3F }, objAnalyzer.GetScanImageData().GetData());
		Assert.Equal(3, objAnalyzer.GetScanImageData().GetWidth());
		objAnalyzer.StartScanProcess(new ScanSettingStruct());
		objAnalyzer.ReceiveDataPacket(fnPacket("7tF2,1,200,200,5"));
		// Declared 5 wide but only one byte arrives, so E returns 3 and the error code is 102.
		Assert.Equal(3, objAnalyzer.ReceiveDataPacket(fnPacket("7tE0A")));
		Assert.Equal(102, objAnalyzer.GetErrorCode());
		objAnalyzer.StartScanProcess(new ScanSettingStruct());
		// A packet of an unknown type returns 3 as well, with error code 3.
		Assert.Equal(3, objAnalyzer.ReceiveDataPacket(fnPacket("7tXC")));
		Assert.Equal(3, objAnalyzer.GetErrorCode());
	}
}
