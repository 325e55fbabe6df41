/*
 * Handles picking up the secret-level item. It checks that GameLogic has a tunnel and a secret
 * level name, and logs an error and stops if either is missing.
 */
using UnityEngine;

public class SecretLevelFinderCollectable : Collectable 
{
	public SecretLevelFinderCollectable()
	{
	}

	// ---------------------------------------------------------
	public void Collect( GameLogic gl )
	{
		if( gl.m_HasTunnelToSecretLevel == false )
		{
			Debug.LogError( "GameLogic.HasTunnelToSecretLevel should be true !" ) ;
			return ;
		}

		if( gl.m_SecretLevelName == string.Empty )
		{
			Debug.LogError( "GameLogic.SecretLevelName should not be empty !" ) ;
			return ;
		}

		Debug.Log( "yeah collect, found secret level " + gl.m_SecretLevelName ) ;

		// Removes the item's parent object, then shows the end-of-game secret-level screen and
		// pauses the train.
		Object.Destroy( ggUtils.GetParent(gameObject) ) ;
		gl.ShowEndOfGameFoundSecretLevelUI( gl.m_SecretLevelName ) ;
		gl.PauseTrain( true ) ;
	}
}
