// The host's scene data: what the engine's editor would hold. Builds the five scenes and the prefabs in code,
// with every object the scripts find by name or tag or hold in a field. Art and sound are blank placeholders.
using System.Collections.Generic;
using Soomla.Store.Example;
using UnityEngine;

/// <summary>
/// Each prefab and scene is handed to Engine as a factory delegate, so nothing below is built
/// during Register itself; objects are made only when those delegates run, and each run makes fresh
/// ones.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name is a prefab name, a catType and a cat button's name; addCatScript loads and counts
    /// cats by the button's name and drops its last three letters for the shop id, so "GreenCat"
    /// buys "2_green_cats".
    /// </summary>
    public static readonly string[] CatTypes = { "GreenCat", "BlackCat", "RedCat", "YellowCat", "WhiteCat" };

    public static void Register()
    {
        // addCatScript and the store handler find this object as "LogoManager(Clone)", the name
        // Unity gives an instantiated copy, so the prefab name must stay "LogoManager".
        Engine.AddPrefab("LogoManager", () =>
        {
            GameObject g = Make("LogoManager");
            Add<AudioSource>(g).loop = true;
            Add<LogoPrefab>(g).music = new List<AudioClip> { Clip("song0"), Clip("song1"), Clip("song2") };
            Add<NoDestroy>(g);
            return g;
        });
        // A foreach variable is fresh on each pass, so each lambda keeps its own effect name; the
        // same holds for the two foreach loops below.
        foreach (string effect in new[] { "Fragments", "Explosion", "CatPuf", "GreenGas", "BlackExplosion", "CatEntrance" })
            Engine.AddPrefab(effect, () => Effect(effect));
        Engine.AddPrefab("Feathers", () =>
        {
            GameObject g = Make("Feathers");
            ParticleSystem p = Add<ParticleSystem>(g);
            p.burst = 8;
            p.startSpeed = 3;
            Add<FeathersScript>(g);
            return g;
        });
        foreach (string name in new[] { "World1Prefab", "World2Prefab", "MeteorTarget" })
            Engine.AddPrefab(name, () => Make(name));
        foreach (string type in CatTypes)
            Engine.AddPrefab(type, () => Cat(type, null, 0));
        // A for variable is shared by all passes, so the copy into level is needed: capturing i
        // directly would make all thirty factories build "Level31", its value after the loop.
        for (int i = 1; i <= 30; i++)
        {
            string level = "Level" + i;
            Engine.AddPrefab(level, () => Level(level));
        }
        // These are the names loads ask for: Player.Start loads "MainScene" and LevelButton loads
        // "GameScene".
        Engine.AddScene("MainScene", MainScene);
        Engine.AddScene("LevelSelectScene", LevelSelectScene);
        Engine.AddScene("GameScene", GameScene);
        Engine.AddScene("LevelWin", LevelWin);
        Engine.AddScene("FacebookConnectScene", FacebookConnectScene);
    }

    /// <summary>
    /// At load only the main camera, Scripts and SimpleManager are active; the logo screen, splash,
    /// menu panel, loading screen and shop start hidden, and every menu button stays hidden while
    /// MenuPanel is inactive.
    /// </summary>
    static void MainScene()
    {
        GameObject camera = MainCamera(5);
        MainSceneUI ui = Add<MainSceneUI>(Make("Scripts"));
        ui._playBtnSkin = Skin("play");
        ui._settingsBtnSkin = Skin("settings");
        ui._arrawBtnSkin = Skin("arrow");
        ui._facebookBtnSkin = Skin("facebook");
        ui.logoScreen = Make("LogoScreen", null, 0, 0, false);
        ui.splash = Make("Splash", null, 0, 0, false);
        GameObject menu = ui.menuPanel = Make("MenuPanel", null, 0, 0, false);
        GameObject loading = Make("Loading", null, 0, 0, false);
        GameObject shop = Make("Shop", null, 0, 0, false);

        // The logo starts at local y 8; once animDown is set LogoAnimation moves it down at its
        // default 5 units a second and clamps at downY 3, so the slide takes one second.
        LogoAnimation logo = Add<LogoAnimation>(Make("Logo", menu, 0, 8));
        logo.downY = 3;
        MenuButtons buttons = Add<MenuButtons>(Make("MenuButtons", menu));
        buttons.logo = logo;
        buttons.shop = shop;
        buttons.mainCamera = camera.GetComponent<Camera>();
        buttons.play2 = Make("Play2", menu, 0, 0, false);
        PlayButton play = Add<PlayButton>(Make("PlayButton", menu));
        play.loading = loading;
        play.interfaceMenu = menu;
        MainMenuShop openShop = Add<MainMenuShop>(Make("ShopButton", menu));
        openShop.mainMenuShop = shop;
        openShop.mainCamera = menu;
        Add<RateCode>(Make("RateButton", menu));
        Add<maiButton>(Make("MailButton", menu));
        Add<facebookButton>(Make("FacebookButton", menu));
        Add<twitterButton>(Make("TwitterButton", menu));
        Add<SettingsAnimation>(Make("Settings", menu)).speed = 2;
        Add<RoataMoara>(Make("Windmill", menu)).speed = 1;

        BaraShop bara = Add<BaraShop>(shop);
        bara.selectBar = Make("SelectBar", shop, 0, 0, false);
        // Each id is the middle of a store item name and of its objects: "red_cats" gives
        // "red_catsTab", its "red_catsButton" and items such as "Buy5_red_cats".
        string[] categories = { "white_cats", "red_cats", "yellow_cats", "black_cats", "green_cats", "meteor", "noAds" };
        for (int i = 0; i < categories.Length; i++)
        {
            string id = categories[i];
            GameObject items = Make(id + "Items", shop, 0, 0, false);
            // Tab i sits under the shop at x 2 times i, y 5, so the seven tabs run from x 0 to x
            // 12; the clickable button is the tab's child.
            ShopCategoryClick tab = Add<ShopCategoryClick>(Make(id + "Button", Make(id + "Tab", shop, 2 * i, 5)));
            tab.parentCallBara = bara;
            tab.showContent = items;
            tab.shopID = id;
            // Cat packs of 2, 5 and 10 and meteor packs of 20, 50 and 80 match the goods in
            // MuffinRushAssets; ad removal gets a single item with contentID 0.
            int[] packs = id == "noAds" ? new[] { 0 } : id == "meteor" ? new[] { 20, 50, 80 } : new[] { 2, 5, 10 };
            foreach (int pack in packs)
            {
                SelectShopItem item = Add<SelectShopItem>(Make("Buy" + pack + "_" + id, items));
                item.contentID = pack;
                item.parentCallBara = bara;
            }
        }
        MainMenuBackFromShop back = Add<MainMenuBackFromShop>(Make("ShopBackButton", shop));
        back.shopInterface = shop;
        back.menuInterface = menu;

        // SimpleManager receives the LogoManager prefab by its registered name, not a live
        // instance.
        Add<SimpleManager>(Make("SimpleManager")).logoPrefab = (GameObject)Resources.Load("LogoManager");
    }

    static void LevelSelectScene()
    {
        MainCamera(5);
        Add<MainMenuButton>(Make("MainMenuButton"));
        for (int i = 0; i < 30; i++)
            Add<LevelButton>(Make("Level" + (i + 1) + "Button", null, i % 10, i / 10)).levelIndex = i;
    }

    static void LevelWin()
    {
        MainCamera(5);
        FailMenuUI menu = Add<FailMenuUI>(Make("FailMenu"));
        menu.menuBtnSking = Skin("menu");
        menu.replayBtnSkin = Skin("replay");
        menu.nextBtnSkin = Skin("next");
        menu.isNextLevelUnlocked = true;
        Add<ReplayButton>(Make("ReplayButton"));
        Add<MainMenuButton>(Make("MainMenuButton"));
    }

    static void FacebookConnectScene()
    {
        MainCamera(5);
        FacebookConnectUI ui = Add<FacebookConnectUI>(Make("FacebookConnect"));
        ui.facebookBtnSkin = Skin("facebookLogin");
        ui.skipBtnSkin = Skin("skip");
    }

    static void GameScene()
    {
        // 20f makes the whole expression float, giving about 17.78; with an int 20 the divisions
        // would truncate and give 17.
        GameObject camera = MainCamera(20f * 1280 / 720 / 2);
        // The NGUI camera sits at x 100, z -10 with orthographic size 1, as does the Interface
        // root at x 100, so offsets such as -1.6, 0.9 stay apart from the world near x 0.
        Camera nguiCamera = Add<Camera>(Make("Camera", null, 100, 0, true, -10));
        nguiCamera.orthographicSize = 1;
        GameObject scripts = Make("Scripts");
        GameSceneUI ui = Add<GameSceneUI>(scripts);

        GameObject face = Make("Interface", null, 100, 0);
        // The click reaches the Scripts object by the method name "showPauseMenu", so that name
        // must match a method there.
        UIButtonMessage pause = Add<UIButtonMessage>(Make("PauseButton", face, -1.6f, 0.9f));
        pause.target = scripts;
        pause.functionName = "showPauseMenu";
        GameObject catPanel = Make("CatPanel", face);
        Button("OpenButton", catPanel, -1.2f, -0.8f);
        for (int i = 0; i < CatTypes.Length; i++)
        {
            // Cat buttons go at x -0.8, -0.5, -0.2, 0.1 and 0.4 in CatTypes order, each named by
            // its type; the Count child is the label that addCatScript.ModifyLabel writes.
            GameObject button = Button(CatTypes[i], catPanel, -0.8f + 0.3f * i, -0.8f);
            Add<addCatScript>(button).catsCount = Add<UILabel>(Make("Count", button));
        }
        GameObject meteorPanel = Make("MeteorPanel", face);
        GameObject meteorObject = Button("MeteorButton", meteorPanel, 1.4f, -0.8f);
        MeteorButton meteorButton = Add<MeteorButton>(meteorObject);
        meteorButton.transmitingObject = ui;
        meteorButton.powerupsCount = Add<UILabel>(Make("MeteorCount", meteorObject));
        meteorButton.firstSprite = Make("MeteorSelected", meteorObject, 0, 0, false);
        meteorButton.secondSprite = Make("MeteorIdle", meteorObject);
        GameObject shopButton = Make("ShopButton", face, 1.6f, 0.9f);

        GameObject pauseMenu = Make("PauseMenu", null, 0, 0, false);
        PauseMenuUI pauseUI = Add<PauseMenuUI>(pauseMenu);
        pauseUI.menuBtnSkin = Skin("menu");
        pauseUI.resumeBtnSkin = Skin("resume");
        pauseUI.replayBtnSkin = Skin("replay");
        pauseUI.soundBtnSkin = Skin("levels");
        pauseUI.facebookBtnSkin = Skin("facebook");
        pauseUI.mailBtnSkin = Skin("mail");
        pauseUI.tweeterBtnSkin = Skin("twitter");
        pauseUI.gameSceneUI = ui;
        pauseUI.buttons = face;
        GameObject shop = Make("GameShop", null, 0, 0, false);
        Add<BackFromShop>(Make("ShopBackButton", shop)).mainManager = ui;
        // Both openers share one shop and pause menu; buttonID 0 marks the interface button and 1
        // the pause menu's shop button.
        foreach (GameObject opener in new[] { shopButton, Make("PauseShopButton", pauseMenu) })
        {
            ShopGameFunctionality open = Add<ShopGameFunctionality>(opener);
            open.buttonID = opener == shopButton ? 0 : 1;
            open.shopInterface = shop;
            open.mainManager = ui;
            open.pauseInterface = pauseMenu;
        }

        GameObject timer = Make("Timer", face, 0, 0.9f);
        Add<UILabel>(timer);
        Add<TimerLabel>(timer).levelScript = ui;

        CR_GameTutorial tutorial = Add<CR_GameTutorial>(Make("Tutorial"));
        tutorial.phase1 = Make("Phase1", tutorial.gameObject, 0, 0, false);
        tutorial.phase2 = Make("Phase2", tutorial.gameObject, 0, 0, false);
        tutorial.phase3 = Make("Phase3", tutorial.gameObject, 0, 0, false);
        tutorial.tapAnimation = Make("TapAnimation", tutorial.gameObject, 0, 0, false);
        tutorial.meteorit = Make("MeteorHint", tutorial.gameObject, 0, 0, false);
        tutorial.targetTree = Make("TargetTreeHint", tutorial.gameObject, 0, 0, false);
        CR_GameTutorial1 tutorial1 = Add<CR_GameTutorial1>(Make("Tutorial1"));
        tutorial1.phase1 = Make("CatPanelHint", tutorial1.gameObject, 0, 0, false);
        tutorial1.phase2 = Make("CatButtonHint", tutorial1.gameObject, 0, 0, false);
        tutorial1.text = Make("CatHintText", tutorial1.gameObject, 0, 0, false);
        tutorial1.nguiCamera = nguiCamera;
        Add<TutorialNext>(Make("TutorialNextButton", Make("TutorialPanel")));
        Body(Make("CameraZoomHelper", null, -6, 0)).isKinematic = true;
        GameObject overlay = Make("GrayOverlay", null, 0, 0, false);

        CameraMoveScript cameraMove = Add<CameraMoveScript>(camera);
        cameraMove.minX = -10;
        cameraMove.maxX = 10;
        cameraMove.grayOverlay = overlay.transform;
        cameraMove.zoomIsEnabled = true;

        // Catapult and arm share layer 8 and have kinematic bodies; the catapult's collider is a
        // trigger, so it reports overlaps without pushing anything.
        GameObject catapult = Make("Catapult", null, -8, -2.5f);
        catapult.tag = "Catapult";
        catapult.layer = 8;
        Body(catapult).isKinematic = true;
        Add<BoxCollider2D>(catapult).isTrigger = true;
        Add<AudioSource>(catapult);
        GameObject arm = Make("CatapultArm", null, -8, -3);
        arm.tag = "CatapultArmTag";
        arm.layer = 8;
        Body(arm).isKinematic = true;
        HingeJoint2D hinge = Add<HingeJoint2D>(arm);
        hinge.anchor = new Vector2(0, 2.5f);
        // The hinge is built disabled, so at start the arm is held only by the spring to the
        // catapult body.
        hinge.enabled = false;
        SpringJoint2D spring = Add<SpringJoint2D>(arm);
        spring.connectedBody = catapult.GetComponent<Rigidbody2D>();
        spring.frequency = 0.001f;
        GameObject dots = Make("Dots", null, -8, -0.5f);
        GameObject[] dot = new GameObject[10];
        for (int i = 0; i < dot.Length; i++) dot[i] = Make("Dot" + i, dots);
        CatapultDragScript drag = Add<CatapultDragScript>(catapult);
        drag.cameraScript = cameraMove;
        drag.catapultArm = arm;
        // ArmHead, LaunchPosition and Dots meet at world (-8, -0.5): the arm is at (-8, -3) and
        // the head offset (0, 2.5) is also the hinge anchor.
        drag.armHeadTransform = Make("ArmHead", arm, 0, 2.5f).transform;
        drag.launchPosition = Make("LaunchPosition", null, -8, -0.5f).transform;
        drag.catJumpPosition = Make("CatJumpPosition", null, -10, -3).transform;
        drag.trajectoryDots = dot;
        drag._pullSpring = spring;
        drag.pullSpringDamping = 1;
        drag.catapultBendSound = Clip("bend");
        drag.power = 400;
        Add<WinLevel>(Make("WinButton", face, 1.6f, 0.6f)).catDrag = drag;

        // The meteor is a hidden scene object used as the template in ui.meteorPrefab;
        // gravityScale 0 keeps gravity off it, and it sits on layer 12, apart from the catapult's
        // layer 8.
        GameObject meteor = Make("Meteor", null, 0, 0, false);
        meteor.layer = 12;
        Body(meteor).gravityScale = 0;
        Add<CircleCollider2D>(meteor);
        Add<AudioSource>(meteor);
        MeteorBehavior behavior = Add<MeteorBehavior>(meteor);
        behavior.speed = 500;
        behavior.meteorBody = Make("MeteorBody", meteor);
        behavior.explosionAnim = Add<Animation>(Make("MeteorExplosion", meteor, 0, 0, false));
        behavior.explosionAnim.clip = new AnimationClip { name = "explode", length = 0.5f };
        behavior.fallingMeteorSound = Clip("falling");
        behavior.explodeMeteorSound = Clip("explode");

        ui.pauseContainer = pauseMenu;
        ui.meteorPrefab = meteor;
        ui.meteorDistanceLeft = 5;
        ui.meteorDistanceUp = 10;
        ui.meteorButton = meteorButton;
        ui.interfaceButtons = new List<GameObject> { pause.gameObject, catPanel, meteorPanel, shopButton };
        ui.levels = new List<string>();
        // The list holds "Level1" to "Level30", the prefab names registered in Register, so a
        // level can be loaded by name.
        for (int i = 1; i <= 30; i++) ui.levels.Add("Level" + i);
        ui.currentLevelLabel = Add<UILabel>(Make("LevelLabel", face, 0, 0.7f));
        ui.shopTable = shop;
        ui.thePanel = catPanel;
        ui.camera = cameraMove;
    }

    // One level: a tree with a jointed branch holding a bird, an unbreakable branch, a gravity branch with a
    // twig, a second bird, a box, a boulder on two hinges, a bomb and a row of one cat of each colour.
    static GameObject Level(string name)
    {
        GameObject level = Make(name);
        MeteorDetection detection = Add<MeteorDetection>(level);
        detection.targetPrefab = (GameObject)Resources.Load("MeteorTarget");
        Add<LevelTimer>(level).levelTimer = 60;

        GameObject tree = Make("JointedTree1", level, 6, 0);
        tree.tag = "Jointed";
        Body(tree).isKinematic = true;
        BoxCollider2D trunk = Add<BoxCollider2D>(tree);
        trunk.size = new Vector2(0.5f, 4);
        trunk.isTrigger = true;
        Add<AudioSource>(tree);
        TreeSoundDetection sound = Add<TreeSoundDetection>(tree);
        sound.branchBreaking = Clip("branch");
        GameObject branch = Make("JointedBranch", tree, 0, 2);
        // Anchor (0, 2) in the tree's space is exactly where JointedBranch sits, so the branch
        // hangs from its own origin; its catHitCount is 1.
        Branch(branch, sound, 1, tree, new Vector2(0, 2));
        Body(Make("branch", branch, 1.2f, 0.2f)).isKinematic = true;
        // With the tree at (6, 0), anchor (0, -1.5) lands on this branch at (6, -1.5); its
        // catHitCount is 1000, and the tree now carries two HingeJoint2D components.
        Branch(Make("UnbreakableBranch", level, 6, -1.5f), sound, 1000, tree, new Vector2(0, -1.5f));

        // The perch anchor (0, 0.7) on the branch at world (6, 2) lands at (6, 2.7), the bird's
        // position, pinning the bird to the breakable branch.
        GameObject bird = Bird("Bird", level, 6, 2.7f);
        HingeJoint2D perch = Add<HingeJoint2D>(branch);
        perch.connectedBody = bird.GetComponent<Rigidbody2D>();
        perch.anchor = new Vector2(0, 0.7f);
        Bird("Bird2", level, 10, 1.5f).GetComponent<Rigidbody2D>().gravityScale = 0;

        // Leaves sit under GravityBranch at world (9.5, 1); the branch's 2-wide collider spans x 9
        // to 11 and the twig's spans 11.1 to 12.1.
        GameObject gravityBranch = Make("GravityBranch", level, 10, 0.5f);
        GameObject twig = Make("Twig", level, 11.6f, 0.5f);
        GameObject leaves = Make("Leaves", gravityBranch, -0.5f, 0.5f);
        Body(leaves).gravityScale = 0;
        foreach (GameObject part in new[] { gravityBranch, twig })
        {
            part.tag = "TreeBranch";
            Body(part).gravityScale = 0;
            Add<BoxCollider2D>(part).size = new Vector2(part == twig ? 1 : 2, 0.4f);
            // All three start with gravityScale 0; the branch's script lists twig and leaves as
            // its children, and the twig's lists none.
            Add<GravityEnablerScript>(part).children = part == twig ? new Transform[0] : new[] { twig.transform, leaves.transform };
        }

        GameObject box = Make("Box", level, 12, -3);
        Add<BoxCollider2D>(box);
        Add<BoxScript>(box).fragmentPrefab = ((GameObject)Resources.Load("Fragments")).transform;

        GameObject boulder = Make("Boulder", level, 8, 5);
        Body(boulder);
        Add<CircleCollider2D>(boulder).radius = 0.6f;
        BoulderScript boulderScript = Add<BoulderScript>(boulder);
        boulderScript._hinge1 = Add<HingeJoint2D>(boulder);
        boulderScript._hinge2 = Add<HingeJoint2D>(boulder);

        GameObject bomb = Make("Bomb", level, 12, 3);
        Add<BoxCollider2D>(bomb).isTrigger = true;
        Add<SpriteRenderer>(bomb);
        Add<Animator>(bomb).AddClipEvent("explode", "destroyTheBombObject", 0.5f);
        Add<BombScript>(bomb).explosionEmmiter = ((GameObject)Resources.Load("Explosion")).GetComponent<ParticleSystem>();

        // Cats go at x -20, -18, -16, -14 and -12, all at y -3, left of the catapult at -8.
        for (int i = 0; i < CatTypes.Length; i++) Cat(CatTypes[i], level, -20 + 2 * i);
        return level;
    }

    /// <summary>
    /// The hinge goes on holder, not on the branch, and connects to the branch's body; anchor is in
    /// holder's local space, and hits becomes catHitCount.
    /// </summary>
    static void Branch(GameObject branch, TreeSoundDetection sound, int hits, GameObject holder, Vector2 anchor)
    {
        Body(branch);
        Add<BoxCollider2D>(branch).size = new Vector2(3, 0.4f);
        JointedBranch script = Add<JointedBranch>(branch);
        script.tree = sound;
        script.catHitCount = hits;
        HingeJoint2D hold = Add<HingeJoint2D>(holder);
        hold.connectedBody = branch.GetComponent<Rigidbody2D>();
        hold.anchor = anchor;
    }

    static GameObject Bird(string name, GameObject level, float x, float y)
    {
        GameObject bird = Make(name, level, x, y);
        bird.tag = "Bird";
        Body(bird);
        Add<CircleCollider2D>(bird);
        Add<Animator>(bird);
        Add<BirdScript>(bird).feathersPrefab = ((GameObject)Resources.Load("Feathers")).transform;
        return bird;
    }

    /// <summary>
    /// level is null only for the prefab copies built in Register, and y is always -3. Only
    /// GreenCat gets greenGas, and only BlackCat gets CameraShake, which jolts the main camera for
    /// 0.3 seconds.
    /// </summary>
    static GameObject Cat(string type, GameObject level, float x)
    {
        GameObject cat = Make(type, level, x, -3);
        cat.tag = "Cats";
        Add<Animator>(cat).AddClipEvent("Jump", "fixInCatapult", 0.5f);
        CatScript script = Add<CatScript>(cat);
        script.catType = type;
        script.catPowerSound = Clip("power");
        script.catPuf = Particles("CatPuf");
        script.blackExplosion = Particles("BlackExplosion");
        if (type == "GreenCat") script.greenGas = Particles("GreenGas");
        if (type == "BlackCat") Add<CameraShake>(cat);
        return cat;
    }

    /// <summary>
    /// All six effect prefabs share this build: a one-second, six-particle burst with a renderer
    /// and ParticleScript.
    /// </summary>
    static GameObject Effect(string name)
    {
        GameObject g = Make(name);
        ParticleSystem p = Add<ParticleSystem>(g);
        p.duration = 1;
        p.burst = 6;
        Add<Renderer>(g);
        Add<ParticleScript>(g);
        return g;
    }

    static ParticleSystem Particles(string prefab) { return ((GameObject)Resources.Load(prefab)).GetComponent<ParticleSystem>(); }

    /// <summary>
    /// The "MainCamera" tag lets Camera.main find it, as CameraShake and Player.ScreenPoint need; z
    /// -10 puts it in front of the objects at z 0.
    /// </summary>
    static GameObject MainCamera(float size)
    {
        GameObject camera = Make("Main Camera", null, 0, 0, true, -10);
        camera.tag = "MainCamera";
        Add<Camera>(camera).orthographicSize = size;
        return camera;
    }

    // An NGUI button: a 3D box collider in the NGUI camera's space.
    static GameObject Button(string name, GameObject parent, float x, float y)
    {
        GameObject button = Make(name, parent, x, y);
        Add<BoxCollider>(button).size = new Vector3(0.25f, 0.25f, 0.1f);
        return button;
    }

    static Rigidbody2D Body(GameObject g) { return Add<Rigidbody2D>(g); }

    static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

    static GUISkin Skin(string name) { return new GUISkin { name = name }; }

    /// <summary>
    /// Only the name matters: Player.Show prints it for each playing source.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip(name, 1); }

    // x and y are offsets from the parent.
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, float z = 0)
    {
        GameObject g = new GameObject(name);
        // The parent is set first, so the position below lands in its space; an inactive parent
        // hides all its children, as MenuPanel does for the menu buttons.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }
}
