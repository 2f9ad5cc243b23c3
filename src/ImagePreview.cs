/*
 * Shows a picture scaled to fill the control, and the control resizes itself on each paint to keep
 * the image's aspect ratio. An image arrives either as a ready Image or by loading a file through
 * FreeImage. Every setter that changes the look rebuilds mPreviewImage, a flipped copy of the
 * stored image, and invalidates the control. The Paint handler then sizes the control, draws a
 * checkerboard or a white outline, and stretches the preview over it. One flag decides whether
 * height or width stays fixed, and optional maxima cap the other dimension.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FreeImageAPI;

namespace DRARORO
{
    public class ImagePreview : UserControl
    {
#region Designer
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.SuspendLayout();
            // 
            // ImagePreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ImagePreview";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImagePreview_Paint);
            this.ResumeLayout(false);

        }

        #endregion

#endregion

        public ImagePreview()
        {
            InitializeComponent();
        }

        public bool FlipX 
        { 
            get { return mFlipX; }
            // Each flip setter rebuilds the preview from the unflipped original, so toggling a
            // flip twice does not accumulate.
            set { mFlipX = value; UpdatePreviewImage(); }
        }

        public bool FlipY 
        { 
            get { return mFlipY; }
            set { mFlipY = value; UpdatePreviewImage(); }
        }

        public bool FixedHeight
        {
            get { return mFixedHeight; }
            set { mFixedHeight = value; }
        }

        /// <summary>
        /// Shares the single mFixedHeight flag with FixedHeight, so the two are always opposites.
        /// </summary>
        public bool FixedWidth
        {
            get { return !mFixedHeight; }
            set { mFixedHeight = !value; }
        }

        public int MaxHeight
        {
            get { return mMaxHeight; }
            // Zero or less means no limit, because Paint applies the cap only when it is positive.
            set { mMaxHeight = value; UpdatePreviewImage(); }
        }

        public int MaxWidth
        {
            get { return mMaxWidth; }
            set { mMaxWidth = value; UpdatePreviewImage(); }
        }

        public bool ShowCheckeredBackground
        {
            get { return mShowCheckeredBackground; }
            // Rebuilds only on a real change and does not reload the file, so the bit depth chosen
            // at load time is kept.
            set { if (mShowCheckeredBackground != value) { mShowCheckeredBackground = value; UpdatePreviewImage(); } }
        }

        /// <summary>
        /// Write-only: opens the file, decodes it with FreeImage and stores a .NET image. Any
        /// failure, such as a missing file or an unreadable format, sets Image to null.
        /// </summary>
        public String FileName
        {
            set
            {
                Image im = null;
                System.IO.FileStream fst = null;
                FIBITMAP bmp = new FIBITMAP();
                try
                {
                    fst = new System.IO.FileStream(value, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    bmp = FreeImageAPI.FreeImage.LoadFromStream(fst);
                    if (!bmp.IsNull)
                    {
                        // Without the checkerboard the bitmap is converted to 24 bits, which drops
                        // any alpha so the picture draws opaque; with it the original depth is
                        // kept so transparent areas show the checkers.
                        if (!mShowCheckeredBackground)
                        {
                            FIBITMAP bmp24 = FreeImage.ConvertTo24Bits(bmp);
                            im = FreeImage.GetBitmap(bmp24);
                            FreeImage.Unload(bmp24); 
                        }
                        else
                        {
                            im = FreeImage.GetBitmap(bmp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    im = null;
                }
                finally
                {
                    if (!bmp.IsNull) FreeImage.Unload(bmp);
                    if (fst != null) fst.Close();
                }
                mImage = im;
                UpdatePreviewImage();
            }
        }

        public Image Image
        {
            get { return mImage; }
            set { mImage = value; UpdatePreviewImage(); }
        }

        private void UpdatePreviewImage()
        {
            if (mPreviewImage != null) mPreviewImage.Dispose();
            if (mImage == null)
            {
                mPreviewImage = null;
            }
            else
            {
                // Works on a clone so the flips never change mImage. Flipping both axes equals a
                // 180 degree turn, and Rotate180FlipX equals a vertical flip.
                mPreviewImage = (Image)mImage.Clone();
                if (mFlipX && mFlipY)
                {
                    mPreviewImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                }
                else if (mFlipX)
                {
                    mPreviewImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
                else if (mFlipY)
                {
                    mPreviewImage.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
            }
            this.Invalidate();
        }

        private void ImagePreview_Paint(object sender, PaintEventArgs e)
        {
            int h = this.Height;
            int w = this.Width;

            // Reassigns the control's own Width or Height here, so the preview takes on the
            // image's aspect ratio.
            if (mImage != null)
            {
                if (mFixedHeight)
                {
                    // With a fixed height, the width follows the ratio: a 200x100 image at height
                    // 50 gives w = 200*50/100 = 100. With MaxWidth 80 it becomes 80 and h =
                    // 100*80/200 = 40, so the height shrinks too.
                    w = mImage.Width * Height / mImage.Height;
                    if (w < cMinImageWidth) w = cMinImageWidth;
                    if ((mMaxWidth > 0)&&(w > mMaxWidth))
                    {
                        w = mMaxWidth;
                        h = mImage.Height * w/ mImage.Width;
                        Height = h; 
                    }
                    Width = w;
                }
                else
                {
                    // With a fixed width, a 200x100 image at width 60 gives h = 30. With MaxHeight
                    // 20, h = 20 and w = 200*20/100 = 40.
                    h = mImage.Height * Width / mImage.Width;
                    if (h < cMinImageHeight) h = cMinImageHeight;
                    if ((mMaxHeight > 0)&&(h > mMaxHeight))
                    {
                        h = mMaxHeight;
                        w = mImage.Width * h / mImage.Height;
                        Width = w;
                    }
                    Height = h;
                }
            }
            if (mShowCheckeredBackground)
            {
                // Adding one covers a partial last square; for example, a height of 45 gives 5
                // rows reaching 50 pixels.
                int numRows = 1+this.Height / cCheckerSquareSize;
                int numCols = 1+this.Width / cCheckerSquareSize;
                int idx = 0;

                Rectangle r = new Rectangle(0, 0, cCheckerSquareSize, cCheckerSquareSize);
                Brush[] brushes = new Brush[] { new SolidBrush(cBackColors[0]), new SolidBrush(cBackColors[1]) };

                for (int row = 0; row < numRows; row++)
                {
                    // The index is toggled before each square, so row 0 starts with the second
                    // color and row 1 with the first, which makes the rows alternate.
                    idx = row % 2;
                    for (int col = 0; col < numCols; col++)
                    {
                        idx = (idx + 1) % 2;
                        r.X = col * cCheckerSquareSize;
                        r.Y = row * cCheckerSquareSize;
                        e.Graphics.FillRectangle(brushes[idx], r);
                    }
                }
                brushes[0].Dispose();
                brushes[1].Dispose();
            }
            else
            {
                using (Pen pen = new Pen(Color.White))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, w, h);
                }
            }

            if (mPreviewImage != null)
            {
                // Stretches the preview to the computed w and h, which match the control's size
                // after the resizing above.
                e.Graphics.DrawImage(mPreviewImage, 0, 0, w, h);
            }
        }

        private Image mImage;
        private Image mPreviewImage; 
        private bool mFlipX;
        private bool mFlipY;
        private bool mFixedHeight;
        private bool mShowCheckeredBackground = true;
        private int mMaxHeight = -1;
        private int mMaxWidth = -1;

        private const int cMinImageHeight = 3;
        private const int cMinImageWidth = 3;
        private const int cCheckerSquareSize = 10;
        private readonly Color[] cBackColors = new Color[2]{Color.Wheat, Color.Violet};

  }
}
