/*
 * An icon whose use triggers the worker power-up in game logic.
 */
using UnityEngine;

public class WorkerPowerUpIcon : PowerUpIcon
{
  public override void Use()
  {
    m_GameLogic.UseWorkerPowerUp();
  }
}
