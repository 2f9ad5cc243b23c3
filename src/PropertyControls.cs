/*
 * Provides two property-editor controls built on ValueEditor. FileNameValueEditor shows a string
 * value in a text box and applies edits when focus leaves the box or Enter is pressed. Each edit
 * is passed through FileHelpers.GetProperCaseForFileName against the static RootDirectory that all
 * instances share, and it is committed with a change event only when it differs from the stored
 * value. ListValueEditor shows the count of an IList value and never resizes the list itself: its
 * add and remove buttons and its count box raise ListSizeChanged with the current and requested
 * counts. Both editors set mInRecvUpdate only while they copy the value into their controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DRARORO
{
  ////////////////////////////////////////////////////////  FileName
  public class FileNameValueEditor : ValueEditor
  {
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.Button buttonBrowse;
    private System.Windows.Forms.TextBox textBoxFileName;
    /// <summary>
    /// This is shared by every FileNameValueEditor, so changing it moves the base folder that all
    /// instances use for case normalisation, the starting folder of the browse dialog and the
    /// shortening of picked paths.
    /// </summary>
    public static string RootDirectory
    {
      get
      {
        return sRootDirectory;
      }
      set
      {
        sRootDirectory = value;
      }
    }
    private static string sRootDirectory = "";

    public string FileFilter
    {
      get
      {
        return mFileFilter;
      }
      set
      {
        mFileFilter = value;
      }
    }
    /// <summary>
    /// This is passed unchanged to OpenFileDialog.Filter each time the dialog opens.
    /// </summary>
    private string mFileFilter = "";

    /// <summary>
    /// Constructor
    /// </summary>
    public FileNameValueEditor()
    {
      this.SetStyle(
        ControlStyles.UserPaint |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.DoubleBuffer,
        true);
      InitializeComponent();
    }

    /// <summary>
    /// Update the form after the value is set.
    /// Called by SetValue.
    /// </summary>
    public override void UpdateFormFromValue()
    {
      // This returns without touching the controls while InSendUpdate is true.
      if (InSendUpdate)
      {
        return;
      }

      mInRecvUpdate = true;
      object value = Value;
      // A null value shows as empty text. Any other non-string value makes the cast throw.
      textBoxFileName.Text = value == null ? "" : (string)value;
      // The whole control, text box and browse button together, is disabled when ReadOnly is set.
      Enabled = !ReadOnly;
      mInRecvUpdate = false;
    }

    /// <summary>
    /// Update the value from the form.  Do error checking and 
    /// revert if it's bad.
    /// Calls SetValue
    /// </summary>
    public override void UpdateValueFromForm()
    {
      // A null value is treated as "", so a null value with an empty box compares equal and no
      // event fires.
      string oldValue = Value == null ? "" : (string)Value;

      // pull fresh data from the form
      string s = textBoxFileName.Text;

      // convert the path
      string f = FileHelpers.GetProperCaseForFileName(s, sRootDirectory);
      // When the case normalisation changes the text, it is written back so the box shows exactly
      // what gets stored.
      if (f != s)
      {
        textBoxFileName.Text = f;
        s = f;
      }

      string newValue = s;


      // do the set
      if (!object.Equals(oldValue, newValue))
      {
        // Value is set before the event fires, so handlers already see the new string.
        Value = newValue;
        FireValueChangedEvent(oldValue, newValue);
      }
    }

    /// <summary>
    /// Catches lose of focus and then applies the value.
    /// </summary>
    private void textBoxFileName_Leave(object sender, EventArgs e)
    {
      UpdateValueFromForm();
    }

    /// <summary>
    /// Catches press of the enter key and then applies the value.
    /// </summary>
    private void textBoxFileName_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Character 13 is the carriage return that the Enter key sends.
      if (e.KeyChar == 13)
      {
        UpdateValueFromForm();
      }
    }

    // click the browse button, launch the form.
    private void buttonBrowse_Click(object sender, EventArgs e)
    {
      // With a relative value such as "tex\\a.png" and root "C:\\Data", the dialog opens in
      // "C:\\Data\\tex" with "a.png" selected. An absolute value overrides the root in
      // Path.Combine. A null value makes Combine throw, so the catch falls back to the root and fn
      // stays null.
      string fn = (string)Value;
      string initialDir = sRootDirectory;

      // try to set up an initial file if the current value is relative
      try
      {
        initialDir = Path.GetFullPath(Path.Combine(sRootDirectory, Path.GetDirectoryName(fn)));
        fn = Path.GetFileName(fn);
      }
      catch (Exception)
      {
        initialDir = sRootDirectory;
      }

      // setup the dialog
      openFileDialog.InitialDirectory = initialDir;
      openFileDialog.FileName = fn;
      openFileDialog.Filter = mFileFilter;
      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        // check if this is a relative path
        fn = FileHelpers.RemoveRootPath(openFileDialog.FileName, sRootDirectory);
        // A null result from RemoveRootPath means the chosen file was not under the root, so the
        // full path is kept instead of a relative one.
        if (fn == null)
        {
          // remove no match, keep the entire filename
          fn = openFileDialog.FileName;
        }

        // if we have the data in our root directory, return relative path

        // update the textbox
        textBoxFileName.Text = fn;

        // update the value
        UpdateValueFromForm();
      }
    }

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
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.buttonBrowse = new System.Windows.Forms.Button();
      this.textBoxFileName = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // buttonBrowse
      // 
      this.buttonBrowse.Location = new System.Drawing.Point(225, 1);
      this.buttonBrowse.Name = "buttonBrowse";
      this.buttonBrowse.Size = new System.Drawing.Size(24, 20);
      this.buttonBrowse.TabIndex = 6;
      this.buttonBrowse.Text = "...";
      this.buttonBrowse.UseVisualStyleBackColor = true;
      this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
      // 
      // textBoxFileName
      // 
      this.textBoxFileName.Location = new System.Drawing.Point(0, 0);
      this.textBoxFileName.Name = "textBoxFileName";
      this.textBoxFileName.Size = new System.Drawing.Size(225, 20);
      this.textBoxFileName.TabIndex = 5;
      this.textBoxFileName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFileName_KeyPress);
      this.textBoxFileName.Leave += new System.EventHandler(this.textBoxFileName_Leave);
      // 
      // FileNameValueEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonBrowse);
      this.Controls.Add(this.textBoxFileName);
      this.Name = "FileNameValueEditor";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }

  ////////////////////////////////////////////////////////  List
  public sealed class ListValueEditor : ValueEditor
  {
    private System.ComponentModel.IContainer components = null;

    private DRARORO.IntTextBox intTextBoxNumItems;
    private System.Windows.Forms.PictureBox pictureBoxRemove;
    private System.Windows.Forms.PictureBox pictureBoxAdd;
    private System.Windows.Forms.Label labelItemCount;

    // clean up all data!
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
      this.intTextBoxNumItems = new DRARORO.IntTextBox();
      this.pictureBoxRemove = new System.Windows.Forms.PictureBox();
      this.pictureBoxAdd = new System.Windows.Forms.PictureBox();
      this.labelItemCount = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemove)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAdd)).BeginInit();
      this.SuspendLayout();
      // 
      // intTextBoxNumItems
      // 
      this.intTextBoxNumItems.Location = new System.Drawing.Point(0, 0);
      this.intTextBoxNumItems.Max = 9999;
      this.intTextBoxNumItems.Min = 0;
      this.intTextBoxNumItems.Name = "intTextBoxNumItems";
      this.intTextBoxNumItems.Size = new System.Drawing.Size(30, 20);
      this.intTextBoxNumItems.TabIndex = 8;
      this.intTextBoxNumItems.Text = "9999";
      this.intTextBoxNumItems.Value = 9999;
      this.intTextBoxNumItems.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.intTextBoxNumItems_KeyPress);
      this.intTextBoxNumItems.Leave += new System.EventHandler(this.intTextBoxNumItems_Leave);
      // 
      // pictureBoxRemove
      // 
      this.pictureBoxRemove.Image = global::DRARORO.Properties.Resources.Minus;
      this.pictureBoxRemove.Location = new System.Drawing.Point(217, 4);
      this.pictureBoxRemove.Name = "pictureBoxRemove";
      this.pictureBoxRemove.Size = new System.Drawing.Size(12, 12);
      this.pictureBoxRemove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pictureBoxRemove.TabIndex = 7;
      this.pictureBoxRemove.TabStop = false;
      this.pictureBoxRemove.Click += new System.EventHandler(this.pictureBoxRemove_Click);
      // 
      // pictureBoxAdd
      // 
      this.pictureBoxAdd.Image = global::DRARORO.Properties.Resources.Plus;
      this.pictureBoxAdd.Location = new System.Drawing.Point(235, 4);
      this.pictureBoxAdd.Name = "pictureBoxAdd";
      this.pictureBoxAdd.Size = new System.Drawing.Size(12, 12);
      this.pictureBoxAdd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pictureBoxAdd.TabIndex = 5;
      this.pictureBoxAdd.TabStop = false;
      this.pictureBoxAdd.Click += new System.EventHandler(this.pictureBoxAdd_Click);
      // 
      // labelItemCount
      // 
      this.labelItemCount.AutoSize = true;
      this.labelItemCount.Location = new System.Drawing.Point(32, 4);
      this.labelItemCount.Name = "labelItemCount";
      this.labelItemCount.Size = new System.Drawing.Size(31, 13);
      this.labelItemCount.TabIndex = 6;
      this.labelItemCount.Text = "items";
      // 
      // ListValueEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.intTextBoxNumItems);
      this.Controls.Add(this.pictureBoxRemove);
      this.Controls.Add(this.pictureBoxAdd);
      this.Controls.Add(this.labelItemCount);
      this.Name = "ListValueEditor";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemove)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAdd)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #region Properties / Subcontrols

    private List<PictureBox> mRemovePictures = new List<PictureBox>();
    private List<ValueEditor> mEditors = new List<ValueEditor>();

    // need to shove in a bunch of subcontrols that we can use to
    // edit the list values.
    public delegate void listSizeChanged(object sender, DRARORO.ListSizeChangedEventArgs e);
    /// <summary>
    /// This is raised with the list's current count and the requested count; whoever handles it
    /// must do the resizing. It is invoked without a null check, so a handler must be attached
    /// before the user clicks a button or commits the count box.
    /// </summary>
    public event listSizeChanged ListSizeChanged;

    public override bool Expandable
    {
      get
      {
        return true;
      }
    }

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public ListValueEditor()
    {
      this.SetStyle(
        ControlStyles.UserPaint |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.DoubleBuffer,
        true);
      InitializeComponent();
    }

    private void editor_ValueChanged(object s, ValueEditorChangedEventArgs e)
    {
      // event passthrough.
      FireValueChangedEvent(s, e);
    }

    /// <summary>
    /// Update the form after the value is set.
    /// Called by SetValue.
    /// </summary>
    public override void UpdateFormFromValue()
    {
      if (InSendUpdate)
      {
        return;
      }
      mInRecvUpdate = true;

      // if it's a list, update the numItems stuff.
      IList list = Value as IList;
      // If the value is not an IList, the count box and label keep whatever they showed before.
      if (list != null)
      {
        intTextBoxNumItems.Value = list.Count;

        // attempt to fix the label text
        labelItemCount.Text = (list.Count == 1) ? "item" : "items";
      }
      // The subcontrols are disabled one by one, and the control itself stays enabled.
      intTextBoxNumItems.Enabled = !this.ReadOnly;
      pictureBoxRemove.Enabled = !this.ReadOnly;
      pictureBoxAdd.Enabled = !this.ReadOnly;

      mInRecvUpdate = false;
    }

    private void pictureBoxAdd_Click(object sender, EventArgs e)
    {
      IList list = Value as IList;
      // For a list of 3 items, this requests (3, 4). No upper limit is checked here.
      if (list != null)
      {
        // update the numItems stuff.
        ListSizeChanged(this, new ListSizeChangedEventArgs(list.Count, list.Count + 1));
      }
    }

    private void pictureBoxRemove_Click(object sender, EventArgs e)
    {
      IList list = Value as IList;
      // The Count > 0 check means a request below zero is never made; for a list of 1 item, this
      // requests (1, 0).
      if ((list != null) &&
          (list.Count > 0))
      {
        // update the listing
        ListSizeChanged(this, new ListSizeChangedEventArgs(list.Count, list.Count - 1));
      }
    }

    /// <summary>
    /// This fires even when the box still holds the current count, for example a request of (3, 3),
    /// so handlers must accept a request with no change. The box is configured with Min 0 and Max
    /// 9999.
    /// </summary>
    private void intTextBoxNumItems_Leave(object sender, EventArgs e)
    {
      IList list = Value as IList;
      if (list != null)
      {
        // update the listing
        ListSizeChanged(this, new ListSizeChangedEventArgs(list.Count, intTextBoxNumItems.Value));
      }
    }

    private void intTextBoxNumItems_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Pressing Enter sends the same request as leaving the box, so one edit can raise the event
      // twice.
      if (e.KeyChar == 13)
      {
        IList list = Value as IList;
        if (list != null)
        {
          // update the listing
          ListSizeChanged(this, new ListSizeChangedEventArgs(list.Count, intTextBoxNumItems.Value));
        }
      }
    }
  }

}
