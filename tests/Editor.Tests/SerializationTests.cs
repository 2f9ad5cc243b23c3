/*
 * Round-trips filled assets through the binary file, XML file, in-memory and member-level
 * serializers and compares exported bytes, so a member lost or changed along the way shows as a
 * byte difference. Script builds a mission script with several event subclasses and a cue name
 * holding XML-special characters. Further tests check that a bad object header fails just that
 * object while the stream still moves past it, and that subclass discovery returns only concrete
 * event types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    public class SerializationTests
    {
        /// <summary>
        /// Exports obj and fails the test if export reports failure; the tests compare objects by
        /// comparing these bytes.
        /// </summary>
        private static byte[] Bytes(HPSerializable obj)
        {
            byte[] data;
            Assert.True(HPSerializable.ExportToBinaryBytes(obj, out data));
            return data;
        }

        private static MissionScriptDescription Script()
        {
            MissionScriptDescription script = new MissionScriptDescription();
            script.mScriptEvents.Add(Fill.Object(new WaitMissionEvent()));
            script.mScriptEvents.Add(Fill.Object(new WaveMissionEvent()));
            PlaySoundMissionEvent sound = Fill.Object(new PlaySoundMissionEvent());
            // The ampersand and angle brackets must be escaped when written as XML and come back
            // unchanged.
            sound.mCueName = "Boom & <Echo>";
            script.mScriptEvents.Add(sound);
            return script;
        }

        [Fact]
        public void BinaryFileKeepsEveryMemberAndSubclass()
        {
            string folder = Ui.NewFolder();
            foreach (HPSerializable original in new HPSerializable[] { Fill.Object(new TowerDescription()), Script() })
            {
                string file = Path.Combine(folder, "asset." + original.FileExtension);
                HPSerializable saved = original;
                bool needsSave;
                Assert.True(HPSerializable.SerializeBinaryFile(file, ref saved, true, out needsSave));
                // A fresh instance of the same type receives the loaded data through the ref
                // parameter, with false selecting a read.
                HPSerializable loaded = (HPSerializable)Activator.CreateInstance(original.GetType());
                Assert.True(HPSerializable.SerializeBinaryFile(file, ref loaded, false, out needsSave));
                Assert.Equal(Bytes(original), Bytes(loaded));
                // The filled object must differ from a default one; otherwise matching bytes would
                // prove nothing.
                Assert.NotEqual(Bytes((HPSerializable)Activator.CreateInstance(original.GetType())), Bytes(loaded));
            }
        }

        [Fact]
        public void XmlFileKeepsMembersSharedObjectsAndUnknownElements()
        {
            // Static switch on the serializer; it stays set for any test that runs later in the
            // process.
            HPSerializable.mPersistUnrecognizedXmlNodes = true;
            string folder = Ui.NewFolder();
            TowerDescription tower = Fill.Object(new TowerDescription());
            HPAuraReference shared = Fill.Object(new HPAuraReference());
            // The same reference twice, so loading must rebuild one shared object rather than two
            // copies.
            tower.mDefaultAuras.Add(shared);
            tower.mDefaultAuras.Add(shared);
            tower.mTowerTypeName = "Laser & Beam <2>";
            string file = Path.Combine(folder, "tower." + tower.FileExtension);
            Assert.True(HPXmlSerializer.Save(file, tower));
            // Injects an element no member matches, just ahead of the list, by plain text
            // replacement in the saved file.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<mDefaultAuras>", "<mFutureMember>7</mFutureMember><mDefaultAuras>"));

            HPSerializable loaded;
            bool needsSave;
            Assert.True(HPXmlSerializer.Load(file, out loaded, out needsSave));
            TowerDescription loadedTower = Assert.IsType<TowerDescription>(loaded);
            Assert.Equal(Bytes(tower), Bytes(loadedTower));
            int count = loadedTower.mDefaultAuras.Count;
            // Fill may already have put items in the list, so the two added last are compared by
            // identity.
            Assert.Same(loadedTower.mDefaultAuras[count - 1], loadedTower.mDefaultAuras[count - 2]);

            string again = Path.Combine(folder, "again." + tower.FileExtension);
            Assert.True(HPXmlSerializer.Save(again, loadedTower));
            // The unknown element, kept while loading, is written out again on the next save.
            Assert.Contains("<mFutureMember>7</mFutureMember>", File.ReadAllText(again));
            foreach (HPSerializable script in new HPSerializable[] { Script(), Fill.Object(new HPCursorParams()) })
            {
                string scriptFile = Path.Combine(folder, "script." + script.FileExtension);
                Assert.True(HPXmlSerializer.Save(scriptFile, script));
                Assert.True(HPXmlSerializer.Load(scriptFile, out loaded, out needsSave));
                Assert.Equal(Bytes(script), Bytes(loaded));
            }
        }

        public class ColourHolder
        {
            /// <summary>
            /// Non-default components, so a value lost in the round trip cannot match by chance.
            /// </summary>
            public HPColor Colour = new HPColor(0.25f, 0.5f, 0.75f, 1f);
        }

        [Fact]
        public void ColourMemberReadsBackThroughTheXmlSerializer()
        {
            string file = Path.Combine(Ui.NewFolder(), "colour.xml");
            ObjectSerializer.SerializeXMLData(new ColourHolder(), file);
            HPColor colour = ObjectSerializer.DeserializeXMLData<ColourHolder>(file, typeof(ColourHolder)).Colour;
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f }, new[] { colour.R, colour.G, colour.B, colour.A });
        }

        [Fact]
        public void MismatchedVersionOrHashFailsThatObjectAndSkipsIt()
        {
            byte[] good = Bytes(Fill.Object(new AuraDisplaySettings()));
            // Each pass flips one byte near the start of an otherwise valid object by XOR with
            // 0x5a.
            foreach (int offset in new[] { 3, 4 })
            {
                byte[] bad = (byte[])good.Clone();
                bad[offset] ^= 0x5a;
                HPStream stream = new HPStream();
                stream.OpenMemoryStream();
                stream.Writer.Write(bad);
                // A marker after the object shows where the stream stands once the read fails.
                stream.Writer.Write(0xC0FFEEu);
                stream.SeekAbsolute(0);
                HPSerializable target = new AuraDisplaySettings();
                Assert.False(HPSerializable.Serialize(new HPSerializationContext(), stream, false, ref target));
                // The failed read still leaves the offset at the end of the object, so the next
                // value read is the marker.
                Assert.Equal(good.Length, stream.GetOffset());
                Assert.Equal(0xC0FFEEu, stream.Reader.ReadUInt32());
            }
        }

        [Fact]
        public void MembersCopiesAndSubclasses()
        {
            HPEngineSettings settings = Fill.Object(new HPEngineSettings());
            settings.mBloomSettings.mExposure = 3.5f;
            HPStream stream = new HPStream();
            stream.OpenMemoryStream();
            // A dotted path writes only that nested float, four bytes in platform order.
            Assert.True(settings.SerializeMember(new HPSerializationContext(), "mBloomSettings.mExposure", stream, true));
            Assert.Equal(BitConverter.GetBytes(3.5f), stream.Data);
            Assert.True(settings.SerializeMember(new HPSerializationContext(), "mBloomSettings", stream, true));
            // The stream was not reset, so the whole bloom settings object is appended after the
            // four float bytes.
            Assert.Equal(4 + Bytes(settings.mBloomSettings).Length, stream.Data.Length);

            HPSerializable imported = null;
            // With a null target the import creates the object itself, taking its type from the
            // bytes.
            Assert.True(HPSerializable.ImportFromBinaryBytes(ref imported, Bytes(settings)));
            Assert.IsType<HPEngineSettings>(imported);
            Assert.Equal(Bytes(settings), Bytes(imported));

            HPSerializable copy = new TowerDescription();
            Assert.True(ObjectSerializer.CopyClass(Fill.Object(new TowerDescription()), ref copy));
            // Two separate fills give equal bytes, so the copy is checked against a fresh fill.
            Assert.Equal(Bytes(Fill.Object(new TowerDescription())), Bytes(copy));

            List<Type> events = HPSerializable.GetSubclassTypes(typeof(MissionScriptEvent));
            Assert.Contains(typeof(MissionScriptEvent), events);
            Assert.Contains(typeof(WaveMissionEvent), events);
            Assert.Contains(typeof(WaitForTowerBuildMissionEvent), events);
            // The list includes the base type itself, and every entry is a concrete
            // MissionScriptEvent.
            Assert.All(events, t => Assert.True(typeof(MissionScriptEvent).IsAssignableFrom(t) && !t.IsAbstract));
        }
    }
}
