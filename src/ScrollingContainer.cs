/*
 * Scrolls a vertical column of cloned entries by swipe. AddEntry stacks clones downward and widens
 * the scroll range. OnSwipe claims a swipe that starts inside the visible area and drags the list
 * by its vertical movement. LateUpdate applies the displacement, keeps a fling going with decaying
 * velocity, and pulls the list back into the range 0 to maxDisplacement after release. Only one
 * swipe id is followed at a time.
 */
using UnityEngine;

public class ScrollingContainer : MonoBehaviour 
{
	public event System.Action<ScrollingContainer> scrollHandler;
	
	private float velocity;
	public float displacement;
	protected float maxDisplacement = 0;
	
	private Material txtUpMaterial;
	private Material txtDownMaterial;
    public float areaWidth = 300;
    public float bottomSpacing = 64;
    private float areaHeight = 680;

	private Vector3 startPos;
	
	/// <summary>
	/// -1 means no swipe is held; momentum and range correction run only in that state.
	/// </summary>
	private int swipeID = -1;
	private float lastPos;
	private GameObject _textDesc;
	
	SpriteCamera __cam;
    private float __currentOffset = 0;
	
    void OnEnable()
    {
        __cam = Support.GetComponentInParents<SpriteCamera>(gameObject);
        int screenX = Screen.width;
        int screenY = Screen.height;

        PlayerInfo.screenToVirtual(ref screenX, ref screenY);

        // Low-res cameras double the virtual height. The scroll area is that height minus the
        // bottom spacing.
        int gameHeight = __cam.isLowRes ? screenY * 2 : screenY;

        areaHeight = gameHeight - bottomSpacing;
    }

	public Transform AddEntry (Transform __template, string __name)
	{
		Transform entry = (Transform)Instantiate(__template, __template.position, __template.rotation);
		entry.parent = transform;
		
		// Each clone is shifted by the sum of the template's y over earlier entries: with template
		// y -80, the first sits at -80 and the second at -160.
		entry.localPosition = __template.localPosition + Vector3.up*__currentOffset;
		entry.localScale = __template.localScale;
		entry.name = "BTN_"+__name;

        // Keep track of accumulated offset
        __currentOffset += __template.localPosition.y;

        // Update max Y scroll value
        maxDisplacement = -__currentOffset ;
		// The range is how far the stack reaches past the visible area, never negative: ten
		// entries of 80 with areaHeight 616 give 800 - 616 = 184.
		maxDisplacement = Mathf.Max( maxDisplacement - areaHeight, 0f );
		
		return entry;
	}
	
	// Use this for initialization
	void Start () 
	{
		startPos = transform.localPosition;
		
		InputSwipe inputSwipe = Support.FindObjectOfType<InputSwipe>();
		inputSwipe.onSwipe += OnSwipe;
		inputSwipe.onSwipeComplete += OnSwipeComplete;
	}
	
	
	void LateUpdate()
	{
		// The position is set before integrating, so a change made this frame shows up next frame.
		Vector3 pos = startPos + Vector3.up*displacement;
		transform.localPosition = pos;
		
		if(swipeID < 0) 
		{
			displacement += velocity*Time.deltaTime;
			// Velocity loses 10 percent per frame, so the slowdown depends on frame rate.
			velocity *= 0.9f;
			if(displacement < 0) 
			{
				velocity = 0;
				// Past an end the fling stops and the list eases back; at 60 fps each frame closes
				// about a third of the gap.
				displacement = Mathf.Lerp(displacement, 0, Time.deltaTime*20);
			}
			else if(displacement > maxDisplacement)
			{
				velocity = 0;
				displacement = Mathf.Lerp(displacement, maxDisplacement, Time.deltaTime*20);
			} 
		}
	}
	
	private void OnSwipe(InputSwipe.Swipe __swipe)
	{
		if(swipeID < 0) 
		{
			bool shouldReceiveSwipe = true;
			
			if(__cam != null)
			{
				Vector3 worldPos = __cam.transform.TransformPoint(__swipe.startPos);
				Vector3 localPos = transform.InverseTransformPoint(worldPos);
                // The swipe start, converted into this container's space, must lie within the area
                // width and, after adding the current displacement, within the visible height.
                // Without a camera any swipe is taken.
                if (localPos.x > 0 && localPos.x < areaWidth
					&& localPos.y + displacement < 0 && localPos.y + displacement > -areaHeight) {
					shouldReceiveSwipe = true;
				} else {
					shouldReceiveSwipe = false;
				}
			}
			
			if(shouldReceiveSwipe)
			{
				swipeID = __swipe.id;
				// lastPos starts at the current position, so the call that claims the swipe moves
				// nothing.
				lastPos = __swipe.endPos.y;
				
				if(scrollHandler != null)
					scrollHandler(this);
			}
		}
		
		if(swipeID == __swipe.id) 
		{
			float pos = __swipe.endPos.y;
			float delta = pos - lastPos;
			lastPos = pos;
			
			displacement += delta;
			// The last drag speed becomes the fling velocity after release.
			velocity = delta/Time.deltaTime;
		}
	}
	
	private void OnSwipeComplete(InputSwipe.Swipe __swipe)
	{
		if(swipeID == __swipe.id) swipeID = -1;
	}
}
