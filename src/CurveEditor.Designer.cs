namespace DRARORO
{
    partial class CurveEditor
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
            this.listViewCurves = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelGraph = new DoubleBufferedPanel();
            this.floatTextBoxPointY = new DRARORO.FloatTextBox();
            this.floatTextBoxPointX = new DRARORO.FloatTextBox();
            this.labelXAxis = new System.Windows.Forms.Label();
            this.panelGridAxisX = new System.Windows.Forms.Panel();
            this.panelGridAxisY = new System.Windows.Forms.Panel();
            this.panelGridArea = new System.Windows.Forms.Panel();
            this.labelYAxis = new System.Windows.Forms.Label();
            this.scrollBarX = new System.Windows.Forms.HScrollBar();
            this.labelTitle = new System.Windows.Forms.Label();
            this.scrollBarY = new System.Windows.Forms.VScrollBar();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewCurves
            // 
            this.listViewCurves.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewCurves.CheckBoxes = true;
            this.listViewCurves.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.listViewCurves.FullRowSelect = true;
            this.listViewCurves.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewCurves.HideSelection = false;
            this.listViewCurves.Location = new System.Drawing.Point(3, 16);
            this.listViewCurves.MultiSelect = false;
            this.listViewCurves.Name = "listViewCurves";
            this.listViewCurves.ShowGroups = false;
            this.listViewCurves.Size = new System.Drawing.Size(194, 479);
            this.listViewCurves.TabIndex = 1;
            this.listViewCurves.UseCompatibleStateImageBehavior = false;
            this.listViewCurves.View = System.Windows.Forms.View.Details;
            this.listViewCurves.Resize += new System.EventHandler(this.listViewCurves_Resize);
            this.listViewCurves.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewCurves_ItemChecked);
            this.listViewCurves.SelectedIndexChanged += new System.EventHandler(this.listViewCurves_SelectedIndexChanged);
            // 
            // columnHeader
            // 
            this.columnHeader.Text = "Curves";
            this.columnHeader.Width = 300;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelGraph);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Panel2.Controls.Add(this.listViewCurves);
            this.splitContainer.Size = new System.Drawing.Size(579, 498);
            this.splitContainer.SplitterDistance = 375;
            this.splitContainer.TabIndex = 6;
            this.splitContainer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.splitContainer_KeyUp);
            this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            this.splitContainer.MouseEnter += new System.EventHandler(this.splitContainer_MouseEnter);
            this.splitContainer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.splitContainer_KeyDown);
            // 
            // panelGraph
            // 
            this.panelGraph.Controls.Add(this.floatTextBoxPointY);
            this.panelGraph.Controls.Add(this.floatTextBoxPointX);
            this.panelGraph.Controls.Add(this.labelXAxis);
            this.panelGraph.Controls.Add(this.panelGridAxisX);
            this.panelGraph.Controls.Add(this.panelGridAxisY);
            this.panelGraph.Controls.Add(this.panelGridArea);
            this.panelGraph.Controls.Add(this.labelYAxis);
            this.panelGraph.Controls.Add(this.scrollBarX);
            this.panelGraph.Controls.Add(this.labelTitle);
            this.panelGraph.Controls.Add(this.scrollBarY);
            this.panelGraph.Controls.Add(this.label2);
            this.panelGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGraph.Location = new System.Drawing.Point(0, 0);
            this.panelGraph.Name = "panelGraph";
            this.panelGraph.Size = new System.Drawing.Size(375, 498);
            this.panelGraph.TabIndex = 6;
            this.panelGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.CurveEditor_Paint);
            this.panelGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CurveEditor_MouseMove);
            this.panelGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CurveEditor_MouseDown);
            this.panelGraph.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CurveEditor_MouseUp);
            // 
            // floatTextBoxPointY
            // 
            this.floatTextBoxPointY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.floatTextBoxPointY.Location = new System.Drawing.Point(45, 467);
            this.floatTextBoxPointY.Max = 3.402823E+38F;
            this.floatTextBoxPointY.Min = -3.402823E+38F;
            this.floatTextBoxPointY.Name = "floatTextBoxPointY";
            this.floatTextBoxPointY.NumDigits = ((uint)(1u));
            this.floatTextBoxPointY.Size = new System.Drawing.Size(39, 20);
            this.floatTextBoxPointY.TabIndex = 7;
            this.floatTextBoxPointY.Value = 0F;
            this.floatTextBoxPointY.ValueChanged += new DRARORO.FloatTextBox.valueChanged(this.floatTextBoxPointY_ValueChanged);
            // 
            // floatTextBoxPointX
            // 
            this.floatTextBoxPointX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.floatTextBoxPointX.Location = new System.Drawing.Point(1, 467);
            this.floatTextBoxPointX.Max = 3.402823E+38F;
            this.floatTextBoxPointX.Min = -3.402823E+38F;
            this.floatTextBoxPointX.Name = "floatTextBoxPointX";
            this.floatTextBoxPointX.NumDigits = ((uint)(1u));
            this.floatTextBoxPointX.Size = new System.Drawing.Size(39, 20);
            this.floatTextBoxPointX.TabIndex = 6;
            this.floatTextBoxPointX.Value = 0F;
            this.floatTextBoxPointX.ValueChanged += new DRARORO.FloatTextBox.valueChanged(this.floatTextBoxPointX_ValueChanged);
            // 
            // labelXAxis
            // 
            this.labelXAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelXAxis.Location = new System.Drawing.Point(89, 462);
            this.labelXAxis.Name = "labelXAxis";
            this.labelXAxis.Size = new System.Drawing.Size(265, 15);
            this.labelXAxis.TabIndex = 4;
            this.labelXAxis.Text = "labelXAxis";
            this.labelXAxis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelGridAxisX
            // 
            this.panelGridAxisX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGridAxisX.Location = new System.Drawing.Point(0, 433);
            this.panelGridAxisX.Name = "panelGridAxisX";
            this.panelGridAxisX.Size = new System.Drawing.Size(376, 28);
            this.panelGridAxisX.TabIndex = 2;
            this.panelGridAxisX.Visible = false;
            // 
            // panelGridAxisY
            // 
            this.panelGridAxisY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelGridAxisY.Location = new System.Drawing.Point(0, 23);
            this.panelGridAxisY.Name = "panelGridAxisY";
            this.panelGridAxisY.Size = new System.Drawing.Size(39, 437);
            this.panelGridAxisY.TabIndex = 1;
            this.panelGridAxisY.Visible = false;
            // 
            // panelGridArea
            // 
            this.panelGridArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGridArea.Location = new System.Drawing.Point(38, 33);
            this.panelGridArea.Name = "panelGridArea";
            this.panelGridArea.Size = new System.Drawing.Size(316, 402);
            this.panelGridArea.TabIndex = 0;
            this.panelGridArea.Visible = false;
            this.panelGridArea.Resize += new System.EventHandler(this.panelGridArea_Resize);
            // 
            // labelYAxis
            // 
            this.labelYAxis.AutoSize = true;
            this.labelYAxis.BackColor = System.Drawing.Color.Transparent;
            this.labelYAxis.Location = new System.Drawing.Point(3, 7);
            this.labelYAxis.Name = "labelYAxis";
            this.labelYAxis.Size = new System.Drawing.Size(55, 13);
            this.labelYAxis.TabIndex = 5;
            this.labelYAxis.Text = "labelYAxis";
            this.labelYAxis.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // scrollBarX
            // 
            this.scrollBarX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scrollBarX.Location = new System.Drawing.Point(89, 477);
            this.scrollBarX.Name = "scrollBarX";
            this.scrollBarX.Size = new System.Drawing.Size(265, 18);
            this.scrollBarX.TabIndex = 2;
            this.scrollBarX.ValueChanged += new System.EventHandler(this.scrollBarX_ValueChanged);
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.Location = new System.Drawing.Point(3, 4);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(373, 16);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Title";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // scrollBarY
            // 
            this.scrollBarY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scrollBarY.Location = new System.Drawing.Point(356, 33);
            this.scrollBarY.Name = "scrollBarY";
            this.scrollBarY.Size = new System.Drawing.Size(17, 402);
            this.scrollBarY.TabIndex = 1;
            this.scrollBarY.ValueChanged += new System.EventHandler(this.scrollBarY_ValueChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(37, 473);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = ",";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(198, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Curves";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // CurveEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.DoubleBuffered = true;
            this.Name = "CurveEditor";
            this.Size = new System.Drawing.Size(579, 498);
            this.Resize += new System.EventHandler(this.CurveEditor_Resize);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.panelGraph.ResumeLayout(false);
            this.panelGraph.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.VScrollBar scrollBarY;
        private System.Windows.Forms.HScrollBar scrollBarX;
        private System.Windows.Forms.Label labelXAxis;
        private System.Windows.Forms.Label labelYAxis;
        private System.Windows.Forms.ListView listViewCurves;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ColumnHeader columnHeader;
        private System.Windows.Forms.Label label1;
        private DoubleBufferedPanel panelGraph;
        private System.Windows.Forms.Panel panelGridAxisX;
        private System.Windows.Forms.Panel panelGridAxisY;
        private System.Windows.Forms.Panel panelGridArea;
        private FloatTextBox floatTextBoxPointY;
        private FloatTextBox floatTextBoxPointX;
        private System.Windows.Forms.Label label2;
    }
}
