/*
 * Holds one colour twice, as hue, saturation and value fields and as an RGB Color, and shows it in
 * a hue/saturation field, a brightness strip, six number boxes and a preview panel. Each edit,
 * whether from a public property or a child control's event, writes one side and then runs
 * UpdatePropertiesFromHSV or UpdatePropertiesFromColor. That method derives the other side, clamps
 * it, pushes every value to the children in UpdateProperties and raises ValueChanged. The shared
 * mUpdating flag stops those pushes from re-entering the same path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
    public partial class ColorSelector : UserControl
    {
        /// <summary>
        /// Hue is kept in sextants from 0 to 6, not in degrees, while saturation and value are kept
        /// from 0 to 1.
        /// </summary>
        private float mHue = 0.0f;
        private float mSat = 0.0f;
        private float mVal = 1.0f;
        private Color mColor = Color.Black;

        /// <summary>
        /// Both update paths return at once while this is true, so a child raising its event during
        /// the push cannot start a second pass.
        /// </summary>
        private bool mUpdating = false;

        public delegate void valueChanged(object sender, EventArgs e);
        public event valueChanged ValueChanged;

        public ColorSelector()
        {
            InitializeComponent();
            intTextBoxHue.Max = 360;
            // Pushes the starting fields to every child and raises ValueChanged once.
            UpdatePropertiesFromHSV();
        }

        public int Hue
        {
            // Converts sextants to whole degrees, truncating, so 2.5 gives 150.
            get { return (int)(mHue * 60); }
            set
            {
                float newHue = (float)value / 60f;
                if (mHue != newHue)
                {
                    mHue = newHue;
                    UpdatePropertiesFromHSV();
                }
            }
        }

        public int Sat
        {
            // Scales by the box's Max, so with the designer's 256 a saturation of 0.5 gives 128.
            get { return (int)(mSat * (float)intTextBoxSat.Max); }
            set
            {
                float newSat = (float)value / (float)intTextBoxSat.Max;
                if (mSat != newSat)
                {
                    mSat = newSat;
                    UpdatePropertiesFromHSV();
                }
            }
        }

        /// <summary>
        /// Gives the unscaled brightness from 0 to 1, while Val gives it scaled to the box.
        /// </summary>
        public float Value
        {
            get { return mVal; }
        }

        public int Val
        {
            get { return (int)(mVal * (float)intTextBoxVal.Max); }
            set
            {
                float newVal = (float)value / (float)intTextBoxVal.Max;
                if (mVal != newVal)
                {
                    mVal = newVal;
                    UpdatePropertiesFromHSV();
                }
            }
        }

        public Color Color
        {
            get { return mColor; }
            set
            {
                if (mColor != value)
                {
                    mColor = value;
                    UpdatePropertiesFromColor();
                }
            }
        }

        private void UpdatePropertiesFromColor()
        {
            if (mUpdating) return;
            mUpdating = true;
            StaticMethods.GetHSVFromRGB(mColor, out mHue, out mSat, out mVal);
            ClampHSV();
            UpdateProperties();
            mUpdating = false;
        }

        private void UpdatePropertiesFromHSV()
        {
            if (mUpdating) return;
            mUpdating = true;
            ClampHSV();
            mColor = StaticMethods.GetRGBFromHSV(mHue, mSat, mVal, 255);
            UpdateProperties();
            mUpdating = false;
        }

        private void UpdateProperties()
        {
            panelColorPreview.BackColor = mColor;
            colorHueSatSelector.Hue = mHue;
            colorHueSatSelector.Sat = mSat;
            colorValueSelector.SetHSVColor(mHue, mSat, mVal);
            intTextBoxHue.Value = (int)(mHue * 60);
            intTextBoxSat.Value = (int)(mSat * (float)intTextBoxSat.Max);
            intTextBoxVal.Value = (int)(mVal * (float)intTextBoxVal.Max);
            intTextBoxRed.Value = (int)(mColor.R);
            intTextBoxGreen.Value = (int)(mColor.G);
            intTextBoxBlue.Value = (int)(mColor.B);
            // The event args are always null, so handlers must not read e.
            if(ValueChanged != null) ValueChanged(this, null);
        }

        private void ClampHSV()
        {
            // Keeps values from properties or boxes that are out of range from reaching the colour
            // conversion.
            if (mHue < 0.0f) mHue = 0.0f;
            if (mHue > 6.0f) mHue = 6.0f;
            if (mSat < 0.0f) mSat = 0.0f;
            if (mSat > 1.0f) mSat = 1.0f;
            if (mVal < 0.0f) mVal = 0.0f;
            if (mVal > 1.0f) mVal = 1.0f;
        }

        private void intTextBoxHue_ValueChanged(object sender, EventArgs e)
        {
            // Converts degrees back to sextants, so 90 becomes 1.5.
            mHue = intTextBoxHue.Value * (1f / 60f);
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

        private void RGBChanged()
        {
            // FromArgb with three values gives an opaque colour and throws if any value is outside
            // 0 to 255, which is the Min and Max the designer sets on these boxes.
            mColor = Color.FromArgb(intTextBoxRed.Value, intTextBoxGreen.Value, intTextBoxBlue.Value);
            UpdatePropertiesFromColor();
        }

        /// <summary>
        /// All three RGB boxes share RGBChanged, so an edit to any one rebuilds the colour from all
        /// three.
        /// </summary>
        private void intTextBoxRed_ValueChanged(object sender, EventArgs e)
        {
            RGBChanged();
        }

        private void intTextBoxGreen_ValueChanged(object sender, EventArgs e)
        {
            RGBChanged();
        }

        private void intTextBoxBlue_ValueChanged(object sender, EventArgs e)
        {
            RGBChanged();
        }
    }
}
