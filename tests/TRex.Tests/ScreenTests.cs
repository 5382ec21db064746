/*
 * Drives scenes frame by frame through the shared test base and checks what each screen traces,
 * shows and loads: the logo's sound timing and skip, the title's language, music and animation
 * cycle, the level map's locks, per-scene music, the home and back keys, the notch offset, the
 * rate sign, and the ad button and ad list. Frames is the only writer of at, which records the
 * game time at which each trace line first appears, so timing checks work only on spans run
 * through Frames or Open. Key presses a key, lets it be held over real frames and then releases
 * it. OpenAdList is the common path into the ad list for the ad tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : Game
{
    /// <summary>
    /// First-seen time of each trace line; TryAdd keeps the earliest, so a line logged many times,
    /// such as a repeated footstep sound, is timed by its first play.
    /// </summary>
    readonly Dictionary<string, float> at = new();

    /// <summary>Runs frames, noting the time each trace line first appears.</summary>
    void Frames(float s)
    {
        // Seconds become 20 ms frames, rounded: 3.5 s gives 175 frames and 0.02 s gives one, while
        // anything under 0.01 s rounds to zero and runs nothing.
        for (int n = (int)Math.Round(s / 0.02f); n > 0; n--)
        {
            int k = EngineLoop.Log.Count;
            EngineLoop.Frame();
            // Only the lines appended during this one frame are stamped, with the time read after
            // the frame ran.
            foreach (string l in EngineLoop.Log.Skip(k)) at.TryAdd(l, Time.time);
        }
    }

    void Open(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // One frame is run so that the scene's first trace lines get a time in at.
        Frames(0.02f);
    }

    /// <summary>
    /// The key stays down for hold seconds of frames; the default holds it for one frame. The
    /// release happens after the last frame, so the next frame run sees it up.
    /// </summary>
    void Key(KeyCode k, float hold = 0.02f)
    {
        Input.Key(k, true);
        Frames(hold);
        Input.Key(k, false);
    }

    /// <summary>
    /// Unity's FindObjectOfType returns null when no object of T exists, which the Assert.Null
    /// checks rely on.
    /// </summary>
    static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    static AdView OpenAdList(ExportType export = ExportType.GoogleFree)
    {
        Load("title");
        // The export type is set after the title loads but before any frame runs.
        App.MgrConfig._ExportType = export;
        Run(0.3f);
        Tap("AdPicture");
        Run(0.1f);
        return One<AdView>();
    }

    [Fact]
    public void LogoPlaysSoundsInTimeThenTitleAndKeySkipsOnlyAfterSkipPoint()
    {
        Open("logo");
        GameObject logo2 = One<Logo>().m_Logo_2;
        // After 3.5 s the second logo must still be hidden; the key pressed here must not bring it
        // in early.
        Frames(3.5f);
        Assert.False(logo2.activeSelf);
        Key(KeyCode.Space);
        Frames(0.2f);
        Assert.True(logo2.activeSelf);
        Frames(9);
        // Times are relative to the first sound's play, so frame timing before it cancels out.
        float T(string l) => at[l] - at["Audio play fenrivex_idea"];
        // Each offset is rounded to one decimal; for example a sound first traced 0.72 s after the
        // first one rounds to 0.7.
        Assert.Equal(new[] { 0.7f, 1.1f, 1.6f, 2.9f, 4.5f, 8 },
            new[] { "fenrivex_aha", "fenrivex_water", "fenrivex_new_brand", "fenrivex_end", "dino_steps_1", "tyrannosaurus_roar_2" }.Select(s => MathF.Round(T("Audio play " + s), 1)));
        // The footstep sound plays nine times, though at keeps only its first time.
        Assert.Equal(9, Count("Audio play dino_steps_1"));
        Assert.InRange(T("Scene loaded title"), 12.4f, 12.5f);

        // Second pass: 4.2 s in is past the skip point, so the key loads the title on the next
        // frame.
        Load("logo");
        Run(4.2f);
        Key(KeyCode.Space);
        EngineLoop.Frame();
        Assert.Equal("title", Scene);
        Key(KeyCode.Space);
        Run(1);
        // The count covers the whole log, so the 2 is the title load from the first pass plus this
        // one; the key pressed on the title adds none.
        Assert.Equal(2, Count("Scene loaded title"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TitleShowsLanguageTitleMusicAnimationCycleAndPlayLoadsSelectMapOnce()
    {
        Open("title");
        Frames(24);
        Assert.True(Traced("Spine EnglishTitle: yinwenchuxian") && Traced("Spine EnglishTitle: yinwen") && Traced("Audio play funny-story_loop12 (loop)"));
        Assert.False(Traced("Spine ChineseTitle: zhongwenchuxian"));
        Assert.Equal(new[] { "zhuazi", "zhuan5", "zhuan2", "zhuan5", "zhuan3", "zhuan5", "zhuan4", "zhuan5" },
            EngineLoop.Log.Where(l => l.StartsWith("Spine TitleDino: dong+")).Select(l => l.Substring(22)));
        // The last argument is decimal precision: the first span must round to 3.30 at two places,
        // the second only to 3.3 at one.
        Assert.Equal(3.3f, at["Spine TitleDino: dong+zhuan5"] - at["Spine TitleDino: dong+zhuazi"], 2);
        Assert.Equal(3.33f, at["Spine TitleDino: dong+zhuan2"] - at["Spine TitleDino: dong+zhuan5"], 1);

        // With the language switched before reloading, the Chinese title animation must be traced
        // instead.
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Load("title");
        Assert.True(Traced("Spine ChineseTitle: zhongwenchuxian"));
        GameObject button = Find("Button");
        Tap(button);
        // The first tap disables the button's collider, so the second tap must not start another
        // load.
        Assert.False(button.GetComponent<Collider2D>().enabled);
        Run(0.06f);
        Assert.NotEqual(0, button.transform.localEulerAngles.z);
        Tap(button);
        Run(1.3f);
        Assert.Equal("selectmap", Scene);
        Assert.Equal(1, Count("Scene loaded selectmap"));
        Assert.Equal(1, Count("Audio play index_play"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LevelSelectShowsLockedOrUnlockedHeadsAndTappedStageLoadsItsLevel()
    {
        foreach (bool paid in new[] { false, true })
        {
            AppStore.SetPaidForTest(paid);
            Load("selectmap");
            SelectMap map = One<SelectMap>();
            Run(0.6f);
            for (int i = 0; i < 6; i++)
                Assert.Equal(paid || i == 2 || i == 3 ? "head_idle" : "lock_idle", map.passNum[i].GetComponent<HeadFlag>().headAnim.AnimationName);
            Assert.All(map.m_Lock.Append(map.m_Mask), l => Assert.Equal(!paid, l.activeSelf));
        }
        Assert.True(Traced("Audio play funny-story_loop9 (loop)"));
        Tap("Stage2");
        // After a stage is tapped, every head's collider is off, so no second stage can be chosen
        // during the 1.3 s transition.
        Assert.All(One<SelectMap>().passNum, p => Assert.False(p.GetComponent<Collider2D>().enabled));
        Assert.True(Traced("Spine StageButton2: animation3") && Traced("Audio play stage_click"));
        Run(1.3f);
        Assert.Equal("e_02", Scene);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EachSceneMusicEndsWithItsSceneAndTitleMusicStartsAgainOnReturn()
    {
        // Looping, playing sources stand for scene music; each check expects exactly one, so the
        // previous scene's track must have stopped.
        static string[] Music() => UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.loop && a.isPlaying).Select(a => a.clip.name).ToArray();
        Load("title");
        Run(3.5f);
        Tap("Button");
        Run(1.3f);
        Assert.Equal(new[] { "funny-story_loop9" }, Music());
        Tap("Stage3");
        Run(1.3f);
        Assert.Equal(new[] { "156_loop15_funny-story_0025" }, Music());
        Load("title");
        // No frames are run after the load, so the title music must already be playing when the
        // load returns.
        Assert.Equal(new[] { "funny-story_loop12" }, Music());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HomeFirstTapUnlocksForTwoSecondsAndSecondTapLoadsNextLevel()
    {
        Home home = Scenes.Home(Scenes.Camera(null), "title");
        Run(0.1f);
        Tap("Home");
        // Two taps in a row must only unlock: no confirm sound and no load follow.
        Tap("Home");
        Run(0.4f);
        Assert.False(home._Lock);
        Assert.Equal(1, home._UnlockSprite.transform.localScale.x, 3);
        Assert.False(Traced("Audio play button_confirm"));
        // 0.4 s plus 1.9 s passes the two-second window, so the button relocks and its unlock
        // sprite shrinks back to scale 0.
        Run(1.9f);
        Assert.True(home._Lock);
        Assert.Equal(0, home._UnlockSprite.transform.localScale.x, 3);
        Tap("Home");
        Run(0.5f);
        Tap("Home");
        Run(0.4f);
        Assert.True(Traced("Audio play button_confirm"));
        Assert.Equal("title", Scene);
        Assert.Empty(EngineLoop.Errors);
    }

    // Detection: on a notched screen the home button (at x 96 px otherwise) is moved inside the safe area.
    [Fact]
    public void NotchedScreenMovesHomeInsideSafeArea()
    {
        // The safe area starts 132 px from the left edge of a 1920 px wide screen.
        Screen.safeArea = new Rect(132, 0, 1656, 1080);
        Home notched = Scenes.Home(Scenes.Camera(null), "title");
        Run(0.1f);
        // The button's world position, projected to pixels, must sit on the safe area's left edge
        // and 972 px up.
        Vector3 p = Camera.main.WorldToScreenPoint(notched.transform.position);
        Assert.Equal(132, p.x, 1);
        Assert.Equal(972, p.y, 1);
    }

    [Fact]
    public void BackKeyLoadsTitleFromLevelAndQuitsFromTitle()
    {
        Load("e_03");
        // The key is held 0.1 s, five frames, then one more frame lets the title load complete.
        Key(KeyCode.Escape, 0.1f);
        EngineLoop.Frame();
        Assert.Equal("title", Scene);
        Assert.False(Application.quitRequested);
        // On the title the same key quits and does not reload the title, so the title load count
        // stays 1.
        Key(KeyCode.Escape);
        Assert.True(Traced("Quit"));
        Assert.Equal(1, Count("Scene loaded title"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RateSignShowsFromThirdOpeningAndTapOpensExportRateUrlThroughGate()
    {
        for (int i = 1; i <= 3; i++)
        {
            Load("title");
            // Each Load counts as an opening; only the third shows the sign.
            Assert.Equal(i == 3, One<Rate>().OK.activeSelf);
        }
        App.MgrConfig._ExportType = ExportType.HuaWeiPaid;
        Rate rate = One<Rate>();
        Assert.True(rate._English.activeSelf && !rate._Chinese.activeSelf);
        Run(5.1f);
        Assert.True(Traced("Spine RateEnglish: chuxian") && Traced("Spine RateEnglish: xipaizi"));
        // After the sign appears, any one of the three idle animations is accepted.
        Assert.Contains(EngineLoop.Log, l => l is "Spine RateEnglish: xipaizizayan" or "Spine RateEnglish: yaotouhuangnao" or "Spine RateEnglish: yaotouhuangnaozayan");
        Tap("RateSign");
        // Tapping the sign opens nothing until the number gate is answered.
        Assert.Empty(Application.openedURLs);
        UnlockTests.Answer();
        Assert.Equal("https://store.example/huawei/rate/1-paid", Application.openedURLs.Single());
        // Opening the rate page stores -3 in the RateInterval pref.
        Assert.Equal(-3, PlayerPrefs.GetInt("RateInterval"));
        // Unity's overloaded == reports a destroyed object as null, so this checks that the sign
        // removed itself.
        Assert.True(rate == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AdButtonOnlineShowsOtherAppsHalfSizeButtonAndOpensAdListOfflineRemovesItself()
    {
        AdView.Message = null;
        Assert.NotNull(OpenAdList());
        var tex = Find("AdPicture").GetComponent<UITexture>();
        Assert.Equal("http://us.adhost.example/ad/Texture/AppTwo_Button_En.png", tex.mainTexture.name);
        // The button texture's size must be 160 by 64.
        Assert.Equal((160, 64), (tex.width, tex.height));
        Assert.True(tex.GetComponent<TweenPosition>().enabled);
        Assert.True(Traced("Analytics Open_AD") && Traced("Audio play button_press"));

        Application.internetReachability = NetworkReachability.NotReachable;
        Load("title");
        // Offline, the ad button is removed as soon as the title loads, without any frames run.
        Assert.Null(Find("Ad"));

        string root = AdServer.Root;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // An empty temporary root holds no ad content, so the button must also remove itself while
        // online.
        AdServer.Root = Directory.CreateTempSubdirectory().FullName;
        try
        {
            AdView.Message = null;
            Load("title");
            Run(0.3f);
            Assert.Null(Find("Ad"));
        }
        finally
        {
            Directory.Delete(AdServer.Root);
            AdServer.Root = root;
        }
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AdListShowsColumnOfOtherAppsOrOneCentredItemAndTapOpensStoreThroughGate()
    {
        AdView view = OpenAdList();
        Assert.Equal(new Color32(40, 120, 200, 255), (Color32)view._BG.color);
        // Each child is written as its name followed by its local y, so "AdSpace-10" is a spacer
        // at y = -10 and items and spacers alternate down the column.
        Assert.Equal("AdSpace-10 AdItem-220 AdSpace-430 AdItem-620 AdSpace-810", string.Join(" ", view._MoveView.transform.Cast<Transform>().Select(t => t.name + t.localPosition.y)));
        AdItem[] items = view._MoveView.GetComponentsInChildren<AdItem>();
        // Each item's collider must match its texture's size, for example 1000 by 400 for the
        // first.
        Assert.Equal(new[] { "Two_Big_En.jpg 1000x400 (1000, 400)", "Three_Big_En.jpg 1000x360 (1000, 360)" }, items.Select(i =>
        {
            var t = i.GetComponent<UITexture>();
            Vector2 s = i.GetComponent<BoxCollider2D>().size;
            return t.mainTexture.name.Split("App").Last() + $" {t.width}x{t.height} ({s.x}, {s.y})";
        }));
        Assert.Equal(new Rect(0, -318, 2000, 516), view._MoveView.GetComponent<UIPanel>().baseClipRegion);
        Tap(items[0].gameObject);
        // The store link and its analytics event wait for the gate's answer.
        Assert.False(Traced("Analytics Click_PuzzleTwo"));
        UnlockTests.Answer();
        Assert.True(Traced("Analytics Click_PuzzleTwo"));
        Assert.Equal("https://store.example/google/2", Application.openedURLs.Single());
        Tap("AdClose");
        Assert.True(view == null);

        // With the second export type only one app is listed; it is centred, and scrolling is off.
        view = OpenAdList(ExportType.AmazonFree);
        Transform item = view._MoveView.transform.Cast<Transform>().Single();
        Assert.Equal(Vector3.zero, item.localPosition);
        Assert.EndsWith("AppTwo_Big_En.jpg", item.GetComponent<UITexture>().mainTexture.name);
        Assert.Equal(UIAnchor.Side.Center, view._MoveView.GetComponent<UIAnchor>().side);
        Assert.False(view._MoveView.GetComponent<UIScrollView>().enabled);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RandomAdListButtonAndItemsFollowTheShuffledOtherApps()
    {
        string root = AdServer.Root, tmp = Directory.CreateTempSubdirectory().FullName;
        // The ad files are copied into a temporary root so that the config can be edited without
        // touching the shared one.
        foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(tmp, Path.GetRelativePath(root, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        string cfg = Path.Combine(tmp, "AdConfig.json");
        // Setting Type to 1 switches the config to the shuffled list.
        File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("\"Type\": 0", "\"Type\": 1"));
        AdServer.Root = tmp;
        try
        {
            AdView.RandomList = null;
            // The list is cleared first, and the fixed seed makes the shuffle give [3, 2].
            UnityEngine.Random.InitState(12345);
            AdView view = OpenAdList();
            Assert.Equal(new[] { 3, 2 }, AdView.RandomList);
            string[] names = AdView.RandomList.Select(i => i == 2 ? "AppTwo" : "AppThree").ToArray();
            // The button shows the first app in shuffled order, and the list items follow that
            // same order.
            Assert.EndsWith(names[0] + "_Button_En.png", Find("AdPicture").GetComponent<UITexture>().mainTexture.name);
            Assert.Equal(names.Select(n => n + "_Big_En.jpg"), view._MoveView.GetComponentsInChildren<AdItem>().Select(i => i.GetComponent<UITexture>().mainTexture.name.Split('/').Last()));

            // With the maximum count set to 0, the list has no items and the button has no
            // texture.
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("\"GoogleMaxNum\": 2", "\"GoogleMaxNum\": 0"));
            view = OpenAdList();
            Assert.Empty(view._MoveView.GetComponentsInChildren<AdItem>());
            Assert.Null(Find("AdPicture").GetComponent<UITexture>().mainTexture);
        }
        finally
        {
            AdServer.Root = root;
            // The temporary copy is deleted recursively and the shared root restored even if an
            // assertion fails.
            Directory.Delete(tmp, true);
        }
        Assert.Empty(EngineLoop.Errors);
    }
}
