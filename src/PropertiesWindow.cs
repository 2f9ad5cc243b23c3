/*
 * The docked window that shows the open asset's property rows: every row of the root's Editors in
 * order, one under the other. Rows made later (a list grows) are inserted after the row before them,
 * removed rows leave with their control, and hidden (collapsed) rows take no room.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
    /// <summary>
    /// Shows either the rows of a ValueEditorContainer built from the object passed to ShowObject,
    /// stacked top-down in a flow panel, or a plain description. Both paths call Clear first, which
    /// drops the root and every row. After the first rows are in, the root's EditorAdded event
    /// places each new row after the nearest earlier editor still in the panel.
    /// </summary>
    public class PropertiesWindow : DockableWindow
    {
        #region Member Variables
        private FlowLayoutPanel mRows;
        private Label mDescription;
        private ValueEditorContainer mRoot;
        #endregion

        public PropertiesWindow()
        {
            InitializeComponent();
        }

        #region Properties
        public ValueEditorContainer Root { get { return mRoot; } }
        public GlobalToolTips ToolTips { get; set; }
        #endregion

        #region Public Methods
        public void ShowObject(object owningObject, ValueEditorContainer.ChangeCallback changeCallback)
        {
            Clear();
            mRoot = ValueEditorContainer.Create(owningObject, changeCallback);
            // Layout is held while the first rows are added, so the panel arranges them once.
            mRows.SuspendLayout();
            foreach (ValueEditorContainer row in mRoot.Editors)
                AddRow(row);
            mRows.ResumeLayout();
            // Subscribed after the first rows are added, so the handler only places rows made
            // later.
            mRoot.EditorAdded += mRoot_EditorAdded;
        }

        public void ShowDescription(string description)
        {
            Clear();
            mDescription.Text = description;
            mDescription.Visible = true;
        }
        #endregion

        #region Private Methods
        private void Clear()
        {
            mRoot = null;
            mRows.Controls.Clear();
            mDescription.Visible = false;
        }

        private void AddRow(ValueEditorContainer row)
        {
            mRows.Controls.Add(row);
            // Zero margin stacks the rows with no gap between them.
            row.Margin = new Padding(0);
            if (ToolTips != null && !string.IsNullOrEmpty(row.Description))
            {
                foreach (Control control in row.ToolTipControls)
                    ToolTips.SetProgrammerToolTip(control, row.Description);
            }
        }

        /// <summary>A row made after the tree was shown goes after the nearest row before it that is shown.</summary>
        private void mRoot_EditorAdded(object sender, EditorAddedEventArgs e)
        {
            if (mRoot == null)
                return;
            List<ValueEditorContainer> editors = mRoot.Editors;
            int index = editors.IndexOf(e.NewEditor);
            // Stays 0 when no earlier editor is in the panel, which puts the row first; with
            // editors A, B and new C, where B is absent and A is child 0, the loop skips B and
            // gives position 1.
            int position = 0;
            for (int i = index - 1; i >= 0; i--)
            {
                if (mRows.Controls.Contains(editors[i]))
                {
                    position = mRows.Controls.GetChildIndex(editors[i]) + 1;
                    break;
                }
            }
            AddRow(e.NewEditor);
            // Add appends at the end, so the row is then moved to its computed place.
            mRows.Controls.SetChildIndex(e.NewEditor, position);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mRows = new FlowLayoutPanel();
            this.mDescription = new Label();
            this.SuspendLayout();
            // 
            // mRows
            // 
            this.mRows.AutoScroll = true;
            this.mRows.Dock = DockStyle.Fill;
            this.mRows.FlowDirection = FlowDirection.TopDown;
            this.mRows.Name = "mRows";
            this.mRows.WrapContents = false;
            // 
            // mDescription
            // 
            this.mDescription.Dock = DockStyle.Top;
            this.mDescription.Height = 60;
            this.mDescription.Name = "mDescription";
            this.mDescription.Visible = false;
            // 
            // PropertiesWindow
            // 
            this.ClientSize = new Size(600, 600);
            this.Controls.Add(this.mRows);
            this.Controls.Add(this.mDescription);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "PropertiesWindow";
            this.Text = "Properties";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
