/*
 * Drives each bridge component through a small scripted scene: a test builds the stage and the
 * bridge's parts with Scenes helpers, fills the component's fields with them, then advances time
 * in measured steps and checks the dinosaur's control mode, move mode, parent and position, the
 * parts' transforms and the recorded log lines between steps. The helpers shape parts as a scene
 * holds them, with stopped tweens for moving decks and ropes and fixed-size trigger boxes, and
 * Carry packs one timed ride into a single check. Every test ends by requiring EngineLoop.Errors
 * to be empty.
 */
using UnityEngine;
using Xunit;
using M = T_RexControl.ControlMode;

public class BridgeTests : Game
{
    /// <summary>
    /// y defaults to 1, and every trigger made here gets the same trailing size and trigger
    /// arguments, so tests place triggers by x (and sometimes y) only.
    /// </summary>
    static GameObject Trig(string n, GameObject p, float x, float y = 1) => Scenes.Box(n, p, x, y, 1, 2, true);

    /// <summary>A TweenPosition as the scene holds it: stopped, from where the object stands to `to`.</summary>
    static GameObject Mover(GameObject go, Vector3 to)
    {
        var t = go.AddComponent<TweenPosition>();
        t.from = t.value;
        t.to = to;
        // Left disabled so nothing moves until the bridge under test starts the tween; the deck
        // positions checked later show whether it did.
        t.enabled = false;
        return go;
    }

    static GameObject Rope(string n)
    {
        var t = Scenes.Obj(n).AddComponent<TweenScale>();
        // Half height is the rope's target; the gear test expects 0.5 once the deck is up and 1
        // again after it has come down.
        t.to = new Vector3(1, 0.5f, 1);
        t.enabled = false;
        return t.gameObject;
    }

    /// <summary>
    /// Angles come back in the 0 to 360 range, which is why checks below use values such as 350.5
    /// or 360 minus an angle instead of negatives.
    /// </summary>
    static float Z(GameObject go) => go.transform.localEulerAngles.z;
    static float Y(GameObject go) => go.transform.localPosition.y;

    /// <summary>Puts the dinosaur in a trigger: held for t seconds, then let go at x = end.</summary>
    static void Carry(T_RexControl rex, float x, float t, float end)
    {
        // Placing the dinosaur inside the trigger starts the ride. The two Run calls straddle t:
        // for Carry(rex, 0, 3, 6) the first check falls at 2.94 s, still in system control, and
        // the second at 3.04 s, when the dinosaur must be unparented and free at x 6 to one
        // decimal.
        rex.transform.position = new Vector3(x, 0);
        Run(t - 0.06f);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        Run(0.1f);
        Assert.Equal(M.PlayerControl, rex._ControlMode);
        Assert.Null(rex.transform.parent);
        Assert.Equal(end, rex.transform.position.x, 1);
    }

