/*
 * Upgrade base class that stores the worker team for its subclasses to act on.
 */
using UnityEngine;


public class WorkerUpgrade : Upgrade
{
    protected WorkerTeam m_WorkerTeam;

    public void SetWorkerTeam(WorkerTeam wt)
    {
        m_WorkerTeam = wt;
    }
}
