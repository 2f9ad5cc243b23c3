/*
 * Base class for the controls that edit one property, or one element of a list property, through
 * the Value property. Subclasses override UpdateFormFromValue and UpdateValueFromForm to move data
 * between their controls and Value, and report edits with FireValueChangedEvent, which forwards to
 * the owning container. The two update flags let code tell a write in progress apart and suppress
 * change reports while controls are being refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;

namespace DRARORO
{
    public class ValueEditor : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ValueEditor";
            this.Size = new System.Drawing.Size(250, 20);
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// True only while the Value setter runs; exposed so other code can recognise a change it
        /// caused itself.
        /// </summary>
        private bool mInSendUpdate;
        /// <summary>
        /// A subclass sets this while filling its controls from the value, so the change events
        /// this raises are not reported as edits.
        /// </summary>
        protected bool mInRecvUpdate;
        public bool InSendUpdate { get { return mInSendUpdate; } }

        protected PropertyInfo mPropertyInfo;
        protected object mOwningObject;
        protected int mPropertyIndex = -1;

        private bool mReadOnly;
        private ValueEditorContainer mContainer;

        /// <summary>
        /// Also read-only when the property has no setter; this needs a non-null PropertyInfo.
        /// Setting it refreshes the controls.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return mReadOnly || !mPropertyInfo.CanWrite;
            }
            set
            {
                mReadOnly = value;
                UpdateFormFromValue();
            }
        }

        public ValueEditor()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        /// <summary>
        /// Needs a non-null propertyInfo for the control name, and fills the controls at once from
        /// the current value.
        /// </summary>
        public virtual void Initialize(PropertyInfo propertyInfo, object owningObject, int index)
        {
            mPropertyInfo = propertyInfo;
            mOwningObject = owningObject;
            mPropertyIndex = index;
            this.Name = "ValueEditor_" + mPropertyInfo.Name;
            UpdateFormFromValue();
        }

        // override to update the subclasses controls to match the value
        public virtual void UpdateFormFromValue()
        {
        }

        // override to update the subclasses value to match the controls
        public virtual void UpdateValueFromForm()
        {
        }

        // all of the public interfaces use the Value field, which is mapped to the mPropertyInfo
        public object Value
        {
            // called to update get the current value
            get
            {
                // For a list element, returns that element, or null when the index has run past
                // the end; e.g. index 3 on a three-item list gives null.
                object result = (mPropertyInfo != null && mOwningObject != null) ? mPropertyInfo.GetValue(mOwningObject, null) : null;
                IList collection = result as IList;
                if (collection != null && mPropertyIndex >= 0)
                {
                    if (mPropertyIndex >= collection.Count)
                        return null;

                    return collection[mPropertyIndex];
                }
                else
                    return result;
            }

            // called to update the current value
            set
            {
                // For a list element, writes the element in place and then assigns the list back
                // through the property, so its setter also runs; a write to an index past the end
                // is dropped.
                mInSendUpdate = true;
                try
                {
                if (mPropertyInfo != null && mOwningObject != null)
                {
                    object ownerObject = mPropertyInfo.GetValue(mOwningObject, null);
                    if (mPropertyIndex >= 0 && ownerObject is IList)
                    {
                        IList collection = ownerObject as IList;
                        if (mPropertyIndex < collection.Count)
                        {
                            collection[mPropertyIndex] = value;
                            mPropertyInfo.SetValue(mOwningObject, ownerObject, null);
                        }
                    }
                    else
                        mPropertyInfo.SetValue(mOwningObject, value, null);
                }
                }
                finally
                {
                    mInSendUpdate = false;
                }
            }
        }

        public object OwningObject { get { return mOwningObject; } }
        public virtual bool Expandable { get { return false; } }
        public virtual bool Expanded { get { return false; } set { } }

        public ValueEditorContainer Container { get { return mContainer; } set { mContainer = value; } }

        /// <summary>
        /// Editors keep their designed pixel sizes, so the AutoScaleMode.Font that each editor's
        /// InitializeComponent sets is ignored: Mono measures its stand-in for the designer's font
        /// larger than 6x13 and would grow editors past the 250-pixel editor panel of their row,
        /// clipping what sits at the right (the list +/- buttons, for example).
        /// </summary>
        public new AutoScaleMode AutoScaleMode { get { return base.AutoScaleMode; } set { } }

        /// <summary>
        /// Only tells the container that something changed; the event arguments are not read here.
        /// </summary>
        protected void FireValueChangedEvent(object sender, ValueEditorChangedEventArgs e)
        {
            if (mInRecvUpdate)
                return;

            if (mContainer != null)
                mContainer.ValueChanged();
        }

        /// <summary>
        /// Needs mPropertyInfo for the member name.
        /// </summary>
        protected void FireValueChangedEvent(object oldValue, object newValue)
        {
            ValueEditorChangedEventArgs valueEditorChanged = new ValueEditorChangedEventArgs();
            valueEditorChanged.OldValue = oldValue;
            valueEditorChanged.NewValue = newValue;
            valueEditorChanged.MemberName = mPropertyInfo.Name;
            FireValueChangedEvent(this, valueEditorChanged);
        }

        protected object mCachedValue = null;

        /// <summary>
        /// Called by the container when list rows are renumbered, so Value then reads and writes
        /// the new position.
        /// </summary>
        public virtual void SetPropertyIndex(int index)
        {
            mPropertyIndex = index;
        }
    }
}
