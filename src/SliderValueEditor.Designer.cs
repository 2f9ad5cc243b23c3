namespace DRARORO
{
    partial class SliderValueEditor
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
            this.textEditSlider = new DRARORO.TextEditSlider();
            this.SuspendLayout();
            // 
            // textEditSlider
            // 
            this.textEditSlider.Location = new System.Drawing.Point(-55, 1);
            this.textEditSlider.Max = 100F;
            this.textEditSlider.Min = 0F;
            this.textEditSlider.Name = "textEditSlider";
            this.textEditSlider.NumDigits = 0;
            this.textEditSlider.Size = new System.Drawing.Size(305, 29);
            this.textEditSlider.TabIndex = 1;
            this.textEditSlider.Value = 0F;
            this.textEditSlider.ValueChanged += new DRARORO.TextEditSlider.valueChanged(this.textEditSlider_ValueChanged);
            // 
            // SliderValueEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textEditSlider);
            this.Name = "SliderValueEditor";
            this.Size = new System.Drawing.Size(250, 29);
            this.ResumeLayout(false);
        }

        #endregion

        private TextEditSlider textEditSlider;

    }
}