    [Fact]
    public void BlueBridgeHeadBumpKnocksDinosaurAndTurnsBridge()
    {
        T_RexControl rex = Scenes.Stage(0);
        var blue = Scenes.Box("BlueTrigger", null, 2, 2, 1, 1, true).AddComponent<Bridge_Blue>();
        blue.bridge = Scenes.Obj("BlueDeck", null, 5);
        // Starting the deck at 90 degrees makes its turn measurable: by 1.0 s in all (0.1 + 0.3 +
        // 0.6) it must read 0, with bridge_hit heard by 0.4 s and handle_turn only after that.
        blue.bridge.transform.rotation = Quaternion.Euler(0, 0, 90);
        Run(0.1f);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        Assert.Equal(T_RexControl.MoveMode.Knock, rex._MoveMode);
        Assert.True(Traced("Spine T-Rex: paoZhuang"));
        Run(0.3f);
        Assert.True(Traced("Audio play bridge_hit"));
        Assert.False(Traced("Audio play handle_turn"));
        Run(0.6f);
        Assert.True(Traced("Audio play handle_turn"));
        Assert.Equal(0, Z(blue.bridge), 1);
        Run(0.1f);
        Assert.Equal(M.PlayerControl, rex._ControlMode);
        Assert.Equal(T_RexControl.PlayerState.Idle, rex._PlayerState);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void GearBridgeLiftsRiderWithTurningGearsAndLowersWhenLeft()
    {
        T_RexControl rex = Scenes.Stage(9);
        var g = Scenes.Obj("GearBridge").AddComponent<Bridge_Gear>();
        g.bigGear = Scenes.Obj("BigGear");
        g.smallGear = Scenes.Obj("SmallGear");
        g.smallGearb = Scenes.Obj("SmallGearB");
        g.bridge = Mover(Scenes.Box("GearDeck", null, 10, 0, 6, 3, true), new Vector3(10, 3));
        Scenes.Box("GearPlank", g.bridge, 0, -0.5f, 6, 1);
        g.rope = Rope("GearRope");
        g.leftTrigger = Trig("GearLeft", null, 30);
        g.rightTrigger = Trig("GearRight", null, 11);
        Run(0.5f);
        Assert.Equal(g.bridge.transform, rex.transform.parent);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        float z = Z(g.bigGear);
        Run(0.1f);
        // Between 0.5 s and 0.6 s the big gear turns 5 degrees; the small gear shows twice the big
        // gear's angle and the second small gear its mirror, 360 minus that.
        Assert.Equal(z + 5, Z(g.bigGear), 1);
        Assert.Equal(2 * Z(g.bigGear), Z(g.smallGear), 1);
        Assert.Equal(360 - Z(g.smallGear), Z(g.smallGearb), 1);
        Run(3.5f);
        Assert.Equal(3, Y(g.bridge), 2);
        Assert.Equal(0.5f, g.rope.transform.localScale.y, 2);
        Assert.Equal(3, rex.transform.position.y, 1);
        Assert.Null(rex.transform.parent);
        Assert.Equal(M.PlayerControl, rex._ControlMode);
        // A touch 5 units to the dinosaur's side takes it off the raised deck; 2.5 s later the
        // deck is back at y 0 and the rope at full height.
        TouchBeside(rex.gameObject, 5);
        Run(2.5f);
        Assert.Equal(0, Y(g.bridge), 2);
        Assert.Equal(1, g.rope.transform.localScale.y, 2);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HangBridgesCarryDinosaurBothWays()
    {
        T_RexControl rex = Scenes.Stage(0);
        var h = Scenes.Obj("HangBridge").AddComponent<Bridge_Hang>();
        h.smallBridge = Mover(Scenes.Obj("SmallBridge"), new Vector3(6, 0));
        h.bigBridge = Mover(Scenes.Obj("BigBridge"), new Vector3(6, 0));
        h.bigPoint = Mover(Scenes.Obj("BigPoint"), new Vector3(6, 0));
        h.smallRope = Rope("SmallRope");
        h.bigRope = Rope("BigRope");
        h.sRTrigger = Trig("SR", null, 0);
        h.sLTrigger = Trig("SL", null, 20);
        h.bRTrigger = Trig("BR", null, 40);
        h.bLTrigger = Trig("BL", null, 60);
        // Small-bridge rides take 3 s and move the dinosaur 6 units, 0 to 6 and 20 to 14;
        // big-bridge rides take 5 s, 40 to 46 and 60 to 54. The four rides give four loop and four
        // end sounds.
        Carry(rex, 0, 3, 6);
        Carry(rex, 20, 3, 14);
        Carry(rex, 40, 5, 46);
        Carry(rex, 60, 5, 54);
        Assert.Equal(4, Count("Audio play machine-move-loop (loop)"));
        Assert.Equal(4, Count("Audio play machine-move-end"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MetalBridgeLiftsOnUpTriggerAndLowersWhenDownTriggerLeft()
    {
        T_RexControl rex = Scenes.Stage(8);
        GameObject root = Scenes.Obj("MetalBridge", null, 10);
        var metal = root.AddComponent<Bridge_Metal>();
        metal.m_Bridge = Scenes.Obj("MetalDeck", root);
        Scenes.Box("MetalPlank", metal.m_Bridge, 0, -0.5f, 6, 1);
        // The triggers are children of the root at x 10, so these positions are local to it; the
        // down trigger at local (0, 4) lies above the raised deck.
        metal.upTrigger = Trig("MetalUp", root, -1);
        metal.downTrigger = Scenes.Box("MetalDown", root, 0, 4, 4, 2, true);
        metal.positionY = 3;
        metal.jumpT = new[] { Scenes.Obj("JumpPad") };
        Run(1);
        Assert.Equal(metal.m_Bridge.transform, rex.transform.parent);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        Assert.False(metal.jumpT[0].activeSelf);
        Run(1.6f);
        Assert.Equal(3, Y(metal.m_Bridge), 2);
        Assert.Equal(3, rex.transform.position.y, 1);
        Assert.Null(rex.transform.parent);
        Assert.Equal(M.PlayerControl, rex._ControlMode);
        // Moving the dinosaur to x 20 takes it out of the down trigger; 2.6 s later the deck is
        // back at 0 and the jump pad is shown again.
        rex.transform.position = new Vector3(20, 0);
        Run(2.6f);
        Assert.Equal(0, Y(metal.m_Bridge), 2);
        Assert.True(metal.jumpT[0].activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RollBridgeHeadBumpTurnsPartsOneAfterAnother()
    {
        T_RexControl rex = Scenes.Stage(0);
        var roll = Scenes.Obj("RollBridge").AddComponent<Bridge_Roll>();
        roll.m_Trigger = Scenes.Box("RollTrigger", null, 2, 2, 1, 1, true);
        roll.m_bridge = new[] { Scenes.Obj("Roll0"), Scenes.Obj("Roll1") };
        // Part 0 turns to 30 and part 1 to 60, one after the other: at 0.5 s part 0 is still at 0,
        // at 1.1 s it has reached 30 while part 1 is still below 30, and at 1.6 s part 1 reaches
        // 60, with one switch_plastic sound per part.
        roll.m_angle = new[] { 30, 60 };
        Run(0.1f);
        Assert.Equal(T_RexControl.MoveMode.Knock, rex._MoveMode);
        Run(0.4f);
        Assert.Equal(0, Z(roll.m_bridge[0]), 1);
        Run(0.6f);
        Assert.Equal(30, Z(roll.m_bridge[0]), 1);
        Assert.True(Z(roll.m_bridge[1]) < 30);
        Run(0.5f);
        Assert.Equal(60, Z(roll.m_bridge[1]), 1);
        Assert.Equal(2, Count("Audio play switch_plastic"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SlidingBridgeCarriesDinosaurRightThenBackLeft()
    {
        T_RexControl rex = Scenes.Stage(0);
        var s = Scenes.Obj("SlidingBridge").AddComponent<Bridge_Sliding>();
        s.m_Bridge = Mover(Scenes.Obj("SlideDeck"), new Vector3(6, 0));
        s.rightTrigger = Trig("SlideRight", null, 0);
        s.leftTrigger = Trig("SlideLeft", null, 20);
        Carry(rex, 0, 3.5f, 6);
        Carry(rex, 20, 3.5f, 14);
        Assert.Equal(2, Count("Audio play machine-move-end"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WaterBridgeLandingFromJumpPlaysLandThenSplash()
    {
        T_RexControl rex = Scenes.Stage(0);
        var w = Scenes.Obj("WaterBridge").AddComponent<Bridge_Water>();
        w.bridge = Scenes.Box("WaterDeck", null, 0, -0.5f, 4, 1);
        w.terrainC = new[] { Find("Di").GetComponent<Collider2D>() };
        bool Landed() => EngineLoop.Log.Exists(l => l.StartsWith("Audio play dinosaur_land_"));
        Run(0.1f);
        Assert.False(Landed());
        // The jump starts straight from the dinosaur's coroutine; the loop then steps single
        // frames, at most 60, until a landing sound is logged, and the splash must follow 0.08 to
        // 0.1 s after that frame.
        rex.StartCoroutine(rex.PlayerJump(new Vector2(0, 8), 1.5f));
        for (int i = 0; i < 60 && !Landed(); i++) EngineLoop.Frame();
        Assert.True(Landed());
        Run(0.08f);
        Assert.False(Traced("Audio play dinosaue_jump_water"));
        Run(0.02f);
        Assert.True(Traced("Audio play dinosaue_jump_water"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RiseAndFallBridgeLiftsAndLowersBoardWithBars()
    {
        T_RexControl rex = Scenes.Stage(6);
        GameObject root = Scenes.Obj("Lift", null, 10);
        var lift = root.AddComponent<RiseandfallBridge>();
        lift.board = Scenes.Obj("Board", root);
        Scenes.Box("BoardPlank", lift.board, 0, -0.5f, 6, 1);
        lift.floor = Scenes.Obj("Floor", root);
        lift.up_Trigger = Trig("LiftUp", root, -3);
        lift.down_Trigger = Trig("LiftDown", root, 2, 10.5f);
        lift.bar = new[] { Scenes.Obj("Bar0", root, -2), Scenes.Obj("Bar1", root, 2) };
        lift.fNum = 1;
        // At 1.9 s the dinosaur is still being lifted; by 2.1 s the board is at 9.5 with the
        // dinosaur on it, bar 0 sits halfway up at 4.75, tilted to 350.5 degrees, and control is
        // back.
        Run(1.9f);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        Run(0.2f);
        Assert.Equal(9.5f, Y(lift.board), 2);
        Assert.Equal(9.5f, rex.transform.position.y, 1);
        Assert.Equal(4.75f, lift.bar[0].transform.position.y, 0.1f);
        Assert.Equal(350.5f, Z(lift.bar[0]), 0.2f);
        Assert.Equal(M.PlayerControl, rex._ControlMode);
        // Walking 5 units aside reaches the down trigger within 0.7 s; 2 s later the board, the
        // dinosaur and bar 1 are all back at y 0.
        TouchBeside(rex.gameObject, 5);
        Run(0.7f);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        Run(2);
        Assert.Equal(0, Y(lift.board), 2);
        Assert.Equal(0, rex.transform.position.y, 1);
        Assert.Equal(0, lift.bar[1].transform.position.y, 0.1f);
        Assert.Equal(M.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MacadamBridgeCarriesRunningDinosaurOverGapThenStonesCrumbleOneByOne()
    {
        T_RexControl rex = Scenes.Stage(0);
        Find("Di").transform.position = new Vector3(-198, -1, 0);
        Scenes.Box("Di", null, 208, -1, 400, 2, false, "Terrain");
        Scenes.Box("PitFloor", null, 5, -5, 6, 2, false, "Terrain");
        var mb = Scenes.Box("Macadam", null, 0, 1, 1, 2, true).AddComponent<MacadamBridge>();
        mb.mdStone = new Macadam[3];
        var s = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Stones at x 3, 5 and 7, 2 apart and 1.9 wide, lie across the pit above PitFloor;
            // kinematic bodies keep each in place until the bridge lets it go.
            s[i] = Scenes.Box("Stone" + i, null, 3 + 2 * i, -0.5f, 1.9f, 1);
            s[i].AddComponent<Rigidbody2D>().isKinematic = true;
            mb.mdStone[i] = new Macadam { stone = s[i] };
        }
        Run(0.1f);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        Assert.Equal(T_RexControl.PlayerState.Moving, rex._PlayerState);
        // By 1.2 s the dinosaur has passed x 8 at ground level; the first stone has shrunk to
        // 0.95, turned into a trigger and started falling, while the second has shrunk but is
        // still held.
        Run(1.1f);
        Assert.True(rex.transform.position.x > 8);
        Assert.Equal(0, rex.transform.position.y, 2);
        Assert.Equal(0.95f, s[0].transform.localScale.x, 3);
        Assert.True(s[0].GetComponent<Collider2D>().isTrigger);
        Assert.True(s[0].activeSelf && s[0].transform.position.y < -0.5f);
        Assert.Equal(0.95f, s[1].transform.localScale.x, 3);
        Assert.True(s[1].GetComponent<Rigidbody2D>().isKinematic);
        // By 3.0 s all three stones are inactive; control comes back between 4.4 s and 4.6 s.
        Run(1.8f);
        Assert.False(s[0].activeSelf || s[1].activeSelf || s[2].activeSelf);
        Run(1.4f);
        Assert.Equal(M.SystemControl, rex._ControlMode);
        Run(0.2f);
        Assert.Equal(M.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }
}
