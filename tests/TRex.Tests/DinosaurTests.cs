/*
 * Stages scene 0 for each test, then drives the dinosaur the way a player would: a held touch
 * beside it walks it, Scenes.Release stops it, and a tap on meat hands control to the game. After
 * running simulated seconds, each test checks position, facing, state enums and the engine trace
 * log, and ends by asserting that no engine errors were recorded.
 */
using UnityEngine;
using Xunit;
using static T_RexControl;

public class DinosaurTests : Game
{
    [Fact]
    public void TouchRunsDinosaurEachWayReleaseIdlesItAndUiTouchesAreIgnored()
    {
        T_RexControl rex = Scenes.Stage(0);
        Transform t = rex.transform;
        Run(0.1f);
        // A touch 3 units to the right, held for one second, must carry it past x 6. The finger
        // stays down until Release.
        TouchBeside(rex.gameObject, 3);
        Run(1);
        Assert.True(t.position.x > 6);
        Scenes.Release();
        // Stopping is not instant: the dinosaur is still Moving 0.3 s after release and Idle only
        // by 0.4 s.
        Run(0.3f);
        Assert.Equal(PlayerState.Moving, rex._PlayerState);
        Run(0.1f);
        Assert.Equal(PlayerState.Idle, rex._PlayerState);
        float x = t.position.x;
        TouchBeside(rex.gameObject, -3);
        Run(0.5f);
        Assert.True(t.position.x < x - 3);
        // Walking left flips the dinosaur by setting its x scale to -1.
        Assert.Equal(-1, t.localScale.x);
        Scenes.Release();
        Run(0.5f);
        float y = 0;
        // Each box sits under the touch point 4 units ahead, 2 higher than the last; holding a UI
        // or PressGameObject box must neither move the dinosaur nor leave Idle.
        foreach (string tag in new[] { "UI", "PressGameObject" })
        {
            x = t.position.x;
            Scenes.Hold(Scenes.Box(tag, null, x + 4, y += 2, 1, 1, false, tag));
            Run(0.5f);
            Scenes.Release();
            Assert.Equal(x, t.position.x);
            Assert.Equal(PlayerState.Idle, rex._PlayerState);
        }
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HeadAgainstWallOrStonePushesWithSoundAndIdleVariesEveryFourSeconds()
    {
        // A fixed seed makes the idle animations and sounds checked at 4.9 s and 8.9 s repeat each
        // run.
        Random.InitState(1);
        T_RexControl rex = Scenes.Stage(0);
        Run(4.9f);
        Assert.True(Traced("Spine T-Rex: ditouwen") && Traced("Audio play dinosaur_smell_2"));
        Run(4);
        Assert.True(Traced("Spine T-Rex: dahaqian") && Traced("Audio play dinosaur_yawn"));
        Scenes.Box("Wall", null, 6, 2, 1, 4, false, "Wall");
        Scenes.Box("Stone", null, -8, 2, 4, 4, true, "Stone").AddComponent<Rigidbody2D>().isKinematic = true;
        int pushes = 0;
        foreach (float dx in new[] { 3f, -3f })
        {
            TouchBeside(rex.gameObject, dx);
            Run(1.5f);
            Assert.Equal(MoveMode.Push, rex._MoveMode);
            // Each wall pushed adds exactly one dinosaur_push_ sound, so the count equals the
            // pushes so far.
            Assert.Equal(++pushes, EngineLoop.Log.FindAll(l => l.StartsWith("Audio play dinosaur_push_")).Count);
        }
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TappedMeatIsWalkedToEatenAndControlComesBack()
    {
        T_RexControl rex = Scenes.Stage(0);
        Meat meat = Scenes.Meat(12);
        Run(0.1f);

        Tap("MeatSprite");
        Run(0.5f);
        Assert.Equal(ControlMode.SystemControl, rex._ControlMode);
        Run(2.5f);

        Assert.True(meat == null);
        Assert.Equal(6.3f, rex.transform.position.x, 2);
        Assert.True(Traced("Spine T-Rex: chi"));
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Equal(PlayerState.Idle, rex._PlayerState);
        Assert.Empty(EngineLoop.Errors);
    }
}
