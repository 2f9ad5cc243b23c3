namespace DRARORO
{
    partial class ColorSelectorWithAlpha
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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.intTextBoxAlpha = new DRARORO.IntTextBox();
            this.colorValueSelector = new DRARORO.ColorValueSelector();
            this.intTextBoxGreen = new DRARORO.IntTextBox();
            this.intTextBoxBlue = new DRARORO.IntTextBox();
            this.intTextBoxRed = new DRARORO.IntTextBox();
            this.intTextBoxVal = new DRARORO.IntTextBox();
            this.intTextBoxSat = new DRARORO.IntTextBox();
            this.intTextBoxHue = new DRARORO.IntTextBox();
            this.panelColorPreview = new DRARORO.ColorPreview();
            this.colorHueSatSelector = new DRARORO.ColorHueSatSelector();
            this.colorAlphaSelector = new DRARORO.ColorValueSelector();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(150, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "H:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(151, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "S:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(151, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "V:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(191, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "B:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(190, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(18, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "G:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(190, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(18, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "R:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(191, 69);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "A:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // intTextBoxAlpha
            // 
            this.intTextBoxAlpha.Location = new System.Drawing.Point(207, 66);
            this.intTextBoxAlpha.Max = 255;
            this.intTextBoxAlpha.Min = 0;
            this.intTextBoxAlpha.Name = "intTextBoxAlpha";
            this.intTextBoxAlpha.Size = new System.Drawing.Size(24, 20);
            this.intTextBoxAlpha.TabIndex = 15;
            this.intTextBoxAlpha.Text = "255";
            this.intTextBoxAlpha.Value = 255;
            this.intTextBoxAlpha.ValueChanged += new DRARORO.IntTextBox.valueChanged(this.intTextBoxAlpha_ValueChanged);
            // 
            // colorValueSelector
            // 
            this.colorValueSelector.Hue = 6F;
            this.colorValueSelector.Location = new System.Drawing.Point(134, 0);
            this.colorValueSelector.Name = "colorValueSelector";
            this.colorValueSelector.Sat = 0F;
            this.colorValueSelector.Size = new System.Drawing.Size(18, 100);
            this.colorValueSelector.TabIndex = 8;
            this.colorValueSelector.TabStop = false;
            this.colorValueSelector.Value = 0F;
            this.colorValueSelector.ValueChanged += new DRARORO.ColorValueSelector.valueChanged(this.colorValueSelector_ValueChanged);
            // 
            // intTextBoxGreen
            // 
            this.intTextBoxGreen.Location = new System.Drawing.Point(207, 22);
            this.intTextBoxGreen.Max = 255;
            this.intTextBoxGreen.Min = 0;
            this.intTextBoxGreen.Name = "intTextBoxGreen";
            this.intTextBoxGreen.Size = new System.Drawing.Size(24, 20);
            this.intTextBoxGreen.TabIndex = 4;
            this.intTextBoxGreen.Text = "255";
            this.intTextBoxGreen.Value = 255;
            this.intTextBoxGreen.ValueChanged += new DRARORO.IntTextBox.valueChanged(this.intTextBoxGreen_ValueChanged);
            // 
            // intTextBoxBlue
            // 
            this.intTextBoxBlue.Location = new System.Drawing.Point(207, 44);
            this.intTextBoxBlue.Max = 255;
            this.intTextBoxBlue.Min = 0;
            this.intTextBoxBlue.Name = "intTextBoxBlue";
            this.intTextBoxBlue.Size = new System.Drawing.Size(24, 20);
            this.intTextBoxBlue.TabIndex = 5;
            this.intTextBoxBlue.Text = "255";
            this.intTextBoxBlue.Value = 255;
            this.intTextBoxBlue.ValueChanged += new DRARORO.IntTextBox.valueChanged(this.intTextBoxBlue_ValueChanged);
            // 
            // intTextBoxRed
            // 
            this.intTextBoxRed.Location = new System.Drawing.Point(207, 0);
            this.intTextBoxRed.Max = 255;
            this.intTextBoxRed.Min = 0;
            this.intTextBoxRed.Name = "intTextBoxRed";
            this.intTextBoxRed.Size = new System.Drawing.Size(24, 20);
            this.intTextBoxRed.TabIndex = 3;
            this.intTextBoxRed.Text = "255";
            this.intTextBoxRed.Value = 255;
            this.intTextBoxRed.ValueChanged += new DRARORO.IntTextBox.valueChanged(this.intTextBoxRed_ValueChanged);
            // 
            // intTextBoxVal
            // 
            this.intTextBoxVal.Location = new System.Drawing.Point(168, 44);
            this.intTextBoxVal.Max = 255;
            this.intTextBoxVal.Min = 0;
            this.intTextBoxVal.Name = "intTextBoxVal";
            this.intTextBoxVal.Size = new System.Drawing.Size(24, 20);
            this.intTextBoxVal.TabIndex = 2;
            this.intTextBoxVal.Text = "255";
            this.intTextBoxVal.Value = 255;
            this.intTextBoxVal.ValueChanged += new DRARORO.IntTextBox.valueChanged(this.intTextBoxVal_ValueChanged);
            // 
            // intTextBoxSat
            // 
            this.intTextBoxSat.Location = new System.Drawing.Point(168, 22);
            this.intTextBoxSat.Max = 256;
            this.intTextBoxSat.Min = 0;
            this.intTextBoxSat.Name = "intTextBoxSat";
            this.intTextBoxSat.Size = new System.Drawing.Size(24, 20);
            this.intTextBoxSat.TabIndex = 1;
            this.intTextBoxSat.Text = "255";
            this.intTextBoxSat.Value = 255;
            this.intTextBoxSat.ValueChanged += new DRARORO.IntTextBox.valueChanged(this.intTextBoxSat_ValueChanged);
            // 
            // intTextBoxHue
            // 
            this.intTextBoxHue.Location = new System.Drawing.Point(168, 0);
            this.intTextBoxHue.Max = 360;
            this.intTextBoxHue.Min = 0;
            this.intTextBoxHue.Name = "intTextBoxHue";
            this.intTextBoxHue.Size = new System.Drawing.Size(24, 20);
            this.intTextBoxHue.TabIndex = 0;
            this.intTextBoxHue.Text = "360";
            this.intTextBoxHue.Value = 360;
            this.intTextBoxHue.ValueChanged += new DRARORO.IntTextBox.valueChanged(this.intTextBoxHue_ValueChanged);
            // 
            // panelColorPreview
            // 
            this.panelColorPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelColorPreview.Location = new System.Drawing.Point(152, 67);
            this.panelColorPreview.Name = "panelColorPreview";
            this.panelColorPreview.Size = new System.Drawing.Size(40, 32);
            this.panelColorPreview.TabIndex = 5;
            // 
            // colorHueSatSelector
            // 
            this.colorHueSatSelector.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorHueSatSelector.Hue = 0F;
            this.colorHueSatSelector.Location = new System.Drawing.Point(0, 0);
            this.colorHueSatSelector.Name = "colorHueSatSelector";
            this.colorHueSatSelector.Sat = 0F;
            this.colorHueSatSelector.Size = new System.Drawing.Size(133, 100);
            this.colorHueSatSelector.TabIndex = 1;
            this.colorHueSatSelector.TabStop = false;
            this.colorHueSatSelector.ValueChanged += new DRARORO.ColorHueSatSelector.valueChanged(this.colorHueSatSelector_ValueChanged);
            // 
            // colorAlphaSelector
            // 
            this.colorAlphaSelector.Hue = 0F;
            this.colorAlphaSelector.Location = new System.Drawing.Point(232, 0);
            this.colorAlphaSelector.Name = "colorAlphaSelector";
            this.colorAlphaSelector.Sat = 0F;
            this.colorAlphaSelector.Size = new System.Drawing.Size(18, 100);
            this.colorAlphaSelector.TabIndex = 17;
            this.colorAlphaSelector.TabStop = false;
            this.colorAlphaSelector.Value = 0F;
            this.colorAlphaSelector.ValueChanged += new DRARORO.ColorValueSelector.valueChanged(this.colorAlphaSelector_ValueChanged);
            // 
            // ColorSelectorWithAlpha
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.colorAlphaSelector);
            this.Controls.Add(this.intTextBoxAlpha);
            this.Controls.Add(this.colorValueSelector);
            this.Controls.Add(this.intTextBoxGreen);
            this.Controls.Add(this.intTextBoxBlue);
            this.Controls.Add(this.intTextBoxRed);
            this.Controls.Add(this.intTextBoxVal);
            this.Controls.Add(this.intTextBoxSat);
            this.Controls.Add(this.intTextBoxHue);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panelColorPreview);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.colorHueSatSelector);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
            this.DoubleBuffered = true;
            this.Name = "ColorSelectorWithAlpha";
            this.Size = new System.Drawing.Size(250, 100);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private ColorHueSatSelector colorHueSatSelector;
        private IntTextBox intTextBoxHue;
        private IntTextBox intTextBoxSat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private IntTextBox intTextBoxVal;
        private ColorValueSelector colorValueSelector;
        private System.Windows.Forms.Label label4;
        private IntTextBox intTextBoxBlue;
        private System.Windows.Forms.Label label5;
        private IntTextBox intTextBoxGreen;
        private IntTextBox intTextBoxRed;
        private System.Windows.Forms.Label label6;
        private ColorPreview panelColorPreview;
        private IntTextBox intTextBoxAlpha;
        private System.Windows.Forms.Label label7;
        private ColorValueSelector colorAlphaSelector;
    }
}
