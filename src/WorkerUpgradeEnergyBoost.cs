using UnityEngine;


/// <summary>
/// Boosts the speed and build force of the worker team while this upgrade exists
/// </summary>
public class WorkerUpgradeEnergyBoost : WorkerUpgrade
{
    public float               m_Multiplier      = 2.0f;

    void Start()
    {
        // Only the crew present now is boosted; workers added later keep their base speed and
        // force.
        m_WorkerTeam.BoostWorkerCrew(m_Multiplier);
    }
    void OnDestroy()
    {
        // Dividing out the same multiplier restores the values, provided the crew hasn't changed
        // meanwhile.
        m_WorkerTeam.BoostWorkerCrew(1.0f/m_Multiplier);
    }
}
