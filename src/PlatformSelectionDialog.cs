/*
 * Modal dialog that picks a set of platforms. It shows one check box per platform in
 * SupportedPlatforms, ticked when the platform is in SelectedPlatforms, and, when ShowIPAddresses
 * is set, a text box beside each one holding that platform's address from IPAddresses. The rows
 * are built when the dialog loads, so the properties must be set before ShowDialog. OK writes the
 * ticks back into SelectedPlatforms and the addresses into IPAddresses; Cancel changes neither.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
    public partial class PlatformSelectionDialog : Form
    {
        /// <summary>
        /// Row layout in pixels: the first row's top, the distance between rows, the left of the
        /// check boxes and the left and width of the address boxes.
        /// </summary>
        private const int cFirstRowTop = 12;
        private const int cRowHeight = 26;
        private const int cCheckBoxLeft = 12;
        private const int cCheckBoxWidth = 110;
        private const int cTextBoxLeft = 128;
        private const int cTextBoxWidth = 150;
        private const int cMargin = 12;

        #region Member variables
        private Platform mSupportedPlatforms = Platform.All;
        private Platform mSelectedPlatforms = Platform.Default;
        private PlatformValueString mIPAddresses = null;
        private bool mShowIPAddresses = false;

        /// <summary>
        /// One entry per supported platform, in the order of Platforms.GetValues, filled by
        /// CreateRows.
        /// </summary>
        private List<Platform> mRowPlatforms = new List<Platform>();
        private List<CheckBox> mCheckBoxes = new List<CheckBox>();
        private List<TextBox> mTextBoxes = new List<TextBox>();
        #endregion

        public PlatformSelectionDialog()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// The platforms offered; only the single-bit members set here get a row.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Platform SupportedPlatforms
        {
            get { return mSupportedPlatforms; }
            set { mSupportedPlatforms = value; }
        }

        /// <summary>
        /// Read before the dialog is shown to tick the rows, and written by OK. Bits of platforms
        /// that have no row are kept as they were, so a selection of All stays All when every row
        /// is left ticked.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Platform SelectedPlatforms
        {
            get { return mSelectedPlatforms; }
            set { mSelectedPlatforms = value; }
        }

        /// <summary>
        /// The addresses shown beside the rows. OK writes each edited address into this object
        /// (creating it when null), an empty box marking the platform as unset; nothing is
        /// written while ShowIPAddresses is false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PlatformValueString IPAddresses
        {
            get { return mIPAddresses; }
            set { mIPAddresses = value; }
        }

        public bool ShowIPAddresses
        {
            get { return mShowIPAddresses; }
            set { mShowIPAddresses = value; }
        }
        #endregion

        #region Event handlers
        private void PlatformSelectionDialog_Load(object sender, EventArgs e)
        {
            CreateRows();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Platform selected = mSelectedPlatforms;
            for (int i = 0; i < mRowPlatforms.Count; i++)
            {
                if (mCheckBoxes[i].Checked)
                {
                    selected |= mRowPlatforms[i];
                }
                else
                {
                    selected &= ~mRowPlatforms[i];
                }
            }
            mSelectedPlatforms = selected;

            if (mShowIPAddresses)
            {
                if (mIPAddresses == null)
                {
                    mIPAddresses = new PlatformValueString();
                }

                for (int i = 0; i < mRowPlatforms.Count; i++)
                {
                    string address = mTextBoxes[i].Text.Trim();
                    mIPAddresses.SetValue(mRowPlatforms[i], address.Length > 0 ? address : mIPAddresses.UnsetValue);
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        /// <summary>
        /// Builds a check box (and an address box) per supported platform, then sizes the dialog
        /// to the rows and puts the buttons below them.
        /// </summary>
        private void CreateRows()
        {
            SuspendLayout();

            foreach (Platform platform in Platforms.GetValues(mSupportedPlatforms))
            {
                int row = mRowPlatforms.Count;
                int top = cFirstRowTop + row * cRowHeight;

                CheckBox checkBox = new CheckBox();
                checkBox.AutoSize = false;
                checkBox.Location = new Point(cCheckBoxLeft, top);
                checkBox.Name = "checkBox" + platform.ToString();
                checkBox.Size = new Size(cCheckBoxWidth, 20);
                checkBox.TabIndex = row * 2;
                checkBox.Text = Platforms.GetFriendlyName(platform);
                checkBox.Checked = (mSelectedPlatforms & platform) == platform;

                TextBox textBox = new TextBox();
                textBox.Location = new Point(cTextBoxLeft, top);
                textBox.Name = "textBox" + platform.ToString();
                textBox.Size = new Size(cTextBoxWidth, 20);
                textBox.TabIndex = row * 2 + 1;
                textBox.Text = GetAddress(platform);
                textBox.Visible = mShowIPAddresses;

                Controls.Add(checkBox);
                Controls.Add(textBox);

                mRowPlatforms.Add(platform);
                mCheckBoxes.Add(checkBox);
                mTextBoxes.Add(textBox);
            }

            // The buttons sit under the last row, right-aligned to the widest column shown.
            int width = (mShowIPAddresses ? cTextBoxLeft + cTextBoxWidth : cCheckBoxLeft + cCheckBoxWidth) + cMargin;
            width = Math.Max(width, buttonOK.Width + buttonCancel.Width + 3 * cMargin);
            int buttonTop = cFirstRowTop + mRowPlatforms.Count * cRowHeight + cMargin / 2;

            buttonCancel.Location = new Point(width - cMargin - buttonCancel.Width, buttonTop);
            buttonOK.Location = new Point(buttonCancel.Left - cMargin / 2 - buttonOK.Width, buttonTop);
            buttonOK.TabIndex = mRowPlatforms.Count * 2;
            buttonCancel.TabIndex = mRowPlatforms.Count * 2 + 1;
            ClientSize = new Size(width, buttonTop + buttonOK.Height + cMargin);

            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The platform's own address, or "" when it has none (the default value is not shown).
        /// </summary>
        private string GetAddress(Platform platform)
        {
            if (mIPAddresses == null || !mIPAddresses.PlatformValues.ContainsKey(platform)
                || mIPAddresses.IsUnset(platform))
            {
                return "";
            }

            return mIPAddresses.GetValue(platform);
        }
    }
}
