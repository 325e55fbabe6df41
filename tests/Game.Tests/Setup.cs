using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the test classes share: the play host on a fresh engine, and the way past a level's first pages.
public abstract class PlayTests
{
	// A fresh engine on the scene, with the given progress set first through the game's own setters.
	protected static PlayHost Begin(string scene, System.Action progress = null)
	{
		EngineHost.Reset();
		PlayHost host = new PlayHost();
		if (progress != null)
			progress();
		host.Start(scene);
		return host;
	}

	// Through the level's tutorial and the suggestion screen's pages, to the chooser.
	protected static void ToChooser(PlayHost host)
	{
		host.Tap("TutoOK");
		host.Tap("SuggestionTutorialPage1");
		host.Tap("SuggestionTutorialPage2");
		host.Wait(0.6f);
	}
}
