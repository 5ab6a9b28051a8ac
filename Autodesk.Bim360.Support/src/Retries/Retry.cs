using System;
using System.Collections.Generic;
using System.Threading;

namespace Autodesk.Bim360.Support.Retries
{
    /// <summary>
    /// Calls a function again when it throws an exception that a registered handler answers with
    /// <see cref="RetryAction.Retry"/>, waiting between the attempts.
    /// </summary>
    public class Retry
    {
        private readonly List<Tuple<Type, Func<Exception, int, RetryAction>>> handlers = new List<Tuple<Type, Func<Exception, int, RetryAction>>>();

        /// <summary>
        /// Attempts after the first one.
        /// </summary>
        public int Retries { get; set; }

        public TimeSpan InitialDelay { get; set; }

        /// <summary>
        /// Gives the wait before a retry from the initial delay and the number of the failed
        /// attempt (1 for the first); without one every wait is the initial delay.
        /// </summary>
        public Func<TimeSpan, int, TimeSpan> OnCalculateRetryDelay { get; set; }

        /// <summary>
        /// When the retries are used up: true rethrows the last exception, false returns the
        /// default value.
        /// </summary>
        public bool ThrowAfterRetryFailure { get; set; } = true;

        public static TimeSpan LinearDelayCalculationHandler(TimeSpan initialDelay, int attempt)
        {
            return TimeSpan.FromTicks(initialDelay.Ticks * attempt);
        }

        /// <summary>
        /// The handler gets the exception and the number of the failed attempt. Handlers are asked
        /// in the order they were added; an exception that none takes is thrown at once.
        /// </summary>
        public void AddExceptionHandler<E>(Func<E, int, RetryAction> handler) where E : Exception
        {
            handlers.Add(Tuple.Create<Type, Func<Exception, int, RetryAction>>(typeof(E), (ex, attempt) => handler((E)ex, attempt)));
        }

        public T Call<T>(Func<T> function)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return function();
                }
                catch (Exception ex)
                {
                    var handler = handlers.Find(h => h.Item1.IsInstanceOfType(ex));
                    if (handler == null || handler.Item2(ex, attempt) != RetryAction.Retry)
                    {
                        throw;
                    }

                    if (attempt > Retries)
                    {
                        if (ThrowAfterRetryFailure)
                        {
                            throw;
                        }

                        return default(T);
                    }
                }

                Thread.Sleep(OnCalculateRetryDelay != null ? OnCalculateRetryDelay(InitialDelay, attempt) : InitialDelay);
            }
        }
    }
}
