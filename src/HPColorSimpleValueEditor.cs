/*
 * One-line view of an HPColor value, shown by HPColorValueEditorContainer while the colour row is
 * collapsed: a swatch painted over a checker board, so alpha shows, and the colour's red, green,
 * blue and alpha as 0..255 numbers. It edits nothing; the full HPColorValueEditor does that once
 * the row is expanded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
    public class HPColorSimpleValueEditor : ValueEditor
    {
        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
        private ColorPreview panelColorPreview;
        private Label labelColor;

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
            this.panelColorPreview = new DRARORO.ColorPreview();
            this.labelColor = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panelColorPreview
            // 
            this.panelColorPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelColorPreview.Location = new System.Drawing.Point(0, 2);
            this.panelColorPreview.Name = "panelColorPreview";
            this.panelColorPreview.Size = new System.Drawing.Size(40, 16);
            this.panelColorPreview.TabIndex = 0;
            // 
            // labelColor
            // 
            this.labelColor.AutoSize = true;
            this.labelColor.Location = new System.Drawing.Point(46, 3);
            this.labelColor.Name = "labelColor";
            this.labelColor.Size = new System.Drawing.Size(100, 13);
            this.labelColor.TabIndex = 1;
            this.labelColor.Text = "255, 255, 255, 255";
            // 
            // HPColorSimpleValueEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelColorPreview);
            this.Controls.Add(this.labelColor);
            this.Name = "HPColorSimpleValueEditor";
            this.Size = new System.Drawing.Size(250, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public HPColorSimpleValueEditor()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            InitializeComponent();
        }

        /// <summary>
        /// A missing colour shows as an empty swatch with no numbers.
        /// </summary>
        public override void UpdateFormFromValue()
        {
            if (InSendUpdate)
                return;

            mInRecvUpdate = true;
            HPColor color = Value as HPColor;
            if (color != null)
            {
                Color c = color.Color;
                panelColorPreview.BackColor = c;
                labelColor.Text = c.R + ", " + c.G + ", " + c.B + ", " + c.A;
            }
            else
            {
                panelColorPreview.BackColor = Color.Transparent;
                labelColor.Text = "";
            }
            panelColorPreview.Invalidate();
            mInRecvUpdate = false;
        }
    }
}
