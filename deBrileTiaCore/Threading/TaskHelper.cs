using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace de.BrileTia.Core.Threading
{
    public static class TaskHelper
    {
        /// <summary>
        /// Runs the code where it may show windows and touch the caller's WPF objects: on the current
        /// thread when that is an STA thread (unless onNewThread), else on a new STA thread. The task
        /// completes with the code's result or its exception.
        /// </summary>
        public static Task<T> ExecuteInSTAThread<T>(Func<T> code, bool onNewThread = false)
        {
            var completion = new TaskCompletionSource<T>();
            void Run()
            {
                try
                {
                    completion.SetResult(code());
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            }
            if (!onNewThread && Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                Run();
                return completion.Task;
            }
            var thread = new Thread(Run);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return completion.Task;
        }

        public static Task ExecuteInSTAThread(Action code)
        {
            return ExecuteInSTAThread<object>(() =>
            {
                code();
                return null;
            });
        }

        /// <summary>Waits for the task and returns its result; a failure is rethrown as it was thrown.</summary>
        public static T WaitForResult<T>(this Task<T> task)
        {
            try
            {
                return task.Result;
            }
            catch (AggregateException ex) when (ex.InnerExceptions.Count == 1)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
