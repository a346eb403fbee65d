/*
 * Tests a run on the stage: the tutorial, launching and floor bounces, the dive, items, walls,
 * clearing, the game-over dialog with its video bonus, skill effects, and the StagePointManager
 * status sequence. The Stage helper seeds Unity's random generator before booting and then clicks
 * Title and Go, so spawns and wall timing repeat between runs. Several tests drive Character
 * directly, with SetCollidedEffectX, SetCollidedBounce or ChangeStateWithData, to reach a wall or
 * a game over without waiting for one. Timing comes from game.Player.Wait, Do("wait n") and
 * Game.Until polls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stage: a run from launch to clear or game over, and the game-over dialog.</summary>
public class StageTests
{
    /// <summary>Boots into the stage with a fixed random seed, so that runs repeat.</summary>
    static Game Stage(bool tutorialSeen = true, Action prefs = null, int seed = 7)
    {
        // The seed must be set before the game boots, or the spawns of one run would differ from
        // the next.
        UnityEngine.Random.InitState(seed);
        var game = new Game(() =>
        {
            PlayerPrefs.SetInt(Consts.SKIP_STORY, 1);
            PlayerPrefs.SetInt(Consts.SKIP_TUTORAL, tutorialSeen ? 1 : 0);
            prefs?.Invoke();
        });
        game.Do("click Title");
        game.Do("click Go");
        return game;
    }

    /// <summary>
    /// Returns null when no object of the type exists, which the Until polls rely on.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

    static Character Chara => Find<Character>();

    static void MaxSkills()
    {
        // Writes the cap under each skill type's name, the same keys the shop saves levels under.
        foreach (SkillManager.SKILL_TYPE type in Enum.GetValues(typeof(SkillManager.SKILL_TYPE)))
            PlayerPrefs.SetInt(type.ToString(), Consts.SKILL_MAX_LEVEL);
    }

    [Fact]
    public void TutorialShowsTwoMessagesWhileTapsDoNotLaunchThenIsSavedAsDone()
    {
        using (var game = Stage(tutorialSeen: false))
        {
            Assert.Contains("BGM 01_Stage", game.Screen);
            Assert.Contains("Text: Tap to jump off.", game.Screen);
            Assert.Contains("Text: When the gauge reaches 100,", game.Do("tap"));
            // The second tap closes the tutorial without launching: the distance stays 0 and the
            // tutorial is already saved as seen.
            Assert.DoesNotContain("Text:", game.Do("tap"));
            Assert.Equal(0, Chara.MovedDistance);
            Assert.Equal(1, PlayerPrefs.GetInt(Consts.SKIP_TUTORAL));
            game.Do("tap");
            Assert.True(Chara.MovedDistance > 0);
        }
        // keepPrefs reboots with the saved prefs, so Go shows no tutorial text.
        using var next = new Game(keepPrefs: true);
        next.Do("click Title");
        Assert.DoesNotContain("Text:", next.Do("click Go"));
    }

    [Fact]
    public void TapLaunchesAndEachFloorBounceCostsPowerWhileTheWorldScrolls()
    {
        using var game = Stage();
        Character chara = Chara;
        Transform layer = Find<StageLayer>().transform;
        float layerX = layer.position.x;
        game.Do("tap");
        // Power starts at 50 and each floor bounce takes 2: 50, then 48, then 46.
        Assert.True(Game.Until(3f, () => chara.DisplayPower < 50f));
        Assert.Contains("Speed: 48\n", game.Screen);
        Assert.True(Game.Until(3f, () => chara.DisplayPower < 48f));
        Assert.Equal(46f, chara.DisplayPower);
        Assert.Contains("Distance: ", game.Screen);
        Assert.True(layer.position.x < layerX);
        // The background material's _ScrollX rises as the world moves, and the layer moves left.
        Assert.True(Find<CustomUVScrollAndBlur>().GetComponent<SpriteRenderer>().material.GetFloat("_ScrollX") > 0f);
        Assert.True(Game.Until(3f, () => Find<StageFrontBuilding>() != null));
    }

    [Fact]
    public void FullGaugeTapDivesAndTheLandingBouncesHigherWithoutTheFloorsLoss()
    {
        // A maxed AttackRecoverInterval lets the gauge fill within the poll limit.
        using var game = Stage(prefs: () => PlayerPrefs.SetInt(SkillManager.SKILL_TYPE.AttackRecoverInterval.ToString(), Consts.SKILL_MAX_LEVEL));
        Character chara = Chara;
        game.Do("tap");
        Assert.True(Game.Until(12f, () => game.Screen.Contains("Gauge: 100/100")));
        // Waits for the character to be rising, above y 0 and not in an action, so the tap starts
        // a dive.
        Assert.True(Game.Until(3f, () => !chara.IsInAction() && chara.MoveSpeed.y + chara.GritySpeed.y > 0f && chara.transform.position.y > 0f));
        float power = chara.DisplayPower;
        // A touch and a single frame: the gauge empties at once and the action begins.
        Engine.Touch();
        Engine.Frame();
        Assert.Contains("Gauge: 0/100", game.Screen);
        Assert.True(chara.IsInAction());
        Assert.True(Game.Until(2f, () => !chara.IsInAction()));
        Assert.Equal(power, chara.DisplayPower);
        // The landing after a dive keeps the power and bounces with at least 10 times 1.2 plus 1,
        // which is 13.
        Assert.True(chara.MoveSpeed.y >= 10f * 1.2f + 1f);
        Assert.True(Game.Until(1f, () => !game.Screen.Contains("Gauge: 0/100")));
    }

    [Fact]
    public void ItemsComeAheadAndGoBehindCoinsPayAndARocketLiftsThenBombs()
    {
        using var game = Stage();
        game.Do("tap");
        Assert.True(Game.Until(8f, () => Find<Coin>() != null));
        Coin coin = Find<Coin>();
        // Coins spawn at x of 4.79 or more and are gone within five seconds.
        Assert.True(coin.transform.position.x >= 4.79f);
        Assert.True(Game.Until(5f, () => coin == null));
        Assert.True(Game.Until(20f, () => game.Screen.Contains("StageGetCoin: + 10 Coin")));

        Character chara = Chara;
        var data = Resources.Load<SupporterDataCreator>("Data/0/SupporterList").SupporterItemList.First(d => d.State == Character.STATE.Rocket);
        float y = chara.transform.position.y;
        // Spawns a rocket at the character and makes its finish callback destroy it.
        var rocket = Utils.CreateGoWithWorldPosAndGetCompnent<Supporter>("Prefabs/Stage/Supporter/Rocket", Find<SupporterManager>().transform, chara.transform.position);
        rocket.Setup(data, s => UnityEngine.Object.Destroy(s.gameObject));
        game.Player.Wait(0.3f);
        Assert.True(chara.transform.position.y > y);
        Assert.Contains(chara.GetComponentsInChildren<Transform>(), t => t.name == "Fire");
        // In the next 0.6 seconds the rocket sound, then the bomb, play, the Fire child is removed
        // and an effect spawns.
        string screen = game.Do("wait 0.6");
        Assert.Contains("11_Rocket", screen);
        Assert.Contains("08_Bomb", screen);
        Assert.DoesNotContain(chara.GetComponentsInChildren<Transform>(), t => t.name == "Fire");
        Assert.NotNull(Find<OneShotEffect>());
    }

    [Fact]
    public void WallsLetEnoughPowerThroughLoadTheNextStageAndStopTooLittle()
    {
        using (var game = Stage())
        {
            Character chara = Chara;
            game.Do("tap");
            Assert.True(Game.Until(15f, () => Find<StagePointWall>() != null));
            Assert.True(chara.DisplayPower >= 20f);
            // An EffectX of -3 on the floor marks that the next stage has loaded.
            Assert.True(Game.Until(5f, () => Find<Floor>().GetInfo().EffectX == -3f));
            Assert.DoesNotContain("GameOver", game.Screen);
        }
        using (var game = Stage())
        {
            Character chara = Chara;
            game.Do("tap");
            Assert.True(Game.Until(15f, () => Find<StagePointWall>() != null));
            // Sets the power to 15, below what the wall needs, so the run ends near 40 to 44 m.
            chara.SetCollidedEffectX(15f - chara.DisplayPower);
            string screen = game.Do("wait 3");
            Assert.Contains("GameOver: GAME OVER", screen);
            Assert.InRange(chara.MovedDistance, 40.0, 44.0);
        }
    }

    [Fact]
    public void PastTheLastWallTheRunClears()
    {
        // Seed 2 with every skill maxed reaches past the last wall within 60 seconds, beyond 180
        // m.
        using var game = Stage(prefs: MaxSkills, seed: 2);
        game.Do("tap");
        Assert.True(Game.Until(60f, () => Find<GameOverDialog>() != null));
        string screen = game.Do("wait 1");
        Assert.Contains("BGM 03_Clear", screen);
        Assert.Contains("Clear: CLEAR!", screen);
        Assert.True(Chara.MovedDistance > 180);
    }

    [Fact]
    public void GameOverDialogRetriesOrShopsWithTheCoinsAndVideosAddUpToThirtyPercent()
    {
        using var game = Stage();
        Character chara = Chara;
        game.Do("tap");
        chara.OnGetCoin(100);
        // A change of -100 takes all power, so the game-over dialog follows.
        chara.SetCollidedEffectX(-100f);
        string screen = game.Do("wait 1");
        Assert.Contains("BGM 02_GameOver", screen);
        Assert.Contains("GameOver: GAME OVER", screen);
        Assert.Contains("Coin: 100\n", screen);
        // The distance line appears twice, matching the character's distance to one decimal.
        Assert.Equal(2, screen.Split('\n').Count(line => line == string.Format("Distance: {0:0.0} m", chara.MovedDistance)));
        game.Do("click Watch");
        game.Do("click Watch");
        screen = game.Do("click Watch");
        // Three videos add 30 percent: 100 becomes 130, shown in the bonus colour, and Watch turns
        // off.
        Assert.Contains("Coin: 130  #FFD933", screen);
        Assert.Contains("[Watch] (off)", screen);

        screen = game.Do("click Retry");
        // Retry saves the total and restarts at 0.0 m with the stage music.
        Assert.Equal(130, PlayerPrefs.GetInt(Consts.COIN));
        Assert.Contains("Distance: 0.0 m", screen);
        Assert.Contains("BGM 01_Stage", screen);
        game.Do("tap");
        chara.OnGetCoin(20);
        chara.SetCollidedEffectX(-100f);
        game.Do("wait 1");
        // The next run adds 20 to the saved 130, so the shop shows 150.
        Assert.Contains("Coin: 150\n", game.Do("click Shop"));
        Assert.Equal(150, PlayerPrefs.GetInt(Consts.COIN));
    }

    [Fact]
    public void SkillsRaisePowerBounceAndAttackCount()
    {
        using var game = Stage(prefs: MaxSkills);
        // With all skills maxed the start speed is 75 and the gauge needs 400.
        Assert.Contains("Speed: 75\n", game.Screen);
        Assert.Contains("Gauge: 0/400\n", game.Screen);
        // ReboundPower turns 10 into 13; FloorReduce halves a loss of 10 to 5.
        Assert.Equal(13f, Chara.ApplySkillPlusValue(10f, SkillManager.SKILL_TYPE.ReboundPower), 3);
        Assert.Equal(5f, Chara.ApplySkillMinusValue(10f, SkillManager.SKILL_TYPE.FloorReduce), 3);
    }

    [Fact]
    public void OnlyTheBounceAfterReachingHeightIsBoosted()
    {
        using var game = Stage();
        Character chara = Chara;
        chara.SetCollidedBounce(10f);
        // The first bounce is boosted: 10 times 1.4 plus 1 gives 15. The next one gives only 10
        // plus 1, which is 11.
        Assert.Equal(10f * 1.4f + 1f, chara.MoveSpeed.y, 3);
        chara.SetCollidedBounce(10f);
        Assert.Equal(11f, chara.MoveSpeed.y, 3);
        // Once the character has risen to y 3, the bounce is boosted again and gives 15.
        chara.transform.position = new Vector3(-2f, 3f, 0f);
        game.Player.Wait(0.05f);
        chara.SetCollidedBounce(10f);
        Assert.Equal(15f, chara.MoveSpeed.y, 3);
    }

    [Fact]
    public void ASideWallPassesAtItsConditionAndStopsBelowIt()
    {
        using var game = Stage(prefs: () => PlayerPrefs.SetInt(SkillManager.SKILL_TYPE.SideWallReduce.ToString(), Consts.SKILL_MAX_LEVEL));
        Character chara = Chara;
        // Power drops from 50 to 30, which meets the wall condition of 30, so the wall is passed
        // with 25 left.
        chara.SetCollidedEffectX(-20f);
        chara.ChangeStateWithData(Character.STATE.CollideSideWall, new SideWallData(-10f, 30f));
        Assert.Equal(25f, chara.DisplayPower);
        Assert.DoesNotContain("GameOver", game.Do("wait 1"));
        // With 25, below 30, the same wall ends the run.
        chara.ChangeStateWithData(Character.STATE.CollideSideWall, new SideWallData(-10f, 30f));
        Assert.Contains("GameOver: GAME OVER", game.Do("wait 1"));
    }

    [Fact]
    public void AMidWallTakesPowerAfterItsWholeDelayInEachStay()
    {
        using var game = Stage();
        Character chara = Chara;
        // The first stay ends after 0.25 of the 0.5 delay; the second stay must wait its own full
        // 0.5 before the power drops by 1.
        chara.ChangeStateWithData(Character.STATE.CollideMidWall, new MidWallData(-1f, 0.5f));
        game.Player.Wait(0.25f);
        chara.ChangeState(Character.STATE.Idle);
        chara.ChangeStateWithData(Character.STATE.CollideMidWall, new MidWallData(-1f, 0.5f));
        game.Player.Wait(0.25f);
        Assert.Equal(50f, chara.DisplayPower);
        game.Player.Wait(0.25f);
        Assert.Equal(49f, chara.DisplayPower);
    }

    [Fact]
    public void AfterRetryTheGaugesFirstPointTakesTheWholeInterval()
    {
        using var game = Stage();
        Character chara = Chara;
        game.Do("tap");
        // A first run builds a partial gauge before the game over.
        Assert.True(Game.Until(1f, () => game.Screen.Contains("Gauge: 2/100")));
        game.Player.Wait(0.2f);
        chara.SetCollidedEffectX(-100f);
        game.Do("wait 1");
        game.Do("click Retry");
        Engine.Touch();
        game.Player.Wait(0.25f);
        // After Retry the gauge is 0 at 0.25 seconds, and it reaches 1 within the next 0.3, so no
        // time is carried over from the first run.
        Assert.Contains("Gauge: 0/100", game.Screen);
        Assert.True(Game.Until(0.3f, () => game.Screen.Contains("Gauge: 1/100")));
    }

    [Fact]
    public void CoinTotalAddsTheVideoBonusRoundedDown()
    {
        using var game = Stage();
        StageController stage = Find<StageController>();
        stage.ShowGameOver(205, false);
        // One watched video adds 10 percent of 205, which is 20.5, rounded down to 20; the
        // unwatched call adds nothing, giving 225.
        stage.OnWatchedVideo(true);
        stage.OnWatchedVideo(false);
        Assert.Contains("Coin: 225  #FFD933", game.Do("wait 1"));
        stage.OnTapShopBtn();
        Assert.Equal(225, PlayerPrefs.GetInt(Consts.COIN));
    }

    [Fact]
    public void StagePointManagerReportsEachWallsStatusOnce()
    {
        using var game = new Game();
        var root = new GameObject("Layer");
        var manager = root.AddComponent<StagePointManager>();
        var seen = new System.Collections.Generic.List<StagePointManager.STATUS>();
        // Every status the manager reports is appended in order.
        manager.Init(seen.Add);
        manager.Setup(new System.Collections.Generic.List<WallData>
        {
            new WallData(10f, new SideWallData(0f, 0f), new MidWallData(0f, 1f)),
            new WallData(30f, new SideWallData(0f, 0f), new MidWallData(0f, 1f)),
        });
        // The camera spans -4.8..4.8; the wall is 8 wide and the layer moves left as the distance grows.
        void At(double distance, float layerX)
        {
            root.transform.position = new Vector3(layerX, 0f, 0f);
            // Each point is checked twice, so a status reported twice would show up in the list.
            manager.CheckPoint(distance, -4.8f, 4.8f);
            manager.CheckPoint(distance, -4.8f, 4.8f);
        }
        At(5, 0f);
        At(8.5, 0f);
        At(10, 0f);
        At(12, -10f);
        At(13, -12.5f);
        At(14, -18f);
        At(28.5, -18f);
        At(30, -18f);
        At(32, -28.5f);
        At(33, -31f);
        At(34, -40f);
        // The walls at 10 and 30 each go through pre-create, create, next stage and past the right
        // side; the second is reported as the last.
        Assert.Equal(new[]
        {
            StagePointManager.STATUS.PreCreate, StagePointManager.STATUS.Created, StagePointManager.STATUS.PreNextStage,
            StagePointManager.STATUS.PastRightSide, StagePointManager.STATUS.Destroy, StagePointManager.STATUS.Idle,
            StagePointManager.STATUS.PreCreate, StagePointManager.STATUS.LastCreated, StagePointManager.STATUS.PreNextStage,
            StagePointManager.STATUS.PastLastRightSide,
        }, seen);
    }
}
