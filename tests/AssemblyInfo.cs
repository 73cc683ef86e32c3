using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

// Windows Forms under Mono (libgdiplus, fontconfig) breaks when two threads open windows at
// once, so the test classes run one after another instead of side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.FinalizeAfterEachTest]

namespace Tests
{
    /// <summary>
    /// libgdiplus corrupts its heap when the finalizer thread deletes fonts while another thread
    /// draws text (a crash that ends the run): while a test runs, the finalizer thread is held in
    /// a gate's finalizer; after the test the fonts its windows left are finalized while nothing
    /// draws.
    /// </summary>
    internal class FinalizeAfterEachTestAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        private static readonly ManualResetEvent TestOver = new ManualResetEvent(true);
        private static readonly ManualResetEvent Held = new ManualResetEvent(false);

        public override void Before(MethodInfo methodUnderTest)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            TestOver.Reset();
            Held.Reset();
            // Mono scans stacks conservatively, so a gate may stay reachable: try a few.
            for (int i = 0; i < 10 && !Held.WaitOne(0); i++)
            {
                DropGate();
                GC.Collect();
                Held.WaitOne(100);
            }
        }

        public override void After(MethodInfo methodUnderTest)
        {
            TestOver.Set();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DropGate() => new Gate();

        private class Gate
        {
            ~Gate()
            {
                Held.Set();
                TestOver.WaitOne();
            }
        }
    }
}
