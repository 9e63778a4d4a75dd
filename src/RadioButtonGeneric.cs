/*
 * Press-and-release radio button driven by messages. A ray hit sends RadioButtonIsSelected upward
 * with this button as the argument. Each receiving button then either marks itself pushed and
 * starts its hold timer, or unselects. While pushed, Update sends OnButtonInfo once the hold
 * reaches 0.5 s. On mouse release it sends OnButtonQuit, then OnButtonClicked if the pointer is
 * inside the button. Release does not clear mPushed, so a button stays selected until another
 * selection clears it.
 */
using UnityEngine ;

public class RadioButtonGeneric : MonoBehaviour
{
	const float		BUTTON_INFO_TRIGGER_TIME			= 0.5f; 
	bool 			mPushed;
	public bool 	ButtonIsVisible = true ;

	

	Timer			mHoldTimer =  new Timer();

	void Start ()
	{
		Init();
	}
	
	void Init()
	{
		SetBoxColliderPosition();
		SetVisible(ButtonIsVisible);
		// OnButtonInit reaches sibling components after visibility has been applied.
		this.SendMessage("OnButtonInit", SendMessageOptions.DontRequireReceiver);
	}

	private void SetBoxColliderPosition()
	{
		UpdateColliderSize();
	}
	
	/// <summary>
	/// Adds a BoxCollider when none exists and leaves its size at the default.
	/// </summary>
	public void UpdateColliderSize()
	{
		BoxCollider c = gameObject.GetComponent<BoxCollider>();
		if(c == null)
		{		
			c = gameObject.AddComponent<BoxCollider>();
		}
	}

	void Update ()
	{
		// A hidden button loses its pushed state, so it sends no click or info message.
		if(!ButtonIsVisible)
		{
			mPushed = false ;
		}

		if(mPushed)
		{
			mHoldTimer.Update();

			// The return skips the hold check for this frame after a release.
			if(Input.GetMouseButtonUp(0))
			{
				this.SendMessage("OnButtonQuit", SendMessageOptions.DontRequireReceiver);
				
				if( InputIsOverButton())
				{
					this.SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);
				} 
				mHoldTimer.stopTime();
				mHoldTimer.resetTime();
				return;
			}
			
			// This button's own OnButtonInfo stops and resets the timer, so info fires once per
			// press.
			if(mHoldTimer.getTime() >= BUTTON_INFO_TRIGGER_TIME)
			{
				this.SendMessage("OnButtonInfo", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void SetVisible (bool val)
	{
		ButtonIsVisible = val;
	}

	//Called when this button is pushed
	void OnHitByRayCast()
	{
		if(ButtonIsVisible)
		{
			this.SendMessageUpwards("RadioButtonIsSelected", (object)this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//If any other button is pushed, go in our unselected state
	void RadioButtonIsSelected(object obj) 
	{
		// Reference comparison: a sender that is not a RadioButtonGeneric, such as
		// RadioButtonGroupUnselector, casts to null, so every button unselects.
		if((obj as RadioButtonGeneric) != this)
		{
			mPushed = false;
			mHoldTimer.stopTime();
			mHoldTimer.resetTime();
			this.SendMessage("OnButtonUnselected", SendMessageOptions.DontRequireReceiver);
		} 
		else 
		{
			// OnButtonSelected fires only when the button goes from unpushed to pushed; a repeat
			// hit just restarts the hold timer.
			if(!mPushed)
			{
				this.SendMessage("OnButtonSelected", SendMessageOptions.DontRequireReceiver);
			}
			mPushed = true;
			mHoldTimer.resetTime();
			mHoldTimer.startTime();			
		}
	}		
	
	void OnButtonInfo()
	{
		mHoldTimer.stopTime();
		mHoldTimer.resetTime();
	}
		
	bool InputIsOverButton()
	{
		// Tests the pointer against a box centred on the world position with half-extents equal to
		// localScale, after flipping y. For example, position (100, -50) and scale (30, 20) accept
		// x from 70 to 130 and flipped y from -70 to -30.
		Camera currentCam = Camera.mainCamera;
		Vector3 vect = currentCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,  Input.mousePosition.y, currentCam.nearClipPlane));
		vect.y = -vect.y ;
		if(vect.x >= gameObject.transform.position.x - gameObject.transform.localScale.x)
		{
			if(vect.x <= gameObject.transform.position.x + gameObject.transform.localScale.x)
			{
				if(vect.y >= gameObject.transform.position.y - gameObject.transform.localScale.y)
				{
					if(vect.y <= gameObject.transform.position.y + gameObject.transform.localScale.y)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
}
