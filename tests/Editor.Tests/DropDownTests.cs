/*
 * Checks the static provider functions behind drop-down property editors. Each one is called with
 * a property, its owner and an index, and builds its list from files under the asset root.
 * NewAssetRoot makes a temporary folder and briefly constructs a MainForm with it as AssetRoot,
 * and SaveAsset writes assets beneath that root. The tests read tower, mob, particle, string-table
 * and overlay entries. They also drive a DropDownListEditor through one choice and a save and
 * load, and resolve which class a fallback attribute picks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DG2Editor;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    public class DropDownTests
    {
        /// <summary>
        /// The two keys are given out of key order, and the string-table functions return them
        /// sorted by key.
        /// </summary>
        private const string cStringTable = "<StringTable><String Key=\"TOWER_NAME\">Cannon Tower</String><String Key=\"MOB_NAME\">Grunt</String></StringTable>";

        /// <summary>A temporary asset root set as the main window's (its constructor takes it from the settings).</summary>
        private static string NewAssetRoot(string folderName = null)
        {
            string root = Ui.NewFolder();
            if (folderName != null)
                root = Directory.CreateDirectory(Path.Combine(root, folderName)).FullName;
            // Only the constructor's effect of taking AssetRoot from the settings is wanted, so
            // the form is disposed at once.
            Ui.Run(delegate { new MainForm(new EditorSettings(new[] { "AssetRoot=" + root })).Dispose(); });
            return root;
        }

        private static void SaveAsset(string root, string name, HPSerializable asset)
        {
            // The asset's own extension is appended. A name with a slash, such as towers/cannon,
            // puts the file in a subfolder, which is created first.
            string file = Path.Combine(root, name + "." + asset.FileExtension);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Assert.True(HPXmlSerializer.Save(file, asset));
        }

        private static PropertyInfo Property(object owner, string name)
        {
            return owner.GetType().GetProperty(name);
        }

        [Fact]
        public void AssetProvidersListTheAssetsUnderTheRootAndKeepTheCurrentValue()
        {
            string root = NewAssetRoot();
            SaveAsset(root, "towers/cannon", new TowerDescription { mTowerTypeName = "Cannon" });
            SaveAsset(root, "towers/laser", new TowerDescription { mTowerTypeName = "Laser" });
            SaveAsset(root, "mobs/grunt", new MobDescription { mMobName = "Grunt" });
            SaveAsset(root, "effects/fire", new HPParticleEffectData());
            HPSerializable smoke = new HPParticleEffectData();
            bool needsSave;
            // The smoke effect is written in binary with an .hpx extension, so the particle lists
            // must find binary files as well as XML ones.
            Assert.True(HPSerializable.SerializeBinaryFile(Path.Combine(root, "effects/smoke.hpx"), ref smoke, true, out needsSave));

            SelectableTowerType tower = new SelectableTowerType { mTowerTypeName = "Retired" };
            // The tower's current value, Retired, has no file yet is still listed, merged into the
            // sorted names.
            Assert.Equal(new[] { "Cannon", "Laser", "Retired" }, AMP.FormMain.GetTowerTypeNames(Property(tower, "mTowerTypeName"), tower, -1));
            SpawnMobsEvent spawn = new SpawnMobsEvent { mMobName = "" };
            // An empty current value is not added, so only Grunt appears.
            Assert.Equal(new[] { "Grunt" }, AMP.FormMain.GetMobNames(Property(spawn, "mMobName"), spawn, -1));
            SpawnParticlesMissionEvent particles = new SpawnParticlesMissionEvent();
            // Particle names are bare file names without folder or extension, and both provider
            // classes return the same list.
            Assert.Equal(new[] { "fire", "smoke" }, AMP.FormMain.GetParticleEffectNames(Property(particles, "mParticleName"), particles, -1));
            Assert.Equal(new[] { "fire", "smoke" }, AMP.HPSerializableAsset.GetParticleEffectNames(Property(particles, "mParticleName"), particles, -1));
        }

        [Fact]
        public void StringTableAndItemIconOverlaysGiveTheirEntries()
        {
            // The root is an Assets folder so that a sibling Content tree can hold the icon
            // templates.
            string root = NewAssetRoot("Assets");
            File.WriteAllText(Path.Combine(root, MainForm.cStringTableFileName), cStringTable);
            string overlays = Directory.CreateDirectory(Path.Combine(root, "..", "Content", "Steam", "ItemIcons", "IconTemplates")).FullName;
            File.WriteAllText(Path.Combine(overlays, "b01.tga"), "");
            File.WriteAllText(Path.Combine(overlays, "b03.tga"), "");

            ItemDescription item = new ItemDescription();
            List<HPStringPair> strings = AMP.FormMain.GetStringTableValues(Property(item, "mNameLocalized"), item, -1);
            Assert.Equal(new[] { "MOB_NAME:Grunt", "TOWER_NAME:Cannon Tower" }, strings.ConvertAll(p => p.mKey + ":" + p.mValue));
            // Overlay entries read index:name, with 0:off first and each index taken from a
            // template file's digits, so b01 and b03 give 1 and 3. The versus list finds no
            // templates of its own kind and holds only 0:off.
            Assert.Equal(new[] { "0:off", "1:b01", "3:b03" }, AMP.FormMain.GetBuffBonus(Property(item, "mBuffBonusFeature"), item, -1));
            Assert.Equal(new[] { "0:off" }, AMP.FormMain.GetVersusBonus(Property(item, "mVersusBonusFeature"), item, -1));
        }

        [Fact]
        public void ChosenEntryIsSavedThroughTheDropDownEditor()
        {
            string root = NewAssetRoot();
            File.WriteAllText(Path.Combine(root, MainForm.cStringTableFileName), cStringTable);
            TowerDescription tower = new TowerDescription { mNameStringTableId = "" };
            PropertyInfo property = Property(tower, "mNameStringTableId");
            DRARORO.PropertyAttributes attribs = new DRARORO.PropertyAttributes(property);
            // The property's attribute names AMP.FormMain as its provider class.
            Assert.Equal("AMP.FormMain", attribs.DropDownListClassName);

            Ui.Run(delegate
            {
                // As ValueEditorContainer.CreateEditors sets the editor up, but for the class: the ClassName setter
                // looks it up in Assembly.GetEntryAssembly(), which in the test runner is not the program (under Mono
                // it is null), so the type is looked up the same way (GetType(name, false, true)) in the program's
                // assembly and put where the editor keeps it.
                DropDownListEditor editor = new DropDownListEditor();
                editor.Initialize(property, tower, -1);
                editor.FunctionName = attribs.DropDownListFunctionName;
                Type classType = typeof(MainForm).Assembly.GetType(attribs.DropDownListClassName, false, true);
                typeof(DropDownListEditor).GetField("mClassType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, classType);
                editor.UpdateFormFromValue();

                // The editor's first control is a combo filled from the string table, two entries
                // here. Choosing index 1 writes that entry's key into the field at once.
                ComboBox combo = (ComboBox)editor.Controls[0];
                Assert.Equal(2, combo.Items.Count);
                combo.SelectedIndex = 1;
                Assert.Equal("TOWER_NAME", tower.mNameStringTableId);
                // Refreshing from the value reselects the entry whose key is stored.
                editor.UpdateFormFromValue();
                Assert.Equal(1, combo.SelectedIndex);
                editor.Dispose();
            });

            // The chosen key must survive an XML save and load of the tower.
            string file = Path.Combine(root, "tower.tower");
            Assert.True(HPXmlSerializer.Save(file, tower));
            HPSerializable loaded;
            bool needsSave;
            Assert.True(HPXmlSerializer.Load(file, out loaded, out needsSave));
            Assert.Equal("TOWER_NAME", ((TowerDescription)loaded).mNameStringTableId);
        }

        [Fact]
        public void FallbackAttributeUsesTheSecondClassWhenTheFirstLacksTheFunction()
        {
            string root = NewAssetRoot();
            File.WriteAllText(Path.Combine(root, MainForm.cStringTableFileName), cStringTable);
            // GrannyModelAsset lacks the function, so ClassName falls back to the second class.
            // When the first class has the function, as FormMain does, it is kept.
            DropDownListFunctionWithFallback fallback = new DropDownListFunctionWithFallback("AMP.GrannyModelAsset", "DG2Editor.MainForm", "GetStringTableValues");
            Assert.Equal("DG2Editor.MainForm", fallback.ClassName);
            Assert.Equal("AMP.FormMain", new DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues").ClassName);

            VideoDescription video = new VideoDescription();
            // The class name is resolved case-insensitively in the program's assembly, and the
            // function is called statically with the property, the owner and −1.
            MethodInfo function = typeof(MainForm).Assembly.GetType(fallback.ClassName, false, true).GetMethod(fallback.FunctionName, BindingFlags.Public | BindingFlags.Static);
            List<HPStringPair> strings = (List<HPStringPair>)function.Invoke(null, new object[] { Property(video, "mStringIdName"), video, -1 });
            Assert.Equal(new[] { "MOB_NAME", "TOWER_NAME" }, strings.ConvertAll(p => p.mKey));
        }
    }
}
