using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using com.privato.pos.SetupPOS;

namespace Tests
{
    /// <summary>
    /// SetupPOS (006) through its own classes, on a copy of example/SetupPOS/config.xml that the
    /// Mono registry names as POS for .NET's configuration.
    /// </summary>
    public class SetupPOSTests
    {
        private const string KEY = @"SOFTWARE\Wow6432Node\POSfor.NET";
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "SetupPOSTests");
        private static readonly string Config = Path.Combine(Dir, "config.xml");

        static SetupPOSTests()
        {
            Directory.CreateDirectory(Dir);
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "registry"));
        }

        private static string Example
        {
            get
            {
                DirectoryInfo d = new FileInfo(new Uri(typeof(SetupPOSTests).Assembly.CodeBase).LocalPath).Directory;
                while (!Directory.Exists(Path.Combine(d.FullName, "example")))
                    d = d.Parent;
                return Path.Combine(d.FullName, "example", "SetupPOS", "config.xml");
            }
        }

        /// <summary>The configuration as Main finds it: registered, then read into entries.</summary>
        private static EntryManager Start()
        {
            File.Copy(Example, Config, true);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(KEY))
                k.SetValue("Configuration", Config);
            EntryManager m = EntryManager.Instance;
            m.Restore();
            return m;
        }

        [Fact]
        public void Start_ReadsTheRegisteredConfigurationIntoEntries()
        {
            EntryManager m = Start();
            Assert.True(EntryManager.ValidInstallation);
            Assert.True(EntryManager.AccessPermission);
            Assert.Equal(new[] { "Printer", "CashDrawer", "Journal" }, Array.ConvertAll(m.GetEntries(), e => e["LogicalName.Name"]));
            Entry p = m.GetEntry("Printer");
            Assert.Equal("PosPrinter", p["ServiceObject.Type"]);
            Assert.Equal("ST-EP4", p["ServiceObject.Name"]);
            Assert.Equal("Printer", p["Device.HardwarePath"]);
            Assert.Equal("COM1", p["PortName"]);
            Assert.True(p.IsManaged && p.IsSupportedDevice);
        }

        [Fact]
        public void Start_WithoutThePOSForNETKey_IsNotInstalled()
        {
            Registry.LocalMachine.DeleteSubKeyTree(KEY, false);
            Assert.Null(EntryManager.Filename);
            Assert.False(EntryManager.ValidInstallation);
        }
    }
}
