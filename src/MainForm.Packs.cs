/*
 * The main window's File > Open from pack: a pack root is chosen, its index files are read (as
 * written, or byte-swapped when they don't read so), the child files matching a pattern are listed,
 * and the chosen one is imported as an asset and shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRARORO;
using DRARORO.PackFiles;

namespace DG2Editor
{
    public partial class MainForm
    {
        #region Pack Files
        public List<ChildFile> FindPackChildFiles(string packRoot, string pattern)
        {
            // The index is tried as written first, then byte-swapped. The first reading that
            // registers at least one pack file set is used, so a pack that reads unswapped is
            // never tried swapped.
            foreach (bool swapBytes in new bool[] { false, true })
            {
                // Each attempt gets its own manager and reader, so nothing carries over from a
                // failed reading.
                PackFileManager manager = new PackFileManager();
                manager.PackFileReader = new PackFileReader(packRoot, swapBytes);
                if (manager.AddExistingPackFileSets() > 0)
                    return manager.FindChildFilesByName(pattern);
            }
            // This is reached only when neither byte order finds a set. Returning an empty list
            // lets the caller show an empty picker, where OK stays disabled.
            Output.Add(mOutput, Output.MessageType.Error, "No pack index found in " + packRoot);
            return new List<ChildFile>();
        }

        public bool OpenPackChild(ChildFile childFile)
        {
            HPSerializable asset = null;
            // A read that reports success but leaves the asset null is also treated as a failure.
            if (!childFile.GetAsset(ref asset) || asset == null)
            {
                Output.Add(mOutput, Output.MessageType.Error, "Failed to read " + childFile.FileName + " from its pack");
                return false;
            }
            // The asset is shown with no file name, so Save goes through Save As. It is also
            // marked binary (isXml false), so saving it writes the binary form.
            ShowAsset(asset, null, false);
            Output.Add(mOutput, Output.MessageType.Information, "Opened " + childFile.FileName + " from its pack");
            return true;
        }

        private void mOpenFromPackMenu_Click(object sender, EventArgs e)
        {
            string packRoot;
            using (FolderBrowserDialog folder = new FolderBrowserDialog())
            {
                folder.SelectedPath = sAssetRoot;
                if (folder.ShowDialog(this) != DialogResult.OK)
                    return;
                packRoot = folder.SelectedPath;
            }
            SimpleTextInputBox patternBox = new SimpleTextInputBox();
            patternBox.Text = "Child files matching";
            // The default pattern "*" lists every child file.
            patternBox.InputText = "*";
            if (patternBox.ShowDialog(this) != DialogResult.OK)
                return;
            List<ChildFile> childFiles = FindPackChildFiles(packRoot, patternBox.InputText);
            List<string> names = childFiles.ConvertAll(delegate(ChildFile childFile) { return childFile.FileName; });
            ListSelectionDialog list = new ListSelectionDialog();
            list.Text = "Open from pack";
            list.populateList(names);
            // names is built from childFiles in the same order and length, so the index maps
            // straight back. The bounds check guards that index before it is used.
            if (list.ShowDialog(this) == DialogResult.OK && list.selectedIndex >= 0 && list.selectedIndex < childFiles.Count)
                OpenPackChild(childFiles[list.selectedIndex]);
        }
        #endregion
    }
}
