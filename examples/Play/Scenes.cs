// The host's stand-in for the game's scene and prefab files: builds the objects, components and inspector
// values that the engine would load, and plays the finger on them.
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each scene here is a builder method that creates its objects when SceneManager loads the scene
/// by name; the prefabs are built once, at registration, and handed to Resources.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("logo", Logo);
        SceneManager.Register("title", Title);
        SceneManager.Register("selectmap", SelectMap);
        // Registers levels "e_01" to "e_06"; for example i = 3 gives "e_03" with free = true, and
        // i = 1 gives "e_01" with free = false.
        for (int i = 1; i <= 6; i++)
        {
            bool free = i == 3 || i == 4;
            // free is declared inside the loop, so each lambda keeps its own value; a lambda that
            // captured i would see 7, the value i holds after the loop ends.
            SceneManager.Register("e_0" + i, () => Level(free));
        }
        // Prefabs are registered before any scene loads, so MgrPrefab's Resources.Load calls find
        // them whenever a view is opened.
        Prefabs();
    }

    // ---- building blocks ----

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        // worldPositionStays is false, so the localPosition set next is measured from the parent;
        // a null parent leaves the object at the root.
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>An object with a box collider of the given size.</summary>
    public static GameObject Box(string name, GameObject parent, float x, float y, float w, float h, bool trigger = false, string tag = "Untagged")
    {
        GameObject go = Obj(name, parent, x, y, tag);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        // A trigger collider only reports overlaps and does not block bodies; the default,
        // non-trigger, blocks them.
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// A skeleton added disabled stays off until something enables it.
    /// </summary>
    public static SkeletonAnimation Skeleton(GameObject go, bool enabled)
    {
        var skeleton = go.AddComponent<SkeletonAnimation>();
        skeleton.enabled = enabled;
        return skeleton;
    }

    /// <summary>An inspector value kept in a private serialized field.</summary>
    public static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);

    /// <summary>The main camera with the UI camera on it; with a target it follows it.</summary>
    public static GameObject Camera(GameObject target)
    {
        // The MainCamera tag is what lets Camera.main find this object, and Detection, MgrPrefab,
        // Level and Hold all go through Camera.main.
        GameObject go = Obj("Main Camera", null, 0, 0, "MainCamera");
        // At z = -10 the camera sits in front of scene objects at z 0 and the views at z -2 and
        // -3.
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<Camera>();
        go.AddComponent<UICamera>();
        if (target != null)
        {
            var follow = go.AddComponent<FollowTarget>();
            follow.target = target.transform;
            follow.deviation = new Vector2(1, 4);
            // The camera starts already at the follow offset: with the dinosaur at (0, 0) it is
            // placed at (1, 4, -10).
            go.transform.position = target.transform.position + new Vector3(1, 4, -10);
        }
        return go;
    }

    /// <summary>The dinosaur, standing with its feet at (x, y).</summary>
    public static T_RexControl Dinosaur(float x, float y)
    {
        GameObject rex = Obj("T-Rex", null, x, y, "Player");
        var body = rex.AddComponent<Rigidbody2D>();
        body.gravityScale = 1.5f;
        // Frozen rotation keeps the body upright when it hits walls or slopes.
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        var box = rex.AddComponent<BoxCollider2D>();
        box.size = new Vector2(3, 2.4f);
        // The 2.4-high box is raised by half its height, so its bottom edge is exactly at the
        // feet: 1.2 - 1.2 = 0.
        box.offset = new Vector2(0, 1.2f);
        rex.AddComponent<FingerDetector>();
        var control = rex.AddComponent<T_RexControl>();
        control._sA = rex.AddComponent<SkeletonAnimation>();
        Obj("EatPosition", rex, 2.5f, 1.5f).AddComponent<ParticleSystem>();
        Obj("FootParticle", rex, -1, 0).AddComponent<ParticleSystem>();
        Obj("SnowParticle", rex).AddComponent<ParticleSystem>();
        Obj("RopePosition", rex, 2.2f, 1.6f);
        Obj("bone33", rex, 2.2f, 1.6f);
        // A trigger, so the head reports overlaps without pushing anything.
        control.playerHead = Box("HeadTrigger", rex, 1.9f, 1.8f, 0.8f, 0.8f, true, "PlayerHead");
        control.playerHand = Box("Hand", rex, 2, 0.8f, 0.6f, 1.2f);
        // The hand collider starts disabled, so it neither blocks nor touches anything until it is
        // turned on.
        control.playerHand.GetComponent<Collider2D>().enabled = false;
        // The body trigger spans y 0.1 to 2.3, just inside the solid box.
        Box("Body", rex, 0, 1.2f, 2.8f, 2.2f, true, "PlayerBody");
        return control;
    }

    /// <summary>The dinosaur on the ground with the camera following it: what every level starts with.</summary>
    public static T_RexControl Stage(float x)
    {
        // The feet start at y 0.
        T_RexControl rex = Dinosaur(x, 0);
        Camera(rex.gameObject);
        // The ground's centre is at y -1 and it is 2 high, so its top is at y 0, where the feet
        // stand; 400 wide, it covers x -200 to 200.
        Box("Di", null, 0, -1, 400, 2, false, "Terrain");
        return rex;
    }

    public static Home Home(GameObject camera, string next)
    {
        // Parented to the camera, the home button keeps the same place on screen while the camera
        // follows the dinosaur.
        GameObject go = Box("Home", camera, -8, 4, 1, 1, false, "UI");
        var home = go.AddComponent<Home>();
        home._LockSprite = Obj("HomeLocked", go);
        home._LockSprite.AddComponent<SpriteRenderer>();
        home._UnlockSprite = Obj("HomeUnlocked", go);
        home._UnlockSprite.AddComponent<SpriteRenderer>();
        // The name of the scene the button leads to.
        home._NextLevel = next;
        return home;
    }

    public static Meat Meat(float x)
    {
        GameObject root = Obj("Meat", null, x, 0);
        var meat = root.AddComponent<Meat>();
        // The meat's trigger is tagged PressGameObject and sits on the ground, from y 0 to 1.
        meat.m_Meat = Box("MeatSprite", root, 0, 0.5f, 1, 1, true, "PressGameObject");
        meat.m_Meat.AddComponent<SpriteRenderer>();
        var jump = meat.m_Meat.AddComponent<TweenPosition>();
        // When enabled, this tween brings the meat from 4 units up down to its resting height of
        // 0.5.
        jump.from = new Vector3(0, 4);
        jump.to = new Vector3(0, 0.5f);
        jump.enabled = false;
        var grow = meat.m_Meat.AddComponent<TweenScale>();
        grow.to = new Vector3(1.2f, 1.2f, 1);
        // PingPong swings the scale to 1.2 and back again instead of stopping once it arrives.
        grow.style = UITweener.Style.PingPong;
        grow.enabled = false;
        return meat;
    }

    public static Sluice Sluice(float x)
    {
        GameObject root = Obj("Sluice", null, x, 0);
        var sluice = root.AddComponent<Sluice>();
        // The switch is a trigger at the sluice's own x, raised 1 unit.
        sluice.m_Switch = Box("SluiceSwitch", root, 0, 1, 1, 1, true, "PressGameObject");
        sluice.m_SwitchBar = Obj("SluiceSwitchBar", sluice.m_Switch);
        sluice.barDoor = Obj("SluiceDoor", Obj("SluiceFrame", root, 3, 0));
        // The wall is solid and 3 units right of the switch, centred at y 2 and 4 high, so it
        // blocks y 0 to 4 in front of the door.
        sluice.m_Collder = Box("SluiceWall", root, 3, 2, 1, 4, false, "Wall");
        return sluice;
    }

    public static Destination Destination(float x)
    {
        GameObject root = Obj("Destination", null, x, 0);
        var destination = root.AddComponent<Destination>();
        destination.leftTrigger = Box("DestinationLeft", root, 0, 2, 1, 4, true);
        // The triggers are 8 units apart and each spans y 0 to 4; at x = 45 they stand at x 45 and
        // 53.
        destination.rightTrigger = Box("DestinationRight", root, 8, 2, 1, 4, true);
        return destination;
    }

    // ---- scenes ----

    static void Logo()
    {
        Camera(null);
        var logo = Obj("Logo").AddComponent<Logo>();
        // The first logo skeleton starts disabled and the second logo starts inactive.
        logo.m_Logo_1 = Skeleton(Obj("Logo1", logo.gameObject), false).gameObject;
        logo.m_Logo_2 = Obj("Logo2", logo.gameObject, 0, -1);
        logo.m_Logo_2.SetActive(false);
    }

    static void Title()
    {
        Camera(null);
        var title = Obj("Title").AddComponent<Title>();
        title._sA = Skeleton(Obj("TitleDino", title.gameObject, -3, -1), true);
        title._ChineseTitle = Skeleton(Obj("ChineseTitle", title.gameObject, 0, 10), false);
        title._EnglishTitle = Skeleton(Obj("EnglishTitle", title.gameObject, 0, 10), false);
        // The button's collider is tagged UI, like every other tappable screen element here.
        title.m_Button = Box("Button", title.gameObject, 4, -2, 2, 1, false, "UI");

        var rate = Obj("Rate").AddComponent<Rate>();
        rate.OK = Box("RateSign", rate.gameObject, -7, 3, 1.5f, 1.5f, false, "UI");
        // The rate sign starts inactive, with both language skeletons under it.
        rate.OK.SetActive(false);
        rate._Chinese = Skeleton(Obj("RateChinese", rate.OK), true).gameObject;
        rate._English = Skeleton(Obj("RateEnglish", rate.OK), true).gameObject;

        var ad = Obj("Ad", null, 7, 3).AddComponent<AdButton>();
        ad._Ad = ad.gameObject;
        ad._Button = Box("AdPicture", ad.gameObject, 0, 0, 1.5f, 1.5f, false, "UI");
        ad._Button.AddComponent<UITexture>();
        ad._Tween = ad._Button.AddComponent<TweenPosition>();
        ad._Tween.to = new Vector3(0, 0.2f);
        ad._Tween.style = UITweener.Style.PingPong;
        // The ad button's bobbing tween starts disabled.
        ad._Tween.enabled = false;

        // Set writes through reflection; if no field has this name, GetField returns null and the
        // SetValue call throws.
        Set(Obj("Back").AddComponent<QuitApp>(), "_BackType", QuitApp.BackType.Quit);
    }

    static void SelectMap()
    {
        GameObject camera = Camera(null);
        var map = Obj("SelectMap").AddComponent<SelectMap>();
        map.passNum = new GameObject[6];
        map.m_Lock = new GameObject[4];
        // locks counts only the stages that get a lock, so it advances more slowly than i.
        for (int i = 0, locks = 0; i < 6; i++)
        {
            // Stage buttons stand 3 apart: i = 0 gives x -7.5 and i = 5 gives x 7.5.
            GameObject stage = map.passNum[i] = Box("Stage" + (i + 1), map.gameObject, -7.5f + 3 * i, 0, 2, 2, false, "UI");
            var head = stage.AddComponent<HeadFlag>();
            head.headAnim = Skeleton(Obj("Head" + (i + 1), stage, 0, 1.5f), false);
            head.idleName = new[] { "head_idle", "head_idle_2", "head_idle_3" };
            head.lockIdleName = new[] { "lock_idle", "lock_idle_2" };
            head.howlVoice = new[] { "dinosaur_howl_1", "dinosaur_howl_2" };
            head.howlDelay = 0.5f;
            head.buttonAnim = Skeleton(Obj("StageButton" + (i + 1), stage), true);
            head.showTween = head.headAnim.gameObject.AddComponent<TweenScale>();
            head.showTween.from = Vector3.zero;
            head.showTween.enabled = false;
            // Staggers the heads' appearance, from 0 for stage 1 to 0.5 s for stage 6.
            head.showDelayTime = 0.1f * i;
            // Stages 3 and 4 get no lock, matching the free levels e_03 and e_04; m_Lock[0] and
            // [1] belong to stages 1 and 2, and [2] and [3] to stages 5 and 6.
            if (i != 2 && i != 3)
            {
                map.m_Lock[locks] = Obj("Lock" + (i + 1), stage, 0.6f, -0.6f);
                map.m_Lock[locks++].SetActive(false);
            }
        }
        map.m_Mask = Obj("Mask", map.gameObject);
        map.m_Mask.SetActive(false);
        Obj("Scene").AddComponent<MS_SelectMap>()._selectMap = map;
        Home(camera, "title");
    }

    static void Level(bool free)
    {
        T_RexControl rex = Stage(0);
        GameObject scene = Obj("Scene");
        scene.AddComponent<MS_EXP>().isFree = free;
        scene.AddComponent<QuitApp>();
        // Camera.main finds the camera that Stage made just above.
        Home(UnityEngine.Camera.main.gameObject, "selectmap");
        Meat(12);
        // The sluice's switch is at x 30 and its wall at x 33, between the meat at 12 and the
        // destination at 45.
        Sluice(30);
        Destination(45);
    }

    // ---- prefabs: the views are laid out in pixels under a root scaled to world units ----

    static void Prefabs()
    {
        GameObject item = Obj("AdItem");
        item.AddComponent<UITexture>();
        item.AddComponent<BoxCollider2D>();
        var adItem = item.AddComponent<AdItem>();
        adItem._Empty = Obj("AdItemEmpty", item).AddComponent<UISprite>();
        adItem._Loading = Obj("AdItemLoading", item);
        Resources.Register("Ad/AdItem", item);
        GameObject space = Obj("AdSpace");
        space.AddComponent<UISprite>();
        Resources.Register("Ad/AdSpace", space);

        var view = View("AdView", -2).AddComponent<AdView>();
        // Every AdView child below is laid out in pixels: the close box at (860, 480) lands near
        // (7.96, 4.44) in world units, and 100 pixels come to about 0.93 units.
        view.transform.localScale = Vector3.one / 108;
        view._Root = view.gameObject;
        view._AdItem = item;
        view._AdSpace = space;
        view._BG = Obj("AdBackground", view.gameObject).AddComponent<UITexture>();
        view._Close = Box("AdClose", view.gameObject, 860, 480, 100, 100, false, "UI");
        view._MoveView = Obj("AdMoveView", view.gameObject);
        view._MoveView.AddComponent<UIScrollView>();
        view._MoveView.AddComponent<UIPanel>();
        view._MoveView.AddComponent<FixAdView>();
        Resources.Register("Ad/AdView", view.gameObject);

        // The views after AdView are not scaled, so their positions are plain world units; at
        // depth -3 the number gate is in front of the unlock view at -2 that opens it.
        var gate = View("NumLockView", -3).AddComponent<NumLockView>();
        gate._Question = Obj("Question", gate.gameObject, 0, 2).AddComponent<UILabel>();
        gate._Numbers = new GameObject[10];
        // The index in _Numbers is the digit the button stands for, and NumLockView reads it that
        // way: Num0 sits at x -5.4 and Num9 at x 5.4.
        for (int i = 0; i < 10; i++) gate._Numbers[i] = Box("Num" + i, gate.gameObject, -5.4f + 1.2f * i, -1, 1, 1, false, "UI");
        gate._Close = Box("NumClose", gate.gameObject, 8, 4, 1, 1, false, "UI");
        Resources.Register("Prefab/NumLockView", gate.gameObject);

        var unlock = View("UnlockView", -2).AddComponent<UnlockView>();
        unlock._Buy = Box("Buy", unlock.gameObject, 0, -1, 3, 1.5f, false, "UI");
        unlock._Close = Box("UnlockClose", unlock.gameObject, 8, 4, 1, 1, false, "UI");
        Resources.Register("Prefab/UnlockView", unlock.gameObject);

        var offline = View("NoNetwork", -2).AddComponent<NoNetwork>();
        offline._Close = Box("NoNetworkClose", offline.gameObject, 8, 4, 1, 1, false, "UI");
        offline._Chinese = Obj("NoNetworkChinese", offline.gameObject);
        offline._English = Obj("NoNetworkEnglish", offline.gameObject);
        // Both language children start inactive.
        offline._Chinese.SetActive(false);
        offline._English.SetActive(false);
        Resources.Register("Prefab/NoNetwork", offline.gameObject);
    }

    /// <summary>A view's root, in front of the scene (nearer the camera by depth).</summary>
    static GameObject View(string name, float depth)
    {
        GameObject root = Obj(name);
        // A view's depth is a z between the camera at -10 and the scene at 0; MgrPrefab keeps this
        // z and moves only x and y.
        root.transform.localPosition = new Vector3(0, 0, depth);
        return root;
    }

    // ---- the finger ----

    /// <summary>Touches the screen at this point, for one frame, and keeps the finger down.</summary>
    public static void Touch(Vector2 screenPoint)
    {
        Input.Touch(screenPoint);
        // The frame after the touch is what lets the game see the press.
        EngineLoop.Frame();
    }

    /// <summary>Touches the screen where the object is and keeps the finger down.</summary>
    public static void Hold(GameObject go) => Touch(UnityEngine.Camera.main.WorldToScreenPoint(go.transform.position));

    public static void Release()
    {
        // The lifted finger is seen on the following frame.
        Input.Release();
        EngineLoop.Frame();
    }

    public static void Tap(GameObject go)
    {
        // A tap takes two frames: one with the finger down and one after it is lifted.
        Hold(go);
        Release();
    }
}
