using System;
using System.Threading;
using Xunit;

namespace Going9.TestSupport
{
    /// <summary>
    /// Runs a test's window work on an STA thread of its own, as a program's UI thread, and fails
    /// the test with whatever that thread threw.
    /// </summary>
    internal static class UiThread
    {
        internal static void Run(Action body)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            Assert.Null(failure);
        }
    }
}
