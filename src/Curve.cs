/*
 * One curve of a CurveEditor: its points in world units, which of them is selected, whether it is
 * drawn, its name in the curve list and the colours it is drawn with. The editor keeps the points
 * in X order by calling Sort after each edit; Sort carries the selection along with the point, so
 * a dragged point stays selected when it passes a neighbour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRARORO
{
    public class Curve
    {
        #region Member variables
        private List<PointF> mPoints = new List<PointF>();
        /// <summary>
        /// Index into mPoints, or -1 when no point is selected.
        /// </summary>
        private int mSelectedPointIndex = -1;
        private bool mVisible = true;
        private string mTitle = "";
        private Color mPointColor = Color.Blue;
        private Color mSelectedPointColor = Color.Red;
        private Color mLineColor = Color.Black;
        #endregion

        #region Properties
        /// <summary>
        /// The points in world units. The list is edited in place by the editor, which trims,
        /// clamps and refills it.
        /// </summary>
        public List<PointF> Points
        {
            get { return mPoints; }
        }

        /// <summary>
        /// -1 means no point is selected.
        /// </summary>
        public int SelectedPointIndex
        {
            get { return mSelectedPointIndex; }
            set { mSelectedPointIndex = value; }
        }

        /// <summary>
        /// True only when the index names an existing point, so an index left past the end after
        /// the list was trimmed counts as no selection.
        /// </summary>
        public bool PointSelected
        {
            get { return mSelectedPointIndex >= 0 && mSelectedPointIndex < mPoints.Count; }
        }

        /// <summary>
        /// Returns PointF.Empty when no point is selected; the setter is ignored in that case. The
        /// setter neither clamps nor sorts.
        /// </summary>
        public PointF SelectedPoint
        {
            get
            {
                if (!PointSelected)
                {
                    return PointF.Empty;
                }

                return mPoints[mSelectedPointIndex];
            }

            set
            {
                if (PointSelected)
                {
                    mPoints[mSelectedPointIndex] = value;
                }
            }
        }

        /// <summary>
        /// Hidden curves are not drawn and cannot be edited.
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        /// <summary>
        /// Name shown in the curve list; an empty title is shown as "Curve N".
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        public Color PointColor
        {
            get { return mPointColor; }
            set { mPointColor = value; }
        }

        /// <summary>
        /// Used for the selected point, and only while this curve is the editor's selected curve.
        /// </summary>
        public Color SelectedPointColor
        {
            get { return mSelectedPointColor; }
            set { mSelectedPointColor = value; }
        }

        public Color LineColor
        {
            get { return mLineColor; }
            set { mLineColor = value; }
        }
        #endregion

        /// <summary>
        /// Sorts the points by X and moves the selected index to where the selected point went.
        /// Points with equal X keep their order, so the selection never jumps to a twin.
        /// </summary>
        public void Sort()
        {
            // Sorting indices rather than points tells us where each point went; ties fall back
            // to the old index, which makes the sort stable.
            List<int> order = new List<int>(mPoints.Count);
            for (int i = 0; i < mPoints.Count; i++)
            {
                order.Add(i);
            }

            order.Sort(delegate(int a, int b)
            {
                int result = mPoints[a].X.CompareTo(mPoints[b].X);
                return result != 0 ? result : a.CompareTo(b);
            });

            List<PointF> sorted = new List<PointF>(mPoints.Count);
            int newSelectedIndex = -1;
            for (int i = 0; i < order.Count; i++)
            {
                sorted.Add(mPoints[order[i]]);
                if (order[i] == mSelectedPointIndex)
                {
                    newSelectedIndex = i;
                }
            }

            mPoints.Clear();
            mPoints.AddRange(sorted);

            if (newSelectedIndex >= 0)
            {
                mSelectedPointIndex = newSelectedIndex;
            }
        }
    }
}
