// Windows Forms under Mono (libgdiplus, fontconfig) breaks when two threads open windows at
// once, so the test classes run one after another instead of side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
