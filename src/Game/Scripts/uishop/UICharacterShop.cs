/*
 * Character shop dialog that pages through the characters of one skin group using a grid of reused
 * buttons. Start takes the equipped group, works out the page and page count, spawns the page
 * dots, spawns maxItems buttons numbered for the current page, selects the equipped character and
 * starts a repeating preview resize. A horizontal drag shifts every button's idButton by maxItems
 * and moves the highlighted dot. Buy, equip and trial write to the CharactersManager data; buy and
 * equip also save and raise StickmanEquipt, so the swinging stickman updates. The dialog hides its
 * back button while the purchase dialog is open and closes on any AnyUIClose event with isClose
 * true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICharacterShop : Dialog<UICharacterShop>
{
    /// <summary>
    /// Index of the previewed character within shopGroup's characters. FindShopTab and
    /// DisplaySelectedItem set it, and buy, equip and trial use it.
    /// </summary>
    int selectingIndex;
    int currentPage;
    /// <summary>
    /// Declared as a float but filled from an integer division, so it only holds whole numbers.
    /// </summary>
    float maxPage;

    public Text txtCharName;
    public Image imgPreview;
    public int maxItems = 6;

    public ItemCharacter btnPrefab;
    public GameObject gridItem;
    public Image pageDot;
    public GameObject gridPage;
    public GameObject btnBack;
    public SKIN_GROUP shopGroup;
    public Animator previewAnimator;
    public GameObject fxCoinRoot;

    List<SKIN_GROUP> shopTabs = new List<SKIN_GROUP>();

    Vector2 firstTap;
    Vector2 secondTap;
    /// <summary>
    /// Minimum distance in world units between press and release for a drag to turn the page.
    /// </summary>
    public float dragRange = 0.5f;

    public static void Show()
    {
        Open();
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
    }

    public static void Hide()
    {
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
        Close();
    }

    /// <summary>
    /// TabDisplay must run before SpawnCharacterItem, because GiveIndexForItem numbers the buttons
    /// from the currentPage that FindPage sets.
    /// </summary>
    void Start()
    {
        shopGroup = GenericSingleton<CharactersManager>.Instance.data.equiptedGroup;
        TabDisplay();
        SpawnCharacterItem();
        SetPreviewNative();
        GenericDelegate<UiEvents.IAPOpen>.TheEvent += ControlButtonBack;
        GenericDelegate<UiEvents.AnyUIClose>.TheEvent += CloseSuddenly;
    }

    void OnDestroy()
    {
        GenericDelegate<UiEvents.IAPOpen>.TheEvent -= ControlButtonBack;
        GenericDelegate<UiEvents.AnyUIClose>.TheEvent -= CloseSuddenly;
    }

    void Update()
    {
        DragPage();
    }

    #region Eventhandler
    void CloseSuddenly( UiEvents.AnyUIClose eventparam )
    {
        if( eventparam.isClose )
        {
            Hide();
        }
    }
    #endregion

    public void CloseThisUI()
    {
        Hide();
    }

    /// <summary>
    /// Resets the preview to its sprite's native size at 3.2 scale, then reschedules itself every
    /// progressTime seconds so the size follows sprite changes made by DisplaySelectedItem.
    /// </summary>
    void SetPreviewNative()
    {
        imgPreview.SetNativeSize();
        imgPreview.transform.localScale = new Vector3(3.2f,3.2f);
        Invoke("DelaySetSizeAgain",GenericSingleton<GameRemote>.Instance.progressTime);
    }

    void DelaySetSizeAgain()
    {
        SetPreviewNative();
    }

    void FindPage()
    {
        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i ++ )
        {
            if( GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(
                shopGroup.ToString()
            ))
            {
                // Integer division maps the equipped index to its page: equipped 8 with maxItems 6
                // gives page 1.
                currentPage = GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted / maxItems;
                break;
            }

            else
            {
                currentPage = 0;
            }
        }

        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.catergories.Length; i ++ )
        {
            if( GenericSingleton<CharactersManager>.Instance.catergories[i].thisGroup.ToString().Equals(
                shopGroup.ToString()
            ))
            {
                // 18 characters with maxItems 6 give 3 pages; the division truncates.
                maxPage = GenericSingleton<CharactersManager>.Instance.catergories[i].characters.Length / maxItems;
            }

            else
            {
                currentPage = 0;
            }
        }

        SpawnPageDot();
    }

    void SpawnPageDot()
    {
        // Old dots destroy themselves on this event before the new set, one per page, is created.
        GenericDelegate<UiEvents.CharacterShopPageClean>.TriggerEvent( new UiEvents.CharacterShopPageClean{ isClear = true } );

        for( int i = 0; i < maxPage; i ++ )
        {
            Instantiate<Image>( pageDot, gridPage.transform );
        }

        DisplayPage();
    }

    void DisplayPage()
    {
        // Dot i is highlighted when i equals currentPage, so the child order in gridPage must
        // match the page order.
        for( int i = 0; i < gridPage.transform.childCount; i ++ )
        {
            PageDot pageTemp = gridPage.transform.GetChild(i).GetComponent<PageDot>();

            if( i == currentPage )
            {
                pageTemp.ChangeStayingSprite( true );
            }

            else
            {
                pageTemp.ChangeStayingSprite( false );
            }
        }
    }

    /// <summary>
    /// The same buttons are reused: each idButton drops by maxItems, so with maxItems 6 the ids 6
    /// to 11 on page 1 become 0 to 5.
    /// </summary>
    void MovePrevPage()
    {
        if( currentPage > 0f )
        {
            currentPage --;
            DisplayPage();
            DecreaseItemIndex( maxItems );
            RotateLeft();
            GenericSingleton<SoundManager>.Instance.PlaySfxSwipePage();
        }
    }

    void MoveNextPage()
    {
        // Stops at the last page: with maxPage 3 the pages run from 0 to 2.
        if( currentPage < maxPage - 1f )
        {
            currentPage ++;
            DisplayPage();
            IncreaseItemIndex( maxItems );
            RotateRight();
            GenericSingleton<SoundManager>.Instance.PlaySfxSwipePage();
        }
    }

    void DecreaseItemIndex( int value )
    {
        for( int i = 0; i < gridItem.transform.childCount; i ++ )
        {
            ItemCharacter itemTemp = gridItem.transform.GetChild(i).GetComponent<ItemCharacter>();
            itemTemp.idButton -= value;
            itemTemp.ItemDisplay();
        }
    }

    void IncreaseItemIndex( int value )
    {
        for( int i = 0; i < gridItem.transform.childCount; i ++ )
        {
            ItemCharacter itemTemp = gridItem.transform.GetChild(i).GetComponent<ItemCharacter>();
            itemTemp.idButton += value;
            itemTemp.ItemDisplay();
        }
    }  

    /// <summary>
    /// Press and release are compared in world space through Camera.main. A release to the right of
    /// the press goes back a page, and one to the left goes forward. Example with dragRange 0.5:
    /// press at x 2 and release at x 0.5 gives a distance of 1.5 and moves to the next page. A
    /// purely vertical drag passes the range check but moves nowhere.
    /// </summary>
    void DragPage()
    {
        if( Input.GetButtonDown("Fire1") )
        {
            firstTap = Camera.main.ScreenToWorldPoint( Input.mousePosition );
        }

        if( Input.GetButtonUp("Fire1") )
        {
            secondTap = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            float distance  = Vector2.Distance(firstTap,secondTap);

            if( distance >= dragRange )
            {
                if( secondTap.x > firstTap.x )
                {
                    MovePrevPage();
                }

                else if( secondTap.x < firstTap.x )
                {
                    MoveNextPage();
                }
            }
        }
    }

    /// <summary>
    /// Takes the equipped index from the group's owned entry; with no matching entry,
    /// selectingIndex keeps its previous value.
    /// </summary>
    void FindShopTab()
    {
        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i ++ )
        {
            if( GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(shopGroup.ToString()) )
            {
                selectingIndex = GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted;
            }
        }

        DisplaySelectedItem(selectingIndex);
    }

    void TabDisplay()
    {
        // Runs before FindPage spawns the dots, so on first opening it only acts on dots already
        // in gridPage.
        DisplayPage();
        FindPage();
    }

    void SpawnCharacterItem()
    {
        // Only maxItems buttons ever exist; paging renumbers them instead of creating more.
        for( int i = 0; i < maxItems; i ++ )
        {
            Instantiate<ItemCharacter>( btnPrefab, gridItem.transform );
        }
        GiveIndexForItem();
    }

    void GiveIndexForItem()
    {
        FindShopTab();

        for( int i = 0; i < gridItem.transform.childCount; i ++ )
        {
            ItemCharacter item = gridItem.transform.GetChild(i).GetComponent<ItemCharacter>();
            // Button i gets id i + page * maxItems: with page 1 and maxItems 6, the ids are 6 to
            // 11.
            item.idButton = i + currentPage*maxItems;
            item.ItemDisplay();
        }
    }

    //Event Hanlder
    void ControlButtonBack( UiEvents.IAPOpen eventParam )
    {
        // The back button is hidden while the purchase dialog opened from BuyCharacter is showing,
        // and restored when that dialog closes.
        if( eventParam.isOpen )
        {
            btnBack.SetActive(false);
        }

        else
        {
            btnBack.SetActive(true);
        }
    }

    /// <summary>
    /// Changes only the in-memory equipped group and index: nothing is saved, no coins are spent
    /// and no StickmanEquipt event is raised.
    /// </summary>
    public void TrialCharacter()
    {
        GenericSingleton<CharactersManager>.Instance.data.equiptedGroup = shopGroup;

        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i ++ )
        {
            if( GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(
                GenericSingleton<CharactersManager>.Instance.data.equiptedGroup.ToString()
            ))
            {
                GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted = selectingIndex;
            }
        }
    }

    public void BuyCharacter()
    {
        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.catergories.Length; i ++ )
        {
            if( !GenericSingleton<CharactersManager>.Instance.catergories[i].thisGroup.ToString().Equals(shopGroup.ToString()) )
            {
                continue;
            }

            // Only the category matching shopGroup gets past the continue. If the price at
            // selectingIndex is within curCoin, it is paid, added to unlocked and equipped in that
            // group; otherwise the purchase dialog opens.
            if( GenericSingleton<CharactersManager>.Instance.catergories[i].characters[selectingIndex].price <= GenericSingleton<TreasureManager>.Instance.curCoin )
            {
                GenericSingleton<TreasureManager>.Instance.DecreaseCoin(
                    GenericSingleton<CharactersManager>.Instance.catergories[i].characters[selectingIndex].price
                );

                for( int w = 0; w < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; w ++ )
                {
                    if( GenericSingleton<CharactersManager>.Instance.data.owneds[w].thisGroup.ToString().Equals(shopGroup.ToString()))
                    {
                        // equiptedGroup is not changed here, unlike in EquiptCharacter, so the
                        // purchase becomes the group's equipped choice without switching the
                        // active group.
                        GenericSingleton<CharactersManager>.Instance.data.owneds[w].unlocked.Add(selectingIndex);
                        GenericSingleton<CharactersManager>.Instance.data.owneds[w].equipted = selectingIndex;
                    }
                }

                GenericSingleton<CharactersManager>.Instance.SaveCharacterEquipted();
                ShowFXCoin();
                // Raised after saving, so listeners such as NodeIntro read the updated data when
                // they pick their sprites again.
                GenericDelegate<StickmanEvents.StickmanEquipt>.TriggerEvent( new StickmanEvents.StickmanEquipt{ index = selectingIndex } );
                ChildItemDisplayUI();
            }

            else
            {
                UIIAP.Show();
            }
        }
    }

    public void EquiptCharacter()
    {
        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i ++ )
        {
            if( GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(shopGroup.ToString()))
            {
                GenericSingleton<CharactersManager>.Instance.data.equiptedGroup = shopGroup;
                GenericSingleton<CharactersManager>.Instance.data.owneds[i].equipted = selectingIndex;
                GenericSingleton<CharactersManager>.Instance.SaveCharacterEquipted();
                GenericDelegate<StickmanEvents.StickmanEquipt>.TriggerEvent( new StickmanEvents.StickmanEquipt{ index = selectingIndex } );
                ChildItemDisplayUI();
            }
        }
    }

    void ChildItemDisplayUI()
    {
        for( int i = 0; i < gridItem.transform.childCount; i ++ )
        {
            ItemCharacter itemTemp = gridItem.transform.GetChild(i).GetComponent<ItemCharacter>();
            itemTemp.ItemDisplay();
        }
    }

    /// <summary>
    /// Display names indexed by character index alone, so every group shares the same list; any
    /// index shown must be below 18.
    /// </summary>
    string[] NameList = new string[]{"蜘蛛人", "忍者", "儿童蛋糕", "脾气暴躁的妈妈", "棒棒的女士",
    "小刀", "冰淇淋", "可爱的猫", "超人", "健身男孩", "大唇鱼", "牛角面包", "小丑小鸡",
    "机械师", "杯型", "勇敢的毛毛虫", "蝙蝠人", "空中狮子"};

    /// <summary>
    /// Sets the preview for indexParam in shopGroup: the name comes from NameList, the sprite from
    /// sprPreview, and the animator plays the state named after the character's name.
    /// </summary>
    public void DisplaySelectedItem( int indexParam )
    {
        selectingIndex = indexParam;

        for( int i = 0; i < GenericSingleton<CharactersManager>.Instance.catergories.Length; i ++ )
        {
            if( GenericSingleton<CharactersManager>.Instance.catergories[i].thisGroup.ToString().Equals(
                shopGroup.ToString()
            ))
            {
                txtCharName.text = NameList[indexParam];
                imgPreview.sprite = GenericSingleton<CharactersManager>.Instance.catergories[i].characters[indexParam].sprPreview;
                previewAnimator.Play(GenericSingleton<CharactersManager>.Instance.catergories[i].characters[indexParam].name);
            }
        }
    }

    /// <summary>
    /// Passes each button its slot position in the grid so it can play the page-turn animation.
    /// </summary>
    void RotateRight()
    {
        for( int i = 0; i < gridItem.transform.childCount; i ++ )
        {
            ItemCharacter character = gridItem.transform.GetChild(i).GetComponent<ItemCharacter>();
            character.OnRotateRight(i);
        }
    }

    void RotateLeft()
    {
        for( int i = 0; i < gridItem.transform.childCount; i ++ )
        {
            ItemCharacter character = gridItem.transform.GetChild(i).GetComponent<ItemCharacter>();
            character.OnRotateLeft(i);
        }
    }

    public void ShowFXCoin()
    {
        // The coin effect is spawned through the effects event at fxCoinRoot's position with no
        // rotation.
        GenericDelegate<EffectsEvents.CallEffects>.TriggerEvent(
            new EffectsEvents.CallEffects{ type = EFFECT_TYPE.FX_COINS, 
                position = fxCoinRoot.transform.position, rotation = Quaternion.identity }
        );

        GenericSingleton<SoundManager>.Instance.PlaySfxCoin();
        GenericSingleton<SoundManager>.Instance.PlaySfxOwned();
    }
}
