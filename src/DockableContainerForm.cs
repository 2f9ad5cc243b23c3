/*
 * Arranges the form's DockableWindow MDI children into bands along the edges of the MDI client
 * area. The constructor makes the form an MDI container and hooks the MdiClient's Layout event.
 * Changing a band size, or changing a window's dock or visibility, calls PerformLayout on the
 * MdiClient, which raises that event and runs OnLayoutMdiChildren. That handler places visible
 * windows in the order left, right, top, bottom, then fill, and each pass cuts its band off the
 * remaining rectangle. CreateDockableWindow builds each window and wires it into this cycle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DRARORO
{
    public class DockableContainerForm : Form
    {
        #region Member Variables
        /// <summary>
        /// Set in the constructor from Controls, and left null if no MdiClient is found there;
        /// every layout request goes through it.
        /// </summary>
        MdiClient mMdiClient;

        /// <summary>
        /// Band thickness in pixels, default 200: widths for the left and right bands, heights for
        /// the top and bottom bands. Each band takes this whole amount out of the remaining area,
        /// whatever its windows need.
        /// </summary>
        int mLeftDockWidth = 200;
        int mRightDockWidth = 200;
        int mTopDockHeight = 200;
        int mBottomDockHeight = 200;
        #endregion
        #region Properites
        public int LeftDockWidth 
        {
            get { return mLeftDockWidth; }
            set 
            {
                // An unchanged value returns early, so no redundant layout pass runs; any other
                // value reruns the layout at once.
                if (mLeftDockWidth == value)
                    return;
                mLeftDockWidth = value;
                mMdiClient.PerformLayout();
            }
        }
        public int RightDockWidth 
        {
            get { return mRightDockWidth; }
            set
            {
                if (mRightDockWidth == value)
                    return;
                mRightDockWidth = value;
                mMdiClient.PerformLayout();
            }
        }
        public int TopDockHeight 
        {
            get { return mTopDockHeight; }
            set
            {
                if (mTopDockHeight == value)
                    return;
                mTopDockHeight = value;
                mMdiClient.PerformLayout();
            }
        }
        public int BottomDockHeight 
        {
            get { return mBottomDockHeight; }
            set
            {
                if (mBottomDockHeight == value)
                    return;
                mBottomDockHeight = value;
                mMdiClient.PerformLayout();
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// This hides Form.SuspendLayout rather than overriding it, so it only applies when called
        /// through a DockableContainerForm reference. The MdiClient is suspended as well because
        /// the layout handler hangs off its Layout event.
        /// </summary>
        public void SuspendLayout()
        {
            mMdiClient.SuspendLayout();
            base.SuspendLayout();
        }
        /// <summary>
        /// The default of false resumes without forcing a pass; pass true to arrange the windows
        /// immediately.
        /// </summary>
        public void ResumeLayout(bool performLayout = false)
        {
            mMdiClient.ResumeLayout(performLayout);
            base.ResumeLayout(performLayout);
        }
        #endregion
        #region Constructor/Destructor
        public DockableContainerForm()
        {
            // Setting IsMdiContainer makes WinForms add an MdiClient to Controls, which the loop
            // below then looks for.
            IsMdiContainer = true;
            foreach (Control c in Controls)
            {
                if (c is MdiClient)
                {
                    mMdiClient = (c as MdiClient);
                    break;
                }
            }
            if (mMdiClient != null)
            {
                mMdiClient.Layout += new LayoutEventHandler(OnLayoutMdiChildren);
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Activator.CreateInstance(Type) needs a public parameterless constructor on T and throws
        /// MissingMethodException without one. The result is typed as the DockableWindow base, not
        /// as T.
        /// </summary>
        public DockableWindow CreateDockableWindow<T>(DockStyle dock, DockStyle dockDefault, Form owner) where T : DockableWindow
        {
            SuspendLayout();
            var window = (DockableWindow)Activator.CreateInstance(typeof(T));
            // The handlers are attached before Initialize, so dock or visibility changes made
            // during Initialize also request a layout.
            window.DockChanged += new EventHandler(OnWindowDockChanged);
            window.VisibleChanged += new EventHandler(OnWindowVisibilityChanged);
            window.Initialize(this, dock, dockDefault, owner);
            ResumeLayout(false);
            return window;
        }

        #endregion
        #region Private Methods

        private void OnLayoutMdiChildren(object container, LayoutEventArgs args)
        {
            MdiClient c = container as MdiClient;
            if (c == null)
                return;

            // A layout caused only by a z-order change is skipped, because the bounds computed
            // below do not depend on child order in the z-stack.
            if (args.AffectedProperty == "ChildIndex")
            {
                return;
            }
            Rectangle clientRectangle = c.ClientRectangle;
            // One list per DockStyle member, indexed by the enum's integer value (None 0 to Fill
            // 5). Windows docked None are gathered but never placed.
            var children = new List<DockableWindow>[Enum.GetNames(typeof(DockStyle)).Length];
            for (int i = 0; i < children.Length; i++)
                children[i] = new List<DockableWindow>();
            foreach (Form f in c.MdiChildren)
            {
                // Hidden windows and children that are not DockableWindow take no space.
                if (f is DockableWindow && f.Visible)
                    children[(int)(f as DockableWindow).Dock].Add(f as DockableWindow);
            }

            int x = 0;
            int y = 0;
            int w = 0;
            int h = 0;
            int size = 0;
            int dvided = 0;
            // Left windows are stacked top to bottom at full band width. A nonzero dockSize is a
            // fixed height, and windows with dockSize 0 share the remaining height equally.
            if (children[(int)DockStyle.Left].Count > 0)
            {
                size = 0;
                dvided = 0;
                foreach (var item in children[(int)DockStyle.Left])
                {
                    if (item.dockSize == 0)
                        continue;
                    size += item.dockSize;
                    dvided++;
                }
                y = 0;
                if (children[(int)DockStyle.Left].Count != dvided)
                {
                    // Example: height 501 with one fixed 100 and two auto windows gives h = (501 -
                    // 100) / 2 = 200. When every window is fixed, h is left stale but no window
                    // uses it.
                    h = (clientRectangle.Height - size) / (children[(int)DockStyle.Left].Count - dvided);
                }
                foreach (var item in children[(int)DockStyle.Left])
                {
                    if (item.dockSize == 0)
                    {
                        item.Bounds = new Rectangle(clientRectangle.X, clientRectangle.Y + y, mLeftDockWidth, h);
                        y += h;
                    }
                    else
                    {
                        item.Bounds = new Rectangle(clientRectangle.X, clientRectangle.Y + y, mLeftDockWidth, item.dockSize);
                        y += item.dockSize;
                    }
                    // If the last window is auto, it absorbs the rounding remainder. In the
                    // example, y reaches 500, so the last window grows by 1 to 201. A fixed last
                    // window gets no adjustment.
                    if (item == children[(int)DockStyle.Left][children[(int)DockStyle.Left].Count - 1] && item.dockSize == 0)
                    {
                        item.Height += clientRectangle.Height - y;
                        break;
                    }
                }
                // The left band is removed from the area that the later passes share.
                clientRectangle = new Rectangle(clientRectangle.X + mLeftDockWidth, clientRectangle.Y, clientRectangle.Width - mLeftDockWidth, clientRectangle.Height);
            }
            // The right band uses the rectangle already narrowed by the left band but keeps the
            // full height, so side bands take precedence over top and bottom.
            if (children[(int)DockStyle.Right].Count > 0)
            {
                size = 0;
                dvided = 0;
                foreach (var item in children[(int)DockStyle.Right])
                {
                    if (item.dockSize == 0)
                        continue;
                    size += item.dockSize;
                    dvided++;
                }
                y = 0;
                if (children[(int)DockStyle.Right].Count != dvided)
                {
                    h = (clientRectangle.Height - size) / (children[(int)DockStyle.Right].Count - dvided);
                }
                foreach (var item in children[(int)DockStyle.Right])
                {
                    if (item.dockSize == 0)
                    {
                        item.Bounds = new Rectangle(clientRectangle.Right - mRightDockWidth, clientRectangle.Y + y, mRightDockWidth, h);
                        y += h;
                    }
                    else
                    {
                        item.Bounds = new Rectangle(clientRectangle.Right - mRightDockWidth, clientRectangle.Y + y, mRightDockWidth, item.dockSize);
                        y += item.dockSize;
                    }
                    if (item == children[(int)DockStyle.Right][children[(int)DockStyle.Right].Count - 1] && item.dockSize == 0)
                    {
                        item.Height += clientRectangle.Height - y;
                        break;
                    }
                }
                clientRectangle = new Rectangle(clientRectangle.X, clientRectangle.Y, clientRectangle.Width - mRightDockWidth, clientRectangle.Height);
            }
            // Top windows are laid out left to right across only the width between the side bands,
            // using the same fixed versus auto split as the side bands but along the width.
            if (children[(int)DockStyle.Top].Count > 0)
            {
                size = 0;
                dvided = 0;
                foreach (var item in children[(int)DockStyle.Top])
                {
                    if (item.dockSize == 0)
                        continue;
                    size += item.dockSize;
                    dvided++;
                }
                x = 0;
                if (children[(int)DockStyle.Top].Count != dvided)
                {
                    w = (clientRectangle.Width - size) / (children[(int)DockStyle.Top].Count - dvided);
                }
                foreach (var item in children[(int)DockStyle.Top])
                {
                    if (item.dockSize == 0)
                    {
                        // Y is the literal 0. This matches clientRectangle.Y, because
                        // ClientRectangle starts at the origin and the side passes never change Y.
                        item.Bounds = new Rectangle(clientRectangle.X + x, 0, w, mTopDockHeight);
                        x += w;
                    }
                    else
                    {
                        item.Bounds = new Rectangle(clientRectangle.X + x, 0, item.dockSize, mTopDockHeight);
                        x += item.dockSize;
                    }
                    if (item == children[(int)DockStyle.Top][children[(int)DockStyle.Top].Count - 1] && item.dockSize == 0)
                    {
                        item.Width += clientRectangle.Width - x;
                        break;
                    }
                }
                clientRectangle = new Rectangle(clientRectangle.X, clientRectangle.Y + mTopDockHeight, clientRectangle.Width, clientRectangle.Height - mTopDockHeight);
            }
            // Bottom windows sit against the bottom edge of what remains and span the same width
            // as the top band.
            if (children[(int)DockStyle.Bottom].Count > 0)
            {
                size = 0;
                dvided = 0;
                foreach (var item in children[(int)DockStyle.Bottom])
                {
                    if (item.dockSize == 0)
                        continue;
                    size += item.dockSize;
                    dvided++;
                }
                x = 0;
                if (children[(int)DockStyle.Bottom].Count != dvided)
                {
                    w = (clientRectangle.Width - size) / (children[(int)DockStyle.Bottom].Count - dvided);
                }
                foreach (var item in children[(int)DockStyle.Bottom])
                {
                    if (item.dockSize == 0)
                    {
                        item.Bounds = new Rectangle(clientRectangle.X + x, clientRectangle.Bottom - mBottomDockHeight, w, mBottomDockHeight);
                        x += w;
                    }
                    else
                    {
                        item.Bounds = new Rectangle(clientRectangle.X + x, clientRectangle.Bottom - mBottomDockHeight, item.dockSize, mBottomDockHeight);
                        x += item.dockSize;
                    }
                    if (item == children[(int)DockStyle.Bottom][children[(int)DockStyle.Bottom].Count - 1] && item.dockSize == 0)
                    {
                        item.Width += clientRectangle.Width - x;
                        break;
                    }
                }
                clientRectangle = new Rectangle(clientRectangle.X, clientRectangle.Y, clientRectangle.Width, clientRectangle.Height - mBottomDockHeight);
            }
            // Only the first visible Fill window gets the leftover rectangle; any further Fill
            // windows keep their current bounds.
            if (children[(int)DockStyle.Fill].Count > 0)
            {
                children[(int)DockStyle.Fill][0].Bounds = clientRectangle;
            }
        }

        /// <summary>
        /// A dock change on a created window reruns the whole arrangement, since moving one window
        /// can resize every band.
        /// </summary>
        private void OnWindowDockChanged(object sender, EventArgs e)
        {
            mMdiClient.PerformLayout();
        }

        /// <summary>
        /// Showing or hiding a window changes which windows take space, so the layout runs again.
        /// </summary>
        private void OnWindowVisibilityChanged(object sender, EventArgs e)
        {
            mMdiClient.PerformLayout();
        }

        #endregion


    }
}
