/*
 * Implements an editable curve as a list of points sorted by X, held in world units, with one pair
 * of scale factors (pixels per unit) and origin margins used both to draw and to hit-test.
 * Property setters feed UpdateControl, which picks the axis ranges, steps and display scaling for
 * the chosen variable type and then resizes the control to fit. Mouse handlers add, select and
 * drag points. ProcessCmdKey nudges the selected point and KeyDown deletes it. After each edit the
 * list is re-sorted and the selection is found again by value. Changes are reported through the
 * PointsChanged flag and the ValueChanged event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
    public partial class Graph : UserControl
    {
        /// <summary>
        /// UpdateControl runs after InitializeComponent because it writes the title label and
        /// resizes the control, so the labels must already exist.
        /// </summary>
        public Graph()
        {
            InitializeComponent();
            UpdateControl();
        }

        /// <summary>
        /// Percentage values are stored as fractions and shown multiplied by 100, so a stored 0.5
        /// is displayed as 50.
        /// </summary>
        public enum VariableType
        {
            Value = 0,
            Percentage,
            Angle,
            NormalizedValue,
        }

        /// <summary>
        /// Raised through the PointsChanged setter, always with null event arguments.
        /// </summary>
        public delegate void graphPointsChanged(object sender, EventArgs e);
        public event graphPointsChanged GraphPointsChanged;

        public delegate void valueChanged(object sender, EventArgs e);
        public event valueChanged ValueChanged;

        /// <summary>
        /// The event fires only when the flag actually flips, in either direction. Once an edit
        /// sets it true, later edits stay silent until a caller resets it to false.
        /// </summary>
        public bool PointsChanged
        {
            get { return mPointsChanged; }
            set { if (mPointsChanged != value) { mPointsChanged = value; if (GraphPointsChanged != null) { GraphPointsChanged(this, null); } } }
        }

        /// <summary>
        /// Expects a non-null string, because UpdateTitle reads its Length.
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set 
            { 
                mTitle = value;
                UpdateTitle();
            }
        }

        /// <summary>
        /// For Angle and NormalizedValue, UpdateControl overwrites the Y range, so MinValue and
        /// MaxValue set before this for those types are lost.
        /// </summary>
        public VariableType VarType
        {
            get { return mVariableType; }
            set 
            { 
                mVariableType = value;
                UpdateControl();
            }
        }

        /// <summary>
        /// Each setter calls UpdateControl, which for Angle forces 0..360 and for NormalizedValue
        /// forces 0..1, so this value only survives for Value and Percentage.
        /// </summary>
        public float MinValue
        {
            get { return mMinValueY; }
            set 
            { 
                mMinValueY = value;
                UpdateControl();
            }
        }

        public float MaxValue
        {
            get { return mMaxValueY; }
            set 
            { 
                mMaxValueY = value;
                UpdateControl();
            }
        }

        /// <summary>
        /// Only used as the X extent when NormalizedTime is false. Otherwise the X range is fixed
        /// at 0..1.
        /// </summary>
        public float TimeLineLength
        {
            get { return mMaxValueX; }
            set 
            { 
                mTimeLineLength = value;
                UpdateControl();
            }
        }

        /// <summary>
        /// Both modes keep a 0.1 grid step. Normalized time doubles the horizontal scale, so the
        /// 0..1 range spans 200 pixels instead of 100 per second.
        /// </summary>
        public bool NormalizedTime
        {
            get { return mNormalizedTime; }
            set 
            { 
                mNormalizedTime = value;

                if (mNormalizedTime)
                {
                    mStepSizeX = 0.1f;
                    mPixelsPerUnitX = 200.0f;
                    labelTime.Text = "Over the Life";
                }
                else
                {
                    mStepSizeX = 0.1f;
                    mPixelsPerUnitX = 100.0f;
                    labelTime.Text = "Seconds";
                }
                UpdateControl();
            }
        }

        /// <summary>
        /// Recomputes every derived setting from mNormalizedTime, mVariableType and the stored
        /// ranges. Because it also resizes the control, any change of range or type changes the
        /// control's size.
        /// </summary>
        private void UpdateControl()
        {
            if (mNormalizedTime)
            {
                mMaxValueX = 1.0f;
            }
            else
            {
                mMaxValueX = mTimeLineLength;
            }
            
            // Step sizes and pixels per unit are chosen so that a typical range gives a readable
            // height; for example Percentage with the default 0..4 is 4 × 50 = 200 pixels tall.
            switch (mVariableType)
            {
                case VariableType.Value:
                    mUnitType = "Amount";
                    mStepSizeY = 10.0f;
                    mPixelsPerUnitY = 2.0f;
                    mDisplayMultiplierY = 1.0f;
                    mAxisFormatStringY = "";
                    break;
                case VariableType.Percentage:
                    mUnitType = "Percent";
                    mStepSizeY = 0.2f;
                    mPixelsPerUnitY = 50.0f;
                    mDisplayMultiplierY = 100.0f;
                    mAxisFormatStringY = "#0";
                    break;
                case VariableType.Angle:
                    mUnitType = "Degrees";
                    mStepSizeY = 15.0f;
                    mPixelsPerUnitY = 1.0f;
                    mMinValueY = 0.0f;
                    mMaxValueY = 360.0f;
                    mDisplayMultiplierY = 1.0f;
                    mAxisFormatStringY = "#0";
                    break;
                case VariableType.NormalizedValue:
                    mUnitType = "Amount";
                    mStepSizeY = 1.0f;
                    mMinValueY = 0.0f;
                    mMaxValueY = 1.0f;
                    mPixelsPerUnitY = 50.0f;
                    mDisplayMultiplierY = 1.0f;
                    break;
            }
            // The title must be refreshed before resizing, since the unit name it shows was just
            // chosen above.
            UpdateTitle();
            UpdateGraphSize();
        }

        /// <summary>
        /// Builds "Title - Unit" when a title is set, or the bare unit name otherwise, e.g. "Speed
        /// - Percent" or "Degrees".
        /// </summary>
        private void UpdateTitle()
        {
            labelTitle.Text = mTitle + (mTitle.Length > 0 ? " - " : "") + mUnitType;
        }


        /// <summary>
        /// Angle curves are stored in the same form the 0..360 axis shows. Y values pass through
        /// StaticMethods.DegreesToRadians on the way out and RadiansToDegrees on the way in; other
        /// types are exchanged unchanged.
        /// </summary>
        public PointF[] Points
        {
            get 
            {
                PointF[] res = mPoints.ToArray();
                if (mVariableType == VariableType.Angle)
                {
                    for (int i = 0; i < res.Length; ++i)
                    {
                        res[i].Y = StaticMethods.DegreesToRadians(res[i].Y);
                    }
                }
                return res; 
            }
            // Points are clamped into the current range but not sorted, and lines join them in
            // list order, so callers pass them in ascending X. Set the type and range first,
            // because clamping uses the values in force at that moment.
            set 
            { 
                mPoints.Clear(); 
                for (int i = 0; i < value.Length; ++i)
                {
                    PointF p = value[i];
                    if (mVariableType == VariableType.Angle)
                    {
                        p.Y = StaticMethods.RadiansToDegrees(p.Y);
                    }
                    mPoints.Add(ClampPoint(p));
                }
                
                // Any old selection index may be out of range for the new list, so the selection
                // is cleared and the label drops back to "0.00, 0".
                mSelectedIndex = -1;
                UpdatePositionLabel();
                Invalidate();
            }
        }

        readonly Point cYAxisTextOffset = new Point(15, -8);
        readonly Point cXAxisTextOffset = new Point(-10, 0);

        readonly Color cColorPoint = Color.Black;
        readonly Color cColorSelectedPoint = Color.Red;
        readonly Color cColorLine = Color.Black;

        /// <summary>
        /// Kept sorted by X by every editing path, because DrawLines joins neighbours in list
        /// order.
        /// </summary>
        List<PointF> mPoints = new List<PointF>();
        int mSelectedIndex = -1;
        float mMaxValueX = 1.0f;
        float mStepSizeX = 0.1f;
        /// <summary>
        /// Every fifth vertical grid line gets a text label.
        /// </summary>
        int mNumStepsXForText = 5;
        float mPixelsPerUnitX = 200.0f;
        string mAxisFormatStringX = "#0.0";
        float mTimeLineLength = 1.0f;

        /// <summary>
        /// Multiplies stored Y values for axis text and the position label only; stored values and
        /// hit-testing are never scaled by it.
        /// </summary>
        float mDisplayMultiplierY = 100.0f;
        float mMaxValueY = 4.0f;
        float mStepSizeY = 0.2f;
        float mPixelsPerUnitY = 100.0f;
        string mAxisFormatStringY = "";

        string mTitle = "";
        string mUnitType = "";

        private const float cLineWidth = 1.0f;
        private const int cPointRadius = 3;
        /// <summary>
        /// Hit-testing uses a square of ±10 pixels around each point, larger than the drawn radius
        /// of 3, so points are easy to grab.
        /// </summary>
        private const int cPointClickRadius = 10;

        private const int cPaddingY = 40;
        private const int cPaddingX = 10;
        private const float cFontSize = 8.0f;
        /// <summary>
        /// The world minimum maps 40 pixels from the left edge and 35 pixels up from the bottom
        /// edge. Screen Y grows downward, so larger world Y gives a smaller screen Y.
        /// </summary>
        private const int cGraphMinX = 40;
        private const int cGraphMinY = 35;
        
        /// <summary>
        /// Inverse of WorldToScreen. With Percentage, a 0..4 range (height 275) and 100 pixels per
        /// second, screen (90, 190) gives ((90-40)/100, (275-35-190)/50) = (0.5, 1.0).
        /// </summary>
        private PointF ScreenToWorld(Point p)
        {
            return new PointF((p.X - cGraphMinX) / mPixelsPerUnitX + mMinValueX, (this.Height - cGraphMinY - p.Y) / mPixelsPerUnitY + mMinValueY);    
        }

        /// <summary>
        /// Truncates to whole pixels. World (0.5, 1.0) with the settings above maps to (0.5×100+40,
        /// 275-1.0×50-35) = (90, 190).
        /// </summary>
        private Point WorldToScreen(PointF p)
        {
            return new Point((int)((p.X - mMinValueX) * mPixelsPerUnitX) + cGraphMinX, this.Height - (int)((p.Y - mMinValueY) * mPixelsPerUnitY) - cGraphMinY);
        }

        /// <summary>
        /// Returns the first point in list order whose screen position lies within the click
        /// square. pointIndex is only written on a hit, so on a miss the caller's value is left as
        /// it was.
        /// </summary>
        private bool FindPoint(Point newPoint, ref int pointIndex)
        {
            for (int i = 0; i < mPoints.Count; ++i)
            {
                Point p2 = WorldToScreen(mPoints[i]);
                if (p2.X >= newPoint.X - cPointClickRadius && p2.X <= newPoint.X + cPointClickRadius && p2.Y >= newPoint.Y - cPointClickRadius && p2.Y <= newPoint.Y + cPointClickRadius)
                {
                    pointIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Orders by X only. Points with equal X keep no particular order after List.Sort, which is
        /// not stable.
        /// </summary>
        private static int ComparePointByX(PointF a, PointF b)
        {
            return a.X.CompareTo(b.X);
        }

        /// <summary>
        /// Nothing is drawn at all while the list is empty, not even the grid. The grid is drawn
        /// first so the curve and points paint over it.
        /// </summary>
        private void Graph_Paint(object sender, PaintEventArgs e)
        {
            if (mPoints.Count > 0)
            {
                DrawAxisY(e.Graphics);
                DrawAxisX(e.Graphics);
                DrawLines(e.Graphics);
                DrawPoints(e.Graphics);
            }
        }

        /// <summary>
        /// Draws vertical grid lines from the X minimum up to the full plotted height, labelling
        /// every mNumStepsXForText-th line.
        /// </summary>
        private void DrawAxisX(System.Drawing.Graphics g)
        {
            Font font = new Font(FontFamily.GenericSansSerif, cFontSize);
            Brush brush = new SolidBrush(Color.Gray);
            Pen linepen = new Pen(Color.LightGray);
            linepen.Width = cLineWidth;
            float x = (float)0;
            int lastscreenpoint = 0;
            int currentstepcount = 0;

            x = mMinValueX;
            // Stopping half a step early keeps float drift from drawing a near-duplicate line next
            // to the maximum. For 0..1 in steps of 0.1, lines are drawn at 0.0 to 0.9, and the sum
            // after ten additions, close to 1.0, fails the test against 0.95.
            while (x < mMaxValueX - mStepSizeX * 0.5f)
            {
                lastscreenpoint = (int)((x - mMinValueX) * mPixelsPerUnitX) + cGraphMinX;
                g.DrawLine(linepen, lastscreenpoint, Height - cGraphMinY - (int)((mMaxValueY - mMinValueY) * mPixelsPerUnitY), lastscreenpoint, Height - cGraphMinY);
                if (currentstepcount == 0)
                {
                    g.DrawString(x.ToString(mAxisFormatStringX), font, brush, (float)(lastscreenpoint + cXAxisTextOffset.X), (float)(Height - cGraphMinY + cXAxisTextOffset.Y));
                }

                if (++currentstepcount >= mNumStepsXForText)
                {
                    currentstepcount = 0;
                }
                x += mStepSizeX;
            }
            // The maximum line is drawn from the exact bound. For 0..1 the label counter has
            // wrapped to 0 after ten steps, so 0.0, 0.5 and 1.0 are labelled.
            x = mMaxValueX;
            lastscreenpoint = (int)((x - mMinValueX) * mPixelsPerUnitX) + cGraphMinX;
            g.DrawLine(linepen, lastscreenpoint, Height - cGraphMinY - (int)((mMaxValueY - mMinValueY) * mPixelsPerUnitY), lastscreenpoint, Height - cGraphMinY);
            if (currentstepcount == 0)
            {
                g.DrawString(x.ToString(mAxisFormatStringX), font, brush, (float)(lastscreenpoint + cXAxisTextOffset.X), (float)(Height - cGraphMinY + cXAxisTextOffset.Y));
            }
            font.Dispose();
            brush.Dispose();
            linepen.Dispose();
        }

        /// <summary>
        /// Horizontal grid lines are labelled at every step, unlike the X axis.
        /// </summary>
        private void DrawAxisY(System.Drawing.Graphics g)
        {
            Font font = new Font(FontFamily.GenericSansSerif, cFontSize);
            Brush brush = new SolidBrush(Color.Gray);
            Pen linepen = new Pen(Color.LightGray);
            linepen.Width = cLineWidth;
            float y = (float)0;
            int lastscreenpoint = 0;
            float dispy = 0;
            y = mMinValueY;
            // Same half-step guard as DrawAxisX, with the exact maximum drawn after the loop.
            while (y < mMaxValueY - mStepSizeY * 0.5f)
            {
                lastscreenpoint = this.Height - cGraphMinY - (int)((y - mMinValueY) * mPixelsPerUnitY);
                g.DrawLine(linepen, cGraphMinX, lastscreenpoint, cGraphMinX + (int)((mMaxValueX - mMinValueX) * mPixelsPerUnitX), lastscreenpoint);
                // Percentage with step 0.2 yields labels 0, 20, 40 … 400 through the "#0" format.
                dispy = y * mDisplayMultiplierY;
                g.DrawString(dispy.ToString(mAxisFormatStringY), font, brush, (float)cYAxisTextOffset.X, (float)(lastscreenpoint + cYAxisTextOffset.Y));

                y += mStepSizeY;
            }
            y = mMaxValueY;
            lastscreenpoint = this.Height - cGraphMinY - (int)((y - mMinValueY) * mPixelsPerUnitY);
            g.DrawLine(linepen, cGraphMinX, lastscreenpoint, cGraphMinX + (int)((mMaxValueX - mMinValueX) * mPixelsPerUnitX), lastscreenpoint);
            dispy = y * mDisplayMultiplierY;
            g.DrawString(dispy.ToString(mAxisFormatStringY), font, brush, (float)cYAxisTextOffset.X, (float)(lastscreenpoint + cYAxisTextOffset.Y));
            font.Dispose();
            brush.Dispose();
            linepen.Dispose();
        }

        /// <summary>
        /// The selected point is drawn in red with the same radius as the others.
        /// </summary>
        private void DrawPoints(System.Drawing.Graphics g)
        {
            Pen penPoint = new Pen(cColorPoint);
            Pen penSelectedPoint = new Pen(cColorSelectedPoint);

            for (int i = 0; i < mPoints.Count; ++i)
            {
                Point p2 = WorldToScreen(mPoints[i]);
                if (i == mSelectedIndex)
                {
                    g.DrawEllipse(penSelectedPoint, p2.X - cPointRadius, p2.Y - cPointRadius, 2 * cPointRadius, 2 * cPointRadius);
                }
                else
                {
                    g.DrawEllipse(penPoint, p2.X - cPointRadius, p2.Y - cPointRadius, 2 * cPointRadius, 2 * cPointRadius);
                }
            }
            penPoint.Dispose();
            penSelectedPoint.Dispose();
        }

        /// <summary>
        /// Needs mPoints sorted by X, since each segment joins list neighbours.
        /// </summary>
        private void DrawLines(System.Drawing.Graphics g)
        {
            Pen penLine = new Pen(cColorLine);
            penLine.Width = cLineWidth;
            penLine.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;

            if (mPoints.Count > 0)
            {
                // A flat segment from the left edge at the first point's height, so the curve
                // covers the whole timeline even when the first point starts later.
                g.DrawLine(penLine, 
                    WorldToScreen(new PointF(mMinValueX, mPoints[0].Y)), 
                    WorldToScreen(mPoints[0]));

                for (int i = 1; i < mPoints.Count; ++i)
                {
                    g.DrawLine(penLine, 
                        WorldToScreen(mPoints[i - 1]),
                        WorldToScreen(mPoints[i]));
                }

                // Likewise a flat segment from the last point to the right edge at its height.
                int finalpoint = mPoints.Count - 1;
                g.DrawLine(penLine, 
                    WorldToScreen(mPoints[finalpoint]), 
                    WorldToScreen(new PointF(mMaxValueX, mPoints[finalpoint].Y)));
            }
            penLine.Dispose();
        }

        /// <summary>
        /// Only Delete is handled here. Arrow keys are dealt with in ProcessCmdKey.
        /// </summary>
        private void Graph_KeyDown(object sender, KeyEventArgs e)
        {
            if (mSelectedIndex >= 0)
            {
                // delete the selected point
                if (e.KeyCode == Keys.Delete)
                {
                    // The last remaining point can never be deleted, so the curve always keeps at
                    // least one point once it has one.
                    if (mPoints.Count > 1)
                    {
                        mPoints.RemoveAt(mSelectedIndex);
                        PointsChanged = true;
                        mSelectedIndex = -1;
                        Invalidate();
                        if (ValueChanged != null)
                        {
                            ValueChanged(this, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Limits each coordinate into the world rectangle independently, so (1.5, -2) with ranges
        /// 0..1 and 0..4 becomes (1.0, 0).
        /// </summary>
        private PointF ClampPoint(PointF p)
        {
            if (p.X < mMinValueX)
            {
                p.X = mMinValueX;
            }
            if (p.X > mMaxValueX)
            {
                p.X = mMaxValueX;
            }
            if (p.Y < mMinValueY)
            {
                p.Y = mMinValueY;
            }
            if (p.Y > mMaxValueY)
            {
                p.Y = mMaxValueY;
            }

            return p;
        }

        /// <summary>
        /// Inclusive bounds: points exactly on the range edges count as valid.
        /// </summary>
        private bool IsPointValid(PointF p)
        {
            if (p.X < mMinValueX)
            {
                return false;
            }
            if (p.X > mMaxValueX)
            {
                return false;
            }
            if (p.Y < mMinValueY)
            {
                return false;
            }
            if (p.Y > mMaxValueY)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Screen-space counterpart of the world clamp. Because screen Y is inverted, the bottom
        /// limit is the largest Y and the top limit (graphMaxY) the smallest.
        /// </summary>
        private Point ClampPoint(Point p)
        {
            int graphMaxX = cGraphMinX + (int)((mMaxValueX - mMinValueX) * mPixelsPerUnitX);
            if (p.X < cGraphMinX)
            {
                p.X = cGraphMinX;
            }
            if (p.X > graphMaxX)
            {
                p.X = graphMaxX;
            }

            // Top of the plotted area: the height of the full Y range measured up from the bottom
            // margin.
            int graphMaxY = this.Height - cGraphMinY - (int)((mMaxValueY - mMinValueY) * mPixelsPerUnitY);
            if (p.Y > this.Height - cGraphMinY)
            {
                p.Y = this.Height - cGraphMinY;
            }
            if (p.Y < graphMaxY)
            {
                p.Y = graphMaxY;
            }

            return p;
        }

        private bool IsPointValid(Point p)
        {
            int graphMaxX = cGraphMinX + (int)((mMaxValueX - mMinValueX) * mPixelsPerUnitX);
            if (p.X < cGraphMinX)
            {
                return false;
            }
            if (p.X > graphMaxX)
            {
                return false; 
            }

            int graphMaxY = this.Height - cGraphMinY - (int)((mMaxValueY - mMinValueY) * mPixelsPerUnitY);
            if (p.Y > this.Height - cGraphMinY)
            {
                return false;
            }
            if (p.Y < graphMaxY)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drag state. mMouseDown holds between MouseDown and a left-button MouseUp. mPointMoved
        /// records whether any drag step happened so MouseUp can report it once.
        /// </summary>
        bool mPointMoved = false;
        bool mMouseDown = false;
        bool mPointsChanged = false;
        float mMinValueX = 0.0f;
        bool mNormalizedTime = false;
        VariableType mVariableType = VariableType.Value;
        float mMinValueY = 0.0f;

        #region FormEvents
        /// <summary>
        /// A left click inside the plotted range either selects the point under the cursor or
        /// inserts a new one there and selects it. ValueChanged is raised in both cases.
        /// </summary>
        private void Graph_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Guards against a second MouseDown before the matching MouseUp.
                if (!mMouseDown)
                {
                    PointF newPoint = ScreenToWorld(new Point(e.X, e.Y));
                    if (IsPointValid(newPoint))
                    {
                        Point mouseClickedPoint = new Point(e.X, e.Y);
                        // On a hit, FindPoint has already written the selected index through ref.
                        // On a miss, the index is reassigned to the inserted point below.
                        if (!FindPoint(mouseClickedPoint, ref mSelectedIndex))
                        {
                            PointsChanged = true;
                            mPoints.Add(newPoint);
                            // Sorting keeps the list ordered, and IndexOf then finds the new point
                            // by value. With an exact duplicate, IndexOf returns the first equal
                            // entry.
                            mPoints.Sort(new Comparison<PointF>(ComparePointByX));
                            mSelectedIndex = mPoints.IndexOf(newPoint);
                        }
                        UpdatePositionLabel();
                        
                        Invalidate();
                        if (ValueChanged != null)
                        {
                            ValueChanged(this, null);
                        }
                    }
                }
                // Set even when the click fell outside the range, so MouseMove keeps acting on the
                // current selection until the button is released.
                mMouseDown = true;
            }
        }

#region PositionLabel
        /// <summary>
        /// Shows X with two decimals and Y in display units; with Percentage, point (0.25, 0.5)
        /// reads "0.25, 50". With nothing selected it shows 0 for both.
        /// </summary>
        private void UpdatePositionLabel()
        {
            float x = 0.0f;
            float y = 0.0f;
            if (mSelectedIndex >= 0)
            {
                PointF p = mPoints[mSelectedIndex];
                x = p.X;
                y = mPoints[mSelectedIndex].Y * mDisplayMultiplierY;
            }

            // NormalizedValue never sets mAxisFormatStringY, so it shows whichever format the
            // previous type left behind.
            labelPosition.Text = x.ToString("#0.00") + ", " + y.ToString(mAxisFormatStringY);
        }
#endregion
        /// <summary>
        /// Moves the selected point to the clamped cursor position on every move event while the
        /// button is held.
        /// </summary>
        private void Graph_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseDown)
            {
                if (mSelectedIndex >= 0 && mSelectedIndex < mPoints.Count)
                {
                    mPoints[mSelectedIndex] = ClampPoint(ScreenToWorld(new Point(e.X, e.Y)));
                    UpdatePositionLabel();

                    PointsChanged = true;

                    // we need a little state so we can tell with the last point was inserted
                    PointF tempPoint = mPoints[mSelectedIndex];
                    // Dragging can carry the point past a neighbour in X, so the list is re-sorted
                    // and the selection found again by value.
                    mPoints.Sort(new Comparison<PointF>(ComparePointByX));
                    mSelectedIndex = mPoints.IndexOf(tempPoint);
                    
                    Invalidate();

                    // ValueChanged is held back until MouseUp, so one drag reports one change
                    // rather than one per move event.
                    mPointMoved = true;
                }
            }
        }

        /// <summary>
        /// Only a left-button release ends the drag, matching the button MouseDown responds to.
        /// </summary>
        private void Graph_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                mMouseDown = false;
                if (mPointMoved && ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
                mPointMoved = false;
            }
        }

        private void Graph_Load(object sender, EventArgs e)
        {
            UpdateGraphSize();
        }

        /// <summary>
        /// Fits the control to the plotted range plus margins. Percentage 0..4 over normalized time
        /// gives height 4×50+35+40 = 275 and width 1×200+40+10 = 250.
        /// </summary>
        private void UpdateGraphSize()
        {
            // set the size based on the extents, plus padding to make it look nice
            int graphHeight = (int)((mMaxValueY - mMinValueY) * mPixelsPerUnitY) + cGraphMinY + cPaddingY;
            int graphWidth = (int)((mMaxValueX - mMinValueX) * mPixelsPerUnitX) + cGraphMinX + cPaddingX;
            
            this.Height = graphHeight;
            this.Width = graphWidth;

            // Places the time label below the bottom margin and centred horizontally, with the
            // position label on the same row.
            labelTime.Top = this.Height - cGraphMinY + 20; // arbitrary 20, we need to move away from the graph a bit
            labelTime.Left = (this.Width - labelTime.Width) / 2;
            labelPosition.Top = labelTime.Top;
        }

        #endregion

        /// <summary>
        /// Arrow keys are handled here because ProcessCmdKey sees them before the KeyDown handler.
        /// The base call still runs afterwards, so the keys are not consumed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (mSelectedIndex >= 0)
            {
                float offsetX = 0.0f;
                float offsetY = 0.0f;
                bool moved = true;
                switch (keyData)
                {
                    case Keys.Left:
                        offsetX = -0.01f;
                        break;
                    case Keys.Right:
                        offsetX = 0.01f;
                        break;
                    case Keys.Up:
                        // A vertical nudge is one displayed unit: 0.01 stored (1 percent) for
                        // Percentage, and 1 for Value and Angle. Horizontal nudges are always 0.01
                        // in X.
                        offsetY = 1.0f / mDisplayMultiplierY;
                        break;
                    case Keys.Down:
                        offsetY = -1.0f / mDisplayMultiplierY;
                        break;
                    default:
                        moved = false;
                        break;
                }

                if (moved)
                {
                    PointF p = mPoints[mSelectedIndex];
                    p.X += offsetX;
                    p.Y += offsetY;
                    mPoints[mSelectedIndex] = ClampPoint(p);
                    UpdatePositionLabel();
                    PointsChanged = true;

                    // we need a little state so we can tell with the last point was inserted
                    PointF tempPoint = mPoints[mSelectedIndex];
                    mPoints.Sort(new Comparison<PointF>(ComparePointByX));
                    mSelectedIndex = mPoints.IndexOf(tempPoint);

                    Invalidate();

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, null);
                    }
                }
            }
            // Unlike dragging, each arrow press raises ValueChanged at once, after the same clamp,
            // re-sort and re-select steps.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
