/*
 * Hosts the game engine as a child process that is given this control's window handle, and shows a
 * label when no engine is tracked. LaunchEngine first clears out any earlier instance through
 * KillEngine, then starts the executable at below-normal priority. IsRunning is simply whether a
 * Process object is held. Focus changes and resizes are passed to EngineInterface, keyboard
 * messages are reposted to the panel's first child window, and disposal stops the tracked process.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;

namespace DRARORO 
{
  public class EnginePanel : UserControl
  {        
    /// <summary>
    /// The one engine process this panel started. Null means none, and both IsRunning and the label
    /// go by that.
    /// </summary>
    Process                 mEngineProcess = null;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label labelNoEngine;
    
    [DllImport("User32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr GetWindow(IntPtr hwnd, Int32 wFlag);

    [DllImport("User32.dll")]
    static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

    public EnginePanel()
    {
      InitializeComponent();
      labelNoEngine.Visible=true;
    }

    /// <summary>
    /// The empty body skips the base call, so this call leaves the control's window handle in
    /// place.
    /// </summary>
    protected override void DestroyHandle()
    {
    }

    public string NoEngineText
    {
      get { return labelNoEngine.Text; }
      set { labelNoEngine.Text = value; }
    }

    public void UpdateLabel()
    {
      labelNoEngine.Visible = !IsRunning;
    }

    public bool IsRunning
    {
      get { return mEngineProcess!=null; }
    }

    public bool LaunchEngine(string fullExePath, string args="", string workingDir="")
    {
      // Passing the path makes KillEngine also kill other processes with the same file name before
      // a new one starts.
      KillEngine(fullExePath);

      if (mEngineProcess == null)
      {
        try
        {
          mEngineProcess = new Process();

          // The handle goes first on the command line as a decimal number, for example -hwnd 1234,
          // followed by the caller's args.
          mEngineProcess.StartInfo = new ProcessStartInfo(fullExePath, "-hwnd " + Handle.ToInt32() + " " + args);
          mEngineProcess.StartInfo.WorkingDirectory = workingDir;
          mEngineProcess.StartInfo.CreateNoWindow = true;

          mEngineProcess.StartInfo.UseShellExecute = false;
          if (!mEngineProcess.Start())
          {
            System.Windows.Forms.MessageBox.Show("Failed to start the game engine process.", "Error starting engine process. Is the game at \"" + fullExePath + "\" if not, please update the path to the engine?", MessageBoxButtons.OK);
          }
          else
            mEngineProcess.PriorityClass = ProcessPriorityClass.BelowNormal;
          UpdateLabel();
        }
        catch (Exception e)
        {
          MessageBox.Show(e.Message, "Error starting engine process", MessageBoxButtons.OK);
          mEngineProcess = null;
          UpdateLabel();
          return false;
        }
      }

      // Returns false only when starting threw an exception.
      return true;
    }

    public void KillEngine(string fullExePath = "")
    {
      //messing with the engine main window seems a bit unstable/breaky, so i removed it. nasty hack below
      if (mEngineProcess != null)
      {
        try
        {
          mEngineProcess.CloseMainWindow();
          mEngineProcess.Close(); //close originated process
          mEngineProcess = null;
        }
        catch (Exception) //if this is how we catch process close errors, then fine...
        {
          mEngineProcess = null;
        }
      }

      if (fullExePath != "")
      {
        //HACK! this is stupid and dirty, but close window no longer works and leaves the main process behind
        Process[] processes = Process.GetProcesses();
        foreach (Process process in processes)
        {
          // Matches by name prefix, ignoring case, against the exe name without its extension. For
          // a path ending in game.exe, any process named game or gameServer qualifies, but only if
          // its main window title is empty.
          if ((process.ProcessName.StartsWith(Path.GetFileNameWithoutExtension(fullExePath), StringComparison.CurrentCultureIgnoreCase))
            && (process.MainWindowTitle == ""))
          {
            try
            {
              process.Kill();
            }
            catch(Exception){}
          }
        }
      }

      UpdateLabel();
    }

    protected override void OnEnter(EventArgs e)
    {
      base.OnEnter(e);

      EngineInterface.ActivateWindow(true);
    }

    protected override void OnLeave(EventArgs e)
    {
      base.OnLeave(e);

      EngineInterface.ActivateWindow(false);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      EngineInterface.ResizeWindow(Width, Height);
    }

    protected override void DefWndProc(ref Message m)
    {
      // Keyboard messages are copied to the first child window with PostMessage, which returns
      // without waiting, and are then still handled by the base as usual.
      switch (m.Msg)
      {
        case (0x100): //WM_KEYDOWN
        case (0x101): //WM_KEYUP
        case (0x102): //WM_CHAR
        case (0x104): //WM_SYSKEYDOWN
        case (0x105): //WM_SYSKEYUP
          {
            IntPtr hOther = GetWindow(this.Handle, 5); //GW_CHILD = 5
            PostMessage(hOther, m.Msg, m.WParam, m.LParam);
          }
          break;
      }

      base.DefWndProc(ref m);
    }
       
    protected override void Dispose(bool disposing)
    {    
      // An empty path closes only the tracked process and skips the name-based kill. A finalizer
      // (disposing false) must not touch the label, which is gone by then.
      if (disposing)
        KillEngine("");

      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.labelNoEngine = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // labelNoEngine
      // 
      this.labelNoEngine.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelNoEngine.Location = new System.Drawing.Point(0, 0);
      this.labelNoEngine.Name = "labelNoEngine";
      this.labelNoEngine.Size = new System.Drawing.Size(100, 100);
      this.labelNoEngine.TabIndex = 0;
      this.labelNoEngine.Text = "The engine is not running.";
      // 
      // EnginePanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelNoEngine);
      this.Name = "EnginePanel";
      this.Size = new System.Drawing.Size(100, 100);
      this.ResumeLayout(false);
    }
  }
}
