/*
 * Tests the skill shop: level-ups with their confirm and not-enough dialogs, the video discount
 * and its reset, the options dialog for volumes and language, offline and failed videos, and the
 * discount, level and skill-value rules read through PlayerStatus and ShopSkillData. Most tests
 * boot through the Shop helper, which seeds prefs and clicks Title, and then read the screen dump
 * and the saved prefs. Count counts literal occurrences of a text block in a dump.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Shop actions: skill level-up, video discount, options.</summary>
public class ShopTests
{
    /// <summary>Boots straight into the shop with these coins and levels.</summary>
    static Game Shop(int coins, Action prefs = null)
    {
        var game = new Game(() =>
        {
            PlayerPrefs.SetInt(Consts.SKIP_STORY, 1);
            PlayerPrefs.SetInt(Consts.COIN, coins);
            // The extra prefs run after the coins are written, so a test can add skill levels, a
            // discount or volumes.
            prefs?.Invoke();
        });
        game.Do("click Title");
        return game;
    }

    /// <summary>
    /// Regex.Escape makes the part match literally, so the $, dots and newlines in the blocks need
    /// no quoting.
    /// </summary>
    static int Count(string screen, string part) => Regex.Matches(screen, Regex.Escape(part)).Count;

    /// <summary>
    /// The first skill at level 1 with its next price. It appears twice on screen because the first
    /// cell is both listed and selected.
    /// </summary>
    const string LAUNCH_LV1 = "Name: Launch Power  {EN}\nLevel: Lv.1\nPrice: $ 150\n";

    [Fact]
    public void LevelUpAsksFirstThenSpendsRaisesAndSaves()
    {
        using var game = Shop(500);
        Assert.Contains("Body: Level up this skill?", game.Do("click LevelUp"));
        string screen = game.Do("click No");
        Assert.Contains("Coin: 500", screen);
        // After No, no level-1 block may appear.
        Assert.Equal(0, Count(screen, LAUNCH_LV1));

        game.Do("click LevelUp");
        screen = game.Do("click Yes");
        Assert.Contains("Coin: 400", screen);
        Assert.Equal(2, Count(screen, LAUNCH_LV1));
        // Levels are saved under the skill's name as the key.
        Assert.Equal(1, PlayerPrefs.GetInt("DefaultPower"));
        Assert.Equal(400, PlayerPrefs.GetInt(Consts.COIN));
    }

    [Fact]
    public void TooFewCoinsShowsTheNotEnoughDialogOnlyAndALevelUpAskedAsItClosesStillShows()
    {
        using var game = Shop(120);
        // Selects the third cell, whose level-0 price is 150, more than the 120 coins held.
        game.Do("click SkillSanple 3");
        string screen = game.Do("click LevelUp");
        Assert.Contains("Body: Not enough coins.", screen);
        Assert.DoesNotContain("[Yes]", screen);
        // While the not-enough dialog is open, a click on LevelUp is reported as blocked by
        // DialogShadow.
        Assert.Equal("LevelUp is covered by DialogShadow\n", game.Do("click LevelUp"));

        // Asked while the backdrop fades out after the dialog has closed.
        Game.Click("Ok");
        // Waits only until the dialog object is gone, so the next clicks land while the backdrop
        // is still fading.
        Assert.True(Game.Until(1f, () => UnityEngine.Object.FindObjectsOfType<SimpleDialog>().Length == 0));
        Game.Click("SkillSanple");
        Game.Click("LevelUp");
        Assert.Contains("Body: Level up this skill?", game.Do("wait 1"));
        // SkillSanple with no index selects the first cell, costing 100, so 120 becomes 20. The
        // third skill stays at level 0.
        Assert.Contains("Coin: 20", game.Do("click Yes"));
        Assert.Equal(0, PlayerPrefs.GetInt("AttackRecoverInterval"));
        Assert.Equal(1, PlayerPrefs.GetInt("DefaultPower"));
    }

    [Fact]
    public void VideosDiscountEveryPriceUpToThirtyAndTheNextLevelUpClearsIt()
    {
        using var game = Shop(5000);
        string screen = game.Do("click Video");
        // One video takes 10 off: the first skill's price of 100 shows as 90 in the discount
        // colour, in both places.
        Assert.Equal(2, Count(screen, "Name: Launch Power  {EN}\nLevel: Lv.0\nPrice: $ 90  #FF4D4D"));
        Assert.Equal(10, PlayerPrefs.GetInt(Consts.SKILL_DISCOUNT));
        game.Do("click Video");
        screen = game.Do("click Video");
        // Three videos reach the cap of 30, so 100 shows as 70 and the Video button turns off.
        Assert.Equal(2, Count(screen, "Name: Launch Power  {EN}\nLevel: Lv.0\nPrice: $ 70  #FF4D4D"));
        Assert.Contains("[Video] (off)", screen);
        Assert.DoesNotContain("Discount:", screen);

        game.Do("click LevelUp");
        screen = game.Do("click Yes");
        // The level-up is charged at the discounted 70, so 5000 becomes 4930, and the discount is
        // cleared.
        Assert.Contains("Coin: 4930", screen);
        Assert.Equal(0, PlayerPrefs.GetInt(Consts.SKILL_DISCOUNT));
        Assert.DoesNotContain("#FF4D4D", screen);
        Assert.Contains("[Video]\n", screen);
    }

    [Fact]
    public void OptionsPreviewVolumesSaveLanguageAndVolumesOrCancelBack()
    {
        using var game = Shop(0, () => PlayerPrefs.SetFloat(Consts.BGM_VOLUME, 0.5f));
        string screen = game.Do("click Option");
        Assert.Contains("[English] (off)", screen);
        Assert.Contains("BGM = 0.50", screen);
        // The played BGM level is the slider times 0.6: 0.2 gives 0.12, the saved 0.5 gives 0.30
        // and 0.8 gives 0.48. SE plays at its slider value.
        Assert.Contains("BGM 04_Normal @0.12", game.Do("set BGM 0.2"));
        // Cancel drops the preview and returns to the saved 0.5.
        Assert.Contains("BGM 04_Normal @0.30", game.Do("click Cancel"));

        game.Do("click Option");
        game.Do("set BGM 0.8");
        game.Do("set SE 0.4");
        game.Do("click Chinese");
        // Ok applies the volumes and the language together and saves all three.
        screen = game.Do("click Ok");
        Assert.Contains("BGM 04_Normal @0.48", screen);
        Assert.Contains("SE 01_OK @0.40", screen);
        Assert.Contains("Title: 技能商店  {CN}", screen);
        Assert.Equal(2, Count(screen, "Name: 起跳力  {CN}"));
        Assert.Contains("Description: 提高第一次起跳的力量。  {CN}", screen);
        Assert.Equal((int)PlayerStatus.Language.Chinese, PlayerPrefs.GetInt(Consts.LANGUAGE));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat(Consts.BGM_VOLUME), 3);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat(Consts.SE_VOLUME), 3);
    }

    [Fact]
    public void ALanguageChangeAlsoReachesTheHiddenDiscountHint()
    {
        using var game = Shop(5000, () => PlayerPrefs.SetInt(Consts.SKILL_DISCOUNT, 20));
        // A saved 20 plus one video reaches 30, so the hint is hidden when the language changes.
        Assert.DoesNotContain("Discount:", game.Do("click Video"));
        game.Do("click Option");
        game.Do("click Japanese");
        game.Do("click Ok");
        game.Do("click LevelUp");
        string screen = game.Do("click Yes");
        // The hint is shown again after the level-up clears the discount, and no English text
        // remains, so the hidden hint was translated too.
        Assert.Contains("Discount:", screen);
        Assert.DoesNotContain("{EN}", screen);
    }

    [Fact]
    public void OfflineVideoShowsTheCheckNetworkDialogOnly()
    {
        using var game = Shop(0);
        Application.internetReachability = NetworkReachability.NotReachable;
        string screen = game.Do("click Video");
        Assert.Contains("Body: Please check your network connection.", screen);
        Assert.DoesNotContain("#FF4D4D", game.Do("click Ok"));
        Assert.Equal(0, PlayerPrefs.GetInt(Consts.SKILL_DISCOUNT));

        // Each caller hears its own refusal.
        bool? watched = null;
        // A direct PlayVideo call made while offline gets its own dialog and a false callback once
        // that dialog is closed.
        Singleton<VideoController>.I.PlayVideo(isSuccess => watched = isSuccess);
        game.Do("wait 1");
        game.Do("click Ok");
        Assert.False(watched);
    }

    [Fact]
    public void SkippedVideoChangesNothingAndAFailedOneOffersARetry()
    {
        using var game = Shop(0);
        // Advertisement.TestResult sets the outcome of the next video.
        Advertisement.TestResult = ShowResult.Skipped;
        string screen = game.Do("click Video");
        Assert.DoesNotContain("Body:", screen);
        Assert.DoesNotContain("#FF4D4D", screen);

        Advertisement.TestResult = ShowResult.Failed;
        // A failed video offers a retry; No leaves the price at full.
        Assert.Contains("Body: The video could not be played. / Try again?", game.Do("click Video"));
        Assert.DoesNotContain("#FF4D4D", game.Do("click No"));

        game.Do("click Video");
        // The result is set before Yes, so the retried video finishes and gives the 10 discount.
        Advertisement.TestResult = ShowResult.Finished;
        Assert.Contains("Price: $ 90  #FF4D4D", game.Do("click Yes"));
        Assert.Equal(10, PlayerPrefs.GetInt(Consts.SKILL_DISCOUNT));
    }

    [Fact]
    public void DiscountStepsByTenUpToThirtyAndPricesRoundDown()
    {
        using var game = new Game();
        PlayerStatus status = Singleton<PlayerStatus>.I;
        // Four steps of 10 would make 40; the value stops at SKILL_DISCOUNT_MAX.
        for (int i = 0; i < 4; i++) status.AddDiscount();
        Assert.Equal(Consts.SKILL_DISCOUNT_MAX, status.DiscountValue);

        var data = new ShopSkillData(SkillManager.SKILL_TYPE.Rich, "", "", 25, 0, null);
        data.SetDiscount(30);
        // A price of 25 at 30 off is 17.5, which rounds down to 17.
        Assert.Equal(17, data.FinialPrice);
        // Setting the new level and price also removes the discount, so the price is back to 25.
        data.RefreshDataAndClearDiscount(1, 25);
        Assert.False(data.IsDiscounted());
        Assert.Equal(25, data.FinialPrice);
    }

    [Fact]
    public void LevelStopsAtTenWhereTheShopShowsMax()
    {
        using var game = Shop(5000, () => PlayerPrefs.SetInt("DefaultPower", 9));
        // Going from level 9 to 10 costs 1500 here: 5000 becomes 3500. At the cap the price shows
        // as --- in grey and LevelUp turns off.
        game.Do("click LevelUp");
        string screen = game.Do("click Yes");
        Assert.Equal(2, Count(screen, "Level: Lv.Max\nPrice: ---  #808080"));
        Assert.Contains("[LevelUp] (off)", screen);
        Assert.Contains("Coin: 3500", screen);

        // A SkillUp at the cap neither raises the level nor takes the 100 coins.
        Singleton<PlayerStatus>.I.SkillUp(SkillManager.SKILL_TYPE.DefaultPower, 100);
        Assert.Equal(Consts.SKILL_MAX_LEVEL, PlayerPrefs.GetInt("DefaultPower"));
        Assert.Equal(3500, Singleton<PlayerStatus>.I.Coin);
    }

    [Fact]
    public void SkillValuesFollowTheSavedAndRaisedLevels()
    {
        using var game = new Game(() =>
        {
            PlayerPrefs.SetInt("SpeedLimit", 4);
            PlayerPrefs.SetInt("AttackCount", 1);
            PlayerPrefs.SetInt(Consts.COIN, 1000);
        });
        PlayerStatus status = Singleton<PlayerStatus>.I;
        // SpeedLimit at level 4 gives 20, and AttackCount at level 1 gives 0.
        Assert.Equal(20f, status.GetSkillValueByType(SkillManager.SKILL_TYPE.SpeedLimit));
        Assert.Equal(0f, status.GetSkillValueByType(SkillManager.SKILL_TYPE.AttackCount));
        // SkillUp raises AttackCount to level 2, whose value is 1, and takes the given 300 coins:
        // 1000 becomes 700.
        status.SkillUp(SkillManager.SKILL_TYPE.AttackCount, 300);
        Assert.Equal(1f, status.GetSkillValueByType(SkillManager.SKILL_TYPE.AttackCount));
        Assert.Equal(700, status.Coin);
    }
}
