/*
 * Tests the XML device-information parser and the statistics kept by CommonServiceHelper.
 * TestHelper sets up a POSPrinter entry the way a service would; the statistics test then follows
 * the helper's order of calls: capability, data struct, instance, counting and print data,
 * retrieve, update, reset, save, delete, and reading the saved counts back in a second helper.
 * Each CoreTests instance works in its own temporary folder, removed in Dispose, while the
 * statistics save file is removed in a finally block.
 */
using System;
using System.IO;
using System.Xml;
using Microsoft.PointOfService;
using com.privato.upos;
using com.privato.upos.stat;
using com.privato.uposcommon.util.XML;
using Xunit;

/// <summary>The helper as a service sets it up.</summary>
public class TestHelper : CommonServiceHelper
{
	public TestHelper(Microsoft.PointOfService.BasicServiceObjects.CommonProperties p) : base(p)
	{
		CreateUPOSEntry(new TestEntry("deviceCategory", "PosPrinter", "jposVersion", "1.14"));
	}
}

public class CoreTests : IDisposable
{
	/// <summary>
	/// A GUID in the folder name keeps instances of the class apart.
	/// </summary>
	readonly string m_strDir = Path.Combine(Path.GetTempPath(), "core" + Guid.NewGuid().ToString("N"));

	public CoreTests() { Directory.CreateDirectory(m_strDir); }
	public void Dispose() { Directory.Delete(m_strDir, true); }

	string Write(string strName, string strText)
	{
		string strPath = Path.Combine(m_strDir, strName);
		File.WriteAllText(strPath, strText);
		return strPath;
	}

	[Fact]
	public void XMLParserReadsTheDeviceInformationFile()
	{
		// ExecuteParser is static; the XMLParser instances made afterwards read what it loaded.
		// Text is trimmed, " a.B " to "a.B", and an empty element reads as "".
		XMLParser.ExecuteParser(Write("dev.xml", "<DeviceInformation><Device Name='TST-1'><Common><Statistics> a.B </Statistics>"
			+ "<StatisticsAssem/></Common></Device><Device Name='TST-2'><Common/></Device></DeviceInformation>"));
		XMLParser objParser = new XMLParser();
		objParser.LoadDeviceTree("TST-1");
		Assert.Equal("a.B", objParser.GetValue("Common", "Statistics"));
		Assert.Equal("", objParser.GetValue("Common", "StatisticsAssem"));
		BaseXMLDeviceInfo objInfo = new XMLParser().GetDeviceInfo("TST-2");
		Assert.Equal("TST-2", objInfo.GetDeviceName());
		// TST-2 has no Statistics element under Common, so reading it throws; a missing section,
		// device or file throws too.
		Assert.Throws<XMLParserException>(() => objInfo.GetValue("Common", "Statistics"));
		Assert.Throws<XMLParserException>(() => objParser.GetValue("PrinterIO", "ResponseAnalyzer"));
		Assert.Throws<XMLParserException>(() => objParser.GetDeviceInfo("TST-3"));
		Assert.Throws<XMLParserException>(() => XMLParser.ExecuteParser(Path.Combine(m_strDir, "none.xml")));
	}

	static XmlDocument Xml(string strXml)
	{
		XmlDocument objDoc = new XmlDocument();
		objDoc.LoadXml(strXml);
		return objDoc;
	}

	static string Value(string strXml, string strName)
	{
		// Picks the Value of the UPOSStat child whose Name equals strName; the name must not
		// contain a quote.
		return Xml(strXml).SelectSingleNode("/UPOSStat/*[Name='" + strName + "']/Value").InnerText;
	}

