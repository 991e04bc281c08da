/*
 * Sets a background quad's material when arcade or training quads are requested, and scrolls its
 * texture with the main camera. Two UI events pick the material: arcade uses the background at the
 * event's index, and training uses the single training set, but only when isTraining is true. The
 * quad field selects the front or back material; any other value leaves the material unchanged.
 * Each Update derives the horizontal texture offset from the camera's x position.
 */
using UnityEngine;

public class QuadController : MonoBehaviour
{
    MeshRenderer mMeshRenderer;
    Vector2 position;

    MeshRenderer _MeshRenderer
    {
        get
        {
            if( mMeshRenderer == null )
            {
                mMeshRenderer = gameObject.GetComponent<MeshRenderer>();
            }

            return mMeshRenderer;
        }
    }

    //Value
    public QUAD_TYPE quad;
    public float scrollSpeed;
    public float smoothValue;

    void Start()
    {
        GenericDelegate<UiEvents.SpawnArcadeQuad>.TheEvent += CreateArcadeMaterial;
        GenericDelegate<UiEvents.SpawnTrainingQuad>.TheEvent += CreateTrainingMaterial;
    }

    void OnDestroy()
    {
        GenericDelegate<UiEvents.SpawnArcadeQuad>.TheEvent -= CreateArcadeMaterial;
        GenericDelegate<UiEvents.SpawnTrainingQuad>.TheEvent -= CreateTrainingMaterial;
    }

    void Update()
    {
        ScrollOffset();
    }

    void CreateArcadeMaterial( UiEvents.SpawnArcadeQuad eventParam )
    {
        switch (quad)
        {
            case QUAD_TYPE.FRONT_QUAD:

                // eventParam.index must lie within the backgrounds array.
                _MeshRenderer.material = GenericSingleton<BackgroundsManager>.Instance.backgrounds[eventParam.index].frontQuad;

            break;

            case QUAD_TYPE.BACK_QUAD:

                _MeshRenderer.material = GenericSingleton<BackgroundsManager>.Instance.backgrounds[eventParam.index].backQuad;

            break;

            default:
            break;
        }

    }

    void CreateTrainingMaterial( UiEvents.SpawnTrainingQuad eventparam )
    {
        if( eventparam.isTraining )
        {
            switch (quad)
            {
                case QUAD_TYPE.FRONT_QUAD:

                    _MeshRenderer.material = GenericSingleton<BackgroundsManager>.Instance.traning.frontQuad;

                break;

                case QUAD_TYPE.BACK_QUAD:

                    _MeshRenderer.material = GenericSingleton<BackgroundsManager>.Instance.traning.backQuad;

                break;

                default:
                break;
            }
        }
    }

    void ScrollOffset()
    {
        position = _MeshRenderer.material.mainTextureOffset;
        // The offset is set directly from camera x rather than accumulated: camera x 10 with
        // scrollSpeed 1 and smoothValue 20 gives 0.5. The y offset is kept as read.
        position.x = GenericSingleton<MainCamera>.Instance.transform.position.x * ( scrollSpeed / smoothValue );
        _MeshRenderer.material.mainTextureOffset = position;
    }
}
