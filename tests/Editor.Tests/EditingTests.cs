/*
 * Drives the main editor window end to end. New assets are created, their property rows located by
 * container name and edited through the controls a user would touch. Each asset is then saved and
 * reopened, so the asserts read what actually reached the file. Row, Find and Search locate rows
 * and controls, Answer closes modal dialogs from a timer while the opening call blocks, and
 * SaveAndReopen returns the reloaded asset. The cases cover text, numbers, check boxes, sliders,
 * file names, lists, enums, flags, colours, binary files and rejected input.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG2Editor;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    public class EditingTests
    {
        /// <summary>The first row (pre-order) that edits the named property.</summary>
        internal static ValueEditorContainer Row(MainForm form, string property, int skip = 0)
        {
            // Rows are named Container_ plus the property name. skip picks a later match, and
            // First throws when there is none.
            return form.PropertiesWindow.Root.Editors.Where(r => r.Name == "Container_" + property).Skip(skip).First();
        }

        internal static T Find<T>(Control parent, string name = null) where T : Control
        {
            // Search is depth-first and returns the first match in pre-order. A name matches
            // either Name or Text, so flag check boxes can be found by their caption.
            T control = Search<T>(parent, name);
            if (control == null)
                throw new Exception("No " + typeof(T).Name + " " + name + " in " + parent.Name);
            return control;
        }

        private static T Search<T>(Control parent, string name) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T && (name == null || child.Name == name || child.Text == name))
                    return (T)child;
                T found = Search<T>(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Answers the next modal dialog of type T, as a user would, while the caller's action opens it.</summary>
        internal static void Answer<T>(Action<T> answer, Action open, Func<T, bool> which = null) where T : Form
        {
            // A modal dialog blocks inside open, but its message loop still fires this timer. The
            // timer polls every 50 ms until a visible dialog of the type exists, then stops and
            // answers it, letting open return. If no dialog ever appears, the timer keeps polling
            // until open returns and it is disposed.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => which == null || which(f));
                if (dialog != null && dialog.Visible)
                {
                    timer.Stop();
                    answer(dialog);
                }
            };
            timer.Start();
            open();
            timer.Dispose();
        }

        private static HPSerializable SaveAndReopen(MainForm form, string file)
        {
            // Both calls must succeed. The returned form.Asset is the freshly loaded object, not
            // the edited instance.
            Assert.True(form.SaveAsset(file));
            Assert.True(form.OpenAsset(file));
            return form.Asset;
        }

        [Fact]
        public void EveryRowKindIsCommittedSavedAndReopened()
        {
            Ui.Run(delegate
            {
                string root = Ui.NewFolder();
                using (MainForm form = new MainForm(new EditorSettings(new[] { "AssetRoot=" + root, "EnginePort=4998" })))
                {
                    form.Show();

                    form.NewAsset(typeof(SpecialWeaponDescription));
                    // Setting a row's text commits it without any key press, as the saved values
                    // show.
                    Find<TextBox>(Row(form, "mTypeName"), "textBoxValue").Text = "Laser";
                    Find<TextBox>(Row(form, "mChargeTime"), "textBoxValue").Text = "2.5";
                    Find<CheckBox>(Row(form, "mAllowRetargetingWhileFiring")).Checked = true;
                    Find<TextEditSlider>(Row(form, "mBeamIntensity")).Value = 12.5f;
                    File.WriteAllText(Path.Combine(root, "hud.png"), "");
                    Find<TextBox>(Row(form, "mHudIcon"), "textBoxFileName").Text = "hud.png";
                    Control list = Row(form, "mControllerDescriptions");
                    PictureBox add = Find<PictureBox>(list, "pictureBoxAdd");
                    // Each pass clicks add and picks a controller type in the list dialog, so the
                    // two controllers are appended in order.
                    for (int i = 0; i < 2; i++)
                    {
                        string type = i == 0 ? "DRARORO.TeleportCoreControllerDescription" : "DRARORO.TargetAlienControllerDescription";
                        Answer<ListSelectionDialog>(d => { Find<ListBox>(d).SelectedItem = type; d.AcceptButton.PerformClick(); }, () => InvokeClick(add));
                    }
                    InvokeClick(Find<PictureBox>(Row(form, "mControllerDescriptions", 1), "pictureBoxRemoveListItem")); // its first element
                    SpecialWeaponDescription weapon = (SpecialWeaponDescription)SaveAndReopen(form, Path.Combine(root, "laser.specialweapon"));
                    Assert.Equal("Laser", weapon.mTypeName);
                    Assert.Equal(2.5f, weapon.mChargeTime);
                    Assert.True(weapon.mAllowRetargetingWhileFiring);
                    Assert.Equal(12.5f, weapon.mBeamIntensity, 2);
                    Assert.Equal("hud.png", weapon.mHudIcon);
                    // Removing the first element leaves only the second controller.
                    Assert.IsType<TargetAlienControllerDescription>(Assert.Single(weapon.mControllerDescriptions));

                    // A number box given letters leaves the value as it was.
                    Find<TextBox>(Row(form, "mChargeTime"), "textBoxValue").Text = "fast";
                    weapon = (SpecialWeaponDescription)SaveAndReopen(form, Path.Combine(root, "laser.specialweapon"));
                    Assert.Equal(2.5f, weapon.mChargeTime);

                    form.NewAsset(typeof(MissionDescription));
                    // Enum rows are combos whose items are the member names.
                    Find<ComboBox>(Row(form, "mMultiplayerMode")).SelectedItem = "SharedSpace";
                    Find<CheckBox>(Row(form, "mEnabled")).Checked = true;
                    MissionDescription mission = (MissionDescription)SaveAndReopen(form, Path.Combine(root, "m1.mission"));
                    Assert.Equal(MultiplayerMode.SharedSpace, mission.mMultiplayerMode);
                    Assert.True(mission.mMissionCameraSettings.mEnabled);

                    form.NewAsset(typeof(HPAuraDescription));
                    ((ExpandableValueEditorContainer)Row(form, "mFlags")).Expanded = true;
                    // A flags row, once expanded, shows one check box per flag captioned with its
                    // name, and the checked flags are OR'ed together.
                    Find<CheckBox>(Row(form, "mFlags"), "Tower").Checked = true;
                    Find<CheckBox>(Row(form, "mFlags"), "PowerCore").Checked = true;
                    HPAuraDescription aura = (HPAuraDescription)SaveAndReopen(form, Path.Combine(root, "a1.aura"));
                    Assert.Equal(HPAuraFlags.Tower | HPAuraFlags.PowerCore, aura.mFlags);

                    form.NewAsset(typeof(EditorModeSettings));
                    ((ExpandableValueEditorContainer)Row(form, "mGridColorMajor")).Expanded = true;
                    // The colour's 0–255 channels are stored in the asset as floats from 0 to 1.
                    Find<ColorSelectorWithAlpha>(Row(form, "mGridColorMajor")).Color = Color.FromArgb(255, 255, 0, 0);
                    EditorModeSettings mode = (EditorModeSettings)SaveAndReopen(form, Path.Combine(root, "e1.editormode"));
                    Assert.Equal(1f, mode.mGridColorMajor.R, 2);
                    Assert.Equal(0f, mode.mGridColorMajor.G, 2);

                    // A binary asset opens from disk and saves back as binary.
                    AssetModeSettings asset = new AssetModeSettings();
                    asset.mBasePosition = new HPVector3(1, 2, 3);
                    string binary = Path.Combine(root, "b1.assetmode");
                    HPSerializable saved = asset;
                    bool needsSave;
                    // The file is written in binary outside the form, so OpenAsset must recognise
                    // the format on its own.
                    Assert.True(HPSerializable.SerializeBinaryFile(binary, ref saved, true, out needsSave));
                    Assert.True(form.OpenAsset(binary));
                    Find<TextBox>(Row(form, "mBasePosition"), "textBoxY").Text = "5";
                    asset = (AssetModeSettings)SaveAndReopen(form, binary);
                    // The saved file does not begin with '<', so the edited asset was written back
                    // as binary, not XML.
                    Assert.NotEqual((byte)'<', File.ReadAllBytes(binary)[0]);
                    Assert.Equal(new[] { 1f, 5f, 3f }, new[] { asset.mBasePosition.X, asset.mBasePosition.Y, asset.mBasePosition.Z });

                    // A binary file whose first byte (its size's low byte) reads as '<' still opens as binary.
                    string edge = Path.Combine(root, "edge.difficulty");
                    HPSerializable difficulty = new DifficultyDescription();
                    string id = "";
                    // Each pass lengthens the id by one letter and rewrites the file until its
                    // first byte is '<'.
                    do
                    {
                        ((DifficultyDescription)difficulty).mId = id += "a";
                        Assert.True(HPSerializable.SerializeBinaryFile(edge, ref difficulty, true, out needsSave));
                    } while (File.ReadAllBytes(edge)[0] != '<');
                    Assert.True(form.OpenAsset(edge));
                    // Opening the file still returns the id, so a leading '<' alone does not make
                    // the loader treat the file as XML.
                    Assert.Equal(((DifficultyDescription)difficulty).mId, ((DifficultyDescription)form.Asset).mId);

                    // A whole number too large for the grid's int component leaves it as it was.
                    form.NewAsset(typeof(LightBlockEditorProperties));
                    TextBox gridX = Find<TextBox>(Row(form, "mGridCoordinates"), "textBoxX");
                    // Ten digits exceed int's range, so the Enter commit is refused and both the
                    // box and the field stay at 0.
                    gridX.Text = "9999999999";
                    ControlTests.Raise(gridX, "OnKeyPress", new KeyPressEventArgs('\r'));
                    Assert.Equal("0 0", gridX.Text + " " + ((LightBlockEditorProperties)form.Asset).mGridCoordinates.X);
                    form.Close();
                }
            });
        }

        internal static void InvokeClick(Control control)
        {
            // Uses the same reflection as ControlTests.Raise but for OnClick, for picture boxes
            // and labels whose click handlers change lists or open dialogs.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }
    }
}
