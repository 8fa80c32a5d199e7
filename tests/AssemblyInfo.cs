// The game keeps its state in statics, PlayerPrefs and the scene, as Unity does: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
