/*
 * Optionally clears the saved username on Awake. When destroyed, it loads the home screen unless
 * that is turned off.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour 
{
	public bool m_ResetUser ;
	public bool m_LoadHomeScreenOnDestroy = true ;

	void Awake()
	{
		if( m_ResetUser ) 
			PlayerPrefs.DeleteKey( ggPlayerPrefs.USERNAME ) ;
	}

	void Start () 
	{
	}

	void OnDestroy()
	{
		if( m_LoadHomeScreenOnDestroy )
			GameApplication.LoadHomeScreen() ;
	}
}
