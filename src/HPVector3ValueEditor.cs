/*
 * Edits a three-component vector through X, Y and Z text boxes, alongside a small event-args class
 * that carries a newly added editor container. UpdateFormFromValue copies the vector into the
 * boxes. UpdateValueFromForm parses them back when a box loses focus or Enter is pressed, and
 * raises the value-changed event only when a component actually changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace DRARORO
{
	public class EditorAddedEventArgs : EventArgs
	{
		public ValueEditorContainer NewEditor;
        public EditorAddedEventArgs(ValueEditorContainer editor)
		{
			NewEditor = editor;
		}
	}

	public class HPVector3ValueEditor : DRARORO.ValueEditor
	{
		System.ComponentModel.IContainer components;
		private Label labelZ;
		private TextBox textBoxZ;
		private Label labelY;
		private TextBox textBoxY;
		private Label labelX;
		private TextBox textBoxX;
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelZ = new System.Windows.Forms.Label();
			this.textBoxZ = new System.Windows.Forms.TextBox();
			this.labelY = new System.Windows.Forms.Label();
			this.textBoxY = new System.Windows.Forms.TextBox();
			this.labelX = new System.Windows.Forms.Label();
			this.textBoxX = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labelZ
			// 
			this.labelZ.AutoSize = true;
			this.labelZ.Location = new System.Drawing.Point(152, 3);
			this.labelZ.Name = "labelZ";
			this.labelZ.Size = new System.Drawing.Size(14, 13);
			this.labelZ.TabIndex = 18;
			this.labelZ.Text = "Z";
			// 
			// textBoxZ
			// 
			this.textBoxZ.Location = new System.Drawing.Point(172, 0);
			this.textBoxZ.Name = "textBoxZ";
			this.textBoxZ.Size = new System.Drawing.Size(50, 20);
			this.textBoxZ.TabIndex = 17;
			this.textBoxZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxZ_KeyPress);
			this.textBoxZ.Leave += new System.EventHandler(this.textBoxZ_Leave);
			// 
			// labelY
			// 
			this.labelY.AutoSize = true;
			this.labelY.Location = new System.Drawing.Point(76, 3);
			this.labelY.Name = "labelY";
			this.labelY.Size = new System.Drawing.Size(14, 13);
			this.labelY.TabIndex = 16;
			this.labelY.Text = "Y";
			// 
			// textBoxY
			// 
			this.textBoxY.Location = new System.Drawing.Point(96, 0);
			this.textBoxY.Name = "textBoxY";
			this.textBoxY.Size = new System.Drawing.Size(50, 20);
			this.textBoxY.TabIndex = 15;
			this.textBoxY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxY_KeyPress);
			this.textBoxY.Leave += new System.EventHandler(this.textBoxY_Leave);
			// 
			// labelX
			// 
			this.labelX.AutoSize = true;
			this.labelX.Location = new System.Drawing.Point(0, 3);
			this.labelX.Name = "labelX";
			this.labelX.Size = new System.Drawing.Size(14, 13);
			this.labelX.TabIndex = 14;
			this.labelX.Text = "X";
			// 
			// textBoxX
			// 
			this.textBoxX.Location = new System.Drawing.Point(20, 0);
			this.textBoxX.Name = "textBoxX";
			this.textBoxX.Size = new System.Drawing.Size(50, 20);
			this.textBoxX.TabIndex = 13;
			this.textBoxX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxX_KeyPress);
			this.textBoxX.Leave += new System.EventHandler(this.textBoxX_Leave);
			// 
			// HPVector3ValueEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelZ);
			this.Controls.Add(this.textBoxZ);
			this.Controls.Add(this.labelY);
			this.Controls.Add(this.textBoxY);
			this.Controls.Add(this.labelX);
			this.Controls.Add(this.textBoxX);
			this.Name = "HPVector3ValueEditor";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public HPVector3ValueEditor()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			InitializeComponent();
		}

		public override void UpdateFormFromValue()
		{
			// Skips the refresh while an outgoing update is in progress, and sets mInRecvUpdate
			// while the boxes are being filled.
			if (InSendUpdate)
				return;

			mInRecvUpdate = true;

			// Value must be an HPVector3 here; any other type gives null, and the first field
			// access throws.
			HPVector3 parsed = Value as HPVector3;
			this.textBoxX.Text = parsed.X.ToString();
			this.textBoxY.Text = parsed.Y.ToString();
			this.textBoxZ.Text = parsed.Z.ToString();
			this.Enabled = !this.ReadOnly;

			mInRecvUpdate = false;
		}
		public override void UpdateValueFromForm()
		{
			HPVector3 parsed = Value as HPVector3;
			if (parsed != null)
			{
				// The vector is edited in place, so the old components are copied first for the
				// comparison and the event.
				HPVector3 oldParsed = new HPVector3(parsed.X, parsed.Y, parsed.Z);

				float parsedValue;
				// Text that is not a float is replaced by the current component. For example, with
				// X = 2 and box text abc, the box resets to 2 and X is unchanged.
				if (float.TryParse(textBoxX.Text, out parsedValue))
					parsed.X = parsedValue;
				else
					textBoxX.Text = parsed.X.ToString();

				if (float.TryParse(textBoxY.Text, out parsedValue))
					parsed.Y = parsedValue;
				else
					textBoxY.Text = parsed.Y.ToString();

				if (float.TryParse(textBoxZ.Text, out parsedValue))
					parsed.Z = parsedValue;
				else
					textBoxZ.Text = parsed.Z.ToString();

				// Value is assigned and the event raised only when a component changed, so leaving
				// an unedited box raises nothing.
				if (!HPVector3.Equivalent(oldParsed, parsed))
				{
					Value = parsed;

					FireValueChangedEvent(oldParsed, parsed);
				}
			}
		}

		private void textBoxX_Leave(object sender, EventArgs e)
		{
			UpdateValueFromForm();
		}

		private void textBoxX_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter commits the value at once rather than waiting for focus to leave the box.
			if (e.KeyChar == '\r')
			{
				UpdateValueFromForm();
			}
		}

		private void textBoxY_Leave(object sender, EventArgs e)
		{
			UpdateValueFromForm();
		}

		private void textBoxY_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				UpdateValueFromForm();
			}
		}

		private void textBoxZ_Leave(object sender, EventArgs e)
		{
			UpdateValueFromForm();
		}

		private void textBoxZ_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				UpdateValueFromForm();
			}
		}
	}
}
