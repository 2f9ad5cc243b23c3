/*
 * Hosts one engine panel that fills the window and forwards every public member to it, so the
 * window holds no engine state of its own. The panel is built in InitializeComponent, which the
 * constructor calls, so it exists before any forwarded call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRARORO
{
    public class EngineWindow : DockableWindow
    {
        private System.ComponentModel.IContainer components;
        private EnginePanel mEnginePanel;

        public EngineWindow()
        {
            InitializeComponent();
        }
                
        protected override void DestroyHandle()
        { 
            // Intentionally left blank - prevent the tool window from being closed
        }

        public void UpdateLabel()
        {
            mEnginePanel.UpdateLabel();
        }

        public string NoEngineText
        {   
            get { return mEnginePanel.NoEngineText; }
            set { mEnginePanel.NoEngineText = value; }
        }

        public  bool IsRunning
        {   
            get { return mEnginePanel.IsRunning; }
        }

        /// <summary>
        /// The empty defaults for arguments and working directory are passed to the panel
        /// unchanged.
        /// </summary>
        public bool LaunchEngine(string fullExePath, string args="", string workingDir="")
        {   
            return mEnginePanel.LaunchEngine(fullExePath, args, workingDir);
        }

        public void KillEngine(string fullExePath = "")
        {   
            mEnginePanel.KillEngine(fullExePath);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while the panel is docked and added, then resumes without forcing
        /// an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            mEnginePanel = new EnginePanel();
            SuspendLayout();
            // 
            // mEnginePanel
            // 
            mEnginePanel.Dock = DockStyle.Fill;
            mEnginePanel.Location = new Point(0, 0);
            mEnginePanel.Name = "mEnginePanel";
            mEnginePanel.Size = new Size(284, 262);
            mEnginePanel.TabIndex = 0;
            // 
            // EngineWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 262);
            Controls.Add(mEnginePanel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "EngineWindow";
            Text = "EngineWindow";
            ResumeLayout(false);
        }
    }
}
