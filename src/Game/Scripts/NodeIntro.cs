/*
 * Draws a rope from this object to a target body each frame and keeps that body's look in step
 * with its swing and the equipped character. Start places the target at defaultPosition, caches
 * its Rigidbody2D, adds a ShadowCreator and picks sprites; later StickmanEquipt events pick them
 * again. Each Update sets the two rope points, turns the target's up axis toward this anchor and
 * flips its facing from the sign of its horizontal velocity, briefly showing the non-swinging
 * sprite.
 */
using UnityEngine;

public class NodeIntro : MonoBehaviour
{
    LineRenderer mLineRenderer;
    SpriteRenderer mSprite;
    Rigidbody2D targetBody;

    LineRenderer _LineRenderer
    {
        get
        {
            if( mLineRenderer == null )
            {
                mLineRenderer = gameObject.GetComponent<LineRenderer>();
            }

            return mLineRenderer;
        }
    }

    /// <summary>
    /// Cached from the target object rather than from this one, so target must be set before first
    /// use.
    /// </summary>
    SpriteRenderer _Sprite
    {
        get
        {
            if( mSprite == null )
            {
                mSprite = target.gameObject.GetComponent<SpriteRenderer>();
            }

            return mSprite;
        }
    }

    public GameObject target;
    public Vector3 defaultPosition;
    public float lineWidth;
    
    Sprite sprSwinging;
    Sprite sprNotSwinging;
    bool isFaceRight;
    int swingingOrder;

    void Start()
    {
        SetupTargetPosition();
        SetupTargetSprite();
        GenericDelegate<StickmanEvents.StickmanEquipt>.TheEvent += ChangeTargetSprite;
    }

    void Update()
    {
        RenderRope();
    }

    void OnDestroy()
    {
        GenericDelegate<StickmanEvents.StickmanEquipt>.TheEvent -= ChangeTargetSprite;
    }


    void RenderRope()
    {
        _LineRenderer.SetPosition(0, transform.position);
        _LineRenderer.SetPosition(1, target.transform.position);
        _LineRenderer.startWidth = lineWidth;

        // Pointing the up axis at the anchor makes the target hang along the rope at any angle.
        target.transform.up = transform.position - target.transform.position;
        AutoFlipFace();
    }

    /// <summary>
    /// The two checks run in sequence, but at most one flip happens per call: with isFaceRight true
    /// and velocity.x 2, the first check flips and clears the flag, then 2 &lt; 0 fails. Zero
    /// velocity never flips.
    /// </summary>
    void AutoFlipFace()
    {
        if( isFaceRight )
        {
            if( targetBody.velocity.x > 0 )
            {
                FlipFace();
            }
        }

        if( !isFaceRight )
        {
            if( targetBody.velocity.x < 0 )
            {
                FlipFace();
            }
        }
    }

    void FlipFace()
    {
        isFaceRight =! isFaceRight;
        Vector3 scaleResult = target.transform.localScale;
        scaleResult.x *= -1;
        target.transform.localScale = scaleResult;
        _Sprite.sprite = sprNotSwinging;
        // After half a second DelaySwing reruns SetupTargetSprite, which picks a fresh random
        // swinging sprite.
        Invoke("DelaySwing",0.5f);
    }

    void DelaySwing()
    {
        SetupTargetSprite();
    }

    void SetupTargetPosition()
    {
        target.transform.position = defaultPosition;
        // AutoFlipFace reads targetBody every frame, so this must run in Start before the first
        // Update.
        targetBody = target.GetComponent<Rigidbody2D>();
        target.gameObject.AddComponent<ShadowCreator>();
    }

    void ChangeTargetSprite( StickmanEvents.StickmanEquipt eventParam )
    {
        SetupTargetSprite();
    }

    void SetupTargetSprite()
    {
        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i ++ )
        {
            if( GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(
                GenericSingleton<CharactersManager>.Instance.data.equiptedGroup.ToString()
            ))
            {
                for( int w = 0; w < GenericSingleton<CharactersManager>.Instance.catergories.Length; w ++ )
                {
                    if( GenericSingleton<CharactersManager>.Instance.catergories[w].thisGroup.ToString().Equals(
                        GenericSingleton<CharactersManager>.Instance.data.equiptedGroup.ToString()
                    ))
                    {
                        // Random.Range with int arguments excludes the upper bound, so with three
                        // swinging sprites this picks 0, 1 or 2.
                        swingingOrder = Random.Range(0, 
                        GenericSingleton<CharactersManager>.Instance.catergories[w].characters[
                                GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted
                                ].sprSwinging.Length 
                            );
                        sprSwinging = GenericSingleton<CharactersManager>.Instance.catergories[w].characters
                            [
                                GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted
                            ].sprSwinging[swingingOrder];
                        sprNotSwinging = GenericSingleton<CharactersManager>.Instance.catergories[w].characters
                            [
                                GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted
                            ].sprNotSwinging;
                        _Sprite.sprite = sprSwinging;
                    }
                }
            }
        }
    }
}
