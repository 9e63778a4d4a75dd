/*
 * Turns a click on the continue button, or a left click anywhere outside the skip button's bounds,
 * into a NextButtonClicked scenario trigger while the game isn't paused. Mouse clicks are deferred
 * one frame through the static ContinueOnNextFrame flag. If the static ActionTrigerred flag is set
 * before that frame, it swallows the deferred trigger. ScenarioDisplay adds this component to its
 * continue button and supplies the skip bound through SetSkipButtonBound.
 */
using UnityEngine;

public class ContinueScript : MonoBehaviour
{
    public static bool ContinueOnNextFrame = false;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute(
        "Microsoft.Performance", 
        "CA1822:MarkMembersAsStatic")]
    public void OnButtonClicked()
    {
        if (!PauseManager.Instance().IsPauseActivated())
        {
            ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.NextButtonClicked());
        }
    }

	// Use this for initialization
	void Start () 
    {
        mCamera = GameObject.Find("AutoAdjustingCamera").GetComponent<Camera>();
	}

    public void SetSkipButtonBound(Rect bound)
    {
        mSkipButtonBound = bound;
    }

    public static bool ActionTrigerred = false;
	
	// Update is called once per frame
	void Update () 
    {
        // A click seen in an earlier Update is acted on one frame later. If ActionTrigerred was
        // set in the meantime, the trigger is dropped and the flag is cleared, so one pending
        // action cancels exactly one click.
        if (ContinueOnNextFrame)
        {
            if (!ActionTrigerred)
            {
                ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.NextButtonClicked());
            }
            else
            {
                ActionTrigerred = false;
            }
            ContinueOnNextFrame = false;
        }

        if (!PauseManager.Instance().IsPauseActivated() && ScenarioManager.ScenarioCanContinue)
        {
            if (!ClickingOnMenu && Input.GetMouseButtonDown(0))
            {
                Vector3 pos = mCamera.ScreenToWorldPoint(Input.mousePosition);
                // The skip rectangle spans x to x + width horizontally and y - height to y
                // vertically; only clicks outside it set up a continue.
                if (pos.x < mSkipButtonBound.x ||
                    pos.x > mSkipButtonBound.x + mSkipButtonBound.width ||
                    pos.y > mSkipButtonBound.y ||
                    pos.y < mSkipButtonBound.y - mSkipButtonBound.height)
                {
                    ContinueOnNextFrame = true;
                }
            }

            // ClickingOnMenu is cleared only in frames where the game is unpaused and the scenario
            // can continue, so while paused it stays set.
            ClickingOnMenu = false;
        }
	}

    public static bool ClickingOnMenu = false;
    private Vector2 GetMouseToScreenPosition()
    {
        Camera cam = Camera.mainCamera;
        Vector2 mousePos = (Vector2)(cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, cam.nearClipPlane)));
        return new Vector2(mousePos.x, -mousePos.y);
    }

    private Camera mCamera = null;
    private Rect mSkipButtonBound = new Rect();
}
