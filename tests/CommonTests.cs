/*
 * Checks the shared utilities: typed reads of UPOSEntry properties and their error codes,
 * ByteArray editing and code pages, CommonConvert's byte mapping and stream reads, the FTP request
 * creator, and CommonStruct equality over array getters. Each test builds its inputs inline and
 * compares exact results.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using Xunit;

public class CommonTests
{
	[Fact]
	public void UPOSEntryReadsAndConvertsTheEntryProperties()
	{
		// TestEntry takes name, value pairs; ToEntry turns them into the UPOSEntry read below.
		UPOSEntry e = new TestEntry("PortName", "COM1", "PortType", "2", "Tracing", "TRUE", "Off", "0", "On", "2", "Bad", "yes",
			"deviceCategory", "PosPrinter", "Msr", "Msr").ToEntry();
		Assert.Equal("COM1", e.GetStringValue("PortName"));
		Assert.Equal(2, e.GetIntValue("PortType"));
		Assert.True(e.GetBooleanValue("Tracing"));
		// "TRUE" and "2" read as true and "0" as false; "yes" is rejected with error code 1.
		Assert.False(e.GetBooleanValue("Off"));
		Assert.True(e.GetBooleanValue("On"));
		Assert.Equal(1, Assert.Throws<UPOSEntryException>(() => e.GetBooleanValue("Bad")).GetErrorCode());
		// Non-numeric text read as an int is error 1, as is a name that is not there.
		Assert.Equal(1, Assert.Throws<UPOSEntryException>(() => e.GetIntValue("PortName")).GetErrorCode());
		Assert.Equal(1, Assert.Throws<UPOSEntryException>(() => e.GetStringValue("Missing")).GetErrorCode());
		// Only deviceCategory is normalized.
		Assert.Equal("POSPrinter", e.GetValue("deviceCategory"));
		Assert.Equal("Msr", e.GetValue("Msr"));
		// An empty name throws IllegalParameterException, not UPOSEntryException.
		Assert.Throws<IllegalParameterException>(() => e.GetStringValue(""));
		// An entry with no properties at all reports error 4 instead.
		Assert.Equal(4, Assert.Throws<UPOSEntryException>(() => new UPOSEntry().GetStringValue("PortName")).GetErrorCode());
	}

	[Fact]
	public void ByteArrayBuildsCommandsInItsCodePage()
	{
		ByteArray ba = new ByteArray(new byte[] { 1, 2 });
		ba.Append(300);
		ba.Append(0x1B);
		ba.Insert(1, (byte) 9);
		ba.SetAt(0, 7);
		// Append(300) adds no byte: the result is {1, 2} plus 0x1B, with 9 inserted at index 1 and
		// byte 0 set to 7.
		Assert.Equal(new byte[] { 7, 9, 2, 0x1B }, ba.GetBytes());
		ba.SetCodePage(ByteArray.CODE_BLANK255);
		ba.Append("A\u20AC");
		// Under CODE_BLANK255, "A" becomes 0x41 at index 4 and the euro sign U+20AC its low byte
		// 0xAC at index 5.
		Assert.Equal(new byte[] { 0x41, 0xAC }, new[] { ba.ByteAt(4), ba.ByteAt(5) });
		ByteArray objWin = new ByteArray();
		objWin.SetCodePage(ByteArray.GetCodePageIndex(1252));
		objWin.Append("\u20AC");
		// Code page 1252 maps the euro sign to 0x80; a code page with no index gives -1.
		Assert.Equal(new byte[] { 0x80 }, objWin.GetBytes());
		Assert.Equal(-1, ByteArray.GetCodePageIndex(123));
	}

	[Fact]
	public void CommonConvertMapsCharsToLowBytes()
	{
		byte[] aby = CommonConvert.ToByteArray("A\u00E9\u0141");
		// Each char keeps only its low byte: U+0141 becomes 0x41, so the round trip reads back
		// "A".
		Assert.Equal(new byte[] { 0x41, 0xE9, 0x41 }, aby);
		Assert.Equal("A\u00E9A", CommonConvert.ToString(aby));
		ArrayList v = new ArrayList { "a", "b", "a" };
		Assert.True(CommonConvert.VectorRemoveElement(v, "a"));
		// Only the first "a" is removed.
		Assert.Equal(new object[] { "b", "a" }, v.ToArray());
		byte[] abyTarget = new byte[4];
		Stream s = new MemoryStream(new byte[] { 5, 6 });
		// Reads at most 3 bytes into offset 1; the stream holds 2, so it returns 2 and the other
		// bytes stay zero.
		Assert.Equal(2, CommonConvert.ReadInput(s, ref abyTarget, 1, 3));
		Assert.Equal(new byte[] { 0, 5, 6, 0 }, abyTarget);
		// At the end of the stream it returns -1.
		Assert.Equal(-1, CommonConvert.ReadInput(s, ref abyTarget, 0, 1));
	}

	[Fact]
	public void FtpRequestCreatorCreatesTheRequestOfTheScheme()
	{
		WebRequest r = new FtpRequestCreator().Create(new Uri("ftp://localhost/log.txt"));
		Assert.IsType<FtpWebRequest>(r);
		Assert.Equal("ftp://localhost/log.txt", r.RequestUri.ToString());
	}

	public class Pair : CommonStruct
	{
		public object[] m_aobj;
		/// <summary>
		/// GetItems is the array getter that CommonStruct compares element by element.
		/// </summary>
		public object[] GetItems() { return m_aobj; }
	}

	[Fact]
	public void CommonStructComparesArrayGettersByElement()
	{
		Assert.Equal(new Pair { m_aobj = new object[] { 1, "x" } }, new Pair { m_aobj = new object[] { 1, "x" } });
		// Separate arrays with equal elements compare equal; arrays of different lengths do not.
		Assert.NotEqual(new Pair { m_aobj = new object[] { 1, "x" } }, new Pair { m_aobj = new object[] { 1 } });
	}
}
