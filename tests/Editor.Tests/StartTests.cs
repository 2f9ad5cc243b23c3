/*
 * Opens the main window and checks its three docked windows: their dock sides, that each is
 * visible and larger than 100 pixels both ways, and that no two overlap. It then checks the
 * startup line in the output window, that the New submenu has one item per asset type, and that
 * clicking Tower Description creates a tower.
 */
using System.Drawing;
using System.Windows.Forms;
using DG2Editor;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithThreeDockedWindowsApart()
        {
            Ui.Run(delegate
            {
                string root = Ui.NewFolder();
                using (MainForm form = new MainForm(new EditorSettings(new[] { "AssetRoot=" + root, "EnginePort=4999" })))
                {
                    form.Show();
                    // Half a second of messages lets layout settle before bounds are read.
                    Ui.Pump(500);
                    DockableWindow[] windows = { form.EngineWindow, form.PropertiesWindow, form.OutputWindow };
                    Assert.Equal(new[] { DockStyle.Fill, DockStyle.Right, DockStyle.Bottom }, System.Array.ConvertAll(windows, w => w.Dock));
                    for (int i = 0; i < windows.Length; i++)
                    {
                        Assert.True(windows[i].Visible);
                        Assert.True(windows[i].Width > 100 && windows[i].Height > 100, windows[i].Text + " " + windows[i].Bounds);
                        // Starting j at i + 1 checks each of the three pairs once.
                        for (int j = i + 1; j < windows.Length; j++)
                            Assert.False(windows[i].Bounds.IntersectsWith(windows[j].Bounds), windows[i].Bounds + " overlaps " + windows[j].Bounds);
                    }
                    Assert.Contains("Editor started; asset root " + root, form.OutputWindow.Lines);

                    // File > New lists every asset type and makes one.
                    ToolStripMenuItem newMenu = (ToolStripMenuItem)((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[0];
                    // newMenu is the first entry of the first top-level menu.
                    Assert.Equal(MainForm.GetAssetTypes().Count, newMenu.DropDownItems.Count);
                    foreach (ToolStripItem item in newMenu.DropDownItems)
                        if (item.Text == "Tower Description")
                            item.PerformClick();
                    Assert.IsType<TowerDescription>(form.Asset);
                    form.Close();
                }
            });
        }
    }
}
