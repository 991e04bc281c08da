// The scene and the prefabs, which in Unity are editor data: built here as the game's scene would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Caches sprites by name, so every request for the same name returns the same Sprite object.
    /// </summary>
    static readonly Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();

    /// <summary>Builds the scene and the prefabs, loads the scene and calls the [RuntimeInitializeOnLoadMethod] methods.</summary>
    public static void Load()
    {
        Application.identifier = "com.garritec.linkedstickman";
        // Host.BuildAssets stays true for all the building below, including Dialogs, and is
        // cleared just before the roots are spawned.
        Host.BuildAssets = true;
        // Objects passed to Add are collected here and spawned as scene roots at the end. Prefabs
        // such as the character, the intro, the levels and the effect prefabs never go through
        // Add, so they remain templates.
        var roots = new List<GameObject>();

        var remote = Add<GameRemote>(Make("GameRemote", null), roots);
        remote.intro = Intro();
        remote.ropeMaterial = new Material { name = "rope" };
        remote.shadowColor = new Color(0, 0, 0, 0.5f);

        var characters = Add<CharactersManager>(Make("CharactersManager", null), roots);
        characters.dataPref = "characterData";
        characters.characterPrefab = Character();
        // Starting save data: the NORMAL group, with skin 0 unlocked and equipped. "unlocked = { 0
        // }" adds 0 to the list the object already holds rather than assigning a new list.
        characters.data = new CharacterData
        {
            equiptedGroup = SKIN_GROUP.NORMAL,
            owneds = new[] { new CharacterOwneds { thisGroup = SKIN_GROUP.NORMAL, equipted = 0, unlocked = { 0 } } }
        };
        // Twelve skins, char0 to char11, each priced at 100 times its index, so char0 is free and
        // char11 costs 1100.
        var infos = new CharacterInfo[12];
        for (int i = 0; i < infos.Length; i++)
        {
            string n = "char" + i;
            infos[i] = new CharacterInfo
            {
                name = n, price = 100 * i, sprPreview = Art(n + "_preview"), sprRolling = Art(n + "_rolling"),
                sprStart = Art(n + "_start"), sprSwinging = new[] { Art(n + "_swing1"), Art(n + "_swing2") },
                sprNotSwinging = Art(n + "_hang"), sprWinning = Art(n + "_win")
            };
        }
        characters.catergories = new[] { new CharacterCatergories { thisGroup = SKIN_GROUP.NORMAL, characters = infos } };

        var backgrounds = Add<BackgroundsManager>(Make("BackgroundsManager", null), roots);
        backgrounds.traning = new TrainingBackground { theme = Art("training"), frontQuad = new Material { name = "training_front" }, backQuad = new Material { name = "training_back" } };
        // Four themes; theme i's quads use the materials named front i and back i, while training
        // has its own pair.
        backgrounds.backgrounds = new BackgroundTexture[4];
        for (int i = 0; i < 4; i++)
            backgrounds.backgrounds[i] = new BackgroundTexture { theme = Art("theme" + i), frontQuad = new Material { name = "front" + i }, backQuad = new Material { name = "back" + i } };
        Add<SpriteRenderer>(Make("Background", null), roots).gameObject.AddComponent<Background>();

        // The MainCamera tag is what Camera.main looks up, both in the game and in Program.Show.
        var camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();
        var mainCamera = Add<MainCamera>(camera, roots);
        mainCamera.minClamp = new Vector2(0, -5);
        mainCamera.maxClamp = new Vector2(0, 5);
        // One object per quad layer, both starting on theme 0's materials; the front scrolls at 1
        // and the back at 0.5, each with a smoothValue of 10.
        foreach (var quad in new[] { QUAD_TYPE.FRONT_QUAD, QUAD_TYPE.BACK_QUAD })
        {
            var quadObject = Make(quad.ToString(), null);
            quadObject.AddComponent<MeshRenderer>().material = quad == QUAD_TYPE.FRONT_QUAD ? backgrounds.backgrounds[0].frontQuad : backgrounds.backgrounds[0].backQuad;
            var controller = Add<QuadController>(quadObject, roots);
            controller.quad = quad;
            controller.scrollSpeed = quad == QUAD_TYPE.FRONT_QUAD ? 1 : 0.5f;
            controller.smoothValue = 10;
        }

        // One pool per EFFECT_TYPE value, each of size 3, whose prefab carries an EffectController
        // with timeLife 1; the prefab itself is not a root.
        foreach (EFFECT_TYPE type in Enum.GetValues(typeof(EFFECT_TYPE)))
        {
            var pool = Add<EffectPool>(Make("pool_" + type, null), roots);
            pool.type = type;
            pool.poolSize = 3;
            pool.prefab = Make(type.ToString(), null);
            pool.prefab.AddComponent<EffectController>().timeLife = 1;
        }

        var levels = Add<LevelsManager>(Make("LevelsManager", null), roots);
        // Three level prefabs: LevelsManager index 0 is Level1, and index 2 is Level3.
        levels.levels = new[] { Level(1), Level(2), Level(3) };
        levels.levelReward = 100;
        Add<TreasureManager>(Make("TreasureManager", null), roots);
        Add<TutsManager>(Make("TutsManager", null), roots);
        var sound = Add<SoundManager>(Make("SoundManager", null), roots);
        sound.sfxSource = Make("sfx", sound.transform).AddComponent<AudioSource>();
        sound.cheeringSource = Make("cheering", sound.transform).AddComponent<AudioSource>();
        // Every public AudioClip field gets a clip named after the field, minus its first three
        // letters and lowercased: sfxClick becomes click, and sfxSwipePage becomes swipepage.
        foreach (var field in typeof(SoundManager).GetFields())
            if (field.FieldType == typeof(AudioClip)) field.SetValue(sound, new AudioClip { name = field.Name.Substring(3).ToLowerInvariant() });
        Add<PurchasesManager>(Make("PurchasesManager", null), roots).products = new[]
        {
            new ProductPack { idProduct = "coins_1000", value = 1000 },
            new ProductPack { idProduct = "coins_5000", value = 5000 }
        };

        Dialogs();
        Host.BuildAssets = false;
        // Roots spawn in the order they were added, from GameRemote first to PurchasesManager
        // last.
        foreach (var root in roots) Host.Spawn(root);
        // The game's [RuntimeInitializeOnLoadMethod] methods run only after every root has been
        // spawned.
        Host.RunInitializeOnLoadMethods(typeof(GameRemote).Assembly);
    }

    /// <summary>
    /// Tag and parent are optional. SetParent with false keeps local values, and (x, y, 0) is then
    /// set relative to the parent, or as the world position for an object with no parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, string tag = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// Records g as a scene root and returns the new component, so the caller can go on to
    /// configure it.
    /// </summary>
    static T Add<T>(GameObject g, List<GameObject> roots) where T : Component
    {
        roots.Add(g);
        return g.AddComponent<T>();
    }

    // Missing art is a blank placeholder sprite, named for what it shows.
    static Sprite Art(string name)
    {
        if (!art.TryGetValue(name, out var sprite)) art[name] = sprite = new Sprite { name = name };
        return sprite;
    }

    /// <summary>
    /// The player prefab, tagged character, with sprite, physics, line, trail, rope and controller
    /// components; CharactersManager holds it as characterPrefab rather than spawning it.
    /// </summary>
    static GameObject Character()
    {
        var character = Make("character", null, "character");
        character.AddComponent<SpriteRenderer>();
        character.AddComponent<Rigidbody2D>();
        character.AddComponent<Collider2D>();
        character.AddComponent<LineRenderer>();
        character.AddComponent<TrailRenderer>();
        character.AddComponent<StickmanSprites>();
        character.AddComponent<RopeController>();
        character.AddComponent<StickmanController>();
        character.AddComponent<PointCurrency>();
        return character;
    }

    /// <summary>
    /// Built at y 4, with a child stickman that NodeIntro targets; the default position is (-2, 0)
    /// and the line width 0.05.
    /// </summary>
    static GameObject Intro()
    {
        var intro = Make("intro", null, null, 0, 4);
        intro.AddComponent<LineRenderer>();
        var stickman = Make("introStickman", intro.transform);
        stickman.AddComponent<SpriteRenderer>();
        stickman.AddComponent<Rigidbody2D>();
        var node = intro.AddComponent<NodeIntro>();
        node.target = stickman;
        node.defaultPosition = new Vector3(-2, 0);
        node.lineWidth = 0.05f;
        intro.AddComponent<IntroController>();
        return intro;
    }

    // A level: start, finish, a fall zone, nodes, a coin box, a bot and one of each obstacle.
    static GameObject Level(int number)
    {
        var level = Make("Level" + number, null);
        level.AddComponent<LevelController>();
        var nodes = Make("NodeContainer", level.transform);
        nodes.AddComponent<NodeContainer>();
        var container = nodes.transform;
        Make("path_start", container, "path_start", 0, 0);
        // The finish moves farther right with each level: x 25 for level 1 and x 35 for level 3.
        Make("path_finish", container, "path_finish", 20 + 5 * number, 0);
        // The fall zone sits 12 below the start and carries a collider.
        Make("path_destroy", container, "path_destroy", 0, -12).AddComponent<Collider2D>();
        // Level n gets 3 + n joint nodes, 6 apart, starting at x 3 and height 5; level 1 has four,
        // at x 3, 9, 15 and 21.
        for (int i = 0; i < 3 + number; i++)
        {
            var node = Make("node" + i, container, "node_joint", 3 + 6 * i, 5);
            node.AddComponent<Animator>();
            node.AddComponent<NodeController>();
        }
        var box = Make("coin_box", container, "coin_box", 9, 2);
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<Collider2D>();
        Make("botMother", container, null, -2, 0).AddComponent<BotMother>();

        // Level 1 puts the spring at x 0, below the start; later levels put it at x 14. Each
        // spring pushes vertically with power 15.
        var spring = Make("spring", container, null, number == 1 ? 0 : 14, -3);
        spring.AddComponent<SpriteRenderer>();
        spring.AddComponent<Animator>();
        spring.AddComponent<Collider2D>();
        var springController = spring.AddComponent<SpringController>();
        springController.side = SpringController.PUSH_SIDE.VERTICAL;
        springController.powerPush = 15;
        Make("radar", container, null, 12, -1).AddComponent<Collider2D>().gameObject.AddComponent<RadarReflector>();
        var line = Make("lineShuriken", container, null, 16, 6);
        line.AddComponent<LineRenderer>();
        var shuriken = line.AddComponent<LineShuriken>();
        shuriken.shuriken = Make("shuriken", line.transform);
        // The shuriken's goal is a child placed 4 below its line object.
        shuriken.goalPos = Make("goal", line.transform, null, 0, -4).transform;
        var bird = Make("bird", container, null, 7, 8);
        bird.AddComponent<Rigidbody2D>();
        bird.AddComponent<SpriteRenderer>();
        bird.AddComponent<Animator>();
        bird.AddComponent<Collider2D>();
        bird.AddComponent<AniBird>();
        var blade = Make("blade", container, null, 18, -2);
        blade.AddComponent<Animator>();
        var hybrid = blade.AddComponent<HybridBlade>();
        hybrid.anim = "bladeSpin";
        // isRandom is set only on even-numbered levels: true for level 2, false for levels 1 and
        // 3.
        hybrid.isRandom = number % 2 == 0;
        return level;
    }

    static Text Label(Transform parent, string name)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Image Picture(Transform parent, string name, Sprite sprite = null)
    {
        var image = Make(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// Built on Picture, so every clickable also has an Image, which Program.Show lists with its
    /// sprite.
    /// </summary>
    static Button Clickable(Transform parent, string name, Sprite sprite = null)
    {
        return Picture(parent, name, sprite).gameObject.AddComponent<Button>();
    }

    // Each dialog's prefab, with the children its fields name, kept for Resources.Load under its class name.
    static T Dialog<T>() where T : Component
    {
        var root = Make(typeof(T).Name, null);
        // The prefab root is registered under the class name before the dialog component is added
        // to it.
        Host.Register(typeof(T).Name, root);
        return root.AddComponent<T>();
    }

    /// <summary>
    /// The coin label with TextCoin; its motion prefab is a separate parentless Text object that is
    /// never added as a root.
    /// </summary>
    static void CoinCounter(Transform parent, bool isCounter)
    {
        var coins = Label(parent, "coins").gameObject.AddComponent<TextCoin>();
        coins.isCounter = isCounter;
        coins.motionPrefab = Label(null, "coinMotion").gameObject;
        coins.motionDuration = 1;
        coins.motionSpeed = 0.02f;
    }

    /// <summary>
    /// byTap adds a tapToClose child whose InputCloseTut pauses; otherwise a btnClose button gets
    /// PointerCloseTut. Either way, the dialog root is the target.
    /// </summary>
    static void CloseTutorial(Component dialog, bool byTap)
    {
        if (byTap)
        {
            var input = Make("tapToClose", dialog.transform).AddComponent<InputCloseTut>();
            input.isPause = true;
            input.target = dialog.gameObject;
        }
        else
        {
            var pointer = Clickable(dialog.transform, "btnClose").gameObject.AddComponent<PointerCloseTut>();
            pointer.target = dialog.gameObject;
        }
    }

    static void Dialogs()
    {
        var start = Dialog<UIStartGame>();
        start.imgLoading = Picture(start.transform, "imgLoading");
        // Starts at fill 0, so Show prints the loading image's fill until something raises it.
        start.imgLoading.fillAmount = 0;

        var story = Dialog<UIStory>();
        story.imgStory = Picture(story.transform, "imgStory");
        story.sprStorys = new[] { Art("story1"), Art("story2"), Art("story3") };

        var home = Dialog<UIHome>();
        CoinCounter(home.transform, false);
        Clickable(home.transform, "btnSound").gameObject.AddComponent<ButtonSound>().iconSound = new[] { Art("soundOn"), Art("soundOff") };
        var play = Clickable(home.transform, "btnPlay", Art("play")).gameObject.AddComponent<ButtonEffector>();
        play.timeReturn = 0.1f;
        play.sprActives = new[] { Art("play"), Art("playPressed") };
        Clickable(home.transform, "btnRate").gameObject.AddComponent<ButtonRate>();
        Clickable(home.transform, "btnCoinShop").gameObject.AddComponent<ButtonIAPShop>();
        Clickable(home.transform, "btnCharacterShop").gameObject.AddComponent<ButtonCharacterShop>();
        Picture(home.transform, "characterPreview").gameObject.AddComponent<ImgCharacterPreview>();

        // A parentless page-dot template shared by two dialogs: UISelectLevel takes its
        // GameObject, and UICharacterShop takes its Image.
        var pageDot = Picture(null, "pageDot").gameObject.AddComponent<PageDot>();
        pageDot.sprDefault = Art("dot");
        pageDot.sprStaying = Art("dotStaying");

        var select = Dialog<UISelectLevel>();
        select.numberButton = 2;
        select.gridLevel = Make("gridLevel", select.transform);
        select.gridPage = Make("gridPage", select.transform);
        select.pageDot = pageDot.gameObject;
        select.txtNotify = Label(select.transform, "txtNotify");
        select.notifyContent = "More levels coming soon";
        // The level button prefab is built with no parent, and its number label and four state
        // sprites are attached to it.
        select.btnLevelPrefab = Clickable(null, "btnLevel").gameObject.AddComponent<ButtonLevel>();
        select.btnLevelPrefab.txtLevel = Label(select.btnLevelPrefab.transform, "number");
        select.btnLevelPrefab.sprUnlocked = Art("levelPassed");
        select.btnLevelPrefab.sprStaying = Art("levelCurrent");
        select.btnLevelPrefab.sprLocking = Art("levelLocked");
        select.btnLevelPrefab.sprStayingPress = Art("levelCurrentPressed");

        var gamePlay = Dialog<UIGamePlay>();
        gamePlay.txtCurLevel = Label(gamePlay.transform, "txtCurLevel");
        gamePlay.txtNextLevel = Label(gamePlay.transform, "txtNextLevel");
        gamePlay.imgProgress = Picture(Make("progressBar", gamePlay.transform).transform, "imgProgress");

        Dialog<UIPause>();
        var complete = Dialog<UILevelComplete>();
        CoinCounter(complete.transform, true);
        complete.btnNext = Clickable(complete.transform, "btnNext");
        complete.btnX2 = Clickable(complete.transform, "btnX2");
        // Three reward boxes, box0 to box2, each a button with a value label, an animated icon, fx
        // and motion children, and a grey blockColor.
        complete.collectdBoxs = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            complete.collectdBoxs[i] = Clickable(complete.transform, "box" + i, Art("box"));
            var box = complete.collectdBoxs[i].gameObject.AddComponent<CollectedBox>();
            box.txtValue = Label(box.transform, "value");
            box.icoButton = Picture(box.transform, "icon", Art("boxIcon"));
            box.icoButton.gameObject.AddComponent<Animator>();
            box.fxItem = Make("fx", box.transform);
            box.valueMotion = Make("valueMotion", box.transform);
            box.motionDuration = 0.05f;
            box.blockColor = new Color(0.5f, 0.5f, 0.5f, 1);
        }

        var openBox = Dialog<UIOpenBoxTut>();
        openBox.icoAnimator = Make("icon", openBox.transform).AddComponent<Animator>();
        CloseTutorial(openBox, false);
        // The swing and collected tutorials close on a tap, while the open-box and character-shop
        // tutorials close through a button.
        CloseTutorial(Dialog<UISwingTut>(), true);
        CloseTutorial(Dialog<UICollectedTut>(), true);
        CloseTutorial(Dialog<UICharacterShopTut>(), false);
        Dialog<UIComingSoon>();
        Dialog<UIRate>();
        Dialog<UIGetReward>();

        var coinShop = Dialog<UIIAP>();
        CoinCounter(coinShop.transform, false);
        // Five offer rows, item0 to item4, each holding its own index and its value and price
        // labels.
        for (int i = 0; i < 5; i++)
        {
            var offer = Make("item" + i, coinShop.transform).AddComponent<IAPItem>();
            offer.index = i;
            offer.txtValue = Label(offer.transform, "value");
            offer.txtPrice = Label(offer.transform, "price");
        }

        var shop = Dialog<UICharacterShop>();
        CoinCounter(shop.transform, false);
        shop.txtCharName = Label(shop.transform, "txtCharName");
        shop.imgPreview = Picture(shop.transform, "imgPreview");
        shop.previewAnimator = shop.imgPreview.gameObject.AddComponent<Animator>();
        shop.gridItem = Make("gridItem", shop.transform);
        shop.gridPage = Make("gridPage", shop.transform);
        shop.pageDot = pageDot.GetComponent<Image>();
        shop.btnBack = Clickable(shop.transform, "btnBack").gameObject;
        shop.fxCoinRoot = Make("fxCoinRoot", shop.transform);
        // The shop item prefab: a clickable with a preview, a coin icon, a price and a buy button,
        // plus three background sprites for equipped, owned and not-owned states.
        var item = Clickable(null, "itemCharacter").gameObject.AddComponent<ItemCharacter>();
        item.imgPreview = Picture(item.transform, "preview");
        item.iconCoin = Picture(item.transform, "iconCoin", Art("coin"));
        item.txtPrice = Label(item.transform, "price");
        item.bgEquipted = Art("itemEquipped");
        item.bgOwned = Art("itemOwned");
        item.bgNotOwned = Art("itemNotOwned");
        item.btnBuy = Clickable(item.transform, "btnBuy").gameObject;
        shop.btnPrefab = item;
    }
}
