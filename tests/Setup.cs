using Xunit;

// The engine is one shared world: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
