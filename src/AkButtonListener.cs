/*
 * Turns a UI RawImage into a button by polling the mouse every frame rather than using UI events.
 * Update hit-tests the pointer against a screen rectangle measured once in Start, tracks press,
 * hold, drag-out and release in integer flags, swaps the image's texture, and calls empty virtual
 * hooks that subclasses override. Awake and Start forward to OnAwake and OnStart, so subclasses
 * extend those hooks. The static isSomeoneSelected is shared by every instance, so holding a press
 * on one button lets the others react when the pointer enters them.
 */
using UnityEngine;

using UnityEngine.UI;



public class AkButtonListener : MonoBehaviour {

	public Texture heldTexture;
	public bool scaleOnHold = true;
	public enum ZoomType{
		zoomOut,
		zoomIn,
		none
	};

	public ZoomType zoomType;

	private Texture buttonEnter;
	private Texture buttonDown;
	private Texture buttonHold;
	private Texture buttonClicked;
	private Texture buttonUp;
	private Texture buttonExit;

	private float ActualHeight;
	private float ActualWidth;
	private float ActualX;
	private float ActualY;

	private Vector3 PositionBackUp;

	private float ConstantPercentage = 5.5f;
	protected Vector3 ActualScale;
	protected RectTransform rectTransform;

	private RawImage imageComponent;
	
	void Awake() {
		OnAwake ();
	}

	// Use this for initialization
	void Start () {
		// The up, clicked and exit textures all reuse whatever the RawImage shows at Start; they
		// stay null when there is no image or texture, and null textures are skipped later.
		imageComponent = GetComponent (typeof(RawImage)) as RawImage;
		if (imageComponent != null) {
			if (imageComponent.texture != null) {
					buttonUp = imageComponent.texture;
					buttonClicked = buttonUp;
					buttonExit = buttonUp;
			}
		}

		// heldTexture, when set, is shown for enter, down and hold.
		if (heldTexture != null) {
			// Set the buttons:
			buttonEnter = heldTexture;
			buttonDown = heldTexture;
			buttonHold = heldTexture;
		}
		

		heldStatus = 0;
		globalHeldStatus = 0;
		isSelected = 0;
		isSomeoneSelected = 0;
		mouseStatus = 0;

		// The object must be a UI element, since a missing RectTransform makes the next line
		// throw.
		rectTransform = transform as RectTransform;

		ActualScale = rectTransform.localScale;

		// Hit size is captured once from sizeDelta times the current scale, so later scale tweens
		// do not change the clickable area; e.g. sizeDelta 200x80 at scale 1.5 gives a 300x120 hit
		// box.
		ActualWidth = rectTransform.sizeDelta.x * ActualScale.x;
		ActualHeight = rectTransform.sizeDelta.y * ActualScale.y;

		ActualX = transform.position.x ;
		ActualY = transform.position.y ;


		OnStart ();
	}

	private int heldStatus;

	private static int globalHeldStatus;
	private int isRecting;
	private int isSelected;

	private int wasSelected;

	private int mouseStatus;

	private static int isSomeoneSelected;
	private int isButtonPressed;

	// Update is called once per frame
	void Update () 
	{
		// The rectangle is centred on the world position, so it matches the screen only when the
		// pivot is centred and world units equal screen pixels.
		Rect recObj = new Rect (rectTransform.position.x - ActualWidth / 2,
            rectTransform.position.y - ActualHeight / 2,
			ActualWidth, ActualHeight);
		
		Vector2 mousePos = new Vector2 (0, 0);

		isRecting = 0;

			mousePos = Input.mousePosition;

		// While selected, the button counts as under the pointer until the drag-out or move check
		// below clears it.
		if (isSelected == 1) {
			isRecting=1;
			}
		

				if (Input.GetMouseButtonDown (0)) {
						mouseStatus = 1;
						if (recObj.Contains (new Vector2 (mousePos.x, mousePos.y))) {
								isRecting = 1;
								isSomeoneSelected=1;
								OnButtonDown ();
								if (buttonDown != null) {
										imageComponent.texture = buttonDown;
								}

							if(isButtonPressed==0)
							{isButtonPressed=1;}
						}
				}

				if (Input.GetMouseButtonUp (0)) 
				{
						mouseStatus = 0;

						if (wasSelected == 1) {
							OnButtonUp ();
							wasSelected = 0;
								if (buttonUp != null) {
										imageComponent.texture = buttonUp;
								}
						}

						// A click needs the press to have started on this button and the release
						// to land inside it, even if the pointer left and came back in between.
						if (isButtonPressed != 0 && recObj.Contains (new Vector2 (mousePos.x, mousePos.y))) {
							isSelected = 0;
								isRecting = 0;
								OnButtonClicked ();
								if (buttonClicked != null) {
										imageComponent.texture = buttonClicked;
								}
						}
						// Every instance clears the shared flag and its own press state on
						// release.
						isSomeoneSelected=0;
					isButtonPressed=0;
				}

				// Only while some button is held can the pointer entering this one fire
				// OnButtonEnter; leaving just clears isRecting so the exit branch below runs.
				if(mouseStatus==1&&isSomeoneSelected==1)
				{
					if (recObj.Contains (new Vector2 (mousePos.x, mousePos.y)) && isRecting == 0) {
						isRecting = 1;
						OnButtonEnter ();
						
						
						if (buttonEnter != null) {
							imageComponent.texture = buttonEnter;
						}
					}
					
					if (!recObj.Contains (new Vector2 (mousePos.x, mousePos.y)) && isRecting == 1) {
						isRecting = 0;
					}

				}


			// If the button has moved more than 2 units since it was selected, the hold is dropped
			// and OnButtonExit fires, though a release inside still counts as a click.
			if(wasSelected==1&&Vector3.Distance(PositionBackUp,transform.position)>2)
			{isRecting = 0;}
				// A fresh press is selected once: isButtonPressed goes from 1 to 2 so this branch
				// does not repeat, and the position is saved for the move check.
				if (isRecting == 1 && isButtonPressed==1) {
					isButtonPressed=2;
					if (isSelected == 0) {
						isSelected = 1;
						wasSelected=1;
					PositionBackUp=transform.position;
					}
			} else if (isRecting == 0 || isButtonPressed == 0) {
					if (isSelected == 1) {
						isSelected = 0;
						
						OnButtonExit ();
						if (buttonExit != null) {
							imageComponent.texture = buttonExit;
						}
					}
				
				}

				// OnButtonHold runs every frame the button stays selected, starting in the same
				// frame as OnButtonDown.
				if (isSelected == 1) {
						OnButtonHold ();

						if (buttonHold != null) {
								imageComponent.texture = buttonHold;
						}
				}

		
		OnUpdate ();
	}


	public virtual void OnAwake(){}

	public virtual void OnStart () {
	}
	
	public virtual void OnUpdate () {
	}

	public virtual void OnButtonEnter(){
	}
	
	public virtual void OnButtonDown(){
	}
	
	public virtual void OnButtonHold(){
	}
	
	public virtual void OnButtonClicked(){
	}
	
	public virtual void OnButtonUp(){
	}
	
	public virtual void OnButtonExit(){
	}

}
