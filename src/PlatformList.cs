/*
 * Shows the selected platforms as comma-separated friendly names in a read-only, single-line rich
 * text box placed after a clickable label. Clicking either control opens PlatformSelectionDialog,
 * which is given the shared supported set, the current selection and the IP addresses. When the
 * dialog closes, the selection is taken back, the IP addresses too if Auditioning is on, the list is redrawn and
 * ValueChanged is raised. In auditioning mode, each platform name can be drawn in a colour set
 * through SetPlatformColor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DRARORO
{
    /// <summary>
    /// User control class used to display platform names.
    /// </summary>
    public class PlatformList : System.Windows.Forms.UserControl
    {
        #region Events
        public event System.EventHandler ValueChanged;
        #endregion

        #region Member variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelPlatforms;
        private System.Windows.Forms.RichTextBox richTextBoxPlatforms;

        /// <summary>
        /// Defaults to every platform until a caller assigns a selection.
        /// </summary>
        private Platform mSelectedPlatforms = Platform.All;
        private PlatformValueString mIPAddresses = new PlatformValueString();
        /// <summary>
        /// Per-platform text colours; entries are stored and drawn only while Auditioning is true.
        /// </summary>
        private Dictionary<Platform, Color> mPlatformColor = new Dictionary<Platform, Color>();
        private bool mAuditioning = false;
        #endregion

        public PlatformList()
        {
            InitializeComponent();
        }

        private void PlatformList_Load(object sender, System.EventArgs e)
        {
            Label = "Platforms:";
            UpdatePlatformList();
        }

        #region Platform reflected getters and setters
        /// <summary>
        /// Static, so one supported set is shared by every PlatformList and every dialog they open;
        /// hidden from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public static Platform SupportedPlatforms
        {
            set { mSupportedPlatforms = value; }
            get { return mSupportedPlatforms; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Platform SelectedPlatforms
        {
            // Assigning a selection redraws the list at once.
            set { mSelectedPlatforms = value; UpdatePlatformList(); }
            get { return mSelectedPlatforms; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PlatformValueString IPAddresses
        {
            set { mIPAddresses = value; }
            get { return mIPAddresses; }
        }

        public bool Auditioning
        {
            get { return mAuditioning; }
            // Changing this does not redraw; colours appear or disappear at the next
            // UpdatePlatformList.
            set { mAuditioning = value; }
        }
        #endregion

        public string Label
        {
            get { return labelPlatforms.Text; }
            set
            {
                labelPlatforms.Text = value;
                // Keeps the names directly after the auto-sized label; for example, a label at 0
                // with width 53 puts the box at 53.
                richTextBoxPlatforms.Left = labelPlatforms.Left + labelPlatforms.Width;
            }
        }

        public void SetPlatformColor(Platform p, Color color)
        {
            // Calls made while not auditioning are dropped, not stored for later.
            if (!Auditioning)
                return;
            if (mPlatformColor.ContainsKey(p))
            {
                // An unchanged colour skips the redraw.
                if (mPlatformColor[p] == color)
                    return;
            }
            mPlatformColor[p] = color;
            UpdatePlatformList();
        }

        #region Event handlers
        private void richTextBoxPlatforms_Click(object sender, System.EventArgs e)
        {
            ShowDialog();
        }

        private void labelPlatforms_Click(object sender, System.EventArgs e)
        {
            ShowDialog();
        }

        private void ShowDialog()
        {
            PlatformSelectionDialog dialog = new PlatformSelectionDialog();
            dialog.SupportedPlatforms = SupportedPlatforms;
            dialog.SelectedPlatforms = SelectedPlatforms;
            dialog.IPAddresses = IPAddresses;
            dialog.ShowIPAddresses = Auditioning;
            if (Auditioning)
                dialog.IPAddresses = IPAddresses;
            Point p = PointToScreen(Point.Empty);
            dialog.SetDesktopLocation(p.X, p.Y);

            // Modal; the dialog result is not checked, so the steps below run however the dialog
            // was closed.
            dialog.ShowDialog();

            SelectedPlatforms = dialog.SelectedPlatforms;
            if (this.Auditioning)
                this.IPAddresses = dialog.IPAddresses;
            dialog.Dispose();

            UpdatePlatformList();
            if (ValueChanged != null)
            {
                // Sender is this control and the event args are null, so handlers must not use e.
                ValueChanged(this, null);
            }
        }

        private void UpdatePlatformList()
        {
            // Rebuilds the text by moving the caret to the end, setting the selection colour, then
            // inserting each name, so each name keeps its own colour.
            richTextBoxPlatforms.Text = "";
            Color black = Color.Black;
            foreach (Platform p in Platforms.GetValues(SelectedPlatforms))
            {
                Color c = black;
                if (Auditioning)
                {
                    if (mPlatformColor.ContainsKey(p))
                        c = mPlatformColor[p];
                }
                int start = richTextBoxPlatforms.TextLength;
                richTextBoxPlatforms.SelectionStart = start;
                richTextBoxPlatforms.SelectionColor = c;
                richTextBoxPlatforms.SelectedText += Platforms.GetFriendlyName(p) + ", ";
            }
            if (richTextBoxPlatforms.Text.EndsWith(", "))
            {
                // Trims the last separator, so "A, B, " becomes "A, B"; an empty selection leaves
                // the box empty.
                richTextBoxPlatforms.Select(richTextBoxPlatforms.TextLength - 2, 2);
                richTextBoxPlatforms.SelectedText = "";
            }
        }
        #endregion

        #region Comopnent Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPlatforms = new System.Windows.Forms.Label();
            this.richTextBoxPlatforms = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // labelPlatforms
            // 
            this.labelPlatforms.AutoSize = true;
            this.labelPlatforms.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelPlatforms.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPlatforms.ForeColor = System.Drawing.Color.Blue;
            this.labelPlatforms.Location = new System.Drawing.Point(0, 4);
            this.labelPlatforms.Name = "labelPlatforms";
            this.labelPlatforms.Size = new System.Drawing.Size(53, 13);
            this.labelPlatforms.TabIndex = 0;
            this.labelPlatforms.Text = "Platforms:";
            this.labelPlatforms.Click += new System.EventHandler(this.labelPlatforms_Click);
            // 
            // richTextBoxPlatforms
            // 
            this.richTextBoxPlatforms.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxPlatforms.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxPlatforms.Cursor = System.Windows.Forms.Cursors.Default;
            this.richTextBoxPlatforms.Location = new System.Drawing.Point(59, 4);
            this.richTextBoxPlatforms.Multiline = false;
            this.richTextBoxPlatforms.Name = "richTextBoxPlatforms";
            this.richTextBoxPlatforms.ReadOnly = true;
            this.richTextBoxPlatforms.Size = new System.Drawing.Size(676, 19);
            this.richTextBoxPlatforms.TabIndex = 2;
            this.richTextBoxPlatforms.Text = "Junk, Foo, Bar";
            this.richTextBoxPlatforms.Click += new System.EventHandler(this.richTextBoxPlatforms_Click);
            // 
            // PlatformList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBoxPlatforms);
            this.Controls.Add(this.labelPlatforms);
            this.Name = "PlatformList";
            this.Size = new System.Drawing.Size(226, 21);
            this.Load += new System.EventHandler(this.PlatformList_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

        /// <summary>
        /// Starts as every platform; assignments through SupportedPlatforms affect all instances.
        /// </summary>
        private static Platform mSupportedPlatforms = Platform.All;
    }
}
