/*
 * Edits an HPVector2 through two text boxes. UpdateFormFromValue copies the value's components
 * into the boxes. UpdateValueFromForm parses them back when the user presses Enter in, or leaves,
 * either box, and raises a change event only when a component actually changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRARORO;

namespace DRARORO
{
    /// <summary>
    /// Control for editing the X and Y components of a HPVector2 value.
    /// </summary>
    public partial class HPVector2ValueEditor : ValueEditor
    {
        public HPVector2ValueEditor()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            InitializeComponent();
        }

        public override void UpdateFormFromValue()
        {
            if (InSendUpdate) return;

            // Marks that the boxes are being set from the value rather than by typing.
            mInRecvUpdate = true;

            // Value must be an HPVector2; otherwise v2 is null and the next line throws.
            HPVector2 v2 = Value as HPVector2;
            textBoxX.Text = v2.X.ToString();
            textBoxY.Text = v2.Y.ToString();
            Enabled = !ReadOnly;

            mInRecvUpdate = false;
        }

        public override void UpdateValueFromForm()
        {
            if (InSendUpdate) return;

            HPVector2 v = Value as HPVector2;
            // Snapshot of the old components, compared below and passed to the change event as the
            // previous value.
            HPVector2 v2 = new HPVector2(v.X, v.Y);

            float f;
            // Text that does not parse is replaced with the current component, so the box never
            // keeps an invalid entry.
            if (Single.TryParse(textBoxX.Text, out f))
                v.X = f;
            else
                textBoxX.Text = v.X.ToString();

            if (Single.TryParse(textBoxY.Text, out f))
                v.Y = f;
            else
                textBoxY.Text = v.Y.ToString();

            if (!HPVector2.Equivalent(v2, v))
            {
                Value = v;
                FireValueChangedEvent(v2, v);
            }
        }

        private void textBoxX_Leave(object sender, EventArgs e)
        {
            UpdateValueFromForm();
        }

        private void textBoxX_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (Char)Keys.Enter)
            {
                UpdateValueFromForm();
            }
        }

        private void textBoxY_Leave(object sender, EventArgs e)
        {
            UpdateValueFromForm();
        }

        private void textBoxY_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (Char)Keys.Enter)
            {
                UpdateValueFromForm();
            }
        }
    }
}
