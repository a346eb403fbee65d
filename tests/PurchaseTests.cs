/*
 * Tests the coin store reached from the shop: the pack list, confirming and cancelling a purchase,
 * paid and unpaid answers, restoring, offline refusals, and completions with ids that match no
 * pack. Each test uses the Store helper, which seeds saved prefs, boots the game, then clicks
 * Title and Store, so every test starts on the store screen. Assertions read the text dump of the
 * screen in Game.Screen or the value a Do step returns, and check saved PlayerPrefs afterwards.
 * The Masked property detects the fading backdrop by its Shadow image.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The coin store: listing, buying, restoring, offline.</summary>
public class PurchaseTests
{
    /// <summary>Boots with the story seen and these coins, and opens the store from the shop.</summary>
    static Game Store(int coin, PlayerStatus.Language language = PlayerStatus.Language.Other)
    {
        // The setup callback writes prefs before the game boots. SKIP_STORY set to 1 makes the
        // Title click land on the shop, not the story.
        var game = new Game(() =>
        {
            PlayerPrefs.SetInt(Consts.SKIP_STORY, 1);
            PlayerPrefs.SetInt(Consts.COIN, coin);
            PlayerPrefs.SetInt(Consts.LANGUAGE, (int)language);
        });
        game.Do("click Title");
        game.Do("click Store");
        return game;
    }

    [Fact]
    public void StoreListsSixPacksInTheSavedLanguageWithTheCoinsOwnedAndBackReturnsToTheShop()
    {
        using var game = Store(1234, PlayerStatus.Language.Japanese);
        string store = game.Screen;
        // Each pack puts one line reading exactly [PurchaseItem] into the dump, so counting those
        // lines counts the packs.
        Assert.Equal(6, store.Split('\n').Count(line => line == "[PurchaseItem]"));
        Assert.Contains("Title: コインショップ  {JP}\nCoinLabel: コイン  {JP}\nCoin: 1234\n", store);
        // The first pack has no bonus, so its bonus text is hidden.
        Assert.Contains("Icon <store_icon_0>\nCoin: 100\nPrice: ¥120  {JP}\n[PurchaseItem]\nIcon <store_icon_1>\nCoin: 500\nBounes: +50\nPrice: ¥600  {JP}\n", store);
        Assert.Contains("Icon <store_icon_5>\nCoin: 10000\nBounes: +3000\nPrice: ¥12000  {JP}\n", store);
        string shop = game.Do("click Back");
        Assert.Contains("[SkillSanple]", shop);
        Assert.DoesNotContain("[PurchaseItem]", shop);
    }

    [Fact]
    public void BuyingAsksToConfirmAndTheUnpaidAnswerUnmasksAndFailsWithoutCoinsAndTheNextDialogStillShows()
    {
        using var game = Store(107);
        // Click indices are 1-based: PurchaseItem 3 is the third pack, the 1000 coin one with a
        // bonus of 150.
        Assert.Contains("Description: Buy 1000 coins (+150 bonus)?", game.Do("click PurchaseItem 3"));
        Assert.DoesNotContain("Description:", game.Do("click No"));
        game.Do("click PurchaseItem 3");
        // Game.Click does not advance time the way Do does, so the mask can be observed while the
        // answer is still pending.
        Game.Click("Yes");
        Assert.True(Game.Until(1f, () => Masked));
        string screen = game.Do("wait 1");
        // After the unpaid answer the mask is gone and the coins are unchanged, both on screen and
        // in prefs.
        Assert.False(Masked);
        Assert.Contains("Body: The purchase failed.", screen);
        // Only one SimpleDialog may exist, and it must sit under DialogRoot even though it opened
        // while the confirm dialog was closing.
        Assert.Equal("DialogRoot", Object.FindObjectsOfType<SimpleDialog>().Single().transform.parent.name);
        Assert.Contains("Coin: 107\n", screen);
        Assert.Equal(107, PlayerPrefs.GetInt(Consts.COIN));
        // The failed dialog came while the confirm dialog's backdrop faded out: it closes, and the
        // shop's dialogs after it still show and answer.
        Assert.DoesNotContain("Body:", game.Do("click Ok"));
        game.Do("click Back");
        Assert.Contains("Body: Level up this skill?", game.Do("click LevelUp"));
        // The first skill's level-up costs 100, so 107 becomes 7; this proves the shop's dialog
        // still answers.
        Assert.Contains("Coin: 7\n", game.Do("click Yes"));
    }

    [Fact]
    public void PaidPurchaseAddsCoinsAndBonusSavesThemAndThanks()
    {
        using var game = Store(7);
        // Makes the purchase succeed. Pack 2 gives 500 coins plus a bonus of 50, so 7 becomes 557.
        Native.Pays = true;
        game.Do("click PurchaseItem 2");
        string screen = game.Do("click Yes");
        Assert.Contains("Coin: 557\n", screen);
        Assert.Contains("Body: Thank you for your purchase!", screen);
        Assert.Equal(557, PlayerPrefs.GetInt(Consts.COIN));
    }

    [Fact]
    public void RestoreShowsTheConnectingMaskUntilTheCheckFinishes()
    {
        using var game = Store(7);
        Game.Click("Restore");
        // Until polls for up to one second until the connecting message appears.
        Assert.True(Game.Until(1f, () => game.Screen.Contains("Message: Connecting...")));
        string screen = game.Do("wait 1");
        Assert.DoesNotContain("Message:", screen);
        Assert.False(Masked);
    }

    [Fact]
    public void OfflineBuyingOrRestoringShowsOnlyTheCheckNetworkDialog()
    {
        using var game = Store(7);
        // With no network, buying and restoring must stop before any confirm dialog or mask
        // appears.
        Application.internetReachability = NetworkReachability.NotReachable;
        string buy = game.Do("click PurchaseItem 2");
        Assert.Contains("Body: Please check your network connection.", buy);
        Assert.DoesNotContain("Description:", buy);
        game.Do("click Ok");
        string restore = game.Do("click Restore");
        Assert.Contains("Body: Please check your network connection.", restore);
        Assert.DoesNotContain("Message:", restore);
        Assert.False(Masked);
    }

    [Fact]
    public void PurchaseCompletedWithAnUnknownOrEmptyProductIdFailsWithoutCoins()
    {
        using var game = Store(7);
        PurchaseScene scene = Object.FindObjectsOfType<PurchaseScene>().Single();
        // Both an id that matches no pack and an empty id must end in the failure dialog with no
        // coins added.
        foreach (string productID in new[] { "com.example.unknown", "" })
        {
            // Calls the completion handler directly, without the store flow.
            scene.OnPurchaseCompleted(productID);
            string screen = game.Do("wait 1");
            Assert.Contains("Body: The purchase failed.", screen);
            Assert.Contains("Coin: 7\n", screen);
            game.Do("click Ok");
        }
        Assert.Equal(7, PlayerPrefs.GetInt(Consts.COIN));
    }

    /// <summary>The fade manager's backdrop, which masks the screen.</summary>
    static bool Masked => Object.FindObjectsOfType<Image>().Any(image => image.name == "Shadow");
}
