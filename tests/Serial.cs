using Xunit;

// The parts keep shared statics (BasicDB, TBContext, the global user and settings): run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
