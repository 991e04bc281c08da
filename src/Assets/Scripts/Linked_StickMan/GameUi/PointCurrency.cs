/*
 * Tracks progress toward the object tagged path_finish as whole units of horizontal distance and
 * mirrors the score into GameRemote. At Start it fixes the target score as the truncated x
 * distance to the finish, along with the direction to travel. Each unpaused frame it keeps the
 * furthest x reached in that direction and scores its distance from the start x. When the score
 * reaches the target it raises WINNING and removes itself; a DYING state resets the score and the
 * furthest x to the start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointCurrency : MonoBehaviour
{
    private PointCurrency mPointCurrency;
    /// <summary>
    /// Resolves to this component itself, so the Destroy call on a win removes only this script and
    /// scoring stops.
    /// </summary>
    private PointCurrency _PointCurrency
    {
        get
        {
            if (mPointCurrency == null)
            {
                mPointCurrency = gameObject.GetComponent<PointCurrency>();
            }
            return mPointCurrency;
        }
    }
    private float pointComplete, pointCurrent;
    private Vector2 localStart;
    private GameObject pathFinish;
    private bool isRightWay;
    /// <summary>
    /// Holds one entry, the furthest x reached so far in the travel direction; updates replace that
    /// entry rather than growing the list.
    /// </summary>
    private List<Vector2> xpositionHistory = new List<Vector2>();

    void Start()
    {
        GenericDelegate<STICKMAN_STATE>.TheEvent += OnResetPoint;
        SearchPathFinish();
    }
    void OnDestroy()
    {
        GenericDelegate<STICKMAN_STATE>.TheEvent -= OnResetPoint;
    }
    void Update()
    {
        CalculatePoint();
    }

    private void OnResetPoint(STICKMAN_STATE theparam)
    {
        if (theparam != STICKMAN_STATE.DYING)
            return;
        pointCurrent = 0;
        GenericSingleton<GameRemote>.Instance.pointCurrent = 0;
        // Resets the furthest point to the start x; this relies on the entry added in
        // SearchPathFinish.
        xpositionHistory.Remove(xpositionHistory[0]);
        xpositionHistory.Add(new Vector2(localStart.x, 0f));
    }

    private void CalculatePoint()
    {
        if (!GenericSingleton<GameRemote>.Instance.isPause)
        {
            if (xpositionHistory.Count > 0)
            {
                // xposition check.
                if (isRightWay)
                {
                    // Only movement in the travel direction counts; moving back leaves the stored
                    // x unchanged.
                    if (transform.position.x > xpositionHistory[0].x)
                    {
                        xpositionHistory.Remove(xpositionHistory[0]);
                        xpositionHistory.Add(new Vector2(transform.position.x, 0f));
                    }
                }
                else
                {
                    if (transform.position.x < xpositionHistory[0].x)
                    {
                        xpositionHistory.Remove(xpositionHistory[0]);
                        xpositionHistory.Add(new Vector2(transform.position.x, 0f));
                    }
                }
                // Checked before UpdatePoint, so the win fires on the frame after the score
                // reaches the target, or on the first frame if the target is 0.
                if (pointCurrent >= pointComplete)
                {
                    GenericDelegate<STICKMAN_STATE>.TriggerEvent(STICKMAN_STATE.WINNING);
                    Destroy(_PointCurrency);
                }
                else
                {
                    UpdatePoint();
                }
            }
        }
    }
    private void UpdatePoint()
    {
        if (!GenericSingleton<GameRemote>.Instance.isPause)
        {
            if (pointCurrent < pointComplete)
            {
                // Example: a start x of 2.0 and a furthest x of 14.7 give 12 after truncation.
                pointCurrent = (int)Vector2.Distance(new Vector2(xpositionHistory[0].x, 0), new Vector2(localStart.x, 0));
            }
            else
            {
                pointCurrent = pointComplete;
            }
        }
        GenericSingleton<GameRemote>.Instance.pointCurrent = pointCurrent;
    }
    private void SearchPathFinish()
    {
        pathFinish = GameObject.FindGameObjectWithTag("path_finish");
        // Example: a player at x 2.3 and a finish at 50.9 give a target of 48, because the cast
        // truncates 48.6.
        pointComplete = (int)Vector2.Distance(new Vector2(transform.position.x, 0), new Vector2(pathFinish.transform.position.x, 0));
        pointCurrent = 0;
        GenericSingleton<GameRemote>.Instance.pointCurrent = pointCurrent;
        GenericSingleton<GameRemote>.Instance.pointComplete = pointComplete;

        // If both x values are equal, neither branch runs and isRightWay keeps its default of
        // false.
        if (pathFinish.transform.position.x < transform.position.x)
        {
            isRightWay = false;
        }
        else if (pathFinish.transform.position.x > transform.position.x)
        {
            isRightWay = true;
        }
        localStart = transform.position;
        xpositionHistory.Add(new Vector2(transform.position.x, 0f));
    }

}
