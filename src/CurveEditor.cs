/*
 * Draws and edits one or more curves of points on a grid. It maps between world coordinates
 * (mWorldRectangle, Y growing upward) and pixels of the graph area through a zoomed, scrolled
 * window, mViewRectangle. Mouse, arrow-key, Delete and text-box input all change the selected
 * point of the selected curve and raise ValueChanged; a drag raises it only once, on mouse-up.
 * Zoom sets the view size and the scrollbars set its origin in whole StepSize units, while
 * ClampViewRectangle keeps the view inside the world and repaints; mLoading stops programmatic
 * scrollbar updates from feeding back into the view. Painting draws the axis labels, then the grid
 * and the visible curves, each clipped to the bounds of an invisible layout panel, and in
 * single-curve mode the curve list is collapsed and curve 0 is always selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRARORO 
{
    public partial class CurveEditor : UserControl
    {
        private const float cLineWidth = 1.0f;
        /// <summary>
        /// Points are drawn as circles of this radius, so 6 pixels across, centred on the mapped
        /// position.
        /// </summary>
        private const int cPointRadius = 3;
        /// <summary>
        /// Half-width in pixels of the square hit box that FindPoint tests around each point;
        /// UpdateScrollbars also divides the step count by it to get LargeChange.
        /// </summary>
        private const int cPointClickRadius = 10;
        /// <summary>
        /// Subtracted from the list view's width when sizing its only column, leaving room for a
        /// vertical scrollbar.
        /// </summary>
        private const int cListViewScrollbarWidth = 25;
        private const float cFontSize = 8.0f;

        /// <summary>
        /// Zoom divides the world size, so a minimum of 1 keeps the view no larger than the world,
        /// which ClampViewRectangle relies on. The maximum is enforced only by the mouse-wheel
        /// handler.
        /// </summary>
        private const float cMinZoom = 1.0f;
        private const float cMaxZoom = 1000.0f;

        /// <summary>
        /// Raised with null arguments after a point is added, deleted, nudged, typed in or dragged.
        /// Setting Points or Curves does not raise it.
        /// </summary>
        public delegate void valueChanged(object sender, EventArgs e);
        public event valueChanged ValueChanged;

        /// <summary>
        /// Left button held. It stops the hit test from running again on a repeated MouseDown and
        /// lets MouseMove drag the selected point.
        /// </summary>
        private bool mMouseDown = false;
        /// <summary>
        /// Set by MouseMove during a drag so that MouseUp raises ValueChanged only if the point
        /// actually moved.
        /// </summary>
        private bool mPointMoved = false;


        private List<Curve> mCurves = null;
        private Color mMainGridColor = Color.LightGray;
        private Color mFontColor = Color.Gray;
        private Color mTickColor = Color.Black;
        private bool mUniformZoom = false;
        /// <summary>
        /// Makes wheel zoom act on the X axis; it is set while Shift or the right mouse button is
        /// held.
        /// </summary>
        private bool mShiftDown = false;

        private Font mAxisFont = new Font(FontFamily.GenericSansSerif, cFontSize);
        /// <summary>
        /// Pixel offsets of axis labels from their tick. X labels sit 10 px below the top of the X
        /// axis panel; Y labels end 8 px left of the Y axis panel's right edge and are raised 7 px
        /// to centre on the tick.
        /// </summary>
        private readonly Point cAxisTextOffsetX = new Point(0, 10);
        private readonly Point cAxisTextOffsetY = new Point(8, -7);

        /// <summary>
        /// Minimum pixel gap between labelled ticks on each axis; steps closer than this are
        /// skipped.
        /// </summary>
        private Size mAxisFontSpacing = new Size(30, 15);
        /// <summary>
        /// Minimum pixel gap between drawn grid lines, applied the same way as the label spacing.
        /// </summary>
        private Size mGridLineSpacing = new Size(10, 10);

        // tick length in pixels
        private readonly Point cTickLength = new Point(7, 7);

        /// <summary>
        /// Only the Delete key checks this; setting Points or Curves can leave a curve with fewer
        /// points.
        /// </summary>
        private int mMinPointsPerCurve = 1;
        /// <summary>
        /// Checked by AddPoint, and used to trim curves in the MaxPointsPerCurve and Points
        /// setters.
        /// </summary>
        private int mMaxPointsPerCurve = 7;

        private bool mSingleCurve = true;

        // flag used while setting scrollbars so the scrollbar doesn't change the view rect
        private bool mLoading = false;

        // axis format strings which adapt to the current values
        private string mAxisFormatStringX = "#0.0";
        private string mAxisFormatStringY = "#0.0";

        /// <summary>
        /// Bounds of panelGridArea in panelGraph client coordinates. This is the pixel rectangle
        /// that all world-to-screen mapping and hit tests use, and panelGridArea_Resize keeps it
        /// current.
        /// </summary>
        private Rectangle mGraphRectangle = new Rectangle();

        #region Properties
        /// <summary>
        /// Colour of the grid lines drawn by DrawGrid. Each colour setter repaints at once.
        /// </summary>
        public Color LineColor
        {
            get { return mMainGridColor; }
            set 
            {
                mMainGridColor = value;
                Refresh();
            }
        }

        public Color FontColor
        {
            get { return mFontColor; }
            set 
            {
                mFontColor = value;
                Refresh();
            }
        }

        public Color TickColor
        {
            get { return mTickColor; }
            set 
            {
                mTickColor = value;
                Refresh();
            }
        }

        public Color GridBackgroundColor
        {
            get { return panelGridArea.BackColor; }
            set
            {
                panelGridArea.BackColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// Minimum number of points allowed per curve.
        /// </summary>
        public int MinPointsPerCurve
        {
            get { return mMinPointsPerCurve; }
            set { mMinPointsPerCurve = value; }
        }

        /// <summary>
        /// Maximum number of points allowed per curve. Also resizes all existing curves
        /// to be at most this size.
        /// </summary>
        public int MaxPointsPerCurve
        {
            get { return mMaxPointsPerCurve; }
            set 
            { 
                // Shrinking trims each curve's tail: a curve of 9 points with a new maximum of 7
                // loses the points at indices 7 and 8. Growing changes nothing, and no selected
                // index is adjusted.
                mMaxPointsPerCurve = value;

                // clamp all available curves
                foreach (Curve curve in mCurves)
                {
                    if (curve.Points.Count > mMaxPointsPerCurve)
                    {
                        int diff = curve.Points.Count - mMaxPointsPerCurve;

                        curve.Points.RemoveRange(mMaxPointsPerCurve, diff);
                    }
                }
            }
        }

        /// <summary>
        /// Read by the mouse-wheel handler; when true, both axes get the same zoom factor.
        /// </summary>
        public bool UniformZoom
        {
            get { return mUniformZoom; }
            set { mUniformZoom = value; }
        }

        /// <summary>
        /// The setter also shows or hides both scrollbars through UpdateZoom, and the wheel handler
        /// ignores input while this is false.
        /// </summary>
        public bool AllowZoom
        {
            get { return mAllowZoom; }
            set 
            {
                mAllowZoom = value;
                UpdateZoom();
            }
        }

        public bool SingleCurve
        {
            get { return mSingleCurve; }
            set
            {
                mSingleCurve = value;

                // Collapses the list panel by letting Panel2 shrink to zero and pushing the
                // splitter to the full width. FixedPanel pins Panel2 so that resizes keep it
                // closed.
                if (mSingleCurve)
                {
                    splitContainer.Panel2MinSize = 0;
                    splitContainer.IsSplitterFixed = true;
                    splitContainer.FixedPanel = FixedPanel.Panel2;
                    splitContainer.SplitterDistance = splitContainer.Width;
                    SetupSingleCurve();
                    splitContainer.SplitterWidth = 1;

                    mSelectedCurveIndex = 0;
                }
                else
                {
                    // Restores a resizable list panel taking roughly the right third of the width.
                    splitContainer.Panel2MinSize = 20;
                    splitContainer.IsSplitterFixed = false;
                    splitContainer.SplitterDistance = splitContainer.Width * 2/3;
                    splitContainer.SplitterWidth = 4;
                }

                // UpdateCurveList rebuilds the list only in multi-curve mode; in single mode the
                // old items stay in the collapsed panel.
                UpdateCurveList();
                Refresh();
            }
        }

        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        public string AxisTitleX
        {
            get { return labelXAxis.Text; }
            set { labelXAxis.Text = value; }
        }

        public string AxisTitleY
        {
            get { return labelYAxis.Text; }
            set { labelYAxis.Text = value; }
        }

        /// <summary>
        /// Reads and writes only the first curve. The getter returns a copy of its points, or null
        /// when there are no curves; the setter is ignored in that case.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PointF[] Points
        {
            get 
            {
                if (mCurves.Count > 0)
                {
                    return mCurves[0].Points.ToArray();
                }

                return null;
            }

            set 
            { 
                if (mCurves.Count > 0)
                {
                    // Replaces all points, trims the tail beyond mMaxPointsPerCurve, clamps the
                    // points into the world rectangle and selects the first one. ValueChanged is
                    // not raised.
                    mCurves[0].Points.Clear();
                    mCurves[0].Points.AddRange(value);

                    // clamp the number of points
                    if (mCurves[0].Points.Count > mMaxPointsPerCurve)
                    {
                        int rangeDiff = mCurves[0].Points.Count - mMaxPointsPerCurve;

                        mCurves[0].Points.RemoveRange(mMaxPointsPerCurve, rangeDiff);
                    }

                    ClampPoints();

                    mSelectedCurveIndex = 0;
                    if (SelectedCurve.Points.Count > 0)
                    {
                        SelectedCurve.SelectedPointIndex = 0;
                    }
                    // Also scrolls the view to the newly selected point.
                    UpdateSelectedPoint();
                    Refresh();
                }
            }
        }

        /// <summary>
        /// The getter copies the list, but the Curve objects are shared with the caller in both
        /// directions, so later edits here change the caller's curves.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Curve[] Curves
        {
            get { return mCurves.ToArray(); }
            set 
            { 
                // removes the existing curves
                mCurves.Clear();
                mCurves.AddRange(value);

                if (mSingleCurve)
                {
                    // make sure first curve exists
                    SetupSingleCurve();
                }

                ClampPoints();
                UpdateCurveList();
            }
        }

        /// <summary>
        /// Guarantees that curve 0 exists, is visible and is selected; it does nothing in
        /// multi-curve mode.
        /// </summary>
        void SetupSingleCurve()
        {
            if (mSingleCurve)
            {                   
                // add the curve if it doesn't exist
                if (mCurves.Count == 0)
                {
                    mCurves.Add(new Curve());
                }

                // should only have one curve in single curve mode
                mCurves[0].Visible = true;
                mSelectedCurveIndex = 0;
            }
        }

        /// <summary>
        /// Divisor applied to the world size to get the view size; 1 shows the whole world.
        /// </summary>
        private PointF mZoom = new PointF(1.0f, 1.0f);
        public PointF Zoom
        {
            get { return mZoom; }
            set 
            { 
                // Values below cMinZoom are raised to it, and there is no upper clamp here. This
                // setter does not recompute scrollbar ranges, so the wheel handler calls
                // UpdateScrollbars afterwards.
                mZoom = value;
                if (mZoom.X < cMinZoom)
                {
                    mZoom.X = cMinZoom;
                }
                if (mZoom.Y < cMinZoom)
                {
                    mZoom.Y = cMinZoom;
                }

                UpdateViewRectangle();
            }
        }

        /// <summary>
        /// Sizes the view from the world and the zoom while keeping the view's origin. For example,
        /// a world 1 wide at zoom 4 gives a view 0.25 wide. ClampViewRectangle then pulls the view
        /// back inside the world and repaints.
        /// </summary>
        void UpdateViewRectangle()
        {
            mViewRectangle.Width = mWorldRectangle.Width / mZoom.X;
            mViewRectangle.Height = mWorldRectangle.Height / mZoom.Y;

            ClampViewRectangle();

            // The world bounds may have changed, so the coordinate text boxes get new limits.
            UpdateTextBoxBounds();
        }

        public bool PointSelected
        {
            get { return CurveSelected && SelectedCurve.PointSelected; }
        }

        /// <summary>
        /// Returns PointF.Empty when nothing is selected. The setter is silently ignored in that
        /// case, and it never clamps, sorts or repaints.
        /// </summary>
        public PointF SelectedPoint
        {
            get 
            { 
                if (!PointSelected)
                {
                    return PointF.Empty;
                }

                return SelectedCurve.SelectedPoint;
            }

            set 
            {
                if (PointSelected)
                {
                    SelectedCurve.SelectedPoint = value;
                }
            }
        }

        /// <summary>
        /// A hidden curve counts as not selected, so clicks, keys and text boxes do nothing on it.
        /// </summary>
        public bool CurveSelected
        {
            get 
            {
                return mSelectedCurveIndex >= 0 && mSelectedCurveIndex < mCurves.Count 
                    && mCurves[mSelectedCurveIndex].Visible; 
            }
        }

        public Curve SelectedCurve
        {
            get { return !CurveSelected ? null : mCurves[mSelectedCurveIndex]; }
        }

        /// <summary>
        /// Multiplier to be applied to the values displayed on the X and Y axis but not the
        /// actual points themselves.
        /// </summary>
        private PointF mDisplayMultiplier = new PointF(1.0f, 100.0f);
        /// <summary>
        /// Scales only the displayed numbers: with the default Y multiplier of 100, a stored 0.25
        /// shows and is typed as 25. The text box limits are refreshed only by UpdateViewRectangle.
        /// </summary>
        public PointF DisplayMultiplier
        {
            get { return mDisplayMultiplier; }
            set 
            { 
                mDisplayMultiplier = value;
                UpdateAxisFormatStrings();
            }
        }

        private SizeF mStepSize = new SizeF(0.05f, 0.05f);
        /// <summary>
        /// World units per scrollbar step, axis tick, grid line and ScrollIntoView move. The setter
        /// only updates the label formats; scrollbar ranges follow on the next UpdateScrollbars.
        /// </summary>
        public SizeF StepSize
        {
            get { return mStepSize; }
            set 
            { 
                mStepSize = value;
                UpdateAxisFormatStrings();
            }
        }

        /// <summary>
        /// World bounds. X runs left to right and Y runs bottom to top on screen, so Top is the
        /// lowest Y value and Bottom the highest, as MinValue and MaxValue expose.
        /// </summary>
        RectangleF mWorldRectangle = new RectangleF(0, 0, 1, 1);
        public PointF MinValue
        {
            get { return new PointF(mWorldRectangle.Left, mWorldRectangle.Top); }
            // Moves the origin but keeps the size, so the maximum shifts too: from (0,0)-(1,1),
            // setting MinValue to (0.5,0) makes MaxValue (1.5,1). Set MinValue before MaxValue.
            // Neither setter re-clamps existing points or updates the scrollbars.
            set 
            {
                mWorldRectangle.X = value.X;
                mWorldRectangle.Y = value.Y;
                UpdateViewRectangle();
            }
        }

        public PointF MaxValue
        {
            get { return new PointF(mWorldRectangle.Right, mWorldRectangle.Bottom); }
            set
            {
                // Width and height are measured from the current origin.
                mWorldRectangle.Width = value.X - mWorldRectangle.X;
                mWorldRectangle.Height = value.Y - mWorldRectangle.Y;
                UpdateViewRectangle();
            }
        }        

        public Size AxisTextSpacing
        {
            get { return mAxisFontSpacing; }
            set 
            { 
                mAxisFontSpacing = value;
                Refresh();
            }
        }

        public Size GridLineSpacing
        {
            get { return mGridLineSpacing; }
            set { 
                mGridLineSpacing = value;
                Refresh();
            }
        }
        #endregion
        /// <summary>
        /// -1 means no curve is selected. In multi-curve mode this mirrors the list view's selected
        /// index, which matches mCurves order because UpdateCurveList adds items in that order.
        /// </summary>
        private int mSelectedCurveIndex = -1;

        bool mAllowZoom = true;


        /// <summary>
        /// The part of the world currently shown. Its size comes from Zoom, and its origin from the
        /// scrollbars, ScrollIntoView and ClampViewRectangle. It stays empty until the constructor
        /// assigns Zoom.
        /// </summary>
        RectangleF mViewRectangle = new RectangleF();
        public CurveEditor()
        {
            InitializeComponent();

            // The wheel zooms instead of scrolling.
            MouseWheel += new MouseEventHandler(CurveEditor_MouseWheel);

            panelGridArea.BackColor = Color.White;

            listViewCurves.Columns[0].Width = listViewCurves.Width - cListViewScrollbarWidth;

            // Must exist before SingleCurve is set, because that setter adds the first curve to
            // it.
            mCurves = new List<Curve>();

            // calls update methods
            SingleCurve = true;
            // Self-assignment runs the Zoom setter, which sizes the view rectangle from the world
            // rectangle.
            Zoom = Zoom;
            UpdateTextBoxBounds();
            UpdateScrollbars();
            UpdateGraphRectangle();
            UpdateSelectedPoint();
            UpdateAxisFormatStrings();
        }

        // Mono's Refresh reaches only direct children, not the graph panel inside the split container.
        public override void Refresh()
        {
            base.Refresh();
            panelGraph.Refresh();
        }

        /// <summary>
        /// Limits the coordinate boxes to the world bounds in displayed units; with the defaults, X
        /// spans 0 to 1 and Y spans 0 to 100.
        /// </summary>
        private void UpdateTextBoxBounds()
        {
            floatTextBoxPointX.Min = mWorldRectangle.Left * mDisplayMultiplier.X;
            floatTextBoxPointX.Max = mWorldRectangle.Right * mDisplayMultiplier.X;
            floatTextBoxPointY.Min = mWorldRectangle.Top * mDisplayMultiplier.Y;
            floatTextBoxPointY.Max = mWorldRectangle.Bottom * mDisplayMultiplier.Y;
        }

        /// <summary>
        /// Scales one axis's zoom per wheel movement by 0.5 to the power of -Delta/1024. One
        /// standard notch of 120 multiplies the zoom by about 1.085, and a notch the other way
        /// divides by the same amount. Shift or a held right button selects the X axis; otherwise Y
        /// is used.
        /// </summary>
        void CurveEditor_MouseWheel(object sender, MouseEventArgs e)
        {
            if (mAllowZoom)
            {
                float zoom = 1.0f;
                if (mShiftDown)
                {
                    zoom = mZoom.X;
                }
                else
                {
                    zoom = mZoom.Y;
                }

                zoom *= (float)Math.Pow(0.5, -e.Delta / 1024f);
                if (zoom > cMaxZoom)
                {
                    zoom = cMaxZoom;
                }

                if (zoom < cMinZoom)
                {
                    zoom = cMinZoom;
                }

                // Uniform zoom copies the chosen axis's new value to both axes.
                if (mUniformZoom)
                {
                    Zoom = new PointF(zoom, zoom);
                }
                else if (mShiftDown)
                {
                    Zoom = new PointF(zoom, mZoom.Y);
                }
                else
                {
                    Zoom = new PointF(mZoom.X, zoom);
                }

                // The view size changed, so the scrollbar ranges and positions are recomputed.
                UpdateScrollbars();
            }
        }

        /// <summary>
        /// Picks label precision from the displayed size of one step. With the defaults, X gives
        /// 0.05 × 1 = 0.05, so two decimals, and Y gives 0.05 × 100 = 5, so the whole-number
        /// format. The thresholds sit just below 1 and 0.1, so a float product that rounds a hair
        /// short still lands in the higher bracket.
        /// </summary>
        private void UpdateAxisFormatStrings()
        {
            // x axis


            // pick the axis format string based on whether the numbers are greater than 1 or not

            float mult = mStepSize.Width * mDisplayMultiplier.X;
            if (mult >= 0.9999f)
            {
                mAxisFormatStringX = "#0.";
            }
            else if (mult >= 0.09999f)
            {
                mAxisFormatStringX = "#0.0";
            }
            else
            {
                mAxisFormatStringX = "#0.00";
            }

            // y axis
            mult = mStepSize.Height * mDisplayMultiplier.Y;
            if (mult >= 0.9999f)
            {
                mAxisFormatStringY = "#0.";
            }
            else if (mult >= 0.09999f)
            {
                mAxisFormatStringY = "#0.0";
            }
            else
            {
                mAxisFormatStringY = "#0.00";
            }
        }

        /// <summary>
        /// Rebuilds the list from mCurves in multi-curve mode only. Every item starts checked
        /// whatever the curve's Visible value is, and the Tag holds the Curve so that
        /// listViewCurves_ItemChecked can map checkboxes back to curves.
        /// </summary>
        void UpdateCurveList()
        {
            if (!mSingleCurve)
            {
                listViewCurves.Items.Clear();

                for (int i = 0; i < mCurves.Count; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.Checked = true;
                    item.Text = mCurves[i].Title;

                    // save a pointer to the curve in the list view item
                    item.Tag = mCurves[i];

                    // give the curve a default name if it doesn't have one
                    if (item.Text == "")
                    {
                        // Only the item text gets the fallback name; the curve's Title stays
                        // empty.
                        item.Text = "Curve " + i;
                    }

                    listViewCurves.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Copies the selected point into the coordinate boxes in displayed units and scrolls it
        /// into view. When nothing is selected, it zeroes and disables the boxes.
        /// </summary>
        void UpdateSelectedPoint()
        {
            if (PointSelected)
            {
                floatTextBoxPointX.Value = SelectedCurve.SelectedPoint.X * mDisplayMultiplier.X;
                floatTextBoxPointY.Value = SelectedCurve.SelectedPoint.Y * mDisplayMultiplier.Y;

                floatTextBoxPointX.Enabled = true;
                floatTextBoxPointY.Enabled = true;

                ScrollIntoView(SelectedCurve.SelectedPoint);
            }
            else
            {
                floatTextBoxPointX.Value = 0;
                floatTextBoxPointY.Value = 0;

                floatTextBoxPointX.Enabled = false;
                floatTextBoxPointY.Enabled = false;
            }
        }

        // sets the minimum and maximum so that the graph area takes up the proper amount of
        // space

        void UpdateScrollbars()
        {
            // Scrollbars count whole steps across the world: a world 1 wide with a step of 0.05
            // gives Maximum 20 and LargeChange 20 / 10 = 2. A bar is disabled when the view
            // already spans the world on that axis.
            Point worldSteps = new Point((int)(mWorldRectangle.Width / mStepSize.Width),
                (int)(mWorldRectangle.Height / mStepSize.Height));

            // update x scrollbar
            if (mWorldRectangle.Width > mViewRectangle.Width)
            {
                scrollBarX.Enabled = true;
                scrollBarX.Minimum = 0;
                scrollBarX.Maximum = worldSteps.X;
                scrollBarX.SmallChange = 1;
                scrollBarX.LargeChange = scrollBarX.Maximum > cPointClickRadius
                    ? scrollBarX.Maximum / cPointClickRadius : 1;
            }
            else
            {
                scrollBarX.Enabled = false;
            }

            // update y scrollbar
            if (mWorldRectangle.Height > mViewRectangle.Height)
            {
                scrollBarY.Enabled = true;
                scrollBarY.Minimum = 0;
                scrollBarY.Maximum = worldSteps.Y;
                scrollBarY.SmallChange = 1;
                scrollBarY.LargeChange = scrollBarY.Maximum > cPointClickRadius
                    ? scrollBarY.Maximum / cPointClickRadius : 1;
            }
            else
            {
                scrollBarY.Enabled = false;
            }

            // sets scrollbar values through division instead of setting the view rectangle with addition
            // then the graph won't change scale when scrollbars move
            mLoading = true;
            // Y is inverted so that the top of the bar shows the highest Y: with Maximum 20 and
            // the view at the bottom of the world, the value is 20 - 0 = 20.
            scrollBarX.Value = (int)((mViewRectangle.X - mWorldRectangle.X) / mStepSize.Width);
            scrollBarY.Value = scrollBarY.Maximum - (int)((mViewRectangle.Y - mWorldRectangle.Y) / mStepSize.Height);
            mLoading = false;
        }

        /// <summary>
        /// Inverse of the Y mapping in UpdateScrollbars: with Maximum 20, value 15 and a step of
        /// 0.05, the view starts 0.25 above the world's bottom.
        /// </summary>
        private void scrollBarY_ValueChanged(object sender, EventArgs e)
        {
            if (mLoading)
            {
                return;
            }

            float y = (scrollBarY.Maximum - scrollBarY.Value) * mStepSize.Height;
            mViewRectangle.Y = mWorldRectangle.Top + y;

            ClampViewRectangle();
        }

        private void scrollBarX_ValueChanged(object sender, EventArgs e)
        {
            if (mLoading)
            {
                return;
            }
            
            // When set from the bar, the view origin is always a whole number of steps from the
            // world's left edge.
            float x = scrollBarX.Value * mStepSize.Width;
            mViewRectangle.X = mWorldRectangle.Left + x;

            ClampViewRectangle();                
        }

        /// <summary>
        /// Clips to a child panel's bounds, widened by one pixel because DrawRectangle on the same
        /// bounds paints its right and bottom edges one pixel outside them.
        /// </summary>
        private void ClipToPanel(Graphics g, Panel p)
        {
            Rectangle clipRect = new Rectangle(p.Location, p.Size);
            clipRect.Width += 1;
            clipRect.Height += 1;
            g.SetClip(clipRect);
        }

        /// <summary>
        /// Paint handler of panelGraph. Each axis first clips to its own invisible panel; then the
        /// grid clip stays set for the grid and all visible curves, so curve parts outside the
        /// graph area are cut off.
        /// </summary>
        private void CurveEditor_Paint(object sender, PaintEventArgs e)
        {
            DrawAxisX(e.Graphics);
            DrawAxisY(e.Graphics);
            ClipToPanel(e.Graphics, panelGridArea);
            DrawGrid(e.Graphics);

            // draw curves
            foreach (Curve curve in mCurves)
            {
                if (curve.Visible)
                {
                    DrawCurve(e.Graphics, curve);
                }
            }
        }

        /// <summary>
        /// Walks world X from the view's left edge in step increments and labels a tick only if it
        /// is more than mAxisFontSpacing.Width pixels past the last one. With a 316-pixel graph
        /// showing 1 unit and a step of 0.05, steps fall about 15 pixels apart, so every second
        /// step is labelled.
        /// </summary>
        private void DrawAxisX(Graphics g)
        {
            ClipToPanel(g, panelGridAxisX);

            Brush textBrush = new SolidBrush(mFontColor);
            Pen lineType = new Pen(mTickColor);
            StringFormat flags = new StringFormat();
            flags.Alignment = StringAlignment.Center;

            // Starts far to the left so that the first tick always passes the spacing test.
            int lastX = -100;

            // The small epsilon lets the last tick at the right edge through despite float error
            // built up by repeated additions.
            for (float x = mViewRectangle.Left; x <= (mViewRectangle.Right + 0.00001f); x += mStepSize.Width)
            {
                Point screenPt = WorldToScreen(new PointF(x, mViewRectangle.Top));

                if (screenPt.X - lastX > mAxisFontSpacing.Width)
                {
                    lastX = screenPt.X;

                    g.DrawLine(lineType, screenPt.X, panelGridAxisX.Top, screenPt.X, panelGridAxisX.Top + cTickLength.X);

                    g.DrawString((x * mDisplayMultiplier.X).ToString(mAxisFormatStringX), 
                        mAxisFont, textBrush, screenPt.X + cAxisTextOffsetX.X, panelGridAxisX.Top + cAxisTextOffsetX.Y, flags);
                }
            }

            textBrush.Dispose();
            lineType.Dispose();
            flags.Dispose();
        }

        /// <summary>
        /// Same walk as DrawAxisX, but for Y. Screen Y shrinks as world Y grows, so the gap is
        /// measured as lastY minus the new Y, and lastY starts far below the graph.
        /// </summary>
        private void DrawAxisY(Graphics g)
        {
            ClipToPanel(g, panelGridAxisY);

            Brush textBrush = new SolidBrush(mFontColor);
            Pen lineType = new Pen(mTickColor);
            StringFormat flags = new StringFormat();
            flags.Alignment = StringAlignment.Far;

            int lastY = 10000;

            for (float y = mViewRectangle.Top; y <= (mViewRectangle.Bottom + 0.00001f); y += mStepSize.Height)
            {
                Point screenPt = WorldToScreen(new PointF(mViewRectangle.Left, y));

                if (lastY - screenPt.Y> mAxisFontSpacing.Height)
                {
                    lastY = screenPt.Y;

                    g.DrawLine(lineType, panelGridAxisY.Right, screenPt.Y, panelGridAxisY.Right - cTickLength.Y, screenPt.Y);
                    g.DrawString((y * mDisplayMultiplier.Y).ToString(mAxisFormatStringY),
                        mAxisFont, textBrush, panelGridAxisY.Right - cAxisTextOffsetY.X, screenPt.Y + cAxisTextOffsetY.Y, flags);
                }
            }

            textBrush.Dispose();
            lineType.Dispose();
            flags.Dispose();
        }

        /// <summary>
        /// Inverse of WorldToScreen, with Y flipped: for a graph rectangle at (38,33) sized 316×402
        /// that shows the unit square, pixel (196,234) maps to (0.5,0.5).
        /// </summary>
        private PointF ScreenToWorld(Point pt)
        {
            PointF p = new PointF(0, 0);
            p.X = mViewRectangle.X 
                + ((pt.X - mGraphRectangle.X) / (float)mGraphRectangle.Width * mViewRectangle.Width);
            p.Y = mViewRectangle.Y + ((mGraphRectangle.Bottom - pt.Y) / (float)mGraphRectangle.Height * mViewRectangle.Height);

            return p;
        }

        /// <summary>
        /// Maps world coordinates to pixels within mGraphRectangle, with the view's lowest Y on the
        /// rectangle's bottom edge. Results are truncated toward zero, so (0.5,0.5) in the example
        /// above gives 38 + 158 = 196 and 435 - 201 = 234.
        /// </summary>
        private Point WorldToScreen(PointF pt)
        {
            Point p = new Point();
            p.X = mGraphRectangle.X + (int)(((pt.X - mViewRectangle.X) / mViewRectangle.Width) * mGraphRectangle.Width);
            p.Y = mGraphRectangle.Bottom - (int)(((pt.Y - mViewRectangle.Y) / mViewRectangle.Height) * mGraphRectangle.Height);

            return p;
        }

        /// <summary>
        /// Clamps to the world rectangle, not the view, so a clamped point may still lie off
        /// screen.
        /// </summary>
        private PointF ClampPoint(PointF p)
        {
            if (p.X < mWorldRectangle.Left)
            {
                p.X = mWorldRectangle.Left;
            }
            if (p.X > mWorldRectangle.Right)
            {
                p.X = mWorldRectangle.Right;
            }
            if (p.Y < mWorldRectangle.Top)
            {
                p.Y = mWorldRectangle.Top;
            }
            if (p.Y > mWorldRectangle.Bottom)
            {
                p.Y = mWorldRectangle.Bottom;
            }

            return p;
        }

        private void ClampPoints()
        {
            foreach (Curve curve in mCurves)
            {
                for (int i = 0; i < curve.Points.Count; i++)
                {
                    curve.Points[i] = ClampPoint(curve.Points[i]);
                }
            }
        }

        /// <summary>
        /// Draws flat lines from the world's left edge to the first point and from the last point
        /// to the right edge, so the curve reads as constant beyond its end points. Segments join
        /// points in list order, which is why edits call Sort. Only the selected curve shows the
        /// selected point colour.
        /// </summary>
        private void DrawCurve(Graphics g, Curve curve)
        {
            if (curve.Points.Count > 0)
            {
                Pen pointPen = new Pen(curve.PointColor);
                Pen selectedPointPen = new Pen(curve.SelectedPointColor);
                Pen linePen = new Pen(curve.LineColor);
                linePen.Width = cLineWidth;
                linePen.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;

                g.DrawLine(linePen,
                    WorldToScreen(new PointF(mWorldRectangle.X, curve.Points[0].Y)),
                    WorldToScreen(curve.Points[0]));

                for (int i = 0; i < curve.Points.Count; i++)
                {
                    Point screenPt = WorldToScreen(curve.Points[i]);

                    if (i == curve.SelectedPointIndex && curve == SelectedCurve)
                    {
                        g.DrawEllipse(selectedPointPen, 
                            screenPt.X - cPointRadius, screenPt.Y - cPointRadius, cPointRadius * 2, cPointRadius * 2);
                    }
                    else
                    {
                        g.DrawEllipse(pointPen, 
                            screenPt.X - cPointRadius, screenPt.Y - cPointRadius, cPointRadius * 2, cPointRadius * 2);
                    }

                    if (i > 0)
                    {
                        g.DrawLine(linePen, WorldToScreen(curve.Points[i-1]), WorldToScreen(curve.Points[i]));
                    }                    
                }

                int last = curve.Points.Count-1;
                g.DrawLine(linePen, WorldToScreen(curve.Points[last]), 
                    WorldToScreen(new PointF(mWorldRectangle.Right, curve.Points[last].Y)));

                pointPen.Dispose();
                selectedPointPen.Dispose();
                linePen.Dispose();
            }
        }

        /// <summary>
        /// Vertical lines run from the graph bottom to the top of panelGraph, and horizontal ones
        /// from the right edge to its left edge; the grid clip trims them. Spacing works as on the
        /// axes but uses mGridLineSpacing, and the strict loop bounds leave the far edges to the
        /// border rectangle.
        /// </summary>
        private void DrawGrid(Graphics g)
        {
            // draw vertical lines
            Pen gridLinePen = new Pen(mMainGridColor);

            using (Brush backgroundBrush = new SolidBrush(panelGridArea.BackColor))
            {
                g.FillRectangle(backgroundBrush, mGraphRectangle);
            }

            int lastX = -100;
            for (float x = mViewRectangle.Left; x < mViewRectangle.Right; x += mStepSize.Width)
            {
                Point p1 = WorldToScreen(new PointF(x, mViewRectangle.Top));

                if (p1.X - lastX > mGridLineSpacing.Width)
                {
                    Point p2 = p1;
                    p2.Y = 0;
                    g.DrawLine(gridLinePen, p1, p2);
                    lastX = p1.X;
                }
            }

            // draw horizontal lines
            int lastY = 10000;
            for (float y = mViewRectangle.Top; y < mViewRectangle.Bottom; y += mStepSize.Height)
            {
                Point p1 = WorldToScreen(new PointF(mViewRectangle.Right, y));

                if (lastY - p1.Y > mGridLineSpacing.Height)
                {
                    Point p2 = p1;
                    p2.X = 0;
                    g.DrawLine(gridLinePen, p2, p1);
                    lastY = p1.Y;
                }
            }

            // draw border around graph area
            g.DrawRectangle(Pens.Black, mGraphRectangle);

            gridLinePen.Dispose();
        }

        /// <summary>
        /// panelGridArea is invisible and only marks where the graph goes; its bounds in panelGraph
        /// coordinates become the drawing and hit-test area.
        /// </summary>
        void UpdateGraphRectangle()
        {
            mGraphRectangle = new Rectangle(panelGridArea.Location, panelGridArea.Size);
        }

        /// <summary>
        /// Taking focus lets ProcessCmdKey receive the arrow and Delete keys.
        /// </summary>
        private void CurveEditor_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this.Focused)
            {
                this.Focus();
            }

            if (e.Button == MouseButtons.Left)
            {
                if (!mMouseDown)
                {
                    // if we are within the graph region
                    if (mGraphRectangle.Contains(e.Location) && CurveSelected)
                    {
                        // if we selected a new point
                        int newIndex = -1;
                        // Clicking near a point of the selected curve selects that point, and
                        // clicking empty graph space adds a point there. Points of other curves
                        // are not hit-tested.
                        if (FindPoint(e.Location, SelectedCurve, out newIndex))
                        {
                            SelectedCurve.SelectedPointIndex = newIndex;
                            UpdateSelectedPoint();
                            Refresh();
                          
                        }
                        // if we are creating a new point
                        else
                        {
                            AddPoint(e.Location);
                        }
                    }
                }

                // Set for any left press, inside the graph or not; MouseMove drags whenever this
                // flag and PointSelected both hold.
                mMouseDown = true;
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A held right button acts like Shift for wheel zoom.
                mShiftDown = true;
            }
        }

        private void AddPoint(Point screenPt)
        {
            AddPoint(ScreenToWorld(screenPt));
        }

        /// <summary>
        /// Adds a clamped world point to the selected curve, selects it by index and sorts. Callers
        /// must ensure a curve is selected, because SelectedCurve is null otherwise.
        /// </summary>
        private void AddPoint(PointF worldPt)
        {
            Curve curve = SelectedCurve;
            // Refuses the point once the count check against mMaxPointsPerCurve fails; nothing is
            // changed or raised.
            if (curve.Points.Count >= mMaxPointsPerCurve)
            {
                // do not add if we are at the max
                return;
            }

            curve.Points.Add(ClampPoint(worldPt));
            // The index is set before Sort, so which point stays selected afterwards depends on
            // Curve.Sort.
            curve.SelectedPointIndex = curve.Points.Count - 1;
            curve.Sort();

            if (ValueChanged != null)
            {
                ValueChanged(this, null);
            }

            UpdateSelectedPoint();
            Refresh();
        }

        /// <summary>
        /// While dragging, the point follows the pointer clamped to the world, and the view steps
        /// along to keep it visible. ValueChanged waits for MouseUp.
        /// </summary>
        private void CurveEditor_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseDown && PointSelected)
            {
                PointF pt = ClampPoint(ScreenToWorld(e.Location));
                ScrollIntoView(pt);
                mCurves[mSelectedCurveIndex].SelectedPoint = pt;
                mCurves[mSelectedCurveIndex].Sort();

                UpdateSelectedPoint();
                Refresh();

                mPointMoved = true;
            }
        }

        private void CurveEditor_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A plain click that selects a point without moving it raises nothing.
                mMouseDown = false;

                //raise ValueChanged event if the mouse moved while it was down
                if (mPointMoved && ValueChanged != null)
                {
                    ValueChanged(this, null);
                }

                mPointMoved = false;
            }
            else if (e.Button == MouseButtons.Right)
            {
                mShiftDown = false;
            }
        }

        /// <summary>
        /// Returns the first point in list order whose pixel position lies within
        /// ±cPointClickRadius of the click on both axes, so overlapping points resolve to the lower
        /// index. pointIndex is 0 on failure and means something only when true is returned.
        /// </summary>
        private bool FindPoint(Point newPoint, Curve curve, out int pointIndex)
        {
            for (int i = 0; i < curve.Points.Count; i++)
            {
                Point screenPt = WorldToScreen(curve.Points[i]);

                // if the mouse is within click range
                if (screenPt.X >= newPoint.X - cPointClickRadius
                    && screenPt.X <= newPoint.X + cPointClickRadius
                    && screenPt.Y >= newPoint.Y - cPointClickRadius
                    && screenPt.Y <= newPoint.Y + cPointClickRadius)
                {
                    pointIndex = i;
                    return true;
                }
            }

            pointIndex = 0;
            return false;
        }

        private void listViewCurves_Resize(object sender, EventArgs e)
        {
            listViewCurves.Columns[0].Width = listViewCurves.Width - cListViewScrollbarWidth;
        }

        /// <summary>
        /// Steps the view by whole StepSize units toward the point, then clamps it. It syncs the
        /// scrollbars under mLoading so that their handlers don't recompute the view.
        /// RectangleF.Contains excludes the right and bottom edges, so a point exactly on them
        /// enters this block but moves nothing.
        /// </summary>
        private void ScrollIntoView(PointF pointToShow)
        {
            if (!mViewRectangle.Contains(pointToShow))
            {
                while (mViewRectangle.Left > pointToShow.X)
                {
                    mViewRectangle.X -= mStepSize.Width;
                }

                while (mViewRectangle.Right < pointToShow.X)
                {
                    mViewRectangle.X += mStepSize.Width;
                }

                while (mViewRectangle.Top > pointToShow.Y)
                {
                    mViewRectangle.Y -= mStepSize.Height;
                }

                while (mViewRectangle.Bottom < pointToShow.Y)
                {
                    mViewRectangle.Y += mStepSize.Height;
                }

                ClampViewRectangle();

                // set scrollbar's values
                mLoading = true;
                scrollBarX.Value = (int)((mViewRectangle.X - mWorldRectangle.X) / mStepSize.Width);
                scrollBarY.Value = scrollBarY.Maximum - (int)((mViewRectangle.Y - mWorldRectangle.Y) / mStepSize.Height);
                mLoading = false;
            }
        }

        /// <summary>
        /// Pulls the view back inside the world on each axis. The two cases are exclusive only
        /// because Zoom ≥ 1 keeps the view no larger than the world. It ends with Refresh, so every
        /// scroll and zoom repaints.
        /// </summary>
        private void ClampViewRectangle()
        {
            if (mViewRectangle.Left < mWorldRectangle.Left)
            {
                mViewRectangle.X = mWorldRectangle.Left;
            }
            else if (mViewRectangle.Right > mWorldRectangle.Right)
            {
                mViewRectangle.X = mWorldRectangle.Right - mViewRectangle.Width;
            }

            if (mViewRectangle.Top < mWorldRectangle.Top)
            {
                mViewRectangle.Y = mWorldRectangle.Top;
            }
            else if (mViewRectangle.Bottom > mWorldRectangle.Bottom)
            {
                mViewRectangle.Y = mWorldRectangle.Bottom - mViewRectangle.Height;
            }

            Refresh();
        }

        /// <summary>
        /// Offsets are in world units, not scrollbar steps; the clamp also repaints.
        /// </summary>
        private void ScrollX(float worldUnits)
        {
            mViewRectangle.X += worldUnits;
            ClampViewRectangle();
        }

        private void ScrollY(float worldUnits)
        {
            mViewRectangle.Y += worldUnits;
            ClampViewRectangle();
        }

        private void UpdateZoom()
        {
            if (AllowZoom)
            {
                scrollBarX.Visible = true;
                scrollBarY.Visible = true;
            }
            else
            {
                scrollBarX.Visible = false;
                scrollBarY.Visible = false;
            }
        }

        public bool ProcessKey(Keys keyData)
        {
            // should block all keys
            return true;
        }

        /// <summary>
        /// Handles Delete and the arrow keys for the selected point, then always passes the key on
        /// to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            if (PointSelected && !floatTextBoxPointX.ContainsFocus && !floatTextBoxPointY.ContainsFocus)
            {
                // shift the point using the arrow keys
                if (keyData == Keys.Delete)
                {
                    Curve curve = SelectedCurve;

                    // delete point if there is more than one point
                    if (curve.Points.Count > mMinPointsPerCurve)
                    {
                        curve.Points.RemoveAt(curve.SelectedPointIndex);
                        curve.SelectedPointIndex = -1;
                        UpdateSelectedPoint();
                        Refresh();

                        if (ValueChanged != null)
                        {
                            ValueChanged(this, null);
                        }
                    }
                }
                else
                {
                    PointF shiftBy = new PointF(0, 0);
                    bool keyDown = true;
                    switch (keyData)
                    {
                        case Keys.Left:
                            shiftBy.X = -1; break;
                        case Keys.Right:
                            shiftBy.X = 1; break;
                        case Keys.Up:
                            shiftBy.Y = 1; break;
                        case Keys.Down:
                            shiftBy.Y = -1; break;
                        default:
                            keyDown = false; break;
                    }

                    if (keyDown)
                    {
                        PointF p = SelectedPoint;
                        // Moves by one pixel's worth of world units: a view 1 wide over a
                        // 316-pixel graph gives about 0.0032 per press, so the step shrinks as
                        // zoom grows. Up increases Y because Y grows upward.
                        p.X += shiftBy.X * (mViewRectangle.Width / mGraphRectangle.Width);
                        p.Y += shiftBy.Y * (mViewRectangle.Height / mGraphRectangle.Height);

                        // The new point is clamped to the world, written back and shown in the
                        // boxes, then the curve is sorted as after every other move.
                        SelectedPoint = ClampPoint(p);
                        UpdateSelectedPoint();

                        SelectedCurve.Sort();
                        Refresh();

                        if (ValueChanged != null)
                        {
                            ValueChanged(this, null);
                        }
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Keeps mGraphRectangle in step with the anchored panel as the control resizes.
        /// </summary>
        private void panelGridArea_Resize(object sender, EventArgs e)
        {
            UpdateGraphRectangle();
        }

        /// <summary>
        /// With no selection the index stays -1, which makes CurveSelected false, so clicks do
        /// nothing.
        /// </summary>
        private void listViewCurves_SelectedIndexChanged(object sender, EventArgs e)
        {
            mSelectedCurveIndex = -1;
            if (listViewCurves.SelectedIndices.Count > 0)
            {
                mSelectedCurveIndex = listViewCurves.SelectedIndices[0];
            }

            Refresh();
        }

        /// <summary>
        /// Resyncs every curve's Visible flag from its checkbox, not only the changed item. Hidden
        /// curves cannot be edited because CurveSelected requires Visible.
        /// </summary>
        private void listViewCurves_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            foreach (ListViewItem item in listViewCurves.Items)
            {
                if (item != null && item.Tag is Curve)
                {
                    ((Curve)item.Tag).Visible = item.Checked;
                }
            }

            Refresh();
        }

        /// <summary>
        /// Converts the typed display value back to world units; for example, 25 in the Y box with
        /// multiplier 100 becomes 0.25. Unlike the other edits, this path neither clamps nor sorts.
        /// </summary>
        private void floatTextBoxPointX_ValueChanged(object sender, EventArgs e)
        {
            if (PointSelected)
            {
                PointF p = SelectedPoint;
                p.X = floatTextBoxPointX.Value / mDisplayMultiplier.X;
                SelectedPoint = p;

                Refresh();

                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
            }
        }

        private void floatTextBoxPointY_ValueChanged(object sender, EventArgs e)
        {
            if (PointSelected)
            {
                PointF p = SelectedPoint;
                p.Y = floatTextBoxPointY.Value / mDisplayMultiplier.Y;
                SelectedPoint = p;

                Refresh();

                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Takes focus when the pointer enters, so keys and wheel zoom work without a click.
        /// </summary>
        private void splitContainer_MouseEnter(object sender, EventArgs e)
        {
            Focus();
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Refresh();
        }

        private void CurveEditor_Resize(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Tracks Shift for X-axis wheel zoom; KeyUp clears it only for the Shift key itself.
        /// </summary>
        private void splitContainer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ShiftKey)
            {
                mShiftDown = true;
            }
        }

        private void splitContainer_KeyUp(object sender, KeyEventArgs e)
        {
            if (mShiftDown && e.KeyCode == Keys.ShiftKey)
            {
                mShiftDown = false;
            }
        }
    }
}
