
/*
 * Hosts a color property editor that swaps between a compact and a full editor as the expandable
 * container collapses or expands. CreateEditors builds four editors on the same property: two
 * editable ones attached to this container and two read-only ones. ExpandedChanged then writes
 * back the outgoing editor's value, mounts the incoming editor in the panel and resizes the
 * container to its height. BackColor changes are pushed to whichever editors exist.
 */
namespace DRARORO
{
	public class HPColorValueEditorContainer : ExpandableValueEditorContainer
	{
		#region V A R I A B L E S ...

		private System.ComponentModel.IContainer components = null;
		#endregion
		#region E V E N T  H A N D L E R S ...
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		private void InitializeComponent()
		{ 
		   // 
			// HPColorValueEditorContainer
			// 
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

		#region C O N S T R U C T O R ...
		public HPColorValueEditorContainer()
		{
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
				System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
				System.Windows.Forms.ControlStyles.DoubleBuffer, true);

			InitializeComponent();
		}


		#endregion
        #region P R O P E R T I E S ...
		public override System.Drawing.Color BackColor
		{
			set
			{
				// Editors created after this setter runs do not get this color, because
				// CreateEditors never sets their BackColor.
				base.BackColor = value;
                if (mSimpleColorEditor != null)
                    mSimpleColorEditor.BackColor= base.BackColor;
                if (mOldSimpleColorEditor != null)
					mOldSimpleColorEditor.BackColor=base.BackColor;
                if(mColorEditor!=null)
					mColorEditor.BackColor =base.BackColor;
				if(mOldColorEditor!=null)
					mOldColorEditor.BackColor=base.BackColor;
			}
			get
			{
				return base.BackColor;
			}
		}
		#endregion
		#region private data members
        private ValueEditor mSimpleColorEditor;
        private ValueEditor mOldSimpleColorEditor;
        private ValueEditor mColorEditor;
        private ValueEditor mOldColorEditor;
		#endregion

		protected override void CreateEditors(PropertyAttributes attribs, object owningObject, System.Reflection.PropertyInfo propertyInfo, int index)
		{
			mSimpleColorEditor = new HPColorSimpleValueEditor();
			// Initialize reads the base fields mPropertyInfo, mOwningObject and PropertyIndex, not
			// the method's parameters, so those fields must already be set when CreateEditors
			// runs.
			mSimpleColorEditor.Initialize(mPropertyInfo, mOwningObject, PropertyIndex);
			mSimpleColorEditor.Container = this;

			mOldSimpleColorEditor = new HPColorSimpleValueEditor();
		    mOldSimpleColorEditor.Initialize(mPropertyInfo, mOwningObject, PropertyIndex);
			mOldSimpleColorEditor.ReadOnly = true;

			mColorEditor = new HPColorValueEditor();
			mColorEditor.Initialize(mPropertyInfo,mOwningObject,PropertyIndex);
		    mColorEditor.Container=this;
			
			mOldColorEditor=new HPColorValueEditor();
			mOldColorEditor.Initialize(mPropertyInfo,mOwningObject,PropertyIndex);
			mOldColorEditor.ReadOnly=true;

			// Kept after all four editors are built, since ExpandedChanged uses mColorEditor or
			// mSimpleColorEditor without a null check.
			SetInitialExpandedState(false, owningObject, propertyInfo, index);

		}

		protected override void ExpandedChanged()
		{
			// On the first call mValueEditor is null, so there is nothing to save or remove.
			if (mValueEditor != null)
			{
				// Saving here, before the incoming editor calls UpdateFormFromValue, carries an
				// edit across the swap, so a color set in the compact editor appears in the full
				// one.
				mValueEditor.UpdateValueFromForm();
				this.panelEditor.Controls.Remove(mValueEditor);
			}
			mValueEditor = Expanded ? mColorEditor : mSimpleColorEditor;
			mValueEditor.UpdateFormFromValue();
			this.panelEditor.Controls.Add(mValueEditor);
			this.Height = mValueEditor.Height;
			PropogateVisiblityEvent();
		}
    }
}
