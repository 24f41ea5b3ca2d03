using Xunit;

// LogCapture swaps the process's standard error: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
