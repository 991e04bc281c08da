/*
 * Same pause-on-enable overlay, but closing is left to a caller of CloseTuttorial, which restores
 * time and destroys the target.
 */
using UnityEngine;

public class PointerCloseTut : MonoBehaviour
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

    public void CloseTuttorial()
    {
        GenericSingleton<GameRemote>.Instance.RestoreTime();
        Destroy(target);
    }
}
