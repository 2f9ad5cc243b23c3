/*
 * A plain modal dialog that lists strings and lets the user pick one, for example the subtype of a
 * new list element. OK is enabled only while an item is selected, so after DialogResult.OK the
 * selectedIndex is always a valid index into the list passed to populateList. Double-clicking an
 * item also confirms it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRARORO
{
    /// <summary>
    /// Call populateList before ShowDialog. After DialogResult.OK, read selectedIndex to find the
    /// chosen entry of that same list.
    /// </summary>
    public class ListSelectionDialog : Form
    {
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private ListBox listBoxItems;
        private Button buttonOK;
        private Button buttonCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBoxItems = new System.Windows.Forms.ListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxItems
            // 
            this.listBoxItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxItems.FormattingEnabled = true;
            this.listBoxItems.IntegralHeight = false;
            this.listBoxItems.Location = new System.Drawing.Point(12, 12);
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.Size = new System.Drawing.Size(360, 208);
            this.listBoxItems.TabIndex = 0;
            this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.listBoxItems_SelectedIndexChanged);
            this.listBoxItems.DoubleClick += new System.EventHandler(this.listBoxItems_DoubleClick);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(216, 226);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 226);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ListSelectionDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListSelectionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Type";
            this.ResumeLayout(false);
        }

        #endregion

        public ListSelectionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Index of the chosen item in the list given to populateList, or -1 while none is chosen.
        /// </summary>
        public int selectedIndex
        {
            // This reads the list box directly, so the value follows whatever the user last
            // selected and is -1 whenever the list is empty.
            get { return listBoxItems.SelectedIndex; }
        }

        /// <summary>
        /// Replaces the items with the given strings, in order, and selects the first one.
        /// </summary>
        public void populateList(List<string> items)
        {
            // Clearing first makes a second call replace the items instead of appending to them.
            listBoxItems.Items.Clear();
            foreach (string item in items)
                listBoxItems.Items.Add(item);

            // Setting index 0 raises SelectedIndexChanged, which enables OK. With no items, OK
            // keeps its disabled default, so only Cancel or closing the window ends the dialog.
            if (listBoxItems.Items.Count > 0)
                listBoxItems.SelectedIndex = 0;
        }

        private void listBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This ties OK to the selection. Because OK is also the AcceptButton, pressing Enter
            // with nothing selected does nothing.
            buttonOK.Enabled = listBoxItems.SelectedIndex >= 0;
        }

        private void listBoxItems_DoubleClick(object sender, EventArgs e)
        {
            // A double-click confirms only under the same rule that enables OK.
            if (listBoxItems.SelectedIndex >= 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
