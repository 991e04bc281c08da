/*
 * One slot in a character shop grid, identified by idButton. ItemDisplay fills the slot from the
 * CharactersManager category whose group matches the shop's current group, choosing an equipped,
 * owned or not-owned background and a price. SelectItem broadcasts a CharacterSelected event, and
 * every slot subscribed through Start compares the index with its own id: other slots hide their
 * buy button, while the chosen slot either equips the character, if owned, or shows the buy
 * button. The Invoke-based methods briefly tilt the slot and then reset it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCharacter : MonoBehaviour
{
	Button mButton;
	public int idButton;

	public Image imgPreview;
	public Image iconCoin;
	public Text txtPrice;

	public Sprite bgEquipted;
	public Sprite bgOwned;
	public Sprite bgNotOwned;

	public GameObject btnBuy;

	/// <summary>
	/// Looks up the Button component once, on first use, and caches it in mButton.
	/// </summary>
	Button _Button
    {
        get
        {
			if (mButton == null)
				mButton = gameObject.GetComponent<Button>();
			return mButton;
        }
	}

	void Start()
	{
		GenericDelegate<UiEvents.CharacterSelected>.TheEvent += ShowTradeButton;
	}

	void OnDestroy()
	{
        GenericDelegate<UiEvents.CharacterSelected>.TheEvent -= ShowTradeButton;
	}

	void ShowTradeButton(UiEvents.CharacterSelected eventparam)
	{
		// Every slot receives the event, so the slots that were not chosen hide their buy button,
		// leaving at most the chosen slot showing one.
		if(eventparam.index != idButton)
		    ActiveTradeButton(false);
        else
            InteractiveItem();
	}

	public void ItemDisplay()
	{
		ActiveTradeButton(false);
		imgPreview.transform.localScale = new Vector3(1.6f, 1.6f, 0);

		for (int i = 0; i < GenericSingleton<CharactersManager>.Instance.catergories.Length; i++)
		{
			// Groups are matched by comparing their string forms.
			if (GenericSingleton<CharactersManager>.Instance.catergories[i].thisGroup.ToString().Equals(UICharacterShop.Instance.shopGroup.ToString()))
			{
				// A slot whose id is beyond the category's character count has no character and is
				// blanked and disabled in the else branch.
				if (idButton < GenericSingleton<CharactersManager>.Instance.catergories[i].characters.Length)
				{
					_Button.image.color = Color.white;
                    imgPreview.sprite = GenericSingleton<CharactersManager>.Instance.catergories[i].characters[idButton].sprPreview;
					imgPreview.color = Color.white;
                    imgPreview.SetNativeSize();

                    for (int w = 0; w < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; w++)
					{
						if (GenericSingleton<CharactersManager>.Instance.data.owneds[w].thisGroup.ToString().Equals(UICharacterShop.Instance.shopGroup.ToString()))
						{
							if (GenericSingleton<CharactersManager>.Instance.data.owneds[w].unlocked.Contains(idButton))
							{
								iconCoin.color = Color.clear;
								txtPrice.text = null;

								// Each owned group keeps its own equipted index, so the slot
								// counts as equipped only when that group is also the equipped
								// group. For example, index 2 equipped in another group leaves
								// this slot as merely owned. The equipped slot is not clickable.
								if (GenericSingleton<CharactersManager>.Instance.data.owneds[w].equipted == idButton && GenericSingleton<CharactersManager>.Instance.data.owneds[w].thisGroup.ToString().Equals(GenericSingleton<CharactersManager>.Instance.data.equiptedGroup.ToString()))
								{
									_Button.image.sprite = bgEquipted;
									_Button.interactable = false;
								} else
								{
									_Button.image.sprite = bgOwned;
									_Button.interactable = true;
								}
							}
							else
							{
								iconCoin.color = Color.white;
                                txtPrice.text = GenericSingleton<CharactersManager>.Instance.catergories[i].characters[idButton].price.ToString();
                                _Button.interactable = true;
								_Button.image.sprite = bgNotOwned;
							}
						}
					}
				}
				else
				{
					_Button.interactable = false;
					_Button.image.sprite = null;
					_Button.image.color = Color.clear;

					iconCoin.color = Color.clear;
					imgPreview.color = Color.clear;

					txtPrice.text = null;
				}
			}
		}
	}

	public void SelectItem()
	{
		// The shop shows the item before the event fires and the slots update.
		GenericSingleton<UICharacterShop>.Instance.DisplaySelectedItem(idButton);

        GenericDelegate<UiEvents.CharacterSelected>.TriggerEvent(new UiEvents.CharacterSelected { index = idButton });
        GenericSingleton<SoundManager>.Instance.PlaySfxClick();
	}

	void InteractiveItem()
	{
		for (int i = 0; i < GenericSingleton<CharactersManager>.Instance.data.owneds.Length; i++)
		{
			if (GenericSingleton<CharactersManager>.Instance.data.owneds[i].thisGroup.ToString().Equals(UICharacterShop.Instance.shopGroup.ToString()))
			{
				// An owned character is equipped at once. Otherwise the buy button is shown.
				if (GenericSingleton<CharactersManager>.Instance.data.owneds[i].unlocked.Contains(idButton))
				{
					ActiveTradeButton(false);
                    UICharacterShop.Instance.EquiptCharacter();
				}
				else
				{
					ActiveTradeButton(true);
				}
			}
		}
	}

    void ActiveTradeButton(bool isActive)
	{
		for (int i = 0; i < GenericSingleton<CharactersManager>.Instance.catergories.Length; i++)
		{
			if (GenericSingleton<CharactersManager>.Instance.catergories[i].thisGroup.ToString().Equals(UICharacterShop.Instance.shopGroup.ToString()))
			{
				// The buy button takes the place of the preview, so the preview is hidden while
				// the button is visible.
				if (isActive)
				{
					btnBuy.SetActive(true);
					imgPreview.color = Color.clear;
				}
				else
				{
					btnBuy.SetActive(false);
					imgPreview.color = Color.white;
				}
			}
		}
    }

	public void BuyItem()
	{
		UICharacterShop.Instance.BuyCharacter();
	}

	public void TrialItem()
	{
        UICharacterShop.Instance.TrialCharacter();
	}

	public void OnRotateRight(int delay)
	{
		// Both pending tilts are cancelled, so only the latest request runs. The delay is in
		// tenths of a second: a delay of 5 gives 0.5 s.
		CancelInvoke("StartRotateRight");
		CancelInvoke("StartRotateLeft");
		Invoke("StartRotateRight", delay / 10f);
	}

	void StartRotateRight()
	{
		transform.rotation = Quaternion.Euler(-20f, -20f, -20f);
		// The tilt lasts 0.05 s before IgnoreRotate resets it.
		Invoke("IgnoreRotate", 0.05f);
	}

	public void OnRotateLeft(int delay)
	{
		CancelInvoke("StartRotateLeft");
        CancelInvoke("StartRotateRight");
		Invoke("StartRotateLeft", delay / 10f);
	}

	void StartRotateLeft()
	{
		transform.rotation = Quaternion.Euler(20f, 20f, 20f);
		Invoke("IgnoreRotate", 0.05f);
	}

	void IgnoreRotate()
	{
		// Resets to identity, not to whatever rotation the slot had before the tilt.
		transform.rotation = Quaternion.identity;
	}
}
