/*
 * Scrolls a row of entries sideways by moving carouselTrans along local x. Each frame Update turns
 * drag input into a velocity, then moves the carousel either by that velocity or by a SmoothDamp
 * snap toward an entry. It then applies friction and raises carouselIndexChangedEvent when the
 * nearest entry changes. Awake lays the entries out at fixed spacing and works out the drag limits
 * before calling Reset. Drag and snap share velocity and flag state, which ClearHistory wipes
 * before any new drag or snap starts.
 */
using UnityEngine;

public class LevelCarousel : MonoBehaviour
{
	public float entrySeperationDistance = 500.0f;
	[HideInInspector]
	public float entryWidth = 300.0f; //dummy variable to modify if onlyOneEntryvisible

	public bool isCircular = true;
	
	public bool allowDragging = true;
	public float dragMoveFactor = 0.2f;
	public float friction = 0.2f;
	public float maxVelMag = 20.0f;
	/// <summary>
	/// How far non-circular dragging may overshoot past the first or last entry.
	/// </summary>
	public float boundaryStretch = 50;

	public Transform 	carouselTrans;
	public BoxCollider 	touchAreaCollider;
	public Transform[]	entries;

	public bool snapsToEntries 		= true;
	public float minVelocityBeforeSnap = 10.0f;
	public float snapDuration 		= 0.1f;
	public bool onlyOneEntryVisible;

	public Camera touchCamera;

	private float _currentVelocity;
	private Vector2	_dragTouchLast;

	private float _minPosX;
	private float _maxPosX;

	private bool _autoSnap;
	
	private float _snapTarget;
	private bool _snapOn;
	private float _currentSnapVelocity;

	private int _lastSelectedIndex = -1;
	
	public static event System.Action<int> carouselIndexChangedEvent;
	
	void Awake()
	{
		// For example, a camera 1000 wide and entryWidth 300 give 500 + 157.5 = 657.5, which puts
		// a neighbour's near edge at 507.5, just outside the view.
		if (onlyOneEntryVisible) {
			float halfCamSizeX = UtilityFunctions.GetCamWorldWidth () * 0.5f;
			halfCamSizeX += entryWidth * 0.525f;
			entrySeperationDistance = halfCamSizeX;
		}

		int i = 0;
		foreach( var trans in entries )
		{
			trans.localPosition = new Vector3( i * entrySeperationDistance, trans.localPosition.y, trans.localPosition.z );
			i++;
		}

		// The carousel moves to negative x to show later entries, so 5 entries at spacing 500 with
		// stretch 50 give limits of -2050 to 50.
		_minPosX = ( entries.Length - 1) * -entrySeperationDistance - boundaryStretch;
		_maxPosX = boundaryStretch;
		
		Reset();
	}

	public void Reset()
	{
		_lastSelectedIndex = -1;
		ClearHistory();
		carouselTrans.localPosition= new Vector3( 0, carouselTrans.localPosition.y, carouselTrans.localPosition.z );
	}
	
	void Update()
	{
		UpdateDragInput();
		MoveCarousel();
		ApplyDeceleration();


		// notify outside world if we change entries
		int currIndex = NearestEntryIndex() % entries.Length;
		
		if( currIndex < 0 ) currIndex += entries.Length;
		
		if( currIndex != _lastSelectedIndex )
		{
			_lastSelectedIndex = currIndex;
			
			if( carouselIndexChangedEvent != null )
				carouselIndexChangedEvent(currIndex);
		}
	}

	public void MoveLeft()
	{
		// A press is ignored while a snap runs, so presses do not stack.
		if( _snapOn )
			return;
			
		ClearHistory();
		
		int index = NearestEntryIndex();
		index--;
		// A circular carousel keeps the unclamped index, so the target can lie past the ends,
		// where edge swapping supplies entries.
		if( ! isCircular ) index = Mathf.Clamp( index, 0, entries.Length - 1 );
		_snapTarget = index * -entrySeperationDistance;
		_snapOn = true;
	}
	
