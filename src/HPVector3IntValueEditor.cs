/*
 * Edits an HPVector3Int<T> through three text boxes, one per component. UpdateFormFromValue copies
 * the components into the boxes; it does nothing while the base class's InSendUpdate is set, and
 * holds mInRecvUpdate true while it fills them. Pressing Enter in a box or leaving it calls
 * UpdateValueFromForm, which parses all three boxes, writes the results into the same object and
 * raises a change event only when something differed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRARORO
{
  public class HPVector3IntValueEditor<T> : ValueEditor
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label labelZ;
    private System.Windows.Forms.TextBox textBoxZ;
    private System.Windows.Forms.Label labelY;
    private System.Windows.Forms.TextBox textBoxY;
    private System.Windows.Forms.Label labelX;
    private System.Windows.Forms.TextBox textBoxX;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelZ = new System.Windows.Forms.Label();
      this.textBoxZ = new System.Windows.Forms.TextBox();
      this.labelY = new System.Windows.Forms.Label();
      this.textBoxY = new System.Windows.Forms.TextBox();
      this.labelX = new System.Windows.Forms.Label();
      this.textBoxX = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // labelZ
      // 
      this.labelZ.AutoSize = true;
      this.labelZ.Location = new System.Drawing.Point(152, 3);
      this.labelZ.Name = "labelZ";
      this.labelZ.Size = new System.Drawing.Size(14, 13);
      this.labelZ.TabIndex = 18;
      this.labelZ.Text = "Z";
      // 
      // textBoxZ
      // 
      this.textBoxZ.Location = new System.Drawing.Point(172, 0);
      this.textBoxZ.Name = "textBoxZ";
      this.textBoxZ.Size = new System.Drawing.Size(50, 20);
      this.textBoxZ.TabIndex = 17;
      this.textBoxZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxZ_KeyPress);
      this.textBoxZ.Leave += new System.EventHandler(this.textBoxZ_Leave);
      // 
      // labelY
      // 
      this.labelY.AutoSize = true;
      this.labelY.Location = new System.Drawing.Point(76, 3);
      this.labelY.Name = "labelY";
      this.labelY.Size = new System.Drawing.Size(14, 13);
      this.labelY.TabIndex = 16;
      this.labelY.Text = "Y";
      // 
      // textBoxY
      // 
      this.textBoxY.Location = new System.Drawing.Point(96, 0);
      this.textBoxY.Name = "textBoxY";
      this.textBoxY.Size = new System.Drawing.Size(50, 20);
      this.textBoxY.TabIndex = 15;
      this.textBoxY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxY_KeyPress);
      this.textBoxY.Leave += new System.EventHandler(this.textBoxY_Leave);
      // 
      // labelX
      // 
      this.labelX.AutoSize = true;
      this.labelX.Location = new System.Drawing.Point(0, 3);
      this.labelX.Name = "labelX";
      this.labelX.Size = new System.Drawing.Size(14, 13);
      this.labelX.TabIndex = 14;
      this.labelX.Text = "X";
      // 
      // textBoxX
      // 
      this.textBoxX.Location = new System.Drawing.Point(20, 0);
      this.textBoxX.Name = "textBoxX";
      this.textBoxX.Size = new System.Drawing.Size(50, 20);
      this.textBoxX.TabIndex = 13;
      this.textBoxX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxX_KeyPress);
      this.textBoxX.Leave += new System.EventHandler(this.textBoxX_Leave);
      // 
      // HPVector3IntValueEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelZ);
      this.Controls.Add(this.textBoxZ);
      this.Controls.Add(this.labelY);
      this.Controls.Add(this.textBoxY);
      this.Controls.Add(this.labelX);
      this.Controls.Add(this.textBoxX);
      this.Name = "HPVector3IntValueEditor";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    public HPVector3IntValueEditor()
    {
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |ControlStyles.DoubleBuffer, true);

      InitializeComponent();         
    }

    public override void UpdateFormFromValue()
    {
      if (InSendUpdate) return;

      mInRecvUpdate = true;
      // Value must hold an HPVector3Int<T>, or the cast gives null and the next line throws.
      HPVector3Int<T> v = Value as HPVector3Int<T>;
      textBoxX.Text = v.X.ToString();
      textBoxY.Text = v.Y.ToString();
      textBoxZ.Text = v.Z.ToString();

      this.Enabled = !ReadOnly;
      mInRecvUpdate = false;
    }

    public override void UpdateValueFromForm()
    {
      HPVector3Int<T> v = Value as HPVector3Int<T>;
      // The copy is needed because v is the same object as Value and is changed in place below, so
      // without it the final comparison would always find them equal.
      HPVector3Int<T> oldV = new HPVector3Int<T>(v.X, v.Y, v.Z);

      Int64 ix, iy, iz;
      T tx, ty, tz;
      // Text is parsed as Int64 and then converted to T, so "12" becomes 12L and then a T of 12.
      // Text that does not parse, such as "abc", is replaced by the component's current value.
      if (Int64.TryParse(textBoxX.Text, out ix) && HPVector2IntValueEditor<T>.TryConvertValue(ix, out tx))
        v.X = tx;
      else
        textBoxX.Text = v.X.ToString();


      if (Int64.TryParse(textBoxY.Text, out iy) && HPVector2IntValueEditor<T>.TryConvertValue(iy, out ty))
        v.Y = ty;
      else
        textBoxY.Text = v.Y.ToString();

      if (Int64.TryParse(textBoxZ.Text, out iz) && HPVector2IntValueEditor<T>.TryConvertValue(iz, out tz))
        v.Z = tz;
      else
        textBoxZ.Text = v.Z.ToString();


      // Only a real change reassigns Value and fires the event with the old copy and the updated
      // object.
      if (!HPVector3Int<T>.Equivalent(oldV, v))
      {
        this.Value = v;
        FireValueChangedEvent(oldV, v);
      }
    }

    private void textBoxX_Leave(object sender, EventArgs e)
    {
      UpdateValueFromForm();
    }

    /// <summary>
    /// Enter commits the same way as leaving the box.
    /// </summary>
    private void textBoxX_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r') UpdateValueFromForm();
    }

    private void textBoxY_Leave(object sender, EventArgs e)
    {
      UpdateValueFromForm();
    }

    private void textBoxY_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r') UpdateValueFromForm();
    }

    private void textBoxZ_Leave(object sender, EventArgs e)
    {
      UpdateValueFromForm();
    }

    private void textBoxZ_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r') UpdateValueFromForm();
    }
  }
}
