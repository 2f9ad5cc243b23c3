namespace DRARORO
{
	partial class ExpandableValueEditorContainer
	{
		private System.ComponentModel.IContainer components = null;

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
			this.pictureBoxExpanded = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpanded)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxExpanded
			// 
			this.pictureBoxExpanded.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxExpanded.Image = global::DRARORO.Properties.Resources.Collapsed;
			this.pictureBoxExpanded.Location = new System.Drawing.Point(3, 3);
			this.pictureBoxExpanded.Name = "pictureBoxExpanded";
			this.pictureBoxExpanded.Size = new System.Drawing.Size(9, 9);
			this.pictureBoxExpanded.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxExpanded.TabIndex = 4;
			this.pictureBoxExpanded.TabStop = false;
			this.pictureBoxExpanded.Click += new System.EventHandler(this.pictureBoxExpanded_Click);
			this.panelName.Controls.Add(this.pictureBoxExpanded);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpanded)).EndInit();
			this.ResumeLayout(false);
		}

		protected System.Windows.Forms.PictureBox pictureBoxExpanded;
	}
}
