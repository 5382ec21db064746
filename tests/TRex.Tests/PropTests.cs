/*
 * Builds each prop by hand around a freshly staged dinosaur, from boxes, triggers, rigidbodies,
 * sprites and the game's own components, then walks or taps into it. Each test asserts on physics
 * flags, transforms, collider enabled states and trace lines such as "Audio play", "Spine" and
 * "Animator". Props are usually wired by setting their public fields to these objects before any
 * frame runs, so the first frame sees a complete setup. RunUntil and its wrappers step 0.02 s
 * frames until a condition holds, which lets the timing of a step vary without breaking the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = T_RexControl.PlayerState;
using C = T_RexControl.ControlMode;
using D = PlayerJump.JumpDirection;

public class PropTests : Game
{
    /// <summary>
    /// Staged in the constructor; xUnit creates a new instance per test, so every test gets its own
    /// scene 0.
    /// </summary>
    readonly T_RexControl rex;
    public PropTests() { rex = Scenes.Stage(0); }

    float X => rex.transform.position.x;
    Rigidbody2D Body => R(rex);
    /// <summary>
    /// Positive dx walks right. The touch stays held across later calls until Scenes.Release, so a
    /// new Walk replaces the direction without lifting the finger.
    /// </summary>
    void Walk(float dx) => TouchBeside(rex.gameObject, dx);
    /// <summary>
    /// Always adds a new Rigidbody2D. With kin set it stays in place until the code under test
    /// makes it dynamic, which several tests check through isKinematic.
    /// </summary>
    static Rigidbody2D Rb(GameObject g, bool kin = false) { var r = g.AddComponent<Rigidbody2D>(); r.isKinematic = kin; return r; }
    static Collider2D Col(GameObject g) => g.GetComponent<Collider2D>();
    /// <summary>
    /// Every trigger prop uses the same box: world x as given, y 2, 1 wide and 4 high, with no tag.
    /// </summary>
    static GameObject Trig(string n, float x) => Scenes.Box(n, null, x, 2, 1, 4, true);
    /// <summary>Runs frames until the condition holds, failing if it does not within max seconds.</summary>
    static void RunUntil(System.Func<bool> c, float max = 10)
    {
        // max / 0.02f counts frames of 0.02 s, so the default of 10 allows 500. The loop stops as
        // soon as c holds, and the final assert re-checks c so that a timeout fails the test.
        for (int i = 0; i < max / 0.02f && !c(); i++) EngineLoop.Frame();
        Assert.True(c());
    }
    /// <summary>
    /// The clip is passed as the assert message, so a failure names the missing sound.
    /// </summary>
    static void Heard(string clip) => Assert.True(Traced("Audio play " + clip), clip);
    static void Saw(string line) => Assert.True(Traced(line), line);
    static void Await(string line) => RunUntil(() => Traced(line));
    static Rigidbody2D R(GameObject g) => g.GetComponent<Rigidbody2D>();
    static Rigidbody2D R(Component c) => R(c.gameObject);
    static float A(GameObject g) => g.GetComponent<SpriteRenderer>().color.a;
    void Await(S s) => RunUntil(() => rex._PlayerState == s);

    static void Pad(string n, float x, D d, float vx)
    {
        // Each pad is a trigger carrying a PlayerJump with launch velocity (vx, 8) for 0.3 s; the
        // direction decides how vx is applied.
        var p = Trig(n, x).AddComponent<PlayerJump>();
        p._jumpDirection = d;
        p.velocity = new Vector2(vx, 8);
        p.time = 0.3f;
    }

    [Fact]
    public void JumpPadsJumpByDirectionAndSpeedOrByFacingMirrored()
    {
        // Left pad at x 4 with vx -3, Right pad at x 10 with vx 3, and a Twoway pad at x -5 with
        // vx 4.
        Pad("L", 4, D.Left, -3); Pad("R", 10, D.Right, 3); Pad("T", -5, D.Twoway, 4);
        Walk(5);
        // The dinosaur passes the Left pad at x 4 while walking right and is still Moving, so a
        // one-way pad does not fire for the other direction.
        RunUntil(() => X > 7);
        Assert.Equal(S.Moving, rex._PlayerState);
        Await(S.Jump); Run(0.3f);
        // 0.3 s into the Right pad's jump, the x speed is exactly that pad's 3.
        Assert.Equal(3, Body.velocity.x);
        Await(S.Moving);
        Walk(-5);
        Await(S.Jump); Run(0.3f);
        Assert.Equal(-3, Body.velocity.x);
        Await(S.Moving);
        Await(S.Jump); Run(0.3f);
        // The Twoway pad's vx of 4 comes out as -4 because the dinosaur is facing left.
        Assert.Equal(-4, Body.velocity.x);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RollWoodJumpsTheDinosaurThenTheKickSendsTheLogsAway()
    {
        var w = Scenes.Obj("RollWood").AddComponent<RollWood>();
        w.jumpTrigger = Trig("JumpTrigger", 4);
        w.kickTrigger = Trig("KickTrigger", 20);
        w.wood = new GameObject[3];
        // Logs at x 22, 23 and 24 start kinematic, so they hold still. Each has a sprite because
        // the later fade is read through its alpha.
        for (int i = 0; i < 3; i++) Rb(w.wood[i] = Scenes.Obj("Log" + i, null, 22 + i, 0.5f), true).gameObject.AddComponent<SpriteRenderer>();
        Walk(5);
        // The jump trigger at x 4 launches the dinosaur at exactly (10, 13) as soon as its x speed
        // passes 9.
        RunUntil(() => Body.velocity.x > 9);
        Assert.Equal(new Vector2(10, 13), Body.velocity);
        Assert.Equal(S.Jump, rex._PlayerState);
        // The kick trigger at x 20 switches the dinosaur to Kick and plays its kick animation.
        Await(S.Kick);
        Saw("Spine T-Rex: Ashiyan");
        Run(0.9f);
        // 0.9 s after the kick, the first log is dynamic and the crash sound has played.
        Assert.False(R(w.wood[0]).isKinematic);
        Heard("wood_crash_3");
        Run(2.5f);
        // At 3.4 s the last log is mid-fade, with alpha between 0.1 and 0.9. By 4 s every log is
        // destroyed, which Unity's == shows as null.
        Assert.InRange(A(w.wood[2]), 0.1f, 0.9f);
        Run(0.6f);
        Assert.All(w.wood, g => Assert.True(g == null));
    }

    [Fact]
    public void SkiSlopeStartsSkiingTurnsTerrainSolidAndBackAndResets()
    {
        // Triggers mark the start at x 4, Have at 14, None at 24 and End at 34. The terrain box
        // sits at y 30, away from the path, and only its collider's isTrigger flag is read.
        var ski = Trig("Ski", 4).AddComponent<Ski>();
        GameObject have = ski.haveTrigger = Trig("Have", 14), none = ski.noneTrigger = Trig("None", 24), end = ski.endTrigger = Trig("End", 34);
        Collider2D slope = Col(ski.terrain = Scenes.Box("Slope", null, 0, 30, 1, 1, true));
        // None and End start disabled. The assertions below expect each trigger to switch itself
        // off as it is passed and to switch on the next one.
        Col(none).enabled = Col(end).enabled = false;
        Walk(5);
        Await(S.Ski);
        // Entering the start trigger puts the dinosaur in Ski, disables that trigger and enables
        // End.
        Assert.True(!Col(ski.gameObject).enabled && Col(end).enabled);
        RunUntil(() => !Col(have).enabled);
        // After Have, the terrain is solid and None is enabled; after None, the terrain is a
        // trigger again.
        Assert.True(!slope.isTrigger && Col(none).enabled);
        RunUntil(() => !Col(none).enabled);
        Assert.True(slope.isTrigger);
        RunUntil(() => !Col(end).enabled);
        // After End, the start and Have triggers are back on and the terrain is a trigger, so the
        // slope can be ridden again.
        Assert.True(Col(ski.gameObject).enabled && Col(have).enabled && slope.isTrigger);
    }

    [Fact]
    public void FastHeadHitTipsWoodBoxHeapBurstsBoxesAndShowsMeat()
    {
        // The heap is a 2 by 3 trigger at x 6. Its two child boxes sit at local x -0.6 and 0.6,
        // and each holds one kinematic plank.
        var heap = Scenes.Box("Heap", null, 6, 1.5f, 2, 3, true).AddComponent<WoodBoxHeap>();
        heap._meat = Scenes.Meat(14);
        heap.woodBox = new GameObject[2];
        var pieces = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject b = heap.woodBox[i] = Scenes.Box("Box" + i, heap.gameObject, 1.2f * i - 0.6f, -1, 1, 1);
            Rb(b);
            b.AddComponent<WoodBox>().wood = new[] { pieces[i] = Scenes.Obj("Plank" + i, b) };
            Rb(pieces[i], true).gameObject.AddComponent<SpriteRenderer>();
        }
        Walk(5);
        // Hitting the heap disables its own collider and puts the dinosaur in Knock mode.
        RunUntil(() => !Col(heap.gameObject).enabled);
        Assert.Equal(T_RexControl.MoveMode.Knock, rex._MoveMode);
        Run(1.4f);
        // 1.4 s later the heap has turned to 270 degrees, its boxes are disabled triggers, and
        // their planks fall freely.
        Assert.Equal(270, heap.transform.eulerAngles.z, 1);
        Assert.All(heap.woodBox, b => Assert.True(Col(b).isTrigger && !Col(b).enabled));
        Assert.All(pieces, p => Assert.False(R(p).isKinematic));
        Run(1.5f);
        // 1.5 s on, the boxes are destroyed and the meat shows with item_jump at sorting order 31.
        Assert.All(heap.woodBox, b => Assert.True(b == null));
        Heard("item_jump");
        Assert.Equal(31, heap._meat.m_Meat.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RaptorComesSniffsRoarsBesideTheStoppedDinosaurFleesThenCameraControlMeatReturn()
    {
        // Battle trigger at x 5. The meat at 17 keeps its collider off until the encounter ends.
        // The raptor starts inactive at x 40 with gravity 2 and frozen rotation, so it walks
        // upright once activated.
        var battle = Trig("Battle", 5).AddComponent<BattleToVct>();
        Meat meat = battle._meat = Scenes.Meat(17);
        Col(meat.m_Meat).enabled = false;
        var v = battle._velociraptor = Scenes.Box("Raptor", null, 40, 1.2f, 3, 2.4f).AddComponent<Velociraptor>();
        Rigidbody2D rv = Rb(v.gameObject);
        rv.gravityScale = 2;
        rv.constraints = RigidbodyConstraints2D.FreezeRotation;
        v._sA = Scenes.Skeleton(v.gameObject, true);
        v.gameObject.SetActive(false);
        Transform cam = Camera.main.transform;
        var follow = cam.GetComponent<FollowTarget>();
        Walk(5);
        RunUntil(() => rex._ControlMode == C.LoseControl);
        // The finger is lifted once control is lost. From here the dinosaur must not move, which
        // the later X checks confirm.
        Scenes.Release();
        Run(2.5f);
        float x = X;
        // The camera stops following the dinosaur during the encounter.
        Assert.False(follow.isFollow);
        Await("Spine Raptor: ditouwen");
        Run(1);
        // The raptor walks in to about x 25 one second after its sniff trace, and to about x 18.5
        // by the time it roars.
        Assert.Equal(25, v.transform.position.x, 0.2f);
        Await("Audio play raptor_roar");
        Assert.Equal(18.5f, v.transform.position.x, 0.2f);
        Assert.Equal(x, X);
        Await("Spine T-Rex: zhandouhoujiao");
        // Positive raptor x speed means it runs back to the right after the dinosaur's roar, while
        // the dinosaur stays where it stopped.
        RunUntil(() => rv.velocity.x > 0);
        Heard("tyrannosaurus_roar_1");
        Assert.Equal(x, X);
        // Waits up to 12 s. The camera then follows again one unit right of the dinosaur, the
        // raptor and battle trigger are inactive, control is back with the player, and the meat
        // collider is on.
        RunUntil(() => follow.isFollow, 12);
        Assert.Equal(x + 1, cam.position.x, 3);
        Assert.False(v.gameObject.activeSelf || battle.gameObject.activeSelf);
        Assert.Equal(C.PlayerControl, rex._ControlMode);
        Assert.True(Col(meat.m_Meat).enabled);
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>A balloon that pulls up on its chain: each link hangs on the next, the last on the balloon, the first is anchored.</summary>
    static Balloon Bal(BalloonMost most, float x)
    {
        GameObject g = Scenes.Obj("Group" + x, most.gameObject);
        // The balloon carries the PressGameObject tag, which DinosaurTests shows a touch does not
        // walk through, so tapping it does not move the dinosaur.
        var b = Scenes.Box("Balloon" + x, g, x, 5, 1, 1, false, "PressGameObject").AddComponent<Balloon>();
        // Negative gravity makes the balloon rise and pull its chain taut.
        Rb(b.gameObject).gravityScale = -5;
        b.m_Trigger = Scenes.Box("String" + x, b.gameObject, 0, -3, 1.5f, 2, true);
        b.m_Sprite = Scenes.Box("Skin" + x, b.gameObject, 0, 0, 1.2f, 1.2f);
        b.m_Sprite.AddComponent<SpriteRenderer>();
        b.m_Sprite.AddComponent<Animator>().enabled = false;
        b.rope = Scenes.Obj("Rope" + x, g).AddComponent<MyRope>();
        b.rope.gameObject.AddComponent<LineRenderer>();
        // Links sit at y 1, 2 and 3 above x. Only link 0 is kinematic, so it anchors the chain.
        Rigidbody2D[] links = new[] { 0, 1, 2 }.Select(i => Rb(Scenes.Obj("Link" + i, b.rope.gameObject, x, 1 + i), i == 0)).ToArray();
        // Links 0 and 1 hinge to the next link; link 2 hinges to the balloon itself.
        for (int i = 0; i < 3; i++) links[i].gameObject.AddComponent<HingeJoint2D>().connectedBody = i < 2 ? links[i + 1] : R(b);
        // The group starts inactive, and the test expects BalloonMost's show trigger at x 0 to
        // activate it.
        g.SetActive(false);
        return b;
    }

    [Fact]
    public void BalloonsShowTapPopsOneAndFadesRopeTouchReleasesAnother()
    {
        var most = Scenes.Obj("Balloons").AddComponent<BalloonMost>();
        most.balloonShowTrigger = Trig("Show", 0);
        Balloon a = Bal(most, 5), c = Bal(most, 12);
        GameObject ga = a.transform.parent.gameObject, gc = c.transform.parent.gameObject;
        most.balloons = new[] { ga, gc };
        // Within 1.5 s both groups are active, and balloon c hangs steady between y 5 and 5.3 on
        // its anchored chain.
        Run(1.5f);
        Assert.True(ga.activeSelf && gc.activeSelf);
        Assert.InRange(c.transform.position.y, 5, 5.3f);
        // The tap pops balloon a: the pop sound plays, the skin animator starts, and the top
        // link's hinge is off, so the balloon lets go of its chain.
        Tap(a.gameObject);
        Heard("ballon_break");
        Assert.True(a.m_Sprite.GetComponent<Animator>().enabled);
        Assert.False(a.rope.chains[2].GetComponent<HingeJoint2D>().enabled);
        Run(0.5f);
        // The rope line fades, with start alpha mid-range at 0.5 s, and the rope is destroyed by
        // 1.3 s. Balloon c is unaffected.
        Assert.InRange(a.rope.GetComponent<LineRenderer>().startColor.a, 0.1f, 0.9f);
        Run(0.8f);
        Assert.True(a.rope == null);
        Assert.InRange(c.transform.position.y, 5, 5.3f);
        Assert.InRange(c.rope.chains[2].position.y, 3, 3.2f);
        // Walking into c's string trigger frees the anchor link, so the balloon and chain rise
        // together, and the group is destroyed within 11 s.
        Walk(5);
        Await("Audio play balloon_fly");
        Assert.False(R(c.rope.chains[0]).isKinematic);
        Run(1);
        Assert.True(c.transform.position.y > 6 && c.rope.chains[0].position.y > 2);
        Run(10);
        Assert.True(gc == null);
        Assert.Empty(EngineLoop.Errors);
    }

    static Coco Nut(CoconutTree tree, float x, float y)
    {
        // Local x - 3 and y - 2 place the nut at world (x, y) under the tree at (3, 2).
        GameObject n = Scenes.Box("Nut" + x, tree.gameObject, x - 3, y - 2, 0.5f, 0.5f);
        n.AddComponent<SpriteRenderer>();
        Rb(n, true);
        return n.AddComponent<Coco>();
    }

    [Fact]
    public void HeadHitDropsCoconutsThatBumpHeadFlyOffBodySoundOnGround()
    {
        var tree = Scenes.Box("Tree", null, 3, 2, 2, 4, true).AddComponent<CoconutTree>();
        Coco onHead = Nut(tree, 1.9f, 5), onBody = Nut(tree, 0, 6);
        // Only the nut above the head gets a thin trigger sensor just below it.
        onHead.m_Trigger = Scenes.Box("Sensor", onHead.gameObject, 0, -0.25f, 0.4f, 0.1f, true);
        tree.cocos = new[] { onHead.gameObject, onBody.gameObject };
        Run(0.1f);
        // Without any walking, the head nut is unparented and dynamic by 0.1 s.
        Assert.True(onHead.transform.parent == null && !R(onHead).isKinematic);
        Await("Spine T-Rex: beiza");
        // By the time the dinosaur's hit animation plays, the head nut has been renamed CocoY.
        Assert.Equal("CocoY", onHead.name);
        Await("Audio play fall_down");
        // The body nut's collider switches off on contact while the nut stays active, and the nut
        // is deactivated about 3 s later.
        RunUntil(() => !Col(onBody.gameObject).enabled);
        Assert.True(onBody.gameObject.activeSelf);
        Run(3.05f);
        Assert.False(onBody.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RoadBlockIsNudgedThenKnockedAwayAndRemoved()
    {
        GameObject block = Scenes.Box("RoadBlock", null, 5, 0.5f, 1, 1);
        Rigidbody2D rb = Rb(block);
        // High angular drag keeps the nudged block from spinning much.
        rb.angularDrag = 10;
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<RoadBlock>();
        Walk(5);
        // A first contact nudges the block with bone_touch but leaves its collider on, and it is
        // still on after walking back left for 0.5 s.
        RunUntil(() => rb.velocity.x > 0);
        Heard("bone_touch");
        Walk(-5);
        Run(0.5f);
        Assert.True(Col(block).enabled);
        Walk(5);
        // The second hit disables the collider, and the block is destroyed about 3 s later.
        RunUntil(() => !Col(block).enabled);
        Run(3.05f);
        Assert.True(block == null);
    }

    [Fact]
    public void RockerBarTipsTo60LeftRightwardsElse120()
    {
        var rocker = Trig("Rocker", 5).AddComponent<RockerBar>();
        Transform bar = (rocker.m_bar = Scenes.Obj("Bar", rocker.gameObject)).transform;
        Walk(5);
        // The trigger is at x 5. Passing it rightward to x 8 tips the bar to 60 degrees; passing
        // it leftward to x 2 tips it to 120.
        RunUntil(() => X > 8); Run(0.2f);
        Assert.Equal(60, bar.localEulerAngles.z, 1);
        Walk(-5);
        RunUntil(() => X < 2); Run(0.3f);
        Assert.Equal(120, bar.localEulerAngles.z, 1);
    }

    [Fact]
    public void StoneSoundsOnGroundAndInWaterSnowballPushedGrowsRolling()
    {
        // The stone drops from y 3 onto a Water-tagged pool at x -10. It should play one rolling
        // sound and one water sound, and end at sorting order 19.
        GameObject stone = Scenes.Box("Stone", null, -10, 3, 1, 1);
        Rb(stone);
        var sr = stone.AddComponent<SpriteRenderer>();
        stone.AddComponent<RollStone>();
        Scenes.Box("Pool", null, -10, 0.5f, 2, 1, true, "Water");
        // The snowball is a solid Stone-tagged box plus a trigger sensor of the same size, so the
        // dinosaur pushes it as it pushes a stone.
        GameObject ball = Scenes.Box("Snowball", null, 5, 3, 2, 2, false, "Stone");
        Rigidbody2D rb = Rb(ball);
        var sensor = ball.AddComponent<BoxCollider2D>();
        sensor.size = new Vector2(2, 2);
        sensor.isTrigger = true;
        ball.AddComponent<Snowball>();
        Run(1);
        Assert.Equal(1, Count("Audio play rolling_stone_down"));
        Heard("into_hot_water");
        Assert.Equal(19, sr.sortingOrder);
        Assert.Equal(1, Count("Audio play snow_ball_impact"));
        Walk(5);
        RunUntil(() => ball.transform.position.x > 10);
        Saw("Spine T-Rex: tuishitou");
        // Scale starts at 0.8 and grows by 0.02 per unit rolled from x 5; at x 10 that gives 0.8 +
        // 0.1 = 0.9.
        Assert.Equal(0.8f + 0.02f * (ball.transform.position.x - 5), ball.transform.localScale.x, 3);
        RunUntil(() => ball.transform.position.x > 22);
        // Past x 22 the scale is still 1.1, the value that rule reaches at x 20, so growth stops
        // there.
        Assert.Equal(1.1f, ball.transform.localScale.x, 2);
        Scenes.Release();
        // After release the ball stops within 1 s, and no second rolling sound plays.
        RunUntil(() => rb.velocity.x < 0.01f, 1);
        Assert.Equal(1, Count("Audio play rolling_stone_down"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void StarAnimatesWhenSeenIsCollectedOnceBubblePopsFireworksPlay()
    {
        // Each star is a trigger with its animator off, so the animator's enabled flag shows
        // whether the star has reacted.
        Animator Star(float x)
        {
            GameObject star = Trig("Star" + x, x);
            star.AddComponent<SpriteRenderer>();
            star.AddComponent<Star>();
            var anim = star.AddComponent<Animator>();
            anim.enabled = false;
            return anim;
        }
        Animator onDinosaur = Star(1.5f), far = Star(14);
        var pop = Trig("Bubble", 20).AddComponent<POP>();
        (pop.pop = Scenes.Obj("BubbleSkin", pop.gameObject)).AddComponent<Animator>().enabled = false;
        var fw = Trig("Fireworks", 26).AddComponent<Fireworks>();
        fw._particle = fw.gameObject.AddComponent<ParticleSystem>();
        // One frame is enough for the star at x 1.5, on the dinosaur, to disappear with one coin
        // sound.
        EngineLoop.Frame();
        Saw("Animator Star1.5 plays StarDisappear Animation");
        Assert.Equal(1, Count("Audio play coin_magic"));
        Walk(5); Run(0.2f);
        Assert.False(far.enabled);
        // The star at x 14 enables its animator only once the dinosaur reaches x 4 to 5. It then
        // disappears on touch, is destroyed just over 1 s later, and adds a second coin sound.
        RunUntil(() => far.enabled);
        Assert.InRange(X, 4, 5);
        Await("Animator Star14 plays StarDisappear Animation");
        Run(1.05f);
        Assert.True(far == null);
        Assert.Equal(2, Count("Audio play coin_magic"));
        // Further on, the bubble at x 20 pops once and the fireworks at x 26 play, with a
        // fireworks_ sound.
        RunUntil(() => fw._particle.isPlaying);
        Assert.True(pop.pop.GetComponent<Animator>().enabled);
        Assert.Equal(1, Count("Audio play big_bubble_pop"));
        Assert.Contains(EngineLoop.Log, l => l.StartsWith("Audio play fireworks_"));
    }

    [Fact]
    public void HeadHitEruptsVolcanoAgainAfter2Point8Seconds()
    {
        // Within 1 s and without walking, the volcano erupts: the smoke animator is unparented and
        // plays, magma plays, the collider is off, and one sound has played.
        var vol = Scenes.Box("Volcano", null, 3, 2, 2, 2, true).AddComponent<Volcano>();
        vol.smoke = Scenes.Obj("Smoke", vol.gameObject).AddComponent<Animator>();
        vol.magmaPS = Scenes.Obj("Magma", vol.gameObject).AddComponent<ParticleSystem>();
        Run(1);
        Assert.True(Traced("Animator Smoke plays VolcanoSmokeAnimation") && vol.magmaPS.isPlaying);
        Assert.True(vol.smoke.transform.parent == null);
        Assert.False(Col(vol.gameObject).enabled);
        Assert.Equal(1, Count("Audio play cartoon_volcano"));
        // By 3 s a second eruption sound has played.
        Run(2);
        Assert.Equal(2, Count("Audio play cartoon_volcano"));
    }

    [Fact]
    public void WaterfallSplashesEveryFourthStepLoopSoundStopsOnLeaving()
    {
        var fall = Scenes.Box("Waterfall", null, 0, 3, 2, 4, true).AddComponent<Waterfall>();
        (fall.waterParticle = Scenes.Obj("Splash", null, 50, 50)).AddComponent<ParticleSystem>();
        Run(0.82f);
        var splashes = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "Splash(Clone)").ToList();
        // After 0.82 s there are ten clones, and the first is at (0, 1.7).
        Assert.Equal(10, splashes.Count);
        Assert.Equal(new Vector3(0, 1.7f, 0), splashes[0].transform.position);
        Assert.Equal(1, Count("Audio play water_fall_loop (loop)"));
        Assert.False(Traced("Audio stop water_fall_loop"));
        // The loop sound starts once, and stops only after the dinosaur walks away for a second.
        Walk(5); Run(1);
        Saw("Audio stop water_fall_loop");
    }

    [Fact]
    public void FloatingIceSinksWhileStoodOnAndComesBackOnLeaving()
    {
        // The lake at (1, -1) holds the ice one unit up at local y 1, which is world y 0. IceTop
        // is the box the dinosaur stands on.
        Scenes.Box("IceTop", null, 1, -0.25f, 2, 0.5f).AddComponent<FloatingIce>().obj = Scenes.Obj("Ice", Scenes.Obj("Lake", null, 1, -1), 0, 1);
        Rigidbody2D ice = Rb(Find("Ice"), true);
        // Standing there makes the ice dynamic, so it sinks below y -0.1 with a water sound.
        // Walking off makes it kinematic again at local y 1.
        Run(0.5f);
        Assert.False(ice.isKinematic);
        Assert.True(ice.transform.position.y < -0.1f);
        Heard("into_water");
        Walk(-5);
        RunUntil(() => ice.isKinematic);
        Assert.Equal(1, ice.transform.localPosition.y);
    }

    [Fact]
    public void DestinationRunsDinosaurHowlsAndLoadsTitle()
    {
        Scenes.Destination(5);
        Walk(5);
        RunUntil(() => rex._ControlMode == C.SystemControl);
        Scenes.Release();
        // The music swap happens in the same step that the game takes control.
        Assert.True(Traced("Audio stop 156_loop15_funny-story_0025") && Traced("Audio play loop2_funny-story (loop)"));
        Await("Spine T-Rex: shenglihoujiao");
        Run(4);
        Heard("tyrannosaurus_roar_2");
        // After the roar, Scene reads null during the transition and becomes title within 0.3 s.
        Assert.Null(Scene);
        RunUntil(() => Scene == "title", 0.3f);
    }

    [Fact]
    public void CameraFollowsInBordersBorderOnRightEdgeCloudsWrap()
    {
        var follow = Camera.main.GetComponent<FollowTarget>();
        // Borders limit the camera to x -5 to 10 and y 0 to 3.
        follow.borderLimit = true;
        follow.minBorder = new Vector2(-5, 0);
        follow.maxBorder = new Vector2(10, 3);
        var border = Scenes.Obj("Border", null, 0, 2).AddComponent<BorderLimit>();
        Cloud l = Scenes.Obj("CloudL").AddComponent<Cloud>(), r = Scenes.Obj("CloudR").AddComponent<Cloud>();
        l.leftPositionX = r.leftPositionX = -2;
        l.rightPositionX = r.rightPositionX = 5;
        l.speed = r.speed = 2;
        r._moveDirection = Cloud.MoveDirection.Right;
        Transform cam = follow.transform;
        Walk(5); Run(0.5f);
        // The camera sits one unit right of the dinosaur at y 3, and BorderLimit has moved to x 1
        // + 960/108.
        Assert.Equal(X + 1, cam.position.x, 3);
        Assert.Equal(3, cam.position.y);
        Assert.Equal(1 + 960 / 108f, border.transform.position.x, 3);
        // Both clouds start at 0 with speed 2 and have moved 1.04 units in opposite directions,
        // the default one leftward.
        Assert.Equal(-1.04f, l.transform.position.x, 3);
        Assert.Equal(1.04f, r.transform.position.x, 3);
        RunUntil(() => l.transform.position.x > 0);
        // Crossing the bounds wraps each cloud: the left-moving one reappears at 5 and the
        // right-moving one at -2.
        Assert.Equal(5, l.transform.position.x);
        RunUntil(() => r.transform.position.x < 0);
        Assert.Equal(-2, r.transform.position.x);
        // The dinosaur is then beyond x 12, but the camera stays clamped at the maximum x of 10.
        Assert.True(X > 12);
        Assert.Equal(10, cam.position.x);
    }

    static GameObject Part(string n, GameObject parent)
    {
        GameObject g = Scenes.Obj(n, parent);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<TweenScale>().enabled = false;
        g.AddComponent<TweenAlpha>().enabled = false;
        return g;
    }

    [Fact]
    public void GuideButtonsInCornersShowAndHideFingerHintGrowsAndFades()
    {
        GameObject g = Scenes.Box("Guide", null, 0, 0, 1, 1), lg = Scenes.Box("LeftGuide", null, 0, 0, 1, 1);
        // Both buttons start fully transparent, and the left guide's collider starts off.
        g.AddComponent<SpriteRenderer>().color = lg.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        g.AddComponent<GuideButton>().disappearTrigger = Trig("Hide", 6);
        var left = lg.AddComponent<LeftGuideButton>();
        Col(lg).enabled = false;
        var tip = Scenes.Obj("Tip").AddComponent<FingerTipClick>();
        var grow = tip.gameObject.AddComponent<TweenScale>();
        grow.from = Vector3.zero;
        grow.duration = 0.5f;
        grow.enabled = false;
        GameObject[] parts = { tip.finger = Part("Finger", tip.gameObject), tip.fingerPoint = Part("Point", tip.gameObject), tip.circular1 = Part("Ring1", tip.gameObject), tip.circular2 = Part("Ring2", tip.gameObject) };
        Run(0.02f);
        // The hint's scale tween starts from zero and is partway, between 0.2 and 0.8, at 0.26 s,
        // before the parts' own tweens start.
        Assert.Equal(0, tip.transform.localScale.x);
        Run(0.24f);
        // Each button sits at y 1, 2.2 units inside an offset of ±960/108 from x 1, the same
        // offset BorderLimit reaches in the camera test.
        Assert.Equal(new Vector3(1 + 960 / 108f - 2.2f, 1, 0), g.transform.position);
        Assert.Equal(new Vector3(1 - 960 / 108f + 2.2f, 1, 0), lg.transform.position);
        Assert.InRange(tip.transform.localScale.x, 0.2f, 0.8f);
        Assert.False(parts[0].GetComponent<TweenScale>().enabled);
        Run(0.3f);
        // By 0.56 s the guide is opaque and clickable and the hint is full size. Every part's
        // scale tween is running, and every part except the finger also runs its alpha tween.
        Assert.Equal(1, A(g));
        Assert.True(Col(g).enabled);
        Assert.Equal(1, tip.transform.localScale.x);
        Assert.All(parts, p => Assert.True(p.GetComponent<TweenScale>().enabled && (p == parts[0] || p.GetComponent<TweenAlpha>().enabled)));
        left.LeftGuideButtonShow(); Run(0.6f);
        Assert.True(Col(lg).enabled && A(lg) == 1);
        left.LeftButtonDisappear(); Run(0.6f);
        Assert.False(Col(lg).enabled || A(lg) > 0);
        // Hiding the hint fades its parts, with alpha mid-range at 0.16 s, and destroys the hint
        // by 0.32 s.
        tip.FingerTipDisapperar(); Run(0.16f);
        Assert.InRange(A(parts[1]), 0.3f, 0.7f);
        Run(0.16f);
        Assert.True(tip == null);
        Walk(5);
        // Walking into the Hide trigger at x 6 disables the guide's collider and fades it out to
        // 0.
        RunUntil(() => !Col(g).enabled);
        Run(0.6f);
        Assert.Equal(0, A(g));
    }

    [Fact]
    public void LiquidValuesReachMaterialFloatCentreFollowsObject()
    {
        var r = Scenes.Obj("Lava").AddComponent<SpriteRenderer>();
        var fx = r.gameObject.AddComponent<_2dxFX_Liquid>();
        // The material receives _Alpha inverted, 1 - 0.25 = 0.75, and Heat goes to _Distortion,
        // while the other values pass through unchanged.
        fx._Alpha = 0.25f; fx.Heat = 2; fx.Speed = 3; fx.EValue = 0.5f; fx.Light = -1;
        Run(0.02f);
        Material m = r.sharedMaterial;
        Assert.Equal("2DxFX/Standard/Liquid", m.shader.name);
        Assert.Equal(new[] { 0.75f, 2, 3, 0.5f, -1 }, new[] { "_Alpha", "_Distortion", "_Speed", "EValue", "Light" }.Select(m.GetFloat));
        var fo = Scenes.Obj("Raft", null, 2, 3).AddComponent<FloatingObject>();
        fo._Center = new Vector2(1, 0);
        fo.transform.localRotation = Quaternion.Euler(0, 0, 90);
        fo.transform.localScale = Vector3.one * 2;
        // m_Pos is read without a frame: the centre (1, 0) is rotated 90 degrees to (0, 1), scaled
        // by 2 to (0, 2), and added to position (2, 3), giving (2, 5).
        Assert.Equal(new Vector3(2, 5, 0), fo.m_Pos);
    }

    [Fact]
    public void MyTweenHelpersTweenFromCurrentValueSnapAtZeroDuration()
    {
        GameObject go = Scenes.Obj("Tweened", null, 1, 0);
        var sr = go.AddComponent<SpriteRenderer>();
        sr.color = new Color(1, 1, 1, 0.6f);
        Transform t = go.transform;
        t.localScale = Vector3.one * 2;
        t.localRotation = Quaternion.Euler(0, 0, 30);
        var lin = UITweener.Method.Linear;
        // Each helper tweens from the current value. Halfway through a 1 s linear tween, x is 2 on
        // the way from 1 to 3, z is 60 from 30 to 90, scale is 3 from 2 to 4, and alpha is 0.3
        // from 0.6 to 0.
        MyTween.PositionPlay(go, 1, new Vector3(3, 0, 0), lin);
        MyTween.RotationPlay(go, 1, Quaternion.Euler(0, 0, 90), lin);
        MyTween.ScalePlay(go, 1, Vector3.one * 4, lin);
        MyTween.AlphaPlay(go, 1, 0, lin);
        // Values are rounded to two places so that float drift in angles and colours does not
        // break the equality.
        float[] Now() => new[] { t.localPosition.x, t.localEulerAngles.z, t.localScale.x, sr.color.a }.Select(v => System.MathF.Round(v, 2)).ToArray();
        Run(0.5f);
        Assert.Equal(new[] { 2, 60, 3, 0.3f }, Now());
        // A zero duration sets the target at once, with no frame run, and leaves the position
        // tweener disabled.
        MyTween.PositionPlay(go, 0, new Vector3(-1, 0, 0), lin);
        MyTween.RotationPlay(go, 0, Quaternion.Euler(0, 0, 10), lin);
        MyTween.ScalePlay(go, 0, Vector3.one * 5, lin);
        MyTween.AlphaPlay(go, 0, 0.8f, lin);
        Assert.Equal(new[] { -1, 10, 5, 0.8f }, Now());
        Assert.False(go.GetComponent<TweenPosition>().enabled);
    }
}
