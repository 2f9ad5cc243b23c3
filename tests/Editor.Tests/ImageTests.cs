/*
 * Checks item icon generation and the image preview using images built by the test itself.
 * WriteTga produces template and overlay images. SaveItem lays out an asset root with an icon
 * template folder and saves the item through the main form. The tests then read the written TGA
 * and PNG files back through FreeImage and GDI+. Blend reproduces the per-channel mix, so expected
 * colours are computed by folding the overlays in the order the code applies them. The last test
 * writes one pattern as both PNG and TGA and checks the preview's size and orientation.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DG2Editor;
using DRARORO;
using FreeImageAPI;
using Xunit;

namespace Editor.Tests
{
    public class ImageTests
    {
        /// <summary>Writes an uncompressed 32-bit TGA, rows bottom-up as is usual; pixel(x, y), y from the top, gives 0xAARRGGBB.</summary>
        private static void WriteTga(string file, int width, int height, Func<int, int, uint> pixel)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(new byte[] { 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
                writer.Write((short)width);
                writer.Write((short)height);
                writer.Write(new byte[] { 32, 8 });
                // Rows go out from y = height - 1 down to 0, so the file's first row is the
                // image's bottom one, while callers still describe pixels from the top. Each uint
                // is written little-endian, so its bytes land as blue, green, red, alpha.
                for (int y = height - 1; y >= 0; y--)
                    for (int x = 0; x < width; x++)
                        writer.Write(pixel(x, y));
            }
        }

        /// <summary>An asset root (root/Assets) with the icon template folder beside it (root/Content/...), and a main window on it.</summary>
        private static string SaveItem(ItemDescription item, Action<string> makeTemplates, out string output)
        {
            string root = Ui.NewFolder();
            string templates = Directory.CreateDirectory(Path.Combine(root, "Content", "Steam", "ItemIcons", "IconTemplates")).FullName;
            makeTemplates(templates);
            // Parent turns root/Assets/Items back into root/Assets, which becomes the asset root;
            // the output folders checked later lie under root/Assets and root/Content.
            string assets = Directory.CreateDirectory(Path.Combine(root, "Assets", "Items")).Parent.FullName;
            // text carries the output out of the anonymous method, which C# does not allow to use
            // the out parameter directly.
            string text = null;
            Ui.Run(delegate
            {
                using (MainForm form = new MainForm(new EditorSettings(new[] { "AssetRoot=" + assets })))
                {
                    form.ShowAsset(item, null, true);
                    // The program's entry assembly holds the drop-down rows' class, the test runner's does not: the rows
                    // are pointed at it as the program finds it, and show the item's values (else the save empties them).
                    foreach (string property in new[] { "mTowerTypeName", "mProjectileTypeFeature", "mTargetPriorityFeature" })
                    {
                        DropDownListEditor dropDown = EditingTests.Find<DropDownListEditor>(EditingTests.Row(form, property));
                        typeof(DropDownListEditor).GetField("mClassType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dropDown, typeof(AMP.FormMain));
                        dropDown.UpdateFormFromValue();
                    }
                    // Saving is the step that writes the icons; the output window's text is kept
                    // so a failed file check can show what the save reported.
                    Assert.True(form.SaveAsset(Path.Combine(assets, "Items", "laser.item")));
                    text = form.OutputWindow.Lines;
                }
            });
            output = text;
            return root;
        }

        private static Color PixelOf(string tga, int x, int y)
        {
            FIBITMAP dib = FreeImage.LoadEx(tga);
            Assert.False(dib.IsNull);
            using (Bitmap bitmap = FreeImage.GetBitmap(dib))
            {
                // The FreeImage bitmap is unloaded before the pixel is read from the converted
                // Bitmap; callers pass y from the top, as in WriteTga.
                FreeImage.Unload(dib);
                return bitmap.GetPixel(x, y);
            }
        }

        private static void AssertNear(Color expected, Color actual, int tolerance)
        {
            // Only red, green and blue are compared, each within the tolerance; alpha is ignored.
            Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance
                && Math.Abs(expected.B - actual.B) <= tolerance, "expected " + expected + ", got " + actual);
        }

        /// <summary>The code's blend of one overlay pixel (alpha a) over the icon: ((255 - a) * icon + a * overlay) >> 8 per channel.</summary>
        private static Color Blend(Color icon, uint overlay)
        {
            int a = (int)(overlay >> 24);
            // Example: the template's red 200 and blue 50 under p01's overlay with a = 128 give
            // red (127 * 200 + 128 * 0) >> 8 = 99 and blue (127 * 50 + 128 * 255) >> 8 = 152.
            // Because >> 8 divides by 256, a = 0 still lowers a channel, 200 to 199, so blank
            // passes such as num00 change the result and must be folded in too.
            Func<int, int, int> mix = (d, o) => ((255 - a) * d + a * o) >> 8;
            return Color.FromArgb(mix(icon.R, (int)(overlay >> 16) & 0xFF), mix(icon.G, (int)(overlay >> 8) & 0xFF), mix(icon.B, (int)overlay & 0xFF));
        }

        [Fact]
        public void SavingAnItemWritesItsIconsWithTheOverlaysBlendedOverTheTemplate()
        {
            // A 32x32 icon: p01 covers the left half, t02 the top half, the ones digit 3 the bottom right; num00 (tens) is blank.
            const uint template = 0xFFC86432;
            Func<int, int, uint> p01 = (x, y) => x < 16 ? 0x800000FFu : 0, t02 = (x, y) => y < 16 ? 0x40FFFFFFu : 0;
            Func<int, int, uint> num00 = (x, y) => 0, num3 = (x, y) => x >= 16 && y >= 16 ? 0xFF00FF00u : 0;
            // Level 3 uses the tens template num00 and the ones template num3; the level
            // description with mId 8 and level 12 uses num10 and num2, written blank below, so
            // both item7 and item8 can be produced.
            ItemDescription item = new ItemDescription { mId = 7, mStrengthLevel = 3, mTowerTypeName = "Laser",
                mProjectileTypeFeature = "1:p01", mTargetPriorityFeature = "2:t02" };
            item.mItemStrengthLevelDescriptions.Add(new ItemStrengthLevelDescription { mId = 8, mStrengthLevel = 12 });
            string output;
            string root = SaveItem(item, delegate (string templates)
            {
                WriteTga(Path.Combine(templates, "Laser.tga"), 32, 32, (x, y) => template);
                WriteTga(Path.Combine(templates, "p01.tga"), 32, 32, p01);
                WriteTga(Path.Combine(templates, "t02.tga"), 32, 32, t02);
                WriteTga(Path.Combine(templates, "num3.tga"), 32, 32, num3);
                foreach (string blank in new[] { "num00", "num10", "num2" })
                    WriteTga(Path.Combine(templates, blank + ".tga"), 32, 32, num00);
            }, out output);

            // The TGAs are expected under the asset root and the PNGs in the folder that holds the
            // template folder.
            string tgaFolder = Path.Combine(root, "Assets", "UI", "Game", "Images", "ItemIcons");
            string pngFolder = Path.Combine(root, "Content", "Steam", "ItemIcons");
            foreach (string name in new[] { "item7", "item8" })
            {
                Assert.True(File.Exists(Path.Combine(tgaFolder, name + ".tga")), name + ".tga; output:\n" + output);
                Assert.True(File.Exists(Path.Combine(pngFolder, name + "_96.png")), name + "_96.png");
                Assert.True(File.Exists(Path.Combine(pngFolder, name + "_200.png")), name + "_200.png");
            }

            // The passes in the code's order: the features p, t, then the tens digit and the ones digit.
            Func<int, int, Color> expected = (x, y) => new[] { p01, t02, num00, num3 }.Aggregate(Color.FromArgb(unchecked((int)template)), (icon, overlay) => Blend(icon, overlay(x, y)));
            Point[] quadrants = { new Point(1, 1), new Point(3, 1), new Point(1, 3), new Point(3, 3) };   // quadrant centres, in quarters
            // The TGA is compared exactly at (8, 8), (24, 8), (8, 24) and (24, 24), one point
            // inside each quarter that the overlays split.
            foreach (Point q in quadrants)
                Assert.Equal(expected(q.X * 8, q.Y * 8).ToArgb(), PixelOf(Path.Combine(tgaFolder, "item7.tga"), q.X * 8, q.Y * 8).ToArgb());
            foreach (int size in new[] { 96, 200 })
            {
                using (Bitmap png = new Bitmap(Path.Combine(pngFolder, "item7_" + size + ".png")))
                {
                    Assert.Equal(new Size(size, size), png.Size);
                    // The PNGs are square at 96 and 200 pixels, so the quarter centres are scaled
                    // by size / 4 (the top right at 96 is (72, 24)), and each channel may differ
                    // by 2.
                    foreach (Point q in quadrants)
                        AssertNear(expected(q.X * 8, q.Y * 8), png.GetPixel(q.X * size / 4, q.Y * size / 4), 2);
                }
            }
        }

        [Fact]
        public void AMissingTemplateIsReportedAndNoIconIsWritten()
        {
            ItemDescription item = new ItemDescription { mId = 9, mTowerTypeName = "Missing" };
            string output;
            string root = SaveItem(item, templates => WriteTga(Path.Combine(templates, "num00.tga"), 32, 32, (x, y) => 0), out output);

            // Only num00 exists, so the tower template Missing.tga is absent and its name must
            // appear in the output.
            Assert.Contains("Missing.tga", output);
            // Folders are checked only if they were made; the template folder lies inside the PNG
            // folder but holds only num00.tga, which does not match item*.
            foreach (string folder in new[] { Path.Combine(root, "Assets", "UI"), Path.Combine(root, "Content", "Steam", "ItemIcons") })
                if (Directory.Exists(folder))
                    Assert.Empty(Directory.GetFiles(folder, "item*", SearchOption.AllDirectories));
        }

        [Fact]
        public void ImagePreviewShowsPngAndTgaAtTheirSizeAndOrientation()
        {
            // 40x20: the top-left quarter red, the top-right quarter blue, the bottom half green.
            Func<int, int, uint> pattern = (x, y) => y >= 10 ? 0xFF00FF00 : x < 20 ? 0xFFFF0000 : 0xFF0000FF;
            // The pattern's bottom half is full green, which matches Color.Lime rather than the
            // darker Color.Green.
            string folder = Ui.NewFolder();
            string png = Path.Combine(folder, "pattern.png"), tga = Path.Combine(folder, "pattern.tga");
            WriteTga(tga, 40, 20, pattern);
            using (Bitmap bitmap = new Bitmap(40, 20))
            {
                // Each uint is cast to int for Color.FromArgb; with alpha 0xFF the int is
                // negative, which the default unchecked context allows.
                for (int y = 0; y < 20; y++)
                    for (int x = 0; x < 40; x++)
                        bitmap.SetPixel(x, y, Color.FromArgb((int)pattern(x, y)));
                bitmap.Save(png, ImageFormat.Png);
            }

            Ui.Run(delegate
            {
                using (Form form = new Form { ClientSize = new Size(200, 200) })
                {
                    ImagePreview preview = new ImagePreview { Width = 80, Height = 10 };
                    form.Controls.Add(preview);
                    form.Show();
                    foreach (string file in new[] { png, tga })
                    {
                        // Height is reset before each file so the resize is observed again for the
                        // TGA; 40 is the 80-pixel width scaled by the image's 20 / 40 aspect.
                        preview.Height = 10;
                        preview.FileName = file;
                        Assert.True(Ui.Pump(2000, () => { preview.Refresh(); return preview.Height == 40; }), "height " + preview.Height);   // resized as it is painted
                        Assert.NotNull(preview.Image);
                        Assert.Equal(new Size(40, 20), preview.Image.Size);
                        using (Bitmap shown = new Bitmap(80, 40))
                        {
                            // Red at the top left and blue at the top right of the 80 x 40 drawing
                            // show that the image fills the width and that the TGA's bottom-up
                            // rows were turned the right way up.
                            preview.DrawToBitmap(shown, new Rectangle(0, 0, 80, 40));
                            Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(2, 2).ToArgb());
                            Assert.Equal(Color.Blue.ToArgb(), shown.GetPixel(77, 2).ToArgb());
                            Assert.Equal(Color.Lime.ToArgb(), shown.GetPixel(2, 37).ToArgb());
                        }
                    }
                }
            });
        }
    }
}
