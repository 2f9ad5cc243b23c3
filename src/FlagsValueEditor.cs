/*
 * Shows one flag of a uint-based flags enum as a check box labelled with the flag's name.
 * FlagsValueEditorContainer makes one of these per enum member. Ticking the box sets the flag's
 * bits in the current value and clearing it removes them, leaving every other bit as it was, so
 * several of these editors can share one property.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace DRARORO
{
    public class FlagsValueEditor : ValueEditor
    {
        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
        private CheckBox checkBoxFlag;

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
            this.checkBoxFlag = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxFlag
            // 
            this.checkBoxFlag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxFlag.Location = new System.Drawing.Point(3, 0);
            this.checkBoxFlag.Name = "checkBoxFlag";
            this.checkBoxFlag.Size = new System.Drawing.Size(247, 20);
            this.checkBoxFlag.TabIndex = 1;
            this.checkBoxFlag.UseVisualStyleBackColor = true;
            this.checkBoxFlag.CheckedChanged += new System.EventHandler(this.checkBoxFlag_CheckedChanged);
            // 
            // FlagsValueEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxFlag);
            this.Name = "FlagsValueEditor";
            this.Size = new System.Drawing.Size(250, 20);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The bits this editor sets and clears; an enum member's value, e.g. 2 for Client.
        /// </summary>
        private uint mFlag;

        /// <summary>
        /// The enum edited: the property type, or for a list element the list's generic argument.
        /// </summary>
        private Type mEnumType;

        public FlagsValueEditor(uint flag)
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            mFlag = flag;
            InitializeComponent();
        }

        /// <summary>
        /// Labels the box with the enum member's name before the base class shows the current value.
        /// </summary>
        public override void Initialize(PropertyInfo propertyInfo, object owningObject, int index)
        {
            mEnumType = index < 0 || !propertyInfo.PropertyType.IsGenericType ? propertyInfo.PropertyType : propertyInfo.PropertyType.GetGenericArguments()[0];
            checkBoxFlag.Text = Enum.ToObject(mEnumType, mFlag).ToString();

            base.Initialize(propertyInfo, owningObject, index);
        }

        /// <summary>
        /// Ticked only when all of the flag's bits are set in the value.
        /// </summary>
        public override void UpdateFormFromValue()
        {
            if (InSendUpdate || mEnumType == null)
                return;

            mInRecvUpdate = true;
            object value = Value;
            checkBoxFlag.Checked = value != null && (Convert.ToUInt32(value) & mFlag) == mFlag;
            checkBoxFlag.Enabled = !ReadOnly;
            mInRecvUpdate = false;
        }

        public override void UpdateValueFromForm()
        {
            if (InSendUpdate || mEnumType == null)
                return;

            object oldValue = Value;
            if (oldValue == null)
                return;

            uint bits = Convert.ToUInt32(oldValue);
            bits = checkBoxFlag.Checked ? (bits | mFlag) : (bits & ~mFlag);
            object newValue = Enum.ToObject(mEnumType, bits);

            if (!object.Equals(oldValue, newValue))
            {
                Value = newValue;
                FireValueChangedEvent(oldValue, newValue);
            }
        }

        private void checkBoxFlag_CheckedChanged(object sender, EventArgs e)
        {
            if (!mInRecvUpdate)
                UpdateValueFromForm();
        }
    }
}
