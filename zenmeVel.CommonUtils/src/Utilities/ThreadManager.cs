using System.Collections.Generic;
using System.Threading;

namespace zenmeVel.CommonUtils.Utilities
{
    /// <summary>
    /// Keeps the background threads of the program, each with the method that cancels its task, so that
    /// all of them can be stopped when the program ends.
    /// </summary>
    public class ThreadManager
    {
        public class ThreadCancelMethodPair
        {
            public delegate void CancelDelegate(object taskId);

            internal Thread Thread;
            internal CancelDelegate Cancel;
            internal object TaskId;
        }

        private static readonly ThreadManager instance = new ThreadManager();
        private readonly List<ThreadCancelMethodPair> threads = new List<ThreadCancelMethodPair>();

        public static ThreadManager GetThreadManager()
        {
            return instance;
        }

        public void Add(Thread thread, ThreadCancelMethodPair.CancelDelegate cancel, object taskId)
        {
            lock (threads)
            {
                threads.RemoveAll(p => !p.Thread.IsAlive);
                threads.Add(new ThreadCancelMethodPair { Thread = thread, Cancel = cancel, TaskId = taskId });
            }
        }

        /// <summary>
        /// Cancels each registered task through its cancel method and aborts the threads still alive.
        /// </summary>
        public void CancelAll()
        {
            List<ThreadCancelMethodPair> pairs;
            lock (threads)
            {
                pairs = new List<ThreadCancelMethodPair>(threads);
                threads.Clear();
            }
            foreach (ThreadCancelMethodPair pair in pairs)
            {
                try
                {
                    if (pair.Cancel != null)
                        pair.Cancel(pair.TaskId);
                    if (pair.Thread.IsAlive && !pair.Thread.Join(100))
                        pair.Thread.Abort();
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
