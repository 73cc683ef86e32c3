using System;
using System.Reflection;

// Windows Forms under Mono (libgdiplus, fontconfig) breaks when two threads open windows at
// once, so the test classes run one after another instead of side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.FinalizeAfterEachTest]

namespace Tests
{
    /// <summary>
    /// libgdiplus corrupts its heap when the finalizer thread deletes fonts while another thread
    /// draws text (a crash that ends the run): after each test the fonts its closed windows left
    /// are finalized while nothing draws.
    /// </summary>
    internal class FinalizeAfterEachTestAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
