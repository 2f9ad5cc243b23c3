/*
 * Builds an expandable editor for an enum-typed property with one FlagsValueEditor per enum
 * member, leaving out members named "None" and "All". CreateEditors makes the child editors once.
 * ExpandedChanged then adds them to panelEditor, stacked below a 16-pixel header, when the
 * container is expanded, and removes them when it collapses, resizing the container each time.
 * OnValueChanged asks every child to read the current value again, so all entries stay in step
 * after any one of them changes the value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace DRARORO
{
    public class FlagsValueEditorContainer : ExpandableValueEditorContainer
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Filled once in CreateEditors and kept while collapsed; expanding and collapsing only
        /// changes whether each editor sits in panelEditor.
        /// </summary>
        List<FlagsValueEditor> mEditors = new List<FlagsValueEditor>();
        List<bool> mFlags = new List<bool>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public FlagsValueEditorContainer()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        /// <summary>
        /// Override from the base class to create all of the editors for the container.
        /// </summary>
        /// <param name="attribs"></param>
        /// <param name="owningObject"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="index"></param>
        protected override void CreateEditors(PropertyAttributes attribs, object owningObject, PropertyInfo propertyInfo, int index)
        {
            string[] names = Enum.GetNames(propertyInfo.PropertyType);
            Array values = Enum.GetValues(propertyInfo.PropertyType);
            for (int i = 0; i < names.Length; ++i)
            {
                // Members named "None" or "All" get no entry, so an enum with None = 0, A = 1, B =
                // 2 and All = 3 yields two editors, for A and B.
                if (names[i] == "None")
                    continue;
                if (names[i] == "All")
                    continue;
                // The boxed enum value is unboxed straight to uint, so the property's enum must
                // have uint as its underlying type.
                FlagsValueEditor editor = new FlagsValueEditor((uint)values.GetValue(i));
                editor.Initialize(mPropertyInfo, mOwningObject, PropertyIndex);
                editor.Container = this;
                mEditors.Add(editor);
            }

            SetInitialExpandedState(false, owningObject, propertyInfo, index);
        }

        /// <summary>
        /// Override from the base class to handle expanded state changing.
        /// </summary>
        protected override void ExpandedChanged()
        {
            if (Expanded)
            {
                // Children start at 16 to leave the header row free; for example, three editors 20
                // high are placed at 16, 36 and 56, and the height becomes 76.
                int y = 16;
                foreach (FlagsValueEditor editor in mEditors)
                {
                    panelEditor.Controls.Add(editor);
                    editor.Top = y;
                    y += editor.Height;
                }

                Height = y;
            }
            else
            {
                foreach (FlagsValueEditor editor in mEditors)
                {
                    panelEditor.Controls.Remove(editor);
                }
                // Collapsed, only the 16-pixel header row remains.
                Height = 16;
            }

            PropogateVisiblityEvent();
        }

        /// <summary>
        /// Called when the underlying value changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnValueChanged(object sender, ValueEditorChangedEventArgs e)
        {
            // Each editor reads the whole value back itself, so no flag state is passed in here.
            foreach (FlagsValueEditor editor in mEditors)
            {
                editor.UpdateFormFromValue();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
