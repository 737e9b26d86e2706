using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace de.BrileTia.Core.Threading
{
    public static class TaskHelper
    {
        /// <summary>Runs the code on a new STA thread, where it may show windows, and completes with its result.</summary>
        public static Task<T> ExecuteInSTAThread<T>(Func<T> code)
        {
            var completion = new TaskCompletionSource<T>();
            var thread = new Thread(() =>
            {
                try
                {
                    completion.SetResult(code());
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            });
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
