/*
 * Runs queued callbacks on its own background threads. One process-wide instance is created by the
 * first getInstance call. AddTaskItem enqueues a callback and may start more threads, and each
 * worker loops forever taking items off the shared queue. The queue doubles as the lock and
 * monitor that guard threadCount and idleCount, and threads are never stopped or reduced.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Soldafen.Service.ThreadPool
{
    /// <summary>
    /// 线程池管理（单例）：由自有工作线程依次执行加入的任务
    /// </summary>
    public class ThreadPoolManager
    {
        private static ThreadPoolManager instance;
        private static readonly object instanceLock = new object();

        private readonly Queue<KeyValuePair<WaitCallback, object>> tasks = new Queue<KeyValuePair<WaitCallback, object>>();
        private readonly int maxThreads;
        private readonly int increment;
        private int threadCount = 0;
        private int idleCount = 0;
        private int lastTaskId = 0;

        private ThreadPoolManager(int max, int min, int increment)
        {
            // max and increment are raised to at least 1, and min is clamped into 0..max. For
            // example, (4, 10, 0) starts 4 threads and grows by 1 at a time.
            this.maxThreads = Math.Max(max, 1);
            this.increment = Math.Max(increment, 1);
            // AddThreads changes threadCount, which is guarded by the tasks lock.
            lock (tasks)
            {
                AddThreads(Math.Min(Math.Max(min, 0), maxThreads));
            }
        }

        /// <summary>
        /// 取共用的线程池；首次调用时按参数创建，之后的调用返回同一个实例
        /// </summary>
        /// <param name="max">最大线程数</param>
        /// <param name="min">初始线程数</param>
        /// <param name="increment">任务排队时每次增加的线程数</param>
        public static ThreadPoolManager getInstance(int max, int min, int increment)
        {
            // Arguments of every later call are ignored once the instance exists.
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new ThreadPoolManager(max, min, increment);
                }
                return instance;
            }
        }

        /// <summary>
        /// 加入任务，返回任务id
        /// </summary>
        public int AddTaskItem(WaitCallback callback, object param)
        {
            // The id is only a counter returned to the caller. It is not stored with the queued
            // item.
            int taskId = Interlocked.Increment(ref lastTaskId);
            lock (tasks)
            {
                tasks.Enqueue(new KeyValuePair<WaitCallback, object>(callback, param));
                // Grows only when queued items outnumber idle waiting workers. For example, with 2
                // busy threads (idle 0) and max 5, one queued item starts min(increment, 3)
                // threads.
                if (tasks.Count > idleCount && threadCount < maxThreads)
                {
                    AddThreads(Math.Min(increment, maxThreads - threadCount));
                }
                // Pulse wakes one waiting worker. A pulse with no waiter is lost, which is
                // harmless because workers check Count before waiting.
                Monitor.Pulse(tasks);
            }
            return taskId;
        }

        private void AddThreads(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Thread thread = new Thread(Work);
                thread.IsBackground = true;
                thread.Start();
                threadCount++;
            }
        }

        private void Work()
        {
            while (true)
            {
                KeyValuePair<WaitCallback, object> item;
                lock (tasks)
                {
                    // The loop rechecks after waking because another worker may already have taken
                    // the item. idleCount counts workers parked in Wait.
                    while (tasks.Count == 0)
                    {
                        idleCount++;
                        Monitor.Wait(tasks);
                        idleCount--;
                    }
                    item = tasks.Dequeue();
                }
                // The callback runs outside the lock so other workers can dequeue meanwhile. An
                // exception is only traced, and the worker keeps looping.
                try
                {
                    item.Key(item.Value);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
            }
        }
    }
}
