/*
 * Shows a vertical strip whose color runs from value 0 at the top to value 1 at the bottom for the
 * current hue and saturation, with a triangle marker at the selected value. Setting hue or
 * saturation, through SetHSVColor or the properties, clamps them and rebuilds a 1-by-256 bitmap
 * that Paint stretches into the left half of the control. A left-button press or drag passes the
 * mouse Y to UpdateValue, which turns it into a 0..1 value, repaints and raises ValueChanged. The
 * mMouseDown flag, set on press and cleared on release, is what lets move events keep tracking.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

#endregion

namespace DRARORO
{
    public class ColorValueSelector : UserControl
    {
        #region Events

        public event valueChanged ValueChanged;

        #endregion

        #region Constructor

        public ColorValueSelector()
        {
            InitializeComponent();
            // Hue starts at its maximum of 6 and saturation at 0, so a gradient exists before any
            // color is set.
            mHue = cMaxHue;
            mSat = 0.0f;
            UpdateImage();
        }

        #endregion

        #region Delegates

        public delegate void valueChanged(object sender, EventArgs e);

        #endregion

        #region Variables declaration

        private const float cMaxHue = 6.0f;
        private const float cMaxSat = 1.0f;
        private const float cMaxVal = 1.0f;
        private const int cImageHeight = 256;

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && mPreviewImage != null)
            {
                mPreviewImage.Dispose();
                mPreviewImage = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            DoubleBuffered = true;
            Name = "ColorValueSelector";
            Size = new Size(28, 107);
            MouseDown += ColorValueSelector_MouseDown;
            MouseMove += ColorValueSelector_MouseMove;
            Paint += ColorValueSelector_Paint;
            MouseUp += ColorValueSelector_MouseUp;
            ResumeLayout(false);
        }

        /// <summary>
        /// Clamps hue to 0..6 and saturation and value to 0..1, then rebuilds the gradient once;
        /// for example (7, -1, 0.5) stores 6, 0 and 0.5. Unlike a mouse change, it raises no
        /// ValueChanged.
        /// </summary>
        public void SetHSVColor(float hue, float sat, float value)
        {
            float _hue = hue;
            if (_hue < 0.0f)
            {
                _hue = 0.0f;
            }
            if (_hue > cMaxHue)
            {
                _hue = cMaxHue;
            }
            mHue = _hue;

            float _sat = sat;
            if (_sat < 0.0f)
            {
                _sat = 0.0f;
            }
            if (_sat > cMaxSat)
            {
                _sat = cMaxSat;
            }
            mSat = _sat;

            float _value = value;
            if (_value < 0.0f)
            {
                _value = 0.0f;
            }
            if (_value > cMaxVal)
            {
                _value = cMaxVal;
            }
            mVal = _value;

            UpdateImage();
        }

        #endregion

        #region properties

        public float Hue
        {
            get { return mHue; }
            set
            {
                float newHue = value;
                if (newHue < 0.0f)
                {
                    newHue = 0.0f;
                }
                if (newHue > cMaxHue)
                {
                    newHue = cMaxHue;
                }
                mHue = newHue;
                UpdateImage();
            }
        }


        public float Sat
        {
            get { return mSat; }
            set
            {
                float newSat = value;
                if (newSat < 0.0f)
                {
                    newSat = 0.0f;
                }
                if (newSat > cMaxSat)
                {
                    newSat = cMaxSat;
                }
                mSat = newSat;
                UpdateImage();
            }
        }


        /// <summary>
        /// Only repaints: the gradient does not depend on value, so no rebuild is needed, and no
        /// ValueChanged is raised.
        /// </summary>
        public float Value
        {
            get { return mVal; }
            set
            {
                mVal = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Row y holds value y/256, so row 0 is value 0 and row 255 is about 0.996. The bitmap is
        /// created once and reused on later calls.
        /// </summary>
        private void UpdateImage()
        {
            if (mPreviewImage == null)
            {
                mPreviewImage = new Bitmap(1, cImageHeight);
            }

            float stepsize = 1.0f/((float) cImageHeight);
            for (int y = 0; y < cImageHeight; y++)
            {
                Color c = StaticMethods.GetRGBFromHSV(mHue, mSat, y*stepsize, 255);
                mPreviewImage.SetPixel(0, y, c);
            }

            Invalidate();
        }

        /// <summary>
        /// For the default width of 28, TriangleSize is 12 and VerticalPadding is 14.
        /// </summary>
        private int TriangleSize
        {
            get { return Width/2 - 2; }
        }

        private int VerticalPadding
        {
            get { return Width/2; }
        }

        #endregion

        #region Member vars

        private IContainer components = null;
        private Bitmap mPreviewImage;
        private bool mMouseDown;
        private float mHue;
        private float mSat;
        private float mVal;

        #endregion

        #region Painting and mouse events

        private void ColorValueSelector_Paint(object sender, PaintEventArgs e)
        {
            int halfWidth = Width/2;
            int triangleSize = TriangleSize;
            int trianglePadding = TriangleSize;
            // With the default 28 by 107 size, the strip starts at y 14 and is 14 wide and 78
            // tall.
            Rectangle previewRectangle = new Rectangle(0, VerticalPadding, halfWidth, Height - 1 - 2*VerticalPadding);
            if (mPreviewImage != null)
            {
                ImageAttributes ia = new ImageAttributes();
                // Tiling keeps GDI+ from blending the edges of the stretched one-pixel bitmap with
                // transparent pixels outside it.
                ia.SetWrapMode(WrapMode.Tile);
                e.Graphics.DrawImage(mPreviewImage, previewRectangle, 0, 0, mPreviewImage.Width, mPreviewImage.Height,
                                     GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }

            Pen p = new Pen(Color.Black);
            e.Graphics.DrawRectangle(p, previewRectangle);

            int top = VerticalPadding;
            int bottom = Height - VerticalPadding - 1;
            // Uses the same top and bottom as UpdateValue, so the marker lands where the user
            // clicked; with height 107, top is 14 and bottom 92, and value 0.5 gives 14 + 39 = 53.
            int h = (int) (mVal*(bottom - top)) + top;
            Point p1 = new Point(halfWidth + 1, h);
            Point p2 = new Point(halfWidth + 1 + triangleSize, h + trianglePadding/2);
            Point p3 = new Point(halfWidth + 1 + triangleSize, h - trianglePadding/2);
            // The tip sits just right of the strip and points left; the base reaches
            // trianglePadding/2 above and below it, 6 pixels each at width 28.
            Point[] pp = {p1, p2, p3, p1};
            e.Graphics.DrawPolygon(p, pp);
            p.Dispose();
        }

        /// <summary>
        /// Clamps Y into [top, bottom] and turns it into a fraction, so clicks above or below the
        /// strip snap to 0 or 1; Y 53 with top 14 and bottom 92 gives 39/78 = 0.5.
        /// </summary>
        private void UpdateValue(int value)
        {
            int top = VerticalPadding;
            int bottom = Height - VerticalPadding - 1;
            int v = value;
            if (v < top)
            {
                v = top;
            }
            if (v > bottom)
            {
                v = bottom;
            }

            mVal = ((float) (v - top))/((float) (bottom - top));

            Invalidate();
            if (ValueChanged != null)
            {
                // Handlers receive null EventArgs and must read the new value from the Value
                // property.
                ValueChanged(this, null);
            }
        }

        /// <summary>
        /// Only the left button starts tracking, and the press itself already sets a value.
        /// </summary>
        private void ColorValueSelector_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mMouseDown = true;
                UpdateValue(e.Y);
            }
        }

        private void ColorValueSelector_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseDown)
            {
                // Positions beyond the strip are clamped by UpdateValue, so dragging past either
                // end holds the value at 0 or 1.
                UpdateValue(e.Y);
            }
        }

        private void ColorValueSelector_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release ends tracking; releasing another button leaves it active.
            if (e.Button == MouseButtons.Left)
            {
                mMouseDown = false;
            }
        }

        #endregion
    }
}
