/*
 * The main window: a dockable container holding the engine window (Fill), the properties window
 * (Right) and the output window (Bottom). It opens, creates and saves assets, shows the open asset's
 * property rows, pumps the engine link and the global tool tips from its timer, and is the class
 * that the data classes' drop-down attributes name (DG2Editor.MainForm).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRARORO;

namespace DG2Editor
{
    public partial class MainForm : DockableContainerForm
    {
        #region Member Variables
        /// <summary>
        /// This is static because the static drop-down providers and asset searches read it. It
        /// starts as the working folder and the constructor replaces it with the settings' root.
        /// </summary>
        private static string sAssetRoot = ".";
        private EditorSettings mSettings;
        private Output mOutput = new Output();
        private EngineWindow mEngineWindow;
        private PropertiesWindow mPropertiesWindow;
        private OutputWindow mOutputWindow;
        private GlobalToolTips mToolTips;
        private Timer mTimer;
        private MenuStrip mMenu;
        private ToolStripMenuItem mFileMenu;
        private ToolStripMenuItem mNewMenu;
        private ToolStripMenuItem mWindowMenu;
        private StatusStrip mStatus;
        private ToolStripStatusLabel mEngineStatus;

        /// <summary>
        /// ShowAsset sets the open asset, its file name and its form together. The file name is
        /// null for a new asset or one opened from a pack, and SaveAsset replaces it with the saved
        /// path.
        /// </summary>
        private HPSerializable mAsset;
        private string mAssetFileName;
        /// <summary>
        /// This decides whether SaveAsset writes XML or binary.
        /// </summary>
        private bool mAssetIsXml = true;
        #endregion

        #region Properties
        public EditorSettings Settings { get { return mSettings; } }
        public Output Output { get { return mOutput; } }
        public EngineWindow EngineWindow { get { return mEngineWindow; } }
        public PropertiesWindow PropertiesWindow { get { return mPropertiesWindow; } }
        public OutputWindow OutputWindow { get { return mOutputWindow; } }
        public GlobalToolTips ToolTips { get { return mToolTips; } }
        public HPSerializable Asset { get { return mAsset; } }
        public string AssetFileName { get { return mAssetFileName; } }
        #endregion

        #region Constructor
        public MainForm(EditorSettings settings)
        {
            mSettings = settings;
            // The root is set first because the file-name editor, the file filter, the tool tip
            // path and the drop-down providers below all read it.
            sAssetRoot = settings.AssetRoot;
            InitializeComponent();

            // Every holder of an Output reports into the output window.
            HPSerializable.Output = mOutput;
            HPSerializable.mPersistUnrecognizedXmlNodes = true;
            EngineInterface.Output = mOutput;
            FileHelpers.Output = mOutput;
            ProcessUtils.Output = mOutput;
            FileNameValueEditor.RootDirectory = sAssetRoot;
            FileFilterAttribute.SetAssetDirectory(sAssetRoot);

            mEngineWindow = (EngineWindow)CreateDockableWindow<EngineWindow>(DockStyle.Fill, DockStyle.Fill, this);
            mEngineWindow.Text = "Engine";
            mPropertiesWindow = (PropertiesWindow)CreateDockableWindow<PropertiesWindow>(DockStyle.Right, DockStyle.Right, this);
            mOutputWindow = (OutputWindow)CreateDockableWindow<OutputWindow>(DockStyle.Bottom, DockStyle.Bottom, this);
            mOutputWindow.Listen(mOutput);
            foreach (DockableWindow window in new DockableWindow[] { mEngineWindow, mPropertiesWindow, mOutputWindow })
            {
                // Each iteration takes a local copy, so each Window menu delegate re-shows its own
                // window rather than the last one in the loop.
                DockableWindow shown = window;
                mWindowMenu.DropDownItems.Add(window.Text, null, delegate { shown.Visible = true; });
                window.Show();
            }

            // The tool tips are read from a file in the asset root, and OnFormClosed writes them
            // back through mToolTips.Save.
            mToolTips = new GlobalToolTips(Path.Combine(sAssetRoot, "editor_tool_tips.xml"));
            mToolTips.Output = mOutput;
            mPropertiesWindow.ToolTips = mToolTips;
            // This must come after the tool tips are created, because StartSourceControl hands the
            // Perforce client to mToolTips.
            StartSourceControl();
            Output.Add(mOutput, Output.MessageType.Information, "Editor started; asset root " + sAssetRoot);
        }
        #endregion

        #region Form Events
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            mToolTips.Initialize(this, Keys.Alt | Keys.RButton);
            // The engine link starts before the timer, so the first tick's UpdateEngine finds its
            // handlers registered and a connection already attempted.
            StartEngine();
            mTimer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer stops first so that no tick pumps the engine link after the Shutdown call
            // below.
            mTimer.Stop();
            mToolTips.Save();
            EngineInterface.Shutdown();
            // This passes the same configured executable that StartEngine launched.
            mEngineWindow.KillEngine(mSettings.EngineExe);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// This runs on the UI thread every 50 ms, the interval set in InitializeComponent. Each
        /// tick pumps the engine link, updates the tool tips and flushes the output window.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e)
        {
            UpdateEngine();
            mToolTips.Update();
            mOutputWindow.Flush();
        }
        #endregion

        #region Assets
        /// <summary>
        /// GetAssetTypes fills this once, and nothing in this class resets it.
        /// </summary>
        private static List<HPSerializable> sAssetTypes;

        /// <summary>Every asset type: each serializable class that names a file extension (found once).</summary>
        public static List<HPSerializable> GetAssetTypes()
        {
            if (sAssetTypes != null)
                return sAssetTypes;
            List<HPSerializable> assetTypes = new List<HPSerializable>();
            foreach (Type type in HPSerializable.GetSubclassTypes(typeof(HPSerializable)))
            {
                // Activator.CreateInstance below needs a public parameterless constructor, and
                // GetConstructor(Type.EmptyTypes) finds only public ones, so other types are
                // skipped.
                if (type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                // The list keeps instances rather than types, because FileExtension and
                // DisplayName are read through an instance. The New menu and the extension lookup
                // reuse these instances.
                HPSerializable asset = (HPSerializable)Activator.CreateInstance(type);
                if (!string.IsNullOrEmpty(asset.FileExtension))
                    assetTypes.Add(asset);
            }
            // Sorting by display name, ignoring case, sets the order of the New menu.
            assetTypes.Sort(delegate(HPSerializable a, HPSerializable b) { return string.Compare(a.DisplayName, b.DisplayName, StringComparison.OrdinalIgnoreCase); });
            sAssetTypes = assetTypes;
            return assetTypes;
        }

        /// <summary>The ending of an asset type's file names: "." and its FileExtension.</summary>
        public static string GetAssetFileEnding(HPSerializable asset)
        {
            // Extensions stored with or without a leading dot give the same ending: both "bio" and
            // ".bio" give ".bio".
            return "." + asset.FileExtension.TrimStart('.');
        }

        /// <summary>Reads an asset file of the type, XML (it starts with an XML declaration or &lt;HPXml) or binary, without showing it.</summary>
        public static bool LoadAssetFile(string fileName, Type type, out HPSerializable asset, out bool isXml, out bool needsSave)
        {
            // The whole file is read as text just to inspect its start. Leading whitespace is
            // trimmed, so an indented declaration still counts as XML.
            string text = File.ReadAllText(fileName).TrimStart();
            isXml = text.StartsWith("<?xml") || text.StartsWith("<HPXml");
            // The binary reader fills an instance it is given, while the XML loader creates its
            // own. That is why an instance is made only for binary files.
            asset = isXml ? null : (HPSerializable)Activator.CreateInstance(type);
            bool loaded = isXml ? HPXmlSerializer.Load(fileName, out asset, out needsSave) : HPSerializable.SerializeBinaryFile(fileName, ref asset, false, out needsSave);
            // Loading also fails when the file holds an object of a different type than the
            // extension names.
            return loaded && asset != null && type.IsInstanceOfType(asset);
        }

        /// <summary>The asset type whose extension ends the file name (the longest that does), or null.</summary>
        public static Type GetAssetTypeForFile(string fileName)
        {
            // The longest matching ending wins. For example, with endings ".x.bio" (6 characters)
            // and ".bio" (4), the file "a.x.bio" matches both and gets the first. On equal
            // lengths, the type earlier in display-name order is kept because the comparison is
            // strict.
            Type found = null;
            int foundLength = 0;
            foreach (HPSerializable asset in GetAssetTypes())
            {
                string extension = GetAssetFileEnding(asset);
                if (fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase) && extension.Length > foundLength)
                {
                    found = asset.GetType();
                    foundLength = extension.Length;
                }
            }
            return found;
        }

        public void NewAsset(Type type)
        {
            // A new asset has no file name, so its first Save goes through Save As, and it is
            // marked as XML, so it saves as XML.
            ShowAsset((HPSerializable)Activator.CreateInstance(type), null, true);
        }

        /// <summary>Opens an asset file, binary or XML.</summary>
        public bool OpenAsset(string fileName)
        {
            Type type = GetAssetTypeForFile(fileName);
            if (type == null)
            {
                Output.Add(mOutput, Output.MessageType.Error, "No asset type has the extension of " + fileName);
                return false;
            }
            HPSerializable asset;
            bool isXml, needsSave;
            if (!LoadAssetFile(fileName, type, out asset, out isXml, out needsSave))
            {
                Output.Add(mOutput, Output.MessageType.Error, "Failed to open " + fileName);
                return false;
            }
            // The asset is shown before RequestEngineCopy, which needs mAsset and mAssetFileName
            // set before it asks the engine for its copy.
            ShowAsset(asset, fileName, isXml);
            if (needsSave)
                Output.Add(mOutput, Output.MessageType.Warning, fileName + " was upgraded while loading and needs saving");
            Output.Add(mOutput, Output.MessageType.Information, "Opened " + fileName);
            RequestEngineCopy();
            return true;
        }

        /// <summary>Commits pending edits and saves the open asset, in the form it was opened in.</summary>
        public bool SaveAsset(string fileName)
        {
            if (mAsset == null)
                return false;
            // Values still held in the property rows are pulled into the asset before writing, so
            // uncommitted edits are saved too.
            if (mPropertiesWindow.Root != null)
                mPropertiesWindow.Root.UpdateValuesFromForm();
            // Whether the file exists is checked before writing: an existing file is checked out
            // (or made writable) first, and a new one is added only after it is written.
            bool isNew = !File.Exists(fileName);
            PrepareSourceControl(fileName, isNew);
            bool needsSave;
            // A local copy is used because SerializeBinaryFile takes the asset by ref, so mAsset
            // is never handed over. Its needsSave result is not used.
            HPSerializable asset = mAsset;
            bool saved = mAssetIsXml ? HPXmlSerializer.Save(fileName, mAsset) : HPSerializable.SerializeBinaryFile(fileName, ref asset, true, out needsSave);
            if (!saved)
            {
                Output.Add(mOutput, Output.MessageType.Error, "Failed to save " + fileName);
                return false;
            }
            // This runs only after a successful write, so a failed save adds nothing to source
            // control.
            FinishSourceControl(fileName, isNew);
            // Save As switches the open file, so later Saves and EngineFileName use the new path.
            mAssetFileName = fileName;
            if (mPropertiesWindow.Root != null)
                mPropertiesWindow.Root.ClearChangeIndicators();
            UpdateTitle();
            // This comes after mAssetFileName is updated, so the engine reloads the asset under
            // its saved path.
            AssetSaved();
            Output.Add(mOutput, Output.MessageType.Information, "Saved " + fileName);
            return true;
        }

        public void ShowAsset(HPSerializable asset, string fileName, bool isXml)
        {
            mAsset = asset;
            mAssetFileName = fileName;
            mAssetIsXml = isXml;
            string description = "";
            string editorName = "";
            // Types with an external editor get only a description. Their property rows are not
            // shown and AssetChanged is never hooked up for them.
            if (CustomAssetEditor.IsExternalEditorType(asset.GetType(), ref description, ref editorName))
                mPropertiesWindow.ShowDescription(description);
            else
                mPropertiesWindow.ShowObject(asset, AssetChanged);
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            // For example, a new asset with DisplayName D gives "Editor - new D", and with no
            // asset the title is just "Editor".
            Text = "Editor" + (mAsset == null ? "" : " - " + (mAssetFileName ?? ("new " + mAsset.DisplayName)));
        }
        #endregion

        #region Menu Events
        /// <summary>
        /// This is called from InitializeComponent, so the first GetAssetTypes scan happens while
        /// the menu is built.
        /// </summary>
        private void AddNewMenuItems()
        {
            foreach (HPSerializable asset in GetAssetTypes())
            {
                Type type = asset.GetType();
                // type is declared inside the loop, so each item's delegate creates its own asset
                // type.
                mNewMenu.DropDownItems.Add(asset.DisplayName, null, delegate { NewAsset(type); });
            }
        }

        private void mOpenMenu_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.InitialDirectory = sAssetRoot;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenAsset(dialog.FileName);
            }
        }

        private void mSaveMenu_Click(object sender, EventArgs e)
        {
            // Assets without a file, whether new or opened from a pack, are routed through Save
            // As.
            if (mAssetFileName == null)
                mSaveAsMenu_Click(sender, e);
            else
                SaveAsset(mAssetFileName);
        }

        private void mSaveAsMenu_Click(object sender, EventArgs e)
        {
            if (mAsset == null)
                return;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.InitialDirectory = sAssetRoot;
                // The filter offers only the open asset's extension: a DisplayName D with
                // FileExtension ".bio" gives "D|*.bio".
                dialog.Filter = mAsset.DisplayName + "|*." + mAsset.FileExtension.TrimStart('.');
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveAsset(dialog.FileName);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// This builds the menu, the status strip and the timer in code. The timer is created here
        /// but only started in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.mMenu = new MenuStrip();
            this.mFileMenu = new ToolStripMenuItem("&File");
            this.mNewMenu = new ToolStripMenuItem("&New");
            this.mWindowMenu = new ToolStripMenuItem("&Window");
            this.mStatus = new StatusStrip();
            this.mEngineStatus = new ToolStripStatusLabel();
            this.mTimer = new Timer();
            this.SuspendLayout();
            // 
            // mMenu
            // 
            this.AddNewMenuItems();
            this.mFileMenu.DropDownItems.Add(this.mNewMenu);
            this.mFileMenu.DropDownItems.Add("&Open...", null, new EventHandler(this.mOpenMenu_Click));
            this.mFileMenu.DropDownItems.Add("Open from &pack...", null, new EventHandler(this.mOpenFromPackMenu_Click));
            this.mFileMenu.DropDownItems.Add("&Save", null, new EventHandler(this.mSaveMenu_Click));
            this.mFileMenu.DropDownItems.Add("Save &As...", null, new EventHandler(this.mSaveAsMenu_Click));
            this.mFileMenu.DropDownItems.Add("E&xit", null, delegate { Close(); });
            this.mMenu.Items.Add(this.mFileMenu);
            this.mMenu.Items.Add(this.mWindowMenu);
            this.mMenu.Name = "mMenu";
            // 
            // mStatus
            // 
            this.mEngineStatus.Name = "mEngineStatus";
            this.mEngineStatus.Text = "Engine: not connected";
            this.mStatus.Items.Add(this.mEngineStatus);
            this.mStatus.Name = "mStatus";
            // 
            // mTimer
            // 
            this.mTimer.Interval = 50;
            this.mTimer.Tick += new EventHandler(this.mTimer_Tick);
            // 
            // MainForm
            // 
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.mStatus);
            this.Controls.Add(this.mMenu);
            this.MainMenuStrip = this.mMenu;
            this.Name = "MainForm";
            this.RightDockWidth = 600;
            this.BottomDockHeight = 160;
            this.Text = "Editor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
