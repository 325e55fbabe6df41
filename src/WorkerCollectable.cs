/*
 * Shows a cost label next to a worker collectable, found as a named child of this object's parent,
 * and removes both together in Cleanup.
 */
using UnityEngine;

public class WorkerCollectable : Collectable
{
  public int                    m_CoinCost = 10;

  GameObject                    m_TextGO;

  void Start()
  {
    m_CoinCost = 0;
    
    m_TextGO = ggUtils.GetParent( gameObject ).transform.FindChild( "coin_4_collectable_worker" ).gameObject;

    // hide cost text if no cost, just the star
    if( m_CoinCost == 0 ) {
      Destroy( m_TextGO );
      m_TextGO = null;
    }
    else {
      TextMesh tm = m_TextGO.GetComponentInChildren<TextMesh> ();
      tm.text = m_CoinCost.ToString();
    }
  }

  /// <summary>
  /// The label lives under the parent rather than this object, so it has to be destroyed
  /// separately.
  /// </summary>
  public void Cleanup()
  {
    if( m_TextGO != null ) {
      Destroy( m_TextGO );
    }

    Destroy( gameObject );
  }
}
