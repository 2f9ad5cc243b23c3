/*
 * Shows an enum property, or one enum element of a list, as a drop-down of the enum's member
 * names. Picking a name parses it back into the enum and writes it at once; a value with no name
 * of its own (such as a combination of flags) leaves the drop-down empty until a name is picked.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace DRARORO
{
    public class EnumValueEditor : ValueEditor
    {
        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
        private ComboBox comboBoxValue;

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
            this.comboBoxValue = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // comboBoxValue
            // 
            this.comboBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValue.FormattingEnabled = true;
            this.comboBoxValue.Location = new System.Drawing.Point(0, 0);
            this.comboBoxValue.Name = "comboBoxValue";
            this.comboBoxValue.Size = new System.Drawing.Size(250, 21);
            this.comboBoxValue.TabIndex = 1;
            this.comboBoxValue.SelectedIndexChanged += new System.EventHandler(this.comboBoxValue_SelectedIndexChanged);
            // 
            // EnumValueEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxValue);
            this.Name = "EnumValueEditor";
            this.Size = new System.Drawing.Size(250, 21);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The enum edited: the property type, or for a list element the list's generic argument.
        /// </summary>
        private Type mEnumType;

        /// <summary>
        /// Created by Activator from ValueEditorContainer.CreateEditors, so it takes no arguments.
        /// </summary>
        public EnumValueEditor()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            InitializeComponent();
        }

        /// <summary>
        /// Fills the drop-down with the enum's names before the base class shows the current value.
        /// </summary>
        public override void Initialize(PropertyInfo propertyInfo, object owningObject, int index)
        {
            mEnumType = index < 0 || !propertyInfo.PropertyType.IsGenericType ? propertyInfo.PropertyType : propertyInfo.PropertyType.GetGenericArguments()[0];

            mInRecvUpdate = true;
            comboBoxValue.Items.Clear();
            comboBoxValue.Items.AddRange(Enum.GetNames(mEnumType));
            mInRecvUpdate = false;

            base.Initialize(propertyInfo, owningObject, index);
        }

        public override void UpdateFormFromValue()
        {
            if (InSendUpdate || mEnumType == null)
                return;

            mInRecvUpdate = true;
            object value = Value;
            string name = value != null ? Enum.GetName(mEnumType, value) : null;
            comboBoxValue.SelectedIndex = name != null ? comboBoxValue.Items.IndexOf(name) : -1;
            comboBoxValue.Enabled = !ReadOnly;
            mInRecvUpdate = false;
        }

        /// <summary>
        /// Nothing is written while no name is selected.
        /// </summary>
        public override void UpdateValueFromForm()
        {
            if (InSendUpdate || mEnumType == null || comboBoxValue.SelectedItem == null)
                return;

            object oldValue = Value;
            object newValue = Enum.Parse(mEnumType, (string)comboBoxValue.SelectedItem);

            if (!object.Equals(oldValue, newValue))
            {
                Value = newValue;
                FireValueChangedEvent(oldValue, newValue);
            }
        }

        private void comboBoxValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mInRecvUpdate)
                UpdateValueFromForm();
        }
    }
}
