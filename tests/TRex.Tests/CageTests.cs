/*
 * Drives each cage, and the scripts built the same way, through a scripted scene: a test places
 * the script, its parts and any caged DinosaurAI objects with Scenes helpers, sets off the
 * mechanism, then advances time in measured steps and checks the T-Rex's control mode, move and
 * position, the parts' transforms, which pieces are no longer kinematic and the recorded audio and
 * animation lines. Most scenes come from Cage, which puts the script at x 20 with its switch, and
 * Pull, which taps that switch and waits out the walk and pull. The two ice-cage tests run twice,
 * through the guide button and through a right-half tap. Every test with a caged dinosaur ends
 * with it destroyed, and every test with no recorded errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;
using static T_RexControl;

public class CageTests : Game
{
    /// <summary>A caged dinosaur with its animation names, as a cage's scene holds it.</summary>
    protected static DinosaurAI Dino(string name, GameObject parent, float x)
    {
        var dino = Obj(name, parent, x, 0).AddComponent<DinosaurAI>();
        dino._sA = Skeleton(dino.gameObject, true);
        // Each animation name is itself, so the checks can look for lines such as Spine CagedDino:
        // howl.
        dino._Animation = new DinosaurAnimation { idle_1 = "idle_1", idle_2 = "idle_2", idle_3 = "idle_3", howl = "howl", run = "run", runPrepare = "run_prepare" };
        return dino;
    }

    /// <summary>A switch-driven script at x 20 with its switch "Switch" (and bar) at (20, 1).</summary>
    static T Cage<T>() where T : MonoBehaviour, new()
    {
        var c = Obj(typeof(T).Name, null, 20, 0).AddComponent<T>();
        GameObject s = Box("Switch", c.gameObject, 0, 1, 1, 1, true, "PressGameObject");
        // Set assigns switch and bar by field name, so this one helper serves each script type
        // that has fields called m_Switch and m_SwitchBar.
        Set(c, "m_Switch", s);
        Set(c, "m_SwitchBar", Obj("SwitchBar", s));
        return c;
    }

    /// <summary>Taps the switch and runs until the dinosaur has walked to 13.7 and pulled it.</summary>
    static void Pull(string name = "Switch")
    {
        // The 0.1 s before the tap lets the first frames run; the sluice test finds the dinosaur
        // out of control right after the 3.2 s wait.
        Run(0.1f);
        Tap(name);
        Run(3.2f);
    }

    /// <summary>Two kinematic sprite pieces under the object.</summary>
    static GameObject[] Parts(GameObject p) => new[] { 0, 1 }.Select(i =>
    {
        GameObject o = Obj(p.name + i, p);
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<Rigidbody2D>().isKinematic = true;
        return o;
    }).ToArray();

    /// <summary>
    /// A piece counts as flying once its body is no longer kinematic, so Parts pieces read false
    /// until the cage code frees them.
    /// </summary>
    static bool Flying(GameObject o) => !o.GetComponent<Rigidbody2D>().isKinematic;

    static GuideButton Guide()
    {
        // Parented to the Main Camera, so the button is placed relative to the view rather than
        // the level; disappearTrigger is only an empty object.
        var g = Box("GuideButton", Find("Main Camera"), 0, 0, 2, 2, false, "UI").AddComponent<GuideButton>();
        g.disappearTrigger = Obj("GuideOff");
        return g;
    }

    /// <summary>The guide button or a right-half tap: dash, ice flies and fades, the dinosaur escapes and is removed.</summary>
    static void BreakIce(T_RexControl rex, DinosaurAI dino, GameObject[] ices, GuideButton g, bool button)
    {
        // The other path touches (1500, 540), right of the middle of the default 1920-by-1080
        // screen and halfway up, then lets go.
        if (button) Tap(g.gameObject);
        else { Scenes.Touch(new Vector2(1500, 540)); Release(); }
        // After 2 s the T-Rex is dashing, 1.5 s later the first ice piece flies with ice_smash_4
        // played, and 7.5 s after that the dinosaur and that piece are gone.
        Run(2);
        Assert.Equal(MoveMode.Dash, rex._MoveMode);
        Run(1.5f);
        Assert.True(Flying(ices[0]) && Traced("Audio play ice_smash_4"));
        Run(7.5f);
        Assert.True(dino == null && ices[0] == null && Traced("Spine CagedDino: run"));
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SluiceSwitchIsPulledGateSlidesUpAndControlComesBack()
    {
        T_RexControl rex = Stage(0);
        Sluice s = Sluice(20);
        Pull("SluiceSwitch");
        Assert.Equal(13.7f, rex.transform.position.x, 1);
        Assert.True(Traced("Spine T-Rex: ladongyaogan1"));
        Assert.Equal(ControlMode.LoseControl, rex._ControlMode);
        // One second after the pull the gate is at local y 4.5, its blocker is hidden and the
        // dinosaur stands idle in player control.
        Run(1);
        Assert.Equal(4.5f, s.barDoor.transform.localPosition.y, 3);
        Assert.False(s.m_Collder.activeSelf);
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Equal(PlayerState.Idle, rex._PlayerState);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OrangeCagePansCameraSwingsDoorsOpenAndGivesControlBack()
    {
        T_RexControl rex = Stage(0);
        var c = Cage<Cage_Orange>();
        c.m_LeftDoor = Obj("LeftDoor", c.gameObject);
        c.m_RightDoor = Obj("RightDoor", c.gameObject);
        c.m_Collder = Obj("Block", c.gameObject);
        Pull();
        Transform cam = Find("Main Camera").transform;
        // The camera pans to x 23.2 by 1.5 s after the pull; by 3.5 s the doors have swung to 190
        // and 350 degrees and the camera is back at 14.7.
        Run(1.5f);
        Assert.Equal(23.2f, cam.position.x, 1);
        Assert.False(c.m_Collder.activeSelf);
        Run(2);
        Assert.Equal(190, c.m_LeftDoor.transform.eulerAngles.z, 1);
        Assert.Equal(350, c.m_RightDoor.transform.eulerAngles.z, 1);
        Assert.Equal(14.7f, cam.position.x, 1);
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Equal(PlayerState.Idle, rex._PlayerState);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PurpleCageLowersDoorFallsDinosaurHowlsEscapesAndIsRemoved()
    {
        T_RexControl rex = Stage(0);
        var cage = Cage<Cage_PurpleOrCyan>();
        // The cage starts at local (10, 3) with the dinosaur at its origin; 4.8 s after the pull
        // it has come down to local y -1.95, its door falling and the dinosaur howling and running
        // right.
        cage.cage = Obj("Cage", cage.gameObject, 10, 3);
        cage.door = Box("Door", cage.cage, 1, 0, 0.2f, 2);
        cage.door.AddComponent<Rigidbody2D>().isKinematic = true;
        DinosaurAI dino = cage._dinosaurAI = Dino("CagedDino", cage.cage, 0);
        Pull();
        Assert.Equal(13.7f, rex.transform.position.x, 1);
        Run(4.8f);
        Assert.Equal(-1.95f, cage.cage.transform.localPosition.y, 2);
        Assert.True(Flying(cage.door));
        Assert.True(Traced("Spine CagedDino: howl"));
        Assert.True(Traced("Spine CagedDino: run"));
        float x = dino.transform.position.x;
        Run(0.5f);
        Assert.True(dino.transform.position.x > x);
        Run(5);
        Assert.True(dino == null);
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LightBlueCageOpensSixDoorPartsAndBothDinosaursEscape()
    {
        T_RexControl rex = Stage(0);
        var c = Cage<Cage_LightBlue>();
        c.door = Enumerable.Range(0, 6).Select(i => Obj("Door" + i, c.gameObject)).ToArray();
        // Door 2 starts at zero scale so the check can see it grow to full size.
        c.door[2].transform.localScale = Vector3.zero;
        DinosaurAI[] d = c._dinosaurAI = new[] { Dino("Dino0", c.gameObject, 5), Dino("Dino1", c.gameObject, 8) };
        Pull();
        Run(4.4f);
        // Doors 0, 1, 3 and 4 end at 80, 70, 290 and 280 degrees, the second pair mirroring the
        // first (290 = 360 - 70, 280 = 360 - 80); door 5 moves to local (0, -1).
        Assert.Equal(new[] { 80f, 70, 0, 290, 280 }, c.door.Take(5).Select(o => (float)System.Math.Round(o.transform.eulerAngles.z)));
        Assert.Equal(Vector3.one, c.door[2].transform.localScale);
        Assert.Equal(new Vector3(0, -1), c.door[5].transform.localPosition);
        // The dinosaurs start at x 25 and 28 (20 plus 5 and 8), so each has run more than one unit
        // right by now.
        Assert.True(d[0].transform.position.x > 26 && d[1].transform.position.x > 29);
        Run(4.5f);
        Assert.True(d[0] == null && d[1] == null);
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void YellowCageLocksSlideOffDoorFallsDinosaurEscapes()
    {
        T_RexControl rex = Stage(0);
        var c = Cage<Cage_Yellow>();
        c.door = Obj("Door", c.gameObject);
        c.door.AddComponent<Rigidbody2D>().isKinematic = true;
        DinosaurAI dino = c._dinosaurAI = Dino("CagedDino", c.gameObject, 0);
        // Each lock is a stopped 0.5 s tween up to local y 3, left for the cage to start; by 4.2 s
        // after the pull both are up and the door is falling.
        TweenPosition Lock(string n)
        {
            var l = Obj(n, c.door).AddComponent<TweenPosition>();
            l.to = new Vector3(0, 3);
            l.duration = 0.5f;
            l.enabled = false;
            return l;
        }
        c.lockTween_1 = Lock("Lock1");
        c.lockTween_2 = Lock("Lock2");
        Pull();
        Run(4.2f);
        Assert.Equal(3, c.lockTween_1.transform.localPosition.y, 3);
        Assert.Equal(3, c.lockTween_2.transform.localPosition.y, 3);
        Assert.True(Flying(c.door) && Traced("Spine CagedDino: howl"));
        Run(5);
        Assert.True(dino == null && Traced("Spine CagedDino: run"));
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HoistCageDoorsSlideApartBoardRisesWithBarsAndDinosaurEscapes()
    {
        T_RexControl rex = Stage(0);
        var c = Cage<Cage_Hoist>();
        GameObject r = c.gameObject;
        // The doors start at local x -4 and 4 and slide apart to -11.5 and 11.5, 7.5 units each,
        // by 3.8 s after the pull.
        c.leftDoor = Obj("LeftDoor", r, -4, 2);
        c.rightDoor = Obj("RightDoor", r, 4, 2);
        c.ground = Box("CageGround", r, 0, 0, 8, 1);
        c.board = Obj("Board", r, 0, 1);
        c.downBoard = Obj("DownBoard", r);
        c.bar = new[] { Obj("Bar0", r), Obj("Bar1", r) };
        c.fNum = 10;
        DinosaurAI dino = c._dinosaurAI = Dino("CagedDino", c.board, 0);
        Pull();
        Run(3.8f);
        Assert.Equal(-11.5f, c.leftDoor.transform.localPosition.x, 3);
        Assert.Equal(11.5f, c.rightDoor.transform.localPosition.x, 3);
        Run(3.1f);
        // By 6.9 s the board has risen from local y 1 to 5.6; bar 0 sits at half that height, 2.8,
        // and the bars tilt to 304 and 56 degrees, mirror images since 304 = 360 - 56.
        Assert.Equal(5.6f, c.board.transform.localPosition.y, 3);
        Assert.Equal(2.8f, c.bar[0].transform.position.y, 1);
        Assert.Equal(304, c.bar[0].transform.eulerAngles.z, 0);
        Assert.Equal(56, c.bar[1].transform.eulerAngles.z, 0);
        Run(6);
        Assert.True(dino == null && Traced("Spine CagedDino: run"));
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HoistIceCageIsLiftedThenButtonOrRightTapBreaksIceAndDinosaurEscapes()
    {
        foreach (bool button in new[] { true, false })
        {
            // Each run starts with EngineLoop.Reset, so the second run builds its scene afresh.
            EngineLoop.Reset();
            T_RexControl rex = Stage(0);
            var c = Cage<Cage_HoistIce>();
            GameObject r = c.gameObject;
            c.ground = Box("CageGround", r, 0, 0, 8, 1);
            c.board = Obj("Board", r, 0, 1);
            c.downBoard = Obj("DownBoard", r);
            // No bars here, yet the board still rises, to local y 6.5 by 5 s after the pull.
            c.bar = new GameObject[0];
            c.ices = Parts(c.iceCage = Obj("IceCage", c.board));
            DinosaurAI dino = c._dinosaurAI = Dino("CagedDino", c.board, 0);
            c.guideButton = Guide();
            Pull();
            Run(5);
            Assert.Equal(6.5f, c.board.transform.localPosition.y, 3);
            Run(2);
            BreakIce(rex, dino, c.ices, c.guideButton, button);
        }
    }

    [Fact]
    public void IceCageShownOnWalkingInThenButtonOrRightTapBreaksIceAndDinosaurEscapes()
    {
        foreach (bool button in new[] { true, false })
        {
            EngineLoop.Reset();
            T_RexControl rex = Stage(0);
            var c = Obj("IceCage", null, 20, 0).AddComponent<Cage_Ice>();
            c.lookTrigger = Box("LookTrigger", null, 4, 2, 1, 4, true);
            c.ices = Parts(c.iceCage = Obj("Ice", c.gameObject));
            DinosaurAI dino = c._dinosaurAI = Dino("CagedDino", c.gameObject, 0);
            c.guideButton = Guide();
            Run(0.1f);
            // A touch 3 units to the side held 0.5 s walks the T-Rex into the look trigger at (4,
            // 2), which takes control away.
            TouchBeside(rex.gameObject, 3);
            Run(0.5f);
            Release();
            Assert.Equal(ControlMode.LoseControl, rex._ControlMode);
            Run(5);
            // After 5 s the caged dinosaur has howled but not begun its run, and still stands
            // where it was placed, x 20.
            Assert.True(Traced("Spine CagedDino: howl") && !Traced("Spine CagedDino: run_prepare"));
            Assert.Equal(20, dino.transform.position.x);
            BreakIce(rex, dino, c.ices, c.guideButton, button);
        }
    }

    [Fact]
    public void GreenCageRopeBittenAndPulledRaisesDoorByRatioDinosaurEscapesCageResets()
    {
        T_RexControl rex = Stage(0);
        var c = Obj("GreenCage", null, 20, 0).AddComponent<Cage_Green>();
        GameObject r = c.gameObject;
        c.gear = Obj("Gear", r);
        c.cageDoor = Obj("CageDoor", Obj("DoorFrame", r, 3, 0));
        c.ropePoint = Obj("RopePoint", Obj("RopeTop", r, -3, 5));
        c.ropePoint.AddComponent<Rigidbody2D>().isKinematic = true;
        c.ropePoint.AddComponent<TweenPosition>();
        c.ropePoint.AddComponent<TweenRotation>();
        GameObject node = Box("RopeNode", c.ropePoint, 0, 0, 1, 1, true, "PressGameObject");
        c.leftGuideButton = Box("LeftGuideButton", null, 0, 0, 1, 1).AddComponent<LeftGuideButton>();
        DinosaurAI dino = c._dinosaurAI = Dino("CagedDino", r, 5);
        Run(0.1f);
        // Tapping the rope node starts the bite; 3 s later the T-Rex has played its rope
        // animation.
        Tap(node);
        Run(3);
        Assert.True(Traced("Spine T-Rex: yaoshengzi1-6"));
        // A touch to the left pulls the rope. The checks tie one ratio k to every part: the T-Rex
        // backs off from 13.7 by 4k, the door rises to 6.5k and the gear turns to 120(1 - k); for
        // k = 0.5 that is x 11.7, door 3.25 and gear 60 degrees.
        TouchBeside(rex.gameObject, -3);
        Run(1);
        float k = rex.biteRopeMoveRatio;
        Assert.InRange(k, 0.1f, 0.9f);
        Assert.InRange((13.7f - rex.transform.position.x) / 4 - k, 0, 0.02f);
        Assert.Equal(6.5f * k, c.cageDoor.transform.localPosition.y, 3);
        Assert.Equal(120 * (1 - k), c.gear.transform.eulerAngles.z, 1);
        Run(1);
        // After 2 s of pulling the door is already fully up at 6.5, since a release only counts
        // from the next frame.
        Release();
        Assert.Equal(6.5f, c.cageDoor.transform.localPosition.y, 3);
        Run(10.5f);
        Assert.True(dino == null && Traced("Spine CagedDino: run"));
        // The ratio back at 0 and the node's collider enabled again leave the cage ready to be
        // bitten and pulled anew.
        Assert.Equal(0, rex.biteRopeMoveRatio);
        Assert.True(node.GetComponent<Collider2D>().enabled);
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PushedStoneRollsIntoWoodCageBreaksItAndDinosaurEscapes()
    {
        T_RexControl rex = Stage(0);
        var c = Obj("WoodCage", null, 20, 0).AddComponent<Cage_Wood>();
        GameObject T(string n, float x) => Box(n, c.gameObject, x, 2, 1, 4, true);
        // The stone at x 8 has a dynamic body so the push can roll it; the cage's triggers and
        // parts are its children, which puts the stone trigger at x 14 and the doors and woods at
        // x 25, 27, 33 and 35.
        c.stone = Box("Stone", null, 8, 1, 2, 2, false, "Stone");
        c.stone.AddComponent<Rigidbody2D>();
        c.m_Trigger = T("StoneTrigger", -6);
        c.door_1 = Parts(c.cageDoor_1 = T("CageDoor1", 5));
        c.wood_1 = Parts(c.cageWood_1 = T("CageWood1", 7));
        c.wood_2 = Parts(c.cageWood_2 = T("CageWood2", 13));
        c.door_2 = Parts(c.cageDoor_2 = T("CageDoor2", 15));
        DinosaurAI dino = c._dinosaurAI = Dino("CagedDino", c.gameObject, 10);
        Run(0.1f);
        TouchBeside(rex.gameObject, 5);
        // Steps single frames, at most 300, until the push takes control away; by then the stone
        // is between x 12 and 13.
        for (int i = 0; i < 300 && rex._ControlMode == ControlMode.PlayerControl; i++) EngineLoop.Frame();
        Assert.Equal(ControlMode.LoseControl, rex._ControlMode);
        Assert.True(Traced("Spine T-Rex: tuishitou") && Traced("Audio play rolling_stone_loop (loop)"));
        Assert.InRange(c.stone.transform.position.x, 12, 13);
        Release();
        Run(2);
        // Four wood_crash sounds in all, of either variant; every door piece flies, as does one
        // piece of each wood, while the other two tilt to 336 and 14 degrees.
        Assert.Equal(4, Count("Audio play wood_crash_1") + Count("Audio play wood_crash_2"));
        Assert.True(c.door_1.Concat(c.door_2).All(Flying) && Flying(c.wood_1[0]) && Flying(c.wood_2[1]));
        Assert.Equal(336, c.wood_1[1].transform.eulerAngles.z, 1);
        Assert.Equal(14, c.wood_2[0].transform.eulerAngles.z, 1);
        Run(10);
        Assert.True(dino == null && Traced("Spine CagedDino: run"));
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void IceCakeSwitchLiftsDinosaurLoopTriggerSnapsBackDownTriggerLowers()
    {
        T_RexControl rex = Stage(0);
        Transform t = rex.transform;
        var c = Cage<Bridge_IceCake>();
        c.m_SwitchBar.AddComponent<TweenScale>().enabled = false;
        GameObject lift = Obj("Lift", null, 14, 0);
        // The 16-wide ice hangs one unit under the cake on the lift at x 14; the down trigger at
        // (11, 17) and the loop trigger at (16.5, 17) sit at the raised height.
        Box("Ice", c.iceCake = Obj("IceCake", lift), 0, -1, 16, 2);
        c.ropes = new[] { Obj("Rope", lift) };
        c.otherRope = Obj("OtherRope", lift);
        c.downTrigger = Box("Down", null, 11, 17, 1, 2, true);
        c.loopTrigger = Box("Loop", null, 16.5f, 17, 1, 2, true);
        Pull();
        // 1.5 s after the pull the dinosaur rides on the cake; 2 s later the cake is at local y
        // 16.2 and the dinosaur is free at that height.
        Run(1.5f);
        Assert.Equal(c.iceCake.transform, t.parent);
        Run(2);
        Assert.Equal(16.2f, c.iceCake.transform.localPosition.y, 3);
        Assert.Equal(16.2f, t.position.y, 1);
        Assert.Null(t.parent);
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        // Walking right for 0.3 s reaches the loop trigger, and the cake is back at exactly 0 on
        // release, with no ride down; tapping the switch and waiting 7 s lifts it again.
        TouchBeside(rex.gameObject, 3);
        Run(0.3f);
        Release();
        Assert.Equal(0, c.iceCake.transform.localPosition.y);
        Run(2);
        Tap("Switch");
        Run(7);
        Assert.Equal(16.2f, c.iceCake.transform.localPosition.y, 3);
        // Walking left into the down trigger takes control away; the cake then carries the
        // dinosaur down over 3.5 s, level with it at 1.75 s and both at 0 at the end.
        TouchBeside(rex.gameObject, -3);
        Run(0.5f);
        Release();
        Assert.Equal(ControlMode.LoseControl, rex._ControlMode);
        Run(1.75f);
        Assert.InRange(c.iceCake.transform.position.y, 1, 15);
        Assert.Equal(c.iceCake.transform.position.y, t.position.y, 1);
        Run(1.75f);
        Assert.Equal(0, c.iceCake.transform.localPosition.y, 3);
        Assert.Equal(0, t.position.y, 1);
        Assert.InRange(t.position.x, 7.5f, 20.5f);
        Assert.Equal(ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }
}
