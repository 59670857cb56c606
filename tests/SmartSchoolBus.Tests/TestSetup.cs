using Xunit;

// The phones the tests start share Forms' and the device's process-wide state one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
