/*
 * Builds components that no screen places and checks what they do. Ui makes RectTransform objects,
 * Place adds a component to a deactivated object, writes its serialized fields by reflection and
 * reactivates it, and Inactive adds one that is never woken. Tests that need the booted game
 * create a Game and advance time with Player.Wait or Player commands. The rest step Engine.Frame
 * through the local Wait or call the component directly. After each test Dispose calls
 * Application.Quit, which runs after any Game created with using has already been disposed at the
 * end of the test method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Move = AnimationManager.AnimationMoveType;
using Object = UnityEngine.Object;

/// <summary>Parts that no screen places, each placed as a prefab would place it.</summary>
public class PartsTests : IDisposable
{
    /// <summary>
    /// Reaches public and non-public instance members. Place uses it to write serialized fields,
    /// and TouchBlocked uses it to read the private touch flag.
    /// </summary>
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Clears the scene, also after tests without the game.</summary>
    public void Dispose() => Application.Quit();

    [Fact]
    public void MenuControllerScalesTheMenuOpenAndShutAndItsYesOpensTheNextDialog()
    {
        using var game = new Game();
        GameObject root = Ui("Menu", GameObject.Find("SceneRoot").transform).gameObject;
        RectTransform panel = Ui("Panel", root.transform);
        // The panel starts at x scale 0, so a value strictly between 0 and 1 after the first click
        // shows that the open is animated rather than instant.
        panel.localScale = new Vector3(0f, 1f, 1f);
        MenuController menu = Place<MenuController>(root, ("m_Menu", panel));
        // Each pair gives a button name and the method name handed to its TouchButton along with
        // the menu and SE.OK. The Button component lets Game.Click and the click command find the
        // button by its name.
        foreach (var (name, method) in new[] { ("MenuRoot", "OnTapRootButton"), ("MenuSecond", "OnTapSecondButton") })
        {
            GameObject button = Ui(name, root.transform).gameObject;
            button.AddComponent<Button>();
            Place<TouchButton>(button, ("m_Target", menu), ("m_MethodName", method), ("m_SE", SE.OK));
        }
        // Game.Click skips the Player's settling frames, so 0.1 seconds later the scale is read
        // mid-way. After a further 0.2 seconds it is expected to reach exactly 1. A click through
        // the Player command then settles with the panel shut at 0.
        Game.Click("MenuRoot");
        game.Player.Wait(0.1f);
        float opening = panel.localScale.x;
        game.Player.Wait(0.2f);
        Assert.True(opening > 0f && opening < 1f);
        Assert.Equal(1f, panel.localScale.x);
        game.Do("click MenuRoot");
        Assert.Equal(0f, panel.localScale.x);

        // Only one SimpleDialog is expected each time: Yes replaces the dialog titled Dialog Title
        // with the one titled Dialog Title2, leaving no second dialog open.
        game.Do("click MenuSecond");
        Assert.Equal(new[] { "Dialog Title" }, DialogFirstTexts());
        game.Do("click Yes");
        Assert.Equal(new[] { "Dialog Title2" }, DialogFirstTexts());
    }

    [Fact]
    public void CustomScrollViewSnapsToTheNearestItemOnceADragSlowsAndCanBeDraggedAgain()
    {
        GameObject viewObject = Ui("ScrollView").gameObject;
        RectTransform content = Ui("Content", viewObject.transform);
        Place<CustomScrollContent>(content.gameObject, ("m_ItemSize", 100f), ("m_ContentHeight", 500f));
        // content is passed by name. Place sets a property of that name when CustomScrollView has
        // no field called content.
        CustomScrollView view = Place<CustomScrollView>(viewObject, ("content", content));
        // Begin, drag and end all run without a frame between them, so the glide that follows
        // starts from the speed of that single drag step.
        void Drag(float dy)
        {
            var e = new PointerEventData(null) { delta = new Vector2(0f, dy) };
            view.OnBeginDrag(e);
            view.OnDrag(e);
            view.OnEndDrag(e);
        }
        Engine.Frame();
        Drag(12f);          // glides on to about 229, the nearest item is at 200
        Wait(1.5f);
        Assert.Equal(200f, content.anchoredPosition.y, 3);
        // The view is dragged again from its snapped position at 200. The 20 step moves the
        // content at once to 220, which shows the snap left the view free to drag.
        Drag(20f);
        Assert.Equal(220f, content.anchoredPosition.y, 3);
        Wait(1.5f);         // glides past the end: snaps to the last item
        Assert.Equal(400f, content.anchoredPosition.y, 3);
    }

    [Fact]
    public void InfiniteScrollContentMovesTheEndCellToTheOtherEndAndTheTapsShiftOneCell()
    {
        RectTransform content = Ui("Content");
        List<RectTransform> items = Enumerable.Range(0, 5).Select(i => Ui("Item" + i, content)).ToList();
        for (int i = 0; i < items.Count; i++) items[i].anchoredPosition = new Vector2(0f, -100f * i);
        // The component gets a copy of the list, so any reordering it does there leaves items,
        // which Ys reads, in creation order.
        var scroll = Place<InfiniteScrollContent>(content.gameObject, ("m_ItemList", items.ToList()), ("m_ItemHeight", 100f));
        string Ys() => string.Join(",", items.Select(r => Round(r.anchoredPosition.y)));

        Engine.Frame();
        // After one frame the last item, first at -400, is expected above the first one at 100.
        // OnTapTopBottom sends it back to -400, and OnTapBottomTop returns it to 100.
        Assert.Equal("0,-100,-200,-300,100", Ys());
        scroll.OnTapTopBottom();
        Assert.Equal("0,-100,-200,-300,-400", Ys());
        scroll.OnTapBottomTop();
        Assert.Equal("0,-100,-200,-300,100", Ys());
        // Moving the content up to 300 sends the item at 100 back to the bottom at -400. Moving it
        // down to -250 then brings items 2 to 4 to the top, at 300, 200 and 100.
        content.anchoredPosition = new Vector2(0f, 300f);
        Engine.Frame();
        Assert.Equal("0,-100,-200,-300,-400", Ys());
        content.anchoredPosition = new Vector2(0f, -250f);
        Engine.Frame();
        Assert.Equal("0,-100,300,200,100", Ys());
    }

    [Fact]
    public void SpriteAnimationControllerCallsBackOnceAtTheEndAndWithoutAnimatorIsDoneAtOnce()
    {
        var animated = new GameObject("Animated");
        animated.AddComponent<Animator>();
        // One controller sits on an object with an Animator and one on a bare object. The bare one
        // is expected to report finished at once, yet never call its callback.
        var withAnimator = Place<SpriteAnimationController>(animated);
        var bare = Place<SpriteAnimationController>(new GameObject("Bare"));
        int calls = 0, bareCalls = 0;
        withAnimator.SetCallback(() => calls++);
        bare.SetCallback(() => bareCalls++);
        // At 0.9 seconds the animated controller is not yet finished. By 1.9 seconds it has
        // finished and called back exactly once.
        Wait(0.9f);
        Assert.False(withAnimator.GetIsFinish());
        Assert.Equal(0, calls);
        Assert.True(bare.GetIsFinish());
        Wait(1f);
        Assert.True(withAnimator.GetIsFinish());
        Assert.Equal(1, calls);
        Assert.Equal(0, bareCalls);
    }

    [Fact]
    public void CustomUVScrollxAccumulatesMovesIntoScrollXAndResetZeroesIt()
    {
        var bg = new GameObject("Bg");
        Material material = bg.AddComponent<SpriteRenderer>().material;
        var scroll = Place<CustomUVScrollx>(bg);
        // Moves add up: 0.25 plus 0.5 gives 0.75. Reset sets 0, and the next Move of 0.5 counts
        // from there.
        scroll.Move(0.25f);
        scroll.Move(0.5f);
        Assert.Equal(0.75f, material.GetFloat("_ScrollX"));
        scroll.Reset();
        Assert.Equal(0f, material.GetFloat("_ScrollX"));
        scroll.Move(0.5f);
        Assert.Equal(0.5f, material.GetFloat("_ScrollX"));
    }

    [Fact]
    public void StageBackBgTileLeavingTheLeftEdgeJumpsAheadByTheStripAndResetPutsItBack()
    {
        var tile = new GameObject("Tile");
        tile.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Atlas/Story/story00");
        tile.transform.localScale = new Vector3(10.24f / 9.6f, 1f, 1f);   // a 10.24 wide tile
        tile.transform.localPosition = new Vector3(1f, 0.5f, 0f);
        var bg = Place<StageBackBg>(tile);
        bg.Setup(3);
        for (int i = 0; i < 13; i++) bg.MovePosition(1f, -6f);
        Assert.Equal(-12f, tile.transform.position.x, 3);   // right edge -6.88: leaves on the next move
        // Seven more moves would leave the tile at 1 - 20 = -19. The expected value, 1 - 20 + 3 ×
        // 10.24 = 11.72, means it jumped ahead once by the width of the three tiles given to
        // Setup.
        for (int i = 0; i < 7; i++) bg.MovePosition(1f, -6f);
        Assert.Equal(1f - 20f + 3 * 10.24f, tile.transform.position.x, 3);
        bg.Reset();
        // Reset restores the starting local position exactly, not just the x it had moved.
        Assert.True(tile.transform.localPosition == new Vector3(1f, 0.5f, 0f));
    }

    [Fact]
    public void RunEnterPlaysEachMoveOfTwoScenesInTurnAndBlocksTouchUntilTheQueueEmpties()
    {
        using var game = new Game();
        RectTransform parent = Ui("Screens");
        var s = new BaseScene[4];
        for (int i = 0; i < s.Length; i++)
        {
            GameObject screen = Ui("Screen" + i, parent).gameObject;
            screen.AddComponent<CanvasGroup>();
            s[i] = Place<BaseScene>(screen);
        }
        // Formats a screen's rounded anchored x, anchored y and CanvasGroup alpha, for example
        // -960,0,1.
        string At(int i) => $"{Round(s[i].RectTransform.anchoredPosition.x)},{Round(s[i].RectTransform.anchoredPosition.y)},{Round(s[i].CanvasGroup.alpha)}";
        var log = new List<string>();
        // Queues a RunEnter whose callback logs the move type, both screens' states and the touch
        // block. The optional then action lets a callback queue another move.
        void Run(Move type, int current, int pre, Action then = null) =>
            AnimationManager.I.RunEnter(type, s[current].RectTransform, s[current].CanvasGroup, s[pre].RectTransform, s[pre].CanvasGroup,
                () => { log.Add($"{type} {At(current)} {At(pre)} {TouchBlocked()}"); then?.Invoke(); });

        // Each queued call brings in a fresh screen: RunEnter places it at once, not at its turn.
        Run(Move.LeftInOut, 1, 0);
        Run(Move.RightInOut, 2, 1);
        // The DownOut of screen 2 over screen 3 is queued from UpIn's callback, so it runs after
        // all three moves queued here.
        Run(Move.UpIn, 3, 2, () => Run(Move.DownOut, 2, 3));
        // A quarter second in, screen 1 is expected mid-slide between 0 and 960, while screens 2
        // and 3 already sit at their start positions and touch is blocked.
        game.Player.Wait(0.25f);
        float sliding = s[1].RectTransform.anchoredPosition.x;
        Assert.True(sliding > 0f && sliding < 960f);
        Assert.Equal("-960,0,1", At(2));
        Assert.Equal("0,-640,0", At(3));
        Assert.True(TouchBlocked());
        // Two further seconds are enough for the whole queue. Each entering screen ends at 0,0
        // with alpha 1, every callback still sees touch blocked, and screen 3 ends at 0,-640 with
        // alpha 0 after DownOut.
        game.Player.Wait(2f);
        Assert.Equal(new[]
        {
            "LeftInOut 0,0,1 -960,0,1 True",
            "RightInOut 0,0,1 960,0,1 True",
            "UpIn 0,0,1 0,0,1 True",
            "DownOut 0,0,1 0,-640,0 True",
        }, log);
        // The screen that entered with UpIn stays ordered above screen 2 even after screen 2's
        // later DownOut.
        Assert.True(s[3].transform.GetSiblingIndex() > s[2].transform.GetSiblingIndex());
        Assert.False(TouchBlocked());
    }

    [Fact]
    public void ForceShowSimpleDialogShowsAtOnceOverAQueuedOneWithItsOwnBackdrop()
    {
        using var game = new Game();
        Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, "Queued", "Open");
        game.Player.Settle();
        Utils.ForceShowSimpleDialog("Forced");
        game.Player.Wait(0.3f);
        SimpleDialog[] dialogs = Object.FindObjectsOfType<SimpleDialog>();
        // The queued dialog hangs under DialogRoot and the forced one under ForceDialogRoot. Both
        // are expected fully scaled in y after 0.3 seconds, and the forced backdrop's alpha is
        // expected at 0.3.
        Assert.Equal(new[] { "DialogRoot", "ForceDialogRoot" }, dialogs.Select(d => d.transform.parent.name));
        Assert.Equal(new[] { "Queued", "Forced" }, DialogFirstTexts());   // the forced one has no title
        Assert.All(dialogs, d => Assert.Equal(1f, d.transform.localScale.y));
        Image forceShadow = Object.FindObjectsOfType<Image>().Single(i => i.name == "ForceDialogShadow");
        Assert.Equal(0.3f, forceShadow.color.a, 3);

        // The expected result is that only the forced dialog closes: its backdrop is deactivated,
        // while the queued dialog and its DialogShadow remain.
        game.Do("click Ok 2");
        Assert.Equal(new[] { "Queued" }, DialogFirstTexts());
        Assert.False(forceShadow.gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<Image>(), i => i.name == "DialogShadow");
    }

    [Fact]
    public void UtilsCreationHelpersPlaceAsNamedOrGiveNullAndRandomStaysInRange()
    {
        RectTransform parent = Ui("Parent");
        parent.localPosition = new Vector3(10f, 20f, 0f);
        parent.localScale = new Vector3(2f, 2f, 1f);
        var pos = new Vector3(1f, 2f, 0f);
        // The cast selects the CreateGO overload whose parent parameter is Transform. The uncast
        // call that creates ui takes whichever overload best matches a RectTransform.
        Transform local = Utils.CreateGO("Prefabs/Effect/Bomb", (Transform)parent, pos).transform;
        Transform world = Utils.CreateGOWithWorldPos("Prefabs/Effect/Bomb", parent, pos).transform;
        Transform ui = Utils.CreateGO("Prefabs/Dialog/SimpleDialog", parent, pos).transform;
        Transform plain = Utils.CreateGOWithOutRectAdjust("Prefabs/Dialog/SimpleDialog", parent, pos).transform;
        foreach (Transform t in new[] { local, world, ui, plain })
        {
            Assert.Same(parent, t.parent);
            Assert.True(t.localScale == Vector3.one);
        }
        Assert.True(local.localPosition == pos && ui.localPosition == pos && plain.localPosition == pos);
        // With the parent at (10, 20) and scale 2, the world helper's child gets local position
        // ((1 - 10) / 2, (2 - 20) / 2) = (-4.5, -9), which puts it at (1, 2) in the world. The
        // other three helpers keep pos as the local position.
        Assert.True(world.position == pos);

        const string missing = "Prefabs/Missing";
        // A path that loads nothing is expected to give null from every helper and overload,
        // rather than throwing.
        Assert.All(new Func<GameObject>[]
        {
            () => Utils.CreateGO(missing), () => Utils.CreateGO(missing, parent), () => Utils.CreateGO(missing, (Transform)parent),
            () => Utils.CreateGOWithWorldPos(missing, parent), () => Utils.CreateGOWithOutRectAdjust(missing, parent),
        }, create => Assert.Null(create()));

        // With seed 7, 300 draws from GetRandom(3, 6) are expected to produce exactly 3, 4 and 5.
        // So 6 is never drawn, and each value in range appears.
        UnityEngine.Random.InitState(7);
        int[] drawn = Enumerable.Range(0, 300).Select(_ => Utils.GetRandom(3, 6)).Distinct().OrderBy(v => v).ToArray();
        Assert.Equal(new[] { 3, 4, 5 }, drawn);
    }

    [Fact]
    public void StageParticalManagerLifetimeEffectEndsItselfTrackedOneWaitsForDestroy()
    {
        using var game = new Game();
        StageParticalManager manager = StageParticalManager.I;
        Transform stage = new GameObject("Stage").transform;
        stage.position = new Vector3(5f, 0f, 0f);
        GameObject rocket = manager.AddPartical(StageParticalManager.ParticalType.Rocket, stage);
        GameObject bomb = manager.AddParticalWithWorldPositionAndLifeTime(StageParticalManager.ParticalType.Bomb, stage, new Vector3(1f, 2f, 0f));
        Assert.Equal(("Fire", "Bomb"), (rocket.name, bomb.name));
        Assert.True(bomb.transform.position == new Vector3(1f, 2f, 0f));
        // A bomb made with a lifetime is still alive 1.9 seconds later and gone by 2.1 seconds,
        // even after this call. The rocket, by contrast, is destroyed as soon as DestroyPartical
        // is called.
        manager.DestroyPartical(bomb);      // untracked: left to its lifetime
        game.Player.Wait(1.9f);
        Assert.True(bomb);
        game.Player.Wait(0.2f);
        Assert.False(bomb);
        Assert.True(rocket);
        manager.DestroyPartical(rocket);
        Assert.False(rocket);
    }

    [Fact]
    public void CharacterStateSingletonMakesTheStateOnceAndHandsBackTheSameOneAfter()
    {
        // Both characters stay inactive, so none of their own code runs while the singleton is
        // asked for the state.
        Character first = Inactive<Character>("First"), second = Inactive<Character>("Second");
        StateProbe state = CharacterStateSingleton<StateProbe>.GetInstance(first);
        Assert.Same(first, state.Owner);
        // The second call, with a different character, hands back the first state, which still
        // records the first character as its owner.
        Assert.Same(state, CharacterStateSingleton<StateProbe>.GetInstance(second));
    }

    /// <summary>A state as the singleton requires: parameterless and Character constructors.</summary>
    public class StateProbe
    {
        public readonly Character Owner;
        public StateProbe() { }
        public StateProbe(Character owner) { Owner = owner; }
    }

    #region Helpers
    /// <summary>
    /// SetParent with false keeps the local values, so a new child starts at its parent's origin
    /// with local scale 1 instead of compensating for the parent's transform.
    /// </summary>
    static RectTransform Ui(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return (RectTransform)go.transform;
    }

    /// <summary>As a prefab does: added while inactive, serialized fields set, then woken by activation.</summary>
    static T Place<T>(GameObject go, params (string name, object value)[] fields) where T : Component
    {
        // Deactivating first keeps AddComponent from waking the component before its fields are
        // written. SetActive(true) then wakes it, and the object ends active even if it started
        // inactive.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            // Only fields declared on T, or public and protected ones it inherits, are found;
            // private fields of base classes are not. A name that matches neither a field nor a
            // public property makes SetValue throw on null.
            FieldInfo field = typeof(T).GetField(name, Flags);
            if (field != null) field.SetValue(component, value);
            else typeof(T).GetProperty(name).SetValue(component, value);
        }
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// The component is added to an object that is never activated, so it is never woken.
    /// </summary>
    static T Inactive<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Math.Round rounds halves to the even integer, so 0.5 gives 0 and 1.5 gives 2.
    /// </summary>
    static int Round(float v) => (int)Math.Round(v);

    /// <summary>
    /// Steps Engine.Frame until the summed deltaTime reaches the given seconds. Unlike Game.Until
    /// it checks no condition, and it needs no Game.
    /// </summary>
    static void Wait(float seconds)
    {
        for (float t = 0f; t < seconds; t += Time.deltaTime) Engine.Frame();
    }

    /// <summary>Each open SimpleDialog's first visible text: its title, or its body when untitled.</summary>
    static string[] DialogFirstTexts() =>
        Object.FindObjectsOfType<SimpleDialog>().Select(d => d.GetComponentsInChildren<Text>()[0].text).ToArray();

    /// <summary>
    /// Reads TouchManager.I's private m_TouchFlag and tests only the TOUCH_FLAG_IN_ANIMATION bit,
    /// so other flags set at the same time do not count.
    /// </summary>
    static bool TouchBlocked() =>
        ((int)typeof(TouchManager).GetField("m_TouchFlag", Flags).GetValue(TouchManager.I) & TouchManager.TOUCH_FLAG_IN_ANIMATION) != 0;
    #endregion
}
