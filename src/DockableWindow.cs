/*
 * Switches a form between two states. Docked, it is an MDI child with a fixed tool-window border;
 * undocked, it is a floating, sizable tool window held by an owner form. ToggleDock flips between
 * the states while remembering the last docked style and the floating bounds. Title-bar messages
 * can trigger a toggle or block moving, and a user close only hides the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DRARORO
{
	public class DockableWindow : Form
	{
		public bool IsUndockable
		{
			get;
			set;
		}

		public bool TitleBarDockingEnabled
		{
			get;
			set;
		}

		public bool TitleBarWindowMoveEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Hides the base Dock, and the state is kept in mDock. Setting None is ignored while
		/// IsUndockable is false.
		/// </summary>
		public new DockStyle Dock
		{
			get { return mDock; }
			set
			{
				if ((IsUndockable == false) && (value == DockStyle.None))
					return;

				SuspendLayout();
				if (value == DockStyle.None)
				{
					MdiParent = null;
					FormBorderStyle = FormBorderStyle.SizableToolWindow;
					ShowInTaskbar = false;
					Owner = mOwner;
				}
				else
				{
					MdiParent = mParentMdiForm;
					FormBorderStyle = FormBorderStyle.FixedToolWindow;
					ShowInTaskbar = false;
				}

				mDock = value;

				ResumeLayout();

				OnDockChanged(new EventArgs());
			}
		}

		public DockStyle DockDefault
		{
			get;
			set;
		}


		#region Members

		private Rectangle mBoundsUndocked = Rectangle.Empty;
		private Form mOwner;
		private Form mParentMdiForm;
		public int dockSize;

		private DockStyle mDock = DockStyle.None;
		private DockStyle mDockPrevious = DockStyle.None;

		#endregion


		public DockableWindow()
		{
			IsUndockable = true;
			TitleBarDockingEnabled = false;
			TitleBarWindowMoveEnabled = true;
		}


		public void Initialize(Form parentMdiForm, DockStyle dock, DockStyle dockDefault, Form owner)
		{
			MaximizeBox = false;
			MinimizeBox = false;

			// These must be stored before Dock is assigned, because the setter reads them.
			mParentMdiForm = parentMdiForm;
			mOwner = owner;

			Dock = dock;
			DockDefault = dockDefault;
		}

		public DockStyle GetDockStyle()
		{
			return mDock;
		}

		public void ToggleDock()
		{
			if (IsUndockable == false)
				return;

			SuspendLayout();

			if (Dock == DockStyle.None)
			{
				mBoundsUndocked = Bounds;

				// Falls back to DockDefault when ToggleDock has never docked the window before.
				if (mDockPrevious == DockStyle.None)
					Dock = DockDefault;
				else
					Dock = mDockPrevious;
			}
			else
			{
				mDockPrevious = Dock;
				Dock = DockStyle.None;

				// Bounds are restored only if an earlier toggle saved them.
				if (mBoundsUndocked != Rectangle.Empty)
					Bounds = mBoundsUndocked;
			}

			ResumeLayout();
		}


		#region Form Overrides

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0xA3: //WM_NCLBUTTONDBLCLK
					if (TitleBarDockingEnabled)
						ToggleDock();
					break;
				case 0x0112: //WM_SYSCOMMAND
					if ((Dock != DockStyle.None) && (TitleBarWindowMoveEnabled == false))
					{
						// The low four bits of the system command are masked off. 0xF010 is
						// SC_MOVE, which is swallowed so a docked window cannot be dragged.
						var sc = m.WParam.ToInt32() & 0xFFF0;

						if (sc == 0xF010)
							return;
					}
					break;
			}

			base.WndProc(ref m);
		}

		#endregion

		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// DockableWindow
			// 
			ClientSize = new Size(284, 262);
			Name = "DockableWindow";
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			FormClosing += DockableWindow_FormClosing;
			base.OnLoad(e);
		}

		private void DockableWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Hiding and cancelling keeps the instance alive for reuse. Closes for any other
			// reason go through.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				Visible = false;
				e.Cancel = true;
			}
		}
	}
}
