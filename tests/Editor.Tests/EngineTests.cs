/*
 * Drives the editor's engine link end to end against a stub engine executable found beside the
 * test assembly, which writes each command it receives to a log file. The first test starts the
 * main form with that stub and waits for the connect handshake to appear in the output window. It
 * then checks, through the log and the output, command order, reply expectations, an asset round
 * trip, and rejoining after the engine is stopped and started again. The second test points the
 * settings at a missing executable and checks the error box and the panel state. Both tests run
 * inside Ui.Run and poll with Ui.Pump until a condition holds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DG2Editor;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    public class EngineTests
    {
        private static readonly string sEngine = Path.Combine(Path.GetDirectoryName(typeof(EngineTests).Assembly.Location), "engine_stub");

        /// <summary>
        /// Counts non-overlapping occurrences by how much the text shrinks when they are removed.
        /// For example, "abab" with "ab" gives (4 - 0) / 2 = 2. The output window's whole text is
        /// passed here, so a line logged twice counts twice.
        /// </summary>
        private static int Count(string text, string part)
        {
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }

        [Fact]
        public void EngineLinkCarriesCommandsRepliesAndMessagesAndRejoinsARestartedEngine()
        {
            Ui.Run(delegate
            {
                string root = Ui.NewFolder();
                string log = Path.Combine(root, "engine.log");
                // The form starts the stub with these arguments, and the test starts it again with
                // them after it is stopped, so both runs write the same log and listen on the same
                // port.
                string engineArgs = "-port 4990 -log " + log;
                using (MainForm form = new MainForm(new EditorSettings(new[] { "AssetRoot=" + root, "EngineExe=" + sEngine, "EngineArgs=" + engineArgs, "EnginePort=4990" })))
                {
                    form.Show();
                    Assert.True(form.EngineWindow.IsRunning);
                    Assert.True(Ui.Pump(10000, () => form.OutputWindow.Lines.Contains("Engine command: editorconnected")), form.OutputWindow.Lines);
                    Assert.Contains("Engine: engine_stub: editor connected", form.OutputWindow.Lines);

                    // Commands issued together go out in order, with their payloads.
                    EngineInterface.SendFileLastWriteTime("a.tower", "pc", DateTime.Now);
                    EngineInterface.SerializeClass("a.tower", new byte[] { 1, 2, 3 });
                    EngineInterface.ModeReset();
                    // The log is read only once its last command, modereset, is in it, so the
                    // order check below sees all three commands.
                    Assert.True(Ui.Pump(5000, () => File.ReadAllText(log).Contains("modereset")));
                    string sent = File.ReadAllText(log);
                    Assert.True(sent.IndexOf("filelastwritetime") < sent.IndexOf("serializeclass a.tower") && sent.IndexOf("serializeclass a.tower") < sent.IndexOf("modereset"), sent);

                    // An expected reply clears its expectation; a missing one is reported when its time is up.
                    EngineInterface.SendCommand("ping", "ping", 5);
                    EngineInterface.SendCommand("pong", "never", 0.3);
                    Assert.True(Ui.Pump(5000, () => form.OutputWindow.Lines.Contains("we were expecting from localhost:4990: never")), form.OutputWindow.Lines);
                    Assert.DoesNotContain("expecting from localhost:4990: ping", form.OutputWindow.Lines);

                    // An edit sends the asset; the engine's copy (a binary message) is loaded back into it.
                    string file = Path.Combine(root, "t1.tower");
                    Assert.True(HPXmlSerializer.Save(file, new TowerDescription()));
                    Assert.True(form.OpenAsset(file));
                    TextBox name = EditingTests.Find<TextBox>(EditingTests.Row(form, "mAnimate_Idle"), "textBoxValue");
                    name.Text = "idle2";
                    name.Focus();
                    // OnLeave is protected, so it is called through reflection; the assertion
                    // below shows this is the step that commits the typed text to the asset.
                    typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(name, new object[] { EventArgs.Empty });
                    TowerDescription tower = (TowerDescription)form.Asset;
                    Assert.Equal("idle2", tower.mAnimate_Idle);
                    Assert.True(Ui.Pump(5000, () => File.ReadAllText(log).Contains("serializeclass t1.tower")));
                    // The local value is changed so that only the engine's copy, which still holds
                    // idle2, can bring it back; the text box reading idle2 afterwards shows the
                    // form was refreshed from the loaded data.
                    tower.mAnimate_Idle = "changed here";
                    EngineInterface.GetSerializedClass("t1.tower");
                    Assert.True(Ui.Pump(5000, () => tower.mAnimate_Idle == "idle2"), form.OutputWindow.Lines);
                    Assert.Equal("idle2", name.Text);

                    // A stopped engine is noticed and a restarted one is joined again.
                    foreach (Process engine in Process.GetProcessesByName("engine_stub"))
                        Process.Start("kill", "-TERM " + engine.Id).WaitForExit();
                    // Each stub process above gets SIGTERM through the kill command, which needs a
                    // Unix-like host; WaitForExit waits for kill itself, not for the engine, hence
                    // the polling here.
                    Assert.True(Ui.Pump(15000, () => form.OutputWindow.Lines.Contains("Engine link: Searching...")), form.OutputWindow.Lines);
                    using (Process restarted = Process.Start(sEngine, engineArgs))
                    {
                        // The first handshake is still in the output, so a rejoin shows up as a
                        // second one; the hand-started stub is killed afterwards, because the form
                        // did not start it.
                        Assert.True(Ui.Pump(15000, () => Count(form.OutputWindow.Lines, "Engine command: editorconnected") == 2), form.OutputWindow.Lines);
                        restarted.Kill();
                    }
                    form.Close();
                }
            });
        }

        [Fact]
        public void WrongEnginePathShowsThePanelsErrorAndTheNoEngineLabel()
        {
            Ui.Run(delegate
            {
                string root = Ui.NewFolder();
                using (MainForm form = new MainForm(new EditorSettings(new[] { "AssetRoot=" + root, "EngineExe=" + Path.Combine(root, "no_engine"), "EnginePort=4991" })))
                {
                    string error = null;
                    // The error box appears while the form is being shown, so Answer runs
                    // form.Show and handles the first form whose type name contains MessageBox,
                    // keeping its caption and closing it so Show can return.
                    EditingTests.Answer<Form>(box => { error = box.Text; box.Close(); }, form.Show, f => f.GetType().Name.Contains("MessageBox"));
                    Assert.Equal("Error starting engine process", error);
                    Assert.False(form.EngineWindow.IsRunning);
                    // Find is given no name here and returns a label of the engine panel, which
                    // must be visible once the engine failed to start.
                    Assert.True(EditingTests.Find<Label>(form.EngineWindow).Visible);
                    form.Close();
                }
            });
        }
    }
}
