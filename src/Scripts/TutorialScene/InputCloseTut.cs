/*
 * Tutorial overlay that can pause time when enabled; on any Fire1 release it restores time and
 * destroys the target, whether or not it paused.
 */
using UnityEngine;

public class InputCloseTut : MonoBehaviour
{
    public bool isPause;
    public GameObject target;

    void OnEnable() 
    {
        if( isPause )
        {
            GenericSingleton<GameRemote>.Instance.StopTime();
        }
    }

    void Update()
    {
        CloseTuttorial();
    }

    void CloseTuttorial()
    {
        if( Input.GetButtonUp("Fire1") )
        {
            GenericSingleton<GameRemote>.Instance.RestoreTime();
            Destroy(target);
        }
    }
}