	[Fact]
	public void StatisticsAreCountedRetrievedUpdatedResetAndKept()
	{
		// A unique device name gives a fresh save file, so counts of earlier runs cannot leak in.
		string strDevice = "TST-" + Guid.NewGuid().ToString("N");
		StatisticsDataStruct objDevice = new StatisticsDataStruct();
		objDevice.SetPhysicalName(strDevice);
		objDevice.SetSerialNumber("S1");
		string strSaveFile = StatisticsFactory.GetSaveFileName("POSPrinter", objDevice);
		try
		{
			TestHelper objHelper = new TestHelper(new Microsoft.PointOfService.BasicServiceObjects.CommonProperties());
			objHelper.SetCapability(true, true);
			objHelper.CreateDataStruct("com.privato.upos.stat.CommonStatistics", "", "S1", "1.0", 0, strDevice);
			objHelper.CreateStatisticsInstance(null);
			// As the values retrieved below show, 2008 adds 2 to PaperCutCount and 1012 adds 1 to
			// CommunicationErrorCount; 9999 adds to none of those read.
			objHelper.CountData(2008, 2);
			objHelper.CountData(1012, 1);
			objHelper.CountData(9999, 1);
			StatisticsPrintStruct objPrint = new StatisticsPrintStruct(0);
			objPrint.SetLinePrintedCount(3);
			// A 48 x 300 dot bar code in 12 x 24 characters at 30 dot lines covers 2 lines of 25.
			objPrint.SetCharPrintedCount(48, 300, 24, 12, 30);
			// A 100 x 20 image printed 200 wide is 40 high: 2 lines of 17.
			objPrint.SetCharPrintedCount(200, 100, 20, 24, 12, 30);
			objHelper.SetPrintData(objPrint);

			string strXml = objHelper.RetrieveStatistics("PaperCutCount,ReceiptLinePrintedCount,ReceiptCharacterPrintedCount,CommunicationErrorCount,Nothing");
			Assert.Equal("2", Value(strXml, "PaperCutCount"));
			Assert.Equal("3", Value(strXml, "ReceiptLinePrintedCount"));
			// 84 is 2 lines of 25 plus 2 lines of 17 from the two SetCharPrintedCount calls: 50 +
			// 34.
			Assert.Equal("84", Value(strXml, "ReceiptCharacterPrintedCount"));
			Assert.Equal("1", Value(strXml, "CommunicationErrorCount"));
			// A name with no statistic is still listed, with an empty value.
			Assert.Equal("", Value(strXml, "Nothing"));
			Assert.Equal("S1", Xml(strXml).SelectSingleNode("/UPOSStat/Equipment/SerialNumber").InnerText);
			// The prefix U_ selects 22 Parameter entries.
			Assert.Equal(22, Xml(objHelper.RetrieveStatistics("U_")).SelectNodes("/UPOSStat/Parameter").Count);

			objHelper.UpdateStatistics("PaperCutCount=10,StampFiredCount=4");
			Assert.Equal("10", Value(objHelper.RetrieveStatistics("PaperCutCount"), "PaperCutCount"));
			// An unknown name and a non-numeric value are both refused with Illegal.
			Assert.Equal(ErrorCode.Illegal, Assert.Throws<PosControlException>(() => objHelper.UpdateStatistics("Nothing=1")).ErrorCode);
			Assert.Equal(ErrorCode.Illegal, Assert.Throws<PosControlException>(() => objHelper.UpdateStatistics("PaperCutCount=x")).ErrorCode);
			objHelper.ResetStatistics("StampFiredCount");
			// An empty list retrieves all statistics.
			Assert.Equal("0", Value(objHelper.RetrieveStatistics(""), "StampFiredCount"));

			// The counts outlast the service: a new one reads them from the save file.
			objHelper.SaveStatisticsData(true);
			objHelper.DeleteStatisticsInstance();
			TestHelper objNext = new TestHelper(new Microsoft.PointOfService.BasicServiceObjects.CommonProperties());
			// The second flag is false here, and ResetStatistics then fails with extended code
			// 1003.
			objNext.SetCapability(true, false);
			objNext.CreateDataStruct("com.privato.upos.stat.CommonStatistics", "", "S1", "1.0", 0, strDevice);
			objNext.CreateStatisticsInstance(null);
			Assert.Equal("10", Value(objNext.RetrieveStatistics("PaperCutCount"), "PaperCutCount"));
			Assert.Equal(1003, Assert.Throws<PosControlException>(() => objNext.ResetStatistics("")).ErrorCodeExtended);
			objNext.DeleteStatisticsInstance();
		}
		finally
		{
			// The save file's name comes from the category, device name and serial, so it is
			// deleted even when an assertion fails.
			File.Delete(strSaveFile);
		}
	}
}