	public void MoveRight()
	{
		if( _snapOn )
			return;

		ClearHistory();
		int index = NearestEntryIndex();
		index++;
		if( ! isCircular ) index = Mathf.Clamp( index, 0, entries.Length - 1 );
		_snapTarget = index * -entrySeperationDistance;
		_snapOn = true;
	}

	void UpdateDragInput()
	{
		if(!allowDragging)
			return;
		
		bool proceed = true;
		// A zero location counts as no touch, and input still proceeds; only a real touch outside
		// the collider is ignored.
		if( TouchInput.GetTouchLocation() != Vector2.zero )
		{
			if( ! TouchingInCollider( TouchInput.GetTouchLocation() ) )
				proceed = false;
		}

		if( proceed )
		{
			if( TouchInput.GetTouchBegan() )
			{
				ClearHistory();
				_dragTouchLast = TouchInput.GetTouchLocation();
			}
			else if( TouchInput.GetTouched() )
			{
				// Both points go through touchCamera, so the delta is in world units rather than
				// pixels.
				float touchX  			= touchCamera.ScreenToWorldPoint( TouchInput.GetTouchLocation() ).x;
				float touchLastX  		= touchCamera.ScreenToWorldPoint( _dragTouchLast ).x;
				float deltaMovement	 	= touchX - touchLastX;

				_dragTouchLast = TouchInput.GetTouchLocation();
				
				// Drag deltas add up across frames, and the total is capped at plus or minus
				// maxVelMag.
				_currentVelocity += deltaMovement * dragMoveFactor;
				_currentVelocity = Mathf.Clamp( _currentVelocity, -maxVelMag, maxVelMag );
				
				_autoSnap = true;
			}
		}

		if( snapsToEntries )
		{
			// A snap starts only after a drag, once the finger is up and speed has fallen below
			// minVelocityBeforeSnap.
			if( _autoSnap && !TouchInput.GetTouched( ) && Mathf.Abs( _currentVelocity ) < minVelocityBeforeSnap )
			{
				ClearHistory();
				_autoSnap 	= false;
				// For example, x = -730 at spacing 500 gives 1.46, which rounds to entry 1, so the
				// target is -500.
				_snapTarget	= NearestEntryIndex() * -entrySeperationDistance;
				_snapOn	= true;
			}
		}
	}

	void MoveCarousel()
	{
		if( isCircular )
		{
			CheckNeedSwapLeftEdge();
			CheckNeedSwapRightEdge();
		}

		if( _snapOn )
		{
			float newX = Mathf.SmoothDamp( carouselTrans.localPosition.x, _snapTarget, ref _currentSnapVelocity, snapDuration );

			Vector3	movePos = carouselTrans.localPosition;
			// SmoothDamp only approaches its target, so within 10 units the carousel jumps there
			// and the snap ends.
			if( Mathf.Abs( _snapTarget - newX ) < 10 )
			{
				_snapOn = false;
				movePos.x = _snapTarget;
			}
			else
			{
				movePos.x = newX; 
			}
			
			carouselTrans.localPosition = movePos;
		}
		else
		{
			Vector3 movePos = carouselTrans.localPosition;
			// Velocity is added once per frame and is not scaled by deltaTime.
			movePos.x += _currentVelocity;
			
			// limit movequick
			if( ! isCircular )
				movePos.x = Mathf.Clamp( movePos.x, _minPosX, _maxPosX );
			
			carouselTrans.localPosition = movePos;
		}
	}

	void ApplyDeceleration()
	{
		// Friction is subtracted linearly toward zero without crossing it: 0.3 with friction 0.2
		// becomes 0.1, then 0.
		if( _currentVelocity > 0 )
		{
			_currentVelocity -= friction;
			
			if( _currentVelocity < 0 ) _currentVelocity = 0.0f;
		}
		else if( _currentVelocity < 0 )
		{
			_currentVelocity += friction;
			if( _currentVelocity > 0 ) _currentVelocity = 0.0f;
		}
	}

