// Windows Forms under Mono drives one X display from one thread: test classes that show forms must not run
// at the same time, so the test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
