using UnityEngine;

/// <summary>
/// HUD marker shown once the level's treasure has been collected. GameLogic finds it and only
/// switches its game object on and off.
/// </summary>
public class TreasureIcon : MonoBehaviour
{
}
