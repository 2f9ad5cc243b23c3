/*
 * Tests the editor's custom WinForms controls by hosting each one on a visible form and driving it
 * with synthetic mouse and key events. The events are raised through reflection, so each control's
 * own protected handlers run as they would for window-system input. Hosted builds, shows and pumps
 * the form before handing over the control. Mouse and Click build the event arguments, and Capture
 * renders a control to a bitmap so its pixel colours can be checked. Each test counts ValueChanged
 * raises to pin down how many edits a gesture commits, then reads values back from properties,
 * child text boxes and captured pixels.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRARORO;
using Xunit;

namespace Editor.Tests
{
    public class ControlTests
    {
        /// <summary>Shows the control on a form, runs the test on it, and closes the form.</summary>
        private static void Hosted<T>(T control, Action<T> test) where T : Control
        {
            // All control work runs inside the delegate given to Ui.Run. Disposing the form at the
            // end of the using block also disposes the control added to it, so a hosted control
            // serves one test only.
            Ui.Run(delegate
            {
                // A 700 by 600 client area leaves room for docked editors and for the fixed pixel
                // positions some tests click at.
                using (Form form = new Form { ClientSize = new Size(700, 600) })
                {
                    form.Controls.Add(control);
                    form.Show();
                    // Pumping after Show lets pending layout and paint messages run, so sizes and
                    // bounds are settled before the test reads them.
                    Ui.Pump(200);
                    test(control);
                }
            });
        }

        /// <summary>Raises a protected event method (OnMouseDown, OnKeyDown, ...) as the window system would.</summary>
        internal static void Raise(Control control, string method, EventArgs args)
        {
            // The method is looked up on Control itself, so only base-class methods with a single
            // EventArgs-derived parameter can be named. Invoke still dispatches virtually, so the
            // control's own override runs.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
        }

        private static void Mouse(Control control, string what, Point at)
        {
            // Move events carry a click count of 0 and press or release events 1, always with the
            // left button and no wheel delta. The argument must be the suffix of an OnMouse
            // method, such as Down, Move or Up.
            Raise(control, "OnMouse" + what, new MouseEventArgs(MouseButtons.Left, what == "Move" ? 0 : 1, at.X, at.Y, 0));
        }

        /// <summary>
        /// A click is only a press followed by a release at the same point. OnClick and
        /// OnMouseClick are never raised, so the tested controls must react to down and up alone.
        /// </summary>
        private static void Click(Control control, Point at)
        {
            Mouse(control, "Down", at);
            Mouse(control, "Up", at);
        }

        /// <summary>
        /// Renders the whole control at its current size through DrawToBitmap. The caller owns the
        /// returned bitmap and disposes it.
        /// </summary>
        private static Bitmap Capture(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        [Fact]
        public void CurveEditorAddsAPointWhereClickedKeepsItSelectedAndRedraws()
        {
            Hosted(new CurveEditor { Dock = DockStyle.Fill }, editor =>
            {
                Panel graph = EditingTests.Find<Panel>(editor, "panelGraph");
                Rectangle area = EditingTests.Find<Panel>(editor, "panelGridArea").Bounds;
                // Maps normalized curve coordinates to pixels using the grid area's bounds, with y
                // growing upwards. For an area 400 pixels high whose Bottom is 450, y = 0.25 lands
                // 100 pixels above the bottom, at 350.
                Func<float, float, Point> at = (x, y) => new Point(area.X + (int)(x * area.Width), area.Bottom - (int)(y * area.Height));
                int changes = 0, paints = 0;
                editor.Points = new[] { new PointF(0.5f, 0.5f) };
                Ui.Pump(200);
                // The starting point is assigned and pumped before the handlers are attached, so
                // only the gestures below are counted.
                editor.ValueChanged += delegate { changes++; };
                graph.Paint += delegate { paints++; };

                // Two clicks on empty spots add two points, one ValueChanged each. The points come
                // back sorted by X whatever the click order, and the last point added is the
                // selection.
                Click(graph, at(0.8f, 0.25f));
                Click(graph, at(0.2f, 0.75f));
                Assert.Equal(2, changes);
                Assert.Equal(new[] { 0.2, 0.5, 0.8 }, editor.Points.Select(p => Math.Round(p.X, 1)));
                Assert.Equal(0.2f, editor.SelectedPoint.X, 0.01f);
                Assert.Equal(0.75f, editor.SelectedPoint.Y, 0.01f);
                // The Y box shows the selected Y times 100 with one decimal, so 0.75 reads 75.0.
                Assert.Equal((editor.SelectedPoint.Y * 100).ToString("F1"), EditingTests.Find<FloatTextBox>(editor, "floatTextBoxPointY").Text);
                // Repainting can be deferred, so the test pumps until a Paint has been counted or
                // the 1000 ms wait ends, rather than checking at once.
                Assert.True(Ui.Pump(1000, () => paints > 0), "the graph is not redrawn after an edit");

                // Pressing on a point selects it; a drag moves it and re-sorts, keeping it selected.
                Mouse(graph, "Down", at(0.8f, 0.25f));
                Mouse(graph, "Move", at(0.1f, 0.5f));
                Mouse(graph, "Up", at(0.1f, 0.5f));
                // The whole press, drag and release adds exactly one change. After the move to x =
                // 0.1 the point sorts to index 0 and is still the one selected.
                Assert.Equal(3, changes);
                Assert.Equal(0.1f, editor.Points[0].X, 0.01f);
                Assert.Equal(editor.Points[0], editor.SelectedPoint);
            });
        }

        [Fact]
        public void GraphAddsAndDragsPointsAndGivesAnglesInRadians()
        {
            Hosted(new Graph { VarType = Graph.VariableType.NormalizedValue }, graph =>
            {
                Func<float, float, Point> at = (x, y) => new Point(40 + (int)(x * 200), graph.Height - 35 - (int)(y * 50));
                int changes = 0;
                graph.ValueChanged += delegate { changes++; };
                // Points is assigned after the handler is attached, yet the count after the click
                // is 1, so assigning Points raises no ValueChanged.
                graph.Points = new[] { new PointF(0.5f, 0.5f) };
                Click(graph, at(0.8f, 0.2f));
                Assert.Equal(1, changes);
                // PointsChanged turns true once the user has edited the points.
                Assert.True(graph.PointsChanged);
                Assert.Equal(new[] { 0.5f, 0.8f }, graph.Points.Select(p => (float)Math.Round(p.X, 2)));
                Mouse(graph, "Down", at(0.8f, 0.2f));
                Mouse(graph, "Move", at(0.2f, 0.9f));
                Mouse(graph, "Up", at(0.2f, 0.9f));
                Assert.Equal(3, changes); // the press that selects it, and the drag
                Assert.Equal(0.2f, graph.Points[0].X, 0.01f);
                // Y gets a looser tolerance than X because one pixel is 1/50 of a y unit but only
                // 1/200 of an x unit.
                Assert.Equal(0.9f, graph.Points[0].Y, 0.03f);

                // Once VarType is Angle, points given in radians read back in radians, with π/2
                // surviving to four decimals.
                graph.VarType = Graph.VariableType.Angle;
                graph.Points = new[] { new PointF(0, (float)Math.PI / 2) };
                Assert.Equal(Math.PI / 2, graph.Points[0].Y, 4);
            });
        }

        [Fact]
        public void TimelinesBlendBetweenStopsAndAddAStopWhereClicked()
        {
            Hosted(new ColorTimeline(), colors =>
            {
                // The stops are given out of order. Reading at 0.1, 0.4 and 0.9 shows that they
                // are sorted by t and that the end colours hold beyond the outer stops. It also
                // shows that between stops the channels blend linearly: 0.4 is halfway from red at
                // 0.2 to blue at 0.6, giving 127 in red and blue.
                colors.Colors = new[] { new ColorTimeline.ColorT { Color = Color.Blue, t = 0.6f }, new ColorTimeline.ColorT { Color = Color.Red, t = 0.2f } };
                Assert.Equal(new[] { Color.Red.ToArgb(), Color.FromArgb(127, 0, 127).ToArgb(), Color.Blue.ToArgb() }, new[] { 0.1f, 0.4f, 0.9f }.Select(t => colors.GetColor(t).ToArgb()));
                int changes = 0;
                colors.ValueChanged += delegate { changes++; };
                // The colour already shown at the click's x fraction is sampled first, so the new
                // stop can be checked to take that blended colour.
                Color between = colors.GetColor((float)(colors.Width / 2) / colors.Width);
                Click(colors, new Point(colors.Width / 2, 5));
                Assert.Equal(3, colors.Colors.Length);
                Assert.Equal(between, colors.SelectedColor);
                // The new stop sits between the two old ones at index 1, and setting SelectedColor
                // recolours it.
                colors.SelectedColor = Color.Lime;
                Assert.Equal(Color.Lime.ToArgb(), colors.GetColor(colors.Colors[1].t).ToArgb());
                colors.SelectedColorValue = 0.5f; // the stop stays green
                // Halving lime's brightness through SelectedColorValue gives 0,128,0, and the
                // value reads back as 0.5.
                Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), colors.SelectedColor.ToArgb());
                Assert.Equal(0.5f, colors.SelectedColorValue, 2);
                // Delete removes the selected stop. The four counted changes are the click, the
                // colour, the value and the deletion.
                Raise(colors, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal(2, colors.Colors.Length);
                Assert.Equal(4, changes);
            });
            Hosted(new AlphaTimeline(), alpha =>
            {
                // With alpha 0 at t = 0 and alpha 1 at t = 1, given in reverse, alpha grows
                // linearly, 0.25 at t = 0.25. A click at mid-width adds a stop near 0.5 and
                // selects it.
                alpha.AlphaValues = new[] { new AlphaTimeline.AlphaT { a = 1, t = 1 }, new AlphaTimeline.AlphaT { a = 0, t = 0 } };
                Assert.Equal(0.25f, alpha.GetAlpha(0.25f), 3);
                Click(alpha, new Point(alpha.Width / 2, 5));
                Assert.Equal(3, alpha.AlphaValues.Length);
                Assert.Equal(0.5f, alpha.SelectedAlpha, 1);
                // SelectedAlpha writes to the new stop at index 1, which the check reads at that
                // stop's own t.
                alpha.SelectedAlpha = 0;
                Assert.Equal(0, alpha.GetAlpha(alpha.AlphaValues[1].t), 3);
            });
        }

        [Fact]
        public void ColorSelectorsFollowTheirBoxesAndFields()
        {
            Hosted(new ColorSelector(), selector =>
            {
                int changes = 0;
                selector.ValueChanged += delegate { changes++; };
                // Hue 120 at full saturation and brightness, with 256 typed into both of those
                // boxes, yields pure green, and the RGB boxes update to match.
                EditingTests.Find<IntTextBox>(selector, "intTextBoxHue").Text = "120";
                EditingTests.Find<IntTextBox>(selector, "intTextBoxSat").Text = "256";
                EditingTests.Find<IntTextBox>(selector, "intTextBoxVal").Text = "256";
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), selector.Color.ToArgb());
                Assert.Equal("255", EditingTests.Find<IntTextBox>(selector, "intTextBoxGreen").Text);
                // With green already full, typing 255 into red gives yellow.
                EditingTests.Find<IntTextBox>(selector, "intTextBoxRed").Text = "255";
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), selector.Color.ToArgb());
                Assert.Equal(3, changes); // the value box already held 256
                ColorHueSatSelector field = EditingTests.Find<ColorHueSatSelector>(selector);
                Click(field, new Point(field.Width / 2, field.Height / 2)); // hue 3 (cyan), half saturation
                // Hue reads back in degrees, 180 here, while the field's Sat is a fraction from 0
                // to 1.
                Assert.Equal(180, selector.Hue);
                Assert.Equal(0.5f, field.Sat, 0.02f);
                // A set colour keeps its value and saturation when only the hue is edited.
                selector.Color = Color.FromArgb(255, 0, 0);
                // Red at full brightness and saturation edited to hue 120 becomes full green.
                EditingTests.Find<IntTextBox>(selector, "intTextBoxHue").Text = "120";
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), selector.Color.ToArgb());
                // A number past the range is clamped to the maximum.
                EditingTests.Find<IntTextBox>(selector, "intTextBoxRed").Text = "99999999999";
                // The red channel was already 255, so clamping leaves it there and the colour
                // stays yellow.
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), selector.Color.ToArgb());
            });
            Hosted(new ColorSelectorWithAlpha(), selector =>
            {
                // An alpha edit keeps RGB, and the preview's BackColor follows the full ARGB
                // colour. A hue edit keeps both alpha and brightness: dark red at 128 becomes dark
                // green at 128.
                selector.Color = Color.FromArgb(255, 0, 0, 255);
                EditingTests.Find<IntTextBox>(selector, "intTextBoxAlpha").Text = "128";
                Assert.Equal(Color.FromArgb(128, 0, 0, 255), selector.Color);
                Assert.Equal(selector.Color, EditingTests.Find<ColorPreview>(selector).BackColor);
                selector.Color = Color.FromArgb(255, 128, 0, 0);
                EditingTests.Find<IntTextBox>(selector, "intTextBoxHue").Text = "120";
                Assert.Equal(Color.FromArgb(255, 0, 128, 0), selector.Color);
            });
            Hosted(new IntTextBox(), box =>
            {
                box.Text = "-12"; // the default minimum lets negatives in
                Assert.Equal(-12, box.Value);
                // A negative number too large to fit is clamped to int.MinValue rather than
                // rejected.
                box.Text = "-99999999999";
                Assert.Equal(int.MinValue, box.Value);
            });
        }

        [Fact]
        public void ColorFieldsPickWhereClickedAndPreviewsShow()
        {
            Hosted(new ColorHueSatSelector { Size = new Size(120, 100) }, field =>
            {
                int changes = 0;
                field.ValueChanged += delegate { changes++; };
                Click(field, new Point(30, 25));
                // On this 120 by 100 field, x maps to hue in sixths of the width and y to
                // saturation falling from 1 at the top. The click at (30, 25) gives hue 30/120·6 =
                // 1.5 and saturation 1 − 25/100 = 0.75, with one change.
                Assert.Equal(new[] { 1.5f, 0.75f, 1 }, new[] { field.Hue, field.Sat, changes });
                Color corner = Capture(field).GetPixel(3, 3); // hue 0, full saturation: red
                Assert.True(corner.R > 200 && corner.G < 80 && corner.B < 80, corner.ToString());
            });
            Hosted(new ColorValueSelector(), strip =>
            {
                // Clicks at the bottom and at the top show the strip's value running from 0 at the
                // top edge to 1 at the bottom edge.
                strip.SetHSVColor(0, 1, 0.5f);
                Click(strip, new Point(5, strip.Height));
                Assert.Equal(1f, strip.Value);
                Click(strip, new Point(5, 0));
                Assert.Equal(0f, strip.Value);
                Color bottom = Capture(strip).GetPixel(3, strip.Height - strip.Width / 2 - 3); // value 1 of red
                Assert.True(bottom.R > 200 && bottom.G < 80, bottom.ToString());
            });
            Hosted(new ColorPreview { Size = new Size(32, 32), BackColor = Color.FromArgb(128, 255, 0, 0) }, preview =>
            {
                // Half-transparent red must let the checker pattern show through, so two pixels 8
                // apart must differ.
                Bitmap image = Capture(preview);
                Color light = image.GetPixel(4, 4), dark = image.GetPixel(12, 4); // checker squares through half red
                Assert.True(light.R > 200 && light.G < 200 && light.G > 60, light.ToString());
                Assert.NotEqual(light, dark);
            });
            Hosted(new ImagePreview { Size = new Size(64, 64) }, preview =>
            {
                // With no image assigned, Image stays null after pumping and the control still
                // renders without throwing.
                Ui.Pump(100);
                Assert.Null(preview.Image);
                Capture(preview).Dispose();
            });
        }

        [Fact]
        public void PlatformListShowsTheSelectionAndTakesTheDialogsAnswer()
        {
            Hosted(new PlatformList(), list =>
            {
                // The text box lists the display names of the selected flags, comma-separated.
                list.SelectedPlatforms = Platform.Win32 | Platform.PS4;
                RichTextBox names = EditingTests.Find<RichTextBox>(list);
                Assert.Equal("Windows, PS4", names.Text);
                int changes = 0;
                list.ValueChanged += delegate { changes++; };
                // Clicking the label opens the selection dialog modally. Answer unticks one
                // platform, ticks another and accepts, and the list adopts the dialog's flags with
                // a single ValueChanged.
                EditingTests.Answer<PlatformSelectionDialog>(dialog =>
                {
                    EditingTests.Find<CheckBox>(dialog, "checkBoxWin32").Checked = false;
                    EditingTests.Find<CheckBox>(dialog, "checkBoxXboxOne").Checked = true;
                    dialog.AcceptButton.PerformClick();
                }, () => EditingTests.InvokeClick(EditingTests.Find<Label>(list)));
                Assert.Equal(Platform.PS4 | Platform.XboxOne, list.SelectedPlatforms);
                Assert.Equal("PS4, Xbox One", names.Text);
                Assert.Equal(1, changes);
            });
        }

        [Fact]
        public void NumberBoxesCommitTypedText()
        {
            Hosted(new TextEdit { NumDigits = 2, Value = 3.14159f }, edit =>
            {
                TextBox box = EditingTests.Find<TextBox>(edit);
                // NumDigits 2 shows 3.14159 as 3.14.
                Assert.Equal("3.14", box.Text);
                int changes = 0;
                edit.ValueChanged += delegate { changes++; };
                box.Text = "2.5";
                // A carriage-return key press commits the typed text.
                Raise(box, "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Equal(2.5f, edit.Value);
                box.Text = "abc";
                // Leaving the box with unparseable text keeps 2.5 and rewrites the box from it at
                // two digits, giving 2.50.
                Raise(box, "OnLeave", EventArgs.Empty);
                Assert.Equal("2.5 2.50", edit.Value + " " + box.Text);
                Assert.Equal(2, changes);
            });
            Hosted(new TextEditSlider { NumDigits = 1, Min = 0, Max = 10 }, slider =>
            {
                TextBox box = EditingTests.Find<TextBox>(slider);
                TrackBar bar = EditingTests.Find<TrackBar>(slider);
                int changes = 0;
                slider.ValueChanged += delegate { changes++; };
                box.Text = "12";
                Raise(box, "OnKeyPress", new KeyPressEventArgs('\r'));
                // The 12 is clamped to Max 10 and the box shows 10.0. The track bar works in steps
                // of 0.1 here, so 10 sits at position 100.
                Assert.Equal("10 100 10.0", slider.Value + " " + bar.Value + " " + box.Text);
                // Moving the bar straight to 25 sets the value to 2.5 and rewrites the box.
                bar.Value = 25;
                Assert.Equal("2.5 2.5", slider.Value + " " + box.Text);
                Assert.Equal(2, changes);
            });
            Hosted(new IntTextBox { Min = 0, Max = 255 }, box =>
            {
                int changes = 0;
                box.ValueChanged += delegate { changes++; };
                // Text past Max is clamped to 255 and written back to the box. Text with a letter
                // keeps only its digits, so 1a2 reads 12.
                box.Text = "300";
                Assert.Equal("255 255", box.Value + " " + box.Text);
                box.Text = "1a2";
                Assert.Equal(12, box.Value);
                Assert.True(changes >= 2);
            });
        }
    }
}
