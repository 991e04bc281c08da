/*
 * Draws a two-point LineRenderer rope from this object to a target transform each frame, and hides
 * it when there is no target.
 */
using UnityEngine;

public class RopeController : MonoBehaviour
{
    private LineRenderer mLineRenderer;
    private LineRenderer _LineRenderer
    {
        get
        {
            if (mLineRenderer == null)
            {
                mLineRenderer = gameObject.GetComponent<LineRenderer>();
            }
            return mLineRenderer;
        }
    }
    private Transform ropeRect;
    void Start()
    {
        SetupRope();
    }
    void Update()
    {
        CreateRope();
    }
    /// <summary>
    /// Width and sorting order are read from GameRemote once, at Start.
    /// </summary>
    private void SetupRope()
    {
        _LineRenderer.startWidth = GenericSingleton<GameRemote>.Instance.ropeWidth;
        _LineRenderer.sortingOrder = GenericSingleton<GameRemote>.Instance.ropeOrder;
    }
    private void CreateRope()
    {
        if (ropeRect != null)
        {
            // Both ends are rewritten every frame so the rope follows moving ends; with no target,
            // both ends collapse onto this object before the renderer is disabled.
            _LineRenderer.SetPosition(0, transform.position);
            _LineRenderer.SetPosition(1, ropeRect.position);
        }
        else
        {
            _LineRenderer.SetPosition(0, transform.position);
            _LineRenderer.SetPosition(1, transform.position);
            _LineRenderer.enabled = false;
        }
    }
    public void ClearRope()
    {
        ropeRect = null;
    }
    /// <summary>
    /// Enables the renderer at once; the positions are filled in on the next Update.
    /// </summary>
    public void MakeRopeRect(Transform transParam)
    {
        _LineRenderer.enabled = true;
        ropeRect = transParam;
    }
}
