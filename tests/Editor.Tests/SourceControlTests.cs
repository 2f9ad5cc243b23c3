/*
 * Drives the editor's Perforce support against a p4 program kept beside the test assembly, whose
 * state lives in a fresh folder named by P4STUB_DIR. P4 runs that program directly to set up
 * clients, depot files and connection state; NewWorkspace must run first in each test so PATH and
 * the state folder are in place. One test saves through MainForm and reads state.json to see each
 * file's action and changelist; the other calls Perforce methods one by one and checks files on
 * disk and the raised events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DG2Editor;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    /// <summary>Source control through Perforce, with the p4 stand-in first on the PATH and its state in a new folder.</summary>
    public class SourceControlTests
    {
        /// <summary>
        /// Folder of the test assembly, where the p4 program sits.
        /// </summary>
        private static readonly string sBin = Path.GetDirectoryName(typeof(SourceControlTests).Assembly.Location);

        private static string P4(string args)
        {
            // Output is read to the end before WaitForExit, so a full output pipe cannot leave
            // both processes waiting on each other.
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(sBin, "p4"), args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p4 = Process.Start(info))
            {
                string output = p4.StandardOutput.ReadToEnd();
                p4.WaitForExit();
                return output;
            }
        }

        /// <summary>A client ws1 (and ws2) rooted at a new folder, for user bob.</summary>
        private static string NewWorkspace()
        {
            // Prepending puts this p4 ahead of any other on the PATH of this process and of the
            // processes it starts.
            Environment.SetEnvironmentVariable("PATH", sBin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            // A new state folder per call, so no clients or depot files carry over between tests.
            Environment.SetEnvironmentVariable("P4STUB_DIR", Ui.NewFolder());
            string root = Ui.NewFolder();
            P4("stub client ws1 " + root + " bob");
            P4("stub client ws2 " + Ui.NewFolder() + " bob");
            P4("set P4CLIENT=ws1");
            P4("set P4USER=bob");
            return root;
        }

        [Fact]
        public void SavingAddsNewAssetsAndChecksOutExistingOnesInTheEditorsChangelist()
        {
            Ui.Run(delegate
            {
                string root = NewWorkspace();
                string existing = Path.Combine(root, "old.tower");
                Assert.True(HPXmlSerializer.Save(existing, new TowerDescription()));
                P4("stub depot " + existing + " 1");
                // Registering the file in the depot left it read-only, as a file that is not
                // checked out.
                Assert.True(new FileInfo(existing).IsReadOnly);
                using (MainForm form = new MainForm(new EditorSettings(new[] { "AssetRoot=" + root, "SourceControl=true", "EnginePort=4995" })))
                {
                    form.NewAsset(typeof(TowerDescription));
                    Assert.True(form.SaveAsset(Path.Combine(root, "new.tower")));
                    Assert.True(form.OpenAsset(existing));
                    Assert.True(form.SaveAsset(existing));
                    string change;
                    Assert.True(form.P4.ChangelistExists("Editor changes", out change));
                    // Spaces and newlines are removed so the substring checks do not depend on how
                    // the JSON is laid out.
                    string state = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("P4STUB_DIR"), "state.json")).Replace(" ", "").Replace("\n", "");
                    Assert.Contains("\"//depot/new.tower\":{\"action\":\"add\",\"change\":\"" + change + "\"", state);
                    Assert.Contains("\"//depot/old.tower\":{\"action\":\"edit\",\"change\":\"" + change + "\"", state);
                    Assert.True(form.P4.FileExists(existing));
                    form.Close();
                }
            });
        }

        [Fact]
        public void PerforceRevertsDeletesMovesSwitchesClientsAndFollowsTheServer()
        {
            string root = NewWorkspace();
            Perforce p4 = new Perforce();
            p4.UpdateClientAndUser();
            Assert.Equal("ws1", p4.Client);
            Assert.Equal(root, p4.GetClientRoot());
            string change = p4.GetChangeList("Moves");
            string a = Path.Combine(root, "a.txt"), b = Path.Combine(root, "b.txt"), c = Path.Combine(root, "c.txt");
            foreach (string file in new[] { a, b })
            {
                File.WriteAllText(file, "one");
                P4("stub depot " + file + " 1");
            }
            Assert.True(p4.CheckOutFile(a, change));
            File.WriteAllText(a, "two");
            Assert.True(p4.RevertFile(a));
            // Reverting brings back the depot content and drops the local "two".
            Assert.Equal("one", File.ReadAllText(a));
            Assert.True(p4.DeleteFile(a, change));
            Assert.False(File.Exists(a));
            Assert.True(p4.MoveFile(b, c, change));
            Assert.True(File.Exists(c) && !File.Exists(b));

            Assert.Equal(new List<string> { "ws1", "ws2" }, p4.GetClients());
            p4.SetCurrentClient("ws2");
            Assert.Equal("ws2", p4.Client);
            // Back to ws1 so later calls use the first client, whose root holds the files.
            p4.SetCurrentClient("ws1");

            // A newer build of the program in the depot is noticed (the name is looked up in the current folder).
            string program = Path.GetFileName(System.Windows.Forms.Application.ExecutablePath);
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = root;
            try
            {
                // With the two numbers equal no newer version is reported; raising the first to 6
                // makes one reported.
                P4("stub depot " + Path.Combine(root, program) + " 5 5");
                Assert.False(p4.CheckForNewAppVersion("Editor"));
                P4("stub depot " + Path.Combine(root, program) + " 6 5");
                Assert.True(p4.CheckForNewAppVersion("Editor"));
            }
            finally
            {
                // The current directory is process-wide, so it is restored even when an assertion
                // fails.
                Environment.CurrentDirectory = folder;
            }

            List<string> events = new List<string>();
            p4.OnDisconnected += delegate { events.Add("disconnected"); };
            p4.OnReconnected += delegate { events.Add("reconnected"); };
            // Each change of state is seen on the next command, so one call offline and one online
            // give exactly one event of each kind, in that order.
            P4("stub offline");
            p4.GetClientRoot();
            P4("stub online");
            p4.GetClientRoot();
            Assert.Equal(new List<string> { "disconnected", "reconnected" }, events);
        }
    }
}
