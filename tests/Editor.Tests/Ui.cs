/*
 * Queues test code to one background STA thread that takes actions in order and runs each to
 * completion. Run hands over an action and blocks the caller until it finishes; Pump processes
 * window messages from inside such an action, and NewFolder gives each test its own temporary
 * folder.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Editor.Tests
{
    /// <summary>Runs test code on the one thread that owns every window, as the program does.</summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> sQueue = new BlockingCollection<Action>();

        static Ui()
        {
            // The static constructor starts this thread on first use; GetConsumingEnumerable
            // blocks while the queue is empty, so actions run one after another.
            Thread thread = new Thread(delegate ()
            {
                foreach (Action action in sQueue.GetConsumingEnumerable())
                    action();
            });
            // Background, so the thread never keeps the test process alive; STA, as Windows Forms
            // requires.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                sQueue.Add(delegate
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                // Calling Run from inside a queued action would wait on itself until this timeout.
                if (!done.Wait(TimeSpan.FromMinutes(2)))
                    throw new TimeoutException("The UI thread is still busy (a dialog left open?)");
            }
            // The original exception is kept as the inner exception, along with its stack trace.
            if (error != null)
                throw new Exception("On the UI thread: " + error.Message, error);
        }

        /// <summary>Handles window messages (timers, layout, input) until the condition holds or the time is up.</summary>
        public static bool Pump(int milliseconds, Func<bool> until = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (until != null && until())
                    return true;
                Thread.Sleep(10);
            }
            // With no condition the result is true once time runs out; otherwise the condition
            // gets one last check.
            return until == null || until();
        }

        public static string NewFolder()
        {
            // The N format gives 32 hex digits without dashes; folders are not removed afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "editor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
