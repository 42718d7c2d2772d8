/*
 * Drives the main camera across a sideways level. One-finger drags pan along x between minX and
 * maxX, and two-finger pinches change the orthographic size. A released pan coasts to an edge with
 * an iTween named inertia. A target Transform, when set, is followed each FixedUpdate until a
 * touch clears it. makeSureCameraIsInBounds keeps the view inside limits fixed at Start, rewriting
 * minX, maxX and _maxCameraSize as it pushes the camera back. It runs after pans and pinches, and
 * in LateUpdate while an iTween is present. The tutorial classes switch input off through
 * dragIsEnabled, zoomIsEnabled and _allowPan.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class CameraMoveScript : MonoBehaviour
{
    /// <summary>
    /// Set when a touch interrupts target following. Nothing in this class resets it.
    /// </summary>
    [HideInInspector]
    public bool            didBreakDrag;
    public bool zoomIsEnabled;
    public bool dragIsEnabled = true;

    /// <summary>
    /// Followed only while it has a Rigidbody2D and _allowPan is true. Any touch clears it.
    /// </summary>
    public Transform       target;
    public Transform       grayOverlay;
    /// <summary>
    /// Current pan limits for the camera x. The bounds check pins them to the camera position after
    /// an overflow and restores the Start values otherwise.
    /// </summary>
    public float maxX;
    public float minX;
    /// <summary>
    /// World x of the screen's right edge at Start, used to widen both bounds.
    /// </summary>
    private float _initialRightEdgeX;
    private float _initialMaxX;
    private float _initialMinX;
    private float _initialCameraSize;
    private bool _gotCloseEnough;
    private bool _lastGestureWasPan;
    /// <summary>
    /// Ceiling for pinch zoom-out, lowered to the current size whenever a bounds check needs two or
    /// more shifts.
    /// </summary>
    private float _maxCameraSize = 1000.0f;
    public bool _allowPan = true;
    /// <summary>
    /// 1 after a finger moves left, so the camera heads right, and -1 otherwise. It picks the edge
    /// that inertia coasts to.
    /// </summary>
    private int _panSign = 1;

    // Use this for initialization
    void Start()
    {
        // Measured before the size is changed below, so it reflects the scene's starting size.
        _initialRightEdgeX = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, -transform.position.z)).x;
        _initialMaxX = maxX;
        _initialMinX = minX;
        _initialCameraSize = 9.48f;        
        // Example: minX 0, maxX 10 and aspect 1.5 give (10 - 0) × 1.5 / 2 = 7.5.
        Camera.main.orthographicSize = (_initialMaxX - _initialMinX) * Camera.main.aspect / 2.0f;        
        makeSureCameraIsInBounds();
    }

    // Update is called once per frame
    void Update()
    {        
        if (grayOverlay != null)
        {
            if (GameState.sharedInstance().gamePaused)
            {
                grayOverlay.gameObject.SetActive(true);
            }
            else
            {
                grayOverlay.gameObject.SetActive(false);
            }
        }

        // With drag off and panning allowed, touches are ignored and only the bounds are enforced.
        // With _allowPan false, touches are still handled below even when drag is off.
        if(!dragIsEnabled && _allowPan)
        {            
            makeSureCameraIsInBounds();
            return;
        }

        if (target)
        {
            // Any touch stops target following and removes a running camReturn tween. Normal touch
            // handling resumes from the next frame.
            if (Input.touchCount > 0)
            {
                target = null;

                didBreakDrag = true;
                iTween it = gameObject.GetComponent<iTween>();
                if (it != null)
                {
                    if (it._name == "camReturn")
                    {
                        GameObject.Destroy(it);
                    }
                }


            }

		    if( _allowPan )
		    {
                makeSureCameraIsInBounds();
		    }
			    
            return;
        }


        // With no touch, a pan that just ended may start coasting.
        if( Input.touchCount == 0 )
        {
            addScrollInertia();
            return;
        }

	    if( Input.touchCount == 1 )
	    {
            Touch lookTouch = Input.GetTouch(0);
            if( lookTouch.phase == TouchPhase.Ended )
            {
                addScrollInertia();
            }
            else
            {
                // A finger still down stops coasting left over from an earlier pan.
                iTween it = gameObject.GetComponent<iTween>();
                if( it != null )
                {
                    if( it._name == "inertia" )
                    {
                        stopTween();
                        Debug.Log("stoping tween");
                    }
                }
            }
	    }



        Touch look = Input.GetTouch(0);
        if (Input.touchCount == 1)
        {
            _lastGestureWasPan = true;
            if( look.phase == TouchPhase.Moved )
            {
                _panSign = ( look.deltaPosition.x < 0 ) ? 1 : -1;
            }

            if (look.phase == TouchPhase.Moved && _allowPan)
            {
                Vector2 movement = look.deltaPosition;
                // The screen delta is scaled by frame time and reversed so the view follows the
                // finger, then clipped so x stays within minX and maxX. Example: x 9, maxX 10,
                // delta x -100 and 0.02 s give 6, which is cut to 1.
                movement *= Time.deltaTime * -1 * 3.0f;

                Vector3 currentpos = Camera.main.transform.position;


                movement.y = 0;
                //Keep side-scrolling bounds crap
                if (movement.x < 0)
                {
                    float potentialx = currentpos.x + movement.x;
                    if (potentialx < minX)
                    {
                        movement.x = minX - currentpos.x;
                    }
                }
                if (movement.x > 0)
                {
                    float potentialx = currentpos.x + movement.x;
                    if (potentialx > maxX)
                    {
                        movement.x = maxX - currentpos.x;
                    }
                }

                Camera.main.transform.Translate(movement);

                makeSureCameraIsInBounds();
            }
            else if( look.phase == TouchPhase.Ended )
            {
                addScrollInertia();
            }
        }
        else if (Input.touchCount == 2 && zoomIsEnabled)
        {
            _lastGestureWasPan = false;
            Touch finger0 = Input.GetTouch(0);
            Touch finger1 = Input.GetTouch(1);

            if (finger1.phase != TouchPhase.Moved || look.phase != TouchPhase.Moved)
            {
                return;
            }

            //normal position vector
            Vector2 position = finger0.position - finger1.position;

            //the vector before this frame's movement of both fingers
            Vector2 estimation = position - finger0.deltaPosition + finger1.deltaPosition;

            //calculate zoom speed
            float zoomspeed = (finger0.deltaPosition.magnitude + finger1.deltaPosition.magnitude) / 2;
            // Example: finger deltas of 10 and 20 pixels give a speed of 15, which changes the
            // size by 0.9 at 0.02 s frames.
            float speedMod = 3.0f;

            // Fingers moving apart (the earlier vector is shorter) lower the size. Moving together
            // raises it only while _allowPan is true, so zooming out stops once both edges have
            // been hit.
            if (estimation.magnitude < position.magnitude)
            {
                zoomspeed *= -1;
                Camera.main.orthographicSize += zoomspeed * Time.deltaTime * speedMod;
            }
            else if( _allowPan )
            {
                Camera.main.orthographicSize += zoomspeed * Time.deltaTime * speedMod;
            }
            else
            {
                return;
            }

            // The size is kept between 9.48 and _maxCameraSize. makeSureCameraIsInBounds lowers
            // that maximum to the size at which both edges overflowed.
            Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, _initialCameraSize);
            Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, _maxCameraSize);


            makeSureCameraIsInBounds();

        }


    }

    /// <summary>
    /// Runs once per pan because it clears _lastGestureWasPan first. Coasting needs panning
    /// allowed, no target, and a camera x speed of at least 3 units per second. The camera then
    /// moves linearly to maxX or minX, chosen by _panSign.
    /// </summary>
    void addScrollInertia()
    {
        if( _lastGestureWasPan )
        { 
            _lastGestureWasPan = false;
            
            bool canCoast = _allowPan && (target == null);
            if (!canCoast)
            {
                return;
            }
        
            float speedThreshold = 3.0f;
            float speedAbs = Mathf.Abs(Camera.main.velocity.x);
            if( speedAbs < speedThreshold )
            {
                return;
            }


            float diff;
            float destX;
            //If its going to the right
            if (_panSign == 1)
            {
                diff = maxX - Camera.main.transform.position.x;
                destX = maxX;
            }

            //If its going to the left
            else
            {
                diff = Camera.main.transform.position.x - minX;
                destX = minX;
            }
            
            // Removes earlier coasting tweens so only one inertia tween runs.
            iTween[] its = Camera.main.transform.gameObject.GetComponents<iTween>();
            foreach (iTween it in its)
            {
                if (it._name == "inertia")
                {
                    Destroy(it);
                }
            }


            // The duration keeps the current speed: 6 units left at 12 units per second gives 0.5
            // s.
            float time = Mathf.Abs(diff / Camera.main.velocity.x);

            Hashtable hash = iTween.Hash("x", destX, "y", 0, "easeType", "linear", "loopType", "none", "time", time, "delay", 0, "name", "inertia");
            iTween.MoveTo(Camera.main.transform.gameObject, hash);
        }
    }

    /// <summary>
    /// Keeps the visible edges within the initial bounds widened by the start-time right-edge x.
    /// The camera is shifted back and the limit pinned to the new position. corrections counts how
    /// many corrections were made.
    /// </summary>
    void makeSureCameraIsInBounds()
    {
        
        // Example: _initialRightEdgeX 8 and _initialMaxX 20 give right = 28. A right edge at 30
        // moves the camera 2 to the left, and maxX becomes the new x.
        Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, -transform.position.z));
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -transform.position.z));

        float right = _initialRightEdgeX + _initialMaxX;
        int corrections = 0;
        if( topRight.x > right )
        {
            
            transform.position = new Vector3( ( transform.position.x - ( topRight.x - right ) ), transform.position.y, transform.position.z);
            maxX = transform.position.x;
            ++corrections;
            iTween it = gameObject.GetComponent<iTween>();
            if (it != null)
            {
                if( it._name != "camReturn" )
                {
                    stopTween();
                }
            }
        }
        else
        {
            maxX = _initialMaxX;
        }        

        // The left edge is corrected first, then the right edge is tested again. So when the view
        // is wider than the span, the right limit wins and corrections reaches 2 or 3.
        float left = _initialMinX - _initialRightEdgeX;
        if (bottomLeft.x < left)
        {
            transform.position = new Vector3((transform.position.x + (left - bottomLeft.x)), transform.position.y, transform.position.z);
            minX = transform.position.x;
            ++corrections;
            // Unlike the right-side checks, this stops any tween, including camReturn.
            stopTween();
            topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, -transform.position.z));
            if (topRight.x > right)
            {
                transform.position = new Vector3((transform.position.x - (topRight.x - right)), transform.position.y, transform.position.z);
                maxX = transform.position.x;
                ++corrections;
                iTween it = gameObject.GetComponent<iTween>();
                if (it != null)
                {
                    if (it._name != "camReturn")
                    {
                        stopTween();
                    }
                }
            }
        }
        else
        {
            minX = _initialMinX;
        }

        // Two or more shifts mean the view no longer fits, so the current size becomes the
        // zoom-out ceiling. Panning is switched off only once CR_GameTutorial reports completion,
        // which needs its Tutorial object in the scene.
        if (corrections >= 2)
        {
            _maxCameraSize = Camera.main.orthographicSize;
            if (CR_GameTutorial.Instance.isTutorialDone)
                _allowPan = false;
        }
        else
        {
            _allowPan = true;
        }
    }

    /// <summary>
    /// Target following runs at the physics rate.
    /// </summary>
    void FixedUpdate()
    {
        moveToTarget();
    }

    /// <summary>
    /// Applies the bounds to tween-driven motion, which skips the checks in Update.
    /// </summary>
    void LateUpdate()
    {
        iTween it = gameObject.GetComponent<iTween>();
        if (it != null)
        {
            makeSureCameraIsInBounds();
        }
    }

    /// <summary>
    /// Moves 20% of the remaining gap per call, but never less than 0.4 units. A gap of 10 moves 2,
    /// and a gap of 1 moves 0.4. Within 0.4 it snaps and sets _gotCloseEnough, which nothing here
    /// clears, so later calls snap straight to the target. Then x is capped at maxX, y is forced to
    /// 0 and the size is widened for the target.
    /// </summary>
    public void moveToTarget()
    {
	    if( ( target == null ) ||( _allowPan == false ) || ( target.rigidbody2D == null ) )
	    {
		    return;
	    }

        Vector2 difference = target.position - transform.position;
        float mag = difference.magnitude;
        float gotcloseSize = 0.4f;

        if ( mag > gotcloseSize && !_gotCloseEnough )
        {
            Vector2 pos = difference * 0.2f;

            if (pos.magnitude < gotcloseSize)
            {
                pos.Normalize();
                pos *= gotcloseSize;
            }

            transform.Translate(pos);
        }
        else
        {
            _gotCloseEnough = true;
            transform.position = new Vector3( target.position.x, target.position.y, transform.position.z );
        }

        Vector3 position = transform.position;
        position.x = Mathf.Min(position.x, maxX);

        position.y = 0;

        transform.position = position;

        encapsulateTarget();
    }

    void stopTween()
    {
        iTween it = gameObject.GetComponent<iTween>();
        if (it != null)
        {
            GameObject.Destroy(it);
        }
    }

    /// <summary>
    /// Raises the size to the target's y plus 2.4 when that exceeds both 9.48 and the current size.
    /// It skips this when 1.2 times the matching width exceeds the initial x range. Example: target
    /// y 8 on a 1920×1080 screen gives 10.4 and a width near 22.2, allowed with a range of 30.
    /// </summary>
    void encapsulateTarget()
    {
        if (target != null)
        {
            float targetheight = target.transform.position.y + 2.4f;
            float width = targetheight * Screen.width / Screen.height;

            width *= 1.2f;
            float diff = _initialMaxX - _initialMinX;
            if (width > diff)
                return;

            if (targetheight > _initialCameraSize && Camera.main.orthographicSize < targetheight)
            {
                Camera.main.orthographicSize = targetheight;
            }
        }
    }

    /// <summary>
    /// Setting the left base to 5 changes the left bound in makeSureCameraIsInBounds and the range
    /// in encapsulateTarget. The size is set to 10.5 directly.
    /// </summary>
    public void SpecialCamera()
    {
        _initialMinX = 5.0f;
        Camera.main.orthographicSize = 10.5f;
    }
}
