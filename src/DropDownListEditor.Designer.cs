using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DRARORO
{
    public class DropDownListEditor : ValueEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                mToolTip.Dispose();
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
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new System.Drawing.Point(0, 0);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(250, 21);
            this.comboBox.TabIndex = 1;
            this.comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox_DrawItem);
            this.comboBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBox_MeasureItem);
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            this.comboBox.DropDownClosed += new System.EventHandler(this.comboBox_DropDownClosed);
            this.comboBox.TextChanged += new System.EventHandler(this.comboBox_TextChanged);
            // 
            // DropDownListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBox);
            this.Name = "DropDownListEditor";
            this.Size = new System.Drawing.Size(250, 25);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBox;
        private string mClassName = "";
        private string mFunctionName = "";
        private System.Windows.Forms.ToolTip mToolTip = new System.Windows.Forms.ToolTip();

        public string ClassName
        {
            get { return mClassName; }
            set
            {
                mClassName = value;
                mClassType = System.Reflection.Assembly.GetEntryAssembly().GetType(mClassName, false /*throwOnError*/, true /*ignoreCase*/);
                UpdateFormFromValue();
            }
        }

        public string FunctionName
        {
            get { return mFunctionName; }
            set { mFunctionName = value; UpdateFormFromValue(); }
        }

        private bool mDropDownEditableField;
        private System.Type mClassType;
        public bool DropDownEditableField
        {
            get { return mDropDownEditableField; }
            set { mDropDownEditableField = value; UpdateFormFromValue(); }
        }

        public DropDownListEditor()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        public override void Initialize(PropertyInfo propertyInfo, object owningObject, int index)
        {
            base.Initialize(propertyInfo, owningObject, index);
            UpdateFormFromValue();
        }

        public override void UpdateFormFromValue()
        {
            if (InSendUpdate)
            {
                return;
            }

            mInRecvUpdate = true;

            comboBox.Enabled = !ReadOnly;
            comboBox.Items.Clear();

            if (mClassType != null)
            {
                System.Reflection.MethodInfo mi = mClassType.GetMethod(mFunctionName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                if (mi != null)
                {
                    object o = mi.Invoke(null/*static*/, new object[] { mPropertyInfo, mOwningObject, mPropertyIndex });
                    if (o is List<string>)
                    {

                        System.Collections.Generic.List<string> valueList = o as System.Collections.Generic.List<string>;
                        if (valueList != null)
                        {
                            foreach (string t in valueList)
                            {
                                comboBox.Items.Add(t);
                            }

                            comboBox.ValueMember = null;
                        }
                    }
                    else if (o is List<HPStringPair>)
                    {
                        System.Collections.Generic.List<HPStringPair> valueList = o as System.Collections.Generic.List<HPStringPair>;
                        if (valueList != null)
                        {
                            foreach (HPStringPair t in valueList)
                            {
                                comboBox.Items.Add(t);
                            }

                            comboBox.ValueMember = "mKey";
                        }
                    }
                    else if (o is List<Tuple<string, Image>>)
                    {
                        System.Collections.Generic.List<Tuple<string, Image>> valueList = o as System.Collections.Generic.List<Tuple<string, Image>>;
                        if (valueList != null)
                        {
                            foreach (Tuple<string, Image> t in valueList)
                            {
                                comboBox.Items.Add(t);
                            }

                            comboBox.ValueMember = "Item1";
                            comboBox.DropDownHeight = 520;
                        }
                    }

                    if (DropDownEditableField)
                    {
                        comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    }
                }
            }

            comboBox.Text = Value.ToString();
            mInRecvUpdate = false;
        }

        public override void UpdateValueFromForm()
        {
            object oldValue = Value;
            object newValue = comboBox.Text;

            if (!object.Equals(oldValue, newValue))
            {
                Value = newValue;
                FireValueChangedEvent(oldValue, newValue);
            }
        }

        private void comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!mInRecvUpdate)
            {
                UpdateValueFromForm();
            }
        }

        private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            Rectangle oldRect = e.Bounds;
            Rectangle newRect = new Rectangle(oldRect.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
            e.DrawBackground();

            if ((comboBox.Items[e.Index] is Tuple<string, Image>) && ((e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit))
            {
                Image image = (comboBox.Items[e.Index] as Tuple<string, Image>).Item2;
                if (image != null)
                {
                    e.Graphics.DrawImage(image, new Rectangle(newRect.Left + 2, newRect.Top + 2, newRect.Height - 4, newRect.Height - 4));
                    newRect.Offset(52, 0);
                }
            }

            using (SolidBrush sb = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(comboBox.GetItemText(comboBox.Items[e.Index]), e.Font, sb, newRect);
            }

            if ((comboBox.Items[e.Index] is HPStringPair) && ((e.State & DrawItemState.Selected) == DrawItemState.Selected) && (comboBox.DroppedDown))
            {
                mToolTip.Show((comboBox.Items[e.Index] as HPStringPair).mValue, comboBox, e.Bounds.Right, e.Bounds.Bottom);
            }

            e.DrawFocusRectangle();
        }

        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            mToolTip.Hide(comboBox);
        }

        private void comboBox_TextChanged(object sender, EventArgs e)
        {
            if (DropDownEditableField)
            {
                if (!mInRecvUpdate)
                {
                    UpdateValueFromForm();
                }
            }
        }

        private void comboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = comboBox.ItemHeight;
            if (comboBox.Items[e.Index] is Tuple<string, Image>)
            {
                e.ItemHeight = 52;
            }
        }
    }
}
