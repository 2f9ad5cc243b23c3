/*
 * Exercises shared library classes one at a time, outside the editor's main window. They cover
 * command-line definition parsing, zip packaging, worker threads with flushes, CRC and timing
 * output, XML serialization and class copying, and sortable lists and property descriptors. They
 * also cover type converters, drop-down and file-name type editors, and the network host wrapper.
 * Host stands in for a property grid, handing converters and editors the edited instance and
 * property and answering their drop-down calls itself, so those editors run synchronously in the
 * test. The two type-editor tests run inside Ui.Run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRARORO;
using DRARORO.Utilities;
using Xunit;

namespace Editor.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// PostDeserialize records the file the item was read from; LoadedFrom is marked XmlIgnore,
        /// so it is neither written to nor read from the XML.
        /// </summary>
        public class Item : ObjectSerializer.IPostDeserialize
        {
            public string Name { get; set; }
            public int Size { get; set; }
            [System.Xml.Serialization.XmlIgnore]
            public string LoadedFrom;
            public void PostDeserialize(string sourceFileName) { LoadedFrom = sourceFileName; }
        }

        /// <summary>What a property grid hands to converters and type editors: the edited property, and the drop-down service.</summary>
        internal class Host : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            /// <summary>
            /// The descriptor is looked up by name on the instance, so the name must be a property
            /// of the instance's type; an unknown name leaves PropertyDescriptor null.
            /// </summary>
            public Host(object instance, string property) { Instance = instance; PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property]; }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            /// <summary>
            /// Only the drop-down service is offered, and this object is that service, so an
            /// editor's DropDownControl call lands in DropDown below.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            /// <summary>
            /// DropDown must be set before an editor drops down a control; it runs synchronously,
            /// so whatever it picks is in place when DropDownControl returns.
            /// </summary>
            public Action<Control> DropDown;
            public bool Closed;
            public void DropDownControl(Control control) { DropDown(control); }
            /// <summary>
            /// Records that the editor closed its drop-down, which the drop-down test checks.
            /// </summary>
            public void CloseDropDown() { Closed = true; }
            public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
        }

        [Fact]
        public void CommandLineParamsReadsDefinitionsSortedWithTheirValues()
        {
            string file = Path.Combine(Ui.NewFolder(), "commands.h");
            // The C# \\n writes a backslash and n into the file; the expected results show the
            // parser drops that escape from the description and ignores both comment styles,
            // including the commented-out COMMAND_0.
            File.WriteAllText(file, "// switches\nCOMMAND_1(\"width\", \"Window width\\n\", \"Pixels\", \"1280\") // trailing\n" +
                "/* COMMAND_0(\"hidden\", \"commented out\") */\nCOMMAND_2(\"audio\", \"Sound (on or off)\", \"On\", \"1\", \"Off\", \"0\")\n");
            CommandLineParams parameters = new CommandLineParams();
            parameters.ParseCommandLineArgsFile(file);
            // audio comes first although width is defined first, so the parameters are sorted by
            // name.
            Assert.Equal(new[] { "audio", "width" }, parameters.Params.Select(p => p.Name));
            Assert.Equal("Sound (on or off)", parameters.Params[0].Description);
            // The digit after COMMAND_ matches the number of description and default-value pairs
            // that follow: one pair for width and two for audio.
            Assert.Equal(new[] { "On=1", "Off=0" }, parameters.Params[0].Values.Select(v => v.Description + "=" + v.DefaultValue));
            Assert.Equal("Window width: Pixels=1280", parameters.Params[1].Description + ": " + parameters.Params[1].Values.Select(v => v.Description + "=" + v.DefaultValue).Single());
        }

        [Fact]
        public void SimpleZipPackageHoldsEachFileUnderItsName()
        {
            string folder = Ui.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "alpha");
            File.WriteAllBytes(Path.Combine(folder, "b.bin"), new byte[] { 0, 1, 2, 255 });
            string zipFile = Path.Combine(folder, "out.zip");
            SimpleZipPackage zip = new SimpleZipPackage();
            zip.Open(zipFile);
            zip.Add(Path.Combine(folder, "a.txt"));
            zip.Add(Path.Combine(folder, "b.bin"));
            zip.Close();
            // The test project has no reference to System.IO.Compression's ZipArchive, so its entries are read by name.
            using (IDisposable archive = (IDisposable)typeof(ZipFile).GetMethod("OpenRead").Invoke(null, new object[] { zipFile }))
            {
                IEnumerable<object> entries = ((System.Collections.IEnumerable)archive.GetType().GetProperty("Entries").GetValue(archive)).Cast<object>();
                // Entries whose names start with [ are left out, so only the two added files are
                // compared.
                Assert.Equal(new[] { "a.txt", "b.bin" }, entries.Select(e => (string)e.GetType().GetProperty("FullName").GetValue(e)).Where(n => !n.StartsWith("[")).OrderBy(n => n));
            }
            // Extracting with the framework's ZipFile checks that the stored contents come back
            // unchanged, byte 255 included.
            ZipFile.ExtractToDirectory(zipFile, Path.Combine(folder, "unzipped"));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(folder, "unzipped", "a.txt")));
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(folder, "unzipped", "b.bin")));
        }

        [Fact]
        public void WorkerThreadsRunTasksPinnedOrRoundRobinAndFlushAfterEarlierTasks()
        {
            WorkerThreads workers = new WorkerThreads();
            // With two workers, a task given a third argument is pinned to that worker, and the
            // others go round-robin as the comments below show.
            workers.MaxWorkerThreads = 2;
            Dictionary<string, Thread> ran = new Dictionary<string, Thread>();
            List<string> order = new List<string>();
            ManualResetEventSlim release = new ManualResetEventSlim();
            WorkerThreads.Task.Callback record = p => { lock (ran) { ran[(string)p] = Thread.CurrentThread; order.Add((string)p); } };
            bool flushed = false;
            try
            {
                // slow blocks worker 1 until release is set, so pinned and second queue behind it
                // there, while first runs on worker 0.
                workers.AddTask(p => { release.Wait(); record(p); }, "slow", 1);
                workers.AddTask(record, "pinned", 1);
                workers.AddTask(record, "first");  // round-robin: worker 0
                workers.AddTask(record, "second"); // worker 1
                // The flush sets flushed only if all four earlier tasks have been recorded when it
                // runs; if it ran sooner, flushed would stay false and the wait below would time
                // out.
                workers.InsertFlush(p => { lock (ran) flushed = order.Count == 4; });
                workers.AddTask(record, "after");
                // The test thread drives Update while waiting; first finishing shows that worker 0
                // runs while worker 1 is held.
                Assert.True(SpinWait.SpinUntil(() => { workers.Update(); lock (ran) return ran.ContainsKey("first"); }, 5000));
                workers.Update();
                lock (ran) Assert.False(flushed || ran.ContainsKey("after")); // "slow" still holds worker 1
                release.Set();
                Assert.True(SpinWait.SpinUntil(() => { workers.Update(); return flushed; }, 5000));
                Assert.True(SpinWait.SpinUntil(() => { lock (ran) return ran.ContainsKey("after"); }, 5000));
                // On slow's thread the tasks ran in the order slow, pinned, second: pinning and
                // the round-robin turn both sent them to worker 1, and that worker ran them in the
                // order they were added.
                Assert.Equal(new[] { "slow", "pinned", "second" }, order.Where(n => ran[n] == ran["slow"]).Take(3));
                Assert.NotSame(ran["first"], ran["slow"]);
                // No task ran on the test thread, even though that thread calls Update.
                Assert.DoesNotContain(Thread.CurrentThread, ran.Values);
                // Over many rounds, a flush never runs while a task handed out before it is still going.
                for (int round = 0; round < 200; round++)
                {
                    int done = 0, atFlush = -1;
                    // Each task spins briefly so the flush is likely reached while tasks are still
                    // running; done is raised with Interlocked because several workers add to it
                    // at once.
                    for (int i = 0; i < 10; i++)
                        workers.AddTask(p => { Thread.SpinWait(1000); Interlocked.Increment(ref done); }, null);
                    // atFlush stays -1 until the flush runs and must then read 10, meaning every
                    // task handed out before the flush had finished.
                    workers.InsertFlush(p => atFlush = done);
                    Assert.True(SpinWait.SpinUntil(() => { for (int i = 0; i < 1000 && atFlush < 0; i++) workers.Update(); return atFlush >= 0; }, 5000));
                    Assert.Equal(10, atFlush);
                }
            }
            finally
            {
                // release is set again here so that a failure before the earlier Set cannot leave
                // slow blocking Shutdown.
                release.Set();
                workers.Shutdown();
            }
            // Every worker thread that ran a recorded task must end within 5 seconds after
            // Shutdown.
            Assert.All(ran.Values.Distinct(), t => Assert.True(t.Join(5000)));
        }

        [Fact]
        public void CRC32AndProfileThis()
        {
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            CRC32 crc = new CRC32();
            // The checksum of the whole array and of the same nine bytes taken at offset 2 from a
            // longer array must be equal.
            Assert.Equal(new[] { 0xCBF43926u, 0xCBF43926u }, new[] { crc.CalculateCRC(data), crc.CalculateCRC(Encoding.ASCII.GetBytes("xx123456789"), 2, 9) });
            // The incremental path, fed 4 bytes and then the last 5, must reach the same value,
            // read from Hash with BitConverter.
            crc.TransformBlock(data, 0, 4, null, 0);
            crc.TransformFinalBlock(data, 4, 5);
            Assert.Equal(0xCBF43926u, BitConverter.ToUInt32(crc.Hash, 0));

            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is redirected to a StringWriter so the line ProfileThis prints on
            // Dispose can be read back.
            Console.SetOut(output);
            ProfileThis profile = new ProfileThis("loading");
            Thread.Sleep(50);
            profile.Dispose();
            profile.Dispose(); // prints once
            Console.SetOut(console);
            string line = output.ToString().Trim();
            Assert.StartsWith("loading ", line);
            Assert.DoesNotContain("\n", line);
            // The number between took and ms. must be at least 45, a margin below the 50 ms sleep,
            // and below 5000.
            Assert.InRange(double.Parse(line.Substring(line.IndexOf("took") + 4).Replace("ms.", "").Trim()), 45, 5000);
        }

        [Fact]
        public void ObjectSerializerReadsWritesAndWritesBackXmlAndCopiesClasses()
        {
            string file = Path.Combine(Ui.NewFolder(), "item.xml");
            ObjectSerializer.SerializeXMLData(new Item { Name = "box", Size = 3 }, file);
            Item item = ObjectSerializer.DeserializeXMLData<Item>(file, typeof(Item));
            // LoadedFrom equal to the path shows that PostDeserialize was given the source file
            // name after loading.
            Assert.Equal("box 3 " + file, item.Name + " " + item.Size + " " + item.LoadedFrom);

            File.WriteAllText(file, "<Item><Name>old</Name></Item>");
            Assert.Equal("old", ObjectSerializer.DeserializeXMLData<Item>(file, typeof(Item)).Name);
            // A plain read leaves the file as written; only the WriteBack flag rewrites it with
            // every member, including Size at its default 0.
            Assert.DoesNotContain("<Size>", File.ReadAllText(file));
            ObjectSerializer.DeserializeXMLData<Item>(file, typeof(Item), ObjectSerializer.DeserializeFlags.WriteBack);
            Assert.Contains("<Size>0</Size>", File.ReadAllText(file));

            AssetModeSettings source = new AssetModeSettings { mParticleEffectName = "fx", mMovementRadius = 7 };
            source.mBasePosition = new HPVector3(1, 2, 3);
            HPSerializable copy = new AssetModeSettings();
            // copy is passed by ref as an HPSerializable, and the cast below expects an
            // AssetModeSettings to come back.
            Assert.True(ObjectSerializer.CopyClass(source, ref copy));
            AssetModeSettings copied = (AssetModeSettings)copy;
            Assert.Equal("fx 7 1, 2, 3", copied.mParticleEffectName + " " + copied.mMovementRadius + " " + new BasicTypeConverter().ConvertToString(copied.mBasePosition));
            // NotSame shows that the vector in the copy is a separate object from the source's.
            Assert.NotSame(source.mBasePosition, copied.mBasePosition);
            HPSerializable other = new TerrainChannel();
            // Copying into a class of a different type fails and returns false.
            Assert.False(ObjectSerializer.CopyClass(source, ref other));
        }

        [Fact]
        public void SortableBindingListSortsByAPropertyBothWays()
        {
            SortableBindingList<Item> list = new SortableBindingList<Item> { new Item { Name = "b", Size = 2 }, new Item { Name = "c", Size = 10 }, new Item { Name = "a", Size = 9 } };
            int resets = 0;
            list.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.Reset) resets++; };
            list.Sort("Size", ListSortDirection.Descending);
            // The order 10, 9, 2 shows Size is compared as a number; compared as text, descending
            // order would be 9, 2, 10.
            Assert.Equal(new[] { 10, 9, 2 }, list.Select(i => i.Size));
            ((IBindingList)list).ApplySort(TypeDescriptor.GetProperties(typeof(Item))["Name"], ListSortDirection.Ascending);
            Assert.Equal("abc", string.Concat(list.Select(i => i.Name)));
            // The two sorts, one through each entry point, give two Reset notifications in all.
            Assert.Equal(2, resets);
        }

        [Fact]
        public void PropertyHelpersSortPropertiesByTheirOrderAndListItemsByIndex()
        {
            PropertyDescriptorCollection sorted = PropertyHelpers.GetSortedProperties(null, new TerrainChannel(), new Attribute[] { BrowsableAttribute.Yes });
            // The expected order is not alphabetical, so it comes from the properties' declared
            // order, and only browsable properties are kept.
            Assert.Equal(new[] { "mMaskFileName", "mDiffuseFilename", "mNormalFilename", "mTileSize", "mDisplacementScale" }, sorted.Cast<PropertyDescriptor>().Select(p => p.Name));

            List<object> items = Enumerable.Range(0, 12).Select(i => (object)("v" + i)).ToList();
            List<string> set = new List<string>();
            // Each list item becomes a property named # plus its index, displayed with the
            // matching entry of the names list; the callback receives the new value and the index
            // whenever a property is set.
            PropertyDescriptorCollection listed = PropertyHelpers.GetSortedPropertiesFromList(items, items.Select(i => "name " + i).ToList(), null, (v, i) => set.Add(i + ":" + v), false);
            // #10 and #11 come after #9, so the order is by index, not by text.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => "#" + i), listed.Cast<PropertyDescriptor>().Select(p => p.Name));
            Assert.Equal("name v11", listed[11].DisplayName);
            // GetValue and SetValue read and write the list passed as the component, at the index
            // named by the property.
            Assert.Equal("v10", listed["#10"].GetValue(items));
            listed["#10"].SetValue(items, "new");
            Assert.Equal(new[] { "new", "10:new" }, new[] { (string)items[10] }.Concat(set));
        }

        [Fact]
        public void TypeConvertersTurnValuesToTextAndBack()
        {
            AssetModeSettings asset = new AssetModeSettings();
            asset.mBasePosition = new HPVector3(1.5f, 2, 3);
            TypeConverter vector = TypeDescriptor.GetConverter(asset.mBasePosition);
            Assert.Equal("1.5, 2, 3", vector.ConvertToString(asset.mBasePosition));
            Assert.True(vector.CanConvertFrom(typeof(string)));
            // The converter writes the parsed value into the context's property rather than only
            // returning it, which is why asset.mBasePosition is read afterwards.
            vector.ConvertFrom(new Host(asset, "mBasePosition"), null, "4 5"); // Z is kept
            Assert.Equal("4, 5, 3", vector.ConvertToString(asset.mBasePosition));
            Assert.Equal("0.5, 0.25", new BasicTypeConverter().ConvertToString(new HPVector2(0.5f, 0.25f)));
            EditorModeSettings mode = new EditorModeSettings();
            mode.mGridColorMajor = new HPColor(0.0f, 0.0f, 0.0f, 0.0f);
            // The colour starts at all zeros, so every channel read back afterwards shows the text
            // was parsed into it.
            new BasicTypeConverter().ConvertFrom(new Host(mode, "mGridColorMajor"), null, "R=1, G=0.5, B=0.25, A=1");
            Assert.Equal("R=1, G=0.5, B=0.25, A=1", new BasicTypeConverter().ConvertToString(mode.mGridColorMajor));

            PlatformValueString address = new PlatformValueString("pc.local");
            TypeConverter text = TypeDescriptor.GetConverter(address);
            Assert.Equal("pc.local", text.ConvertToString(address));
            // The anonymous object gives Host a property to describe; converting text returns the
            // same PlatformValueString instance, with the text stored as its default value.
            Assert.Same(address, text.ConvertFrom(new Host(new { Address = address }, "Address"), null, "mac.local"));
            Assert.Equal("mac.local", address.DefaultValue);
            PropertyDescriptor ps4 = text.GetProperties(address)["PS4"];
            Assert.Equal("mac.local", ps4.GetValue(address)); // unset: falls back to the default
            ps4.SetValue(address, "ps4.local");
            Assert.Equal("ps4.local", address.GetValue(Platform.PS4));
            PlatformValueUInt count = new PlatformValueUInt("3");
            TypeDescriptor.GetConverter(count).ConvertFrom(new Host(new { Count = count }, "Count"), null, "7");
            Assert.Equal("7", TypeDescriptor.GetConverter(count).ConvertToString(count));
            // The flag is set from false through an implicit conversion and read as a bool by
            // Assert.True, so the converter must change the object this local already refers to.
            PlatformValueBool flag = false;
            TypeDescriptor.GetConverter(flag).ConvertFrom(new Host(new { Flag = flag }, "Flag"), null, "true");
            Assert.True(flag);
            Assert.Equal("True", TypeDescriptor.GetConverter(flag).ConvertToString(flag));
        }

        [Fact]
        public void TypeEditorDropDownListSetsTheItemPickedInItsList()
        {
            Ui.Run(delegate
            {
                TextureFormat format = new TextureFormat();
                Host host = new Host(new { Format = format }, "Format");
                string[] shown = null;
                host.DropDown = control =>
                {
                    // The delegate plays the user: it checks that the drop-down is an
                    // EnumSelectionControl, keeps its item texts, selects the fourth item and
                    // raises a mouse-up, after which the editor has closed the drop-down.
                    EnumSelectionControl list = Assert.IsType<EnumSelectionControl>(control);
                    shown = list.Items.Cast<string>().ToArray();
                    list.SelectedIndex = 3;
                    ControlTests.Raise(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                };
                TypeEditorDropDownList editor = (TypeEditorDropDownList)TypeDescriptor.GetEditor(format, typeof(System.Drawing.Design.UITypeEditor));
                Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.DropDown, editor.GetEditStyle(host));
                // EditValue returns the same TextureFormat instance, changed in place to the
                // picked value.
                Assert.Same(format, editor.EditValue(host, host, format));
                Assert.True(host.Closed);
                // The list shows friendly names in Enum.GetValues order, so index 3 is the fourth
                // enum value; the enum needs at least four values.
                Assert.Equal(TextureFormatValue.GetFriendlyName((TextureFormatEnum)Enum.GetValues(typeof(TextureFormatEnum)).GetValue(3)), shown[3]);
                Assert.Equal(shown[3], format.ToString());
            });
        }

        [Fact]
        public void FileNameEditorReturnsThePickedFileUnderTheAssetFolder()
        {
            Ui.Run(delegate
            {
                string root = Ui.NewFolder();
                Directory.CreateDirectory(Path.Combine(root, "masks"));
                File.WriteAllText(Path.Combine(root, "masks", "hill.mask"), "");
                // The picked path is later expected relative to this folder.
                FileFilterAttribute.SetAssetDirectory(root);
                TerrainChannel channel = new TerrainChannel();
                Host host = new Host(channel, "mMaskFileName");
                FileNameEditor editor = new FileNameEditor();
                Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(host));
                object picked = null;
                string filter = null;
                // Only a form whose type name is DialogForm is answered. In it, the filter box is
                // the plain ComboBox in drop-down-list style and the file name box the one in
                // drop-down style; the exact-type check skips ComboBox subclasses.
                EditingTests.Answer<Form>(dialog =>
                {
                    filter = dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDownList).Text;
                    dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.Combine(root, "masks", "hill.mask");
                    EditingTests.Find<Button>(dialog, "Open").PerformClick();
                }, () => picked = editor.EditValue(host, host, "old.mask"), f => f.GetType().Name == "DialogForm");
                Assert.Equal("Mask image format (*.mask)", filter);
                Assert.Equal(Path.Combine("masks", "hill.mask"), picked);
                EditingTests.Answer<Form>(dialog => EditingTests.Find<Button>(dialog, "Cancel").PerformClick(),
                    () => picked = editor.EditValue(host, host, "old.mask"), f => f.GetType().Name == "DialogForm");
                // Cancel leaves the value passed in unchanged.
                Assert.Equal("old.mask", picked);
            });
        }

        [Fact]
        public void NetworkServerHostAcceptsAClientReceivesItsPacketsAndReplies()
        {
            DRARORONet network = new DRARORONet();
            Assert.True(network.Initialize());
            // The server listens on 4985 and the client later connects to it on localhost.
            DRARORONetworkHost server = network.CreateNetworkHostServer(4985, (IntPtr)4, 0, 0);
            Assert.NotNull(server);
            DRARORONetworkHost client = network.CreateNetworkHostClient((IntPtr)1, 0, 0);
            DRARORONetworkConnection connection = client.Connect("localhost", 4985, 4);
            List<DRARORONetworkEvent> events = new List<DRARORONetworkEvent>(), clientEvents = new List<DRARORONetworkEvent>();
            // The delegate services both hosts once and always returns false, so in each SpinUntil
            // check it runs first and the real condition after || is then tested.
            Func<bool> service = delegate
            {
                DRARORONetworkEvent e = server.ServiceConnectionAndGetEvent(5);
                if (e != null) events.Add(e);
                e = client.ServiceConnectionAndGetEvent(5);
                if (e != null) clientEvents.Add(e);
                return false;
            };
            // Waits for both sides: the client's connection reports Connected and the server has
            // seen a Connect event.
            Assert.True(SpinWait.SpinUntil(() => service() || connection.State == DRARORONetworkConnection.ConnectionState.Connected && events.Any(e => e.eventType == DRARORONetworkEvent.Type.Connect), 5000));
            Assert.True(connection.SendReliable(2, "hello"));
            Assert.True(SpinWait.SpinUntil(() => service() || events.Any(e => e.eventType == DRARORONetworkEvent.Type.Receive), 5000));
            DRARORONetworkEvent received = events.First(e => e.eventType == DRARORONetworkEvent.Type.Receive);
            Assert.Equal(2, received.channelID);
            // The payload arrives on the channel it was sent on, with a zero byte after the text.
            Assert.Equal("hello\0", Encoding.ASCII.GetString(received.packetData));
            // The event names the peer that sent it, so the server answers through it.
            Assert.True(received.connection.SendReliable(1, "back"));
            Assert.True(SpinWait.SpinUntil(() => service() || clientEvents.Any(e => e.eventType == DRARORONetworkEvent.Type.Receive), 5000));
            Assert.Equal("back\0", Encoding.ASCII.GetString(clientEvents.First(e => e.eventType == DRARORONetworkEvent.Type.Receive).packetData));
            // Both hosts are destroyed before Shutdown ends the network library.
            network.DestroyHost(client);
            network.DestroyHost(server);
            network.Shutdown();
        }
    }
}
