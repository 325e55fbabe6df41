/*
 * Moves and optionally rotates its GameObject from the pose it has when play starts toward a
 * target, either another Transform or an offset, over a duration and along one of the easing
 * curves picked by index from two static delegate tables. Start or InitPlay capture the start pose
 * and call Init, which works out the end pose. Each Update then advances the elapsed time by the
 * frame time times a signed direction, and UpdateTransform turns the elapsed fraction into a pose.
 * That fraction is also rounded to a frame number from 0 to 100, which drives loop handling,
 * completion and keyframe events, and is passed on to child movers. The FNC_ methods change state
 * and direction between frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("CyleTor/Move GameObject")]
public class ggMoveGameObject : MonoBehaviour 
{
    /// <summary>
    /// Target whose world position is the end position and whose local rotation is the end
    /// rotation; when null, the end pose comes from the offsets below.
    /// </summary>
    public Transform m_EndTransform;

    /// <summary>
    /// End position relative to the start; a zero component leaves that axis free, so it keeps
    /// whatever value the transform has each frame.
    /// </summary>
    public Vector3 m_EndOffset;
    /// <summary>
    /// When false, the offset is read in the object's local axes and turned to world space by
    /// direction only, ignoring position and scale.
    /// </summary>
    public bool m_EndOffsetAlreadyInWorldSpace;

    public Vector3 m_EndRotationOffset;

    /// <summary>
    /// Seconds of a full pass; Start multiplies it by m_DurationMultiplier once, and the full
    /// InitPlay overwrites it with its argument unmultiplied.
    /// </summary>
    public float m_Duration = 5.0f;

    public enum eInterpolationType
    {
        Linear,
        Hermite,
        Sinerp,
        Coserp,
        Spring,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutExpo,
        EaseInCirc,
        EaseOutCirc,
        EaseInOutCirc,
        EaseInBounce,
        EaseOutBounce,
        EaseInOutBounce,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack
    };

    public float m_DurationMultiplier = 1.0f;

    public enum eLoopMode
    {
        None,
        Loop,
        PingPong,
        Repeat,
    }
    /// <summary>
    /// What Update does on reaching frame 0 or 100: None completes, Loop resets time to zero,
    /// PingPong reverses, Repeat restarts from the current pose.
    /// </summary>
    public eLoopMode m_LoopMode = eLoopMode.None;

    /// <summary>
    /// The start pose is world position but local rotation, captured in Start and in the full
    /// InitPlay; FNC_Stop restores it.
    /// </summary>
    Vector3 m_AnimStartPosition;
    Vector3 m_AnimEndPosition;
    Quaternion m_AnimStartRotation;
    Quaternion m_AnimEndRotation;

    public bool m_Animate = true;
    bool m_Translate = true;
    /// <summary>
    /// Signed multiplier on Time.deltaTime: 1 while playing, negative while rewinding, 0 when
    /// paused, stopped or with nothing to move.
    /// </summary>
    float m_AnimDirection;

    float m_CurrentAnimTime = 0.0f;

    /// <summary>
    /// Frame number, 0 to 100, seen on the previous Update; it starts at 0, so a first frame at 0
    /// does not count as reaching an end.
    /// </summary>
    int m_PreviousKeyFrame;
    /// <summary>
    /// Frame at which play or rewind was last resumed; keyframe events are skipped on the step
    /// leaving it.
    /// </summary>
    int m_KeyFrameToIgnore;

    public bool m_StopOnDestroy = false;
    public bool m_Rotate = false;

    /// <summary>
    /// Per-axis flags set only for offset targets; an axis whose offset component is exactly zero
    /// is copied from the live transform rather than interpolated.
    /// </summary>
    bool m_OverrideX = true;
    bool m_OverrideY = true;
    bool m_OverrideZ = true;

    public enum eState
    {
        InPlay,
        InRewind,
        Paused,
        Stopped,
        Complete,
    }
    /// <summary>
    /// Current phase; UpdateTransform reads InRewind to pick the rewind curves, and keyframe events
    /// filter on InPlay or InRewind.
    /// </summary>
    eState m_State;

    /// <summary>
    /// Other movers driven by this one's fraction each Update, optionally inverted.
    /// </summary>
    public List<MoveGameObjectChild> m_ChildListToMove = null;
    public ggEventListHolder m_OnAnimCompleteEventListHolder = null;
    public List<AnimTimeStepBasedEvent> m_AnimTimeStepBasedEventList = null;

    delegate Vector3 GetCurrentAnimPositionDelegate(Vector3 a,Vector3 s,float k) ;
    delegate float GetCurrentAnimPositionDelegatef( float K);

    /// <summary>
    /// Curves for play: the Vector3 one for position, the float one for the rotation fraction;
    /// SetInterpolationType fills both from the tables by enum index.
    /// </summary>
    GetCurrentAnimPositionDelegate m_GetCurrentAnimPositionDelegate;
    GetCurrentAnimPositionDelegatef m_GetCurrentAnimPositionDelegatef;

	//warning this list needs to remain in the same order a teh eInterpolationType enum above
	static GetCurrentAnimPositionDelegate[] dlgArray = new GetCurrentAnimPositionDelegate[]
	{ 
		GetCurrentAnimPosition_Linear,
		GetCurrentAnimPosition_Hermite,
		GetCurrentAnimPosition_Sinerp,
		GetCurrentAnimPosition_Coserp,
		GetCurrentAnimPosition_Spring,
		GetCurrentAnimPosition_EaseInQuad,
		GetCurrentAnimPosition_EaseOutQuad,
		GetCurrentAnimPosition_EaseInOutQuad,
		GetCurrentAnimPosition_EaseInCubic,
		GetCurrentAnimPosition_EaseOutCubic,
		GetCurrentAnimPosition_EaseInOutCubic,
		GetCurrentAnimPosition_EaseInSine,
		GetCurrentAnimPosition_EaseOutSine,
		GetCurrentAnimPosition_EaseInOutSine,
		GetCurrentAnimPosition_EaseInExpo,
		GetCurrentAnimPosition_EaseOutExpo,
		GetCurrentAnimPosition_EaseInOutExpo,
		GetCurrentAnimPosition_EaseInCirc,
		GetCurrentAnimPosition_EaseOutCirc,
		GetCurrentAnimPosition_EaseInOutCirc,
		GetCurrentAnimPosition_EaseInBounce,
		GetCurrentAnimPosition_EaseOutBounce,
		GetCurrentAnimPosition_EaseInOutBounce,
		GetCurrentAnimPosition_EaseInBack,
		GetCurrentAnimPosition_EaseOutBack,
		GetCurrentAnimPosition_EaseInOutBack			
	};
	
   /// <summary>
   /// Float curves over 0 to 1, in the same order as the enum and the table above, used only for
   /// rotation.
   /// </summary>
   static GetCurrentAnimPositionDelegatef[] dlgArrayf = new GetCurrentAnimPositionDelegatef[]
	{ 
		GetCurrentAnimPosition_Linearf,
		GetCurrentAnimPosition_Hermitef,
		GetCurrentAnimPosition_Sinerpf,
		GetCurrentAnimPosition_Coserpf,
		GetCurrentAnimPosition_Springf,
		GetCurrentAnimPosition_EaseInQuadf,
		GetCurrentAnimPosition_EaseOutQuadf,
		GetCurrentAnimPosition_EaseInOutQuadf,
		GetCurrentAnimPosition_EaseInCubicf,
		GetCurrentAnimPosition_EaseOutCubicf,
		GetCurrentAnimPosition_EaseInOutCubicf,
		GetCurrentAnimPosition_EaseInSinef,
		GetCurrentAnimPosition_EaseOutSinef,
		GetCurrentAnimPosition_EaseInOutSinef,
		GetCurrentAnimPosition_EaseInExpof,
		GetCurrentAnimPosition_EaseOutExpof,
		GetCurrentAnimPosition_EaseInOutExpof,
		GetCurrentAnimPosition_EaseInCircf,
		GetCurrentAnimPosition_EaseOutCircf,
		GetCurrentAnimPosition_EaseInOutCircf,
		GetCurrentAnimPosition_EaseInBouncef,
		GetCurrentAnimPosition_EaseOutBouncef,
		GetCurrentAnimPosition_EaseInOutBouncef,
		GetCurrentAnimPosition_EaseInBackf,
		GetCurrentAnimPosition_EaseOutBackf,
		GetCurrentAnimPosition_EaseInOutBackf			
	};

	
	
    public Transform EndTransform
    {
        get { return m_EndTransform; }
        set { m_EndTransform = value;}
    }

    public Vector3 EndOffset
    {
        get { return m_EndOffset;}
        set { m_EndOffset = value;}
    }

    public Vector3 EndRotationOffset
    {
        get { return m_EndRotationOffset;}
        set { m_EndRotationOffset = value;}
    }

    public float Duration
    {
        get { return m_Duration;}
        set { m_Duration = value;}
    }


    public float MultipliedDuration
    {
        get { return m_Duration * m_DurationMultiplier;}
    }

    

    public bool Animate
    {
        get { return m_Animate; }
        set { m_Animate = value; }
    }

    public bool StopOnDestroy
    {
        get { return m_StopOnDestroy; }
        set { m_StopOnDestroy = value; }
    }

    public bool Rotate
    {
        get { return m_Rotate; }
        set { m_Rotate = value; }
    }

    /// <summary>
    /// Elapsed time that Start begins from; Start copies it before capturing the pose, so a nonzero
    /// value makes the first frame jump partway along.
    /// </summary>
    public float m_StartAnimTime;
    public float CurrentAnimTime
    {
        get { return m_CurrentAnimTime; }

    }

    public eState State
    {
        get { return m_State; }
    }

    public eInterpolationType m_InterpolationType;
    public eInterpolationType InterpolationType
    {
        get { return m_InterpolationType; }
        set { m_InterpolationType = value; }
    }

    /// <summary>
    /// Curves used instead of the play curves while the state is InRewind, set by
    /// SetRewindInterpolationType.
    /// </summary>
    GetCurrentAnimPositionDelegate m_GetCurrentRewindAnimPositionDelegate;
    GetCurrentAnimPositionDelegatef m_GetCurrentRewindAnimPositionDelegatef;

    public eInterpolationType m_RewindInterpolationType;
    public eInterpolationType RewindInterpolationType
    {
        get { return m_RewindInterpolationType; }
        set { m_RewindInterpolationType=value; }
    }
    private bool m_IgnoreChildList= false;
    public bool IgnoreChildList
    {
        get { return m_IgnoreChildList; }
        set { m_IgnoreChildList = value; }
    }

    /// <summary>
    /// Order matters: the start pose must be captured before Init derives targets from it, and the
    /// curve delegates must be set before the first Update calls UpdateTransform.
    /// </summary>
    public void Start()
    {
        // Folds the multiplier into the duration, e.g. 5 seconds with multiplier 2 gives 10.
        m_Duration *= m_DurationMultiplier;
        m_CurrentAnimTime = m_StartAnimTime;
        
        m_AnimStartPosition = gameObject.transform.position;
        m_AnimStartRotation = gameObject.transform.localRotation;

        if (m_Animate == true)
        {
            m_AnimDirection = 1.0f;
        }
        Init();

        m_State=m_Animate==true?eState.InPlay:eState.Stopped;

        SetInterpolationType(m_InterpolationType);
        SetRewindInterpolationType(m_RewindInterpolationType);

    }


    /// <summary>
    /// Derives the end position, then, when rotating, the end rotation: the target's local
    /// rotation, or the start's Euler angles plus m_EndRotationOffset, e.g. start yaw 90 plus
    /// offset 45 gives 135.
    /// </summary>
    private void Init()
    {
        InitTranslate();

        if (m_Rotate == true)
        {
            if (m_EndTransform != null)
            {
                InitRotate(m_EndTransform.transform.localRotation);
            }
            else
            {
                Vector3 v2 = m_AnimStartRotation.eulerAngles;

                Quaternion rot = Quaternion.Euler(m_EndRotationOffset.x + v2.x, m_EndRotationOffset.y + v2.y, m_EndRotationOffset.z + v2.z);
                InitRotate(rot);
            }
        }
    }


    /// <summary>
    /// The enum value is cast straight to an index, so both tables must keep the enum's order and
    /// length.
    /// </summary>
    public void SetInterpolationType(eInterpolationType a_Type)
    {
        m_InterpolationType = a_Type;
        m_GetCurrentAnimPositionDelegate = dlgArray[(int)m_InterpolationType];
        m_GetCurrentAnimPositionDelegatef = dlgArrayf[(int)m_InterpolationType];
    }

    public void SetRewindInterpolationType( eInterpolationType a_Type)
    {
        m_RewindInterpolationType = a_Type;
        m_GetCurrentRewindAnimPositionDelegate = dlgArray[(int)m_RewindInterpolationType];
        m_GetCurrentRewindAnimPositionDelegatef = dlgArrayf[(int)m_RewindInterpolationType];
    }

    /// <summary>
    /// Offset in world space: returned as stored when flagged, else rotated from local axes.
    /// </summary>
    public Vector3 GetEndOffset()
    {
        return m_EndOffsetAlreadyInWorldSpace == true ? m_EndOffset : transform.TransformDirection(m_EndOffset);
    }

    /// <summary>
    /// Stores a world vector as its local-axis equivalent, so the default GetEndOffset turns it
    /// back.
    /// </summary>
    public void SetEndOffsetFromWorldSpace(Vector3 a_WorldOffset)
    {
        m_EndOffset = transform.InverseTransformDirection(a_WorldOffset);
    }

    public void InitPlay()
    {
        InitPlay(false);
    }

    /// <summary>
    /// Restarts with the stored settings; passing true computes the end position once before the
    /// full overload, which calls Init and so computes it again from the newly captured start.
    /// </summary>
    public void InitPlay(bool a_InitTranslate)
    {
        if (a_InitTranslate == true)
        {
            InitTranslate();
        }
        InitPlay(m_EndTransform, m_Duration, m_EndOffset, m_EndRotationOffset, m_OnAnimCompleteEventListHolder, m_InterpolationType);
    }

    /// <summary>
    /// Resets to time 0 and forward direction, captures the current pose as the new start, replaces
    /// target, offsets, completion events and curve, then derives the end pose through Init;
    /// m_Animate is set last, so it stays true even when Init zeroed the direction.
    /// </summary>
    public void InitPlay(Transform a_EndTransform, float a_Duration, Vector3 a_EndOffset ,Vector3 a_EndRotationOffset, ggEventListHolder a_OnAnimCompleteEventListHolder,eInterpolationType a_InterpolationType)
    {
        m_State=eState.InPlay;

        m_AnimDirection = 1.0f;
        m_CurrentAnimTime = 0.0f;

        m_Duration=a_Duration;

        SetInterpolationType(a_InterpolationType);

        m_AnimStartPosition = gameObject.transform.position;
        m_AnimStartRotation = gameObject.transform.localRotation;

        m_EndTransform = a_EndTransform;
        m_EndOffset = a_EndOffset;
        m_EndRotationOffset = a_EndRotationOffset;

        m_OnAnimCompleteEventListHolder = a_OnAnimCompleteEventListHolder;

        Init();

        m_Animate = true;
    }

    /// <summary>
    /// The end position is the target's world position if set, else start plus world offset; e.g.
    /// start (1,0,0) and offset (0,2,0) give (1,2,0), and only Y is overridden.
    /// </summary>
    public void InitTranslate()
    {
        InitTranslate(m_EndTransform != null ? m_EndTransform.position : m_AnimStartPosition + GetEndOffset());
    }

    void InitTranslate(Vector3 a_EndPos)
    {
        // A target within epsilon of the start disables translation until a later target differs;
        // with rotation also off the direction is zeroed so time does not advance.
        if (Vector3.SqrMagnitude(m_AnimStartPosition - a_EndPos) <= Mathf.Epsilon)
        {
            m_Translate = false;
            if (m_Rotate == false)
            {
                m_AnimDirection = 0.0f;
            }
            return;
        }

        m_Translate = true;
        
        // Axis flags are refreshed only for offset targets; with a Transform target,
        // UpdateTransform ignores them.
        if (m_EndTransform==null)
        {
            Vector3 v = GetEndOffset(); 
            m_OverrideX = v.x != 0;
            m_OverrideY = v.y != 0;
            m_OverrideZ = v.z != 0;
        }

        m_AnimEndPosition = a_EndPos;       
    }

    void InitRotate(Quaternion a_EndRot)
    {
        m_AnimEndRotation = a_EndRot;
    }

    /// <summary>
    /// With the flag set, destruction returns the object to its start pose through FNC_Stop.
    /// </summary>
    void OnDestroy()
    {
        if (m_StopOnDestroy == true)
        {
            FNC_Stop();
        }
    }
 
    /// <summary>
    /// Restarts from time 0 without recapturing the start pose, unlike InitPlay.
    /// </summary>
    public  void FNC_Play()
    {
        m_CurrentAnimTime = 0.0f;
        FNC_Resume();
    }

    /// <summary>
    /// Continues forward from the current time and marks the current frame, so its events are not
    /// fired again on the next step.
    /// </summary>
    public void FNC_Resume()
    {
        m_State=eState.InPlay;

        m_Animate=true;
        m_AnimDirection = 1.0f;

        UpdateKeyFrameToIgnore();
    }

    public void FNC_Rewind()
    {
      
        Rewind(m_Duration);
    }
    /// <summary>
    /// Runs time backward so that a full pass takes a_Duration seconds, using the rewind curves; a
    /// call while already rewinding changes nothing.
    /// </summary>
    public void Rewind(float a_Duration)
    {

		if (m_State!= eState.InRewind)
		{
        if (m_Duration == 0.0f)
        {
            //if we are trying to rewind this component, but it has a duration of 0 just stop it
            FNC_Stop();
            return;
        }
        // Speed ratio: with m_Duration 4 and a_Duration 2 the direction is -2, so time falls 2
        // seconds per second and reaches 0 in 2 seconds; FNC_Rewind passes m_Duration, giving -1.
        m_AnimDirection = - (m_Duration / a_Duration);

        m_State=eState.InRewind;

        m_Animate = true;

        UpdateKeyFrameToIgnore();
		}

    }

    /// <summary>
    /// Rounds the current fraction to a frame, e.g. 2.5 of 5 seconds gives 0.5 and frame 50; a zero
    /// duration counts as frame 100.
    /// </summary>
    private void UpdateKeyFrameToIgnore()
    {
        float pct =m_Duration == 0.0f ? 1.0f : (m_CurrentAnimTime / m_Duration);
        
        m_KeyFrameToIgnore = Mathf.RoundToInt(pct * 100);
    }

    public void FNC_PauseRewindOnly()
    {
        if (m_State== eState.InRewind)
        {
           FNC_Pause();
        }
    }

    public void FNC_PausePlayOnly()
    {
        if (m_State == eState.InPlay)
        {
            FNC_Pause();
        }
        
    }

    /// <summary>
    /// Keeps the current time and pose; FNC_Resume continues forward from here.
    /// </summary>
    public  void FNC_Pause()
    {
        m_State=eState.Paused;
        m_Animate = false;
        m_AnimDirection = 0.0f;
    }

    /// <summary>
    /// Returns to the captured start pose but leaves m_CurrentAnimTime as it was.
    /// </summary>
    public  void FNC_Stop()
    {
        m_State=eState.Stopped;

        m_Animate = false;
        m_AnimDirection = 0.0f;
 
        gameObject.transform.position = m_AnimStartPosition;

        gameObject.transform.localRotation = m_AnimStartRotation;
    }

    /// <summary>
    /// Drives the pose directly from a fraction, e.g. 0.25 on a 4-second mover sets time to 1; the
    /// value is not clamped, and state, loops and events are not touched. Parents move their
    /// children this way.
    /// </summary>
    public void SetFrame(float pct)
    {
        m_CurrentAnimTime = pct * m_Duration;
        UpdateTransform();
    }

    /// <summary>
    /// Computes the fraction of the duration elapsed, applies the curve for the current state to
    /// position and rotation, and returns the fraction for frame and child handling.
    /// </summary>
    float UpdateTransform()
    {
        float pct =m_Duration == 0.0f ? 1.0f : (m_CurrentAnimTime / m_Duration);

        if (m_Translate== true)
        {
            // Rewind evaluates a start-to-end curve at the falling fraction, so a rewind curve
            // that differs from the play curve takes a different path back.
            Vector3 a = m_State==eState.InRewind? m_GetCurrentRewindAnimPositionDelegate(m_AnimStartPosition, m_AnimEndPosition, pct) : m_GetCurrentAnimPositionDelegate(m_AnimStartPosition, m_AnimEndPosition, pct);

 
            // For offset targets, axes with zero offset keep the live transform value, so other
            // code may move those axes freely.
            if (m_EndTransform == null)
            {
                if (m_OverrideX == false) a.x = gameObject.transform.position.x;
                if (m_OverrideY == false) a.y = gameObject.transform.position.y;
                if (m_OverrideZ == false) a.z = gameObject.transform.position.z;
            }

            gameObject.transform.position = a;
        }

        if (m_Rotate == true)
        {
            float fPct = m_State==eState.InRewind? m_GetCurrentRewindAnimPositionDelegatef(pct) : m_GetCurrentAnimPositionDelegatef(pct);
            
            // Quaternion.Lerp clamps its fraction to 0..1, so curves that overshoot do not
            // overshoot the rotation.
            gameObject.transform.localRotation= Quaternion.Lerp(m_AnimStartRotation, m_AnimEndRotation, fPct);
        }

        return pct;
    }

    /// <summary>
    /// One step: advance time, set the pose, detect reaching an end, fire keyframe events, then
    /// drive children; m_PreviousKeyFrame is updated last, so every check compares against the last
    /// step.
    /// </summary>
    void Update()
    {
        if (m_Animate == false)
            return;

        // Clamping pins time at an end, so the fraction lands exactly on 0 or 1 and the frame
        // reads 0 or 100.
        m_CurrentAnimTime = Mathf.Clamp(m_CurrentAnimTime+(Time.deltaTime*m_AnimDirection),0.0f,m_Duration);

        float pct = UpdateTransform();
        
        // Frames run 0 to 100; e.g. a fraction of 0.634 rounds to 63.
        int iCurrentFrame = Mathf.RoundToInt(pct * 100);
        if(m_PreviousKeyFrame!=iCurrentFrame)
        {
            // End handling runs only on the step that enters frame 0 or 100, since the frame must
            // differ from the previous one; rewinding back to 0 also counts as an end.
            if(iCurrentFrame == 0 || iCurrentFrame == 100) 
            {
                if(m_LoopMode == eLoopMode.Loop)
                {
                    m_CurrentAnimTime = 0.0f;
                }
                else if(m_LoopMode == eLoopMode.PingPong)
                {
                    if (m_State==eState.InRewind)
                    {
                        FNC_Resume();
                    }
                    else
                    {
                        FNC_Rewind();
                    }
                }
                else if(m_LoopMode == eLoopMode.Repeat)
                {
                    // Recaptures the current pose as the start, so an offset move continues from
                    // where it ended, while a Transform target equal to the new start disables
                    // translation.
                    InitPlay();
                }
                else
                {
                    m_Animate = false;
                    m_State = eState.Complete;
                }

                // Completion events fire only at frame 100, not when a rewind reaches 0, and only
                // after the loop mode has acted.
                if(iCurrentFrame == 100 && m_OnAnimCompleteEventListHolder != null)
                {
                    m_OnAnimCompleteEventListHolder.Apply(gameObject.transform);
                }
            }
        }

        // Events are skipped when no frame boundary was crossed and on the first step after
        // resuming or rewinding from the ignored frame; this runs after the end handling, so it
        // sees the direction and state that handling left.
        if(m_AnimTimeStepBasedEventList != null && m_KeyFrameToIgnore!= m_PreviousKeyFrame && m_PreviousKeyFrame != iCurrentFrame)
        {
            // Orders the crossed range by direction; an event fires when its keyframe lies in
            // [low, high), e.g. forward from 48 to 52 fires keyframes 48 to 51, and rewinding from
            // 52 to 48 fires the same ones.
            Single lowKeyFrame = m_AnimDirection==1.0f?m_PreviousKeyFrame:iCurrentFrame;
            Single highKeyFrame = m_AnimDirection==1.0f?iCurrentFrame:m_PreviousKeyFrame;
            
            foreach(AnimTimeStepBasedEvent aTSBE in m_AnimTimeStepBasedEventList)
            {
                if (lowKeyFrame <= aTSBE.m_KeyFrame && aTSBE.m_KeyFrame < highKeyFrame)
                {
                    if( (aTSBE.m_Condition == AnimTimeStepBasedEvent.eCondition.DuringRewindOrPlay) ||
                        (aTSBE.m_Condition == AnimTimeStepBasedEvent.eCondition.DuringRewindOnly && m_State==eState.InRewind) ||
                        (aTSBE.m_Condition == AnimTimeStepBasedEvent.eCondition.DuringPlayOnly && m_State==eState.InPlay))
                    {
                        if(aTSBE.EventList != null)
                        {
                            aTSBE.EventList.Apply(gameObject.transform);
                        }
                    }                  
                }

            }
        }

       // Children receive the raw elapsed fraction, not the eased one, and apply their own curves
       // to it; inverted children get 1 minus it, e.g. 0.3 becomes 0.7.
       if (m_ChildListToMove != null && m_IgnoreChildList==false)
        {
            foreach (MoveGameObjectChild aChildListToMove in m_ChildListToMove)
            {
                ggMoveGameObject child = aChildListToMove.m_Child;

                if (child != null)
                {
                    child.SetFrame(aChildListToMove.m_Inverted==false?pct:1.0f-pct);
                }
            }
        }
        m_PreviousKeyFrame = iCurrentFrame;
    }


    //Linear
    static private Vector3 GetCurrentAnimPosition_Linear(Vector3 s, Vector3 e, float K)
    {
        return ggMath.Lerp(s, e, K);
    }
	/// <summary>
	/// Float variants interpolate from 0 to 1 and give the eased fraction used for rotation; each
	/// pairs with the Vector3 variant above it at the same table index.
	/// </summary>
	static private float GetCurrentAnimPosition_Linearf( float K)
	{
		return ggMath.Lerp(0.0f,1.0f, K);
	}


    //Hermite
    static private Vector3 GetCurrentAnimPosition_Hermite(Vector3 s, Vector3 e, float K)
    {
        return ggMath.Hermite(s, e, K);
    }
	static private float GetCurrentAnimPosition_Hermitef( float K)
	{
		return ggMath.Hermite(0.0f,1.0f, K);
	}


    //Sinerp
    static private Vector3 GetCurrentAnimPosition_Sinerp(Vector3 s, Vector3 e, float K)
    {
        return ggMath.Sinerp(s, e, K);
    }
	static private float GetCurrentAnimPosition_Sinerpf(float K)
	{
		return ggMath.Sinerp(0.0f,1.0f, K);
	}

    //Coserp
    static private Vector3 GetCurrentAnimPosition_Coserp(Vector3 s, Vector3 e, float K)
    {
        return ggMath.Coserp(s, e, K);
    }
	static private float GetCurrentAnimPosition_Coserpf(float K)
	{
		return ggMath.Coserp(0.0f,1.0f, K);
	}

    //Spring
    static private Vector3 GetCurrentAnimPosition_Spring(Vector3 s, Vector3 e, float K)
    {
        return ggMath.Spring(s, e, K);
    }
	static private float GetCurrentAnimPosition_Springf(float K)
	{
		return ggMath.Spring(0.0f,1.0f, K);
	}


    //EaseInQuad
    static private Vector3 GetCurrentAnimPosition_EaseInQuad(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInQuad(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInQuadf( float K)
	{
		return ggMath.EaseInQuad(0.0f,1.0f, K);
	}

    //EaseOutQuad
    static private Vector3 GetCurrentAnimPosition_EaseOutQuad(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseOutQuad(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseOutQuadf(float K)
	{
		return ggMath.EaseOutQuad(0.0f,1.0f, K);
	}
    //EaseInOutQuad
    static private Vector3 GetCurrentAnimPosition_EaseInOutQuad(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInOutQuad(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInOutQuadf( float K)
	{
		return ggMath.EaseInOutQuad(0.0f,1.0f, K);
	}
    //EaseInCubic
    static private Vector3 GetCurrentAnimPosition_EaseInCubic(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInCubic(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInCubicf( float K)
	{
		return ggMath.EaseInCubic(0.0f,1.0f, K);
	}

    //EaseOutCubic
    static private Vector3 GetCurrentAnimPosition_EaseOutCubic(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseOutCubic(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseOutCubicf( float K)
	{
		return ggMath.EaseOutCubic(0.0f,1.0f, K);
	}

    //EaseInOutCubic
    static private Vector3 GetCurrentAnimPosition_EaseInOutCubic(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInOutCubic(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInOutCubicf( float K)
	{
		return ggMath.EaseInOutCubic(0.0f,1.0f, K);
	}

    //EaseInSine
    static private Vector3 GetCurrentAnimPosition_EaseInSine(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInSine(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInSinef( float K)
	{
		return ggMath.EaseInSine(0.0f,1.0f, K);
	}

    //EaseOutSine
    static private Vector3 GetCurrentAnimPosition_EaseOutSine(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseOutSine(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseOutSinef( float K)
	{
		return ggMath.EaseOutSine(0.0f,1.0f, K);
	}

    //EaseInOutSine
    static private Vector3 GetCurrentAnimPosition_EaseInOutSine(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInOutSine(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInOutSinef( float K)
	{
		return ggMath.EaseInOutSine(0.0f,1.0f, K);
	}

    //EaseInExpo
    static private Vector3 GetCurrentAnimPosition_EaseInExpo(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInExpo(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInExpof( float K)
	{
		return ggMath.EaseInExpo(0.0f,1.0f, K);
	}

    //EaseOutExpo
    static private Vector3 GetCurrentAnimPosition_EaseOutExpo(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseOutExpo(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseOutExpof( float K)
	{
		return ggMath.EaseOutExpo(0.0f,1.0f, K);
	}

    //EaseInOutExpo
    static private Vector3 GetCurrentAnimPosition_EaseInOutExpo(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInOutExpo(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInOutExpof( float K)
	{
		return ggMath.EaseInOutExpo(0.0f,1.0f, K);
	}

    //EaseInCirc
    static private Vector3 GetCurrentAnimPosition_EaseInCirc(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInCirc(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInCircf( float K)
	{
		return ggMath.EaseInCirc(0.0f,1.0f, K);
	}

    //EaseOutCirc
    static private Vector3 GetCurrentAnimPosition_EaseOutCirc(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseOutCirc(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseOutCircf( float K)
	{
		return ggMath.EaseOutCirc(0.0f,1.0f, K);
	}

    //EaseInOutCirc
    static private Vector3 GetCurrentAnimPosition_EaseInOutCirc(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInOutCirc(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInOutCircf( float K)
	{
		return ggMath.EaseInOutCirc(0.0f,1.0f, K);
	}

    //EaseInBounce
    static private Vector3 GetCurrentAnimPosition_EaseInBounce(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInBounce(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInBouncef( float K)
	{
		return ggMath.EaseInBounce(0.0f,1.0f, K);
	}

    //EaseOutBounce
    static private Vector3 GetCurrentAnimPosition_EaseOutBounce(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseOutBounce(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseOutBouncef( float K)
	{
		return ggMath.EaseOutBounce(0.0f,1.0f, K);
	}

    //EaseInOutBounce
    static private Vector3 GetCurrentAnimPosition_EaseInOutBounce(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInOutBounce(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInOutBouncef( float K)
	{
		return ggMath.EaseInOutBounce(0.0f,1.0f, K);
	}

    //EaseInBack
    static private Vector3 GetCurrentAnimPosition_EaseInBack(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInBack(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseInBackf( float K)
	{
		return ggMath.EaseInBack(0.0f,1.0f, K);
	}

    //EaseOutBack
    static private Vector3 GetCurrentAnimPosition_EaseOutBack(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseOutBack(s, e, K);
    }
	static private float GetCurrentAnimPosition_EaseOutBackf( float K)
	{
		return ggMath.EaseOutBack(0.0f,1.0f, K);
	}

    //EaseInOutBack
    static private Vector3 GetCurrentAnimPosition_EaseInOutBack(Vector3 s, Vector3 e, float K)
    {
        return ggMath.EaseInOutBack(s, e, K);
    }
	/// <summary>
	/// Last entry of both tables, matching the final enum value.
	/// </summary>
	static private float GetCurrentAnimPosition_EaseInOutBackf( float K)
	{
		return ggMath.EaseInOutBack(0.0f,1.0f, K);
	}
}
