using Xunit;

// The engine stand-in keeps one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
