using Xunit;

// The kernel moves the process's current folder and Mono's drawing is not safe to use from
// several threads, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
