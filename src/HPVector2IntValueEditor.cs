/*
 * Windows Forms editor for a two-component integer vector of type T, with X and Y shown in text
 * boxes. UpdateFormFromValue copies the current Value into the boxes. Pressing Enter in either box
 * or leaving it runs UpdateValueFromForm, which parses each box, keeps valid components and puts
 * back the old text for invalid ones. A change event is raised only when the vector actually
 * differs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
	public class HPVector2IntValueEditor<T> : ValueEditor
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelY;
		private System.Windows.Forms.TextBox textBoxY;
		private System.Windows.Forms.Label labelX;
		private System.Windows.Forms.TextBox textBoxX;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.labelY = new System.Windows.Forms.Label();
			this.textBoxY = new System.Windows.Forms.TextBox();
			this.labelX = new System.Windows.Forms.Label();
			this.textBoxX = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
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
			// HPVector2IntValueEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelY);
			this.Controls.Add(this.textBoxY);
			this.Controls.Add(this.labelX);
			this.Controls.Add(this.textBoxX);
			this.Name = "HPVector2IntValueEditor";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public HPVector2IntValueEditor() : base()
		{
			SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true );
			InitializeComponent();
		}

		public override void UpdateFormFromValue()
		{
			// Returns early while InSendUpdate is set; mInRecvUpdate is raised only while the text
			// boxes are being written.
			if ( InSendUpdate )
			{
				return;
			}
			mInRecvUpdate = true;
			HPVector2Int<T> value = Value as HPVector2Int<T>;
			textBoxX.Text = value.X.ToString();
			textBoxY.Text = value.Y.ToString();
			Enabled = !ReadOnly;
			mInRecvUpdate = false;
		}

		public override void UpdateValueFromForm()
		{
			HPVector2Int<T> value = Value as HPVector2Int<T>;
			// The old components are copied because value is changed in place and would otherwise
			// always equal itself in the comparison below.
			HPVector2Int<T> oldValue = new HPVector2Int<T>( value.X, value.Y );

			long floatingTestValue;
			T convertedValue;
			// Text is parsed as a long and then narrowed to T; with T as byte, 300 parses but
			// overflows the conversion, so the box reverts to the previous X.
			if ( long.TryParse( textBoxX.Text, out floatingTestValue ) && TryConvertValue( floatingTestValue, out convertedValue ) )
			{
				value.X = convertedValue;
			}
			else
			{
				textBoxX.Text = value.X.ToString();
			}

			if ( long.TryParse( textBoxY.Text, out floatingTestValue ) && TryConvertValue( floatingTestValue, out convertedValue ) )
			{
				value.Y = convertedValue;
			}
			else
			{
				textBoxY.Text = value.Y.ToString();
			}

			if ( !HPVector2Int<T>.Equivalent( oldValue, value ) )
			{
				Value = value;
				FireValueChangedEvent( oldValue, value );
			}
		}

		/// <summary>
		/// Only overflow is caught, giving false with result set to default(T).
		/// </summary>
		internal static bool TryConvertValue( long input, out T result )
		{
			try
			{
				result = (T)Convert.ChangeType( input, typeof(T) );
				return true;
			}
			catch ( OverflowException )
			{
				result = default(T);
				return false;
			}
		}

		private void textBoxX_Leave( object sender, EventArgs e )
		{
			UpdateValueFromForm();
		}

		private void textBoxX_KeyPress( object sender, KeyPressEventArgs e )
		{
			if ( e.KeyChar == '\r' )
			{
				UpdateValueFromForm();
			}
		}

		private void textBoxY_Leave( object sender, EventArgs e )
		{
			UpdateValueFromForm();
		}

		private void textBoxY_KeyPress( object sender, KeyPressEventArgs e )
		{
			if ( e.KeyChar == '\r' )
			{
				UpdateValueFromForm();
			}
		}
	}
}
