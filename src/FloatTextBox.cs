/*
 * A text box that holds one float between Min and Max and shows it with NumDigits decimals. Typed
 * text is taken only when the user commits it, with Enter or by leaving the box: text that doesn't
 * read as a number puts the old value back, and a number outside the range is clamped to it. A
 * commit that changes the value raises ValueChanged; setting Value, Min, Max or NumDigits from code
 * raises nothing, so an owner can write the value back from its own ValueChanged handler.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace DRARORO
{
    public partial class FloatTextBox : TextBox
    {
        private float mCurrentValue = 0.0f;
        private float mMin = float.MinValue;
        private float mMax = float.MaxValue;
        private uint mNumDigits = 2;
        /// <summary>
        /// The text last written by ShowValue. A commit with unchanged text does nothing, so
        /// tabbing through the box never replaces the value with its rounded display.
        /// </summary>
        private string mLastText = "";
        public delegate void valueChanged(object sender, EventArgs e);

        public FloatTextBox()
        {
            InitializeComponent();

            ShowValue();
        }

        /// <summary>
        /// Stored as given; only the display is rounded to NumDigits decimals.
        /// </summary>
        public float Value
        {
            get { return mCurrentValue; }
            set
            {
                mCurrentValue = value;
                ShowValue();
            }
        }

        /// <summary>
        /// Raising Min above the current value moves the value up to it, without an event.
        /// </summary>
        public float Min
        {
            get { return mMin; }
            set
            {
                mMin = value;
                if (Value < mMin)
                    Value = mMin;
            }
        }

        /// <summary>
        /// Lowering Max below the current value moves the value down to it, without an event.
        /// </summary>
        public float Max
        {
            get { return mMax; }
            set
            {
                mMax = value;
                if (Value > mMax)
                    Value = mMax;
            }
        }

        /// <summary>
        /// Decimals shown, so 1 shows 0.25 as "0.3" (rounded, while Value keeps 0.25).
        /// </summary>
        public uint NumDigits
        {
            get { return mNumDigits; }
            set
            {
                mNumDigits = value;
                ShowValue();
            }
        }

        public event valueChanged ValueChanged;

        #region Members

        private void FloatTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ClampValue();

                // A single-line box would beep on Enter.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void FloatTextBox_Leave(object sender, EventArgs e)
        {
            ClampValue();
        }

        private void ShowValue()
        {
            mLastText = mCurrentValue.ToString("F" + mNumDigits, CultureInfo.CurrentCulture);
            Text = mLastText;
        }

        /// <summary>
        /// Commits the typed text: unreadable text restores the old value, a number is clamped to
        /// Min..Max, and the box is rewritten in the display format. ValueChanged is raised only if
        /// the value changed.
        /// </summary>
        private void ClampValue()
        {
            if (Text != mLastText)
            {
                float result;
                if (!float.TryParse(Text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out result)
                    || float.IsNaN(result))
                {
                    result = mCurrentValue;
                }

                if (result < mMin)
                    result = mMin;

                if (result > mMax)
                    result = mMax;

                bool changed = result != mCurrentValue;
                mCurrentValue = result;
                ShowValue();

                if (changed && ValueChanged != null)
                    ValueChanged(this, null);
            }
        }

        #endregion
    }
}
