/*
 * Edits an HPColor value through an embedded alpha-capable color selector. The value is copied
 * into the selector, and a fresh HPColor is written back whenever the user changes it. A flag
 * keeps the two directions from triggering each other.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DRARORO
{
    public class HPColorValueEditor : ValueEditor
    {
		private System.ComponentModel.IContainer components;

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
            this.colorSelector = new DRARORO.ColorSelectorWithAlpha();
            this.SuspendLayout();
            // 
            // colorSelector
            // 
            this.colorSelector.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))),((int)(((byte)(255)))),((int)(((byte)(255)))));
            this.colorSelector.Hue = ((int)(0));
            this.colorSelector.Location = new System.Drawing.Point(0,0);
            this.colorSelector.Name = "colorSelector";
            this.colorSelector.Sat = 0;
            this.colorSelector.Size = new System.Drawing.Size(250,100);
            this.colorSelector.TabIndex = ((int)(1));
            this.colorSelector.Val = ((int)(255));
            this.colorSelector.ValueChanged += new DRARORO.ColorSelectorWithAlpha.valueChanged(this.colorSelector_ValueChanged);
            // 
            // HPColorValueEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.colorSelector);
            this.Name = "HPColorValueEditor";
            this.Size = new System.Drawing.Size(250,103);
            this.ResumeLayout(false);
		}

		#region Designer generated code

		private ColorSelectorWithAlpha colorSelector;
        


		#endregion

		public HPColorValueEditor()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			InitializeComponent();
		}

		public override void UpdateFormFromValue()
		{
			if (InSendUpdate)
			{
				return;
			}

			// Set while the selector is loaded from Value, so its ValueChanged handler does not
			// write the same color straight back.
			mInRecvUpdate = true;
			colorSelector.Color = (Value as HPColor).Color;
			colorSelector.Enabled = !ReadOnly;
			mInRecvUpdate = false;
		}

		public override void UpdateValueFromForm()
		{
			HPColor oldcolor = Value as HPColor;
			HPColor newcolor = new HPColor(colorSelector.Color);

			// Only a real change replaces Value and raises the event.
			if (!HPColor.Equivalent(oldcolor, newcolor))
			{
				Value = newcolor;
				FireValueChangedEvent(oldcolor, newcolor);
			}
		}

        private void colorSelector_ValueChanged(object sender, EventArgs e)
        {
            if (!mInRecvUpdate)
            {
                UpdateValueFromForm();
            }
        }
    }
}
