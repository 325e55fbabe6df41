/*
 * Runs a passenger's animations and its patrol walk. At Start the passenger either walks along
 * m_WalkingTransformCycle or plays the state chosen through SetOnStartAnimStateToPlay. The walk is
 * a coroutine: it moves the parent transform toward the next point each fixed step, idles for the
 * length of an idle clip, then starts itself again. At the ends of the path it turns back
 * (ping-pong) or heads for the start again. ChangeAnimState plays a random clip and schedules
 * another one when it ends, as long as the state has not changed. SetState(JumpOnTrain) stops the
 * walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Passenger : MonoBehaviour
{
    public enum State
    {
        Idle,
        WalkTowardsTrain,
        JumpOnTrain,
        SittingOnTrain,
        JumpFromTrain,
        Dancing,
        Walking
    }

    [System.Serializable]
    public class AnimationBatchPerState
    {
        public State m_State = State.Idle;
        public List<AnimationClip> m_AnimClipList = null;

        /// <summary>
        /// Returns the time left in the clip, its length minus its start time: a 2 s clip started
        /// at 0.5 s returns 1.5. The list must not be empty, because index 0 is read even when
        /// there is a single clip.
        /// </summary>
        public float PlayRandomAnimClip(Animation anim, bool randomizeTime)
        {
            int randomOne = 0;
            if (m_AnimClipList.Count > 1)
            {
                randomOne = Random.Range(0, m_AnimClipList.Count);
            }

            anim.clip = m_AnimClipList[randomOne];
            AnimationState animState = anim[m_AnimClipList[randomOne].name];

            if (randomizeTime)
            {
                animState.time = Random.Range(0f, animState.length);
            }

            // Each clip plays once; looping comes from PrepareNextChangeState, which picks a new
            // clip when this one ends.
            anim.wrapMode = WrapMode.Default;
            anim.Play();

            return animState.length - animState.time;
        }
    };
    public List<AnimationBatchPerState> m_AnimationBatchPerStateList = null;

    public float m_WalkSpeed = 1f;
    public bool m_PingPongLoop = true;
    public bool m_AllowWalking = true;
    public bool m_IdleBetween2WalkCycle = true;

    State m_State = State.Idle;
    public SphereCollider m_Collider = null;
    TORVITRO.GenericLookAt m_GenericLookAtComp = null;
    GameLogic m_GameLogic = null;
    Animation m_Anim = null;
    public List<TerrainPiece> m_WalkingTransformCycle = null;
    bool m_IsWalking = false;
    /// <summary>
    /// Indices into m_WalkingTransformCycle; m_CurrentIncr is +1 when walking forward and -1 when
    /// walking back.
    /// </summary>
    int m_CurrentTransform = 0;
    int m_NextTransform = 1;
    int m_CurrentIncr = 1;
    Quaternion m_InitialLocalRotation = Quaternion.identity;
    State m_OnStartAnimStateToPlay = State.Idle;

    private bool m_IsASpecialPassenger = false;
    private Texture2D m_TextureForGUI = null;

    private Vector3 oldForward = Vector3.zero;

    /// <summary>
    /// Once this is called, ChangeAnimState no longer toggles look-at, so non-walking states stop
    /// clearing m_IsWalking.
    /// </summary>
    public void UnSetGenericLookAtComp()
    {
        m_GenericLookAtComp = null;
    }

    void Awake()
    {
        if (transform.parent)
        {
            // Taken from the parent's children; MultiplyCollidersBy needs this to be found.
            m_Collider = transform.parent.GetComponentInChildren<SphereCollider>();
        }
        m_GenericLookAtComp = gameObject.GetComponent<TORVITRO.GenericLookAt>();
        m_Anim = GetComponentInChildren<Animation>();
        if (m_Anim == null)
        {
            Debug.LogError("No animation component for " + gameObject.name);
        }
    }

    public void SetOnStartAnimStateToPlay(State s)
    {
        m_OnStartAnimStateToPlay = s;
    }
    
    void Start()
    {
        m_InitialLocalRotation = transform.localRotation;
        // Walking needs at least two points; SetOnStartAnimStateToPlay has to be called before
        // Start to take effect.
        if(m_AllowWalking && m_WalkingTransformCycle.Count > 1) {
            InitiateWalking(true, 0);
        } else {
            ChangeAnimState(m_OnStartAnimStateToPlay, true);
        }
    }

    void InitiateWalking(bool initVar, float idleDuration)
    {
        if(initVar) {
            m_CurrentTransform = 0;
            m_NextTransform = 1;
            m_CurrentIncr = 1;
        }
        
        // Started by name so that StopCoroutine in SetState can find it and stop it.
        StartCoroutine("WalkToNextTransformCo", idleDuration);
    }

    IEnumerator WalkToNextTransformCo(float idleDuration)
    {
        if(m_IdleBetween2WalkCycle && idleDuration > 0) {
            yield return new WaitForSeconds(idleDuration);
        }

        // Entering Walking disables look-at, so m_IsWalking stays true after the next line.
        ChangeAnimState(State.Walking, true);
        m_IsWalking = true;

        // Restores the starting rotation, which look-at may have turned while the passenger stood
        // still.
        transform.localRotation = m_InitialLocalRotation;
        
        Transform childTransform = transform.GetChild(0).transform;
        Transform parentTransform = transform.parent;

        Transform currentTransform = m_WalkingTransformCycle[m_CurrentTransform].transform;
        Transform targetTransform = m_WalkingTransformCycle[m_NextTransform].transform;

        // The parent moves, not this transform, so the collider found in Awake travels with the
        // passenger.
        Vector3 curPos = parentTransform.position;
        Vector3 dir = targetTransform.position - curPos;
        float M = dir.magnitude;
        float distanceToTravel = M;
        float distThreshold = 0.1f;

        Vector2 currentOrgPos = m_WalkingTransformCycle[m_CurrentTransform].OrgPosition;
        Vector2 targetOrgPos = m_WalkingTransformCycle[m_NextTransform].OrgPosition;
        Vector2 orgDir = (targetOrgPos - currentOrgPos).normalized;
        // Facing comes from the 2D OrgPosition points, with x mapped to -X and y to -Z; a
        // direction of (1,0) faces Vector3.left.
        Vector3 newForward = Vector3.left * orgDir.x + Vector3.back * orgDir.y;

        // Ends within 0.1 units of the target, or as soon as SetState or ChangeAnimState clears
        // m_IsWalking.
        while (M > distThreshold && m_IsWalking)
        {
            // Progress is measured before this step and blends the parent rotation between the two
            // points: 4 units left of 10 gives k = 0.6.
            float k = (1f - (M / distanceToTravel));

            dir.Normalize();
            // Each step covers m_WalkSpeed times the fixed time step, for example 1 × 0.02 = 0.02
            // units.
            Vector3 newPos = curPos + (dir * m_WalkSpeed * Time.fixedDeltaTime);
            parentTransform.position = newPos;

            yield return new WaitForFixedUpdate();

            curPos = parentTransform.position;
            dir = targetTransform.position - curPos;
            M = dir.magnitude;

            parentTransform.rotation = Quaternion.Lerp(currentTransform.rotation, targetTransform.rotation, k);
            Vector3 lookRotVec = newForward;
            childTransform.localRotation = Quaternion.LookRotation(lookRotVec, Vector3.up);
        }
        oldForward = newForward;

        bool invertDir = false;
        bool skip = false;
        bool reinitWalking = false;
        // When the last point is reached going forward without ping-pong, the indices reset to 0
        // and 1, so the passenger walks straight from the last point toward point 1.
        if (m_CurrentIncr > 0 && m_NextTransform == m_WalkingTransformCycle.Count - 1)
        {
            if (m_PingPongLoop == false)
            {
                reinitWalking = true;
                skip = true;
            }
            else
            {
                invertDir = true;
            }
        }
        if (m_CurrentIncr < 0 && m_NextTransform == 0)
        {
            invertDir = true;
        }

        if (!skip)
        {
            if (invertDir)
            {
                m_CurrentIncr *= -1;

                // With points 0 to 3 and the passenger arriving at 3 from 2, the indices become
                // current 3, next 2, and the step becomes -1.
                int CT = m_CurrentTransform;
                m_CurrentTransform = m_NextTransform;
                m_NextTransform = CT;
            }
            else
            {
                // Advances one leg, so the leg 0→1 becomes 1→2.
                m_CurrentTransform += m_CurrentIncr;
                m_NextTransform += m_CurrentIncr;
            }
        }

        if(m_IsWalking) {
            // The idle clip's remaining time becomes the pause before the next leg; with no Idle
            // batch the pause is 0, so there is no wait.
            float newIdleDuration = ChangeAnimState(State.Idle, false);
            InitiateWalking(reinitWalking, newIdleDuration);
            childTransform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Leaving via JumpOnTrain stops the walk and clears the facing. Returns the clip's remaining
    /// time, or 0 when the state has no batch.
    /// </summary>
    public float SetState(State state)
    {
        if(state == State.JumpOnTrain) {
            StopCoroutine("WalkToNextTransformCo");
            Transform childTransform = transform.GetChild(0).transform;
            childTransform.localRotation = Quaternion.identity;
            m_IsWalking = false;
        }

        return ChangeAnimState(state, false);
    }

    IEnumerator PrepareNextChangeState(float wait, State stateToPlayAgain)
    {
        yield return new WaitForSeconds(wait);
        
        // A wait left over from an earlier state does nothing once the state has changed.
        if(m_State == stateToPlayAgain) {
            ChangeAnimState(stateToPlayAgain, false);
        }
    }

    /// <summary>
    /// Only the first batch whose state matches is used. When a look-at component is present it is
    /// on in every state except Walking, and turning it on clears m_IsWalking, which ends the walk
    /// loop at its next check.
    /// </summary>
    private float ChangeAnimState(State state, bool randomizeTime)
    {
        m_State = state;
        if (m_GenericLookAtComp != null)
        {
            m_GenericLookAtComp.enabled = !(m_State == State.Walking);
            if(m_GenericLookAtComp.enabled) {
                m_IsWalking = false;
            }
        }

        foreach (AnimationBatchPerState batch in m_AnimationBatchPerStateList)
        {
            if (batch.m_State == state)
            {
                float totalAnimDuration = batch.PlayRandomAnimClip(m_Anim, randomizeTime);
                StartCoroutine(PrepareNextChangeState(totalAnimDuration, state));
                return totalAnimDuration;
            }
        }

        return 0;
    }

    public void MultiplyCollidersBy(float s)
    {
        // Scaling compounds across calls: two calls with 0.5 leave a quarter of the radius.
        m_Collider.radius *= s;
    }

    internal void Init(GameLogic gl, Transform transform)
    {
        m_GameLogic = gl;
        // This transform parameter hides the component's own transform; the target is set only
        // when both are present.
        if (m_GenericLookAtComp && (transform != null))
        {
            m_GenericLookAtComp.m_TargetTransform = transform;
        }
    }

    public void SetIsASpecialPassenger(bool b) 
    {
        m_IsASpecialPassenger = b;
    }
    public bool GetIsASpecialPassenger() 
    {
        return m_IsASpecialPassenger;
    }

    public Texture2D GetTextureForGUI()
    {
        return m_TextureForGUI;
    }
    public void SetTextureForGUI(Texture2D tex)
    {
        m_TextureForGUI = tex;
    }
}
