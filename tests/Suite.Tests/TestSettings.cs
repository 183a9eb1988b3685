using Xunit;

// The suite's loggers, caches and services are process-wide, as in the programs: test classes
// run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
