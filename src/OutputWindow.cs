/*
 * The docked window that shows what Output.Add reports. Messages may come from any thread: they are
 * queued and written into the text box by the main window's timer (Flush).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DRARORO
{
    /// <summary>
    /// Collects messages from the Output sinks passed to Listen and appends them to a read-only
    /// text box in batches; the pending list is the state shared between senders and Flush.
    /// </summary>
    public class OutputWindow : DockableWindow
    {
        #region Member Variables
        private TextBox mText;
        private List<string> mPending = new List<string>();
        #endregion

        public OutputWindow()
        {
            InitializeComponent();
        }

        public string Lines { get { Flush(); return mText.Text; } }

        #region Public Methods
        public void Listen(Output output)
        {
            output.MessageAdded += output_MessageAdded;
        }

        public void Flush()
        {
            string text;
            lock (mPending)
            {
                if (mPending.Count == 0)
                    return;
                // Joined with a trailing newline so the next batch starts on its own line: pending
                // "a" and "b" append "a", newline, "b", newline.
                text = string.Join(Environment.NewLine, mPending.ToArray()) + Environment.NewLine;
                mPending.Clear();
            }
            // Appended after the lock is released, so senders never wait on the text box.
            mText.AppendText(text);
        }
        #endregion

        private void output_MessageAdded(Output.MessageType type, string text)
        {
            // Each entry is time, enum name and text, e.g. "14:03:07 Warning: text".
            lock (mPending)
                mPending.Add(DateTime.Now.ToString("HH:mm:ss") + " " + type + ": " + text);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mText = new TextBox();
            this.SuspendLayout();
            // 
            // mText
            // 
            this.mText.Dock = DockStyle.Fill;
            this.mText.Multiline = true;
            this.mText.Name = "mText";
            this.mText.ReadOnly = true;
            this.mText.ScrollBars = ScrollBars.Both;
            this.mText.WordWrap = false;
            // 
            // OutputWindow
            // 
            this.ClientSize = new Size(800, 160);
            this.Controls.Add(this.mText);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "OutputWindow";
            this.Text = "Output";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
