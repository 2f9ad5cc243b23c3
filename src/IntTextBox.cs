/*
 * Keeps only integers in a text box. After each key, mouse or text change, it strips the text to
 * digits and an optional leading minus, parses and clamps it to Min..Max, writes it back and
 * raises ValueChanged. mLastText marks text already processed, so unchanged text is skipped.
 */
using System;
using System.Windows.Forms;

namespace DRARORO
{
    public partial class IntTextBox : TextBox
    {
        private int mCurrentValue = 0;
        private int mMin = int.MinValue;
        private int mMax = int.MaxValue;
        private string mLastText = "";
        public delegate void valueChanged(object sender, EventArgs e);

        public IntTextBox()
        {
            InitializeComponent();

            Text = mCurrentValue.ToString();
        }

        public int Value
        {
            get { return mCurrentValue; }
            set
            {
                mCurrentValue = value;
                // Storing the text first makes the resulting TextChanged skip ClampValue. So
                // setting Value neither clamps nor raises ValueChanged.
                mLastText = mCurrentValue.ToString();
                Text = mLastText;
            }
        }

        public int Min
        {
            get { return mMin; }
            set
            {
                mMin = value;
                if (Value < mMin)
                    Value = mMin;
            }
        }

        public int Max
        {
            get { return mMax; }
            set
            {
                mMax = value;
                if (Value > mMax)
                    Value = mMax;
            }
        }

        public event valueChanged ValueChanged;

        #region Members

        private void IntTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            ClampValue();
        }

        private void IntTextBox_TextChanged(object sender, EventArgs e)
        {
            ClampValue();
        }

        private void IntTextBox_MouseUp(object sender, MouseEventArgs e)
        {
            ClampValue();
        }

        private void ClampValue()
        {
            if (Text != mLastText)
            {
                mLastText = Text;
                var val = "";

                // A minus is kept only as the first accepted character, and only when Min is
                // negative. With Min -10, "a-1b2" becomes "-12" and is then clamped to -10.
                foreach (var c in Text)
                    if ((c >= '0' && c <= '9') || (c == '-' && val.Length == 0 && mMin < 0))
                        val = val + c;

                int result = 0;
                result = 0;
                // Empty text or a bare minus stays 0. Digits that overflow Int32 become Min or Max
                // according to the sign.
                if (val.Length > 0 && val != "-" && !Int32.TryParse(val, out result))
                    result = val[0] == '-' ? mMin : mMax;

                if (result < mMin)
                    result = mMin;

                if (result > mMax)
                    result = mMax;

                // Assigning Text re-enters this method through TextChanged. mLastText still holds
                // the raw text, so the cleaned text is processed once more.
                Text = result.ToString();
                mCurrentValue = result;

                if (ValueChanged != null)
                    ValueChanged(this, null);
            }
        }

        #endregion
    }
}
