/*
 * Runs external command-line programs without a window, captures their standard output and error
 * text, and reports the command and results through a shared Output sink. The static Output and
 * DisplayCommands settings are read on every run, so they apply to all callers at once. The two
 * shorter RunShellCommand overloads discard the text they do not return and call the full one,
 * which waits up to a timeout and returns the exit code. RunShellCommandWithInput also writes text
 * to standard input and returns whether the process finished, and GetParallelOptions sets a
 * parallelism limit that depends on whether a debugger is attached.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace DRARORO
{
    public class ProcessUtils
    {
        /// <summary>
        /// Static, so setting it changes where every later run, on any thread, reports its
        /// messages.
        /// </summary>
        public static Output Output
        {
            get { return mOutput; }
            set { mOutput = value; }
        }

        public static bool DisplayCommands
        {
            get { return mDisplayCommands; }
            set { mDisplayCommands = value; }
        }

        /// <summary>
        /// Run a command line process with it window hidden.
        /// </summary>
        /// <param name="executable">file to launch</param>
        /// <param name="arguments">command line arguments</param>
        /// <returns>process exit code</returns>
        public static int RunShellCommand(String executable, String arguments)
        {
            // Both captured strings are discarded and only the exit code reaches the caller. Error
            // text is still shown through Output because displayErrors defaults to true.
            string o = "";
            string e = "";
            return RunShellCommand(executable, arguments, out o, out e);
        }

        /// <summary>
        /// Run a command line process with it window hidden.
        /// </summary>
        /// <param name="executable">file to launch</param>
        /// <param name="arguments">command line arguments</param>
        /// <returns>process exit code</returns>
        public static int RunShellCommand(String executable, String arguments, out String output)
        {
            string e = "";
            return RunShellCommand(executable, arguments, out output, out e);
        }

        /// <summary>
        /// Run a command line process with it window hidden.
        /// </summary>
        /// <param name="executable">file to launch</param>
        /// <param name="arguments">command line arguments</param>
        /// <param name="output">Output string</param>
        /// <param name="errors">Error output string</param>
        /// <param name="displayOutput">if true, output is displayed in a message box</param>
        /// <param name="displayErrors">if true, error are displayed in a message box</param>
        /// <param name="workingDirectory">working directory of process</param>
        /// <param name="millisecondsToWait">milliseconds to wait for process</param>
        /// <returns>process exit code</returns>
        public static int RunShellCommand(String executable, String arguments, out String output, out String errors, bool displayOutput = false, bool displayErrors = true, String workingDirectory = null, int millisecondsToWait = 30000)
        {
            // int.MinValue is returned whenever no exit code is read: on a timeout, or when
            // starting or waiting throws.
            int exitCode = int.MinValue;
            var stdOutput = new AsynchStreamReader();
            var stdError = new AsynchStreamReader();
            try
            {
                using (Process proc = new Process())
                {
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.FileName = executable;
                proc.StartInfo.Arguments = arguments;

                if (workingDirectory != null)
                {
                    proc.StartInfo.WorkingDirectory = workingDirectory;
                }

                // The command line is logged at Information level when DisplayCommands is set, and
                // at Debug level otherwise.
                Output.Add(mOutput, mDisplayCommands ? Output.MessageType.Information : Output.MessageType.Debug, "Running: " + proc.StartInfo.FileName + " " + proc.StartInfo.Arguments);

                proc.OutputDataReceived += stdOutput.HandleDataReceivedEvent;
                proc.ErrorDataReceived += stdError.HandleDataReceivedEvent;
                proc.Start();
                // The asynchronous reads must begin after Start. The handlers then collect lines
                // on other threads while this thread waits, so the child is not held up by full
                // output pipes.
                proc.BeginErrorReadLine();
                proc.BeginOutputReadLine();

                // WaitForExit with a timeout can return before all redirected output has been
                // delivered. The second, untimed WaitForExit waits for the asynchronous handlers
                // to finish, so stdOutput and stdError are complete below.
                if (proc.WaitForExit(millisecondsToWait))
                {
                    // only return exitcode if the process exited.. wait for asynch errors and output to be returned.
                    proc.WaitForExit();
                }
                else
                {
                    // On timeout the method returns at once: output is empty, errors holds the
                    // timeout message, nothing is sent to Output, and the result is int.MinValue.
                    // The using block disposes the Process object on the way out.
                    output = "";
                    errors = "Process " + executable + " took more than " + millisecondsToWait + " milliseconds. Process aborted. Contact a programmer.";
                    return exitCode;
                }
                exitCode = proc.ExitCode;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as an executable that cannot be found, are only logged. The
                // method then continues with whatever text was captured and an exit code of
                // int.MinValue.
                Output.Add(mOutput, Output.MessageType.Error, ex.Message);
            }
            // Standard output is shown only on request, while error text is shown by default
            // because displayErrors defaults to true.
            if (displayOutput && stdOutput.result.Length > 0)
            {
                Output.Add(mOutput, Output.MessageType.Information, stdOutput.result.ToString());
            }
            if (displayErrors && stdError.result.Length > 0)
            {
                Output.Add(mOutput, Output.MessageType.Error, stdError.result.ToString());
            }
            output = stdOutput.result.ToString();
            errors = stdError.result.ToString();
            return exitCode;
        }

        public static bool RunShellCommandWithInput(String executable, String arguments, String input, out String output, out String errors, bool displayOutput = false, bool displayErrors = true, int timeoutInMS = 0)
        {
            bool success = true;
            var stdOutput = new AsynchStreamReader();
            var stdError = new AsynchStreamReader();
            try
            {
                using (Process proc = new Process())
                {
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.RedirectStandardInput = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.FileName = executable;
                proc.StartInfo.Arguments = arguments;

                Output.Add(mOutput, mDisplayCommands ? Output.MessageType.Information : Output.MessageType.Debug, "Running: " + proc.StartInfo.FileName + " " + proc.StartInfo.Arguments);

                proc.OutputDataReceived += stdOutput.HandleDataReceivedEvent;
                proc.ErrorDataReceived += stdError.HandleDataReceivedEvent;
                proc.Start();
                proc.BeginErrorReadLine();
                proc.BeginOutputReadLine();
                // All of the input is written and the pipe is closed so that the child sees end of
                // input; a child that reads until end of input would otherwise keep waiting.
                proc.StandardInput.AutoFlush = true;
                proc.StandardInput.Write(input);
                proc.StandardInput.Close();

                // A timeout of zero or less waits with no limit. With a positive timeout, success
                // becomes false if the process is still running, but unlike RunShellCommand the
                // captured text is still returned and displayed.
                if (timeoutInMS > 0)
                {
                    success = proc.WaitForExit(timeoutInMS);
                    if (success)
                    {
                        proc.WaitForExit();
                    }
                }
                else
                {
                    proc.WaitForExit();
                }
                }
            }
            catch (Exception ex)
            {
                // A failure to start the process or to write its input is reported as false, the
                // same as a timeout. The child's exit code is not read in this method.
                success = false;
                Output.Add(mOutput, Output.MessageType.Error, ex.Message);
            }
            if (displayOutput && stdOutput.result.Length > 0)
            {
                Output.Add(mOutput, Output.MessageType.Information, stdOutput.result.ToString());
            }
            if (displayErrors && stdError.result.Length > 0)
            {
                Output.Add(mOutput, Output.MessageType.Error, stdError.result.ToString());
            }
            output = stdOutput.result.ToString();
            errors = stdError.result.ToString();
            return success;
        }

        public static ParallelOptions GetParallelOptions()
        {
            // A value of -1 means no limit on parallelism. Loops are limited to one thread only
            // when a debugger is attached and ParallelForEachWhileDebugging has been set to false;
            // with its default of true they are never limited.
            return new ParallelOptions() { MaxDegreeOfParallelism = ((ParallelForEachWhileDebugging == true) || (Debugger.IsAttached == false)) ? -1 : 1 };
        }

        private static Output mOutput = null;
        private static bool mDisplayCommands = false;
        public static bool ParallelForEachWhileDebugging = true;

        /// <summary>
        /// Collects the lines from one redirected stream. Each run creates one instance per stream,
        /// so each StringBuilder is appended to only by that stream's handler.
        /// </summary>
        private class AsynchStreamReader
        {
            public void HandleDataReceivedEvent(object sendingProcess, DataReceivedEventArgs outLine)
            {
                // Null Data marks the end of a stream, and blank lines arrive as empty strings;
                // both are skipped, so blank lines from the child do not appear in result. Each
                // kept line gets a newline added.
                if (!String.IsNullOrEmpty(outLine.Data))
                {
                    result.Append(outLine.Data + Environment.NewLine);
                }
            }

            public StringBuilder result = new StringBuilder("");
        }
    }
}
