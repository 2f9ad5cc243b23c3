/*
 * Edits a float through a text box and a track bar that always show the same value, clamped to the
 * range from Min to Max. The track bar only holds integers, so values are scaled by multiplier,
 * which is 10 to the power NumDigits. For example, with NumDigits 2 the value 3.14 sits at slider
 * position 314. Typed text is committed on Enter or when the box loses focus, then parsed, clamped
 * and pushed to both controls through ValidateAndUpdate. Moving the slider also refreshes the
 * text, and only changes to the slider position raise ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
	public class TextEditSlider : System.Windows.Forms.UserControl
	{
		public delegate void valueChanged(object sender, EventArgs e);

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textEdit;
		private System.Windows.Forms.TrackBar sliderBar;

		private float value_;
		private float min;
		private float max;
		private int significantDigits;
		/// <summary>
		/// Scale between the float value and the integer slider position; always 10 to the power
		/// significantDigits.
		/// </summary>
		private int multiplier;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.textEdit = new System.Windows.Forms.TextBox();
            this.sliderBar = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.sliderBar)).BeginInit();
            this.SuspendLayout();
            // 
            // textEdit
            // 
            this.textEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEdit.Location = new System.Drawing.Point(56, 2);
            this.textEdit.Name = "textEdit";
            this.textEdit.Size = new System.Drawing.Size(57, 20);
            this.textEdit.TabIndex = 0;
            this.textEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textEdit_KeyPress);
            this.textEdit.Leave += new System.EventHandler(this.textEdit_Leave);
            // 
            // sliderBar
            // 
            this.sliderBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sliderBar.Location = new System.Drawing.Point(119, 2);
            this.sliderBar.Name = "sliderBar";
            this.sliderBar.Size = new System.Drawing.Size(133, 45);
            this.sliderBar.TabIndex = 1;
            this.sliderBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sliderBar.Scroll += new System.EventHandler(this.sliderBar_Scroll);
            this.sliderBar.ValueChanged += new System.EventHandler(this.sliderBar_ValueChanged);
            // 
            // TextEditSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sliderBar);
            this.Controls.Add(this.textEdit);
            this.Name = "TextEditSlider";
            this.Size = new System.Drawing.Size(255, 24);
            ((System.ComponentModel.ISupportInitialize)(this.sliderBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public TextEditSlider()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			InitializeComponent();
			
			// set up some defaults
			min = 0.0f;
			max = 100.0f;
			significantDigits = 0;
			multiplier = 1;
			sliderBar.Maximum = (int)(max * multiplier);
			sliderBar.Minimum = (int)(min * multiplier);

			ValidateAndUpdate();
		}

		/// <summary>
		/// Public property that returns the left position of the text box, so other controls
		/// can be easily positioned relative to it without knowing its exact dimensions.
		/// </summary>
		public int TextBoxLeft
		{
			get { return textEdit.Left; }
		}

		#region Properties
		public float Max
		{
			// The slider limit is scaled by the current multiplier, and the stored value is not
			// clamped again until the next ValidateAndUpdate.
			set { max = value; sliderBar.Maximum = (int)(max * multiplier); }
			get { return max; }
		}

		public float Min
		{
            set { min = value; sliderBar.Minimum = (int)(min * multiplier); }
			get { return min; }
		}

		public float Value
		{
			// If the clamped value moves the slider, the slider's ValueChanged handler raises this
			// control's ValueChanged.
			set { value_ = value; ValidateAndUpdate(); }
			get { return value_; }
		}

		public event valueChanged ValueChanged;

		public int NumDigits
		{
			set 
			{
				significantDigits = value;
				multiplier = 1;
				// For example, 3 digits gives a multiplier of 1000.
				for(int n=0; n<significantDigits; ++n)
					multiplier *= 10;
				// Both limits are rescaled here, so NumDigits may be set before or after Min and
				// Max.
				sliderBar.Maximum = (int)(max * multiplier);
                sliderBar.Minimum = (int)(min * multiplier);
			}
			get { return significantDigits; }
		}
		#endregion

		#region Handlers
		private void sliderBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Converts the position back to a float, so position 314 with multiplier 100 gives
			// 3.14. It is clamped again because the int cast truncates the limits; for example, a
			// min of 0.005 with multiplier 100 makes Minimum 0.
			value_ = (float)sliderBar.Value / (float)multiplier;
            if (value_ < min) value_ = min;
			if(value_ > max) value_ = max;
			// Formats the value with significantDigits decimals, so 2 digits shows "3.14".
			textEdit.Text = String.Format("{0:F" + significantDigits.ToString() + "}", value_);
            if (this.ValueChanged != null)
                this.ValueChanged(sender, e);
		}

		private void sliderBar_Scroll(object sender, System.EventArgs e)
		{
			// Scrolling only refreshes the text; the track bar's own ValueChanged event does the
			// clamping and raises the notification.
			value_ = (float)sliderBar.Value / (float)multiplier;
			textEdit.Text = String.Format("{0:F" + significantDigits.ToString() + "}", value_);
		}
		#endregion

		#region Methods
		private void ValidateAndUpdate()
		{
            if (value_ < min) value_ = min;
			if(value_ > max) value_ = max;
			textEdit.Text = String.Format("{0:F" + significantDigits.ToString() + "}", value_);
			// The cast truncates toward zero, so 3.149 with multiplier 100 becomes position 314.
			int pos = (int)(value_ * (float)multiplier);
            // When Minimum is not below Maximum, the slider is left where it is and only the text
            // is updated.
            if (sliderBar.Minimum < sliderBar.Maximum)
            {
                if (pos < sliderBar.Minimum) pos = sliderBar.Minimum;
                if (pos > sliderBar.Maximum) pos = sliderBar.Maximum;
                sliderBar.Value = pos;
            }
		}
		#endregion

		#region Enabling and disabling
		/// <summary>
		/// Hides the base Enabled so both child controls follow it; the getter reports the slider's
		/// state.
		/// </summary>
		public bool Enabled
		{
			get { return sliderBar.Enabled; }
			set 
			{
                sliderBar.Enabled = value;
                textEdit.Enabled = value;
                base.Enabled = value;
			}
		}
		#endregion

		#region Keyboard handling

		private void textEdit_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// If the text cannot be parsed, the exception is swallowed and the previous value
				// is kept, and ValidateAndUpdate then writes that value back into the box.
				value_ = Convert.ToSingle(textEdit.Text);
			}
			catch(Exception)
			{
			}
			ValidateAndUpdate();
		}

		private void textEdit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is the carriage return sent by Enter.
			if(e.KeyChar == (char)13)
			{
				try
				{
					value_ = Convert.ToSingle(textEdit.Text);
				}
				catch(Exception)
				{
				}
				ValidateAndUpdate();
				// Marks the key as handled so the TextBox does not process the Enter any further.
				e.Handled = true;
			}
		}
		#endregion
	}
}
