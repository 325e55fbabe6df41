/*
 * Lays out every special passenger from the global settings in a grid. Collected passengers keep
 * their look and dance. Locked ones get m_LockedMaterial and stay idle. Positions and scale are
 * divided by KK, which comes from the screen's aspect ratio. Back, and the Escape key, return to
 * the home screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialPassengersScreen : MonoBehaviour 
{
	public GUIDelegate m_BackButton ;
	public GameLogicGlobalSettings m_GameLogicGlobalSettings ;
	public GameObject m_SpecialPassengerPrefab;
	public Material m_LockedMaterial ;

	public float m_SpawnYPos = 1 ;
	public float m_SpawnWidth = 12.0f ;
	public int m_CountHorizontally = 3 ;
	public float m_Scale = 2.0f ;
	public float m_YOffset = 2.0f ;

	private float KK ;

	// Use this for initialization
	void Start () 
	{
		m_BackButton.m_OnTouchedGUIDelegate = ( idx, go ) => GameApplication.LoadHomeScreen() ;
		// NOTE : assuming width = 1.0 , height = 1.5
		float aspectRatio = (float) Screen.width / Screen.height ;
		float h = 1.5f ;
		// At 1920x1080 the aspect is about 1.778, so KK is about 0.844. Dividing by KK spreads the
		// layout wider on wider screens.
		KK = h / aspectRatio ;

		int maxCan = m_GameLogicGlobalSettings.m_SpecialPassengerDetailsList.Count ;
		for( int i = 0 ; i < maxCan ; i++ )
		{
			// Fills rows left to right. With 3 columns, i=4 gives row 1, column 1 and posWidth
			// 0.5, so Lerp puts it at x=0.
			int posY = i / m_CountHorizontally ;
			int posX = i % m_CountHorizontally ;
			float posWidth = (float)posX / (m_CountHorizontally -1) ;
			SpawnPassenger( Mathf.Lerp( -m_SpawnWidth, m_SpawnWidth, posWidth ), posY, m_GameLogicGlobalSettings.m_SpecialPassengerDetailsList[i], (GameApplication.HasSpecialPassengerBeenCollected(i))) ;
		}
	}


		private void SpawnPassenger( float posX, float posY, GameLogicGlobalSettings.SpecialPassengerDetails SPD, bool hasBeenCollected )
		{
			// A per-passenger prefab override, if set, replaces the shared prefab.
			GameObject go = Object.Instantiate( SPD.m_PassengerPrefabOverride != null ? SPD.m_PassengerPrefabOverride : m_SpecialPassengerPrefab ) as GameObject ;
			go.transform.parent = this.transform ;
			Vector3 v = Vector3.zero ;
			go.transform.localPosition = new Vector3( posX / KK, m_SpawnYPos + (-posY * m_YOffset), v.z ) ;
			go.transform.localScale = new Vector3( m_Scale/KK, m_Scale/KK, m_Scale/KK ) ;
			Passenger P = go.GetComponentInChildren<Passenger>() ;
			TextMesh tm = go.GetComponentInChildren<TextMesh>() ;
			tm.text = SPD.m_Desc ;

			if( SPD.m_MaterialOverride != null )
			{
				ggGameObject.OverrideMaterialIgnoreTextMesh( go, SPD.m_MaterialOverride ) ;
			}
			Passenger.State animStateToPlay = Passenger.State.Dancing ;
			if( hasBeenCollected == false  )
			{
				// Applied after any material override, so locked passengers always show the locked
				// material.
				ggGameObject.OverrideMaterialIgnoreTextMesh( go, m_LockedMaterial ) ;
				animStateToPlay = Passenger.State.Idle ;
			}
			StartCoroutine( InitPassengerCo( P, animStateToPlay ) ) ;
		}
		
		
		private IEnumerator InitPassengerCo( Passenger P, Passenger.State animStateToPlay )
		{
			// Waits until the end of the frame before setting the animation state of the new
			// passenger.
			yield return new WaitForEndOfFrame() ;
			P.SetState( animStateToPlay ) ;
		}


	// Update is called once per frame
	void Update () 
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			m_BackButton.CallDelegate() ;
		}
	}
}
