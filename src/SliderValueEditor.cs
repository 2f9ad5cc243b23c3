/*
 * Edits a boxed numeric Value through a float slider. UpdateFormFromValue pushes Value into the
 * slider. Slider changes come back through UpdateValueFromForm, which converts the float to
 * Value's own type and raises the change event only when the result differs. mInRecvUpdate stops
 * the slider's own change event from writing back while the form is being filled.
 */
using System;
using System.Windows.Forms;

namespace DRARORO
{
    public sealed partial class SliderValueEditor : ValueEditor
    {
        public SliderValueEditor()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }


        public Single MinValue
        {
            get { return textEditSlider.Min; }
            set { textEditSlider.Min = value; }
        }

        public Single MaxValue
        {
            get { return textEditSlider.Max; }
            set { textEditSlider.Max = value; }
        }

        public int NumDigits
        {
            get { return textEditSlider.NumDigits; }
            set
            {
                // Only floating-point values get decimal places, and integer types are shown with
                // none.
                if (Value is float || Value is double)
                    textEditSlider.NumDigits = value;
                else
                    textEditSlider.NumDigits = 0;
            }
        }

        public float FloatValue
        {
            get
            {
                // A boxed value unboxes only to its exact type, so each numeric type is tested and
                // cast separately before widening to float.
                var val = Value;
                if (val is int)
                    return (int)val;
                if (val is long)
                    return (long)val;
                if (val is float)
                    return (float)val;
                if (val is short)
                    return (short)val;
                if (val is ulong)
                    return (ulong)val;
                if (val is uint)
                    return (uint)val;
                if (val is ushort)
                    return (ushort)val;
                if (val is byte)
                    return (byte)val;
                if (val is double)
                    return (float)(double)val;
                return (float)val;
            }
        }

        public override void UpdateFormFromValue()
        {
            if (InSendUpdate)
                return;

            mInRecvUpdate = true;
            textEditSlider.Value = FloatValue;
            textEditSlider.Enabled = !ReadOnly;
            mInRecvUpdate = false;
        }

        public override void UpdateValueFromForm()
        {
            var val = Value;
            object newValue = textEditSlider.Value;

            // Convert.ChangeType rounds when the target type is integral, so a slider at 7.6
            // writes 8 into an int Value.
            newValue = Convert.ChangeType(newValue, val.GetType());

            // object.Equals compares the boxed type and content rather than references, so an
            // unchanged number raises no event.
            if (!object.Equals(val, newValue))
            {
                Value = newValue;
                FireValueChangedEvent(val, newValue);
            }
        }

        private void textEditSlider_ValueChanged(object sender, EventArgs e)
        {
            if (!mInRecvUpdate)
                UpdateValueFromForm();
        }
    }
}
