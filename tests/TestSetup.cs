using Xunit;

// The game keeps its state in singletons (GTXml, NotificationCenter, the scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
