/*
 * Lets a task run without being awaited and logs its exception through NLog if it fails.
 */
using System;
using System.Threading.Tasks;
using NLog;

namespace Cydevex.RealNarrators
{
    public static class TaskExtensions
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static void FireAndForget(this Task task)
        {
            // This continuation runs only when the task faults, so completed or cancelled tasks
            // log nothing.
            task.ContinueWith(x =>
            {
                Logger.Error(x.Exception, "TaskUnhandled");
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
