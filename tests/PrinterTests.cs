using System;
using System.IO;
using System.Linq;
using Microsoft.PointOfService;
using Microsoft.Win32;
using com.privato.upos.STEP4.pntr;
using Xunit;

/// <summary>The ST-EP4 printer as PosHost joins it: its entry in the configuration XML (the registry names it),
/// the service object whose [ServiceObject] matches, the commands; the device stand-in is the printer.</summary>
[Collection("Device")]
public class PrinterTests : IDisposable
{
	const string POS_KEY = @"SOFTWARE\Wow6432Node\POSfor.NET";
	readonly DeviceFixture m_objDevice = new DeviceFixture();
	readonly object m_objOldConfig, m_objOldFolder;
	PosCommon m_objPrinter;

	public PrinterTests()
	{
		string strBin = Path.GetDirectoryName(new Uri(typeof(STEP4Service).Assembly.CodeBase).LocalPath);
		string strConfig = Path.Combine(m_objDevice.Dir, "config.xml");
		File.WriteAllText(strConfig, "<PointOfServiceConfig>" + Entry("Printer", "ST-EP4", strBin) + Entry("Unknown", "ST-EP9", strBin) + "</PointOfServiceConfig>");
		if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(m_objDevice.Dir, "registry"));
		}
		m_objOldConfig = SetRegistry(POS_KEY, "Configuration", strConfig);
		m_objOldFolder = SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", strBin);
	}

	public void Dispose()
	{
		try { if (m_objPrinter != null) m_objPrinter.Close(); } catch (PosControlException) { }
		SetRegistry(POS_KEY, "Configuration", m_objOldConfig);
		SetRegistry(POS_KEY + @"\ControlAssemblies", "Thermal1SOs", m_objOldFolder);
		m_objDevice.Dispose();
	}

	static string Entry(string strName, string strDevice, string strBin)
	{
		// Both entries share the service-object name ST-EP4 and differ in logical and physical
		// printer name, so Unknown reaches the same service with a model the device-information
		// file does not describe.
		return "<ServiceObject Type=\"PosPrinter\" Name=\"ST-EP4\"><Device><LogicalName Name=\"" + strName + "\" />"
			+ "<Property Name=\"PhysicalPrinterName\" Value=\"" + strDevice + "\" /><Property Name=\"PortName\" Value=\"ESDPRT001\" />"
			+ "<Property Name=\"PortType\" Value=\"0\" /><Property Name=\"ConfigurationFile\" Value=\"" + strBin + "/STEP4Printer.xml\" />"
			+ "</Device></ServiceObject>";
	}

	static object SetRegistry(string strKey, string strName, object objValue)
	{
		using (RegistryKey objKey = Registry.LocalMachine.CreateSubKey(strKey))
		{
			object objOld = objKey.GetValue(strName);
			// A null value deletes the name, which lets Dispose restore a value that was absent;
			// passing false makes a missing name no error.
			if (objValue == null) objKey.DeleteValue(strName, false); else objKey.SetValue(strName, objValue);
			return objOld;
		}
	}

	/// <summary>Creates the printer of a logical name and runs commands on it.</summary>
	PosPrinter Printer(string strName, params string[] astrCommands)
	{
		m_objPrinter = PosHost.Program.Create(strName);
		Run(astrCommands);
		return (PosPrinter)m_objPrinter;
	}

	/// <summary>
	/// Results in command order; the first command that throws stops the rest.
	/// </summary>
	object[] Run(params string[] astrCommands) { return astrCommands.Select(c => PosHost.Program.Run(m_objPrinter, c)).ToArray(); }

	PosControlException Fails(string strCommand) { return Assert.Throws<PosControlException>(() => Run(strCommand)); }

	[Fact]
	public void OpenReadsTheReceiptPropertiesOfTheDeviceInformation()
	{
		PosPrinter objPrinter = Printer("Printer", "open");
		Assert.IsType<STEP4Service>(objPrinter);
		Assert.True(objPrinter.CapRecPresent && objPrinter.CapRecBold && objPrinter.CapRecPaperCut && objPrinter.CapRecPageMode);
		Assert.False(objPrinter.CapJrnPresent || objPrinter.CapSlpPresent);
		Assert.Equal(new[] { 42, 56 }, objPrinter.RecLineCharsList);
		// The extension-font module makes the printer a Unicode one.
		Assert.Equal(CharacterSetCapability.Unicode, objPrinter.CapCharacterSet);
		Assert.Contains(997, objPrinter.CharacterSetList);
		// RecLineChars, CharacterSet, ... are the device's: they wait for a claim.
		Assert.Equal(ErrorCode.NotClaimed, Assert.Throws<PosControlException>(() => objPrinter.RecLineChars).ErrorCode);
		// A timeout of -2 is refused with 1004.
		Assert.Equal(1004, Assert.Throws<PosControlException>(() => objPrinter.Claim(-2)).ErrorCodeExtended);
		// Closing and reopening brings the control back to Idle.
		Run("close", "open");
		Assert.Equal(ControlState.Idle, objPrinter.State);
	}

	[Fact]
	public void OpenOfADeviceTheFileDoesNotDescribeFailsAndLeavesItClosed()
	{
		Printer("Unknown");
		Assert.Equal(ErrorCode.NoService, Fails("open").ErrorCode);
		Assert.Equal(ControlState.Closed, m_objPrinter.State);
		// The failed open leaves it closed, so claim reports Closed.
		Assert.Equal(ErrorCode.Closed, Fails("claim").ErrorCode);
	}

	[Fact]
	public void ClaimInitializesTheDeviceAndEndsAtTheUniqueDeviceCheck()
	{
		Printer("Printer", "open");
		// Claimed twice: the second failure matches the first, so the first left nothing claimed
		// behind.
		for (int i = 0; i < 2; i++)
		{
			PosControlException e = Fails("claim");
			Assert.Equal(ErrorCode.Illegal, e.ErrorCode);
			Assert.Equal(1001, e.ErrorCodeExtended);
			Assert.False(m_objPrinter.Claimed);
		}
		// Reset, status, then the challenge that the device stand-in does not answer.
		string strSent = BitConverter.ToString(m_objDevice.Recorded("ESDPRT001"));
		Assert.StartsWith("1B-40", strSent);
		Assert.Contains("10-04-01", strSent);
		// The last two bytes, six hex characters, are cut off first, so the challenge must come
		// just before them.
		Assert.EndsWith("1D-28-48-03-00-31", strSent.Substring(0, strSent.Length - 6));
	}

	[Fact]
	public void ClaimWithThePowerOffFailsNoHardwareAndLeavesThePortFree()
	{
		Printer("Printer", "open");
		m_objDevice.State("off");
		Assert.Equal(ErrorCode.NoHardware, Fails("claim").ErrorCode);
		Assert.False(m_objPrinter.Claimed);
		m_objDevice.State("online");
		// With power back, claim reaches the unique-device check again, so the failed claim left
		// the port usable.
		Assert.Equal(1001, Fails("claim").ErrorCodeExtended);
	}
}
