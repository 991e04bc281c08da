/*
 * Drives an orthographic camera that follows a given transform and zooms when stickman state
 * events arrive. Start resets the position and size, then subscribes SwitchZoomRange, and
 * OnDestroy unsubscribes it. The isZoomIn flag is the shared state: a WINNING event sets it,
 * OnZoom reads it each frame to step orthographicSize toward one of two GameRemote sizes, and
 * PullCamera reads it to choose between clamped and offset following. OnIgnorePosition clears the
 * flag and snaps the camera back to the origin at the default size.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    Animator mAnimator;
    Camera mCamera;

    
    Camera _Camera
    {
        get
        {
            if( mCamera == null ) 
            {
                mCamera = gameObject.GetComponent<Camera>();
            }

            return mCamera;
        }
    }

    Animator _Animator
    {
        get
        {
            if( mAnimator == null ) 
            {
                mAnimator = gameObject.GetComponent<Animator>();
            }

            return mAnimator;
        }
    }

    /// <summary>
    /// Set only by a WINNING event and cleared only by OnIgnorePosition, so the zoomed-in state
    /// lasts until a CLEAN event or a direct reset.
    /// </summary>
    bool isZoomIn = false;
    
    public Vector2 minClamp;
    public Vector2 maxClamp;

    void Start()
    {
        OnIgnorePosition();
        GenericDelegate<STICKMAN_STATE>.TheEvent += SwitchZoomRange;
    }

    void OnDestroy()
    {
        GenericDelegate<STICKMAN_STATE>.TheEvent -= SwitchZoomRange;
    }

    void Update()
    {
        OnZoom();
    }

    void SwitchZoomRange( STICKMAN_STATE theparam )
    {
        switch(theparam)
        {
            case STICKMAN_STATE.WINNING:
                isZoomIn = true;
                break;
            case STICKMAN_STATE.CLEAN:
                OnIgnorePosition();
                break;
            case STICKMAN_STATE.DYING:
                _Animator.Play("camShake");
                break;
        }
    }

    /// <summary>
    /// Steps one unit per frame, so the zoom speed depends on frame rate. Example with default size
    /// 10, starting at 7.5: 8.5, 9.5, 10.5, then the else branch snaps it to exactly 10. Zooming in
    /// from 10 toward 5 stops once the size is no longer above 5.
    /// </summary>
    void OnZoom()
    {
        if( isZoomIn )
        {
            if( _Camera.orthographicSize > GenericSingleton<GameRemote>.Instance.cameraCompleteSize)
            {
                _Camera.orthographicSize --;
            }
        }
        else
        {
            if( _Camera.orthographicSize < GenericSingleton<GameRemote>.Instance.cameraDefaultSize )
            {
                _Camera.orthographicSize ++;
            }

            else
            {
                _Camera.orthographicSize = GenericSingleton<GameRemote>.Instance.cameraDefaultSize;
            }
        }
    }

    public void PullCamera( Transform paramTrans )
    {
        if( !isZoomIn )
        {
            transform.position = new Vector3( paramTrans.transform.position.x, paramTrans.position.y, GenericSingleton<GameRemote>.Instance.cameraViewRange );
            // Keeps y within minClamp.y to maxClamp.y; for x the upper bound is the x value
            // itself, so only minClamp.x takes effect.
            transform.position = new Vector3( 
            Mathf.Clamp( transform.position.x, minClamp.x, transform.position.x), 
            Mathf.Clamp( transform.position.y, minClamp.y, maxClamp.y),
            GenericSingleton<GameRemote>.Instance.cameraViewRange );
        }

        else
        {
            // While zoomed in, the camera sits 1.5 units below the target and no clamp is applied.
            transform.position = new Vector3( paramTrans.transform.position.x, paramTrans.position.y - 1.5f, GenericSingleton<GameRemote>.Instance.cameraViewRange );
        }
    }

    public void OnIgnorePosition()
    {
        isZoomIn = false;
        transform.position = new Vector3( 0,0, GenericSingleton<GameRemote>.Instance.cameraViewRange );
        _Camera.orthographicSize = GenericSingleton<GameRemote>.Instance.cameraDefaultSize;
    }
}
