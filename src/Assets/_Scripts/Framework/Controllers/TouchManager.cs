/*
 * Collects raw input each frame into CustomTouch records keyed by finger id, which controllers
 * read through TouchCount and TouchAt. Device touches take priority; without them the left mouse
 * button acts as finger 0 and the middle button yields two mirrored touches that imitate a pinch.
 * Each frame first feeds fresh input through HandleTouch, which creates or refreshes a record,
 * then ages every record and removes those already Ended, so an ending touch is normally seen as
 * Ended for one frame. TimeSinceLastTouch counts seconds with no tracked touch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchManager : MonoBehaviour, IEnumerable
{
    public struct TouchInfo
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    [SerializeField]
    protected float timeSinceLastTouch = 0;
    public float TimeSinceLastTouch { get { return timeSinceLastTouch; } }

    private Dictionary<int, CustomTouch> touches = new Dictionary<int, CustomTouch>();

    public class CustomTouch
    {
        public enum ETouchState
        {
            None,
            Began,
            Moving,
            Ended
        }

        public ETouchState TouchState;
        public Vector2 Position;
        /// <summary>
        /// Newest first: First holds the position before the latest update and Last the position
        /// from the first update.
        /// </summary>
        public LinkedList<Vector2> PreviousPositions = new LinkedList<Vector2>();
        private int framesSinceLastUpdate = 0;


        public void Update (TouchInfo t)
        {
            // determine custom state
            if (TouchState == ETouchState.None)
            {
                TouchState = ETouchState.Began;
            }
            else 
            {
                switch (t.phase)
                {
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        TouchState = ETouchState.Moving;
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        TouchState = ETouchState.Ended;
                        break;
                    default:
                        break;
                }
            }

            // store history
            Vector2 lastPos = (PreviousPositions.Count == 0) ? t.position : Position;
            Position = t.position;
            PreviousPositions.AddFirst(lastPos);

            framesSinceLastUpdate = 0;
        }
        
        /// <summary>
        /// Returns Position minus a single history entry, the one at index historySize, or the
        /// oldest if the list is shorter; with the default 10 and a 4-entry history it is Position
        /// minus FirstPosition. An empty history gives a zero vector.
        /// </summary>
        public Vector2 MeanDirection(int historySize=10)
        {
            Vector2 vMean = Position;
           
            int weight = 0;
            foreach (Vector2 v in PreviousPositions)
            {
                vMean = v;
                weight ++;
                if ( weight > historySize )
                {
                    break;
                }
            }
            return (Position - vMean);
        }
        
        public Vector2 MeanDirectionFromBeginning()
        {
            // Passing the full count walks the whole list, so the result is Position minus
            // FirstPosition.
            return MeanDirection(PreviousPositions.Count);
        }
        
        /// <summary>
        /// Ages the record once per frame after input is fed in. A touch not refreshed for more
        /// than 3 frames is forced to Ended, and a Began touch that goes a frame without fresh
        /// input becomes Moving.
        /// </summary>
        public void Update ()
        {
            // move to Ended if not ended in time
            if (framesSinceLastUpdate > 3)  // 3 frames 
            {
                framesSinceLastUpdate = 0;
                TouchState = ETouchState.Ended;
            }
            if (framesSinceLastUpdate > 0 && TouchState == ETouchState.Began)
            {
                TouchState = ETouchState.Moving;
            }

            framesSinceLastUpdate ++;
        }


        public bool IsReadyForCleanup()
        {
            // True only once a frame has passed since the Ended state was set without new input,
            // so that state survives the frame in which it was set.
            return (TouchState == ETouchState.Ended && framesSinceLastUpdate > 0);
        }

        
        public Vector2 FirstPosition { get { return PreviousPositions.Last.Value; } }
        public Vector2 LastPosition { get { return PreviousPositions.First.Value; } }
        public Vector2 DeltaPosition { get { return Position - PreviousPositions.First.Value; } }
    }

    public bool HasTouches()
    {
        return touches.Count != 0;
    }

    public int TouchCount()
    {
        return touches.Count;
    }
    
    public IEnumerator Touches()
    {
        foreach (var entry in touches)
        {
            yield return entry.Value;
        }
    }

    public IEnumerator GetEnumerator()
    {
        return Touches();
    }
    
    /// <summary>
    /// Steps the enumerator index+1 times, so touches are numbered in the dictionary's enumeration
    /// order.
    /// </summary>
    public CustomTouch TouchAt(int index)
	{
		var iEnum = GetEnumerator();
		iEnum.MoveNext();
		for (int i=0; i<index; ++i)
		{
			iEnum.MoveNext();
		}
		var touch = iEnum.Current as CustomTouch;
		return touch;
	}

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            foreach (var touch in Input.touches)
            {
                var myTouch = new TouchInfo { phase = touch.phase, fingerId = touch.fingerId, position = touch.position };
                HandleTouch(myTouch);
            }
        }
        else if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            var myTouch = new TouchInfo();
            myTouch.position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                myTouch.phase = TouchPhase.Began;
            }
            else if (Input.GetMouseButton(0))
            {
                myTouch.phase = TouchPhase.Moved;    // technically can be also stationary, but don't care
            }
            else if (Input.GetMouseButtonUp(0))
            {
                myTouch.phase = TouchPhase.Ended;
            }
            myTouch.fingerId = 0;
            HandleTouch(myTouch);
        }
        else if (Input.GetMouseButtonDown(2) || Input.GetMouseButton(2) || Input.GetMouseButtonUp(2))
        {
            Vector3 p1 = Input.mousePosition;
            // Mirrors the cursor about the screen's vertical centre line, so moving the mouse
            // sideways changes the distance between the two fake fingers.
            Vector3 p2 = new Vector3(Screen.width - p1.x, p1.y, p1.z);

            TouchPhase phase = TouchPhase.Began;
            if (Input.GetMouseButtonDown(2))
            {
                phase = TouchPhase.Began;
            }
            else if (Input.GetMouseButton(2))
            {
                phase = TouchPhase.Moved;    // technically can be also stationary, but don't care
            }
            else if (Input.GetMouseButtonUp(2))
            {
                phase = TouchPhase.Ended;
            }

            // This one keeps the default fingerId 0, sharing the left button's slot.
            var myTouch1 = new TouchInfo { phase = phase, position = p1 };
            var myTouch2 = new TouchInfo { phase = phase, position = p2, fingerId = 1 };
            HandleTouch(myTouch1);
            HandleTouch(myTouch2);
        }

        
        // Keys are collected first and removed after the loop because the dictionary cannot change
        // while it is being enumerated.
        LinkedList<int> endedTouches = new LinkedList<int>();
        foreach (var entry in touches)
        {
            if (entry.Value.IsReadyForCleanup())
            {
                endedTouches.AddLast(entry.Key);
            }
            else
            {
                entry.Value.Update();
            }
        }
        foreach (var key in endedTouches)
        {
            touches.Remove(key);
        }

        if (touches.Count > 0)
        {
            timeSinceLastTouch = 0;
        }
        else
        {
            timeSinceLastTouch += Time.deltaTime;
        }
    }

    private void HandleTouch(TouchInfo touch)
    {
        bool isNewTouch = !touches.ContainsKey(touch.fingerId);
        CustomTouch customTouch = (isNewTouch) ? new CustomTouch() : touches[touch.fingerId];

        customTouch.Update(touch);

        if (isNewTouch)
        {
            touches.Add(touch.fingerId, customTouch);
        }
    }
}
