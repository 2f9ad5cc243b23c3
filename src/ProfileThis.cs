/*
 * Measures wall-clock time from construction until disposal or finalization, then prints the name
 * and elapsed milliseconds to the console, meant to wrap a using block.
 */
using System;

namespace DRARORO
{
    public class ProfileThis : IDisposable
    {
        private DateTime m_start;
        private String m_name;
        private Boolean disposed;

        public ProfileThis(String name)
        {
            m_name = name;
            m_start = DateTime.Now;
        }

        ~ProfileThis()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // The flag makes the timing line print only once, even if Dispose runs again or the
            // finalizer follows.
            if (!this.disposed)
            {
                TimeSpan duration = DateTime.Now - m_start;
                Console.WriteLine(String.Format("{0,-40} took {1,10} ms.",
                        m_name, duration.TotalMilliseconds));
                disposed = true;
            }
        }
    }
}
