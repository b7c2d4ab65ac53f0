/*
 * Drives the SetupPOS program's entry manager and main window against a fresh copy of the example
 * configuration, registered under the POS for .NET registry key. The static constructor prepares a
 * temp folder and environment variables, and starts one STA thread that runs queued actions; OnUI
 * sends each window test there and waits for it. Start recopies and re-registers the file and
 * rereads it, and Frame resets the shared main window to the device category view. Reflection
 * helpers reach private members, Find walks nested controls, and Answer replies to a modal dialog
 * from a timer on the same thread. Tests that touch no window run on the test runner's thread.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;
using com.privato.pos.SetupPOS;
using com.privato.pos.SetupPOS.dynamic;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.tree;
using setuppos.constants;

namespace Tests
{
    /// <summary>
    /// SetupPOS (006): the jobs of the main window through the program's own classes, on a copy of
    /// example/SetupPOS/config.xml (Printer, CashDrawer, Journal) that the Mono registry names as
    /// POS for .NET's configuration. Modal dialogs are answered by a timer, as a user would.
    /// </summary>
    [Collection("Device")]
    public class SetupPOSTests
    {
        /// <summary>
        /// Registry path under LocalMachine; Start writes its Configuration value, and the service
        /// tests use its ControlAssemblies subkey.
        /// </summary>
        private const string KEY = @"SOFTWARE\Wow6432Node\POSfor.NET";
        /// <summary>
        /// One folder shared by every test, so each test overwrites the files an earlier one left
        /// there.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "SetupPOSTests");
        private static readonly string Config = Path.Combine(Dir, "config.xml");
        /// <summary>
        /// Actions run one at a time, in the order added, on the single UI thread.
        /// </summary>
        private static readonly BlockingCollection<Action> UiQueue = new BlockingCollection<Action>();

        static SetupPOSTests()
        {
            Directory.CreateDirectory(Dir);
            // Only set when absent, so a registry folder already chosen by the environment is
            // kept.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "registry"));
            // Save writes the port table here; the Save test reads its tab-separated line back.
            Environment.SetEnvironmentVariable("SETUPPOS_PCSCONFIG", Path.Combine(Dir, "PCSConfig.txt"));
            // GetConsumingEnumerable blocks until the next action, so the loop never ends by
            // itself; IsBackground keeps it from holding the process open.
            Thread ui = new Thread(() => { foreach (Action a in UiQueue.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment, and it must be set before Start.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
        }

        /// <summary>Runs a test body on the one thread that owns the windows.</summary>
        private static void OnUI(Action body)
        {
            // Captured by the queued lambda, written on the UI thread and read only after done is
            // set.
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The catch keeps an exception from leaving the loop and ending the UI thread, and
                // done is set on both paths.
                UiQueue.Add(() => { try { body(); } catch (Exception e) { error = e; } done.Set(); });
                // A dialog nobody answers blocks the body; after 60000 ms the test fails, but the
                // UI thread stays blocked, so later queued actions wait behind it.
                if (!done.WaitOne(60000)) throw new TimeoutException("A dialog waits for an answer.");
            }
            // Rethrowing through ExceptionDispatchInfo keeps the original stack trace, so the
            // failure points at the assertion inside the body.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        private static string Example
        {
            get
            {
                // CodeBase is a file URI; LocalPath turns it into a path, and the search starts at
                // the test assembly's folder.
                DirectoryInfo d = new FileInfo(new Uri(typeof(SetupPOSTests).Assembly.CodeBase).LocalPath).Directory;
                // Walks up one parent at a time until a folder holds "example"; at the root Parent
                // is null and the next FullName throws.
                while (!Directory.Exists(Path.Combine(d.FullName, "example")))
                    d = d.Parent;
                return Path.Combine(d.FullName, "example", "SetupPOS", "config.xml");
            }
        }

        /// <summary>The configuration as Main finds it: registered, then read into entries.</summary>
        private static EntryManager Start()
        {
            // Overwriting returns each test to the unedited example, undoing saves of earlier
            // tests.
            File.Copy(Example, Config, true);
            // CreateSubKey also opens an existing key, and recreates it after the test that
            // deletes it.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(KEY))
                k.SetValue("Configuration", Config);
            // The instance is shared by all tests; Restore rereads the registered file, and the
            // tests then expect exactly the example's three entries.
            EntryManager m = EntryManager.Instance;
            m.Restore();
            return m;
        }

        /// <summary>The shown main window with the tree of the fresh entries, device category view.</summary>
        private static MainFrame Frame()
        {
            // The window is a singleton kept across tests; a null tree means its components were
            // never built, so they are created and shown only once.
            MainFrame f = MainFrame.Instance;
            if (f.UposEntryTree == null)
            {
                f.CreateComponents();
                f.Show();
            }
            // Clearing the last selection and tree path before the panel reset and redraw keeps a
            // selection from an earlier test from carrying over.
            f.LastSelectedEntry = null;
            f.UposEntryTree.CurrentTreePath = null;
            f.ResetEditPanel();
            // "DevCat" is the device category view, whose leaves the tests expect in file order:
            // Printer, CashDrawer, Journal.
            Call(f, "Show", "DevCat");
            f.EnableSave(false);
            return f;
        }

        private static object Call(object o, string name, params object[] args)
        {
            // Takes the first method with the name and argument count whose parameters accept
            // every argument, private ones included; a null argument matches any parameter, so
            // Call(f, "ModifyClicked", null, EventArgs.Empty) finds the two-parameter handler. No
            // match makes First throw.
            MethodInfo m = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).First(x => x.Name == name
                && x.GetParameters().Length == args.Length && x.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(b => b));
            // Invoke wraps the callee's exception in TargetInvocationException; rethrowing the
            // inner one lets tests see the real error. The return after Throw is never reached and
            // only satisfies the need for a value on every path.
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        /// <summary>
        /// Finds only non-public instance fields of the object's runtime type; an unknown name
        /// gives a null FieldInfo and so a NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T) o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static TreeView Tree(MainFrame f) { return Field<TreeView>(f, "m_objTree"); }

        /// <summary>
        /// Pre-order flattening: each node, then all its descendants, which is the top-to-bottom
        /// order of a fully expanded tree.
        /// </summary>
        private static TreeNode[] Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes))).ToArray();
        }

        /// <summary>
        /// Nodes without children; in the category view that drops the category nodes, so only
        /// logical names remain.
        /// </summary>
        private static string[] Leaves(MainFrame f)
        {
            return Nodes(Tree(f).Nodes).Where(n => n.Nodes.Count == 0).Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Only a leaf matches, so a category node with the same text is never chosen; setting
        /// SelectedNode raises the tree's selection events as a click would.
        /// </summary>
        private static void Select(MainFrame f, string ldn)
        {
            Tree(f).SelectedNode = Nodes(Tree(f).Nodes).First(n => n.Text == ldn && n.Nodes.Count == 0);
        }

        /// <summary>
        /// Depth-first: each child is checked before its own descendants, and a child of the wrong
        /// type yields null from the as cast and is skipped. Returns null when nothing matches.
        /// </summary>
        private static T Find<T>(Control c, Func<T, bool> match = null) where T : Control
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x as T }.Concat(new[] { Find(x, match) }))
                .FirstOrDefault(x => x != null && (match == null || match(x)));
        }

        /// <summary>
        /// PerformClick raises the button's Click event; a missing button makes this throw a
        /// NullReferenceException.
        /// </summary>
        private static void Click(Form d, string text) { Find<Button>(d, b => b.Text == text).PerformClick(); }

        /// <summary>Answers the next modal dialog once it is shown.</summary>
        private static void Answer(Action<Form> answer)
        {
            // A Windows Forms timer ticks on the thread that created it, through its message loop;
            // the modal dialog's own loop pumps it while the opening call blocks, so Answer must
            // run before that call.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                // The last visible form other than the main window is taken as the dialog; until
                // it shows, the tick returns and tries again 200 ms later.
                Form d = Application.OpenForms.Cast<Form>().LastOrDefault(x => x != MainFrame.Instance && x.Visible);
                if (d == null) return;
                // Stopping first means the answer runs once, even if it opens another form or
                // pumps messages.
                t.Stop();
                answer(d);
            };
            t.Start();
        }

        [Fact]
        public void Start_ReadsTheRegisteredConfigurationIntoEntries()
        {
            EntryManager m = Start();
            // Both flags hold once the key names an existing configuration file.
            Assert.True(EntryManager.ValidInstallation);
            Assert.True(EntryManager.AccessPermission);
            // Entries come back in the order their devices appear in the file.
            Assert.Equal(new[] { "Printer", "CashDrawer", "Journal" }, m.GetEntries().Select(e => e["LogicalName.Name"]));
            Entry p = m.GetEntry("Printer");
            Assert.Equal("PosPrinter", p["ServiceObject.Type"]);
            Assert.Equal("ST-EP4", p["ServiceObject.Name"]);
            Assert.Equal("Printer", p["Device.HardwarePath"]);
            Assert.Equal("COM1", p["PortName"]);
            Assert.True(p.IsManaged && p.IsSupportedDevice);
        }

        [Fact]
        public void Start_ReadsEveryDevice_OneWhoseNameClashes_AndOneClosedOnItsOwnTag()
        {
            EntryManager m = Start();
            // Four devices: A and B share the name Drawer, C has Enabled="no" and no LogicalName,
            // D is named Till.
            File.WriteAllText(Config, "<PointOfServiceConfig Version=\"1.0\"><ServiceObject Type=\"CashDrawer\" Name=\"Standard\">"
                + "<Device HardwarePath=\"A\"><LogicalName Name=\"Drawer\" /></Device><Device HardwarePath=\"B\"><LogicalName Name=\"Drawer\" /></Device>"
                + "<Device HardwarePath=\"C\" Enabled=\"no\" /><Device HardwarePath=\"D\"><LogicalName Name=\"Till\" /></Device></ServiceObject></PointOfServiceConfig>");
            m.Restore();
            // Both devices named Drawer are kept; C, which has no logical name, yields no entry.
            Assert.Equal(new[] { "A", "B", "D" }, m.GetEntries().Select(e => e["Device.HardwarePath"]));
            // D's Device element has no Enabled attribute, so the property is null rather than a
            // default.
            Assert.Null(m.GetEntry("Till")["Device.Enabled"]);
            // Saving keeps them all.
            m.Update();
            m.Restore();
            Assert.Equal(3, m.GetEntries().Length);
        }

        [Fact]
        public void Start_WithoutThePOSForNETKey_IsNotInstalled()
        {
            // The false argument makes a missing key no error; this test leaves the key deleted,
            // and Start recreates it for the others.
            Registry.LocalMachine.DeleteSubKeyTree(KEY, false);
            Assert.Null(EntryManager.Filename);
            Assert.False(EntryManager.ValidInstallation);
        }
        [Fact]
        public void Save_WritesTheEditedEntriesAndTheirPortSettings() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            // The entry is edited directly rather than through the panel; Save must still write
            // it.
            m.GetEntry("Printer")["PortName"] = "COM3";
            Call(f, "Save");
            string xml = File.ReadAllText(Config);
            Assert.Contains("<Property Name=\"PortName\" Value=\"COM3\" />", xml);
            // The interface name is read after saving and must appear both in the configuration
            // and as the first field of the port line.
            string port = m.GetEntry("Printer")["LogicalPortInterfaceName"];
            Assert.Contains("<Property Name=\"LogicalPortInterfaceName\" Value=\"" + port + "\" />", xml);
            Assert.Contains(port + "\t1\tCOM3", File.ReadAllText(Path.Combine(Dir, "PCSConfig.txt")));
        });

        [Fact]
        public void Restore_AfterConfirming_DropsTheUnsavedChanges() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            m.GetEntry("Printer")["PortName"] = "COM3";
            // Restore asks for confirmation first, so the answer is armed before the call; "Yes"
            // drops the edit.
            Answer(d => Click(d, "Yes"));
            Call(f, "Restore");
            Assert.Equal("COM1", m.GetEntry("Printer")["PortName"]);
            Assert.Equal(new[] { "Printer", "CashDrawer", "Journal" }, Leaves(f));
            // After restoring, some node is selected, and it belongs to this frame's tree.
            Assert.Same(Tree(f), Tree(f).SelectedNode.TreeView);
        });

        [Fact]
        public void Import_AddsWhatDoesNotClash_AndPeekReportsTheClashes()
        {
            EntryManager m = Start();
            string file = Path.Combine(Dir, "import.xml");
            File.WriteAllText(file, "<PointOfServiceConfig Version=\"1.0\">"
                + "<ServiceObject Type=\"PosPrinter\" Name=\"ST-EP4\"><Device HardwarePath=\"P2\"><LogicalName Name=\"Journal\" /></Device></ServiceObject>"
                + "<ServiceObject Type=\"Scale\" Name=\"OtherScale\"><Device HardwarePath=\"S\"><LogicalName Name=\"CashDrawer\" /></Device></ServiceObject>"
                + "<ServiceObject Type=\"Scale\" Name=\"OtherScale\"><Device HardwarePath=\"S2\"><LogicalName Name=\"Scale\" /></Device></ServiceObject>"
                + "<ServiceObject Type=\"CashDrawer\" Name=\"Standard\"><Device HardwarePath=\"X\"><LogicalName Name=\"CashDrawer\" /></Device></ServiceObject>"
                + "</PointOfServiceConfig>");
            // A supported device clashes with a name of any type, another maker's only within its type.
            Assert.Equal(2, m.Peek(file).Length);
            // Adding checks names within the type only, so the Journal printer goes in too.
            Assert.Single(m.Import(file));
            // The example's three plus Journal's printer, the Scale named CashDrawer and the Scale
            // named Scale make six; only the Standard CashDrawer, same type and name as an
            // existing entry, stays out.
            Assert.Equal(6, m.GetEntries().Length);
            Assert.Equal("Scale", m.GetEntry("Scale")["ServiceObject.Type"]);
        }

        [Fact]
        public void Export_WritesEveryEntryWithItsValuesEncoded()
        {
            EntryManager m = Start();
            // Quotes, an ampersand and a less-than sign must be escaped to stay valid XML.
            m.GetEntry("Journal")["EJDirectory"] = "a<b&\"c\"";
            string file = Path.Combine(Dir, "export.xml");
            m.Export(file);
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Assert.Equal(3, doc.SelectNodes("/PointOfServiceConfig/ServiceObject/Device").Count);
            // Reading the attribute back through XmlDocument returns the raw text, so escaping
            // loses nothing.
            Assert.Equal("a<b&\"c\"", ((XmlElement) doc.SelectSingleNode("//Property[@Name='EJDirectory']")).GetAttribute("Value"));
            // Every exported name already exists, so all three exported devices are reported as
            // clashes.
            Assert.Equal(3, m.Peek(file).Length);
        }

        [Fact]
        public void Modify_MakesThePanelEditable_AndEditsGoIntoTheEntry() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            Select(f, "Printer");
            // Sender null and empty arguments are enough for the handler, as the tests call it.
            Call(f, "ModifyClicked", null, EventArgs.Empty);
            Assert.False(Field<EditEntryPanel>(f, "m_objEditEntryPanel").ReadOnly);
            ((UIChoice) f.EditIDManager.GetObject("iface")).Select("Ethernet");
            ((UIString) f.EditIDManager.GetObject("portname")).Set("192.168.0.9");
            Entry p = m.GetEntry("Printer");
            // Choosing Ethernet changes the port type as well, and the typed address goes straight
            // into the entry.
            Assert.Equal(new[] { "Ethernet", "3", "192.168.0.9" }, new[] { p["PortInterfaceName"], p["PortType"], p["PortName"] });
            // The edit clears the frame's saved flag.
            Assert.False(Field<bool>(f, "m_bIsSaved"));
            Find<TabControl>(f).SelectedIndex = 1;
            // The main window is shared by every UI test, so the panel is reset before the next
            // test.
            f.ResetEditPanel();
        });

        [Fact]
        public void Modify_ATakenLogicalName_IsRefused_AndSaveWritesTheNameTheEntryHad() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            Entry drawer = m.GetEntry("CashDrawer");
            Select(f, "CashDrawer");
            Call(f, "ModifyClicked", null, EventArgs.Empty);
            // The box showing the entry's current name.
            TextBox ldn = Find<TextBox>(f, t => t.Text == "CashDrawer");
            // Each assignment raises TextChanged like a keystroke; only the last text, "Printer",
            // is a taken name.
            foreach (string typed in new[] { "P", "Printe", "Printer" })
                ldn.Text = typed;
            Assert.Equal("This logical device name is already used.", Find<StatusBar>(f).Text);
            // A taken name is never written into the entry, so the old one survives.
            Assert.Equal("CashDrawer", drawer["LogicalName.Name"]);
            Call(f, "Save");
            Assert.Contains("<LogicalName Name=\"CashDrawer\" />", File.ReadAllText(Config));
            f.ResetEditPanel();
        });

        [Fact]
        public void Select_ALineDisplayWithoutItsDefaults_MarksNoChange() => OnUI(() =>
        {
            EntryManager m = Start();
            Entry display = new Entry();
            display["ServiceObject.Type"] = "LineDisplay";
            display["ServiceObject.Name"] = "StandardDisplay";
            display["LogicalName.Name"] = "Display";
            // Only type, service object name and logical name are set; selecting it must not count
            // defaults filled in by the panel as an edit.
            m.AddEntry(display);
            MainFrame f = Frame();
            Select(f, "Display");
            Assert.True(Field<bool>(f, "m_bIsSaved"));
        });

        [Fact]
        public void View_SortsByLogicalNameCategoryOrConnection_AndTogglesBars() => OnUI(() =>
        {
            Start();
            MainFrame f = Frame();
            Assert.Equal(new[] { "Printer", "CashDrawer", "Journal" }, Leaves(f));
            Call(f, "Show", "Alphabetic");
            Assert.Equal(new[] { "CashDrawer", "Journal", "Printer" }, Leaves(f));
            Call(f, "Show", "Connection");
            // Connection view groups by interface, then port: Serial's COM1 holds Journal and
            // Printer, USB's USB001 holds CashDrawer.
            Assert.Equal(new[] { "Port", "Serial", "COM1", "Journal", "Printer", "USB", "Port Name", "USB001", "CashDrawer" },
                Nodes(Tree(f).Nodes).Select(n => n.Text));
            // Each handler toggles its bar, so two clicks on each restore both bars.
            Call(f, "ToolbarClicked", null, EventArgs.Empty);
            Call(f, "StatusbarClicked", null, EventArgs.Empty);
            Assert.False(Field<ToolBar>(f, "m_objToolBar").Visible || f.Statusbar);
            Call(f, "ToolbarClicked", null, EventArgs.Empty);
            Call(f, "StatusbarClicked", null, EventArgs.Empty);
            Assert.True(Field<ToolBar>(f, "m_objToolBar").Visible && f.Statusbar);
            Call(f, "ExpandTree", false);
            Assert.False(Nodes(Tree(f).Nodes).First(n => n.Text == "USB").IsExpanded);
            Call(f, "ExpandTree", true);
            // Every node that has children is expanded.
            Assert.True(Nodes(Tree(f).Nodes).All(n => n.Nodes.Count == 0 || n.IsExpanded));
        });

        [Fact]
        public void DragDrop_InConnectionView_GivesTheDraggedDeviceTheTargetsConnection() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            Call(f, "Show", "Connection");
            Entry journal = m.GetEntry("Journal");
            Select(f, "Journal");
            // Called as a drop of Journal onto CashDrawer: the dragged entry takes the target's
            // interface, port type, port name and name type.
            f.UposEntryTree.UpdateDroppedEntry(journal, m.GetEntry("CashDrawer"));
            Assert.Equal(new[] { "USB", "2", "USB001", "1" }, new[] { journal["PortInterfaceName"], journal["PortType"], journal["PortName"], journal["PortNameType"] });
            // The rebuilt tree puts Journal under USB001 after CashDrawer, giving this leaf order.
            Assert.Equal(new[] { "Printer", "CashDrawer", "Journal" }, Leaves(f));
        });

        [Fact]
        public void About_ShowsTheVersionAndYear() => OnUI(() =>
        {
            // The dialog's first label carries both the version and the year.
            string text = Find<Label>(new AboutDialog()).Text;
            Assert.Contains(SetupPOSConst.ASSEMBLY_VERSION, text);
            Assert.Contains(SetupPOSConst.RELEASE_COPYRIGHT_YEAR, text);
        });
        [Fact]
        public void Exit_WithUnsavedChanges_OffersToSave_AndCancelStays() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            m.GetEntry("Printer")["PortName"] = "COM3";
            // Cancel on the save prompt; ExitSetupPOS then returns false and nothing is written.
            Answer(d => Click(d, "Cancel"));
            Assert.False((bool) Call(f, "ExitSetupPOS"));
            Assert.False(f.IsDisposed);
            Assert.DoesNotContain("COM3", File.ReadAllText(Config));
        });

        [Fact]
        public void Add_WizardAddsTheChosenCategoryWithItsSettings() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            Answer(d =>
            {
                // Index 1 of the first combo box chooses the CashDrawer category.
                Find<ComboBox>(d).SelectedIndex = 1;
                Click(d, "Next");
                Click(d, "Done");
            });
            Call(f, "AddEntry");
            // The name CashDrawer is taken, so the wizard names the new device CashDrawer2.
            Entry e = m.GetEntry("CashDrawer2");
            Assert.Equal(new[] { "CashDrawer", "Standard[ST-EP4]", "CashDrawer2", "ST-EP4", "0", "false" }, new[] { e["ServiceObject.Type"],
                e["ServiceObject.Name"], e["Device.HardwarePath"], e["PhysicalPrinterName"], e["PortType"], e["Upos.tracing"] });
            Assert.True(e.IsManaged);
            Assert.Contains("CashDrawer2", Leaves(f));
        });

        [Fact]
        public void Add_SavesADrawerThatPosHostOpensAndKicksOnTheDeviceStandIn() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            Answer(d =>
            {
                Find<ComboBox>(d).SelectedIndex = 1;
                // Picks the "Standard" service object in the combo box that lists it.
                Find<ComboBox>(d, c => c.Items.Contains("Standard")).SelectedItem = "Standard";
                Click(d, "Next");
                // Replaces the default port COM1 with the port the device fixture records.
                Find<TextBox>(d, t => t.Text == "COM1").Text = "ESDPRT001";
                Click(d, "Done");
            });
            Call(f, "AddEntry");
            Call(f, "Save");
            // Points ControlAssemblies at the host's own folder so it loads service objects from
            // there.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(KEY + @"\ControlAssemblies"))
                k.SetValue("Thermal1SOs", Path.GetDirectoryName(new Uri(typeof(PosHost.Program).Assembly.CodeBase).LocalPath));
            using (DeviceFixture dev = new DeviceFixture())
            {
                // The host creates the drawer by its logical name from the just-saved
                // configuration.
                var drawer = PosHost.Program.Create("CashDrawer2");
                try
                {
                    // The drawer must be opened, claimed and enabled before openDrawer.
                    foreach (string c in new[] { "open", "claim", "enable", "openDrawer" }) PosHost.Program.Run(drawer, c);
                    // ESC p, pin 2, the default pulse of 100 ms on and 400 ms off in steps of 100 ms.
                    Assert.True(SpinWait.SpinUntil(() => BitConverter.ToString(dev.Recorded("ESDPRT001")).EndsWith("1B-70-00-01-04"), 3000));
                }
                finally { drawer.Close(); }
            }
        });

        [Fact]
        public void Paste_AsksForANewName_AndRefusesAnEmptyOrTakenOne() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            Select(f, "Printer");
            // Copy then paste; the paste opens a dialog asking for the new logical name.
            Call(f, "CopyEntry");
            string[] refused = new string[2];
            Answer(d =>
            {
                TextBox name = Find<TextBox>(d);
                name.Text = "";
                // Records whether OK is enabled together with the status bar text.
                refused[0] = Find<Button>(d, b => b.Text == "OK").Enabled + " " + Find<StatusBar>(d).Text;
                name.Text = "CashDrawer";
                refused[1] = Find<Button>(d, b => b.Text == "OK").Enabled + " " + Find<StatusBar>(d).Text;
                name.Text = "Printer9";
                Click(d, "OK");
            });
            Call(f, "PasteEntry");
            Assert.Equal(new[] { "False The name must not be empty.", "False This logical device name is already used." }, refused);
            Entry e = m.GetEntry("Printer9");
            // The copy takes the new name as hardware path and keeps the original's port.
            Assert.Equal(new[] { "PosPrinter", "Printer9", "COM1" }, new[] { e["ServiceObject.Type"], e["Device.HardwarePath"], e["PortName"] });
            // The pasted entry is placed right after the one it was copied from.
            Assert.Equal(new[] { "Printer", "Printer9", "CashDrawer", "Journal" }, Leaves(f));
        });

        [Fact]
        public void Delete_RemovesTheDevice_AndOnOKItsJournalFiles() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            string ej = Directory.CreateDirectory(Path.Combine(Dir, "ej")).FullName;
            // A journal file named after service object and device, inside the entry's
            // EJDirectory.
            File.WriteAllText(Path.Combine(ej, "ST-EP4_Journal_1.ejl"), "");
            m.GetEntry("Journal")["EJDirectory"] = ej;
            Select(f, "Journal");
            // OK on the prompt deletes the journal folder along with the entry.
            Answer(d => Click(d, "OK"));
            Call(f, "DeleteEntry");
            Assert.Null(m.GetEntry("Journal"));
            Assert.False(Directory.Exists(ej));
            Assert.Equal(new[] { "Printer", "CashDrawer" }, Leaves(f));
        });

        [Fact]
        public void ServiceSettings_TurnTracingOnForEverySupportedDevice_AndTheTraceFolder() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            Entry other = new Entry();
            other["ServiceObject.Type"] = "Scale";
            other["LogicalName.Name"] = "Scale";
            // A Scale is not a supported device, so the settings must leave it alone.
            m.AddEntry(other);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(KEY + @"\ControlAssemblies"))
                k.SetValue("Thermal1SOs", "/opt/pos");
            foreach (bool on in new[] { true, false })
            {
                // The dialog's first check box switches tracing; the loop turns it on, then off.
                Answer(d => { Find<CheckBox>(d).Checked = on; Click(d, "OK"); });
                new ServiceSettingDialog().ShowDialog(f);
                Assert.All(m.GetEntries().Where(e => e.IsSupportedDevice), e => Assert.Equal(on ? "true" : "false", e["Upos.tracing"]));
                Assert.Null(other["Upos.tracing"]);
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(KEY + @"\ControlAssemblies"))
                    Assert.Equal(on ? "/opt/pos\\trace" : "/opt/pos", k.GetValue("Thermal1SOs"));
            }
        });

        [Fact]
        public void ServiceSettings_EntriesThatAgreeSetThePreference_OthersGetIt() => OnUI(() =>
        {
            EntryManager m = Start();
            MainFrame f = Frame();
            m.SetGlobalProperty("Upos.trace.max.size", "2000");
            // The Printer now disagrees with the other entries about statistics.
            m.GetEntry("Printer")["SupportStatistics"] = "0";
            f.ValidateServiceSettings();
            SetupPOSProps props = SetupPOSProps.Instance;
            try
            {
                // The trace size on which the entries agree becomes the preference.
                Assert.Equal(2000, props.GetInt("Upos.trace.max.size"));
                // A single distinct value means the disagreeing Printer was given the preference.
                Assert.Equal(new[] { props.GetInt("SupportStatistics").ToString() }, m.GetGlobalProperty("SupportStatistics"));
            }
            finally { props.Release(); }
        });

        [Fact]
        public void Preferences_HideTheToolbarText_AndListTheEmbeddedLanguages() => OnUI(() =>
        {
            Start();
            MainFrame f = Frame();
            // The first check box is the toolbar text option.
            Answer(d => { Find<CheckBox>(d).Checked = false; Click(d, "OK"); });
            new PreferenceDialog().ShowDialog(f);
            Assert.All(Field<ToolBar>(f, "m_objToolBar").Buttons.Cast<ToolBarButton>(), b => Assert.True(string.IsNullOrEmpty(b.Text)));
            SetupPOSProps props = SetupPOSProps.Instance;
            Localize texts = Localize.Instance;
            try
            {
                Assert.False(props.GetBoolean("Config.ToolItemText"));
                // Restored because the preferences are shared with later tests.
                props.SetBoolean("Config.ToolItemText", true);
                Assert.Contains("en-US", texts.LocaleList.Cast<string>());
            }
            finally { props.Release(); texts.Release(); }
        });

        [Fact]
        public void Layout_AControlOrPanelAddedAgainTakesANewRow_AndIsKept() => OnUI(() =>
        {
            LayoutManager objManager = new LayoutManager(new Panel());
            TextBox objBox = new TextBox();
            GroupBox objGroup = new GroupBox();
            LayoutManager objChild = new LayoutManager(objGroup);
            for (int i = 0; i < 2; i++)
            {
                // Adding the same box and panel twice, each time as a row.
                objManager.Add(objBox, (string)null, true, null);
                objManager.Add(objChild, (string)null, (string)null);
            }
            // The box's row is its label and the box; the panel's row is its group.
            Control.ControlCollection objRows = Field<Panel>(objManager, "m_objPanel").Controls;
            // Label and box make two rows' worth of controls and the group one, so the second add
            // replaced the first rows instead of doubling them.
            Assert.Equal(3, objRows.Count);
            Assert.True(objRows.Contains(objBox) && !objBox.IsDisposed);
            Assert.True(objRows.Contains(objGroup) && !objGroup.IsDisposed);
        });

        [Fact]
        public void Sort_SupportedDevicesFirst_CategoriesInOrder_NamesIgnoringCase()
        {
            Entry[] entries = new[] { "Scale:b", "CashDrawer:a", "PosPrinter:Z", "PosPrinter:y" }.Select(s =>
            {
                Entry e = new Entry();
                e["ServiceObject.Type"] = s.Split(':')[0];
                e["LogicalName.Name"] = s.Split(':')[1];
                return e;
            }).ToArray();
            Array.Sort(entries, new DevCatComparator());
            // Printers, then drawers, then the Scale; names compare ignoring case, so y precedes
            // Z.
            Assert.Equal(new[] { "y", "Z", "a", "b" }, entries.Select(e => e["LogicalName.Name"]));
            Array.Sort(entries, new AlphabeticComparator());
            // Supported devices first by name ignoring case (a, y, Z), then the Scale.
            Assert.Equal(new[] { "a", "y", "Z", "b" }, entries.Select(e => e["LogicalName.Name"]));
        }
    }
}
