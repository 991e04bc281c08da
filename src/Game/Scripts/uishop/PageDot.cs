/*
 * Shop page indicator that swaps between a default and a highlighted sprite, and destroys itself
 * when a CharacterShopPageClean event arrives with isClear true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageDot : MonoBehaviour
{
    Image mImage;

    Image _Image
    {
        get
        {
            if( mImage == null )
            {
                mImage = gameObject.GetComponent<Image>();
            }

            return mImage;
        }
    }

    public Sprite sprDefault;
    public Sprite sprStaying;

    void Start()
    {
        GenericDelegate<UiEvents.CharacterShopPageClean>.TheEvent += ClearThis;
    }

    void OnDestroy()
    {
        GenericDelegate<UiEvents.CharacterShopPageClean>.TheEvent -= ClearThis;
    }

    /// <summary>
    /// The shop raises this event before spawning a new set of dots, so each rebuild removes the
    /// previous ones.
    /// </summary>
    void ClearThis( UiEvents.CharacterShopPageClean eventparam )
    {
        if( eventparam.isClear )
        {
            Destroy(gameObject);
        }
    }

    public void ChangeStayingSprite( bool isStaying )
    {
        if( isStaying )
        {
            _Image.sprite = sprStaying;
        }

        else
        {
            _Image.sprite = sprDefault;
        }
    }
}
