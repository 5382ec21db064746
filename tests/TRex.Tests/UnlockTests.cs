/*
 * Checks the locked-level unlock flow, the offline no-network screen and the number gate that
 * guards purchases and store links. Question reads the gate's latest question back from the trace
 * log, and Answer lets the gate start with one frame and then taps its digits. The ScreenTests
 * rate-sign and ad-list tests also call Answer to pass the gate.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static T_RexControl.ControlMode;

public class UnlockTests : Game
{
    /// <summary>
    /// A digit's index in this table is the digit it spells.
    /// </summary>
    static readonly string[] Words = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

    /// <summary>The digits of the gate's last question, read from its label as a player reads them.</summary>
    static int[] Question() =>
        EngineLoop.Log.Last(l => l.StartsWith("Label Question: ")).Substring(16).Split(' ').Select(w => Array.IndexOf(Words, w)).ToArray();

    /// <summary>Lets the gate start, then taps its question's digits.</summary>
    internal static void Answer()
    {
        // The gate logs its question only after a frame has run, so Question would otherwise read
        // a stale label or find none.
        EngineLoop.Frame();
        foreach (int d in Question()) Tap("Num" + d);
    }

    static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    [Fact]
    public void LockedLevelTakesControlAndOpensUnlockAfterThreeSecondsOnlyPaidStoreGivesItBack()
    {
        Load("e_03");
        Run(3.5f);
        Assert.Null(One<UnlockView>());
        Assert.Equal(PlayerControl, One<T_RexControl>()._ControlMode);

        Load("e_01");
        T_RexControl rex = One<T_RexControl>();
        // The unlock view must appear between 2.9 s and 3.1 s into the locked level.
        Run(2.9f);
        Assert.Null(One<UnlockView>());
        Run(0.2f);
        Assert.NotNull(One<UnlockView>());
        Assert.Equal(LoseControl, rex._ControlMode);
        Tap("Buy");
        Answer();
        // Answering the gate while unpaid keeps the scene locked and the view open.
        Assert.True(Traced("Store purchase: not paid"));
        Assert.True(App.MgrScene._Lock);
        Assert.NotNull(One<UnlockView>());
        Assert.Equal(LoseControl, rex._ControlMode);

        AppStore.SetPaidForTest(true);
        Tap("Buy");
        Answer();
        Assert.Null(One<UnlockView>());
        Assert.False(App.MgrScene._Lock);
        Assert.Equal(PlayerControl, rex._ControlMode);
        Assert.True(App.MgrUnlock.CheckUnlock(null));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OfflineUnlockOpensNoNetworkInSystemLanguageLockingSceneCloseReturnsTitleOrCancels()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Load("e_01");
        Run(3.1f);
        NoNetwork view = One<NoNetwork>();
        Assert.Null(One<UnlockView>());
        Assert.True(view._English.activeSelf && !view._Chinese.activeSelf);
        Tap("NoNetworkClose");
        EngineLoop.Frame();
        Assert.Equal("title", Scene);

        AppStore.SetPaidForTest(true);
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        // Paid and on an open level, the scene starts unlocked, so the later lock comes from the
        // no-network screen itself.
        Load("e_03");
        Assert.False(App.MgrScene._Lock);
        bool cancelled = false;
        App.MgrPrefab.CreateNoNetwork(UnlockView.CloseMode.Cancel, () => cancelled = true);
        view = One<NoNetwork>();
        // The language panels are checked only after a frame has run.
        EngineLoop.Frame();
        Assert.True(view._Chinese.activeSelf && !view._English.activeSelf);
        Assert.True(App.MgrScene._Lock);
        Tap("NoNetworkClose");
        // In Cancel mode, closing runs the callback and removes the view but stays in the current
        // scene.
        Assert.True(cancelled);
        Assert.True(view == null);
        Assert.Equal("e_03", Scene);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void GateRunsActionOnlyAfterShownDigitsInOrderWrongDigitAsksAnewCloseRunsNothing()
    {
        Scenes.Camera(null);
        int runs = 0;
        App.MgrPrefab.CreateNumLockView(() => runs++);
        EngineLoop.Frame();
        int[] q = Question();
        Tap("Num" + q[0]);
        // Adding 1 mod 10 always gives a wrong digit, for example 9 becomes 0, so the gate must
        // ask a new question, the second question label in the log.
        Tap("Num" + (q[1] + 1) % 10);
        Assert.Equal(2, EngineLoop.Log.Count(l => l.StartsWith("Label Question: ")));
        q = Question();
        Tap("Num" + q[0]);
        Tap("Num" + q[1]);
        Assert.Equal(0, runs);
        // The action runs only once the third digit is correct, and the gate then removes itself.
        Tap("Num" + q[2]);
        Assert.Equal(1, runs);
        Assert.Null(One<NumLockView>());

        App.MgrPrefab.CreateNumLockView(() => runs++);
        EngineLoop.Frame();
        // Closing the gate removes it without running the action.
        Tap("NumClose");
        Assert.Null(One<NumLockView>());
        Assert.Equal(1, runs);
        Assert.Empty(EngineLoop.Errors);
    }
}
