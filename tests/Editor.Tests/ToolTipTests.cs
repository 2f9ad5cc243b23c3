/*
 * Edits a tool tip on the output window's text box through the editor's edit dialog, then closes
 * the form so the tips are written to editor_tool_tips.xml in the asset root. A second form with
 * the same settings must load the text and pop the tip up. Both forms run on the UI thread through
 * Ui.Run, and private and protected members are reached by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DG2Editor;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    public class ToolTipTests
    {
        [Fact]
        public void EditedToolTipIsSavedOnExitAndLoadedAgain()
        {
            Ui.Run(delegate
            {
                string root = Ui.NewFolder();
                string[] args = { "AssetRoot=" + root, "EnginePort=4997" };
                using (MainForm form = new MainForm(new EditorSettings(args)))
                {
                    form.Show();
                    Ui.Pump(200);
                    // The program's keys are Alt+right click; the modifier can't be held down here.
                    form.ToolTips.EditDialogKeys = Keys.RButton;
                    TextBox target = EditingTests.Find<TextBox>(form.OutputWindow);
                    // The second delegate calls the protected OnMouseDown with a right click at
                    // (5, 5), which opens the dialog; the first fills it in and accepts it.
                    EditingTests.Answer<SimpleTextInputBox>(box => { box.InputText = "Messages from every part"; box.AcceptButton.PerformClick(); },
                        () => typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) }));
                    form.Close();
                }
                // The file is checked only after Close, showing the tips are saved on exit.
                Assert.Contains("Messages from every part", File.ReadAllText(Path.Combine(root, "editor_tool_tips.xml")));

                using (MainForm form = new MainForm(new EditorSettings(args)))
                {
                    form.Show();
                    ToolTip toolTip = (ToolTip)typeof(GlobalToolTips).GetField("mToolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.ToolTips);
                    TextBox target = EditingTests.Find<TextBox>(form.OutputWindow);
                    // Loading may finish after Show returns, so messages are pumped for up to two
                    // seconds until the text appears.
                    Assert.True(Ui.Pump(2000, () => toolTip.GetToolTip(target) == "Messages from every part"));
                    // It shows when the mouse rests on the control, though the docked window's form is never the active one.
                    bool shown = false;
                    // Only popups for the target box set the flag.
                    toolTip.Popup += (s, e) => shown |= e.AssociatedControl == target;
                    ControlTests.Raise(target, "OnMouseEnter", EventArgs.Empty);
                    Assert.True(Ui.Pump(5000, () => shown));
                    form.Close();
                }
            });
        }
    }
}
