/*
 * Paints a color swatch over an 8-pixel checkerboard of white and light gray. A translucent
 * BackColor lets the squares show through, while an opaque one hides them. All drawing happens in
 * the Paint handler that InitializeComponent wires up.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace DRARORO
{
	public class ColorPreview : DoubleBufferedPanel
	{
		private const Int32 cCheckerSquareSize = 8;
		private readonly Color[] cBackColors = new[] { Color.White, Color.LightGray };

		public ColorPreview()
		{
			InitializeComponent();
		}

		private void ColorPreview_Paint(object sender, PaintEventArgs e)
		{
			// Integer division drops a partial square, so one extra row and column are added. A
			// height of 20 gives 3 rows covering 24 pixels, and anything drawn past the edge is
			// clipped.
			var top = 1 + Height / cCheckerSquareSize;
			var right = 1 + Width / cCheckerSquareSize;
			var c = 0;

			var rect = new Rectangle(0, 0, cCheckerSquareSize, cCheckerSquareSize);
			var brushes = new[] { new SolidBrush(cBackColors[0]), new SolidBrush(cBackColors[1]) };
			for (var y = 0; y < top; y++)
			{
				// Each row starts from the opposite parity, and the inner loop flips before
				// drawing. Row 0 therefore begins with light gray and row 1 with white, so
				// neighbours alternate both across and down.
				c = y % 2;
				for (var x = 0; x < right; x++)
				{
					c = (c + 1) % 2;
					rect.X = x * cCheckerSquareSize;
					rect.Y = y * cCheckerSquareSize;
					e.Graphics.FillRectangle(brushes[c], rect);
				}
			}
			foreach (var brush in brushes)
				brush.Dispose();
			using (var backBrush = new SolidBrush(BackColor))
				e.Graphics.FillRectangle(backBrush, new Rectangle(0, 0, Width, Height));
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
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
            this.SuspendLayout();
            // 
            // ColorPreview
            // 
            this.Name = "ColorPreview";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorPreview_Paint);
            this.ResumeLayout(false);
        }

        #endregion

        private IContainer components;
	}
}
