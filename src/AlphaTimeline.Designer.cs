namespace DRARORO
{
    partial class AlphaTimeline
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AlphaTimeline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DoubleBuffered = true;
            this.Name = "AlphaTimeline";
            this.Size = new System.Drawing.Size(298, 18);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AlphaTimeline_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AlphaTimeline_MouseMove);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AlphaTimeline_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AlphaTimeline_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AlphaTimeline_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
