/*
 * Keeps a list of color stops, each a color at a position t from 0 to 1, sorted by t, and treats
 * them as a piecewise linear gradient. A mouse press either picks up the stop within a few pixels
 * of the cursor or creates a new one there. Dragging moves the selected stop, and the list is
 * re-sorted after every move. Each change re-samples the gradient into a 100-pixel, one-row
 * bitmap, which the paint handler stretches across the control and overlays with a marker per
 * stop. GetColor reads the same sorted list, so every path that changes t must sort afterwards;
 * ValueChanged and SelectedColorChanged are raised with null event arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace DRARORO
{
    /// <summary>
    /// A control that allows users to create a gradient of colors to aid in coloring particles.
    /// </summary>
    public class ColorTimeline : UserControl
    {
        #region Variables

        /// <summary>
        /// How far the horizontal padding should be.
        /// </summary>
        const int cWidthPadding = 2;
        /// <summary>
        /// How accurate a user needs to be in order to select a color.
        /// </summary>
        const int cSelectionRadius = 8;
        /// <summary>
        /// How wide the picture of the gradient should be.
        /// </summary>
        const int cImageWidth = 100;

        /// <summary>
        /// The container of components in this control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The bitmap that shows the gradient.
        /// </summary>
        private Bitmap mPreviewImage;

        /// <summary>
        /// Is the user's mouse down?
        /// </summary>
        private bool mMouseDown;
        /// <summary>
        /// What colors have been defined by this control?
        /// </summary>
        private List<ColorT> mColors = new List<ColorT>();
        /// <summary>
        /// What is the selected color object?
        /// </summary>
        private ColorT mSelectedColor;

        /// <summary>
        /// Can the user edit this instance? (Useful for the particle system buttons)
        /// </summary>
        private bool mAllowEdit = true;

        #endregion

        #region Delegates

        /// <summary>
        /// How are value events handled?
        /// </summary>
        /// <param name="sender">Referring object</param>
        /// <param name="e">Event info</param>
        public delegate void valueChanged(object sender, EventArgs e);
        /// <summary>
        /// The event responsible for recieving when the value changes.
        /// </summary>
        public event valueChanged ValueChanged;

        /// <summary>
        /// An event handler to indicate when the selected color has changed.
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">Event args that are fairly useless</param>
        public delegate void selectedColorChanged(object sender, EventArgs e);
        /// <summary>
        /// The event responsible for recieving the selected color changed event
        /// </summary>
        public event selectedColorChanged SelectedColorChanged;

        #endregion

        #region ColorT Subclass

        /// <summary>
        /// An inner class that represents colors in this timeline.
        /// </summary>
        [Serializable]
        public class ColorT
        {
            /// <summary>
            /// What is the color that this object contains?
            /// </summary>
            public Color Color;
            /// <summary>
            /// What point in time does it occur?
            /// </summary>
            public float t;
            /// <summary>
            /// Initializes a new ColorT object, and defaults it's color to white.
            /// </summary>
            public ColorT()
            {
                // A new stop is white at the start of the timeline until MouseDown gives it a
                // color and a position.
                Color = Color.White;
                t = 0;
            }
        }

        #endregion

        #region InitializeComponent

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not on the finalizer path
            // where disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the layout and event handlers of this control
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ColorTimeline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DoubleBuffered = true;
            this.Name = "ColorTimeline";
            this.Size = new System.Drawing.Size(298, 18);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorTimeline_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ColorTimeline_MouseMove);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorTimeline_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ColorTimeline_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorTimeline_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new ColorTimeline object, and then it updates the preview.
        /// </summary>
        public ColorTimeline()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            // The bitmap must exist before UpdateDisplay writes into it; one row is enough because
            // the gradient varies only along x and Paint stretches it to the control's height.
            mPreviewImage = new Bitmap(cImageWidth, 1);
            // With no stops yet, GetColor returns white for every sample, so the control starts as
            // a plain white bar.
            UpdateDisplay();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Can the user edit this instance? (Necessary for the default particle system buttons)
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return mAllowEdit;
            }
            set
            {
                mAllowEdit = value;
                // Turning editing off drops the selection, so no enlarged marker is drawn after
                // the repaint below; the mouse handlers check the flag, so no new selection can be
                // made until it is turned back on.
                if (!mAllowEdit)
                    mSelectedColor = null;
                this.Invalidate();
            }
        }

        /// <summary>
        /// What colors are in this list?
        /// </summary>
        public ColorT[] Colors
        {
            get
            {
                // ToArray copies the list but not the ColorT objects, so a caller changing t or
                // Color on a returned stop changes this timeline without re-sorting or repainting
                // it.
                return mColors.ToArray();
            }
            set
            {
                mColors.Clear();
                // The incoming stops are kept as the caller's own objects and sorted, because
                // GetColor and the drawing assume ascending t; a null value leaves the timeline
                // empty.
                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        mColors.Add(value[i]);
                    }
                    mColors.Sort(CompareT);
                }
                // Re-sample even when the list was cleared, so the preview turns back to white.
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Gets the color at a specific point in time
        /// </summary>
        /// <param name="t">Point in time for the specified color.</param>
        /// <returns>The color found.</returns>
        public Color GetColor(float t)
        {

            // With no stops the result is white, the same color the preview shows at startup.
            if (mColors.Count <= 0)
            {
                return Color.White;
            }

            // mindex ends as the index of the first stop strictly after t: it is 0 when t precedes
            // every stop and -1 when no stop lies after it.
            int mindex = -1;
            if (t < mColors[0].t) //Check the first index of t
            {
                mindex = 0;
            }
            else //Go through the list
            {
                // Starting at 1 is enough because the first stop was tested above. For stops red
                // at 0.2 and blue at 0.6, t = 0.4 stops the loop at i = 1, t = 0.1 gives 0 and t =
                // 0.8 gives -1.
                for (int i = 1; i < mColors.Count; i++)
                {
                    if (t < mColors[i].t)
                    {
                        mindex = i;
                        break;
                    }
                }
            }

            Color c = Color.White;
            // mindex is 0 only when t lies before the first stop, because the loop never yields 0.
            if (mindex == 0) //Point precedes all colors
            {
                c = mColors[mindex].Color;
            }
            else if (mindex < 0) //Point follows all colors
            {
                // A t equal to or past the last stop takes the last stop's color; this includes
                // the single-stop case.
                c = mColors[mColors.Count - 1].Color;
            }
            else
            {
                //Other colors exist, just handle the interpolation
                ColorT bottom = mColors[mindex - 1];
                ColorT top = mColors[mindex];
                // offset is t's fraction of the way from bottom to top; in the example above it is
                // (0.4 − 0.2) / (0.6 − 0.2) = 0.5.
                float offset = (t - bottom.t) / (top.t - bottom.t);
                c = InterpolateColor(bottom.Color, top.Color, offset);
            }

            return c;
        }

        /// <summary>
        /// Interpolates a color to be used by this timeline.
        /// </summary>
        /// <param name="c1">The first color</param>
        /// <param name="c2">The second color</param>
        /// <param name="t">The point in time between these colors</param>
        /// <returns></returns>
        private Color InterpolateColor(Color c1, Color c2, float t)
        {
            // Each channel is blended linearly in 0..1 and scaled back. With red and blue at
            // offset 0.5, red gives 255 × 0.5 = 127.5, truncated to 127, and blue the same, so the
            // midpoint is (127, 0, 127); the three-argument FromArgb makes the result fully
            // opaque.
            float rr = c1.R / 255f * (1 - t) + c2.R / 255f * t;
            float gg = c1.G / 255f * (1 - t) + c2.G / 255f * t;
            float bb = c1.B / 255f * (1 - t) + c2.B / 255f * t;
            return Color.FromArgb((int)(rr * 255), (int)(gg * 255), (int)(bb * 255));
        }

        /// <summary>
        /// What is the color that's currently selected?
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                if (mSelectedColor != null)
                    return mSelectedColor.Color;
                // Color.Empty is also the "nothing remembered" marker that MouseDown checks on
                // mLastColor.
                return Color.Empty;
            }
            set
            {
                if (mAllowEdit)
                {
                    // Only a real change to an existing selection recolors it, raises ValueChanged
                    // and re-samples the preview; assigning the color it already has does nothing
                    // here.
                    if (mSelectedColor != null && mSelectedColor.Color != value)
                    {
                        mSelectedColor.Color = value;
                        if (ValueChanged != null)
                            ValueChanged(this, null);
                        UpdateDisplay();
                    }
                    // The color is remembered even when nothing is selected, so the next stop
                    // created by a click gets this color instead of one sampled from the gradient.
                    mLastColor = value;
                }
            }
        }

        /// <summary>
        /// What is the selected color's value?
        /// </summary>
        public float SelectedColorValue
        {
            get
            {
                // The HSV value, from 0 to 1, that the setter writes.
                if (mSelectedColor != null)
                {
                    StaticMethods.GetHSVFromRGB(mSelectedColor.Color, out _, out _, out float val);
                    return val;
                }
                return 0.0f;
            }
            set
            {
                if (mAllowEdit && mSelectedColor != null)
                {
                    float adj = value;
                    // Clamp to 0..1 before the value is passed as the third argument of
                    // GetRGBFromHSV.
                    if (adj > 1.0f) adj = 1.0f;
                    if (adj < 0.0f) adj = 0.0f;
                    // The stop keeps its hue and saturation; only the value changes.
                    StaticMethods.GetHSVFromRGB(mSelectedColor.Color, out float hue, out float sat, out _);
                    mSelectedColor.Color = StaticMethods.GetRGBFromHSV(hue, sat, adj, 255);
                    if (ValueChanged != null)
                        ValueChanged(this, null);
                    UpdateDisplay();
                    // Remember the new color so that later new stops reuse it, as the
                    // SelectedColor setter does.
                    mLastColor = mSelectedColor.Color;
                }
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Updates the control display
        /// </summary>
        private void UpdateDisplay()
        {
            // d = 0.01, so pixel i holds the gradient at t = i / 100, that is 0, 0.01 … 0.99; t =
            // 1 itself is never sampled.
            float d = 1 / (float)cImageWidth;
            for (int i = 0; i < cImageWidth; i++)
            {
                mPreviewImage.SetPixel(i, 0, GetColor(i * d));
            }
            // Invalidate only queues a repaint; the bitmap is already complete when Paint runs.
            this.Invalidate();
        }


        /// <summary>
        /// Draws the image for the gradient
        /// </summary>
        /// <param name="sender">Referring object</param>
        /// <param name="e">Event handler</param>
        private void ColorTimeline_Paint(object sender, PaintEventArgs e)
        {
            // Both the stretched gradient and the marker positions use Width − 2 pixels rather
            // than the full width.
            int width = this.Width - cWidthPadding;
            //Draw the image first
            if (mPreviewImage != null)
            {
                Rectangle dest = new Rectangle(0, 0, width, this.Height);
                System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
                // Stretching a 100-pixel image makes GDI+ sample beyond its edges; TileFlipX makes
                // those samples mirror the image, so the ends don't fade into transparency.
                ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipX);
                e.Graphics.DrawImage(mPreviewImage, dest, 0, 0, mPreviewImage.Width, 
                    mPreviewImage.Height, GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }
            //Draw the color rectangles
            Pen b = new System.Drawing.Pen(Color.Black);
            Pen w = new System.Drawing.Pen(Color.White);
            // border is a 6-pixel-wide outline and color is a 4-pixel-wide outline inside it; both
            // are reused for every stop, and only X changes.
            Rectangle border = new Rectangle(0, 0, 6, this.Height - 3);
            Rectangle color = new Rectangle(1, 1, 4, this.Height - 5);
            foreach (ColorT c in mColors)
            {
                // The marker centers on t scaled to the drawn width. With Width 298, width is 296,
                // and a stop at t = 0.5 sits at j = 148, so the outlines start at x = 145 and 146.
                int j = (int)(c.t * width);
                border.X = j - 3;
                color.X = j - 2;
                e.Graphics.DrawRectangle(b, border);
                e.Graphics.DrawRectangle(w, color);
            }
            if (mSelectedColor != null)
            {
                // Growing both outlines by 4 and shifting them up and left by 2 keeps the selected
                // marker centered on the same x while making it larger than the rest; it is drawn
                // last, so it lands on top.
                int i = (int)(mSelectedColor.t * width);
                border.X = i - 5;
                color.X = i - 4;
                border.Y = border.Y - 2;
                color.Y = color.Y - 2;
                border.Width = border.Width + 4;
                color.Width = color.Width + 4;
                border.Height = border.Height + 4;
                color.Height = color.Height + 4;
                e.Graphics.DrawRectangle(b, border);
                e.Graphics.DrawRectangle(w, color);
            }
            b.Dispose();
            w.Dispose();
        }

        /// <summary>
        /// Locates the color at a specific point in time
        /// </summary>
        /// <param name="t">The point in space to try and locate the specific color</param>
        /// <returns></returns>
        private ColorT FindColorAtT(float t)
        {
            // The pixel radius is turned into a t distance; at Width 298 it is 8 / 298 ≈ 0.027, so
            // a press hits a stop within about 8 pixels.
            float d = (float)cSelectionRadius / (float)this.Width;
            // The list is sorted, so when several stops are within reach the one with the smallest
            // t is returned.
            foreach (ColorT c in mColors)
            {
                if (t - d <= c.t && t + d >= c.t)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Raised when the user clicks the control. Updates the associated colors
        /// </summary>
        /// <param name="sender">Referring object</param>
        /// <param name="e">Event information</param>
        private void ColorTimeline_MouseDown(object sender, MouseEventArgs e)
        {
            // Only left presses while editing count; other buttons, and all presses in read-only
            // mode, are ignored.
            if (e.Button == MouseButtons.Left && mAllowEdit)
            {
                // mMouseDown lets MouseMove keep dragging the selection until the left button is
                // released.
                mMouseDown = true;
                float t = GetT(e.X);
                ColorT c = FindColorAtT(t);
                if (c != null)
                {
                    // SelectedColorChanged fires only when a different stop is picked, not when
                    // the current one is pressed again.
                    if (c != mSelectedColor)
                    {
                        mSelectedColor = c;
                        if (SelectedColorChanged != null)
                            SelectedColorChanged(this, null);
                    }
                    // Even a plain click snaps the hit stop to the exact cursor position and
                    // raises ValueChanged.
                    MoveSelectedColor(t);
                }
                else
                {
                    // A miss creates a new stop at the cursor.
                    mSelectedColor = new ColorT();
                    //If a recent color was set
                    if (mLastColor != Color.Empty)
                        mSelectedColor.Color = mLastColor;
                    else
                        mSelectedColor.Color = GetColor(t); //Handle it normally
                    // The color was chosen before the stop is added, so GetColor sampled the
                    // gradient without it. The stop is appended with t = 0 and out of order until
                    // MoveSelectedColor sets its t and re-sorts the list.
                    mColors.Add(mSelectedColor);
                    if (SelectedColorChanged != null)
                        SelectedColorChanged(this, null);
                    MoveSelectedColor(t);
                }
            }
        }

        /// <summary>
        /// Gets the point in time.
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <returns>t</returns>
        private float GetT(int x)
        {
            // Dividing by the full Width maps x = 149 to 0.5 at Width 298; clamping keeps drags
            // beyond either edge at 0 or 1.
            float t = (float)x / (float)this.Width;
            if (t < 0) t = 0;
            if (t > 1) t = 1;
            return t;
        }

        /// <summary>
        /// Moves the selected color, and sorts it back into place.
        /// </summary>
        private void MoveSelectedColor(float t)
        {
            // Setting t and then sorting restores the ascending order that GetColor and
            // FindColorAtT depend on; List.Sort isn't stable, so stops with equal t may swap
            // places.
            mSelectedColor.t = t;
            mColors.Sort(CompareT);
            if (ValueChanged != null)
                ValueChanged(this, null);
            UpdateDisplay();
        }

        /// <summary>
        /// Used as a comparison between two colors to sort them.
        /// </summary>
        /// <param name="a">One of the two objects to compare</param>
        /// <param name="b">The other of two objects to compare</param>
        /// <returns></returns>
        private static int CompareT(ColorT a, ColorT b)
        {
            // Orders stops by ascending t for List.Sort.
            return a.t.CompareTo(b.t);
        }

        /// <summary>
        /// Raised when the mouse drags a control.
        /// </summary>
        /// <param name="sender">Referring object</param>
        /// <param name="e">Event information</param>
        private void ColorTimeline_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging applies only while a left press that began here with editing on is held and
            // a stop is selected.
            if (mMouseDown && mAllowEdit && mSelectedColor != null)
            {
                MoveSelectedColor(GetT(e.X));
            }
        }

        /// <summary>
        /// Executed when the user releases a mouse button.
        /// </summary>
        /// <param name="sender">Referring object</param>
        /// <param name="e">Event information</param>
        private void ColorTimeline_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left release ends the drag, matching the button that starts it.
            if (e.Button == MouseButtons.Left)
            {
                mMouseDown = false;
            }
        }

        /// <summary>
        /// Raised when a key is pressed - if the key is delete and a selected color exists, then it is removed
        /// </summary>
        /// <param name="sender">Referring object</param>
        /// <param name="e">Event information</param>
        private void ColorTimeline_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected stop. The edit flag isn't checked here, because turning
            // editing off clears the selection and presses can't make a new one while it is off.
            if (mSelectedColor != null)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    mColors.Remove(mSelectedColor);
                    // Clearing the selection before re-sampling means nothing still refers to the
                    // removed stop when Paint draws the markers.
                    mSelectedColor = null;
                    UpdateDisplay();
                    if (ValueChanged != null)
                        ValueChanged(this, null);
                }
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// The last color this control used, which is saved and transferred between new colors
        /// </summary>
        private Color mLastColor = Color.Empty;

        #endregion
    }
}
