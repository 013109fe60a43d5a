using Xunit;

// The tests share one database and the process-wide caches of Model and CStaticClass: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
