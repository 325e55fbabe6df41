using System.Collections.Generic;
using UnityEngine;

// The special passengers screen: every special passenger of the game, dancing once collected, greyed out and idle if not.
public static partial class Scenes
{
	public const string SpecialPassengers = "SpecialPassengers";

	static void BuildSpecialPassengers()
	{
		MainCamera(new Vector3(0, 0, -10), Quaternion.identity);
		AudioManager();
		SpecialPassengersScreen screen = Make("SpecialPassengersScreen").AddComponent<SpecialPassengersScreen>();
		screen.m_BackButton = Touchable("Back", 0.08f, 0.92f);
		screen.m_GameLogicGlobalSettings = Prefab<GameLogicGlobalSettings>("PassengerSettings");
		// Index i is the one a level saves when it collects that passenger; the levels pick theirs from the same order.
		screen.m_GameLogicGlobalSettings.m_SpecialPassengerDetailsList = new List<GameLogicGlobalSettings.SpecialPassengerDetails>
		{
			new GameLogicGlobalSettings.SpecialPassengerDetails { m_Desc = "The mayor", m_MaterialOverride = Mat("mayor") },
			new GameLogicGlobalSettings.SpecialPassengerDetails { m_Desc = "The baker", m_MaterialOverride = Mat("baker") },
			new GameLogicGlobalSettings.SpecialPassengerDetails { m_Desc = "The painter", m_MaterialOverride = Mat("painter") },
		};
		screen.m_LockedMaterial = Mat("locked");

		GameObject passenger = Prefab("SpecialPassenger");
		Label3D("desc", "", passenger.transform);
		Passenger p = Make("passenger_body", passenger.transform).AddComponent<Passenger>();
		p.m_WalkingTransformCycle = new List<TerrainPiece>();
		p.m_AnimationBatchPerStateList = new List<Passenger.AnimationBatchPerState>
		{
			new Passenger.AnimationBatchPerState { m_State = Passenger.State.Idle, m_AnimClipList = new List<AnimationClip> { new AnimationClip { name = "idle", length = 2 } } },
			new Passenger.AnimationBatchPerState { m_State = Passenger.State.Dancing, m_AnimClipList = new List<AnimationClip> { new AnimationClip { name = "dance", length = 2 } } },
		};
		GameObject mesh = Shape("passenger_mesh", p.transform);
		// The placeholder art says in words how the passenger looks: dancing or standing, greyed out when locked.
		PassengerLook look = Label3D("look", "", p.transform).AddComponent<PassengerLook>();
		look.m_Anim = mesh.AddComponent<Animation>();
		look.m_Body = mesh.GetComponent<Renderer>();
		look.m_Locked = screen.m_LockedMaterial;
		screen.m_SpecialPassengerPrefab = passenger;

		GUIText title = Text("Title", "", 0.5f, 0.95f);
		LocalizedGuiText loc = title.gameObject.AddComponent<LocalizedGuiText>();
		loc.m_LocString = Loc(title.gameObject, "Special passengers", "Passagers spéciaux");
		loc.m_TextToInitialize = title;
	}

	class PassengerLook : MonoBehaviour
	{
		public Animation m_Anim;
		public Renderer m_Body;
		public Material m_Locked;

		void LateUpdate()
		{
			bool dancing = m_Anim.clip != null && m_Anim.clip.name == "dance";
			GetComponent<TextMesh>().text = (dancing ? "dancing" : "standing") + (m_Body.sharedMaterial == m_Locked ? ", locked" : "");
		}
	}
}
