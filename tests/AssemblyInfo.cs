using Xunit;

// The app's singletons (the view model, the device) are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
