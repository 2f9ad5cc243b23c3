/*
 * Shows a hue-by-saturation gradient and turns left-button clicks and drags over it into a Hue
 * from 0 to 6 and a Sat from 0 to 1. The mouse handlers pass the cursor position through
 * UpdateCursorLocation into the clamped properties, which repaint the marker, and then
 * ValueChanged is raised. The gradient bitmap is built once on Load and stretched to fill the
 * control on every paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
	public partial class ColorHueSatSelector : UserControl
	{
		public ColorHueSatSelector()
		{
			InitializeComponent();
		}

		private const int cPointRadius = 3;
		private const float cMaxHue = 6.0f;

		private Image mColorsImage;

		private bool mMouseDown = false;

		private float mHue = 0;
		/// <summary>
		/// Clamped to 0..cMaxHue after assignment; setting it from code repaints but never raises
		/// ValueChanged.
		/// </summary>
		public float Hue
		{
			get { return mHue; }
			set
			{
				if (mHue != value)
				{
					mHue = value;

					if (mHue < 0)
						mHue = 0;
					if (mHue > cMaxHue)
						mHue = cMaxHue;

					Invalidate();
				}
			}
		}

		private float mSat = 0;
		public float Sat
		{
			get { return mSat; }
			set 
			{
				if (mSat != value)
				{

					mSat = value;
					if (mSat < 0)
						mSat = 0;
					if (mSat > 1)
						mSat = 1;
					Invalidate();
				}
			}
		}


		public event valueChanged ValueChanged;
		public delegate void valueChanged(object sender, EventArgs e);
		/// <summary>
		/// Called only from cursor updates, so ValueChanged reports only user changes, and it
		/// passes null instead of EventArgs.
		/// </summary>
		private void UpdateColor()
		{
			Invalidate();
			if (ValueChanged != null)
			{
				ValueChanged(this, null);
			}
		}

		private void UpdateCursorLocation(Point cursorLocation)
		{
			//bounds check horizontal location
			if (cursorLocation.X > Width)
				cursorLocation.X = Width;
			if (cursorLocation.X < 0)
				cursorLocation.X = 0;

			//update the vertical location
			cursorLocation.Y = Height - cursorLocation.Y;
			//bounds check vertical location
			if (cursorLocation.Y > Height)
				cursorLocation.Y = Height;
			if (cursorLocation.Y < 0)
				cursorLocation.Y = 0;

			// For example, a click at (74, 37) in a 148x148 control gives Hue 74/148*6 = 3.0 and,
			// after the flip to 111, Sat 0.75.
			Hue = ((float)cursorLocation.X / Width) * cMaxHue;
			Sat = ((float)cursorLocation.Y / Height);

			UpdateColor();
		}

		private Image GetColorImage()
		{
			// The bitmap is kept in imageList, so it is generated only the first time.
			if (imageList.Images.Count == 0)
			{
				Bitmap ColorBitmap = new Bitmap(360, 255);

				float SatDiv255 = 1.0f / 255;
				float HueDiv60 = (1.0f / 60);

				for (int h = 0; h < 360; h++)
				{
					for (int v = 0; v < 255; v++)
					{
						// Column h gives hue h/60, from 0 up to just under 6; row 0 is full
						// saturation, fading toward zero at the bottom, with value fixed at 1.
						float Hue = h * HueDiv60;
						float Sat = (255 - v) * SatDiv255;

						ColorBitmap.SetPixel(h, v, StaticMethods.GetRGBFromHSV(Hue, Sat, 1, 255));
					}
				}

				imageList.Images.Add(ColorBitmap);
			}
			return imageList.Images[0];

		}

		private void ColorHueSatSelector_Load(object sender, EventArgs e)
		{
			//get the image for colors
			mColorsImage = GetColorImage();
		}

		private void ColorHueSatSelector_MouseDown(object sender, MouseEventArgs e)
		{
			//turn on our mouse tracker if they hit the left
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				mMouseDown = true;
				//update the cursor location
				UpdateCursorLocation(e.Location);
			}
		}

		private void ColorHueSatSelector_MouseMove(object sender, MouseEventArgs e)
		{
			// Drags only count while the left button is held, as set in MouseDown.
			if (mMouseDown)
			{
				UpdateCursorLocation(e.Location);
			}
		}

		private void ColorHueSatSelector_MouseUp(object sender, MouseEventArgs e)
		{
			//release the mouse tracker
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				mMouseDown = false;
			}
		}

		private void ColorHueSatSelector_Paint(object sender, PaintEventArgs e)
		{
			Pen onPen = new Pen(Color.Black);

			//draw the image
			e.Graphics.DrawImage(mColorsImage, 0, 0, Width, Height);

			//draw something at hue,sat
			PointF Point = new PointF((Hue / cMaxHue) * Width, Sat * Height);
			// Flips Y back to screen coordinates and centres a 6-pixel circle on the point.
			e.Graphics.DrawEllipse(onPen, Point.X - cPointRadius, Height - Point.Y - cPointRadius, cPointRadius * 2, cPointRadius * 2);
			onPen.Dispose();

		}
	}
}
