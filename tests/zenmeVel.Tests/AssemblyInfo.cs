using Xunit;

// The programs' windows, the registry and the application data folder are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
