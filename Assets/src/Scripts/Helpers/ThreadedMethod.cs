using System;
using System.Collections;
using System.Threading;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Runs an action on a thread of its own, started at once.
    /// </summary>
    public class ThreadedMethod
    {
        private readonly Thread _thread;

        public ThreadedMethod(Action action)
        {
            _thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Exception = ex;
                }
            }) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>
        /// What the action threw, or null.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Yields one frame at a time until the action has ended.
        /// </summary>
        public IEnumerator WaitThreadOver()
        {
            while (_thread.IsAlive)
            {
                yield return null;
            }
        }
    }
}
