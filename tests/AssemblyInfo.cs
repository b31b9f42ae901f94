using Xunit;

// The game keeps static state (GameState, DBManager's path, the engine's settings): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
