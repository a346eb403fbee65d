/*
 * Tests the title screen, the first-launch story, skipping, the shop list and selection, the
 * Japanese texts, and click blocking during a scene change. Each test boots a fresh Game,
 * optionally with seeded prefs, and reads the screen dump; two tests reboot with keepPrefs to
 * check what the first launch saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start and the first screens: title, story, shop list.</summary>
public class StartTests
{
    [Fact]
    public void TitleBlinksItsTapTextWithTheTitleMusic()
    {
        using var game = new Game();
        Assert.Contains("BGM 00_Title", game.Screen);
        Text tap = Object.FindObjectsOfType<Text>().First(t => t.name == "Tap");
        float min = 1f, max = 0f;
        // Samples the tap text's alpha for one second at 60 frames; it must fall near 0 and rise
        // near 1.
        for (int frame = 0; frame < 60; frame++)
        {
            game.Player.Wait(1f / 60f);
            min = Mathf.Min(min, tap.color.a);
            max = Mathf.Max(max, tap.color.a);
        }
        Assert.True(min < 0.05f && max > 0.95f);
    }

    [Fact]
    public void FirstLaunchShowsTheStoryPageByPageThenTheShop()
    {
        using var game = new Game();
        // Each Page click turns one page; the click after the third page leads to the shop and
        // saves the story as seen.
        Assert.Contains("Page <story00>", game.Do("click Title"));
        Assert.Contains("Page <story01>", game.Do("click Page"));
        Assert.Contains("Page <story02>", game.Do("click Page"));
        string shop = game.Do("click Page");
        Assert.Contains("BGM 04_Normal", shop);
        Assert.Equal(1, PlayerPrefs.GetInt(Consts.SKIP_STORY));
    }

    [Fact]
    public void SkipLeavesTheStoryForTheShopAndTheNextLaunchGoesStraightThere()
    {
        using (var first = new Game())
        {
            first.Do("click Title");
            Assert.Contains("[SkillSanple]", first.Do("click Skip"));
        }
        // The reboot keeps the prefs saved by Skip, so Title goes straight to the shop with no
        // story pages.
        using var next = new Game(keepPrefs: true);
        string screen = next.Do("click Title");
        Assert.DoesNotContain("[Page]", screen);
        Assert.Contains("[SkillSanple]", screen);
    }

    [Fact]
    public void ShopListsEverySkillWithSavedLevelsAndCoinsAndSelectsTheTouchedCell()
    {
        using var game = new Game(() =>
        {
            PlayerPrefs.SetInt(Consts.SKIP_STORY, 1);
            PlayerPrefs.SetInt(Consts.COIN, 1234);
            PlayerPrefs.SetInt("DefaultPower", 3);
        });
        string shop = game.Do("click Title");
        // One [SkillSanple] line per skill: 15 cells.
        Assert.Equal(15, shop.Split('\n').Count(line => line == "[SkillSanple]"));
        Assert.Contains("Coin: 1234", shop);
        // The first cell is selected: its name, level and the price of its level 3 step.
        Assert.Contains("Name: Launch Power  {EN}\nLevel: Lv.3\nPrice: $ 300\nDescription: Raises the power", shop);
        // Selecting the third cell shows its name, level 0 and price 150.
        string third = game.Do("click SkillSanple 3");
        Assert.Contains("Name: Gauge Charge  {EN}\nLevel: Lv.0\nPrice: $ 150\nDescription: The attack gauge", third);
    }

    [Fact]
    public void SavedJapaneseShowsJapaneseTextsAndFont()
    {
        using var game = new Game(() => PlayerPrefs.SetInt(Consts.LANGUAGE, (int)PlayerStatus.Language.Japanese));
        Assert.Contains("Tap: タップして続ける  {JP}", game.Screen);
        string shop = game.Do("click Title");
        Assert.Contains("Label: スキップ  {JP}", shop);
        shop = game.Do("click Skip");
        Assert.Contains("Title: スキルショップ  {JP}", shop);
        Assert.Contains("Name: ジャンプ力  {JP}", shop);
    }

    [Fact]
    public void ClickDuringASceneChangeIsBlockedAndAClickThatGoesThroughPlaysItsSound()
    {
        using var game = new Game();
        // A click that goes through plays its OK sound together with the scene-switch sound.
        Assert.Contains("SE 00_TitleStart, 05_SceneSwitch", game.Do("click Title"));
        Game.Click("Skip");
        game.Player.Wait(0.1f);
        // This click comes 0.1 seconds into the change to the shop and is dropped, so only Skip's
        // sounds follow.
        Game.Click("Page");
        string shop = game.Do("wait 1");
        Assert.Contains("[SkillSanple]", shop);
        Assert.Contains("SE 01_OK, 05_SceneSwitch\n", shop);
    }
}
