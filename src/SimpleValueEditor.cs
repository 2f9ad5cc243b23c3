/*
 * Shows one property value as text in a single text box and parses edits back into the property's
 * type. Pressing Enter or leaving the box runs the ValueAsString setter. The setter assigns the
 * value and fires the change event only when the parsed value differs, and it restores the box
 * text when parsing fails.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace DRARORO
{
    public class SimpleValueEditor : DRARORO.ValueEditor
    {
        public SimpleValueEditor()
        {
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			InitializeComponent();
		}

		public SimpleValueEditor(PropertyInfo propertyInfo, object owningObject, int index)
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			InitializeComponent();

			Initialize(propertyInfo, owningObject, index);
        }

		public override void UpdateFormFromValue()
		{
			if (InSendUpdate) return;

			mInRecvUpdate = true;
			object value = Value;
			textBoxValue.Text = value != null ? value.ToString() : "";
			textBoxValue.Enabled = !ReadOnly;
			mInRecvUpdate = false;
		}

		public override void UpdateValueFromForm()
		{
			ValueAsString = textBoxValue.Text;
		}

		public string ValueAsString
		{
			get { return Value.ToString(); }
			set
			{
				try
				{
					object origValue = Value;
					object newValue = null;

					// For an indexed element of a generic property, such as index 2 of a
					// List<int>, the first generic argument (int) is parsed; otherwise the
					// property type itself is used.
					Type valueType = mPropertyIndex < 0 || mPropertyInfo.PropertyType.IsGenericType == false ? mPropertyInfo.PropertyType : mPropertyInfo.PropertyType.GetGenericArguments()[0];

					if (valueType == typeof(string))
					{
						// An unset string counts as empty, so leaving the box blank over a null
						// value fires no change.
						if (origValue == null) origValue = "";
						newValue = value;
					}
					else if (valueType == typeof(int)) newValue = int.Parse(value);
					else if (valueType == typeof(ulong)) newValue = ulong.Parse(value);
					else if (valueType == typeof(uint)) newValue = uint.Parse(value);
					else if (valueType == typeof(ushort)) newValue = ushort.Parse(value);
					else if (valueType == typeof(byte)) newValue = byte.Parse(value);
					else if (valueType == typeof(bool)) newValue = bool.Parse(value);
					else if (valueType == typeof(float)) newValue = float.Parse(value);
					else if (valueType == typeof(double)) newValue = double.Parse(value);

					// object.Equals compares boxed values, so typing 5 over an int that already
					// holds 5 fires nothing.
					if (!object.Equals(origValue, newValue))
					{
						Value = newValue;
						FireValueChangedEvent(origValue, newValue);
					}
				}
				catch (Exception)
				{
					// Text such as "abc" for an int throws FormatException, which lands here and
					// puts the current value back in the box.
					Console.WriteLine("Exception encountered setting value for " + mPropertyInfo.Name + " from \"" + value + "\". Setting textbox to current value.");
					object valueObj = Value;
					textBoxValue.Text = valueObj == null ? "" : valueObj.ToString();
				}
			}
		}

		private void textBoxValue_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter commits the text at once; other keys only edit the box.
			if (e.KeyChar == '\r') UpdateValueFromForm();
		}

		private void textBoxValue_Leave(object sender, EventArgs e)
		{
			UpdateValueFromForm();
		}

		private System.ComponentModel.IContainer components = null;
		private TextBox textBoxValue;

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
			this.textBoxValue = new TextBox();
			this.SuspendLayout();
			// 
			// textBoxValue
			// 
			this.textBoxValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxValue.Location = new System.Drawing.Point(0, 0);
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.Size = new System.Drawing.Size(250, 20);
			this.textBoxValue.TabIndex = 1;
			this.textBoxValue.KeyPress += new KeyPressEventHandler(this.textBoxValue_KeyPress);
			this.textBoxValue.Leave += new EventHandler(this.textBoxValue_Leave);
			// 
			// SimpleValueEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.textBoxValue);
			this.Name = "SimpleValueEditor";
			this.Size = new System.Drawing.Size(250, 20);
			this.Controls.SetChildIndex(this.textBoxValue, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
