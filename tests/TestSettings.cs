// The readers keep item maps and scan state in static fields shared by every instance, so the
// test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
