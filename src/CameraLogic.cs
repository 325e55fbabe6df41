/*
 * Moves a camera rig from three possible targets: a looping tour of inspector-set points of
 * interest, the train's position, or the end of the built track. FixedUpdate picks the target with
 * GetTargetPosition and eases toward it once the tour stops. UpdateTransform then slides the rig
 * along X and tilts it toward the target. The pivot child sits along a fixed local direction at a
 * distance that tweens and SetSlowDown can change. SetGameLogic must be called before StartCamera,
 * and Awake prepares the point list before any tour starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class CameraLogic : MonoBehaviour {
    
    /// <summary>
    /// One stop of the camera tour, with Save/Restore keeping a snapshot of its two timings so that
    /// touch-driven changes can be undone.
    /// </summary>
    [System.Serializable]
    public class PointOfInterest
    {
        public Transform m_Transform;
        public float m_PauseDuration;
        /// <summary>
        /// Snapshot written by Save and read back by Restore; the copy constructor does not copy
        /// it.
        /// </summary>
        float m_SavedPauseDuration;
        public bool m_Ignore;
        public float m_AnimToNextPOIDuration = 1;
        float m_SavedAnimToNextPOIDuration = 1;
        
        public PointOfInterest(Transform tr)
        {
            m_Transform = tr;
        }
        
        public PointOfInterest(PointOfInterest other)
        {
            m_Transform = other.m_Transform;
            m_PauseDuration = other.m_PauseDuration;
            m_AnimToNextPOIDuration = other.m_AnimToNextPOIDuration;
            m_Ignore = other.m_Ignore;
        }
        
        /// <summary>
        /// Awake calls this after scaling, so Restore returns to the scaled timings.
        /// </summary>
        public void Save()
        {
            m_SavedPauseDuration = m_PauseDuration;
            m_SavedAnimToNextPOIDuration = m_AnimToNextPOIDuration;
        }
        public void Restore()
        {
            m_PauseDuration = m_SavedPauseDuration;
            m_AnimToNextPOIDuration = m_SavedAnimToNextPOIDuration;
        }
    }
    
    public Transform m_PivotTransform;
    public float m_DepthOffset;
    public float m_DepthOffsetWhenGoingDown = -7.5f;
    float m_DepthOffsetToUse;
    public float m_HorizontalRange = 20;
    public float m_MoveAttenuation = .5f;
    public float m_SlowDownPctMinDist = .9f;
    public float m_PointOfInterestAnimationSpeedupFactor = 1;
    public float m_DistMultiplierWhilePanning = 1.1f;
    public bool m_StopAutoPanningOnTouch = true;
    public bool m_LoopAnimation = true;
    public List<PointOfInterest> m_PointOfInterestList;
    public EaseType m_PointOfInterestAnimEaseType = EaseType.EaseInOutQuad;
    public bool m_InvertAnimation;
    public EaseType m_AppropriateAnimEaseType;
    public bool m_AllowUpdate = true;
    public float m_StartGameplayThreshold = 30;
    public bool m_SkipPointOfInterestAnim;
    int appropriateIndex = 0;
    public float m_AppropriateXGap = 2.5f;
    public Vector3 m_AnimatedTargetPosition;
    
    Vector3 m_PivotTransformLocalDir;
    float m_PivotTransformLocalMaxDist;
    public float m_PleaseIgnorePublicForTweenPivotTransformLocalCurrentDist;
    
    bool m_AnimatingTargetPosition;
    
    bool m_PositionReady;
    
    Vector3 m_PreviousP;
    
    public Transform m_ShowStartLineLeft;

    Tweener m_CurrentTweener;
    
    bool m_HaveJustStoppedAutoPanning;
    
    GameLogic m_GameLogic;
    
    bool m_TrackTrain;
    
    bool m_GoingDown;

    void Awake()
    {
        // Starts the smoothed depth offset at the normal value so UpdateTransform's 1% easing
        // begins from there.
        m_DepthOffsetToUse = m_DepthOffset;
        
        bool critical = false;
        // Divides each point's timings by the speed-up factor; a factor of 2 turns a 3 s pause
        // into 1.5 s. Any point without a transform stops the loop, and the whole list is then
        // cleared, so no tour runs.
        foreach(PointOfInterest POI in m_PointOfInterestList)
        {
            if (POI.m_Transform == null)
            {
                Debug.LogWarning("CameraLogic point of interest with a NULL transform ! will skip the PointOfInterestAnim !!");
                critical = true;
                break;
            }
            POI.m_PauseDuration /= m_PointOfInterestAnimationSpeedupFactor;
            POI.m_AnimToNextPOIDuration /= m_PointOfInterestAnimationSpeedupFactor;
            // A zero travel time is replaced with 1 s.
            if (POI.m_AnimToNextPOIDuration == 0)
            {
                Debug.LogWarning(string.Concat("Broken POI animation on ", POI.m_Transform, " (m_AnimToNextPOIDuration == 0), overriden with 1"));
                POI.m_AnimToNextPOIDuration = 1;
            }
            POI.Save();
        }
        
        if (critical)
        {
            m_PointOfInterestList.Clear();
        }
    }
    
    void Start ()
    {
        HOTween.Init(true, true, true);
        
        // Splits the pivot's starting local offset into a unit direction and a length; FixedUpdate
        // rebuilds the offset from the direction and the tweened distance each step.
        m_PivotTransformLocalDir = m_PivotTransform.localPosition;
        m_PivotTransformLocalMaxDist = m_PivotTransformLocalDir.magnitude;
        m_PivotTransformLocalDir.Normalize();
        m_PleaseIgnorePublicForTweenPivotTransformLocalCurrentDist = m_PivotTransformLocalMaxDist;
    }
    
    public void StartCamera()
    {
        // Restores every point's timings and asks the game logic whether a tutorial is shown; with
        // a tutorial, no touch handler is added, so touching cannot cut the tour short.
        bool hasTutorial = ShowStartOfGameUI();
        
        if (!m_SkipPointOfInterestAnim)
        {
            if (m_PointOfInterestList.Count > 0)
            {
                if (!hasTutorial)
                {
                    ggTouchManager.AddProcessTouchDelegate(this.ProcessTouch);
                }
                if (m_InvertAnimation)
                {
                    InvertPointOfInterestAnim();
                }
                PreparePointOfInterestAnim(true);
            }
        }
    }
    
    /// <summary>
    /// Only the first call pushes the pivot out by the panning multiplier (1.1 times by default);
    /// looping calls leave the distance alone.
    /// </summary>
    void PreparePointOfInterestAnim(bool firstCall)
    {
        if (firstCall)
        {
            m_PleaseIgnorePublicForTweenPivotTransformLocalCurrentDist *= m_DistMultiplierWhilePanning;
        }
        StartCoroutine(this.PreparePointOfInterestAnimCo(firstCall));
    }
    
    /// <summary>
    /// StopAllCoroutines ends the looping tour coroutine, and killing the current tweener freezes
    /// m_AnimatedTargetPosition where it is.
    /// </summary>
    void StopPointOfInterestAnim(bool tweenPivot)
    {
        if (!m_AnimatingTargetPosition)
        {
            return;
        }
        
        StopAllCoroutines();
        m_AnimatingTargetPosition = false;
        
        HOTween.Kill(m_CurrentTweener);
        if (tweenPivot)
        {
            TweenPivotTransformLocalCurrentDist();        
        }
    }
    
    /// <summary>
    /// HOTween finds the field by its name string, so renaming the field breaks this tween
    /// silently. The tween eases the distance back to its starting length over 2.5 s.
    /// </summary>
    void TweenPivotTransformLocalCurrentDist()
    {
        TweenParms parm = new TweenParms()
            .Prop("m_PleaseIgnorePublicForTweenPivotTransformLocalCurrentDist", m_PivotTransformLocalMaxDist)
            .Ease(EaseType.EaseInOutQuad);
        HOTween.To(this, 2.5f, parm);
    }
    
    /// <summary>
    /// Reacts only to the first finger's first touch and unregisters itself, so it fires once. It
    /// either stops the tour and eases the pivot back, or speeds the rest of the tour up: pauses
    /// become 0 and travel times are quartered.
    /// </summary>
    void ProcessTouch(int id, TouchPhase phase)
    {
        if (id == 0 && phase == TouchPhase.Began)
        {
            ggTouchManager.RemoveProcessTouchDelegate(this.ProcessTouch);
            if (m_StopAutoPanningOnTouch)
            {
                StopPointOfInterestAnim(false);
                m_HaveJustStoppedAutoPanning = true;
                TweenPivotTransformLocalCurrentDist();
            }
            else
            {
                foreach(PointOfInterest POI in m_PointOfInterestList)
                {
                    POI.m_PauseDuration = 0;
                    POI.m_AnimToNextPOIDuration *= .25f;
                }
            }
        }
    }
    
    /// <summary>
    /// Counts every entry it passes, including the one it returns, so i ends one past that point's
    /// index. For [A ignored, B, C], i becomes 2, B is returned, and the tour loop starts at C.
    /// </summary>
    PointOfInterest GetFirstValidPointOfInterest(ref int i)
    {
        foreach(PointOfInterest POI in m_PointOfInterestList)
        {
            i++;
            if (POI.m_Transform != null && !POI.m_Ignore)
            {
                return POI;
            }
        }
        return null;
    }
    
    void InvertPointOfInterestAnim()
    {
        m_PointOfInterestList.Reverse();
    }
    
    /// <summary>
    /// Tweens to each later valid point, using the previous point's travel time, then waits for
    /// that travel time plus the new point's pause. It ends with a tween back to the first point.
    /// Looping calls wait out the first point's pause first, while the first call snaps there.
    /// </summary>
    IEnumerator PreparePointOfInterestAnimCo(bool firstCall)
    {
        m_AnimatingTargetPosition = true;
     
        int i = 0;
        PointOfInterest firstPOI = GetFirstValidPointOfInterest(ref i);

        if (firstPOI != null)
        {
            if (firstCall)
            {
                m_AnimatedTargetPosition = firstPOI.m_Transform.position;
            }
            else
            {
                yield return new WaitForSeconds(firstPOI.m_PauseDuration);
            }
 
            float lastAnimToNextPOIDuration = firstPOI.m_AnimToNextPOIDuration;
            
            for (; i < m_PointOfInterestList.Count; i++)
            {
                PointOfInterest POI = m_PointOfInterestList[i];
                if (POI.m_Transform == null || POI.m_Ignore)
                    continue;
                 
                TweenParms parm = new TweenParms()
                    .Prop("m_AnimatedTargetPosition", POI.m_Transform.position)
                    .Ease(m_PointOfInterestAnimEaseType);
                m_CurrentTweener = HOTween.To(this, lastAnimToNextPOIDuration, parm);
                yield return new WaitForSeconds(lastAnimToNextPOIDuration + POI.m_PauseDuration);
                
                lastAnimToNextPOIDuration = POI.m_AnimToNextPOIDuration;
            }
            
            // back to first point of interest
            Vector3 tgtPos = firstPOI.m_Transform.position;
            TweenParms tpb = new TweenParms()
                .Prop("m_AnimatedTargetPosition", tgtPos)
                .Ease(m_PointOfInterestAnimEaseType);
            m_CurrentTweener = HOTween.To(this, lastAnimToNextPOIDuration, tpb);
            yield return new WaitForSeconds(lastAnimToNextPOIDuration);
        }
        else
        {
            m_AnimatingTargetPosition = false;
        }
        // Restarts the tour only while it is still marked as animating; if no valid point exists,
        // the flag is false and the tour ends.
        if (m_AnimatingTargetPosition)
        {
            if (m_LoopAnimation)
            {
                PreparePointOfInterestAnim(false);
            }
        }
    }
    
    bool ShowStartOfGameUI()
    {
        foreach(PointOfInterest POI in m_PointOfInterestList)
        {
            POI.Restore();
        }
        return m_GameLogic.ShowTutorialOrStartOfGameUI();
    }
    
    public bool HaveJustStoppedAutoPanning()
    {
        return m_HaveJustStoppedAutoPanning;
    }
    public void StopAutoPanning()
    {
        StopPointOfInterestAnim(true);
        m_HaveJustStoppedAutoPanning = true;
    }
    
    public void SetGameLogic(GameLogic gl, bool a_DebugSkipCameraPanning)
    {
        m_SkipPointOfInterestAnim = a_DebugSkipCameraPanning;
        m_GameLogic = gl;
    }
    
    /// <summary>
    /// Uses the end of the track built so far when the game logic reports it valid, otherwise the
    /// track's own end.
    /// </summary>
    Vector3 GetEndOfTrackPosition()
    {
        return m_GameLogic.IsEndOfCurrentlyBuiltTrackPositionValid() ? m_GameLogic.GetEndOfCurrentlyBuiltTrackPosition() : m_GameLogic.GetEndOfTrackPosition();
    }
    
    Vector3 GetTargetPosition()
    {
        if (m_AnimatingTargetPosition)
        {
            // During the tour, the rig closes a Time.deltaTime fraction of the gap each step,
            // about 2% at 0.02 s, so it trails the tweened point.
            return Vector3.Lerp(m_PreviousP, m_AnimatedTargetPosition, Time.deltaTime);
        }
        else if (m_TrackTrain)
        {
            return m_GameLogic.GetTrainPosition();
        }
        else
        {
            return GetEndOfTrackPosition();
        }
    }
    
    void FixedUpdate ()
    {
        if (!m_AllowUpdate)
        {
            return;
        }

        Vector3 p = GetTargetPosition();
        // Outside the tour, the rig moves m_MoveAttenuation × deltaTime of the gap each step, 0.5
        // × 0.02 = 1% by default. The very first step snaps, because m_PositionReady is still
        // false.
        if (!m_AnimatingTargetPosition && m_PositionReady)
        {
            float movement = m_MoveAttenuation * Time.deltaTime;
            Vector3 targetPosition = Vector3.Lerp(m_PreviousP, p, movement);
            float m_Dist = Vector3.Distance(m_PreviousP, p);
            // The just-stopped flag clears once the target is within the gameplay threshold, 30
            // units by default.
            if (m_Dist < m_StartGameplayThreshold)
            {
                m_HaveJustStoppedAutoPanning = false;
            }

            p = targetPosition;
        }
        m_PreviousP = p;
        m_PositionReady = true;
        
        UpdateTransform(p);
        
        Vector3 cameraPosition = m_PivotTransformLocalDir * m_PleaseIgnorePublicForTweenPivotTransformLocalCurrentDist;
        m_PivotTransform.localPosition = cameraPosition;
    }
    
    /// <summary>
    /// The rig follows X, clamped to ±m_HorizontalRange, and tilts toward the target's YZ
    /// direction. For p = (5, 0, 10), X is 5, cos = 0/10, so the angle is 90° plus the depth
    /// offset, about the right axis because z ≥ 0. A negative z negates the offset and uses the
    /// left axis.
    /// </summary>
    void UpdateTransform(Vector3 p)
    {
        float clampedX = Mathf.Clamp(p.x, -m_HorizontalRange, m_HorizontalRange);
        transform.position = new Vector3(clampedX, 0, 0);
        p.x = 0;
        
        float length = p.magnitude;
        // A target on the X axis has no YZ direction, so the previous rotation is kept.
        if (length == 0)
        {
            return;
        }

        float cosOfAngle = p.y / length;
        float acos = Mathf.Acos(cosOfAngle);
         
        float _depthOffset = m_GoingDown ? m_DepthOffsetWhenGoingDown : m_DepthOffset;
        m_DepthOffsetToUse = Mathf.Lerp(m_DepthOffsetToUse, _depthOffset, .01f);
        
        float angle = acos * Mathf.Rad2Deg;
        angle += p.z < 0.0f ? -m_DepthOffsetToUse : m_DepthOffsetToUse;
        
        Quaternion q = Quaternion.AngleAxis(angle, p.z < 0.0f ? Vector3.left : Vector3.right);
        ggTransform.SetRotation(transform, q);
    }
    
    public void StopUpdate()
    {
        m_AllowUpdate = false;
    }
    
    public void SetSlowDown(float f)
    {
        // The pivot distance runs from full length at f = 0 down to m_SlowDownPctMinDist of it at
        // f = 1. f is squared, so with the 0.9 default, f = 0.5 gives 0.975 of full length.
        m_PleaseIgnorePublicForTweenPivotTransformLocalCurrentDist = Mathf.Lerp(m_PivotTransformLocalMaxDist, m_PivotTransformLocalMaxDist * m_SlowDownPctMinDist, f * f);
    }
    
    public void TrackTrain()
    {
        m_TrackTrain = true;
    }
    
    public GameObject InstantiatePrefab(GameObject a_PrefabToInstantiate, Vector3 pos, Quaternion rot)
    {
        GameObject go = (GameObject) Instantiate(a_PrefabToInstantiate);
        go.transform.parent = m_PivotTransform;
        go.transform.localPosition = pos;
        go.transform.localRotation = rot;
        return go;
    }

    /// <summary>
    /// Each call sends the next letter to the next slot under the start line: slot 0 at x = 0, slot
    /// 1 at 2.5, slot 2 at 5 with the default gap. It returns the 1 s tween time.
    /// </summary>
    public float Appropriate(Transform letterTransform)
    {
        float animTime = 1;
        
        letterTransform.parent = m_ShowStartLineLeft;
        letterTransform.localRotation = Quaternion.identity;
        
        HOTween.To(letterTransform, animTime,
            new TweenParms()
                .Prop("localPosition", new Vector3(appropriateIndex * m_AppropriateXGap, 0, 0))
                .Ease(m_AppropriateAnimEaseType)
            );
        
        appropriateIndex ++;
        
        return animTime;
    }
    
    /// <summary>
    /// Mirrors the interior points onto the end, turning [A,B,C,D] into [A,B,C,D,C,B], so the tour
    /// returns along the same path. The appended entries are the same objects, so timing changes
    /// apply to both visits.
    /// </summary>
    public void ClosePOI()
    {
        if (m_PointOfInterestList == null)
        {
            return;
        }
        
        if (m_PointOfInterestList.Count < 3)
        {
            return;
        }
        
        int c = m_PointOfInterestList.Count;
        for (int i=c-2; i>0; i--)
        {
            m_PointOfInterestList.Add(m_PointOfInterestList[i]);
        }
    }
    
    public void IsGoingDown(bool goingDown)
    {
        if (goingDown == m_GoingDown)
        {
            return;
        }
        
        m_GoingDown = goingDown;
    }
}
