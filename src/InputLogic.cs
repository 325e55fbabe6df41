/*
 * Turns touches of the first finger into track-building commands on GameLogic. Init must run first
 * to supply the Track and GameLogic; until then Update does nothing. Each frame Update returns
 * early unless GameLogic allows building and updates are allowed. It then passes the touch to the
 * swipe mechanic, which takes its direction from where the finger went down, or to the one-touch
 * mechanic, which takes it from the last track piece's screen position to the finger. Both end in
 * TouchEnd, which previews while the finger moves and adds the previewed piece on release.
 */
using UnityEngine;


public class InputLogic : MonoBehaviour 
{
    private Track m_Track;
    private GameLogic m_GameLogic;
	public float m_SwipeMinimumMagnitude = 0.1f;

    /// <summary>
    /// While true, swipe input is ignored until a new touch begins, so a touch already held when
    /// Init or StopUpdate runs cannot finish a swipe.
    /// </summary>
    private bool m_WaitForBegan = true;
    private bool m_UseSwipeTouchMechanic;
    private bool m_AllowUpdate;

    private Vector2 touchMechanicSwipeStartPos;
	
	public enum Choice {Upper = 0, Center = 1, Lower = 2, None = 3};

    public void Init(Track track, GameLogic gl, bool useSwipeTouchMechanic)
	{
		m_Track = track;
        m_GameLogic = gl;
        m_UseSwipeTouchMechanic = useSwipeTouchMechanic;
        m_AllowUpdate = true;
        m_WaitForBegan = true;
    }

    /// <summary>
    /// Scales pixel coordinates to 0..1 on each axis; e.g. (540, 960) on a 1080x1920 screen gives
    /// (0.5, 0.5).
    /// </summary>
    public static Vector2 ComputeInScreenSpace(Vector2 touchPos)
    {
        float w = (float) Screen.width;
        float h = (float) Screen.height;

        return new Vector2(touchPos.x/w, touchPos.y/h);
    }

    /// <summary>
    /// Rejects touches within 10% of any screen edge; e.g. x 0.05 or y 0.95 returns false, while
    /// (0.5, 0.5) passes.
    /// </summary>
    bool IsValidTouch(Vector2 screenSpaceTouchPos)
    {
        const float valid = 0.1f;
        const float convalid = 1.0f - valid;

        if (screenSpaceTouchPos.x <= valid)
            return false;
        if (screenSpaceTouchPos.y <= valid)
            return false;
        if (screenSpaceTouchPos.x >= convalid)
            return false;
        if (screenSpaceTouchPos.y >= convalid)
            return false;

        return true;
    }

	void Update () 
	{
        if (m_GameLogic == null)
            return;

        bool canBuildNewTrack = m_GameLogic.CanBuildNewTrack();

        if (!canBuildNewTrack)
            return;

        if (!m_AllowUpdate)
            return;

	    uint touchCount = ggTouchManager.touchCount;

	    if (touchCount == 0)
            return;

        if (m_UseSwipeTouchMechanic)
            TouchMechanicSwipe();
        else
            TouchMechanicOneTouch();
	}

    void TouchMechanicSwipe()
    {
        TouchPhase phase = ggTouchManager.GetTouchPhase(0);

        if (phase == TouchPhase.Canceled)
            return;

        // Skipping phases until a Began keeps a touch caught mid-gesture from measuring against an
        // old start position.
        if (m_WaitForBegan && phase != TouchPhase.Began)
            return;

        m_WaitForBegan = false;

        Vector2 touchPos = ggTouchManager.GetTouchPos(0);

        if (phase == TouchPhase.Began)
        {
            touchMechanicSwipeStartPos = ComputeInScreenSpace(touchPos);
        }

        Vector2 screenSpaceTouchPos = ComputeInScreenSpace(touchPos);
        Vector2 delta = screenSpaceTouchPos - touchMechanicSwipeStartPos;

        // Drags shorter than the threshold (default 0.1 of the screen) reset the preview instead
        // of choosing a direction; a release inside the threshold never reaches TouchEnd, so
        // nothing is added.
        if (delta.magnitude < m_SwipeMinimumMagnitude)
        {
            m_GameLogic.ResetPreviewOffPosUnset(true);
            return;
        }

        // Only the direction is passed on; e.g. delta (0.3, 0.4) becomes (0.6, 0.8).
        delta.Normalize();

        bool isMoving = true;

        if (phase == TouchPhase.Ended)
            isMoving = false;

        TouchEnd(isMoving, delta);
    }

    void TouchMechanicOneTouch()
    {
        TouchPhase phase = ggTouchManager.GetTouchPhase(0);

        // Stationary frames are skipped, so only begin, move and end phases update the preview.
        if (phase == TouchPhase.Canceled || phase == TouchPhase.Stationary)
            return;

        Vector2 touchPos = ggTouchManager.GetTouchPos(0);
        Vector2 screenSpaceTouchPos = ComputeInScreenSpace(touchPos);
        if (!IsValidTouch(screenSpaceTouchPos))
            return;

        // The direction is measured in screen pixels, from the projected path end of the last
        // track piece to the finger.
        Vector2    tps = (Vector2) Camera.main.WorldToScreenPoint(m_Track.GetLastTrackPiece().GetPathEnd());
        Vector2     d = touchPos - tps;
        d.Normalize();
        bool     preview = (phase != TouchPhase.Ended);

        TouchEnd(preview, d);
    }

    void KeyboardMechanic()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            TouchEnd(Input.GetKeyDown(KeyCode.UpArrow), Vector2.up);
            return;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
        {
            TouchEnd(Input.GetKeyDown(KeyCode.LeftArrow), -Vector2.right);
            return;
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            TouchEnd(Input.GetKeyDown(KeyCode.RightArrow), Vector2.right);
            return;
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            TouchEnd(Input.GetKeyDown(KeyCode.DownArrow), -Vector2.up);
            return;
        }
    }

    /// <summary>
    /// A true preview shows previews toward dir; false adds the previewed piece and ignores dir.
    /// </summary>
    void TouchEnd(bool preview, Vector2 dir)
    {
        if (preview)
            m_GameLogic.ShowTrackPiecePreviews(dir);
        else
            m_GameLogic.AddPreviewedTrackPiece();
    }

    public void    AllowUpdate()
    {
        m_AllowUpdate = true;
    }

    /// <summary>
    /// Also sets the wait for Began again, so in swipe mode resuming needs a fresh touch.
    /// </summary>
    public void StopUpdate()
    {
        m_AllowUpdate = false;
        m_WaitForBegan = true;
    }

}
