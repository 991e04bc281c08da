/*
 * Exercises the character shop, the coin shop, billing packs, the SDK wrapper and character saving
 * through the same calls their buttons and platform callbacks use. Video and payment flows take
 * two steps: the request only appears in the Heard log and grants nothing. Coins are added and
 * curCoin is written to PlayerPrefs only when the test calls the matching SDKManager success
 * callback by hand. Coin and equipped-character values are checked both in memory and in their
 * saved keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact] // Job 13
    public void CharacterShop_ShowsTheEquippedPage_SelectsAndBuysAnItem()
    {
        // 150 coins cover item 1's price of 100, leaving 50 after the purchase.
        Treasure.curCoin = 150;
        UIHome.Show();
        UICharacterShop.Show();
        Wait(0.1f);
        // Six items and two dots, with the first dot active and item 0 marked equipped.
        Assert.Equal(6, Count<ItemCharacter>());
        Assert.Equal(2, Count<PageDot>());
        Assert.Equal("dotStaying", Live<PageDot>().GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("itemEquipped", Live<ItemCharacter>(0).GetComponent<UnityEngine.UI.Image>().sprite.name);

        var item = Live<ItemCharacter>(1);
        Assert.Equal("100", item.txtPrice.text);
        // Selecting an unowned item only previews it and shows the buy button; the Heard call here
        // clears earlier output, so the later check sees only the purchase sounds.
        item.SelectItem();
        Assert.Equal("忍者", UICharacterShop.Instance.txtCharName.text);
        Assert.Equal("char1_preview", UICharacterShop.Instance.imgPreview.sprite.name);
        Assert.Equal("char1", UICharacterShop.Instance.previewAnimator.state);
        Assert.True(item.btnBuy.activeSelf);
        Heard();

        // Buying equips the item at once, saves both coins and characterData, shows the coin
        // effect and switches the home intro to the new character's sprite.
        item.BuyItem();
        Assert.Equal(50, Treasure.curCoin);
        Assert.Equal(50, PlayerPrefs.GetInt("curCoin", 0));
        Assert.Equal(1, Characters.data.owneds[0].equipted);
        Assert.Contains(1, Characters.data.owneds[0].unlocked);
        Assert.Contains("\"equipted\":1", PlayerPrefs.GetString("characterData"));
        Assert.True(Shown(EFFECT_TYPE.FX_COINS));
        string heard = Heard();
        Assert.Contains("[sound] coin", heard);
        Assert.Contains("[sound] owned", heard);
        Assert.StartsWith("char1_swing", SpriteOf(Live<NodeIntro>().target.transform));
        Assert.Equal("itemEquipped", item.GetComponent<UnityEngine.UI.Image>().sprite.name);

        UICharacterShop.Instance.CloseThisUI();
        Wait(0.1f);
        Assert.False(UICharacterShop.Instance);
    }

    [Fact] // Job 13: too few coins opens the coin shop (back hidden); owned items equip; swipe; trial
    public void CharacterShop_WithoutCoinsOpensCoinShop_OwnedEquips_SwipesPages_Trial()
    {
        // No coins are given in this test, so buying item 2 opens the coin shop instead and hides
        // the back button until that shop closes.
        UICharacterShop.Show();
        Wait(0.1f);
        Live<ItemCharacter>(2).SelectItem();
        Live<ItemCharacter>(2).BuyItem();
        Assert.True(UIIAP.Instance);
        Assert.False(UICharacterShop.Instance.btnBack.activeSelf);
        Assert.DoesNotContain(2, Characters.data.owneds[0].unlocked);
        UIIAP.Instance.CloseThis();
        Assert.True(UICharacterShop.Instance.btnBack.activeSelf);

        // TrialItem equips item 2 without unlocking it; selecting the owned item 0 equips it again
        // and saves it.
        Live<ItemCharacter>(2).TrialItem();
        Assert.Equal(2, Characters.data.owneds[0].equipted);
        Live<ItemCharacter>(0).SelectItem();
        Assert.Equal(0, Characters.data.owneds[0].equipted);
        Assert.Contains("\"equipted\":0", PlayerPrefs.GetString("characterData"));

        // After the page turn the first slot holds idButton 6, matching six items per page.
        Swipe(600, 100);
        Assert.Equal(6, Live<ItemCharacter>(0).idButton);
        Assert.Equal("dotStaying", Live<PageDot>(1).GetComponent<UnityEngine.UI.Image>().sprite.name);
        Swipe(100, 600);
        Assert.Equal(0, Live<ItemCharacter>(0).idButton);
    }

    [Fact] // Job 14
    public void CoinShop_ShowsTheValues_AndPaysOnlyWhenTheVideoSucceeds()
    {
        UIIAP.Show();
        Wait(0.1f);
        // The five offers are read in slot order.
        Assert.Equal(new[] { "500", "600", "700", "800", "1000" }, Enumerable.Range(0, 5).Select(i => Live<IAPItem>(i).txtValue.text));
        Assert.Equal("看视频", Live<IAPItem>(4).txtPrice.text);
        Heard();
        // Buying slot 1 only requests a video; coins stay at 0 until the success callback grants
        // that slot's 600.
        Live<IAPItem>(1).BuyItem();
        Assert.Contains("[sdk] showVideoAd()", Heard());
        Assert.Equal(0, Treasure.curCoin);
        SDKManager.Instance.VideoSuccessCallBack("ok");
        Assert.Equal(600, Treasure.curCoin);
        Assert.Equal(600, PlayerPrefs.GetInt("curCoin", 0));
        UIIAP.Instance.CloseThis();
        Wait(0.1f);
        Assert.False(UIIAP.Instance);
    }

    [Fact] // Job 23
    public void BuyPack_AsksBilling_UnpaidGrantsNothing_PaidGrantsThePack()
    {
        var purchases = Live<PurchasesManager>();
        // The log must show both the pay request and an unpaid state, and nothing is granted
        // before the paid callback adds 1000.
        purchases.BuyIAPPack("coins_1000");
        string heard = Heard();
        Assert.Contains("[sdk] doPay()", heard);
        Assert.Contains("unpaid", heard);
        Assert.Equal(0, Treasure.curCoin);
        SDKManager.Instance.PaySuccessCallBack("paid");
        Assert.Equal(1000, Treasure.curCoin);
        Assert.Equal(1000, PlayerPrefs.GetInt("curCoin", 0));
    }

    [Fact] // Job 24
    public void Sdk_IsCreatedAtStart_AdsAndCallbacks_NativeThrottled_QuitQuits()
    {
        // The SDK object already exists by name before any call, and its start-up message is
        // already in the log.
        Assert.NotNull(GameObject.Find("sdkManager"));
        Assert.Contains("初始化SDK成功", Heard());
        var sdk = SDKManager.Instance;
        sdk.Banner(true);
        sdk.Inter();
        // A second Native call right after the first is dropped, so only one native ad line
        // appears; the wait is 40 divided by Remote.defaultTime plus 0.1, so with defaultTime 2 it
        // is 20.1, after which a call goes through.
        sdk.Native(2);
        sdk.Native(2);
        string heard = Heard();
        Assert.Contains("[sdk] showBannerAd(True)", heard);
        Assert.Contains("[sdk] showInterAd()", heard);
        Assert.Single(heard.Split('\n'), l => l.Contains("showNativeAd"));
        Wait(40 / Remote.defaultTime + 0.1f);
        sdk.Native(2);
        Assert.Contains("showNativeAd(2)", Heard());

        int watched = 0, failed = 0;
        // The failure and success callbacks each fire their own handler once, giving watched 1 and
        // failed 1.
        sdk.Video(() => watched++, () => failed++);
        sdk.VideoFailourCallBack("no");
        sdk.VideoSuccessCallBack("ok");
        Assert.Equal((1, 1), (watched, failed));
        // QuitCallBack asks the host to quit.
        sdk.QuitCallBack("");
        Assert.True(Host.QuitRequested);
    }

    [Fact] // Job 25
    public void Characters_CreateTheCharacter_SaveAndLoad_AddNormalSkinUnlocksOrPaysBack()
    {
        // Play(0) returns the player object, which is parented under the live NodeContainer.
        var player = Play(0);
        Assert.Equal("player", player.name);
        Assert.Equal(Live<NodeContainer>().transform, player.transform.parent);

        // Clearing data and reloading shows skin 3 was saved, and a first unlock leaves coins
        // untouched.
        Characters.AddNormalSkin(3);
        Characters.data = null;
        Characters.LoadCharacterEquipted();
        Assert.Contains(3, Characters.data.owneds[0].unlocked);
        Assert.Equal(0, Treasure.curCoin);

        // Adding the already owned skin 3 again pays back 300 coins instead and saves them.
        Characters.AddNormalSkin(3);
        Assert.Equal(300, Treasure.curCoin);
        Assert.Equal(300, PlayerPrefs.GetInt("curCoin", 0));
    }
}
