using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The levels' scene scripting (gg actions, event lists, ggMoveGameObject) on the engine stand-in.
public class ScriptingTests
{
	static void Frames(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f)
			EngineHost.RunFrame(0.02f);
	}

	[Fact]
	public void TriggerEnterFiresItsEventListOnce()
	{
		EngineHost.Reset();
		GameObject target = new GameObject("Bridge");
		target.SetActive(false);
		GameObject events = new GameObject("Events");
		ggEventActivateGameObject activate = events.AddComponent<ggEventActivateGameObject>();
		activate.GameObject = target;
		activate.m_PlayOnce = true;
		ggEventListHolder list = events.AddComponent<ggEventListHolder>();
		list.m_EventList = new List<ggEventBase> { activate };

		GameObject trigger = new GameObject("Trigger");
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<ggActionTriggerEnter>().m_EventListHolder = list;

		GameObject train = new GameObject("Train");
		train.transform.position = new Vector3(-5, 0, 0);
		train.AddComponent<SphereCollider>().radius = 0.5f;
		Rigidbody body = train.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(5, 0, 0);

		Frames(0.5f);
		Assert.False(target.activeSelf);
		Frames(1f);
		Assert.True(target.activeSelf);

		// Played once: leaving, hiding the target and entering again does nothing more.
		target.SetActive(false);
		body.velocity = new Vector3(-5, 0, 0);
		Frames(1.5f);
		body.velocity = new Vector3(5, 0, 0);
		Frames(1.5f);
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void MoveGameObjectReachesItsEndThenFiresItsCompletionList()
	{
		EngineHost.Reset();
		GameObject done = new GameObject("Done");
		done.SetActive(false);
		GameObject events = new GameObject("OnComplete");
		ggEventActivateGameObject activate = events.AddComponent<ggEventActivateGameObject>();
		activate.GameObject = done;
		ggEventListHolder list = events.AddComponent<ggEventListHolder>();
		list.m_EventList = new List<ggEventBase> { activate };

		GameObject mover = new GameObject("Platform");
		mover.transform.position = new Vector3(1, 2, 3);
		ggMoveGameObject move = mover.AddComponent<ggMoveGameObject>();
		move.m_EndOffset = new Vector3(10, 0, 0);
		move.m_Duration = 2f;
		move.m_OnAnimCompleteEventListHolder = list;

		Frames(1f);
		Assert.InRange(mover.transform.position.x, 2f, 10f);
		Assert.False(done.activeSelf);
		Frames(1.5f);
		Assert.True(new Vector3(11, 2, 3) == mover.transform.position);
		Assert.True(done.activeSelf);
	}
}
