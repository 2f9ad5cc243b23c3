/*
 * Shows a bool property, or one bool element of a list, as a single check box. Ticking or clearing
 * the box writes the new value at once and fires the change event; refreshing the box from the
 * value reports nothing.
 */
using System;
using System.Windows.Forms;

namespace DRARORO
{
    public class CheckboxValueEditor : ValueEditor
    {
        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
        private CheckBox checkBoxValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkBoxValue = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxValue
            // 
            this.checkBoxValue.Location = new System.Drawing.Point(3, 0);
            this.checkBoxValue.Name = "checkBoxValue";
            this.checkBoxValue.Size = new System.Drawing.Size(20, 20);
            this.checkBoxValue.TabIndex = 1;
            this.checkBoxValue.UseVisualStyleBackColor = true;
            this.checkBoxValue.CheckedChanged += new System.EventHandler(this.checkBoxValue_CheckedChanged);
            // 
            // CheckboxValueEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxValue);
            this.Name = "CheckboxValueEditor";
            this.Size = new System.Drawing.Size(250, 20);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Created by Activator from ValueEditorContainer.CreateEditors, so it takes no arguments.
        /// </summary>
        public CheckboxValueEditor()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            InitializeComponent();
        }

        /// <summary>
        /// A value that is not a bool, such as a list index past the end, shows as cleared.
        /// </summary>
        public override void UpdateFormFromValue()
        {
            if (InSendUpdate)
                return;

            mInRecvUpdate = true;
            object value = Value;
            checkBoxValue.Checked = value is bool && (bool)value;
            checkBoxValue.Enabled = !ReadOnly;
            mInRecvUpdate = false;
        }

        public override void UpdateValueFromForm()
        {
            object oldValue = Value;
            bool newValue = checkBoxValue.Checked;

            if (!object.Equals(oldValue, newValue))
            {
                Value = newValue;
                FireValueChangedEvent(oldValue, newValue);
            }
        }

        private void checkBoxValue_CheckedChanged(object sender, EventArgs e)
        {
            if (!mInRecvUpdate)
                UpdateValueFromForm();
        }
    }
}
