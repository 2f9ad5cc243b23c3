namespace DRARORO
{
	partial class ColorHueSatSelector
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
			this.components = new System.ComponentModel.Container();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(256, 255);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ColorHueSatSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.DoubleBuffered = true;
			this.Name = "ColorHueSatSelector";
			this.Size = new System.Drawing.Size(148, 148);
			this.Load += new System.EventHandler(this.ColorHueSatSelector_Load);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorHueSatSelector_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ColorHueSatSelector_MouseMove);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorHueSatSelector_Paint);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ColorHueSatSelector_MouseUp);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ImageList imageList;

	}
}
