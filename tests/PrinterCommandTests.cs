/*
 * Builds printer commands without a device. The constructor sets up a receipt capability at 180
 * dpi, a Unicode command creator with ESC/POS command prefixes, and properties with map mode 1 and
 * character set 997. Analyze hands the creator and capability to an escape-sequence analyzer and
 * turns text with ESC | sequences into printer bytes. The other tests cover code-table switching,
 * extension fonts, unit conversion, barcodes, raster and downloaded images, and NV image
 * bookkeeping, most of them by comparing exact bytes. Images go into a per-test temporary folder
 * that Dispose deletes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using com.privato.upos.pntr;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.nv;
using com.privato.upos.pntr.prop;
using com.privato.uposcommon;
using Xunit;

/// <summary>
/// The printer's command layer as the ST-EP4 service sets it up: its receipt capability and
/// command templates, the Unicode ESC | analysis, barcodes, images and NV images.
/// </summary>
public class PrinterCommandTests : IDisposable
{
	/// <summary>
	/// A fresh folder for each test instance; Dispose deletes it with its contents.
	/// </summary>
	readonly string m_strDir = Path.Combine(Path.GetTempPath(), "cmd" + Guid.NewGuid().ToString("N"));
	readonly DeviceCapabilityStruct m_objCap = new DeviceCapabilityStruct();
	readonly UnicodeCommandCreator m_objCreator = new UnicodeCommandCreator();
	readonly PrinterCommonProperties m_objProps = new PrinterCommonProperties();

	public PrinterCommandTests()
	{
		Directory.CreateDirectory(m_strDir);
		// The receipt as STEP4Service.InitializeRecUsingCommand describes it.
		m_objCap.SetCapAlignment(true, 0);
		m_objCap.SetCapLeftMargin(true, 0);
		m_objCap.SetCapReverseVideo(true, 0);
		m_objCap.SetCutterType(32, 0);
		m_objCap.SetDistanceHeadToCutter(89, 0);
		m_objCap.SetMaxTimesFontHeight(8, 0);
		m_objCap.SetMaxTimesFontWidth(8, 0);
		m_objCap.SetLineSpacingMin(1, 0);
		m_objCap.SetUnderLineThicknessMax(2, 0);
		m_objCap.SetPrintDpiX(180, 0);
		m_objCap.SetPrintDpiY(180, 0);
		m_objCreator.SetDeviceCapability(m_objCap);
		// Only the command prefixes are set; the analyzer appends the parameter bytes, as ESC E 1
		// and ESC E 0 for bold on and off.
		m_objCreator.SetCommandAlignment("\u001Ba");
		m_objCreator.SetCommandBold("\u001BE");
		m_objCreator.SetCommandCodepage("\u001Bt");
		m_objCreator.SetCommandCutter("\u001DV");
		m_objCreator.SetCommandCutterFuncB("\u001DV");
		m_objCreator.SetCommandFontSize("\u001D!");
		m_objCreator.SetCommandUnderline("\u001B-");
		m_objCreator.SetCommandPrintLF("\u001Bd");
		m_objCreator.SetCommandUnitFeed("\u001BJ");
		m_objProps.SetCapStnBold(true, 0);
		m_objProps.SetMapMode(1);
		m_objProps.SetCharacterSetList(new int[] { 437, 858, 997 });
		m_objProps.SetCharacterSet(997);
	}

	public void Dispose() { Directory.Delete(m_strDir, true); }

	static byte[] B(string strBytes) { return Encoding.GetEncoding(28591).GetBytes(strBytes); }

	byte[] Analyze(BaseAnalyzeESCSequence objAnalyzer, string strData)
	{
		objAnalyzer.SetCommandCreator(m_objCreator);
		objAnalyzer.SetDeviceCapability(m_objCap);
		// A new UnicodePrinterSetting(0) on each call, so no printer setting carries over between
		// calls.
		return objAnalyzer.CreatePrintCommand(strData, m_objProps, new UnicodePrinterSetting(0));
	}

	[Fact]
	public void EscapeSequencesBecomeEscPosCommandsAndAreSetBackAtTheEnd()
	{
		// Traced: bold gives ESC E 1 and ESC E 0, the size sequence GS ! 0x11, underline ESC - 2,
		// the line feed ESC d 2, the unit feed ESC J 1, and the two cuts GS V A 0 and GS V 1. At
		// the end the underline and size still set are reset; bold, already off, is not.
		byte[] abyData = Analyze(new UnicodeAnalyzeESCSequence(),
			"A\u001B|bCB\u001B|!bC\u001B|4CC\u001B|2uCD\n\u001B|2lF\u001B|uF\u001B|fP\u001B|50P");
		Assert.Equal(B("A\u001BE\u0001B\u001BE\u0000\u001D!\u0011C\u001B-\u0002D\n\u001Bd\u0002\u001BJ\u0001"
			+ "\u001DVA\u0000\u001DV\u0001\u001B-\u0000\u001D!\u0000"), abyData);
	}

	[Fact]
	public void ThermalAlignmentGoesToTheStartOfItsLine()
	{
		// The thermal analyzer moves ESC a 2 back to just after the newline, before "xy", and
		// resets it with ESC a 0 at the end.
		Assert.Equal(B("ab\n\u001Ba\u0002xy\u001Ba\u0000"), Analyze(new UnicodeAnalyzeESCSequence_thermal(), "ab\nxy\u001B|rA"));
		// Without thermal handling the alignment stays where it stands.
		Assert.Equal(B("ab\nxy\u001Ba\u0001\u001Ba\u0000"), Analyze(new UnicodeAnalyzeESCSequence(), "ab\nxy\u001B|cA"));
	}

	[Fact]
	public void UnicodeTextSwitchesCodeTablesOnlyWhenNeeded()
	{
		UnicodeByteArray objBuffer = new UnicodeByteArray();
		objBuffer.SetCodePage(997);
		objBuffer.Append_Unicode("a\u00E9\u20AC\u00C7\u2500");
		// é is in PC437 (table 0), € first in WPC1252 (table 16), which has Ç too; ─ only PC437.
		Assert.Equal(B("a\u001Bt\u0000\u0082\u001Bt\u0010\u0080\u00C7\u001Bt\u0000\u00C4"), objBuffer.GetBytes());
		// Reports 437, the table selected last, for the box-drawing character.
		Assert.Equal(437, objBuffer.GetTableInfo());
		// A fixed character set encodes in that set; what it lacks prints as '?'.
		objBuffer = new UnicodeByteArray();
		objBuffer.SetCodePage(437);
		objBuffer.Append_Unicode("\u00E9\u20AC");
		Assert.Equal(B("\u0082?"), objBuffer.GetBytes());
		// EnabledModule is true for a file that does not exist and false for this one, whose line
		// it rejects.
		Assert.True(UnicodeByteArray.EnabledModule(Path.Combine(m_strDir, "none_ank.txt"), null, null));
		File.WriteAllText(Path.Combine(m_strDir, "bad_ank.txt"), "0 437\n");
		Assert.False(UnicodeByteArray.EnabledModule(Path.Combine(m_strDir, "bad_ank.txt"), null, null));
	}

	[Fact]
	public void ExtensionFontsGiveLineCharsAndCharacterSets()
	{
		ExtentionFontHelper objHelper = new ExtentionFontHelper();
		objHelper.InitInstance("2", "24,24", "12,16", "21,21", "30,32", "1252,1254", "1,1", "0,0", new int[] { 437, 997 });
		Assert.True(objHelper.IsFlexibleFontAvailableReplaced(0));
		// On a 512-dot line, 512/16 = 32 characters, and 512/12 = 42.67, cut to 42.
		Assert.Equal(new int[] { 32, 42 }, objHelper.GetLineCharsList(0, 512));
		// The given sets 437 and 997, followed by the fonts' 1252 and 1254.
		Assert.Equal(new int[] { 437, 997, 1252, 1254 }, objHelper.GetPrintableCharacterSet());
		Assert.Equal(1254, objHelper.GetPrintableCharacterSet(0, 1));
		ExtentionFontDeviceCapabilityStruct objCap = (ExtentionFontDeviceCapabilityStruct)objHelper.UpdateCapabilityStruct(m_objCap);
		Assert.Equal(16, objCap.GetFontInfo(1, 0).GetWidth());
		Assert.Equal(1252, objCap.GetFlexibleFontCodePage(0, 0));
		// Settings that cannot be read leave no extension font.
		objHelper.InitInstance("2", "24", "", "", "", "", "", "", new int[] { 437 });
		Assert.False(objHelper.IsFlexibleFontAvailableReplaced(0));
	}

	[Fact]
	public void MapModesConvertToDotsOfTheResolution()
	{
		// Per inch, mode 4 counts 2540 units, mode 2 1440 (720 gives 90 dots) and mode 3 1000 (250
		// gives 45, and 180 dots give 1000 back). Mode 1 is already dots.
		Assert.Equal(180, UnitConversion.ConvertMapToDot(2540, 4, 180));
		Assert.Equal(90, UnitConversion.ConvertMapToDot(720, 2, 180));
		Assert.Equal(45, UnitConversion.ConvertMapToDot(250, 3, 180));
		Assert.Equal(1000, UnitConversion.ConvertDotToMap(180, 3, 180));
		Assert.Equal(77, UnitConversion.ConvertMapToDot(77, 1, 180));
	}

	[Fact]
	public void BarcodesChooseTheirModuleAndCheckTheirData()
	{
		BarCodeCommandCreator_GS1 objCreator = new BarCodeCommandCreator_GS1(new BarCodeNameStruct());
		objCreator.SetMaxWidth(512);
		objCreator.SetMaxHeight(255);
		objCreator.SetHeight(50);
		objCreator.SetWidth(300);
		objCreator.SetAlignment(-2);
		objCreator.SetText(-13);
		// EAN-13 is 95 modules wide, so on 300 dots the module is 3 (GS w 3) and the width 285. GS
		// h 0x32 is the height 50, GS k C with 13 carries the digits, and ESC a 1 is set back with
		// ESC a 0.
		BarCodeCommandStruct objStruct = objCreator.CreateBarCodeCommand(104, B("4901234567894"), false);
		Assert.Equal(B("\u001Ba\u0001\u001DH\u0002\u001Df\u0000\u001Dh\u0032\u001Dw\u0003\u001DkC\u000D4901234567894\u001Ba\u0000"), objStruct.GetCommand());
		Assert.Equal(285, objStruct.GetWidth());
		Assert.Equal(24, objStruct.GetBelowLine());
		// Too few digits, an unsupported symbology number, and data too wide for 100 dots each
		// throw PrintBarCodeException.
		Assert.Equal(1004, Assert.Throws<PrintBarCodeException>(() => objCreator.CreateBarCodeCommand(104, B("12345"), false)).GetErrorCode());
		Assert.Equal(1003, Assert.Throws<PrintBarCodeException>(() => objCreator.CreateBarCodeCommand(121, B("1"), false)).GetErrorCode());
		objCreator.SetWidth(100);
		Assert.Throws<PrintBarCodeException>(() => objCreator.CreateBarCodeCommand(108, B("ABCDEFGHIJKLMNOPQRST"), false));
		// QR Code model 2: the module is the largest that fits the width.
		objCreator.SetMaxHeight(int.MaxValue);
		objCreator.SetText(-11);
		objCreator.SetAlignment(-1);
		objCreator.SetWidth(200);
		// A version-1 QR symbol is 21 modules wide: 21 × 9 = 189 fits in 200 dots and 21 × 10 =
		// 210 does not. That gives module size 9 in function 1C and a height of 189. The store
		// length 8 is 3 function bytes plus the 5 of HELLO.
		objStruct = objCreator.CreateBarCodeCommand(505, B("HELLO"), true);
		Assert.Equal(189, objStruct.GetHeight());
		Assert.Equal(B("\u001D(k\u0004\u00001A2\u0000\u001D(k\u0003\u00001C\u0009\u001D(k\u0003\u00001E1\u001D(k\u0008\u00001P0HELLO\u001D(k\u0003\u00001Q0"), objStruct.GetCommand());
	}

	string WriteImage()
	{
		// 20 × 2 pixels with the left 10 columns black, so each raster row is FF C0 00: ten set
		// bits in three bytes.
		string strFile = Path.Combine(m_strDir, "logo.bmp");
		using (Bitmap objBitmap = new Bitmap(20, 2))
		{
			using (Graphics g = Graphics.FromImage(objBitmap))
			{
				g.Clear(Color.White);
				g.FillRectangle(Brushes.Black, 0, 0, 10, 2);
			}
			objBitmap.Save(strFile);
		}
		return strFile;
	}

	[Fact]
	public void BitmapsBecomeRasterImagesAndRefuseWhatDoesNotFit()
	{
		string strFile = WriteImage();
		PrintBitmap objPrint = new PrintBitmap();
		ImageCommandStruct objCommand = new ImageCommandStruct();
		objCommand.SetCommandType(ImageConst.IMG_CMD_RST);
		ImageDataStruct objData = new ImageDataStruct(512);
		byte[] abyImage = objPrint.GetImageCommand(strFile, -11, -3, 1, objData, objCommand);
		// ESC $ 0xEC 0x01 moves to dot 492 = 512 − 20, so the image ends at the right edge. GS v 0
		// then gives 3 bytes per row and 2 rows.
		Assert.Equal(B("\u001B$\u00EC\u0001\u001Dv0\u0000\u0003\u0000\u0002\u0000\u00FF\u00C0\u0000\u00FF\u00C0\u0000"), abyImage);
		// A width of 600, wider than the 512-dot line, and a missing file each throw
		// PrinterImageException, with different codes.
		Assert.Equal(114, Assert.Throws<PrinterImageException>(() => objPrint.GetImageCommand(strFile, 600, -1, 1, new ImageDataStruct(512), objCommand)).GetErrorCode());
		Assert.Equal(109, Assert.Throws<PrinterImageException>(() => objPrint.GetImageCommand(strFile + "x", -11, -1, 1, new ImageDataStruct(512), objCommand)).GetErrorCode());
	}

	[Fact]
	public void SetBitmapDownloadsTheImageAndPrintsItByKeyCode()
	{
		SetBitmap objSet = new SetBitmapEx2();
		ImageCommandStruct objCommand = new ImageCommandStruct();
		objCommand.SetCommandType(ImageConst.IMG_CMD_NV_DL_GRAPH_RST);
		objCommand.SetKeyCode(1);
		byte[] abyStore = objSet.CheckImage(3, WriteImage(), -11, -1, new ImageDataStruct(512), objCommand);
		// The length 0x11 = 17 counts what follows it: 3 function bytes, 2 key bytes, 1 byte,
		// width 24 (the 20 pixels in three bytes), height 2, 1 colour byte and 6 data bytes.
		Assert.Equal(B("\u001D8L\u0011\u0000\u0000\u00000C0 !\u0001\u0018\u0000\u0002\u00001\u00FF\u00C0\u0000\u00FF\u00C0\u0000"), abyStore);
		objCommand.SetKeyCode(96);
		// Slot 3 now takes key code 96. Deleting it gives -1, and slot 21 is refused.
		objSet.SetSetBitmap(3, objCommand);
		Assert.Equal(B("\u001D(L\u0006\u00000E!!\u0001\u0001"), objSet.GetPrintingCommand(3, 1));
		Assert.Equal(96, objSet.GetKeyCode(3));
		objSet.DeleteBitmap(3);
		Assert.Equal(-1, objSet.GetKeyCode(3));
		Assert.Throws<IllegalParameterException>(() => objSet.GetPrintingCommand(21, 1));
	}

	[Fact]
	public void NVImagesAreKeptAndRegisteredAgainWhenThePrinterLostThem()
	{
		// A unique name, so the registry file under the service's temporary path belongs to this
		// run alone; the last line deletes it.
		string strName = "nv" + Guid.NewGuid().ToString("N");
		NVImageControl objControl = NVImage.GetInstance(strName, 1);
		NVImageStruct objImage = new NVImageStruct();
		objImage.SetFileName("a.bmp");
		objImage.SetCheckSum(7);
		objImage.SetKeyCode(objControl.GetNextKeyCode());
		Assert.Equal(-1, objControl.CheckRegistoryFile(objImage));
		objControl.RegistoryFile(objImage);
		objControl.SetRegistorCommand(B("DEF1"));
		NVImageStruct objSame = (NVImageStruct)objImage.Clone();
		objSame.SetKeyCode(5);
		// A copy that differs only in key code is still found, under key code 1, the one it was
		// registered with.
		Assert.Equal(1, objControl.CheckRegistoryFile(objSame));
		Assert.Equal(2, objControl.GetNextKeyCode());
		// The printer reports no key codes: the image is registered again.
		Assert.Equal(B("DEF1"), new CheckNVImage().GetNVImageSetting(strName, new byte[0], 1));
		Assert.Equal(new byte[0], new CheckNVImage().GetNVImageSetting(strName, B(" !"), 1));
		Assert.Equal(B("\u001D(L\u0004\u00000B !"), objControl.GetDeleteNVImageCommand(1));
		// After DeleteKeyCode(-1) the copy is no longer found.
		objControl.DeleteKeyCode(-1);
		Assert.Equal(-1, objControl.CheckRegistoryFile(objSame));
		File.Delete(Path.Combine(com.privato.uposcommon.util.XML.XMLParser.GetServiceTemporaryPath("NVImage"), strName + ".txt"));
	}
}
