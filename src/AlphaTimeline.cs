/*
 * Keeps a list of opacity points along a 0–1 time span, sorted by time, and turns it into a curve
 * by blending linearly between neighbouring points. Every change to the list goes through
 * UpdateDisplay, which samples that curve into a one-pixel-high strip that Paint stretches across
 * the control and draws point markers over. Mouse-down either selects the nearest point within a
 * pixel radius or adds a new one, mouse-move drags it while the button is held, and Delete removes
 * it. The sorted order is shared state that GetAlpha relies on, so every edit re-sorts before the
 * display is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace DRARORO
{
    public partial class AlphaTimeline : UserControl
    {
        #region Public Classes

        [Serializable]
        public class AlphaT
        {
            public float a;
            public float t;

            public AlphaT()
            {
                a = 1;
                t = 0;
            }
        }

        public delegate void valueChanged(object sender, EventArgs e);

        public delegate void selectedAlphaChanged(object sender, EventArgs e);

        #endregion


        #region Public Events

        public event valueChanged ValueChanged;

        public event selectedAlphaChanged SelectedAlphaChanged;
        

        #endregion


        #region Public Properties

        /// <summary>
        /// Turning editing off also clears the selection, without raising SelectedAlphaChanged.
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
                if(!mAllowEdit)
                {
                    mSelectedAlpha = null;
                }
                Invalidate();
            }
        }

        public AlphaT[] AlphaValues
        {
            // The array is a new container, but it holds the same point objects, so changing an
            // element changes this control without a redraw.
            get { return mAlphaValues.ToArray(); }
            set 
            {
                // Keeps the caller's point objects rather than copies and sorts them by t, because
                // GetAlpha scans in order.
                mAlphaValues.Clear();
                if (value != null)
                {
                    for(int i = 0; i < value.Length; i++)
                    {
                        mAlphaValues.Add(value[i]);
                    }
                    mAlphaValues.Sort(CompareT);
                }
                if (mSelectedAlpha != null && !mAlphaValues.Contains(mSelectedAlpha))
                {
                    mSelectedAlpha = null;
                }

                UpdateDisplay(); 
            }
        }

        /// <summary>
        /// Replaces all opacity points with one point per colour, using the colour's HSL brightness
        /// (0 to 1) as the opacity at the same t.
        /// </summary>
        public ColorTimeline.ColorT[] ColorValues
        {
            set
            {
                mAlphaValues.Clear();
                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        AlphaTimeline.AlphaT aT = new AlphaT();
                        aT.a = value[i].Color.GetBrightness();
                        aT.t = value[i].t;
                        mAlphaValues.Add(aT);
                    }
                    mAlphaValues.Sort(CompareT);
                }

                UpdateDisplay();
            }
        }

        /// <summary>
        /// Example with points (t 0.2, a 0) and (t 0.6, a 1): t 0.5 stops the scan at index 1,
        /// gamma = 0.3 / 0.4 = 0.75, result 0.75; t 0.1 gives the first value 0; t 0.9 finds no
        /// later point and gives the last value 1; an empty list gives 1.
        /// </summary>
        public float GetAlpha(float t)
        {
            if(mAlphaValues.Count == 0)
            {
                return 1;
            }

            int index = -1;

            if(t < mAlphaValues[0].t)
            {
                index = 0;
            }
            else
            {
                // Finds the first point whose t is greater than the query, so the point before it
                // has t at or below the query.
                for(int i = 1; i < mAlphaValues.Count; i++)
                {
                    if(t < mAlphaValues[i].t)
                    {
                        index = i;
                        break;
                    }
                }
            }

            float a = 1;

            if(index == 0)
            {
                a = mAlphaValues[index].a;
            }
            else if(index < 0)
            {
                a = mAlphaValues[mAlphaValues.Count-1].a;
            }
            else
            {
                AlphaT a1 = mAlphaValues[index - 1];
                AlphaT a2 = mAlphaValues[index];

                // a1.t <= t < a2.t holds here, so the divisor is positive even when other points
                // share a t, and gamma lies in [0, 1).
                float gamma = (t - a1.t) / (a2.t - a1.t);

                a = InterpolateAlpha(a1.a, a2.a, gamma);
            }

            return a;
        }

        private float InterpolateAlpha(float a1, float a2, float t)
        {
            return a1 * (1 - t) + a2 * t;
        }

        /// <summary>
        /// Reads 1 when nothing is selected; writes only take effect while editing is allowed.
        /// </summary>
        public float SelectedAlpha
        {
            get
            {
                if (mSelectedAlpha != null)
                {
                    return mSelectedAlpha.a;
                }

                return 1;
            }
            set
            {
                if(mAllowEdit)
                {
                    if (mSelectedAlpha != null && mSelectedAlpha.a != value)
                    {
                        mSelectedAlpha.a = value;
                        if (ValueChanged != null)
                        {
                            ValueChanged(this, null);
                        }
                        UpdateDisplay();
                    }

                    // Remembered even when no point is selected, so the next point added by a
                    // click starts at this opacity.
                    mLastAlpha = value;
                }
            }
        }

        #endregion


        #region Private Fields

        private const int cWidthPadding = 2;
        /// <summary>
        /// Hit radius in pixels, converted to t units in FindAlphaAtT.
        /// </summary>
        private const int cSelectionRadius = 8;
        /// <summary>
        /// Number of curve samples, one pixel each, in the preview strip.
        /// </summary>
        private const int cImageWidth = 100;

        private Bitmap mPreviewImage;
        private bool mMouseDown;
        private AlphaT mSelectedAlpha;

        /// <summary>
        /// A negative value means no opacity has been set yet, so new points take the curve's
        /// current value instead.
        /// </summary>
        float mLastAlpha = -1;
        private List<AlphaT> mAlphaValues = new List<AlphaT>();

        bool mAllowEdit = true;
        #endregion

        #region Constructor

        public AlphaTimeline()
        {
            InitializeComponent();

            DoubleBuffered = true;

            mPreviewImage = new Bitmap(cImageWidth, 1);

            UpdateDisplay();
        }
        
        #endregion


        #region Private Methods

        private void UpdateDisplay()
        {
            // Samples t = 0, 0.01 … 0.99; opacities must stay within 0 to 1 so the scaled alpha
            // stays within the 0–255 range Color.FromArgb accepts.
            float iT = 1.0f / (float)cImageWidth;

            for (int i = 0; i < cImageWidth; i++)
            {
                Color c = Color.FromArgb((int)(GetAlpha(i * iT) * 255), 255, 255, 255);
                mPreviewImage.SetPixel(i, 0, c);
            }

            Invalidate();
        }

        private void AlphaTimeline_Paint(object sender, PaintEventArgs e)
        {
            // The preview and the markers both use the width minus the padding, so marker x
            // positions line up with the stretched strip.
            int w = Width - cWidthPadding;
            if(mPreviewImage != null)
            {
                Rectangle rcDest = new Rectangle(0, 0, w, Height);
                
                ImageAttributes ia = new ImageAttributes();
                ia.SetWrapMode(WrapMode.TileFlipX);

                e.Graphics.DrawImage(mPreviewImage, rcDest, 0, 0, mPreviewImage.Width, mPreviewImage.Height, GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }

            Pen pBorder = new Pen(Color.Black);
            Pen pCentre = new Pen(Color.White);

            // A 6-pixel-wide marker; setting X to x − 3 centres it on the point's position.
            Rectangle rc1 = new Rectangle(0, 0, 6, Height - 3);
            Rectangle rc2 = new Rectangle(1, 1, 4, Height - 5);

            foreach(AlphaT a in mAlphaValues)
            {
                int x = (int)(a.t * w);

                rc1.X = x - 3;
                rc2.X = x - 2;

                e.Graphics.DrawRectangle(pBorder, rc1);
                e.Graphics.DrawRectangle(pCentre, rc2);
            }

            if (mSelectedAlpha != null)
            {
                int x = (int)(mSelectedAlpha.t * w);

                // The selected marker is drawn 4 pixels larger each way and moved 2 pixels up and
                // left, so it frames the normal marker.
                rc1.X = x - 5;
                rc2.X = x - 4;

                rc1.Y -= 2;
                rc2.Y -= 2;
                rc1.Width += 4;
                rc2.Width += 4;
                rc1.Height += 4;
                rc2.Height += 4;
                e.Graphics.DrawRectangle(pBorder, rc1);
                e.Graphics.DrawRectangle(pCentre, rc2);
            }

            pBorder.Dispose();
            pCentre.Dispose();
        }

        private AlphaT FindAlphaAtT(float t)
        {
            // Example: at a width of 298, the radius is 8 / 298 ≈ 0.027 in t, and the first point
            // in sorted order within that band wins.
            float iw = (float)cSelectionRadius / (float)Width;

            foreach (AlphaT a in mAlphaValues)
            {
                if ((t - iw <= a.t) && (t + iw >= a.t))
                {
                    return a;
                }
            }

            return null;
        }

        private void AlphaTimeline_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mAllowEdit)
            {
                mMouseDown = true;
                
                float t = GetT(e.X);

                AlphaT a = FindAlphaAtT(t);

                if (a != null)
                {
                    if (a != mSelectedAlpha)
                    {
                        mSelectedAlpha = a;

                        if (SelectedAlphaChanged != null)
                        {
                            SelectedAlphaChanged(this, null);
                        }
                    }

                    // Snaps the picked point to the click position, which also starts the drag.
                    MoveSelectedAlpha(t);                    
                }
                else
                {
                    //no match - create a new point
                    mSelectedAlpha = new AlphaT();

                    if (mLastAlpha >= 0)
                    {
                        mSelectedAlpha.a = mLastAlpha;
                    }
                    else
                    {
                        // Using the curve's current value adds a point without changing the
                        // curve's shape.
                        mSelectedAlpha.a = GetAlpha(t);
                    }


                    // The new point still has t 0 here; MoveSelectedAlpha sets its real t and
                    // re-sorts before anything reads the list.
                    mAlphaValues.Add(mSelectedAlpha);

                    if (SelectedAlphaChanged != null)
                    {
                        SelectedAlphaChanged(this, null);
                    }

                    MoveSelectedAlpha(t);


                }
            }
        }

        private float GetT(int x)
        {
            // Maps a pixel to t using the full width and clamps it, so drags outside the control
            // pin the point to 0 or 1.
            float t = (float)x / (float)Width;
            if (t < 0) 
                t = 0;
            if (t > 1) 
                t = 1;
            return t;
        }

        private void MoveSelectedAlpha(float t)
        {
            mSelectedAlpha.t = t;

            // Re-sorting after every move keeps the order GetAlpha needs, even when a point is
            // dragged past a neighbour.
            mAlphaValues.Sort(CompareT);

            if (ValueChanged != null)
            {
                ValueChanged(this, null);
            }

            UpdateDisplay();
        }

        private void AlphaTimeline_MouseMove(object sender, MouseEventArgs e)
        {
            // Drag continues only while the left button is held and a point is selected.
            if (mMouseDown && mAllowEdit && mSelectedAlpha != null)
            {

                MoveSelectedAlpha(GetT(e.X));
            }
        }

        private void AlphaTimeline_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mMouseDown = false;
            }
        }

        private void AlphaTimeline_KeyDown(object sender, KeyEventArgs e)
        {
            if (mSelectedAlpha != null && e.KeyCode == Keys.Delete)
            {
                // Clears the selection after removal, without raising SelectedAlphaChanged.
                mAlphaValues.Remove(mSelectedAlpha);
                mSelectedAlpha = null;

                UpdateDisplay();
            

                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
            }
        }

        private static int CompareT(AlphaT a, AlphaT b)
        {
            // Ascending by t; List.Sort is not stable, so points with equal t may swap places.
            return a.t.CompareTo(b.t);
        }

        #endregion
    }
}
