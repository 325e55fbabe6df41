/*
 * Drives one train carriage along track pieces through its PathFollower2 component and carries at
 * most one passenger. Trigger contacts with passengers board them; contacts with station slots
 * unload them and report the collection to the game logic. Boarding and unloading each start two
 * coroutines: one moves the passenger over the duration returned by its state change, the other
 * finishes the state once that time passes. FindPathFollower2Component must run before
 * PrepareMove, CarriageUpdate, SetCanUpdate or SetCurrentSpeed, which all use the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Carriage : MonoBehaviour {
    
    public List<Transform> m_PassengerTransforms;
    
    public float m_CarriageLength = 5;
    protected float m_CurrentSpeed;
    
    protected bool m_FlipOnYAxis = true;
    
    public SphereCollider m_SphereCollider;
    
    protected GameLogic m_GameLogic;
    
    protected float m_StartupLerp;
    
    protected bool m_WinGame;
    protected bool m_Master;
    
    Passenger m_Passenger;
    
    PathFollower2 m_PathFollower2;

    protected Transform pivotTransform;

    bool m_PassengerBeingUnloaded;
    
    TrackPiece m_CurrentTrackPiece;
    
    bool m_FirstCarriage;
    
    bool m_LastCarriage;
    
    public float GetCurrentSpeed()
    {
        return m_CurrentSpeed;
    }
    
    public void SetGameLogic(GameLogic w)
    {
        m_GameLogic = w;
    }
    
    public PathFollower2 PathFollower
    {
        get
        {
            return m_PathFollower2;
        }
    }
    
    public Transform GetPivotTransform()
    {
        return pivotTransform;
    }
    
    protected void InitTransforms(bool initPassenger)
    {
        pivotTransform = gameObject.transform.FindChild("pivot");
    }
    
    public void FindPathFollower2Component()
    {
        m_PathFollower2 = GetComponent<PathFollower2>();
        m_PathFollower2.CarriageOwner = this;
    }
    
    /// <summary>
    /// Refuses a second passenger; the duration returned by the jump state times both the move to
    /// the seat and the switch to sitting.
    /// </summary>
    bool AddPassenger(Passenger p)
    {
        if (m_Passenger != null)
        {
            return false;
        }
        m_Passenger = p;
        float wait = p.SetState(Passenger.State.JumpOnTrain);
        StartCoroutine(TweenTransformCo(p, wait, m_PassengerTransforms[0], false));
        StartCoroutine(EndJumpToTrainCo(p, wait));
        return true;
    }
    
    /// <summary>
    /// Each fixed step sets the passenger to the fraction of elapsed time over wait along the line
    /// to the target's current position, so a moving target is followed. A zero wait skips the loop
    /// and only reparents.
    /// </summary>
    IEnumerator TweenTransformCo(Passenger p, float wait, Transform toTransform, bool parentPassengerToTransform)
    {
        float startTime = Time.time;
        float endTime = startTime + wait;
        float curTime = startTime;
        Vector3 startPos = p.transform.position;
        while (curTime < endTime)
        {
            float K = (curTime - startTime) / wait;

            Vector3 newPos = Vector3.Lerp(startPos, toTransform.position, K);
            p.transform.position = newPos;
            
            yield return new WaitForFixedUpdate();
            curTime = Time.time;
        }
        if (parentPassengerToTransform)
        {
            p.transform.parent = toTransform;
        }
        else
        {
            p.transform.parent = base.transform;
        }
    }
    
    IEnumerator EndJumpToTrainCo(Passenger p, float wait)
    {
        yield return new WaitForSeconds(wait);
        p.SetState(Passenger.State.SittingOnTrain);
        p.transform.localRotation = m_PassengerTransforms[0].localRotation;
        p.transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Returns 0 with no passenger or an unload already under way, so a second slot touched
    /// mid-jump is ignored. The collection is reported at once, before the jump ends.
    /// </summary>
    float UnloadPassengerAtStation(Transform passengerSpotOnStationTransform)
    {
        if (m_Passenger == null)
        {
            return 0;
        }
        
        if (m_PassengerBeingUnloaded)
        {
            return 0;
        }
        
        float wait = m_Passenger.SetState(Passenger.State.JumpFromTrain);
        StartCoroutine(TweenTransformCo(m_Passenger, wait, passengerSpotOnStationTransform, true));
        StartCoroutine(EndJumpFromTrainCo(wait));
        m_PassengerBeingUnloaded = true;
        
        m_GameLogic.CollectPassenger(1, m_Passenger);
        
        return wait;
    }
    
    /// <summary>
    /// Clears the passenger only after the jump, which keeps the unloading flag set until then.
    /// </summary>
    IEnumerator EndJumpFromTrainCo(float wait)
    {
        yield return new WaitForSeconds(wait);
        m_Passenger.SetState(Passenger.State.Dancing);
        m_Passenger = null;
        m_PassengerBeingUnloaded = false;
    }
    
    void Awake()
    {
        InitTransforms(true);
    }
    
    public void SetStartupLerp(float f)
    {
        m_StartupLerp = f;
    }

    /// <summary>
    /// Parents the carriage under the track piece's "pivot" child when there is one, which puts the
    /// TrackPiece one or two levels up.
    /// </summary>
    public void PrepareMove(TrackPiece curPiece)
    {
        m_PathFollower2.InitPath(curPiece.m_PathList, 0);
        
        Transform parent = curPiece.transform.FindChild("pivot");
        
        if (parent == null)
        {
            gameObject.transform.parent = curPiece.transform;
        }
        else
        {
            gameObject.transform.parent = parent.transform;
        }
        
        UpdateCurrentTrackPiece();
    }
    
    /// <summary>
    /// Looks for the TrackPiece two, one, three, then four parents up, in that order; if none is
    /// found, the IsInverted call has no object to use.
    /// </summary>
    void UpdateCurrentTrackPiece()
    {
        m_CurrentTrackPiece = transform.parent.parent.GetComponent<TrackPiece>();
        if (m_CurrentTrackPiece == null)
        {
            m_CurrentTrackPiece = transform.parent.GetComponent<TrackPiece>();
        }
        
        if (m_CurrentTrackPiece == null)
        {
            m_CurrentTrackPiece = transform.parent.parent.parent.GetComponent<TrackPiece>();
        }
        
        if (m_CurrentTrackPiece == null)
        {
            m_CurrentTrackPiece = transform.parent.parent.parent.parent.GetComponent<TrackPiece>();
        }
        
        m_FlipOnYAxis = m_CurrentTrackPiece.IsInverted();
    }
    
    public void CarriageUpdate()
    {
        m_PathFollower2.FixedUpdateFunc();
    }
    
    public void SetCanUpdate(bool b)
    {
        m_PathFollower2.SkipUpdate = !b;
    }
    
    /// <summary>
    /// Keeps the stored speed and the path follower's speed equal.
    /// </summary>
    public void SetCurrentSpeed(float f)
    {
        m_CurrentSpeed = f;
        m_PathFollower2.m_Speed = f;
    }

    /// <summary>
    /// Stops every child animation and particle system, then blocks path-follower updates.
    /// </summary>
    public void Stop()
    {
        
        GetComponentInChildren<Animation>().Stop();
        
        Animation[] animArray = GetComponentsInChildren<Animation>();
        foreach (Animation a in animArray)
        {
            a.Stop();
        }
        
        ParticleSystem[] psArray = GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem ps in psArray)
        {
            ps.Stop();
        }
        SetCanUpdate(false);
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PassengerSlotAtStation")
        {
            float wait = UnloadPassengerAtStation(other.transform);
            // The slot is collected only when an unload actually started.
            if (wait > 0)
            {
                PassengerSlotAtStation passengerSlotAtStation = other.gameObject.GetComponent<PassengerSlotAtStation>();
                if (passengerSlotAtStation != null)
                {
                    passengerSlotAtStation.Collect(wait, m_GameLogic);
                }
            }
        }
        else if (other.tag == "Passenger")
        {
            Passenger p = ggUtils.GetParent(other.gameObject).GetComponentInChildren<Passenger>();
            if (AddPassenger(p))
            {
                // Deactivates the touched passenger object after boarding, so it cannot trigger
                // again.
                ggGameObject.SetActiveRecursivelyOK(other.gameObject, false);
            }
        }
    }
    
    public void SetAsFirstCarriage()
    {
        m_FirstCarriage = true;
    }
    public bool IsFirstCarriage()
    {
        return m_FirstCarriage;
    }
    public void SetAsLastCarriage()
    {
        m_LastCarriage = true;
    }
    public bool IsLastCarriage()
    {
        return m_LastCarriage;
    }
    
    /// <summary>
    /// Multiplies the radius, so calls compound: 1.5 twice turns radius 2 into 4.5.
    /// </summary>
    public void IncrSphereColliderSize(float s)
    {
        m_SphereCollider.radius *= s;
    }
}
