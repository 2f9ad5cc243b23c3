/*
 * Keeps one color in two forms, hue/sat/val fractions and an ARGB Color, and mirrors it into the
 * hue/sat area, the brightness and alpha sliders, the number boxes and the preview. Every input
 * handler writes into the shared fields, then calls UpdatePropertiesFromHSV or
 * UpdatePropertiesFromColor, which clamp, derive the other form and push both out through
 * UpdateProperties. The mUpdating flag makes either call return at once while an update is
 * running, so writing back into the child controls cannot start a second pass. Each finished pass
 * raises ValueChanged.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace DRARORO
{
    public partial class ColorSelectorWithAlpha : UserControl
    {
        public delegate void valueChanged(object sender, EventArgs e);
        public event valueChanged ValueChanged;
        /// <summary>
        /// HSV state shared by every path: mHue is hue in sixths of the circle (0 to 6, degrees
        /// divided by 60), mSat and mVal are fractions from 0 to 1.
        /// </summary>
        float mVal = 1;
        float mHue;
        float mSat;
        Color mColor = Color.Black;
        /// <summary>
        /// Set only for the length of one update pass; nested update calls see it and return.
        /// </summary>
        bool mUpdating = false;

        public ColorSelectorWithAlpha()
        {
            InitializeComponent();
            intTextBoxHue.Max = 360;
            // Builds the first color from hue 0, sat 0, val 1 and whatever the alpha box holds,
            // then fills every control.
            UpdatePropertiesFromHSV();
        }
        public int Hue
        {
            // Converts sixths back to degrees, so mHue 2.5 gives 150.
            get { return (int) (mHue * 60); }
            set
            {
                float temp = (float)value / 60;
                if (mHue != temp)
                {
                    mHue = temp;
                    UpdatePropertiesFromHSV();
                }
            }
        }
        public int Sat
        {
            // Scaled by the box maximum, which the designer sets to 256, so mSat 0.5 reads as 128.
            get { return (int)(mSat * intTextBoxSat.Max); }
            set
            {
                float temp = (float)value / (float)intTextBoxSat.Max;
                if (mSat!= temp)
                {
                    mSat = temp;
                    UpdatePropertiesFromHSV();
                }
            }
        }
        public float Value
        {
            // Raw brightness fraction, unlike Val, which is scaled to the box range.
            get { return mVal; }
        }
        public int Val
        {
            get { return (int)(mVal * intTextBoxVal.Max); }
            set
            {
                float temp = (float)value / (float)intTextBoxVal.Max;
                if (mVal != temp)
                {
                    mVal = temp;
                    UpdatePropertiesFromHSV();
                }
            }
        }
        public Color Color
        {
            get { return mColor; }
            set
            {
                // Assigning the current color does nothing and raises no event.
                if (mColor != value)
                {
                    mColor = value;
                    UpdatePropertiesFromColor();
                }
            }
        }
        void UpdatePropertiesFromColor()
        {
            if (mUpdating) return;
            mUpdating = true;
            StaticMethods.GetHSVFromRGB(mColor, out mHue, out mSat, out mVal);
            ClampHSV();
            UpdateProperties();
            mUpdating = false;
        }
        void UpdatePropertiesFromHSV()
        {
            if (mUpdating) return;
            mUpdating = true;
            ClampHSV();
            // Opacity is taken from the alpha box, so editing hue, saturation or brightness keeps
            // the current alpha.
            mColor = StaticMethods.GetRGBFromHSV(mHue, mSat, mVal, intTextBoxAlpha.Value);
            UpdateProperties();
            mUpdating = false;
        }
        void UpdateProperties()
        {
            panelColorPreview.BackColor = mColor;
            colorHueSatSelector.Hue = mHue;
            colorHueSatSelector.Sat = mSat;
            colorValueSelector.SetHSVColor(mHue,mSat, mVal);
            intTextBoxHue.Value = (int)(mHue * 60);
            intTextBoxSat.Value = (int)(mSat * intTextBoxSat.Max);
            intTextBoxVal.Value = (int)(mVal * intTextBoxVal.Max);
            intTextBoxRed.Value = mColor.R;
            intTextBoxGreen.Value = mColor.G;
            intTextBoxBlue.Value = mColor.B;
            intTextBoxAlpha.Value = mColor.A;
            // The alpha slider runs inverted: A 255 gives 0 and A 0 gives 1.
            colorAlphaSelector.Value = 1-(float)mColor.A/255;
            // Raised with null event args after every pass, including ones started by the property
            // setters.
            if (ValueChanged != null) ValueChanged(this, null);
        }
        void ClampHSV()
        {
            if (mHue < 0) mHue = 0;
            if (mHue > 6) mHue = 6;
            if (mSat < 0) mSat = 0;
            if (mSat > 1) mSat = 1;
            if (mVal < 0) mVal = 0;
            if (mVal > 1) mVal = 1;
        }
        // Event Handlers
        private void intTextBoxHue_ValueChanged(object sender, EventArgs e)
        {
            // Degrees typed in the box become sixths, so 90 becomes 1.5.
            mHue = (float)intTextBoxHue.Value / 60;
            UpdatePropertiesFromHSV();
        }

        private void intTextBoxSat_ValueChanged(object sender, EventArgs e)
        {
            mSat = (float)intTextBoxSat.Value / (float)intTextBoxSat.Max;
            UpdatePropertiesFromHSV();
        }

        private void intTextBoxVal_ValueChanged(object sender, EventArgs e)
        {
            mVal = (float)intTextBoxVal.Value / (float)intTextBoxVal.Max;
            UpdatePropertiesFromHSV();
        }
        private void colorHueSatSelector_ValueChanged(object sender, EventArgs e)
        {
            mHue = colorHueSatSelector.Hue;
            mSat = colorHueSatSelector.Sat;
            UpdatePropertiesFromHSV();
        }
        private void colorValueSelector_ValueChanged(object sender, EventArgs e)
        {
            mVal = colorValueSelector.Value;
            UpdatePropertiesFromHSV();
        }
        void RGBAChanged()
        {
            // Rebuilds the color from all four boxes at once, so any one channel edit keeps the
            // other three.
            mColor = Color.FromArgb(this.intTextBoxAlpha.Value, this.intTextBoxRed.Value, this.intTextBoxGreen.Value, this.intTextBoxBlue.Value);
            UpdatePropertiesFromColor();
        }

        private void intTextBoxRed_ValueChanged(object sender, EventArgs e)
        {
            RGBAChanged();
        }

        private void intTextBoxGreen_ValueChanged(object sender, EventArgs e)
        {
            RGBAChanged();
        }

        private void intTextBoxBlue_ValueChanged(object sender, EventArgs e)
        {
            RGBAChanged();
        }

        private void intTextBoxAlpha_ValueChanged(object sender, EventArgs e)
        {
            RGBAChanged();
        }

        private void colorAlphaSelector_ValueChanged(object sender, EventArgs e)
        {
            // Undoes the inversion used in UpdateProperties, so a slider at 0.2 gives (int)(0.8 *
            // 255) = 204.
            int v = (int)((1 - colorAlphaSelector.Value) * 255);
            intTextBoxAlpha.Text = v.ToString();
            RGBAChanged();
        }
    }
}
