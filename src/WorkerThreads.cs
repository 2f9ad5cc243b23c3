/*
 * Runs callbacks on a bounded set of background threads, dispatched by an owning thread that calls
 * Update repeatedly. AddTask and InsertFlush only put a QueuedTask on a central queue; Update
 * moves entries in order onto per-id Worker objects, each owning one thread that works through its
 * own queue in order. A flush entry halts dispatch until every counted worker is idle, then runs
 * its optional callback on the thread calling Update before dispatch resumes. A worker's thread is
 * created the first time a task is sent to its id and loops until Shutdown aborts it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ThreadState = System.Threading.ThreadState;

namespace DRARORO
{
    public class WorkerThreads
    {
        /// <summary>
        /// Guards mQueuedTasks and mFlushCallbackTask.
        /// </summary>
        private object mLock = new object();

        private Output mOutput;
        /// <summary>
        /// Keyed by worker id, from 0 to mMaxWorkerThreads - 1; Update creates entries on demand.
        /// </summary>
        private Dictionary<int, Worker> mWorkers = new Dictionary<int, Worker>();
        /// <summary>
        /// Round-robin cursor for tasks added without an explicit worker id.
        /// </summary>
        private int mNextWorkerId = 0;
        private int mMaxWorkerThreads = 1;
        private Queue<QueuedTask> mQueuedTasks = new Queue<QueuedTask>();
        /// <summary>
        /// The flush entry Update is waiting on; while it is set, no further queued tasks are
        /// dispatched.
        /// </summary>
        private QueuedTask mFlushCallbackTask = null;

        public WorkerThreads(int maxWorkerThreads = 128)
        {
            // Leaves two processors free and keeps at least one worker: 8 processors with the
            // default 128 gives 6, and 2 processors gives 0, raised to 1.
            mMaxWorkerThreads = Math.Min(maxWorkerThreads, Environment.ProcessorCount - 2);
            if (mMaxWorkerThreads < 1) mMaxWorkerThreads = 1;
        }

        public Output Output { get { return mOutput; } set { mOutput = value; } }

        /// <summary>
        /// Setting it changes only the modulo for later ids and the range of ids NumTasks and
        /// Shutdown scan; workers made under a larger value fall outside that range.
        /// </summary>
        public int MaxWorkerThreads { get { return mMaxWorkerThreads; } set { mMaxWorkerThreads = value; } }

        public void Update()
        {
            // Wait for flush
            if (mFlushCallbackTask != null)
            {
                // While any worker still has a queued or running task, the call returns without
                // dispatching anything.
                if (NumTasks > 0)
                {
                    return;
                }
                else
                {
                    lock (mLock)
                    {
                        if (mFlushCallbackTask.Task != null && mFlushCallbackTask.Task.Method != null)
                        {
                            // The flush callback runs on the thread calling Update, not on a
                            // worker.
                            mFlushCallbackTask.Task.Method.Invoke(mFlushCallbackTask.Task.Param);
                        }
                        mFlushCallbackTask = null;
                    }
                }
            }

            // Get next task in queue
            bool doWork = true;
            while (doWork)
            {
                QueuedTask qt = null;
                lock (mLock)
                {
                    if (mQueuedTasks.Count > 0)
                    {
                        qt = mQueuedTasks.Dequeue();
                    }
                }
                if (qt != null)
                {
                    if (qt.Flush)
                    {
                        lock (mLock)
                        {
                            mFlushCallbackTask = qt;
                        }
                        // Tasks queued after the flush stay in the central queue until a later
                        // Update finds every worker idle.
                        break;
                    }
                    else
                    {
                        if (!mWorkers.ContainsKey(qt.WorkerId))
                        {
                            // Creating a Worker starts its thread at once.
                            mWorkers[qt.WorkerId] = new Worker();
                        }
                        mWorkers[qt.WorkerId].AddTask(qt.Task);
                    }
                }
                else
                {
                    doWork = false;
                }
            }
        }

        public void Shutdown()
        {
            for (int i = 0; i < mMaxWorkerThreads; ++i)
            {
                if (mWorkers.ContainsKey(i))
                {
                    mWorkers[i].Shutdown();
                }
            }
        }

        public int NumTasks
        {
            get
            {
                int count = 0;
                for (int i = 0; i < mMaxWorkerThreads; ++i)
                {
                    if (mWorkers.ContainsKey(i))
                    {
                        count += mWorkers[i].NumTasks;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Cancels only an entry still in the central queue or the pending flush; a task already
        /// handed to a worker still runs. Entries match by reference, so a Clone of qt is not
        /// removed, and the queue is rebuilt without qt in its original order.
        /// </summary>
        public void RemoveTask(QueuedTask qt)
        {
            lock (mLock)
            {
                if (mFlushCallbackTask == qt)
                {
                    // Dropping the pending flush lets the next Update resume dispatch without
                    // running its callback.
                    mFlushCallbackTask = null;
                    return;
                }
                if (mQueuedTasks.Contains(qt))
                {
                    QueuedTask[] arr = new QueuedTask[mQueuedTasks.Count];
                    mQueuedTasks.CopyTo(arr, 0);
                    mQueuedTasks.Clear();
                    foreach (var item in arr)
                    {
                        if (item != qt)
                        {
                            mQueuedTasks.Enqueue(item);
                        }
                    }
                }
            }
        }

        public QueuedTask InsertFlush()
        {
            // A flush without a callback only makes later tasks wait for the workers to go idle.
            return InsertFlush((Task)null);
        }

        public QueuedTask InsertFlush(Task.Callback method, object param = null)
        {
            return AddTaskInternal(new Task(method, param), 0, true);
        }

        public QueuedTask InsertFlush(Task callback)
        {
            return AddTaskInternal(callback, 0, true);
        }

        /// <summary>
        /// Any negative workerId picks workers round robin; tasks sent to one id run one after
        /// another on that worker's thread.
        /// </summary>
        public QueuedTask AddTask(Task.Callback method, object param = null, int workerId = -1)
        {
            return AddTaskInternal(new Task(method, param), workerId);
        }

        public QueuedTask AddTask(Task task, int workerId = -1)
        {
            return AddTaskInternal(task, workerId);
        }

        public class Task
        {
            public delegate void Callback(object param);

            public Task()
            {
                this.Method = null;
                this.Param = null;
            }

            public Task(Callback method, object param)
            {
                this.Method = method;
                this.Param = param;
            }

            public Callback Method;
            public Object Param;
        }

        private class Worker
        {
            private Thread mThread;
            /// <summary>
            /// AddTask sets it to wake the thread; being auto-reset, each Set releases one wait.
            /// </summary>
            private AutoResetEvent mEvent = new AutoResetEvent(false);
            private object mLock = new object();
            private Queue<Task> mQueuedTasks = new Queue<Task>();

            /// <summary>
            /// Set in the same lock as the dequeue, so NumTasks never sees a task that is neither
            /// queued nor in progress.
            /// </summary>
            private bool mInTask = false;

            public Worker()
            {
                mThread = new Thread(DoWork);
                mThread.Start();
            }

            public void Shutdown()
            {
                mThread.Abort();
            }

            public int NumTasks
            {
                get
                {
                    int count;
                    lock (mLock)
                    {
                        count = (mInTask ? 1 : 0) + mQueuedTasks.Count;
                    }
                    return count;
                }
            }

            public bool InTask { get { return mInTask; } }

            public void AddTask(Task t)
            {
                lock (mLock)
                {
                    mQueuedTasks.Enqueue(t);
                }
                // If the thread is not waiting, the event stays set and its next WaitOne returns
                // at once.
                mEvent.Set();
            }

            private void DoWork()
            {
                while (true)
                {
                    Task t = null;
                    lock (mLock)
                    {
                        if (mQueuedTasks.Count > 0)
                        {
                            t = mQueuedTasks.Dequeue();
                            mInTask = true;
                        }
                    }
                    if (t != null)
                    {
                        // Runs outside the lock, so AddTask and NumTasks are not blocked while a
                        // task executes.
                        t.Method(t.Param);
                        mInTask = false;
                    }
                    else
                    {
                        // Wakes on AddTask's signal or after 5 seconds, then checks the queue
                        // again.
                        mEvent.WaitOne(5000);
                    }
                }
            }
        }

        private QueuedTask AddTaskInternal(Task task, int workerId, bool bFlush = false)
        {
            QueuedTask qt = new QueuedTask();
            qt.Task = task;
            qt.Flush = bFlush;
            // Flush entries keep WorkerId 0, which Update never reads for them.
            if (!bFlush)
            {
                if (workerId < 0)
                {
                    // With 6 workers a cursor at 5 gives id 5 and wraps to 0; an explicit id of 8
                    // maps to 2.
                    qt.WorkerId = mNextWorkerId;
                    mNextWorkerId = (mNextWorkerId + 1) % mMaxWorkerThreads;
                }
                else
                {
                    qt.WorkerId = workerId % mMaxWorkerThreads;
                }
            }
            AddTask(qt);
            return qt;
        }

        private void AddTask(QueuedTask qt)
        {
            lock (mLock)
            {
                mQueuedTasks.Enqueue(qt);
            }
        }

        /// <summary>
        /// Handle returned to callers and accepted by RemoveTask.
        /// </summary>
        public class QueuedTask
        {
            public QueuedTask Clone()
            {
                // Shallow copy: the clone shares Task but is a distinct reference.
                return (QueuedTask)this.MemberwiseClone();
            }

            public bool Flush;
            public int WorkerId;
            public Task Task;
        }
    }
}
