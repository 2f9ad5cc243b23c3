/*
 * Wraps a single text box that shows a float with a fixed number of decimals and turns the typed
 * text back into that float. Setting Value or NumDigits reformats the text at once. The user's
 * edit is read back only when Enter is pressed or focus leaves the box. Both of those paths parse,
 * reformat and then raise ValueChanged. Text that fails to parse leaves the stored value as it
 * was, so the box snaps back to the last good number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DRARORO
{
    public class TextEdit : UserControl
    {
    #region Designer
        private TextBox textBox;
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
            this.textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(56, 3);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(62, 20);
            this.textBox.TabIndex = 3;
            this.textBox.Leave += new System.EventHandler(this.textBox_Leave);
            this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // TextEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox);
            this.Name = "TextEdit";
            this.Size = new System.Drawing.Size(121, 26);
            this.ResumeLayout(false);
            this.PerformLayout();
        }  

        
	
	#endregion

    #endregion
        public delegate void valueChanged(Object sender, EventArgs e);

        public float Value
        {
            get { return mValue; }
            // The stored value keeps full precision and only the shown text is rounded; for
            // example, 3.14159 with two digits shows 3.14 and becomes 3.14 only after the user
            // commits the box.
            set { mValue = value; ValidateAndUpdate();  }
        }

        /// <summary>
        /// Sets the inner text box and the control together, while the getter reads only the text
        /// box.
        /// </summary>
        public bool Enabled
        {
            set
            {
                textBox.Enabled = value;
                base.Enabled = value;
            }
            get { return textBox.Enabled; }
        }

        public int NumDigits
        {
            set 
            {
                mDigits = value; 
                mMultiplier = 1;
                for (int x = 0; x < mDigits; x++) mMultiplier *= 10;
                ValidateAndUpdate(); 
            }
            get { return mDigits; }
        }

        public event valueChanged ValueChanged;

        public TextEdit()
        {
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer, true);
            InitializeComponent();
            mDigits = 0;
            mMultiplier = 1;
            ValidateAndUpdate();
        }

        private void ValidateAndUpdate()
        {
            // Builds a format such as {0:F2} from mDigits, so with zero digits 2.6 is shown as 3.
            textBox.Text = String.Format("{0:F" + mDigits.ToString() + "}", mValue);
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            try
            {
                mValue = Convert.ToSingle(textBox.Text);
            }
            catch (Exception exp)
            {
            }
            ValidateAndUpdate();
            // Raised after every commit, even when the text did not parse or the value did not
            // change, and always with null event arguments.
            if (ValueChanged != null)
                ValueChanged(this, null);
        }
       
        private void textBox_KeyPress(Object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                try
                {
                    mValue = Convert.ToSingle(textBox.Text);
                }
                catch (Exception exp)
                {
                }
                ValidateAndUpdate();
                if (ValueChanged != null)
                    ValueChanged(this, null);
                // Marks Enter as handled so the text box does not process the key any further.
                e.Handled = true; 
            }
        }

        // private
        private float mValue;
        private int mDigits;
        private int mMultiplier;

    }

}
