// The engine stand-in is one static world: tests that run it take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