	void ClearHistory()
	{
		_dragTouchLast		= Vector2.zero;
		_snapOn				= false;
		_autoSnap			= false;
		_currentVelocity  	= 0.0f;
	}

	void CheckNeedSwapLeftEdge()
	{
		Transform leftTrans = GetEdgeSegment( left: true );
		// If the leftmost entry sits right of the screen's left edge, a gap would show, so the
		// rightmost entry moves one full cycle (spacing times count) to the left.
		Vector3 spotOnScreen = Camera.main.WorldToScreenPoint( leftTrans.position );

		if( spotOnScreen.x > 0 )
		{
			Transform rightTrans = GetEdgeSegment( left: false );
            Vector3 rightSpot = rightTrans.transform.position;
            rightSpot.x -= ( entrySeperationDistance * entries.Length );
			rightTrans.transform.position = rightSpot;
		}
	}

	void CheckNeedSwapRightEdge()
	{
		Transform rightTrans = GetEdgeSegment( left: false );
		Vector3 spotOnScreen = Camera.main.WorldToScreenPoint( rightTrans.position );
		
		// This mirrors the left check: a gap on the right moves the leftmost entry one full cycle
		// to the right.
		if( spotOnScreen.x < Screen.width )
		{
			Transform leftTrans = GetEdgeSegment( left: true );
			Vector3 leftSpot = leftTrans.transform.position;
			leftSpot.x += ( entrySeperationDistance * entries.Length );
			leftTrans.transform.position = leftSpot;
		}
	}

	// note: this is a snap, so don't even care about animating returning to entries.
	int NearestEntryIndex()
	{
		// The result is negated because later entries lie at negative x; x = -1300 at spacing 500
		// gives 2.6, which rounds to 3.
		return Mathf.RoundToInt( carouselTrans.localPosition.x / -entrySeperationDistance );
	}

	bool TouchingInCollider( Vector2 touchScreenPoint )
	{
		bool touched = true;
		// The point is tested in world space against the collider's axis-aligned bounds.
		Vector3 screenPoint = Camera.main.ScreenToWorldPoint( touchScreenPoint );

		// artificially increase the Z axis to a value over 1.0, otherwise our input is not accepted
		Vector3 screenPointZ1 = new Vector3( screenPoint.x, screenPoint.y, touchAreaCollider.transform.position.z + 1 );

		if( ! touchAreaCollider.bounds.Contains( screenPointZ1 ) )
			touched = false;
		return touched;
	}

	Transform GetEdgeSegment( bool left )
	{
		// A linear scan for the smallest or largest local x; on a tie the lower index wins.
		int targetIndex = 0;
		float targetX = entries[0].localPosition.x;
		
		for( int i = 1; i < entries.Length; i++ )
		{
			float compareX = entries[ i ].localPosition.x;
			if( left && compareX < targetX )
			{
				targetX = compareX;
				targetIndex = i;
			}
			
			if( ! left && compareX > targetX )
			{
				targetX = compareX;
				targetIndex = i;
			}
		}
		
		return entries[ targetIndex ];
	}

	public bool isMoving()
	{
		return _currentVelocity != 0 || _snapOn;
	}

	// returns 1.0 when on an entry,
	// returns 0.0 when midway to the other entry
	public float GetNormalisedProximityToEntry( float accentuation = 1.0f )
	{
		// For example, spacing 500 and x = -600 give entry 1 at -500, distance 100 and half
		// spacing 250, so the result is 0.6; accentuation 2 gives 0.2, and larger values can go
		// below zero.
		float entryMidPointX 	= NearestEntryIndex() * -entrySeperationDistance;
		float trackPosX  		= carouselTrans.localPosition.x;
	 	float proximityToMidPoint = Mathf.Abs(entryMidPointX - trackPosX);
		proximityToMidPoint *= accentuation;
		float maxLength = entrySeperationDistance * 0.5f;
		
		float result = 1 - ( proximityToMidPoint / maxLength );
		return result;
	}
}
